/*
 * A Telerik page view that admits pages by clearance level and hides its tab strip while it holds
 * at most one page. The constructor takes the strip view element, applies alignment, buttons and
 * background, and saves the strip's original padding. On each repaint the Paint handler toggles
 * the strip's items, content border and padding according to the page count. TryAdd passes the
 * view's own level to the page's check, so a page is added only when the view's level meets the
 * page's requirement.
 */
using System;
using System.Linq;
using Telerik.WinControls.UI;
using System.Windows.Forms;

namespace GuiTemplates.VersionedViews {
    public class VersionedPageView : RadPageView {

        private int myClearanceLevel;
        private RadPageViewStripElement strip;
        private Padding stripPadding;

        public VersionedPageView(int clearanceLevel, StripViewAlignment alignment = StripViewAlignment.Top, StripViewButtons buttons = StripViewButtons.All) {
            
            this.myClearanceLevel                              = clearanceLevel;
            // The view must be in strip mode, because the following lines use the cast result
            // directly.
            strip                                              = (base.ViewElement as RadPageViewStripElement);
            strip.StripAlignment                               = (alignment);
            strip.StripButtons                                 = (buttons);
            strip.BackColor                                    = TemplateColors.BACKCOLOR;
            // Saved before any change so the Paint handler can restore it once a second page
            // exists.
            stripPadding                                       = strip.Padding;
            Paint                                              +=new PaintEventHandler(VersionedPageView_Paint);
        }

        void VersionedPageView_Paint(object sender, PaintEventArgs e) {
            // With zero or one page the tab strip and its border are hidden, so a lone page looks
            // like plain content; with more pages, added later too, they are shown again.
            if (Pages.Count <= 1) {
                strip.ItemContainer.Visibility                  = Telerik.WinControls.ElementVisibility.Collapsed;
                strip.ContentArea.DrawBorder                    = false;
                strip.Padding                                   = new Padding(0);
            }
            else {
                strip.ItemContainer.Visibility                  = Telerik.WinControls.ElementVisibility.Visible;
                strip.ContentArea.DrawBorder                    = true;
                strip.Padding                                   = stripPadding;
            }
        }

        public bool TryAdd(VersionedPage page) {
            // When the view's level is below the page's required level, Pages stays unchanged and
            // the method returns false.
            if (page.canBeAccessedBy(myClearanceLevel)) {
                this.Pages.Add(page);
                return true;
            }
           

            return false;
        }
    }

}
