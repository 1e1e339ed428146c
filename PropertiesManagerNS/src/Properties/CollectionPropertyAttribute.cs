using System;

namespace PropertiesManagerNS
{
    /// <summary>
    /// Puts a field of an AbstractPropertiesProfile into the PropertiesCollection of the display name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class CollectionPropertyAttribute : Attribute
    {
        internal readonly string displayName;
        internal readonly string groupingKey;
        internal readonly bool editable;

        public CollectionPropertyAttribute(string displayName, string groupingKey, bool editable)
        {
            this.displayName = displayName;
            this.groupingKey = groupingKey;
            this.editable = editable;
        }
    }
}
