// Stand-in for Telerik UI for WinForms: the element model the stand-in controls draw with.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Telerik.WinControls.Elements;

namespace Telerik.WinControls
{
    /// <summary>
    /// This stub has only Visible and Collapsed, while Telerik's ElementVisibility also has Hidden;
    /// paint and elementAt treat any value other than Visible alike.
    /// </summary>
    public enum ElementVisibility { Visible, Collapsed }

    /// <summary>
    /// Names the property that changed when an element is synchronized with its data.
    /// </summary>
    public sealed class RadProperty
    {
        /// <summary>
        /// In this stub a RadProperty has no name or metadata, so properties differ only by
        /// reference, while Telerik registers each one through RadProperty.Register with a name,
        /// type and owner.
        /// </summary>
        internal RadProperty() { }
    }

    /// <summary>
    /// A drawn part of a control. A change reaches the nearest element whose control listens
    /// (changed), which then repaints or lays itself out again.
    /// </summary>
    public class RadElement
    {
        Padding padding, margin;
        Color backColor = Color.Empty;
        ElementVisibility visibility;
        string text = "";
        internal RadElement parent;
        internal Action changed;
        internal Rectangle bounds;

        public RadElement()
        {
            Children = new RadElementCollection(this);
        }

        public RadElementCollection Children { get; private set; }
        public Padding Padding { get { return padding; } set { set(ref padding, value); } }
        public Padding Margin { get { return margin; } set { set(ref margin, value); } }
        public Color BackColor { get { return backColor; } set { set(ref backColor, value); } }
        public ElementVisibility Visibility { get { return visibility; } set { set(ref visibility, value); } }
        public string Text { get { return text; } set { set(ref text, value); } }
        public bool StretchHorizontally { get; set; }

        internal void set<T>(ref T field, T value)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return;
            field = value;
            notify();
        }

        internal void notify()
        {
            if (changed != null) changed();
            else if (parent != null) parent.notify();
        }

        /// <summary>
        /// A part drawn by its owner rather than as a child; its changes reach the owner.
        /// </summary>
        internal T part<T>(T element) where T : RadElement
        {
            element.parent = this;
            return element;
        }

        internal static Rectangle deflate(Rectangle r, Padding p)
        {
            return new Rectangle(r.X + p.Left, r.Y + p.Top, r.Width - p.Horizontal, r.Height - p.Vertical);
        }

        internal virtual Size measure(Font font)
        {
            return TextRenderer.MeasureText(text, font) + padding.Size;
        }

        internal virtual void arrange(Rectangle r, Font font)
        {
            bounds = r;
            foreach (RadElement child in Children) child.arrange(deflate(r, padding), font);
        }

        internal virtual void paint(Graphics g, Font font, Color foreColor)
        {
            if (text.Length > 0) TextRenderer.DrawText(g, text, font, deflate(bounds, padding), foreColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            foreach (RadElement child in Children)
                if (child.visibility == ElementVisibility.Visible) child.paint(g, font, foreColor);
        }

        /// <summary>
        /// The deepest visible element under p.
        /// </summary>
        internal RadElement elementAt(Point p)
        {
            for (int i = Children.Count - 1; i >= 0; i--)
            {
                RadElement child = Children[i];
                if (child.visibility == ElementVisibility.Visible && child.bounds.Contains(p)) return child.elementAt(p);
            }
            return this;
        }
    }

    public class RadElementCollection : Collection<RadElement>
    {
        readonly RadElement owner;

        internal RadElementCollection(RadElement owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, RadElement item)
        {
            item.parent = owner;
            base.InsertItem(index, item);
            owner.notify();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            owner.notify();
        }
    }

    public class RootRadElement : RadElement
    {
        public bool ApplyShapeToControl { get; set; }
        public string AccessibleDescription { get; set; }
        public string AccessibleName { get; set; }
    }
}

namespace Telerik.WinControls.Elements
{
    /// <summary>
    /// Only Solid and Linear exist in this stub, while Telerik's GradientStyles has further styles
    /// such as Radial and Glass.
    /// </summary>
    public enum GradientStyles { Solid, Linear }

    /// <summary>
    /// Background of an element: BackColor, or with GradientStyle Linear a gradient through
    /// NumberOfColors colours at GradientAngle, the middle ones at the two percentages.
    /// </summary>
    public class FillPrimitive : RadElement
    {
        Color backColor2, backColor3, backColor4;
        int numberOfColors = 1;
        float gradientAngle, gradientPercentage = .5f, gradientPercentage2 = .5f;
        GradientStyles gradientStyle;

