/*
 * A SplitPanel whose element border width is zero and whose background is white.
 */
using System.Drawing;
using Telerik.WinControls.UI;

namespace GuiTemplates
{
    public class BorderlessSplitPanel : SplitPanel
    {
        public BorderlessSplitPanel()
        {
            this.SplitPanelElement.Border.Width = 0;
            BackColor = Color.White;
        }
    }
}
