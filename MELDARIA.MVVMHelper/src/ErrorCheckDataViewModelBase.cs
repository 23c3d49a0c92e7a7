using System.Collections.Generic;

namespace MELDARIA.MVVMHelper
{
    /// <summary>
    /// View model over an ErrorCheckDataModelBase that keeps one error message per property.
    /// </summary>
    public class ErrorCheckDataViewModelBase : DataViewModelBase
    {
        private readonly Dictionary<string, string> _errors = new Dictionary<string, string>();

        protected ErrorCheckDataViewModelBase(ErrorCheckDataModelBase data)
            : base(data)
        {
        }

        /// <summary>
        /// True while any property has an error.
        /// </summary>
        public bool HasError
        {
            get
            {
                return _errors.Count > 0;
            }
        }

        protected void SetError(string propertyName, string message)
        {
            _errors[propertyName] = message;
        }

        protected void ClearError(string propertyName)
        {
            _errors.Remove(propertyName);
        }
    }
}
