// Stand-in for Telerik UI for WinForms: the drop-down list, its entries and their visual items.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Data;
using Telerik.WinControls.UI.Data;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// An entry of a drop-down list; a change of Enabled is synchronized into its visual item.
    /// </summary>
    public class RadListDataItem
    {
        static readonly RadProperty EnabledProperty = new RadProperty();
        bool enabled = true;

        public RadListDataItem(string text, object value)
        {
            Text = text;
            Value = value;
        }

        public string Text { get; private set; }
        public object Value { get; private set; }
        public RadListVisualItem VisualItem { get; internal set; }
        public object DataBoundItem { get; private set; }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                if (VisualItem == null) return;
                VisualItem.synchronize(EnabledProperty);
                VisualItem.notify();
            }
        }

        protected virtual void SetDataBoundItem(bool dataBinding, object value)
        {
            DataBoundItem = value;
        }
    }

    /// <summary>
    /// Draws one entry of the list: its Text, or the child elements a subclass creates.
    /// </summary>
    public class RadListVisualItem : RadElement
    {
        public RadListDataItem Data { get; private set; }

        /// <summary>
        /// Nothing in this stub reads this, so no theme styles the item, while in Telerik the type
        /// it returns chooses which theme settings apply to the item.
        /// </summary>
        protected virtual Type ThemeEffectiveType { get { return GetType(); } }

        protected virtual void CreateChildElements() { }

        protected virtual void PropertySynchronized(RadProperty property)
        {
            Text = Data.Text;
        }

        internal void bind(RadListDataItem item)
        {
            Data = item;
            item.VisualItem = this;
            CreateChildElements();
            // null: every property, as the entry was just bound
            PropertySynchronized(null);
        }

        internal void synchronize(RadProperty property)
        {
            PropertySynchronized(property);
        }
    }

    public class RadCheckBoxElement : RadElement
    {
        bool isChecked;

        public RadCheckBoxElement()
        {
            Margin = new Padding(3, 0, 3, 0);
        }

        public event StateChangedEventHandler ToggleStateChanged;

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                notify();
                if (ToggleStateChanged != null) ToggleStateChanged(this, new StateChangedEventArgs());
            }
        }

        internal override Size measure(Font font)
        {
            return new Size(13, 13);
        }

        internal override void paint(Graphics g, Font font, Color foreColor)
        {
            ControlPaint.DrawCheckBox(g, bounds.X, bounds.Y + (bounds.Height - 13) / 2, 13, 13, isChecked ? ButtonState.Checked : ButtonState.Normal);
        }
    }

    /// <summary>
    /// Empty in this stub, unlike Telerik, whose StateChangedEventArgs carries the new ToggleState.
    /// </summary>
    public class StateChangedEventArgs : EventArgs { }

    public delegate void StateChangedEventHandler(object sender, StateChangedEventArgs args);

    public class CreatingVisualListItemEventArgs : EventArgs
    {
        public RadListVisualItem VisualItem { get; set; }
    }

    public delegate void CreatingVisualListItemEventHandler(object sender, CreatingVisualListItemEventArgs args);

    public class ListItemDataBoundEventArgs : EventArgs
    {
        public RadListDataItem NewItem { get; private set; }
    }

    public delegate void ListItemDataBoundEventHandler(object sender, ListItemDataBoundEventArgs args);

    public class RadListDataItemCollection : Collection<RadListDataItem>
    {
        readonly RadDropDownList owner;

        internal RadListDataItemCollection(RadDropDownList owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, RadListDataItem item)
        {
            base.InsertItem(index, item);
            owner.bind(item);
        }
    }

    /// <summary>
    /// A box showing the selected entry; a click opens the list of all entries below it, where a
    /// click on an enabled entry selects it and a click on a check box toggles the box.
    /// </summary>
    public class RadDropDownList : Control
    {
        const int RowHeight = 20;
        int selectedIndex = -1;
        readonly ToolStripDropDown popup = new ToolStripDropDown { Padding = Padding.Empty };
        readonly VisualList list;

        public RadDropDownList()
        {
            Items = new RadListDataItemCollection(this);
            list = new VisualList(this);
            popup.Items.Add(new ToolStripControlHost(list) { AutoSize = false, Margin = Padding.Empty, Padding = Padding.Empty });
            Size = new Size(125, RowHeight);
            BackColor = SystemColors.Window;
            ResizeRedraw = true;
        }

        public RadListDataItemCollection Items { get; private set; }
        /// <summary>
        /// This stub stores the value but never reads it, so the user cannot resize the opened list
        /// as Telerik's DropDownSizingMode allows.
        /// </summary>
        public SizingMode DropDownSizingMode { get; set; }

        public event CreatingVisualListItemEventHandler CreatingVisualListItem;
        public event PositionChangedEventHandler SelectedIndexChanged;

        /// <summary>
        /// Raised for entries bound to a data source; the stand-in binds none.
        /// </summary>
        public event ListItemDataBoundEventHandler ItemDataBound { add { } remove { } }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (selectedIndex == value) return;
                selectedIndex = value;
                Invalidate();
                list.Invalidate();
                if (SelectedIndexChanged != null) SelectedIndexChanged(this, new PositionChangedEventArgs());
            }
        }

        public RadListDataItem SelectedItem
        {
            get { return selectedIndex < 0 ? null : Items[selectedIndex]; }
            set { SelectedIndex = Items.IndexOf(value); }
        }

        /// <summary>
        /// Does nothing while the list is not on a shown form.
        /// </summary>
        public void ShowDropDown()
        {
            if (Parent == null || !Visible) return;
            list.Font = Font;
            list.Size = popup.Items[0].Size = new Size(Width, Math.Max(1, Items.Count) * RowHeight);
            popup.Show(this, 0, Height);
            list.Location = Point.Empty;
        }

        internal void bind(RadListDataItem item)
        {
            CreatingVisualListItemEventArgs args = new CreatingVisualListItemEventArgs();
            if (CreatingVisualListItem != null) CreatingVisualListItem(this, args);
            (args.VisualItem ?? new RadListVisualItem()).bind(item);
            item.VisualItem.changed = list.Invalidate;
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            ShowDropDown();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle arrow = new Rectangle(Width - 18, 0, 18, Height);
            if (SelectedItem != null)
                TextRenderer.DrawText(e.Graphics, SelectedItem.Text, Font, new Rectangle(3, 0, arrow.X - 3, Height), ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            ControlPaint.DrawComboButton(e.Graphics, arrow, ButtonState.Normal);
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }

        /// <summary>
        /// The opened list: one row per entry, drawn by the entry's visual item.
        /// </summary>
        sealed class VisualList : Control
        {
            readonly RadDropDownList owner;

            public VisualList(RadDropDownList owner)
            {
                this.owner = owner;
                BackColor = SystemColors.Window;
                DoubleBuffered = true;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                for (int i = 0; i < owner.Items.Count; i++)
                {
                    RadListDataItem item = owner.Items[i];
                    Rectangle row = new Rectangle(0, i * RowHeight, Width, RowHeight);
                    if (i == owner.selectedIndex) e.Graphics.FillRectangle(SystemBrushes.GradientInactiveCaption, row);
                    item.VisualItem.arrange(RadElement.deflate(row, new Padding(2, 0, 2, 0)), Font);
                    item.VisualItem.paint(e.Graphics, Font, item.Enabled ? ForeColor : SystemColors.GrayText);
                }
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                int i = e.Y / RowHeight;
                if (i >= owner.Items.Count) return;
                RadListDataItem item = owner.Items[i];
                RadCheckBoxElement box = item.VisualItem.elementAt(e.Location) as RadCheckBoxElement;
                if (box != null) box.Checked = !box.Checked;
                else if (item.Enabled)
                {
                    owner.SelectedItem = item;
                    owner.popup.Close();
                }
            }
        }
    }
}
