/*
 * Covers the versioned UI pieces. A check-box drop-down list keeps each box in step with its
 * item's Available flag. VersionedContextMenu refuses items or separators whose level is above its
 * own clearance, and TryButtonClick clicks every item whose shortcut matches the pressed keys
 * exactly and whose level the caller holds. VersionedPageView refuses pages above its clearance
 * and shows its tabs only once it has more than one page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GuiTemplates;
using GuiTemplates.VersionedContextMenuControls;
using GuiTemplates.VersionedViews;
using Telerik.WinControls.UI;
using Xunit;

namespace Tests.GuiTemplates
{
    [Collection("WinForms")]
    public class MenuAndViewTests
    {
        [Fact]
        public void checkBoxesFollowAndSetTheItemsAvailability()
        {
            CheckBoxDropDownList list = new CheckBoxDropDownList();
            CheckableListItem mass = new CheckableListItem { Name = "Mass" };
            list.Items.Add(new CustomListDataItem("Mass", mass));
            // Adding a CustomListDataItem has to create a CustomVisualItem whose first child holds
            // one label showing the item's name.
            CustomVisualItem visual = Assert.IsType<CustomVisualItem>(list.Items[0].VisualItem);
            Assert.Equal("Mass", visual.Children[0].Children.OfType<RadLabelElement>().Single().Text);

            // The binding runs both ways: checking the box sets Available, and clearing Available
            // unchecks the box.
            visual.checkBox.Checked = true;
            Assert.True(mass.Available);
            mass.Available = false;
            Assert.False(visual.checkBox.Checked);
        }

        [Fact]
        public void wrappingSetsAvailableToIsCheckedAndOnlyRealChangesAreRaised()
        {
            CheckableListItem item = new CheckableListItem { Available = true };
            // Wrapping the item resets Available to the box's unchecked state, so true becomes
            // false.
            new CustomListDataItem("x", item);
            Assert.False(item.Available);
            List<string> raised = new List<string>();
            item.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);
            // Setting the same value again raises nothing: Available false and Name null are no
            // change here. Only the later true and "x" are reported, in that order.
            item.Available = false;
            item.Name = null;
            item.Available = true;
            item.Name = "x";
            Assert.Equal(new[] { "Available", "Name" }, raised);
        }

        [Fact]
        public void tryAddRefusesItemsAndSeparatorsAboveTheClearance()
        {
            // Clearance 2 accepts levels 1 and 2 and refuses 3, for separators as well as for
            // items.
            VersionedContextMenu menu = new VersionedContextMenu(2);
            Assert.Equal(new[] { true, false, true, false }, new[] {
                menu.TryAdd(new VersionedMenuItem("Copy", 2)), menu.TryAdd(new VersionedMenuItem("Delete", 3)),
                menu.TryAdd(new VersionedMenuSeparatorItem(1)), menu.TryAdd(new VersionedMenuSeparatorItem(3)) });
            // Refused entries never reach Items, so only the Copy item and the level-1 separator
            // remain.
            Assert.Equal(2, menu.Items.Count);
        }

        /// <summary>
        /// "a" is level 1 and "b" is level 2, both Ctrl+C; "c" is plain C. Level 1 clicks only "a",
        /// level 2 clicks both. Adding Shift, or pressing V, matches nothing, and since Control is
        /// always held, "c" is never clicked.
        /// </summary>
        [Theory]
        [InlineData(Keys.C, true, false, 1, "a")]
        [InlineData(Keys.C, true, false, 2, "ab")]
        [InlineData(Keys.C, true, true, 2, "")]
        [InlineData(Keys.V, true, false, 2, "")]
        public void tryButtonClickClicksEveryItemWithTheExactKeysAndClearance(Keys key, bool control, bool shift, int level, string clicked)
        {
            VersionedContextMenu menu = new VersionedContextMenu(5);
            string log = "";
            foreach (VersionedMenuItem item in new[] {
                new VersionedMenuItem("a", 1, Keys.C, true), new VersionedMenuItem("b", 2, Keys.C, true), new VersionedMenuItem("c", 1, Keys.C) })
            {
                item.Click += (sender, e) => log += item.Text;
                menu.TryAdd(item);
            }
            // Builds the key data by OR-ing the key with the modifier flags, using 0 for any
            // modifier that is not pressed.
            menu.TryButtonClick(new KeyEventArgs(key | (control ? Keys.Control : 0) | (shift ? Keys.Shift : 0)), level);
            Assert.Equal(clicked, log);
        }

        [Theory]
        [InlineData(1, true)]
        [InlineData(2, false)]
        public void pageViewHidesItsTabsWithOnePageOrNone(int pages, bool tabsHidden)
        {
            // A view with clearance 1 refuses the level-2 "Admin" page, so only the level-1 pages
            // below are counted.
            VersionedPageView view = new VersionedPageView(1);
            Assert.False(view.TryAdd(new VersionedPage("Admin", 2)));
            for (int i = 0; i < pages; i++) Assert.True(view.TryAdd(new VersionedPage("Page" + i, 1)));
            using (Ui.show(view))
            {
                // Rendering and pumping messages let layout run before the page bounds are read.
                Ui.render(view);
                Ui.pump();
                Assert.Equal(pages, view.Pages.Count);
                // Hidden tabs show up as the first page filling the whole client area.
                Assert.Equal(tabsHidden, view.Pages[0].Bounds == view.ClientRectangle);
            }
        }

        [Fact]
        public void pageViewShowsItsTabsWhenASecondPageIsAddedAfterPainting()
        {
            VersionedPageView view = new VersionedPageView(1);
            view.TryAdd(new VersionedPage("Page0", 1));
            using (Ui.show(view))
            {
                Ui.render(view);
                // A second page added after the first paint has to bring the tabs back; the second
                // render and pump give layout the chance to react.
                view.TryAdd(new VersionedPage("Page1", 1));
                Ui.render(view);
                Ui.pump();
                Assert.NotEqual(view.ClientRectangle, view.Pages[0].Bounds);
            }
        }
    }
}
