/*
 * A list row that keeps no checked state or name of its own: both live on the CheckableListItem
 * held in Value. The row listens to that object's PropertyChanged and pushes Available changes
 * into its CustomVisualItem checkbox. A second listener, attached when a bound object implementing
 * INotifyPropertyChanged is set, copies Available and Name from DataBoundItem onto Value.
 */
using System;
using Telerik.WinControls.UI;
using System.ComponentModel;
using System.Windows.Forms;

namespace GuiTemplates
{
    public class CustomListDataItem : RadListDataItem
    {
        public CustomListDataItem(string text, CheckableListItem value, bool isChecked = false)
            : base(text, value)
        {
            Name = value.Name;
            // The checked state passed in overwrites the value's own Available, so with the
            // default argument a new row starts unchecked.
            value.Available = isChecked;
            Available = value.Available;
            value.PropertyChanged += new PropertyChangedEventHandler(value_PropertyChanged);
        }

        private void value_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Available"))
            {
                if (this.Value is CheckableListItem)
                {
                    Available = ((CheckableListItem)this.Value).Available;
                    // VisualItem is null until the list creates one for this row, and only a
                    // CustomVisualItem has the checkbox to update.
                    if(VisualItem != null && VisualItem is CustomVisualItem)
                    {
                        ((CustomVisualItem)VisualItem).checkBox.Checked = Available;
                    }
                }
            }
        }

        public bool Available
        {
            get { return ((CheckableListItem)Value).Available; }
            set
            {
                // Writes only on a real change, so handlers that set the same value back do not
                // write again.
                if (value != ((CheckableListItem)Value).Available)
                {
                    ((CheckableListItem)Value).Available = value;
                }
            }
        }

        public string Name
        {
            get { return ((CheckableListItem)Value).Name; }
            set { ((CheckableListItem)Value).Name = value; }
        }

        protected override void SetDataBoundItem(bool dataBinding, object value)
        {
            base.SetDataBoundItem(dataBinding, value);

            if (value is INotifyPropertyChanged)
            {
                INotifyPropertyChanged item = value as INotifyPropertyChanged;
                item.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
            }
        }

        private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Available")
            {
                Available = (this.DataBoundItem as CheckableListItem).Available;
            }
            if (e.PropertyName == "Name")
            {
                Name = (this.DataBoundItem as CheckableListItem).Name;
            }
        }
    }
}
