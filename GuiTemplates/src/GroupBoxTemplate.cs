/*
 * Imitates a group box on a Telerik panel: a gradient-filled, bordered label sits over the top
 * edge as a title tab, and top padding keeps child controls below it. The constructor styles the
 * label and adds it as the first child. The ControlAdded handler puts the label back when a new
 * control arrives while the label is not among the children. Title, HeaderImage and
 * setTitleTableColor change the label afterwards, and HeaderImage also resizes the top padding and
 * text margin to fit the image.
 */
using System.Linq;

using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.Data;
using Telerik.WinControls.Layouts;
using Telerik.WinControls.Elements;

using System.Windows.Forms;
using System.Drawing;

namespace GuiTemplates {
    ///Based on example from http://www.telerik.com/help/windows-forms/panel-panel-border.html

    public class GroupBoxTemplate : RadPanel {

        /// <summary>
        /// Created with the panel and shared by the constructor, the ControlAdded handler and the
        /// title members.
        /// </summary>
        private RadLabel titleLabel                             = new RadLabel();

        public GroupBoxTemplate() {

            titleLabel.LabelElement.LabelFill.BackColor         = Color.FromArgb(0xFF,0xF7, 0xFA, 0xFE);
            titleLabel.LabelElement.LabelFill.BackColor2        = Color.FromArgb(0xFF,0xEF, 0xF6, 0xFD);
            titleLabel.LabelElement.LabelFill.BackColor3        = Color.FromArgb(0xFF,0xDD, 0xE8, 0xF6);
            titleLabel.LabelElement.LabelFill.BackColor4        = Color.FromArgb(0xFF,0xDD, 0xDF, 0xF7);
            titleLabel.LabelElement.LabelText.Margin            = new Padding(12, 2, 12, 2);
            titleLabel.LabelElement.LabelImage.Margin           = new Padding(4, 2, 12, 2);
            titleLabel.LabelElement.BorderVisible               = true;
            titleLabel.LabelElement.LabelBorder.ForeColor       = TemplateColors.BORDER_DARK;
            titleLabel.LabelElement.Padding                     = new Padding(-1, 0, -1, -1);
            // Four colors make the fill use BackColor through BackColor4 as its gradient colors.
            titleLabel.LabelElement.LabelFill.NumberOfColors    = 4;
            titleLabel.BackColor                                = Color.FromArgb(0xFF,0xF0, 0xF0, 0xF0);
            this.PanelElement.PanelBorder.BackColor             = TemplateColors.BORDER_DARK;
            this.PanelElement.PanelBorder.ForeColor             = TemplateColors.BORDER_DARK;
            // A 90-degree linear gradient runs vertically. The two percentages place the inner
            // color changes at 50% and 66.6% of the height.
            titleLabel.LabelElement.LabelFill.GradientAngle     = 90;
            titleLabel.LabelElement.LabelFill.GradientPercentage = .5f;
            titleLabel.LabelElement.LabelFill.GradientPercentage2 = .666f;
            titleLabel.LabelElement.LabelFill.GradientStyle     = GradientStyles.Linear;
            titleLabel.ImageAlignment                           = ContentAlignment.MiddleLeft;
            titleLabel.TextAlignment                            = ContentAlignment.MiddleCenter;
            // 26 pixels of top padding leave room for the title tab; HeaderImage recomputes this
            // value when an image is set or cleared.
            this.Padding                                        = new Padding(1, 26, 1, 1);
            // A y of -1 places the tab one pixel above the panel's top so it covers the panel
            // border there.
            titleLabel.Location                                 = new Point(10,-1);
            this.BackColor                                      = Color.White;
            this.Controls.Add(titleLabel);
            this.ControlAdded                                   += new ControlEventHandler(GroupBoxTemplate_ControlAdded);
            
            Invalidate();
        }

        public GroupBoxTemplate(string title) : this() {
            this.titleLabel.Text                                = title;
        }

        void GroupBoxTemplate_ControlAdded(object sender, ControlEventArgs e) {
            // The condition holds only when the new control is the panel's sole child and is not
            // the label, meaning the label is not in Controls at that moment. The label is then
            // added back at its fixed spot.
            if (this.Controls.Count == 1 && e.Control != titleLabel) {
                this.Controls.Add(titleLabel);
                //THE LABEL GETS ADDED BEHIND THE CONTROL, WHERE IT IS NOT VISIBLE. SO WHEN THE FIRST CONTROL IS ADDED, THE LABEL IS RE-ADDED TO THE FRONT WHILE STILL INSIDE THE "ADDED" EVENT. THIS RESULTS IN A SCREEN REFRESH WHERE YOU CAN SEE THE LABEL GO FROM BEHIND THE CONTROL TO IN FRONT OF IT.
                titleLabel.Location                             = new Point(10,-1);
                Invalidate();
                // Invalidate only queues a repaint; Refresh repaints at once while still inside
                // the event.
                this.Refresh();
            }
        }



        public string Title {
            get { return this.titleLabel.Text; }
            set { this.titleLabel.Text = value; }
        }

        /// <summary>
        /// Changes only the tab's border color; the panel's own border stays BORDER_DARK.
        /// </summary>
        public void setTitleTableColor(Color c) {
            this.titleLabel.LabelElement.LabelBorder.ForeColor  = c;
        }

        public Image HeaderImage {
            get { return this.titleLabel.Image; }
            set {
                if (value != null) {
                    // Top padding becomes the image height plus 5, and the text shifts right by
                    // the image width plus 10. For example, a 16×16 image gives a top padding of
                    // 21 and a left text margin of 26. Setting null restores the constructor's
                    // values of 26 and 12.
                    this.Padding                                = new Padding(1, value.Height + 5,1,1);
                    this.titleLabel.LabelElement.LabelText.Margin = new Padding(10 + value.Width, 2, 12, 2);
                }
                else {
                    this.Padding                                = new Padding(1, 26, 1, 1);
                    this.titleLabel.LabelElement.LabelText.Margin = new Padding(12, 2, 12, 2);
                }
                // The location is reset on every assignment so the tab stays at (10, -1).
                this.titleLabel.Location                        = new Point(10, -1);
                this.titleLabel.Image                           = value;
                
                Invalidate();
            }
        }

    }

}
