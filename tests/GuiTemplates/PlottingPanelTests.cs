/*
 * Tests GuiPlottingPanel. Drop-down lists are added per selected-object type, and their items are
 * views. On setSelection, a dropdown change or refresh, the panel asks each list's selected view
 * for a panel and places the panels in a SplitContainerTemplate, or shows a "No Data to Display!"
 * label when none is returned. View is a stub whose name, panel factory, minimum version and shown
 * flag each test sets. The helpers read back which panels are on display.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using EnvironmentVariables;
using GuiTemplates;
using Telerik.WinControls.UI;
using Xunit;

namespace Tests.GuiTemplates
{
    [Collection("WinForms")]
    public class PlottingPanelTests
    {
        /// <summary>
        /// Empty type used only as the generic argument for the lists and as the selected object.
        /// </summary>
        class Peptide { }

        /// <summary>
        /// By default a View returns a fresh panel, has the default minimum version and is shown.
        /// </summary>
        class View : PlottingDropDownItem
        {
            public string name;
            public Func<object, RadPanel> make = o => new RadPanel();
            public SoftwareVersionType minimum;
            public bool shown = true;

            public override RadPanel getPanel(object selectedObject) { return make(selectedObject); }
            public override string getName() { return name; }
            public override SoftwareVersionType MinimumSoftwareVersion { get { return minimum; } }
            public override bool showItem(object selectedObject) { return shown; }
        }

        /// <summary>
        /// SingleOrDefault gives null when no split container is present, as after a selection for
        /// which no view returned a panel.
        /// </summary>
        static SplitContainerTemplate views(GuiPlottingPanel panel)
        {
            return panel.Controls.OfType<SplitContainerTemplate>().SingleOrDefault();
        }

        /// <summary>
        /// Each split panel holds its view's RadPanel as its first control. Without a container the
        /// result is empty rather than null.
        /// </summary>
        static RadPanel[] shownPanels(GuiPlottingPanel panel)
        {
            SplitContainerTemplate split = views(panel);
            return split == null ? new RadPanel[0] : Enumerable.Range(0, split.SplitPanels.Count).Select(i => (RadPanel)split.SplitPanels[i].Controls[0]).ToArray();
        }

        [Fact]
        public void oneViewPerDropDownWithAPanelAndADropDownChangeRebuildsThem()
        {
            GuiPlottingPanel panel = new GuiPlottingPanel(SoftwareVersionType.RELEASE);
            RadPanel spectrum = new RadPanel(), table = new RadPanel();
            PlottingDropDownList first = panel.addNewContextDropDownMenu<Peptide>("Plot");
            PlottingDropDownList second = panel.addNewContextDropDownMenu<Peptide>("Table");
            // "Empty" returns null and "Throws" throws, yet setSelection still completes and shows
            // only the spectrum panel, so neither adds a split panel.
            PlottingDropDownList broken = panel.addNewContextDropDownMenu<Peptide>("Broken");
            first.AddItem(new View { name = "Spectrum", make = o => spectrum });
            first.AddItem(new View { name = "Table", make = o => table });
            second.AddItem(new View { name = "Empty", make = o => null });
            broken.AddItem(new View { name = "Throws", make = o => { throw new InvalidOperationException(); } });

            panel.setSelection(new Peptide());
            Assert.Equal(new[] { spectrum }, shownPanels(panel));

            // Changing the selected entry rebuilds the panels without another setSelection call.
            first.SelectedIndex = 1;
            Assert.Equal(new[] { table }, shownPanels(panel));
        }

        [Fact]
        public void theEmptyMessageShowsWhenNoViewGaveAPanelAndGoesOnRefresh()
        {
            GuiPlottingPanel panel = new GuiPlottingPanel(SoftwareVersionType.RELEASE);
            View view = new View { name = "Spectrum", make = o => null };
            panel.addNewContextDropDownMenu<Peptide>().AddItem(view);

            panel.setSelection(new Peptide());
            // With no panel at all, no split container is added.
            Assert.Null(views(panel));
            Assert.Equal("No Data to Display!", panel.Controls.OfType<Label>().Single().Text);

            view.make = o => new RadPanel();
            // refresh asks the views again for the current selection; the new factory now gives a
            // panel, and the label is removed.
            panel.refresh();
            Assert.Single(shownPanels(panel));
            Assert.Empty(panel.Controls.OfType<Label>());
        }

        /// <summary>
        /// Current RELEASE with minimum DEBUG adds nothing. RELEASE with RELEASE adds the item, and
        /// DEBUG with ALL adds it too.
        /// </summary>
        [Theory]
        [InlineData(SoftwareVersionType.RELEASE, SoftwareVersionType.DEBUG, 0)]
        [InlineData(SoftwareVersionType.RELEASE, SoftwareVersionType.RELEASE, 1)]
        [InlineData(SoftwareVersionType.DEBUG, SoftwareVersionType.ALL, 1)]
        public void itemsAboveTheCurrentVersionAreNotAdded(SoftwareVersionType current, SoftwareVersionType minimum, int added)
        {
            GuiPlottingPanel panel = new GuiPlottingPanel(current);
            PlottingDropDownList list = panel.addNewContextDropDownMenu<Peptide>();
            list.AddItem(new View { name = "v", minimum = minimum });
            Assert.Equal(added, list.GuiElement.Items.Count);
            // The first item added becomes the selected value; with nothing added nothing is
            // selected.
            Assert.Equal(added == 1, list.SelectedValue != null);
        }

        [Theory]
        [InlineData(true, true)]
        [InlineData(false, false)]
        public void theSelectionBarShowsOnlyWithMoreThanOneEnabledEntry(bool secondShown, bool barShown)
        {
            GuiPlottingPanel panel = new GuiPlottingPanel(SoftwareVersionType.RELEASE);
            PlottingDropDownList list = panel.addNewContextDropDownMenu<Peptide>("Plot");
            list.AddRange(new PlottingDropDownItem[] { new View { name = "a" }, new View { name = "b", shown = secondShown } });
            // The form is shown because a control reports Visible only while its parents are
            // visible, and the bar's visibility is what is asserted.
            using (Ui.show(panel))
            {
                panel.setSelection(new Peptide());
                // The second view's showItem result becomes its entry's Enabled flag, and the bar
                // holding the list is visible only when both entries are enabled.
                Assert.Equal(secondShown, list.GuiElement.Items[1].Enabled);
                Assert.Equal(barShown, list.GuiElement.Parent.Visible);
            }
        }
    }
}
