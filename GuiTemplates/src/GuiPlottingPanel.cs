/*
 * Shows one plot per dropdown for the object passed to setSelection, stacked in a split container
 * below a strip of dropdowns. Dropdowns are registered per type name and looked up by the selected
 * object's exact runtime type name, so a dropdown registered for a base type is not found for a
 * derived object. initContext resizes the split panels to the dropdown count, enables items by
 * showItem and rebuilds the strip when the type changes. buildPlotPanel then fills each slot from
 * its dropdown's selection, and checkSplitPanels drops empty slots and swaps in the message label
 * when none remain.
 */
using System;
using Telerik.WinControls.UI;
using EnvironmentVariables;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;


namespace GuiTemplates
{
    public class GuiPlottingPanel : RadPanel
    {
        /// <summary>
        /// The object last passed to initContext; dropdown changes and refresh redraw it, and its
        /// type decides whether the strip of dropdowns is rebuilt.
        /// </summary>
        private object lastSelectedObject = null;

        /// <summary>
        /// Keyed by the full type name; each list holds that type's dropdowns in registration
        /// order, one plot slot each.
        /// </summary>
        private Dictionary<string, List<PlottingDropDownList>> dropDownMenues = new Dictionary<string, List<PlottingDropDownList>>();
        private SplitContainerTemplate splitPanel;
        RadPanel selectionPanel = new RadPanel();
        Label emptyMessage = new Label();

        private SoftwareVersionType currentSoftwareVersion;

        public GuiPlottingPanel(SoftwareVersionType currentSoftwareVersion, Orientation orientation = Orientation.Horizontal) : base()
        {

            splitPanel = new SplitContainerTemplate(orientation, 4, TemplateColors.SELECTIONCOLOR);

            splitPanel.Dock = DockStyle.Fill;
            selectionPanel.Dock = DockStyle.Top;
            selectionPanel.Height = 30;

            this.Controls.Add(splitPanel);
            this.Controls.Add(selectionPanel);
            selectionPanel.BackColor = Color.White;
            splitPanel.BackColor = Color.White;
            // Stays hidden until initContext finds a dropdown with more than one enabled item.
            selectionPanel.Visible = false;
            this.currentSoftwareVersion = currentSoftwareVersion;

            setMessageToDefault();
            emptyMessage.AutoSize = false;
            emptyMessage.Dock = DockStyle.Fill;
            emptyMessage.TextAlign = ContentAlignment.MiddleCenter;
        }

        public PlottingDropDownList addNewContextDropDownMenu<T>(string label = null)
        {
            string key = typeof(T).ToString();
            if (!dropDownMenues.ContainsKey(key)) dropDownMenues[key] = new List<PlottingDropDownList>();

            
            // Index is the count before adding, so the third dropdown registered for a type gets
            // index 2.
            PlottingDropDownList dropdown = new PlottingDropDownList(label, dropDownMenues[key].Count);
            // Set before the caller adds items, since AddItem filters by this version.
            dropdown.currentSoftwareVersion = currentSoftwareVersion;
            dropdown.SelectedIndexChanged += dropdown_SelectedIndexChanged;
            dropDownMenues[key].Add(dropdown);

            return dropdown;
        }

        void dropdown_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            // Any dropdown change redraws the last selection; nothing happens if none has been
            // made yet.
            setSelection(lastSelectedObject);
        }

        public String EmptyMessage
        {
            get
            {
                return emptyMessage.Text;
            }
            set
            {
                emptyMessage.Text = value;
            }
        }

        public Color MessageColor
        {
            set
            {
                emptyMessage.ForeColor = value;
            }
        }

        public void setMessageToDefault()
        {
            EmptyMessage = "No Data to Display!";
            MessageColor = Color.Black;
        }

        public void setSelection(object selectedObject)
        {
            if (selectedObject != null)
            {
                string key = selectedObject.GetType().ToString();
                initContext(selectedObject);
                if (dropDownMenues.ContainsKey(key))
                {
                    int index = 0;
                    foreach (PlottingDropDownList dropi in dropDownMenues[key])
                    {
                        buildPlotPanel(dropi, selectedObject, ref index);
                    }
                    checkSplitPanels();
                }
            }
        }

        private void buildPlotPanel(PlottingDropDownList dropi, object selectedObject, ref int index)
        {
            // A dropdown with nothing selected hides its slot, and the slot is disposed below.
            splitPanel.SplitPanels[index].Visible = (dropi.SelectedValue == null) ? false : true;

            bool panelContainsInfo = false;
            if (dropi.SelectedValue != null)
            {
                splitPanel.SplitPanels[index].Controls.Clear();
                RadPanel plotPanel = null;
                try
                {
                    // An exception from getPanel is swallowed and treated like a null panel.
                    plotPanel = dropi.SelectedValue.getPanel(selectedObject);
                }
                catch (Exception)
                {

                }

                splitPanel.SplitPanels[index].Visible = plotPanel == null ? false : true;

                if (plotPanel != null)
                {
                    plotPanel.Dock = DockStyle.Fill;
                    panelContainsInfo = true;
                    splitPanel.SplitPanels[index].Controls.Add(plotPanel);
                }
            }

            // index advances only when a plot was added; otherwise the slot is disposed and the
            // next dropdown writes to the same index, expecting the following panel to have moved
            // into it. Example: with three dropdowns and the second yielding no panel, the first
            // and third plots end up in slots 0 and 1.
            if (!panelContainsInfo)
            {
                splitPanel.SplitPanels[index].Dispose();

            }
            else
            {
                index++;
            }
        }

