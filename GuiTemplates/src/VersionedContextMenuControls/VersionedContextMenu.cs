/*
 * A context menu that accepts items only when the menu's clearance level meets theirs and can fire
 * an item's shortcut from a key event.
 */
using Telerik.WinControls.UI;

namespace GuiTemplates.VersionedContextMenuControls
{
    public class VersionedContextMenu : RadContextMenu
    {
        int myClearanceLevel;

        public VersionedContextMenu(int clearanceLevel)
            : base()
        {
            myClearanceLevel = clearanceLevel;
        }

        /// <summary>
        /// Visits the menu's direct Items and passes version to each VersionedMenuItem as the
        /// user's clearance level; every item whose shortcut and modifiers match and whose level is
        /// met is clicked.
        /// </summary>
        public void TryButtonClick(System.Windows.Forms.KeyEventArgs keyPressArgs, int version)
        {
            foreach (var item in Items)
            {
                if (item is RadMenuItem)
                {
                    if (item is VersionedMenuItem)
                    {
                        ((VersionedMenuItem)item).TryClick(keyPressArgs.KeyCode, version, keyPressArgs.Control, keyPressArgs.Alt, keyPressArgs.Shift);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false and leaves the menu unchanged when the item needs a higher level than
        /// myClearanceLevel.
        /// </summary>
        public bool TryAdd(VersionedMenuItem item)
        {
            if (item.canBeAccessedBy(myClearanceLevel))
            {
                this.Items.Add(item);
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool TryAdd(VersionedMenuSeparatorItem item)
        {
            if (item.canBeAccessedBy(myClearanceLevel))
            {
                this.Items.Add(item);
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
