/*
 * A list visual item laid out as a checkbox followed by a label that fills the remaining width.
 * Checkbox toggles are written straight to the row's CheckableListItem, whose change
 * CustomListDataItem reflects back. Each property sync copies the row's Available and Name into
 * the checkbox and label.
 */
using System;
using Telerik.WinControls.UI;
using Telerik.WinControls.Layouts;
using Telerik.WinControls;
using System.Windows.Forms;
using EnvironmentVariables;

namespace GuiTemplates
{
    public class CustomVisualItem : RadListVisualItem
    {
        RadLabelElement label = new RadLabelElement();
        public RadCheckBoxElement checkBox = new RadCheckBoxElement();

        /// <summary>
        /// Reporting RadListVisualItem makes the theme style this item like a standard list item.
        /// </summary>
        protected override System.Type ThemeEffectiveType
        {
            get
            {
                return typeof(RadListVisualItem);
            }
        }

        protected override void CreateChildElements()
        {
            base.CreateChildElements();
            checkBox.ToggleStateChanged += ToggleStateChanged;
            label.StretchHorizontally = true;

            StackLayoutPanel stack = new StackLayoutPanel();
            stack.Orientation = Orientation.Horizontal;
            stack.Children.Add(checkBox);
            stack.Children.Add(label);
            this.Children.Add(stack);
        }

        protected override void PropertySynchronized(Telerik.WinControls.RadProperty property)
        {
            CustomListDataItem item = (CustomListDataItem)base.Data;
            if (checkBox.Checked != item.Available)
            {
                checkBox.Checked = item.Available;
                label.Text = item.Name;
                
            }
            if (!label.Text.Equals(item.Name))
            {
                label.Text = item.Name;
            }
            // Clears the item's own text so the name appears only through label.
            Text = "";
        }

        private void ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            ((CheckableListItem)base.Data.Value).Available = checkBox.Checked;
        }
    }
}
