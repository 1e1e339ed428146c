/*
 * Turns the string item's text box into one that suggests and completes the property's suggestions
 * while typing; what is typed is stored as in StringPropertyItem.
 */
using EnvironmentVariables;
using System.Windows.Forms;

namespace PropertiesManagerNS.PropertyItems
{
    /// <summary>
    /// A text box that suggests the property's suggestions while typing.
    /// </summary>
    public class StringAutofillPropertyItem : StringPropertyItem
    {
        public StringAutofillPropertyItem(ref StringAutoFillProperty value, SoftwareVersionType softwareVersion, bool editable, string sortingKey)
            : base(value, softwareVersion, editable)
        {
        }

        protected override Control createEditor()
        {
            var box = (TextBox)base.createEditor();
            // The suggestions are read once, when the editor is first built, so later changes to
            // them do not reach this box.
            box.AutoCompleteCustomSource.AddRange(((StringAutoFillProperty)property).getSuggestions());
            box.AutoCompleteSource = AutoCompleteSource.CustomSource;
            box.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            return box;
        }
    }
}
