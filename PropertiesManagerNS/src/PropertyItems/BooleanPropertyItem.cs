/*
 * Shows a BoolProperty as a check box; each tick or untick writes straight into the property, with
 * no check, as a check box holds only true or false.
 */
using EnvironmentVariables;
using System.Windows.Forms;

namespace PropertiesManagerNS.PropertyItems
{
    /// <summary>
    /// A check box for a BoolProperty.
    /// </summary>
    public class BooleanPropertyItem : AbstractPropertyItem
    {
        public BooleanPropertyItem(ref BoolProperty value, PropertiesCollection owner, SoftwareVersionType softwareVersion, bool editable, string sortingKey)
            : base(value, softwareVersion, editable)
        {
        }

        protected override Control createEditor()
        {
            var prop = (BoolProperty)property;
            var box = new CheckBox { Checked = prop.Value, AutoSize = true };
            box.CheckedChanged += (s, e) => prop.Value = box.Checked;
            return box;
        }
    }
}
