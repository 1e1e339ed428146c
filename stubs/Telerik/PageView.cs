// Stand-in for Telerik UI for WinForms: the page view with its tab strip.
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Only Top exists here, and the strip is always laid out along the top, unlike Telerik, which
    /// also offers Bottom, Left and Right.
    /// </summary>
    public enum StripViewAlignment { Top }

    /// <summary>
    /// All: the strip's close button, the one strip button the stand-in draws.
    /// </summary>
    public enum StripViewButtons { None, All }

    public class RadPageViewContentAreaElement : RadElement
    {
        bool drawBorder = true;

        public bool DrawBorder { get { return drawBorder; } set { set(ref drawBorder, value); } }
    }

    public class RadPageViewStripElement : RadElement
    {
        StripViewAlignment stripAlignment;
        StripViewButtons stripButtons;

        public RadPageViewStripElement()
        {
            ItemContainer = part(new RadElement());
            ContentArea = part(new RadPageViewContentAreaElement());
            Padding = new Padding(2);
        }

        public StripViewAlignment StripAlignment { get { return stripAlignment; } set { set(ref stripAlignment, value); } }
        public StripViewButtons StripButtons { get { return stripButtons; } set { set(ref stripButtons, value); } }
        public RadElement ItemContainer { get; private set; }
        public RadPageViewContentAreaElement ContentArea { get; private set; }
    }

    public class RadPageViewPage : Panel { }

    public class RadPageViewPageCollection : Collection<RadPageViewPage>
    {
        readonly RadPageView owner;

        internal RadPageViewPageCollection(RadPageView owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, RadPageViewPage item)
        {
            base.InsertItem(index, item);
            owner.Controls.Add(item);
            owner.select(owner.selected ?? item);
        }

        protected override void RemoveItem(int index)
        {
            RadPageViewPage page = this[index];
            base.RemoveItem(index);
            owner.Controls.Remove(page);
            owner.select(owner.selected != page ? owner.selected : Count > 0 ? this[0] : null);
        }
    }

    /// <summary>
    /// Shows the selected page in the content area and a tab per page on the strip, which lies
    /// along the top, inside the strip element's Padding.
    /// </summary>
    public class RadPageView : Control
    {
        readonly FlowLayoutPanel tabs = new FlowLayoutPanel { WrapContents = false };
        readonly RadPageViewStripElement strip = new RadPageViewStripElement();
        internal RadPageViewPage selected;
        Rectangle content;

        public RadPageView()
        {
            Pages = new RadPageViewPageCollection(this);
            strip.changed = () => select(selected);
            Controls.Add(tabs);
            ResizeRedraw = true;
        }

        public RadPageViewPageCollection Pages { get; private set; }
        public RadElement ViewElement { get { return strip; } }

        /// <summary>
        /// Shows page, builds the tabs again and lays the view out.
        /// </summary>
        internal void select(RadPageViewPage page)
        {
            selected = page;
            tabs.Controls.Clear();
            foreach (RadPageViewPage p in Pages)
            {
                RadPageViewPage target = p;
                // A tab copies the page's Text only when the tabs are rebuilt, so renaming a page
                // later shows nothing until the next select, unlike Telerik, whose tab follows the
                // page's Text.
                Button tab = new Button { Text = p.Text, AutoSize = true, FlatStyle = FlatStyle.Flat, BackColor = p == page ? Color.White : strip.BackColor };
                tab.Click += (sender, e) => select(target);
                tabs.Controls.Add(tab);
                p.Visible = p == page;
            }
            if (strip.StripButtons == StripViewButtons.All && page != null)
            {
                Button close = new Button { Text = "\u00d7", Size = new Size(24, 23), FlatStyle = FlatStyle.Flat };
                close.Click += (sender, e) => Pages.Remove(selected);
                tabs.Controls.Add(close);
            }
            arrange();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            arrange();
        }

        void arrange()
        {
            Rectangle r = RadElement.deflate(ClientRectangle, strip.Padding);
            bool shown = strip.ItemContainer.Visibility == ElementVisibility.Visible;
            tabs.Visible = shown;
            tabs.BackColor = strip.BackColor.IsEmpty ? SystemColors.Control : strip.BackColor;
            if (shown)
            {
                tabs.Bounds = new Rectangle(r.X, r.Y, r.Width, 29);
                r.Y += 29;
                r.Height -= 29;
            }
            content = r;
            if (strip.ContentArea.DrawBorder) r.Inflate(-1, -1);
            foreach (RadPageViewPage page in Pages) page.Bounds = r;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (strip.ContentArea.DrawBorder) ControlPaint.DrawBorder(e.Graphics, content, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }
    }
}
