using EnvironmentVariables;
using System.Windows.Forms;

namespace PropertiesManagerNS.PropertyItems
{
    /// <summary>
    /// Shows an ObjectProperty as a label with the object's settings beneath.
    /// </summary>
    public class LabelItem : AbstractPropertyItem, ISubCollectionAble
    {
        private readonly PropertiesCollection owner;

        private readonly bool showSubCollection;

        public LabelItem(ObjectProperty o, PropertiesCollection owner, SoftwareVersionType softwareVersion, bool editable, bool showSubCollection, string sortingKey)
            : base(o, softwareVersion, editable)
        {
            this.owner = owner;
            this.showSubCollection = showSubCollection;
        }

        /// <summary>
        /// The settings of the object, whose changes reach the owner collection; null when it has none.
        /// </summary>
        public PropertiesCollection getChoice()
        {
            return showSubCollection ? createSubCollection(property.getValue(), owner) : null;
        }

        protected override Control createEditor()
        {
            return new Label { Text = ToString(), AutoSize = true };
        }
    }
}
