// Stand-in for Telerik UI for WinForms: panels with painted borders and the split container.
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.Elements;

namespace Telerik.WinControls.UI
{
    public class RadPanelElement : RadElement
    {
        public RadPanelElement()
        {
            PanelBorder = part(new BorderPrimitive());
        }

        public BorderPrimitive PanelBorder { get; private set; }
    }

    public class RadPanel : Panel
    {
        public RadPanel()
        {
            PanelElement = new RadPanelElement { changed = Invalidate };
            ResizeRedraw = true;
        }

        public RadPanelElement PanelElement { get; private set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            PanelElement.PanelBorder.draw(e.Graphics, ClientRectangle);
        }
    }

    public class SplitPanelElement : RadElement
    {
        public SplitPanelElement()
        {
            Border = part(new BorderPrimitive());
            Fill = part(new FillPrimitive());
        }

        public BorderPrimitive Border { get; private set; }
        public FillPrimitive Fill { get; private set; }
    }

    public class SplitPanel : Panel
    {
        /// <summary>
        /// Whether the panel was made visible itself; Visible also depends on its parents.
        /// </summary>
        internal bool shown = true;

        public SplitPanel()
        {
            SplitPanelElement = new SplitPanelElement { changed = Invalidate };
            ResizeRedraw = true;
        }

        public SplitPanelElement SplitPanelElement { get; private set; }

        protected override void SetVisibleCore(bool value)
        {
            shown = value;
            base.SetVisibleCore(value);
            if (Parent != null) Parent.PerformLayout();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            SplitPanelElement.Fill.fill(e.Graphics, ClientRectangle);
            base.OnPaint(e);
            SplitPanelElement.Border.draw(e.Graphics, ClientRectangle);
        }
    }

    public class SplitterElement : RadElement
    {
        public SplitterElement()
        {
            BackgroundFill = part(new FillPrimitive { BackColor = SystemColors.ControlDark });
        }

        public FillPrimitive BackgroundFill { get; private set; }
    }

    /// <summary>
    /// The split panels of a container, in the order they were added; a disposed panel leaves
    /// its parent and so this list.
    /// </summary>
    public class SplitPanelCollection
    {
        readonly Control owner;

        internal SplitPanelCollection(Control owner)
        {
            this.owner = owner;
        }

        public SplitPanel this[int index] { get { return owner.Controls.OfType<SplitPanel>().ElementAt(index); } }

        public int Count { get { return owner.Controls.OfType<SplitPanel>().Count(); } }

        public void Add(SplitPanel panel)
        {
            owner.Controls.Add(panel);
        }
    }

    /// <summary>
    /// Shares its area among its shown split panels, side by side (Horizontal) or stacked, with a
    /// SplitterWidth-wide splitter between neighbours; SplitContainerElement.Children holds them.
    /// </summary>
    public class RadSplitContainer : SplitPanel
    {
        Orientation orientation;
        int splitterWidth = 4;

        public RadSplitContainer()
        {
            SplitPanels = new SplitPanelCollection(this);
            SplitContainerElement = new RadElement { changed = Invalidate };
        }

        public SplitPanelCollection SplitPanels { get; private set; }
        public RadElement SplitContainerElement { get; private set; }
        public Orientation Orientation { get { return orientation; } set { orientation = value; PerformLayout(); } }
        public int SplitterWidth { get { return splitterWidth; } set { splitterWidth = value; PerformLayout(); } }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            SplitPanel[] panels = Controls.OfType<SplitPanel>().Where(p => p.shown).ToArray();
            RadElementCollection splitters = SplitContainerElement.Children;
            while (splitters.Count < panels.Length - 1) splitters.Add(new SplitterElement());
            while (splitters.Count > 0 && splitters.Count > panels.Length - 1) splitters.RemoveAt(splitters.Count - 1);

            int border = (int)SplitPanelElement.Border.Width;
            Rectangle r = Rectangle.Inflate(ClientRectangle, -border, -border);
            bool across = orientation == Orientation.Horizontal;
            int pos = across ? r.X : r.Y, end = across ? r.Right : r.Bottom;
            // Every shown panel gets an equal share, and the last one also takes the rounding
            // remainder: 200 pixels, two panels and one 6-wide splitter give 97 and 97. Nothing
            // here lets the user drag a splitter, unlike Telerik's container.
            int size = panels.Length == 0 ? 0 : ((end - pos) - splitterWidth * splitters.Count) / panels.Length;
            for (int i = 0; i < panels.Length; i++)
            {
                int length = i == panels.Length - 1 ? end - pos : size;
                panels[i].Bounds = across ? new Rectangle(pos, r.Y, length, r.Height) : new Rectangle(r.X, pos, r.Width, length);
                pos += length;
                if (i == splitters.Count) break;
                splitters[i].bounds = across ? new Rectangle(pos, r.Y, splitterWidth, r.Height) : new Rectangle(r.X, pos, r.Width, splitterWidth);
                pos += splitterWidth;
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (SplitterElement splitter in SplitContainerElement.Children) splitter.BackgroundFill.fill(e.Graphics, splitter.bounds);
        }
    }
}