        public Color BackColor2 { get { return backColor2; } set { set(ref backColor2, value); } }
        public Color BackColor3 { get { return backColor3; } set { set(ref backColor3, value); } }
        public Color BackColor4 { get { return backColor4; } set { set(ref backColor4, value); } }
        public int NumberOfColors { get { return numberOfColors; } set { set(ref numberOfColors, value); } }
        public float GradientAngle { get { return gradientAngle; } set { set(ref gradientAngle, value); } }
        public float GradientPercentage { get { return gradientPercentage; } set { set(ref gradientPercentage, value); } }
        public float GradientPercentage2 { get { return gradientPercentage2; } set { set(ref gradientPercentage2, value); } }
        public GradientStyles GradientStyle { get { return gradientStyle; } set { set(ref gradientStyle, value); } }

        internal void fill(Graphics g, Rectangle r)
        {
            if (BackColor.IsEmpty || r.Width <= 0 || r.Height <= 0) return;
            int n = Math.Max(1, Math.Min(4, numberOfColors));
            if (gradientStyle == GradientStyles.Solid || n == 1)
            {
                using (Brush b = new SolidBrush(BackColor)) g.FillRectangle(b, r);
                return;
            }
            Color[] colors = { BackColor, backColor2, backColor3, backColor4 };
            float[] stops = n == 2 ? new[] { 0f, 1f } : n == 3 ? new[] { 0f, gradientPercentage, 1f } : new[] { 0f, gradientPercentage, gradientPercentage2, 1f };
            using (LinearGradientBrush b = new LinearGradientBrush(r, BackColor, BackColor, gradientAngle))
            {
                Array.Resize(ref colors, n);
                b.InterpolationColors = new ColorBlend { Colors = colors, Positions = stops };
                g.FillRectangle(b, r);
            }
        }
    }

    /// <summary>
    /// Border of Width pixels: the outer line in ForeColor, the inner ones in BackColor.
    /// </summary>
    public class BorderPrimitive : RadElement
    {
        float width = 1;
        Color foreColor = Color.FromArgb(160, 160, 160);

        public BorderPrimitive()
        {
            BackColor = foreColor;
        }

        public float Width { get { return width; } set { set(ref width, value); } }
        public Color ForeColor { get { return foreColor; } set { set(ref foreColor, value); } }

        internal void draw(Graphics g, Rectangle r)
        {
            for (int i = 0; i < (int)width; i++)
                using (Pen pen = new Pen(i == 0 ? foreColor : BackColor))
                    g.DrawRectangle(pen, r.X + i, r.Y + i, r.Width - 1 - 2 * i, r.Height - 1 - 2 * i);
        }
    }
}

namespace Telerik.WinControls.Layouts
{
    /// <summary>
    /// Lays its children out in a row (Horizontal) or a column; a child that stretches
    /// horizontally takes the width the others leave.
    /// </summary>
    public class StackLayoutPanel : RadElement
    {
        public Orientation Orientation { get; set; }

        internal override void arrange(Rectangle r, Font font)
        {
            bounds = r;
            bool across = Orientation == Orientation.Horizontal;
            int rest = across ? r.Width : r.Height;
            foreach (RadElement child in Children)
            {
                Size s = child.measure(font) + child.Margin.Size;
                if (!(across && child.StretchHorizontally)) rest -= across ? s.Width : s.Height;
            }
            int pos = across ? r.X : r.Y;
            foreach (RadElement child in Children)
            {
                Size s = child.measure(font) + child.Margin.Size;
                int length = across && child.StretchHorizontally ? Math.Max(0, rest) : across ? s.Width : s.Height;
                Rectangle slot = across ? new Rectangle(pos, r.Y, length, r.Height) : new Rectangle(r.X, pos, r.Width, length);
                child.arrange(deflate(slot, child.Margin), font);
                pos += length;
            }
        }
    }
}

namespace Telerik.WinControls.Data
{
    public enum SizingMode { UpDownAndRightBottom }
}

namespace Telerik.WinControls.UI.Data
{
    /// <summary>
    /// Empty in this stub, unlike Telerik, whose PositionChangedEventArgs carries the new Position.
    /// </summary>
    public class PositionChangedEventArgs : EventArgs
    {
    }

    public delegate void PositionChangedEventHandler(object sender, PositionChangedEventArgs e);
}
