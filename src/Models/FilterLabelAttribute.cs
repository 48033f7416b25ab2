using System;

namespace dicoCouture.Models
{
    /// <summary>
    /// Label of a search filter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class FilterLabelAttribute : Attribute
    {
        public FilterLabelAttribute(string label)
        {
            Label = label;
        }

        public string Label { get; }
    }
}
