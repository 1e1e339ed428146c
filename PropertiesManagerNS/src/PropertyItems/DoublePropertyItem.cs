using EnvironmentVariables;
using System.Globalization;
using System.Windows.Forms;

namespace PropertiesManagerNS.PropertyItems
{
    /// <summary>
    /// A text box for a DoubleProperty; text that is no number (invariant culture) is marked and
    /// not stored.
    /// </summary>
    public class DoublePropertyItem : AbstractPropertyItem
    {
        public DoublePropertyItem(ref DoubleProperty value, SoftwareVersionType softwareVersion, bool editable, string sortingKey)
            : base(value, softwareVersion, editable)
        {
        }

        protected override Control createEditor()
        {
            return createNumberBox((DoubleProperty)property, double.TryParse, NumberStyles.Float);
        }
    }
}
