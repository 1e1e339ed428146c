/*
 * Drives GridViewTemplate through the single DataGridView it holds: each test shows the grid on a
 * form, clicks cells or headers, or renders it, then reads selection, the current cell,
 * context-menu cancellation or pixel colours. filled builds a small grid that the click tests
 * need. inner, header and columnSelected turn the template into things the tests can click and
 * compare. The default state is checked first, then the state after each enable method.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GuiTemplates;
using Telerik.WinControls.UI;
using Xunit;

namespace Tests.GuiTemplates
{
    /// <summary>
    /// Joins the "WinForms" collection, which is defined with parallelization disabled, so these
    /// windows never open while another UI test runs.
    /// </summary>
    [Collection("WinForms")]
    public class GridViewTemplateTests
    {
        /// <summary>
        /// Makes three columns, whose name and header text are both "A", "B" or "C", and three rows
        /// of empty strings, so column and row indices 0 to 2 are valid in every test.
        /// </summary>
        static GridViewTemplate filled()
        {
            GridViewTemplate grid = new GridViewTemplate();
            foreach (string name in new[] { "A", "B", "C" }) grid.Columns.Add(name, name);
            for (int i = 0; i < 3; i++) grid.Rows.Add("", "", "");
            return grid;
        }

        /// <summary>
        /// Single() throws if the template holds no DataGridView or more than one, so a change in
        /// its child controls fails every test at once.
        /// </summary>
        static DataGridView inner(GridViewTemplate grid)
        {
            return grid.Controls.OfType<DataGridView>().Single();
        }

        /// <summary>
        /// A row index of -1 gives the column header cell, and false asks for the whole cell
        /// rectangle. The centre is found by integer division: X=100, W=75, Y=0, H=23 gives (137,
        /// 11).
        /// </summary>
        static Point header(GridViewTemplate grid, int column)
        {
            Rectangle r = inner(grid).GetCellDisplayRectangle(column, -1, false);
            return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
        }

        /// <summary>
        /// Gives one flag per row, in row order, so the result can be compared directly with a
        /// three-element array.
        /// </summary>
        static bool[] columnSelected(GridViewTemplate grid, int column)
        {
            return grid.Rows.Select(row => row.Cells[column].IsSelected).ToArray();
        }

        [Fact]
        public void readOnlyFullRowGridByDefaultAndEachEnableMethodTurnsOnItsFeature()
        {
            GridViewTemplate grid = new GridViewTemplate();
            Assert.Equal(GridViewSelectionMode.FullRowSelect, grid.SelectionMode);
            Assert.True(grid.ReadOnly);
            // None of these features may be on before the enable calls, so each later true comes
            // from its own enable method.
            Assert.False(grid.MultiSelect || grid.EnableSorting || grid.EnableGrouping || grid.EnableFiltering || grid.AllowEditRow || grid.AllowAddNewRow);

            grid.enableRowEditing();
            grid.enableSorting();
            grid.enableMultiSelect();
            grid.autoFillColumns();
            grid.enableRowSelection();
            grid.enableGrouping();
            grid.enableFiltering();

            Assert.True(grid.AllowEditRow && grid.EnableSorting && grid.MultiSelect && grid.EnableGrouping && grid.EnableFiltering);
            Assert.Equal(GridViewAutoSizeColumnsMode.Fill, grid.MasterTemplate.AutoSizeColumnsMode);
            // After the whole sequence of calls the mode is CellSelect, even though the grid
            // started in FullRowSelect.
            Assert.Equal(GridViewSelectionMode.CellSelect, grid.SelectionMode);
        }

        /// <summary>
        /// Runs the same header click with and without enableColumnSelection, so only that call
        /// differs between the two cases.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void leftClickOnAHeaderSelectsTheColumnOnlyWithColumnSelection(bool columnSelection)
        {
            GridViewTemplate grid = filled();
            grid.enableRowSelection();
            grid.enableMultiSelection();
            if (columnSelection) grid.enableColumnSelection();
            using (Ui.show(grid))
            {
                // Drops whatever selection showing the form made, so the header click alone
                // decides what is selected.
                grid.ClearSelection();
                Ui.click(inner(grid), header(grid, 1));

                // With column selection, every row's cell in column 1 is selected; without it,
                // none is. Column 0 stays clear in both cases.
                Assert.Equal(Enumerable.Repeat(columnSelection, 3), columnSelected(grid, 1));
                Assert.Equal(new[] { false, false, false }, columnSelected(grid, 0));

                // Only the column-selection case goes on to check that a later click clears the
                // column.
                if (!columnSelection) return;
                // Clicks 5 px inside the bottom-right corner of the view, a point the test treats
                // as below the three rows.
                Rectangle below = inner(grid).DisplayRectangle;
                Ui.click(inner(grid), new Point(below.Right - 5, below.Bottom - 5));
                Assert.Equal(new[] { false, false, false }, columnSelected(grid, 1));
            }
        }

        [Fact]
        public void rightClickOnAHeaderMakesThatColumnCurrent()
        {
            GridViewTemplate grid = filled();
            using (Ui.show(grid))
            {
                // A right click on the header of column 2 has to move CurrentCell there, not only
                // open a menu.
                Ui.click(inner(grid), header(grid, 2), MouseButtons.Right);
                Assert.Equal(2, inner(grid).CurrentCell.ColumnIndex);
            }
        }

        /// <summary>
        /// Cases: a right click on a row header with the menu not enabled is cancelled; a click on
        /// a column header is not cancelled; with the menu enabled, a row-header click is not
        /// cancelled.
        /// </summary>
        [Theory]
        [InlineData(false, false, true)]
        [InlineData(false, true, false)]
        [InlineData(true, false, false)]
        public void theRowHeaderMenuIsCancelledUnlessEnabled(bool enabled, bool onColumnHeader, bool cancelled)
        {
            GridViewTemplate grid = filled();
            if (enabled) grid.enableRowHeaderRowContextMenu();
            // Nullable so that a menu which never opens leaves null, which fails against both true
            // and false.
            bool? cancel = null;
            grid.ContextMenuOpening += (sender, e) => cancel = e.Cancel;
            using (Ui.show(grid))
            {
                // Column index -1 gives the row header of row 1, and the click lands 5 px inside
                // its top-left corner.
                Rectangle rowHeader = inner(grid).GetCellDisplayRectangle(-1, 1, false);
                Point p = onColumnHeader ? header(grid, 0) : new Point(rowHeader.X + 5, rowHeader.Y + 5);
                Ui.click(inner(grid), p, MouseButtons.Right);
                Assert.Equal(cancelled, cancel);
            }
        }

        [Fact]
        public void selectedCellsAreLightBlueOthersAndTheCurrentCellWhite()
        {
            GridViewTemplate grid = filled();
            using (Ui.show(grid))
            {
                DataGridView view = inner(grid);
                // Cell (0,0) is made both current and selected, which tests whether the
                // current-cell colour wins over the selection colour.
                view.CurrentCell = view[0, 0];
                grid.Rows[0].Cells[0].IsSelected = true;
                Bitmap shot = Ui.render(view);
                // Samples a pixel near the top-right corner of a cell, taken from the single
                // screenshot made after the selection was set.
                Color at(int column, int row)
                {
                    Rectangle r = view.GetCellDisplayRectangle(column, row, false);
                    return shot.GetPixel(r.Right - 4, r.Top + 3);
                }
                // Cell (1,0) shares row 0 with the selected cell and is expected LightBlue, in
                // line with the default full-row selection. Cell (1,2) is in an unselected row and
                // stays White.
                Ui.assertColor(Color.LightBlue, at(1, 0));
                Ui.assertColor(Color.White, at(0, 0));
                Ui.assertColor(Color.White, at(1, 2));
            }
        }
    }
}
