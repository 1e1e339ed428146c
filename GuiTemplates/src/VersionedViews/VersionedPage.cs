/*
 * A page-view page that stores the minimum clearance level a user needs. canBeAccessedBy lets
 * equal levels pass, so a required level of 3 admits 3 but not 2.
 */
using Telerik.WinControls.UI;

namespace GuiTemplates.VersionedViews {
    public class VersionedPage : RadPageViewPage {

        private int myRequiredClearanceLevel;

        public VersionedPage(string text, int requiredClearanceLevel) {
            this.myRequiredClearanceLevel   = requiredClearanceLevel;
            this.Text                       = text;
        }

        public bool canBeAccessedBy(int userClearanceLevel) {
            return userClearanceLevel >= myRequiredClearanceLevel;
        }
    }

}
