using System;

namespace MELDARIA.MVVMHelper
{
    /// <summary>
    /// Base of the data models whose values are validated by their view models.
    /// </summary>
    [Serializable]
    public class ErrorCheckDataModelBase : DataModelBase
    {
    }
}
