/*
 * Main draws a logo bitmap and hands it to the splash screen. It then runs the message loop on the
 * splash, whose two events first build the main window and then show it. mainForm fills a grid
 * from the static peptides array and later reads selections back by row index, so row i and
 * peptides[i] must stay in step. A chosen peptide goes to the plotting panel, which draws it
 * through MassView or SequenceView under its View menu, and is also written to the log. A
 * check-box list hides or shows grid columns by name, and a keyboard shortcut reaches the context
 * menu through the form's KeyDown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EnvironmentVariables;
using GuiTemplates;
using GuiTemplates.VersionedContextMenuControls;
using Telerik.WinControls.UI;

namespace GuiTemplatesExample
{
    /// <summary>
    /// A splash screen, then a window of peptides: a grid with a context menu, a plotting panel
    /// with two views of the chosen peptide, a log, a drop-down of the grid's columns and an
    /// error box.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The same value is given to the context menu and to every TryButtonClick call, so both
        /// read one level.
        /// </summary>
        const int UserLevel = 1;

        class Peptide
        {
            public string Sequence;
            public double Mass;
        }

        class MassView : PlottingDropDownItem
        {
            public override string getName() { return "Mass"; }

            /// <summary>
            /// Casts the selection to Peptide, so it must only receive objects of the type the menu
            /// was registered for with addNewContextDropDownMenu&lt;Peptide&gt;; any other object
            /// throws InvalidCastException.
            /// </summary>
            public override RadPanel getPanel(object selectedObject)
            {
                RadPanel panel = new BorderlessPanel();
                panel.Controls.Add(new InfoTableLabel("Monoisotopic mass", true, "in Da") { Location = new Point(10, 10) });
                // Four decimals: a Mass of 927.4549 is shown as "927.4549 Da".
                panel.Controls.Add(new InfoTableLabel(((Peptide)selectedObject).Mass.ToString("F4") + " Da", false) { Location = new Point(160, 10) });
                return panel;
            }
        }

        class SequenceView : PlottingDropDownItem
        {
            public override string getName() { return "Sequence"; }

            public override RadPanel getPanel(object selectedObject)
            {
                RadPanel panel = new BorderlessPanel();
                panel.Controls.Add(new RadLabel { Text = ((Peptide)selectedObject).Sequence, Font = new Font(FontFamily.GenericMonospace, 20), Location = new Point(10, 10) });
                return panel;
            }
        }

        /// <summary>
        /// The grid rows are added in this order, and the menu handler maps a selected row back to
        /// its entry by the same index.
        /// </summary>
        static readonly Peptide[] peptides = {
            new Peptide { Sequence = "PEPTIDEK", Mass = 927.4549 },
            new Peptide { Sequence = "SAMPLER", Mass = 802.4007 },
            new Peptide { Sequence = "GLYCINE", Mass = 765.3392 },
        };

        [STAThread]
        static void Main()
        {
            Bitmap logo = new Bitmap(300, 280);
            using (Graphics g = Graphics.FromImage(logo))
            {
                g.Clear(Color.White);
                g.DrawString("GuiTemplates", new Font(FontFamily.GenericSansSerif, 24, FontStyle.Bold), new SolidBrush(TemplateColors.TELVOTRO_BLUE),
                    new RectangleF(0, 0, 300, 280), new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
            }
            SplashScreenTemplate splash = new SplashScreenTemplate(logo, 1);
            Form main = null;
            // main is assigned in the DoLoadingOfMainForm handler and dereferenced in the
            // ShowMainForm handler, so the splash must raise them in that order; otherwise
            // ShowMainForm meets a null main.
            splash.DoLoadingOfMainForm += (sender, e) => main = mainForm();
            splash.ShowMainForm += (sender, e) =>
            {
                // Application.Run returns when the splash form closes, so closing the main window
                // closes the splash and ends the program.
                main.FormClosed += (s, a) => splash.Close();
                main.Show();
            };
            Application.Run(splash);
        }

        static Form mainForm()
        {
            // KeyPreview lets the form's KeyDown see keys pressed while the grid or another child
            // has focus, which the Ctrl+P shortcut depends on.
            Form form = new Form { Text = "GuiTemplates example", ClientSize = new Size(900, 500), KeyPreview = true };

            GuiPlottingPanel plot = new GuiPlottingPanel(SoftwareVersionType.RELEASE) { Dock = DockStyle.Fill };
            PlottingDropDownList views = plot.addNewContextDropDownMenu<Peptide>("View");
            views.AddItem(new MassView());
            views.AddItem(new SequenceView());

            RichTextBoxTemplate log = new RichTextBoxTemplate { Dock = DockStyle.Bottom, Height = 80 };
            GridViewTemplate grid = new GridViewTemplate();
            grid.Columns.Add("Sequence", "Sequence");
            grid.Columns.Add("Mass", "Mass");
            foreach (Peptide p in peptides) grid.Rows.Add(p.Sequence, p.Mass);
            grid.autoFillColumns();

            VersionedContextMenu menu = new VersionedContextMenu(UserLevel);
            VersionedMenuItem show = new VersionedMenuItem("Plot selected peptide (Ctrl+P)", 1, Keys.P, true);
            show.Click += (sender, e) =>
            {
                // The loop runs over peptides.Length rows and checks only the first (Sequence)
                // cell, so a row chosen by its Mass cell alone is not plotted. With several rows
                // selected, each one is passed to setSelection and logged, in row order.
                for (int i = 0; i < peptides.Length; i++)
                    if (grid.Rows[i].Cells[0].IsSelected)
                    {
                        plot.setSelection(peptides[i]);
                        log.AppendText("Plotted ", Color.Black);
                        log.AppendText(peptides[i].Sequence + "\n", TemplateColors.TELVOTRO_RED);
                    }
            };
            menu.TryAdd(show);
            menu.TryAdd(new VersionedMenuSeparatorItem(2));
            menu.TryAdd(new VersionedMenuItem("Delete peptide", 2));
            grid.ContextMenuStrip = menu;
            // Every key pressed anywhere in the window is offered to the menu at the same level
            // the menu was built with.
            form.KeyDown += (sender, e) => menu.TryButtonClick(e, UserLevel);

            GroupBoxTemplate peptideBox = new GroupBoxTemplate("Peptides") { Dock = DockStyle.Left, Width = 380 };
            peptideBox.Controls.Add(grid);
            GroupBoxTemplate plotBox = new GroupBoxTemplate("Plot") { Dock = DockStyle.Fill };
            plotBox.Controls.Add(plot);
            plotBox.Controls.Add(log);

            CheckBoxDropDownList columns = new CheckBoxDropDownList { Width = 180 };
            foreach (string name in new[] { "Sequence", "Mass" })
            {
                CheckableListItem column = new CheckableListItem { Name = name };
                columns.Items.Add(new CustomListDataItem(name, column, true));
                // foreach gives each iteration its own column, so every handler changes the grid
                // column named when that handler was made; these names must match the ones added
                // to grid.Columns.
                column.PropertyChanged += (sender, e) => grid.Columns[column.Name].Visible = column.Available;
            }
            Button error = new Button { Text = "Show an error", AutoSize = true };
            error.Click += (sender, e) => new TelvotroErrorMessageBox("The peptide file could not be read.", "Error", SystemIcons.Error).ShowDialog(form);

            FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, BackColor = TemplateColors.BACKCOLOR };
            bar.Controls.Add(new RadLabel { Text = "Columns:", Margin = new Padding(6, 8, 0, 0) });
            bar.Controls.Add(columns);
            bar.Controls.Add(error);

            // WinForms docks controls in reverse order of addition, so bar takes the bottom first,
            // peptideBox the left of what remains, and plotBox, added first, fills the rest.
            // Inside plotBox the same rule puts log below plot.
            form.Controls.Add(plotBox);
            form.Controls.Add(peptideBox);
            form.Controls.Add(bar);
            // This gives the plotting panel a peptide before any row has been chosen.
            plot.setSelection(peptides[0]);
            return form;
        }
    }
}
