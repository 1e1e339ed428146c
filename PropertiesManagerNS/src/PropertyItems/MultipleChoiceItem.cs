using EnvironmentVariables;
using System;
using System.Collections;
using System.Windows.Forms;

namespace PropertiesManagerNS.PropertyItems
{
    /// <summary>
    /// A drop-down of the choices of a ChoiceProperty, StringChoiceProperty or EnumProperty. For a
    /// ChoiceProperty it can show the settings of the chosen object as a sub collection.
    /// </summary>
    public class MultipleChoiceItem : AbstractPropertyItem, ISubCollectionAble
    {
        private readonly PropertiesCollection owner;

        private readonly bool showSubCollection;

        /// <summary>
        /// Reads the current choices from the property.
        /// </summary>
        private readonly Func<IList> choices;

        /// <summary>
        /// Stores a choice as the property's value.
        /// </summary>
        private readonly Action<object> setValue;

        public MultipleChoiceItem(ref ChoiceProperty value, PropertiesCollection owner, SoftwareVersionType softwareVersion, bool editable, bool showSubCollection, string sortingKey)
            : this(value, owner, softwareVersion, editable, showSubCollection, value.getChoices, setter(value))
        {
        }

        public MultipleChoiceItem(ref StringChoiceProperty value, PropertiesCollection owner, SoftwareVersionType softwareVersion, bool editable, string sortingKey)
            : this(value, owner, softwareVersion, editable, false, value.getChoices, setter(value))
        {
        }

        public MultipleChoiceItem(ref EnumProperty value, PropertiesCollection owner, SoftwareVersionType softwareVersion, bool editable, string sortingKey)
            : this(value, owner, softwareVersion, editable, false, value.getChoices, setter(value))
        {
        }

        private MultipleChoiceItem(IProperty value, PropertiesCollection owner, SoftwareVersionType softwareVersion, bool editable, bool showSubCollection, Func<IList> choices, Action<object> setValue)
            : base(value, softwareVersion, editable)
        {
            this.owner = owner;
            this.showSubCollection = showSubCollection;
            this.choices = choices;
            this.setValue = setValue;
        }

        private static Action<object> setter<T>(AProperty<T> p)
        {
            return v => p.Value = (T)v;
        }

        /// <summary>
        /// The number of choices.
        /// </summary>
        public int countCoices()
        {
            return choices().Count;
        }

        /// <summary>
        /// The settings of the chosen object (for a ChoiceProperty shown with its sub collection),
        /// whose changes reach the owner collection; null when the object has none.
        /// </summary>
        public PropertiesCollection getChoice()
        {
            return showSubCollection ? createSubCollection(property.getValue(), owner) : null;
        }

        protected override Control createEditor()
        {
            var box = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 140 };
            fill(box);
            box.SelectedIndexChanged += (s, e) =>
            {
                if (box.SelectedItem != null && !Equals(box.SelectedItem, property.getValue()))
                {
                    setValue(box.SelectedItem);
                }
            };
            if (property is ChoiceProperty)
            {
                ((ChoiceProperty)property).choicesChanged += (s, e) => fill(box);
            }
            return box;
        }

        /// <summary>
        /// Puts the current choices into the drop-down and selects the value.
        /// </summary>
        private void fill(ComboBox box)
        {
            box.Items.Clear();
            foreach (object choice in choices())
            {
                box.Items.Add(choice);
            }
            box.SelectedItem = property.getValue();
        }
    }
}