        private void checkSplitPanels()
        {
            int i = 0;
            // i is not advanced after Dispose, so the loop expects the disposed panel to leave
            // SplitPanels and ends once every remaining panel holds a control.
            while (i < splitPanel.SplitPanels.Count)
            {
                if (splitPanel.SplitPanels[i].Controls.Count > 0)
                {
                    i++;
                }
                else
                {
                    splitPanel.SplitPanels[i].Dispose();
                }
            }
            showEmptyPanel(splitPanel.SplitPanels.Count == 0);

        }

        private void showEmptyPanel(bool show)
        {
            // Swaps only when the current layout differs from the requested one; asking for the
            // layout already shown changes nothing.
            if (Controls.Contains(splitPanel))
            {
                if (show)
                {
                    Controls.Remove(splitPanel);
                    Controls.Remove(selectionPanel);
                    Controls.Add(emptyMessage);
                }
            }
            else
            {
                if (Controls.Contains(emptyMessage))
                {
                    if (!show)
                    {
                        Controls.Remove(emptyMessage);
                        Controls.Add(splitPanel);
                        Controls.Add(selectionPanel);
                    }
                }
            }
        }

        private void updatePanelStock(object selectedObject)
        {
            string key = selectedObject.GetType().ToString();
            if (dropDownMenues.ContainsKey(key))
            {
                for (int i = 0; i < splitPanel.SplitPanels.Count; i++)
                {
                    splitPanel.SplitPanels[i].Controls.Clear();
                }

                // Grows or shrinks the slot count to one per registered dropdown, e.g. two slots
                // with four dropdowns gain two new ones; shrinking disposes from the front because
                // every slot was just cleared.
                while (splitPanel.SplitPanels.Count < dropDownMenues[key].Count)
                {
                    splitPanel.SplitPanels.Add(new SplitPanel());
                }

                while (splitPanel.SplitPanels.Count > dropDownMenues[key].Count)
                {
                    splitPanel.SplitPanels[0].Dispose();
                }
            }
        }

        protected void initContext(object selectedObject)
        {
            if (selectedObject != null)
            {
                updatePanelStock(selectedObject);
                string key = selectedObject.GetType().ToString();

                if (dropDownMenues.ContainsKey(key))
                {
                    checkPlottingLists(key, selectedObject);

                    // The strip is rebuilt only for a first selection or a change of type;
                    // selecting another object of the same type keeps the existing controls.
                    if (lastSelectedObject == null || !lastSelectedObject.GetType().Equals(selectedObject.GetType()))
                    {
                        selectionPanel.Visible = false; //reset in case that the dropdown boxes already contained contents

                        selectionPanel.Controls.Clear();
                        // Each label and dropdown pair takes 300 pixels: labels at 20, 320, 620
                        // and their dropdowns 80 pixels to the right, at 100, 400, 700.
                        int left = 20;
                        foreach (PlottingDropDownList dropDowni in dropDownMenues[key])
                        {
                            RadLabel label = new RadLabel();
                            label.Text = dropDowni.Label;
                            label.Left = left;
                            label.Top = 8;

                            left += 80;
                            dropDowni.GuiElement.Left = left;
                            dropDowni.GuiElement.Top = 5;

                            selectionPanel.Controls.Add(label);
                            selectionPanel.Controls.Add(dropDowni.GuiElement);
                            left += 220;
                            selectionPanel.Visible = selectionPanel.Visible || dropDowni.Count > 1; //only show these things if there are more than one item for the dropdowns
                        }
                    }
                }
                // Recorded even when no dropdowns are registered for this type.
                lastSelectedObject = selectedObject;
            }
        }

        protected void checkPlottingLists(string key, object selectedObject)
        {
            foreach (PlottingDropDownList plottingDropI in dropDownMenues[key])
            {
                foreach (RadListDataItem item in plottingDropI.GuiElement.Items)
                {
                    PlottingDropDownItem ddItem = (PlottingDropDownItem)item.Value;
                    // Disabled items are excluded from PlottingDropDownList.Count, which decides
                    // whether the strip is shown.
                    item.Enabled = ddItem.showItem(selectedObject);
                }
            }
        }

        public void refresh()
        {
            // Does nothing when no selection has been made.
            setSelection(lastSelectedObject);
        }
    }
}
