// Stand-in for Telerik UI for WinForms: the grid view, on a WinForms DataGridView.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public enum GridViewSelectionMode { FullRowSelect, CellSelect }

    public enum GridViewAutoSizeColumnsMode { None, Fill }

    /// <summary>
    /// A cell as it is formatted or found under the mouse.
    /// </summary>
    public class GridCellElement : RadElement
    {
        public bool IsSelected { get; internal set; }
        public bool IsCurrent { get; internal set; }
        public bool DrawFill { get; set; }
        public int NumberOfColors { get; set; }
    }

    public class GridHeaderCellElement : GridCellElement
    {
        public int ColumnIndex { get; internal set; }
        public GridViewColumn ColumnInfo { get; internal set; }
    }

    public class GridRowHeaderCellElement : GridCellElement { }

    public class GridViewColumn
    {
        readonly DataGridView grid;
        readonly int index;

        internal GridViewColumn(DataGridView grid, int index)
        {
            this.grid = grid;
            this.index = index;
        }

        /// <summary>
        /// Setting it moves the current cell to this column, in the current row or else the first.
        /// </summary>
        public bool IsCurrent
        {
            get { return grid.CurrentCell != null && grid.CurrentCell.ColumnIndex == index; }
            set
            {
                if (!value || grid.Rows.Count == 0) return;
                grid.CurrentCell = grid[index, grid.CurrentCell == null ? 0 : grid.CurrentCell.RowIndex];
            }
        }
    }

    public class GridViewCellInfo
    {
        readonly DataGridViewCell cell;

        internal GridViewCellInfo(DataGridViewCell cell)
        {
            this.cell = cell;
        }

        public bool IsSelected { get { return cell.Selected; } set { cell.Selected = value; } }
    }

    public class GridViewRowInfo
    {
        readonly DataGridViewRow row;

        internal GridViewRowInfo(DataGridViewRow row)
        {
            this.row = row;
        }

        public IList<GridViewCellInfo> Cells { get { return row.Cells.Cast<DataGridViewCell>().Select(c => new GridViewCellInfo(c)).ToList(); } }
    }

    public class GridViewRowCollection : IEnumerable<GridViewRowInfo>
    {
        readonly DataGridView grid;

        internal GridViewRowCollection(DataGridView grid)
        {
            this.grid = grid;
        }

        public GridViewRowInfo this[int index] { get { return new GridViewRowInfo(grid.Rows[index]); } }

        public void Add(params object[] values)
        {
            grid.Rows.Add(values);
        }

        public IEnumerator<GridViewRowInfo> GetEnumerator()
        {
            return grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => new GridViewRowInfo(r)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class MasterGridViewTemplate
    {
        readonly DataGridView grid;

        internal MasterGridViewTemplate(DataGridView grid)
        {
            this.grid = grid;
        }

        public GridViewAutoSizeColumnsMode AutoSizeColumnsMode
        {
            get { return grid.AutoSizeColumnsMode == DataGridViewAutoSizeColumnsMode.Fill ? GridViewAutoSizeColumnsMode.Fill : GridViewAutoSizeColumnsMode.None; }
            set { grid.AutoSizeColumnsMode = value == GridViewAutoSizeColumnsMode.Fill ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None; }
        }

        public void BestFitColumns()
        {
            grid.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        }
    }

    public class RadGridViewElement : RadElement
    {
        Color borderColor = SystemColors.ControlDark;

        public Color BorderColor { get { return borderColor; } set { set(ref borderColor, value); } }
    }

    public class RadElementTree
    {
        readonly RadGridView owner;

        internal RadElementTree(RadGridView owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Takes a point in the grid's coordinates, as the grid's MouseDown gives it.
        /// </summary>
        public RadElement GetElementAtPoint(Point point)
        {
            DataGridView.HitTestInfo hit = owner.grid.HitTest(point.X, point.Y);
            switch (hit.Type)
            {
                case DataGridViewHitTestType.ColumnHeader:
                    return new GridHeaderCellElement { ColumnIndex = hit.ColumnIndex, ColumnInfo = new GridViewColumn(owner.grid, hit.ColumnIndex) };
                case DataGridViewHitTestType.RowHeader:
                    return new GridRowHeaderCellElement();
                case DataGridViewHitTestType.Cell:
                    return owner.cellElement(owner.grid[hit.ColumnIndex, hit.RowIndex]);
                default:
                    return owner.GridViewElement;
            }
        }
    }

    public class CellFormattingEventArgs : System.EventArgs
    {
        internal CellFormattingEventArgs(GridCellElement cellElement)
        {
            CellElement = cellElement;
        }

        public GridCellElement CellElement { get; private set; }
    }

    public delegate void CellFormattingEventHandler(object sender, CellFormattingEventArgs e);

    public class ContextMenuOpeningEventArgs : CancelEventArgs
    {
        internal ContextMenuOpeningEventArgs(RadElement provider)
        {
            ContextMenuProvider = provider;
        }

        public RadElement ContextMenuProvider { get; private set; }
    }

    public delegate void ContextMenuOpeningEventHandler(object sender, ContextMenuOpeningEventArgs e);

    /// <summary>
    /// A DataGridView inside a border of GridViewElement.BorderColor. Every data cell raises
    /// ViewCellFormatting, then CellFormatting, as it is painted and is drawn as they leave its
    /// element. Mouse presses on the grid reach this control's MouseDown; a right click raises
    /// ContextMenuOpening and, unless cancelled, opens ContextMenuStrip.
    /// </summary>
    public class RadGridView : Control
    {
        internal readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, BorderStyle = BorderStyle.None, BackgroundColor = Color.White };
        ContextMenuStrip menu;
        bool readOnly, allowEditRow = true, enableSorting = true;

        public RadGridView()
        {
            Padding = new Padding(1);
            Controls.Add(grid);
            MasterTemplate = new MasterGridViewTemplate(grid);
            Rows = new GridViewRowCollection(grid);
            ElementTree = new RadElementTree(this);
            GridViewElement = new RadGridViewElement { changed = Invalidate };
            grid.CellPainting += paintCell;
            grid.MouseDown += (sender, e) => OnMouseDown(e);
            grid.MouseUp += openContextMenu;
            grid.ColumnAdded += (sender, e) => e.Column.SortMode = sortMode();
        }

        public MasterGridViewTemplate MasterTemplate { get; private set; }
        public GridViewRowCollection Rows { get; private set; }
        public DataGridViewColumnCollection Columns { get { return grid.Columns; } }
        public RadElementTree ElementTree { get; private set; }
        public RadGridViewElement GridViewElement { get; private set; }

        public event CellFormattingEventHandler CellFormatting;
        public event CellFormattingEventHandler ViewCellFormatting;
        public event ContextMenuOpeningEventHandler ContextMenuOpening;

        public GridViewSelectionMode SelectionMode
        {
            get { return grid.SelectionMode == DataGridViewSelectionMode.CellSelect ? GridViewSelectionMode.CellSelect : GridViewSelectionMode.FullRowSelect; }
            set { grid.SelectionMode = value == GridViewSelectionMode.CellSelect ? DataGridViewSelectionMode.CellSelect : DataGridViewSelectionMode.FullRowSelect; }
        }

        public bool MultiSelect { get { return grid.MultiSelect; } set { grid.MultiSelect = value; } }
        public bool AllowAddNewRow { get { return grid.AllowUserToAddRows; } set { grid.AllowUserToAddRows = value; } }
        public bool AllowDeleteRow { get { return grid.AllowUserToDeleteRows; } set { grid.AllowUserToDeleteRows = value; } }
        public bool AllowColumnReorder { get { return grid.AllowUserToOrderColumns; } set { grid.AllowUserToOrderColumns = value; } }
        public bool ReadOnly { get { return readOnly; } set { readOnly = value; grid.ReadOnly = readOnly || !allowEditRow; } }
        public bool AllowEditRow { get { return allowEditRow; } set { allowEditRow = value; grid.ReadOnly = readOnly || !allowEditRow; } }

        public bool EnableSorting
        {
            get { return enableSorting; }
            set
            {
                enableSorting = value;
                foreach (DataGridViewColumn column in grid.Columns) column.SortMode = sortMode();
            }
        }

        // Kept only: the WinForms grid has no grouping, filter row, row dragging or header menu.
        public bool EnableGrouping { get; set; }
        public bool EnableFiltering { get; set; }
        public bool AllowRowReorder { get; set; }
        public bool AllowColumnHeaderContextMenu { get; set; }

        /// <summary>
        /// Opened by this control after ContextMenuOpening, so WinForms must not open it itself.
        /// </summary>
        public override ContextMenuStrip ContextMenuStrip { get { return menu; } set { menu = value; } }

        public void ClearSelection()
        {
            grid.ClearSelection();
        }

        DataGridViewColumnSortMode sortMode()
        {
            return enableSorting ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
        }

        internal GridCellElement cellElement(DataGridViewCell cell)
        {
            return new GridCellElement { IsSelected = cell.Selected, IsCurrent = cell == grid.CurrentCell, DrawFill = true, NumberOfColors = 2 };
        }

        void paintCell(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Header cells return here before either event is raised, unlike Telerik, whose
            // ViewCellFormatting also fires for header and other non-data cells. Each paint also
            // builds a fresh element, so a setting made for one cell never carries over to the
            // next, unlike Telerik's reused cell elements, whose changed values must be reset.
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            GridCellElement element = cellElement(grid[e.ColumnIndex, e.RowIndex]);
            element.BackColor = element.IsSelected ? e.CellStyle.SelectionBackColor : e.CellStyle.BackColor;
            element.Padding = e.CellStyle.Padding;
            CellFormattingEventArgs args = new CellFormattingEventArgs(element);
            if (ViewCellFormatting != null) ViewCellFormatting(this, args);
            if (CellFormatting != null) CellFormatting(this, args);

            Rectangle r = e.CellBounds;
            e.Graphics.FillRectangle(SystemBrushes.Window, r);
            if (element.DrawFill)
                using (Brush fill = element.NumberOfColors == 1 ? new SolidBrush(element.BackColor) : (Brush)new LinearGradientBrush(r, Color.White, element.BackColor, 90f))
                    e.Graphics.FillRectangle(fill, r);
            TextRenderer.DrawText(e.Graphics, System.Convert.ToString(e.FormattedValue), e.CellStyle.Font, RadElement.deflate(r, element.Padding), e.CellStyle.ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            using (Pen line = new Pen(grid.GridColor))
            {
                e.Graphics.DrawLine(line, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
                e.Graphics.DrawLine(line, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
            }
            e.Handled = true;
        }

        void openContextMenu(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right) return;
            ContextMenuOpeningEventArgs args = new ContextMenuOpeningEventArgs(ElementTree.GetElementAtPoint(e.Location));
            if (ContextMenuOpening != null) ContextMenuOpening(this, args);
            // With no ContextMenuStrip set, nothing opens, whereas Telerik's grid shows its own
            // built-in context menu.
            if (!args.Cancel && menu != null) menu.Show(grid, e.Location);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, GridViewElement.BorderColor, ButtonBorderStyle.Solid);
        }
    }
}
