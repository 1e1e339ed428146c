/*
 * A menu item that requires a minimum clearance level and can be clicked through a keyboard
 * shortcut with fixed modifier keys.
 */
using System;
using System.Windows.Forms;
using Telerik.WinControls.Data;
using Telerik.WinControls.UI;

namespace GuiTemplates.VersionedContextMenuControls
{
    public class VersionedMenuItem : RadMenuItem
    {
        int myClearanceLevel;

        Keys myShortCut;
        bool needControl;
        bool needAlt;
        bool needShift;

        public VersionedMenuItem(string text, int clearanceLevel, Keys shortcut = Keys.None, bool controlKey = false,
        bool altKey = false, bool shiftKey = false) : base(text)
        {
            myClearanceLevel = clearanceLevel;
            myShortCut = shortcut;
            needControl = controlKey;
            needAlt = altKey;
            needShift = shiftKey;
        }

        /// <summary>
        /// Reporting RadMenuItem makes themes style it like a standard menu item.
        /// </summary>
        protected override Type ThemeEffectiveType
        {
            get
            {
                return typeof(RadMenuItem);
            }
        }

        public bool canBeAccessedBy(int userClearanceLevel)
        {
            // A user at or above the item's level passes: level 2 admits users 2 and 3 but not 1.
            return userClearanceLevel >= myClearanceLevel;
        }

        public void TryClick(Keys k, int userClearanceLevel, bool userPressedControl = false, bool userPressedAlt = false, bool userPressedShift = false)
        {
            // Each modifier must match exactly, so an item set for Ctrl+S ignores Ctrl+Shift+S.
            if (k == myShortCut && needControl.Equals(userPressedControl) && needAlt.Equals(userPressedAlt)
                && needShift.Equals(userPressedShift) && canBeAccessedBy(userClearanceLevel))
            {
                this.PerformClick();
            }
        }
    }
}
