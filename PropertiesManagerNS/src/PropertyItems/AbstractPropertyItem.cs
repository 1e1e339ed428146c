using EnvironmentVariables;
using GuiTemplates;
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace PropertiesManagerNS.PropertyItems
{
    /// <summary>
    /// The view of one IProperty inside a PropertiesCollection: its visibility, its value as text
    /// and the editor that the panel shows next to its name.
    /// </summary>
    public abstract class AbstractPropertyItem
    {
        /// <summary>
        /// The property this item shows and edits.
        /// </summary>
        protected readonly IProperty property;

        /// <summary>
        /// The software version of the owning collection; sub collections are made with it.
        /// </summary>
        protected readonly SoftwareVersionType softwareVersion;

        /// <summary>
        /// Whether the editor takes input.
        /// </summary>
        protected readonly bool editable;

        /// <summary>
        /// The editor, made on the first request, so that items built without a window need no
        /// display.
        /// </summary>
        private Control editor;

        protected AbstractPropertyItem(IProperty property, SoftwareVersionType softwareVersion, bool editable)
        {
            this.property = property;
            this.softwareVersion = softwareVersion;
            this.editable = editable;
        }

        /// <summary>
        /// Gets the property this item shows.
        /// </summary>
        public IProperty getProperty()
        {
            return property;
        }

        /// <summary>
        /// Whether the item is shown in the given version: the version has to be at least the
        /// property's version.
        /// </summary>
        public bool visible(SoftwareVersionType version)
        {
            return version >= property.getVersion();
        }

        /// <summary>
        /// Gets the editor control; it is enabled only when the item is editable.
        /// </summary>
        public Control getEditor()
        {
            if (editor == null)
            {
                editor = createEditor();
                editor.Enabled = editable;
            }
            return editor;
        }

        protected abstract Control createEditor();

        /// <summary>
        /// The value as text, numbers in the invariant culture.
        /// </summary>
        public override string ToString()
        {
            return Convert.ToString(property.getValue(), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A text box holding the value; each change of its text goes to store, and text that store
        /// refuses is marked with TemplateColors.UI_ELEMENT_INVALID_VALUE.
        /// </summary>
        protected TextBox createTextBox(Func<string, bool> store)
        {
            var box = new TextBox { Text = ToString(), Width = 140 };
            box.TextChanged += (s, e) => box.BackColor = store(box.Text) ? SystemColors.Window : TemplateColors.UI_ELEMENT_INVALID_VALUE;
            return box;
        }

        /// <summary>
        /// The form of int.TryParse and double.TryParse.
        /// </summary>
        protected delegate bool NumberParser<T>(string s, NumberStyles style, IFormatProvider provider, out T result);

        /// <summary>
        /// A text box for a number property: text that tryParse does not take in the invariant
        /// culture is marked and not stored.
        /// </summary>
        protected TextBox createNumberBox<T>(AProperty<T> prop, NumberParser<T> tryParse, NumberStyles style)
        {
            return createTextBox(text =>
            {
                T v;
                bool valid = tryParse(text, style, CultureInfo.InvariantCulture, out v);
                if (valid)
                {
                    prop.Value = v;
                }
                return valid;
            });
        }

        /// <summary>
        /// The settings (IProperty fields) of o as a collection whose changes reach owner, or null
        /// when o has none.
        /// </summary>
        protected PropertiesCollection createSubCollection(object o, PropertiesCollection owner)
        {
            if (o == null)
            {
                return null;
            }
            var c = new PropertiesCollection(softwareVersion, property.getName(), null, editable);
            PropertiesCollection.parse(o, c);
            if (c.Count() == 0)
            {
                return null;
            }
            c.ValueChanged += new ValueChangedEventHandler(owner.subCollectionChanged);
            return c;
        }
    }
}
