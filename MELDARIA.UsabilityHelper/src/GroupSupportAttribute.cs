using System;

namespace MELDARIA.UsabilityHelper
{
    /// <summary>
    /// Marks the enum fields (channel kinds) that support grouping.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class GroupSupportAttribute : Attribute
    {
    }
}
