// Stand-in for Telerik UI for WinForms: the context menu and its items, on the WinForms tool strip menu.
using System;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public class RadContextMenu : ContextMenuStrip
    {
    }

    public class RadMenuItem : ToolStripMenuItem
    {
        public RadMenuItem(string text) : base(text) { }

        protected virtual Type ThemeEffectiveType { get { return GetType(); } }
    }

    public class RadMenuSeparatorItem : ToolStripSeparator
    {
        protected virtual Type ThemeEffectiveType { get { return GetType(); } }
    }
}
