/*
 * A RadPanel with its border width set to zero and a white background.
 */
using Telerik.WinControls.UI;
using System.Drawing;

namespace GuiTemplates
{
    public class BorderlessPanel : RadPanel
    {
        public BorderlessPanel()
        {
            this.PanelElement.PanelBorder.Width = 0.0F;
            this.BackColor = Color.White;
        }
    }
}
