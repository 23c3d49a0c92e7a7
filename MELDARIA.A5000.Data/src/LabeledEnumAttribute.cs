/*
 * Attaches a display label to enum fields and converts between enum values and those labels by
 * reflection. GetLabel reads the attribute from the field that matches a value. GetEnumValue walks
 * every value of an enum type and calls GetLabel on each until a label matches.
 */
using System;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// 指定されたEnum属性を<br></br>
    /// 表示ラベルにキャストする属性
    /// </summary>
	[AttributeUsage(AttributeTargets.Field,AllowMultiple=false,Inherited=false)]
	public class LabeledEnumAttribute : Attribute
	{
		private string label;

		///<param name="label">Enumの表示ラベル</param>
		public LabeledEnumAttribute(string label)
		{
			this.label = label;
		}

		///<summary>
		///指定されたEnumの値の表示ラベルを返す
		///</summary>
		///<param name="value">表示ラベルを参照したいEnumの値</param>
		///<returns>指定されたEnumの表示ラベル</returns>
		public static string GetLabel(Enum value)
		{
			Type tp = value.GetType();
			string fieldName = Enum.GetName(tp, value);
			LabeledEnumAttribute[] attrs = (LabeledEnumAttribute[])(tp.GetField(fieldName).
				GetCustomAttributes(typeof(LabeledEnumAttribute), false));
			// A field with no LabeledEnumAttribute makes this throw IndexOutOfRangeException. A
			// value with no named field makes GetName return null, and GetField then throws.
			return attrs[0].label;
		}
        
        /// <summary>
        /// ラベルから指定したEnum型の値を検索して<br/>
        /// 検索に成功したら、元Enum型の値を<br/>
        /// 検索に失敗したら、0を返す
        /// </summary>
        public static int GetEnumValue(Type enumType, string labelstr)
        {
            // Unboxing each value to int throws InvalidCastException for enums whose underlying
            // type is not int. The label comparison is ordinal and case-sensitive. A real member
            // whose value is 0 also returns 0.
            foreach( int value in Enum.GetValues(enumType))
                {
                string  name =Enum.GetName(enumType, value);
                Object  enumValue = Enum.Parse(enumType, name);
                if( labelstr == GetLabel((Enum)enumValue))
                    {
                    return value;
                    }
                }
            return 0;
        }

	}
}
