using System.Drawing;
using System.Windows.Forms;

namespace GuiTemplates {
    ///Based on example on MSDN: http://msdn.microsoft.com/en-us/library/system.windows.forms.linklabel.activelinkcolor.aspx

    //INHERIT FROM THIS CLASS TO FORMAT ANY LINKLABEL USED

    public class LinkLabelTemplate : LinkLabel {

        /// <summary>
        /// The normal link colour comes from the shared palette.
        /// </summary>
        public LinkLabelTemplate() {
            this.ActiveLinkColor                                = Color.FromArgb(194, 41, 42);
            this.AutoSize                                       = true;
            this.LinkColor                                      = TemplateColors.TELVOTRO_BLUE;
        }

        public LinkLabelTemplate(string text) : this() {
            this.Text = text;
        }
    }

}
