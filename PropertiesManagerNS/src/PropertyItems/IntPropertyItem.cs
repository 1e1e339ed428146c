using EnvironmentVariables;
using System.Globalization;
using System.Windows.Forms;

namespace PropertiesManagerNS.PropertyItems
{
    /// <summary>
    /// A text box for an IntProperty; text that is no integer (invariant culture) is marked and not
    /// stored.
    /// </summary>
    public class IntPropertyItem : AbstractPropertyItem
    {
        public IntPropertyItem(ref IntProperty value, SoftwareVersionType softwareVersion, bool editable, string sortingKey)
            : base(value, softwareVersion, editable)
        {
        }

        protected override Control createEditor()
        {
            return createNumberBox((IntProperty)property, int.TryParse, NumberStyles.Integer);
        }
    }
}
