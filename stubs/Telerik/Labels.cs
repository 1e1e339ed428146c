// Stand-in for Telerik UI for WinForms: labels and forms.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Elements;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Text with an optional fill, border and image; the text keeps LabelText.Margin and the
    /// image LabelImage.Margin from the edges, both inside Padding.
    /// </summary>
    public class RadLabelElement : RadElement
    {
        bool borderVisible;
        internal Image image;
        internal ContentAlignment textAlignment = ContentAlignment.MiddleLeft, imageAlignment = ContentAlignment.MiddleLeft;

        public RadLabelElement()
        {
            LabelFill = part(new FillPrimitive());
            LabelText = part(new RadElement());
            LabelImage = part(new RadElement());
            LabelBorder = part(new BorderPrimitive());
        }

        public FillPrimitive LabelFill { get; private set; }
        public RadElement LabelText { get; private set; }
        public RadElement LabelImage { get; private set; }
        public BorderPrimitive LabelBorder { get; private set; }
        public bool BorderVisible { get { return borderVisible; } set { set(ref borderVisible, value); } }
        public string ToolTipText { get; set; }

        internal override Size measure(Font font)
        {
            Size text = TextRenderer.MeasureText(Text, font) + LabelText.Margin.Size;
            Size picture = image == null ? Size.Empty : image.Size + LabelImage.Margin.Size;
            return new Size(System.Math.Max(text.Width, picture.Width), System.Math.Max(text.Height, picture.Height)) + Padding.Size;
        }

        internal override void paint(Graphics g, Font font, Color foreColor)
        {
            LabelFill.fill(g, bounds);
            Rectangle content = deflate(bounds, Padding);
            if (image != null) g.DrawImage(image, align(image.Size, deflate(content, LabelImage.Margin), imageAlignment));
            Rectangle text = deflate(content, LabelText.Margin);
            TextRenderer.DrawText(g, Text, font, align(TextRenderer.MeasureText(Text, font), text, textAlignment), foreColor, TextFormatFlags.WordBreak);
            if (borderVisible) LabelBorder.draw(g, bounds);
        }

        static Rectangle align(Size size, Rectangle r, ContentAlignment a)
        {
            int v = (int)a;
            size = new Size(System.Math.Min(size.Width, r.Width), System.Math.Min(size.Height, r.Height));
            int x = (v & 0x111) != 0 ? r.X : (v & 0x222) != 0 ? r.X + (r.Width - size.Width) / 2 : r.Right - size.Width;
            int y = v < 0x10 ? r.Y : v < 0x100 ? r.Y + (r.Height - size.Height) / 2 : r.Bottom - size.Height;
            return new Rectangle(new Point(x, y), size);
        }
    }

    /// <summary>
    /// Label drawn by its LabelElement; with AutoSize it takes the size the element needs.
    /// </summary>
    public class RadLabel : Control, ISupportInitialize
    {
        ToolTip tip;

        public RadLabel()
        {
            LabelElement = new RadLabelElement { changed = fit };
            RootElement = new RootRadElement();
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            AutoSize = true;
        }

        public RadLabelElement LabelElement { get; private set; }
        public RootRadElement RootElement { get; private set; }

        public ContentAlignment TextAlignment { get { return LabelElement.textAlignment; } set { LabelElement.textAlignment = value; fit(); } }
        public ContentAlignment ImageAlignment { get { return LabelElement.imageAlignment; } set { LabelElement.imageAlignment = value; fit(); } }
        public Image Image { get { return LabelElement.image; } set { LabelElement.image = value; fit(); } }

        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; LabelElement.Text = value ?? ""; }
        }

        public override bool AutoSize
        {
            get { return base.AutoSize; }
            set { base.AutoSize = value; fit(); }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            return LabelElement.measure(Font);
        }

        void fit()
        {
            if (AutoSize) Size = GetPreferredSize(Size.Empty);
            Invalidate();
        }

        protected override void OnFontChanged(System.EventArgs e)
        {
            base.OnFontChanged(e);
            fit();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            LabelElement.arrange(ClientRectangle, Font);
            LabelElement.paint(e.Graphics, Font, ForeColor);
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            base.OnMouseEnter(e);
            if (!string.IsNullOrEmpty(LabelElement.ToolTipText)) (tip ?? (tip = new ToolTip())).SetToolTip(this, LabelElement.ToolTipText);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>
    /// A plain WinForms form: it draws none of the themed title bar and border that Telerik's
    /// RadForm paints.
    /// </summary>
    public class RadForm : Form, ISupportInitialize
    {
        public RadForm()
        {
            RootElement = new RootRadElement();
        }

        public RootRadElement RootElement { get; private set; }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
