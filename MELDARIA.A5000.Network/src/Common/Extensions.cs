/*
 * Extension methods that turn an IValidationInfo's data-annotation attributes and its own
 * OnValidate checks into error text. GetError collects every message for the whole object, and
 * GetPropertyError returns one message for one named property. GetPropertyErrorMessage and IsValid
 * instead read the target's indexer for a property picked out by a lambda. A null target yields an
 * empty message, except in IsValid, which reports it as not valid.
 */
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;


namespace MELDARIA.A5000.Network.Common
{
    static public class Extensions
    {

        #region //  パブリック

        /// <summary>
        /// Validating全般
        /// </summary>
        public static string GetError(this IValidationInfo target)
        {
            if (target == null)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();

            // Attributeを使ったValidaion
            var results = new List<ValidationResult>();
            var context = new ValidationContext(target, null, null);
            // The third argument true means all attributes are checked here, including range
            // and length attributes.
            var isformValid = Validator.TryValidateObject(target, context, results, true);
            // Each failed attribute adds its ErrorMessage as its own line, because AppendLine ends
            // every message with a newline.
            if (!isformValid)
            {
                foreach (string msg in results.Select(r => r.ErrorMessage))
                {
                    sb.AppendLine(msg);
                }
            }
            // 独自Validation
            var props = target.GetType().GetProperties(System.Reflection.BindingFlags.Instance
                                                      | System.Reflection.BindingFlags.Public
                                                      | System.Reflection.BindingFlags.DeclaredOnly
                                                      | System.Reflection.BindingFlags.GetProperty);
            // Only public instance properties declared on the target's own runtime type are
            // checked, because DeclaredOnly drops inherited ones. Each non-blank OnValidate result
            // is added after the attribute messages.
            foreach (var prop in props.Where(item => item != null))
            {
                var msg = target.OnValidate(prop.Name);
                if (!string.IsNullOrWhiteSpace(msg))
                {
                    sb.AppendLine(msg);
                }
            }

            // The result is an empty string when neither step found a problem.
            string message = sb.ToString();
            sb.Clear();
            sb = null;

            return message;
        }

        /// <summary>
        /// Validating全般
        /// </summary>
        public static string GetPropertyError(this IValidationInfo target, string propertyName)
        {
            if (target == null || string.IsNullOrWhiteSpace(propertyName))
            {
                return string.Empty;
            }

            // Attributeを使ったValidaion
            List<ValidationResult> results = new List<ValidationResult>();
            // propertyName must name a public property of the target's runtime type, because its
            // value is read by reflection before validation.
            object value = target.GetType().GetProperty(propertyName).GetValue(target, null);
            // MemberName tells the validator which property's attributes to apply to the value
            // just read. When several attributes fail, only the first message is returned, and
            // OnValidate is consulted only when all of them pass.
            var context = new ValidationContext(target, null, null) { MemberName = propertyName };
            // Validate property
            var isValid = Validator.TryValidateProperty(value, context, results);

            // 属性でチェックしてエラーならその結果を、そうでなければ独自チェックの結果を返す
            System.String ret = isValid ? target.OnValidate(propertyName) : results.First().ErrorMessage;

            return ret;
        }

        /// <summary>
        /// 指定したバインディング先のエラーメッセージを取得する
        /// </summary>
        public static string GetPropertyErrorMessage<T>(this IValidationInfo target, Expression<System.Func<T>> propertyExpression)
        {
            if (target == null)
            {
                return string.Empty;
            }

            // LinqUtility.GetMemberName turns the lambda into a member name, which is then looked
            // up through the target's indexer rather than by the reflection-based methods above.
            string name = LinqUtility.GetMemberName(propertyExpression);
            string message = target[name];
            return message;
        }

        /// <summary>
        /// 指定したバインディング先がValidであるか
        /// </summary>
        public static bool IsValid<T>(this IValidationInfo target, Expression<System.Func<T>> propertyExpression)
        {
            if (target == null)
            {
                return false;
            }

            string message = target.GetPropertyErrorMessage(propertyExpression);
            // Null and empty messages count as valid, while a whitespace-only message counts as an
            // error here, unlike in GetError.
            var ret = string.IsNullOrEmpty(message);
            return ret;
        }
        #endregion
    }
}
