/*
 * Edits a StringProperty in a text box; the directory, autofill and parsing rule items derive from
 * it and change either the box or the store check.
 */
using EnvironmentVariables;
using System.Windows.Forms;

namespace PropertiesManagerNS.PropertyItems
{
    /// <summary>
    /// A text box for a StringProperty.
    /// </summary>
    public class StringPropertyItem : AbstractPropertyItem
    {
        public StringPropertyItem(ref StringProperty value, SoftwareVersionType softwareVersion, bool editable, string sortingKey)
            : this(value, softwareVersion, editable)
        {
        }

        protected StringPropertyItem(StringProperty value, SoftwareVersionType softwareVersion, bool editable)
            : base(value, softwareVersion, editable)
        {
        }

        protected override Control createEditor()
        {
            // Each text change calls store through virtual dispatch; a false return marks the box
            // as invalid, so overriding store is how subclasses reject text.
            return createTextBox(store);
        }

        /// <summary>
        /// Stores the text; every text is valid.
        /// </summary>
        protected virtual bool store(string text)
        {
            ((StringProperty)property).Value = text;
            return true;
        }
    }
}
