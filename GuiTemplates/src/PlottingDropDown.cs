/*
 * PlottingDropDownItem is one plot choice: it names itself, builds a panel for a selected object,
 * and can demand a minimum software version or hide itself for some objects. PlottingDropDownList
 * wraps a RadDropDownList of such choices. It adds only items whose minimum version the current
 * version meets, selects the first one accepted, and re-raises the list's SelectedIndexChanged
 * with itself as sender so GuiPlottingPanel can redraw.
 */
using System;
using System.Collections.Generic;
using Telerik.WinControls.UI;
using EnvironmentVariables;
using System.Windows.Forms;

namespace GuiTemplates
{
    public abstract class PlottingDropDownItem
    {
        public abstract RadPanel getPanel(object selectedObject);
        public abstract string getName();

        /// <summary>
        /// AddItem adds the item only when the list's currentSoftwareVersion compares greater than
        /// or equal to this value; override to require a later version.
        /// </summary>
        public virtual SoftwareVersionType MinimumSoftwareVersion
        {
            get
            {
                return SoftwareVersionType.UNKNOWN;
            }
        }

        /// <summary>
        /// GuiPlottingPanel enables or disables the item for each selected object from this result.
        /// </summary>
        public virtual bool showItem(object selectedObject)
        {
            return true;
        }
    }
    public class PlottingDropDownList
    {

        public event Telerik.WinControls.UI.Data.PositionChangedEventHandler SelectedIndexChanged;
        RadDropDownList dropList = new RadDropDownList();

        string label = "";
        int width = 100;
        int height = 100;
        /// <summary>
        /// Position among the dropdowns registered for the same type in GuiPlottingPanel, fixed at
        /// construction.
        /// </summary>
        int index;

        /// <summary>
        /// Assigned by GuiPlottingPanel after construction, so it holds the default enum value
        /// until then.
        /// </summary>
        internal SoftwareVersionType currentSoftwareVersion;

        public PlottingDropDownList(string label, int index)
        {
            this.label = label;
            this.index = index;
            dropList.Width = 180;
            dropList.SelectedIndexChanged += dropList_SelectedIndexChanged;
        }

        void dropList_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            if (SelectedIndexChanged != null)
            {
                SelectedIndexChanged(this, e);
            }
        }

        public int SelectedIndex
        {
            get
            {
                return dropList.SelectedIndex;
            }
            set
            {
                dropList.SelectedIndex = value;
            }
        }

        public Telerik.WinControls.UI.RadDropDownList GuiElement
        {
            get { return dropList; }
        }

        public void AddItem(PlottingDropDownItem item)
        {
            if(currentSoftwareVersion >= item.MinimumSoftwareVersion) //only add the item if the current version meets the minimum
            {
                RadListDataItem liDataItem = new Telerik.WinControls.UI.RadListDataItem(item.getName(), item);
                dropList.Items.Add(liDataItem);

                // Only the first accepted item is selected automatically, so SelectedValue is
                // non-null once any item passes the version check.
                if (dropList.SelectedItem == null) dropList.SelectedItem = liDataItem;
            }
        }

        public void AddRange(ICollection<PlottingDropDownItem> items)
        {
            foreach (PlottingDropDownItem item in items)
            {
                AddItem(item);
            }

        }

        public string Label
        {
            get { return label; }
        }
        public int Index
        {
            get { return index; }
        }

        public int Width
        {
            get { return width; }
            set { width = value; }
        }
        public int Height
        {
            get { return height; }
            set { height = value; }
        }

        /// <summary>
        /// Counts only enabled items, e.g. four items with one disabled by showItem give 3.
        /// </summary>
        public int Count
        {
            get
            {
                int count = 0;
                foreach (RadListDataItem item in dropList.Items)
                {
                    count += item.Enabled ? 1 : 0;
                }
                return count;
            }
        }

        public PlottingDropDownItem SelectedValue
        {
            get
            {
                if (dropList.SelectedItem == null) return null;
                return (PlottingDropDownItem)dropList.SelectedItem.Value;
            }
        }
    }
}
