/*
 * Sets up a docked rich text box in 11-point Courier New and adds an AppendText overload that
 * writes the appended text in a given color.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GuiTemplates {
    ///Based on example on MSDN http://msdn.microsoft.com/en-us/library/system.windows.forms.richtextbox.selectioncolor.aspx

    ///INHERIT FROM THIS CLASS TO FORMAT ANY RICHTEXBOXES USED

    public class RichTextBoxTemplate : RichTextBox {

        public RichTextBoxTemplate() {
            this.Font                                           = new Font("Courier New", 11);
            this.Dock                                           = DockStyle.Fill;
        }

        public void AppendText(string text, Color color) {
            // An empty selection at the end makes SelectionColor apply to the text appended next.
            // The color is then reset to ForeColor so later plain appends are not tinted.
            this.SelectionStart                                 = this.TextLength;
            this.SelectionLength                                = 0;
            this.SelectionColor                                 = color;
            base.AppendText(text);
            this.SelectionColor                                 = this.ForeColor;
        }

    }
}
