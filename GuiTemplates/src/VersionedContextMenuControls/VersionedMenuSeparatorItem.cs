/*
 * A menu separator that stores a minimum clearance level for canBeAccessedBy and is themed as a
 * plain separator.
 */
using System;
using Telerik.WinControls.UI;

namespace GuiTemplates.VersionedContextMenuControls {
    public class VersionedMenuSeparatorItem : RadMenuSeparatorItem {

        private int myClearanceLevel;

        public VersionedMenuSeparatorItem(int clearanceLevel) {
            this.myClearanceLevel = clearanceLevel;
        }

        /// <summary>
        /// Returning the base type makes the theme style this item like an ordinary
        /// RadMenuSeparatorItem.
        /// </summary>
        protected override Type ThemeEffectiveType {
            get {
                return typeof(RadMenuSeparatorItem);
            }
        }



        public bool canBeAccessedBy(int userClearanceLevel) {
            // Equal levels pass: a separator with level 2 is accessible to users at level 2 or
            // above.
            return userClearanceLevel >= myClearanceLevel;
        }
    }

}
