/*
 * A label for info tables: bold text is left-aligned and regular text right-aligned, with a
 * tooltip set only when one is given.
 */
using Telerik.WinControls.UI;
using System.Drawing;

namespace GuiTemplates
{
    public class InfoTableLabel : RadLabel
    {
        public InfoTableLabel(string text, bool bold, string tooltip = null)
        {
            this.Text = text;
            if (tooltip != null) this.LabelElement.ToolTipText = tooltip;
            FontStyle fs = bold ? FontStyle.Bold : FontStyle.Regular;
            TextAlignment = bold ? ContentAlignment.MiddleLeft : ContentAlignment.MiddleRight;
            Font = new Font(Font, fs);
        }
    }
}
