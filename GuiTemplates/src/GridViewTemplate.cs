/*
 * Configures a Telerik grid as a read-only, full-row, single-select view with sorting, grouping,
 * filtering, editing and reordering turned off; the public methods switch single features back on
 * after construction. The handlers attached in the constructor paint cells white, or light blue
 * when selected, and turn off the fill of the current cell. They also cancel the row-header
 * context menu unless it was re-enabled, and make a header click select a whole column when column
 * selection is on. The two private flags are read by those handlers at event time, so the enable
 * methods can be called at any point.
 */
using System.Drawing;
using System.Windows.Forms;

using Telerik.WinControls;
using Telerik.WinControls.Data;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Data;
using Telerik.WinControls.Layouts;
using Telerik.WinControls.Elements;

namespace GuiTemplates {
    //INHERIT FROM THIS CLASS TO FORMAT ANY GRIDVIEW USED

    public class GridViewTemplate : RadGridView {

        /// <summary>
        /// False until enableColumnSelection is called; read by the mouse-down handler on every
        /// click.
        /// </summary>
        private bool allowColumnSelection;
        /// <summary>
        /// Starts true, so the row-header context menu is cancelled until
        /// enableRowHeaderRowContextMenu clears this flag.
        /// </summary>
        private bool disableRowHeaderContextMenu                = true;

        public GridViewTemplate() {

            this.Dock                                           = DockStyle.Fill;
            this.SelectionMode                                  = GridViewSelectionMode.FullRowSelect;
            // Columns keep their own widths unless autoFillColumns later switches the mode to
            // Fill.
            this.MasterTemplate.AutoSizeColumnsMode             = GridViewAutoSizeColumnsMode.None;
            this.MasterTemplate.BestFitColumns();
            this.EnableSorting                                  = false;
            this.MultiSelect                                    = false;
            this.AllowAddNewRow                                 = false;
            this.EnableGrouping                                 = false;
            this.EnableFiltering                                = false;
            this.AllowColumnHeaderContextMenu                   = false;
            this.AllowColumnReorder                             = false;
            this.AllowDeleteRow                                 = false;
            this.AllowEditRow                                   = false;
            this.AllowRowReorder                                = false;
            this.ReadOnly                                       = true;

            // The handlers are attached once here and consult the flags each time they fire, not
            // at attach time.
            this.MouseDown                                      +=new MouseEventHandler(GridViewTemplate_MouseDown);
            this.ViewCellFormatting                             +=new CellFormattingEventHandler(GridViewTemplate_ViewCellFormatting);
            this.CellFormatting                                 +=new CellFormattingEventHandler(GridViewTemplate_CellFormatting);
            this.ContextMenuOpening                             +=new ContextMenuOpeningEventHandler(GridViewTemplate_ContextMenuOpening);

            GridViewElement.BorderColor                         = TemplateColors.BORDER_DARK;
        }

        public void enableRowEditing() {
            this.AllowEditRow = true;
        }

        public void enableSorting() {
            this.EnableSorting = true;
        }

        public void enableMultiSelect() {
            this.MultiSelect = true;
        }

        public void autoFillColumns() {
            this.MasterTemplate.AutoSizeColumnsMode         = GridViewAutoSizeColumnsMode.Fill;
        }

        /// <summary>
        /// Switches from full-row selection to selecting single cells.
        /// </summary>
        public void enableRowSelection()
        {
            this.SelectionMode                              = GridViewSelectionMode.CellSelect;
        }

        public void enableGrouping() {
            this.EnableGrouping                             = true;
        }

        public void enableFiltering() {
            this.EnableFiltering                            = true;
        }

        public void enableColumnSelection()
        {
            this.allowColumnSelection                       = true;
        }

        /// <summary>
        /// Same effect as enableMultiSelect.
        /// </summary>
        public void enableMultiSelection()
        {
            this.MultiSelect = true;
        }

        public void enableRowHeaderRowContextMenu() {
            disableRowHeaderContextMenu                     = false;
        }

        void GridViewTemplate_CellFormatting(object sender, CellFormattingEventArgs e) {
            // Only the current cell has its fill turned off. Every other cell keeps whatever fill
            // it already has.
            if (e.CellElement.IsCurrent) {
                e.CellElement.DrawFill = false;
                return;
            }
        }

        void GridViewTemplate_ViewCellFormatting(object sender, CellFormattingEventArgs e)
        {
            // Every cell element gets 3 pixels of padding left and right and 1 top and bottom,
            // selected or not. NumberOfColors 1 makes the fill a solid BackColor.
            e.CellElement.Padding = new Padding(3, 1, 3, 1);
            if (e.CellElement.IsSelected) {
                e.CellElement.BackColor = Color.LightBlue;
                e.CellElement.NumberOfColors = 1;
                e.CellElement.DrawFill = true;
                return;
            }
            e.CellElement.BackColor = Color.White;
            e.CellElement.NumberOfColors = 1;
            e.CellElement.DrawFill = true;
        }

        void GridViewTemplate_ContextMenuOpening(object sender, ContextMenuOpeningEventArgs e) {
            // Only menus opened from a row-header cell are cancelled. Column-header menus are
            // already blocked by AllowColumnHeaderContextMenu being false.
            if (e.ContextMenuProvider is GridRowHeaderCellElement && disableRowHeaderContextMenu) e.Cancel = true;
            return;
        }

        void GridViewTemplate_MouseDown(object sender, MouseEventArgs e)
        {
            // With column selection on, every left click first clears the selection. If the click
            // landed on a header cell, that column's cell in each row is selected. The handler
            // returns either way, so a left click never reaches the right-click branch.
            if(e.Button == MouseButtons.Left && allowColumnSelection == true) {
                this.ClearSelection();
                GridHeaderCellElement c = this.ElementTree.GetElementAtPoint(e.Location) as GridHeaderCellElement;
                if (c != null)
                {
                    foreach (GridViewRowInfo row in this.Rows)
                    {
                        row.Cells[c.ColumnIndex].IsSelected = true;
                    }
                }
                return;
            }
            
            if (e.Button == MouseButtons.Right) {
                GridHeaderCellElement c = this.ElementTree.GetElementAtPoint(e.Location) as GridHeaderCellElement;
                if (c != null) {
                    // A right click on a header makes that column current; right clicks elsewhere
                    // change nothing here.
                    c.ColumnInfo.IsCurrent = true;
                }
                return;
            }
        }
    }

}
