using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GuiTemplates;
using Telerik.WinControls.UI;
using Xunit;

namespace Tests.GuiTemplates
{
    [Collection("WinForms")]
    public class ControlTemplateTests
    {
        [Theory]
        [InlineData(typeof(BorderlessPanel))]
        [InlineData(typeof(BorderlessSplitPanel))]
        public void borderlessPanelsAreWhiteWithoutBorder(Type type)
        {
            // Each theory type is built through its parameterless constructor. The top-left pixel
            // and the middle of the right edge are where a border would be painted, so white at
            // both means no border line.
            Control panel = (Control)Activator.CreateInstance(type);
            using (Ui.show(panel))
            {
                Bitmap shot = Ui.render(panel);
                Ui.assertColor(Color.White, shot.GetPixel(0, 0));
                Ui.assertColor(Color.White, shot.GetPixel(panel.Width - 1, panel.Height / 2));
            }
        }

        [Fact]
        public void theTitleTabShowsTheTitleOverTheContent()
        {
            GroupBoxTemplate box = new GroupBoxTemplate("Results");
            box.Controls.Clear();
            // This panel fills the box, so finding a RadLabel at (15, 5) rather than the panel
            // shows the title tab is on top of the content.
            box.Controls.Add(new Panel { Dock = DockStyle.Fill });
            using (Ui.show(box))
            {
                RadLabel tab = Assert.IsType<RadLabel>(box.GetChildAtPoint(new Point(15, 5)));
                Assert.Equal("Results", tab.Text);
            }
        }

        [Fact]
        public void headerImageSetsTheTopPaddingFromItsHeightAndNullRestoresIt()
        {
            GroupBoxTemplate box = new GroupBoxTemplate("Results");
            // A 32-pixel-high image is expected to give a top padding of 37, five more than its
            // height, and setting null brings it back to 26.
            box.HeaderImage = new Bitmap(32, 32);
            Assert.Equal(37, box.Padding.Top);
            box.HeaderImage = null;
            Assert.Equal(26, box.Padding.Top);
        }

        [Theory]
        [InlineData(true, ContentAlignment.MiddleLeft)]
        [InlineData(false, ContentAlignment.MiddleRight)]
        public void infoTableLabelsAreBoldLeftOrPlainRight(bool bold, ContentAlignment alignment)
        {
            InfoTableLabel label = new InfoTableLabel("Mass", bold, "in Da");
            Assert.Equal(bold, label.Font.Bold);
            Assert.Equal(alignment, label.TextAlignment);
            Assert.Equal("in Da", label.LabelElement.ToolTipText);
            // The link colour check rides along here: LinkLabelTemplate should use the
            // TELVOTRO_BLUE link colour.
            Assert.Equal(TemplateColors.TELVOTRO_BLUE, new LinkLabelTemplate("x").LinkColor);
        }

        [Fact]
        public void appendTextColoursOnlyTheAppendedText()
        {
            RichTextBoxTemplate box = new RichTextBoxTemplate();
            using (Ui.show(box))
            {
                box.AppendText("ab", Color.Red);
                box.AppendText("cd", Color.Blue);
                box.AppendText("ef");
                // Selects one character and reads its colour. Index 1 is 'b' of "ab", 2 is 'c' of
                // "cd" and 5 is 'f' of "ef", so each append is sampled once; the uncoloured third
                // append should keep ForeColor.
                Color colourAt(int i)
                {
                    box.Select(i, 1);
                    return box.SelectionColor;
                }
                Assert.Equal(new[] { Color.Red, Color.Blue, box.ForeColor }, new[] { colourAt(1), colourAt(2), colourAt(5) });
            }
        }

        [Fact]
        public void splashLoadsOnTheFirstTickShowsTheMainFormAfterTheWaitThenHides()
        {
            // The test expects ShowMainForm between 900 and 4000 ms after the clock starts, and
            // "load" to come before "show".
            SplashScreenTemplate splash = new SplashScreenTemplate(new Bitmap(20, 20), 1);
            List<string> events = new List<string>();
            Stopwatch clock = Stopwatch.StartNew();
            long shownAt = 0;
            splash.DoLoadingOfMainForm += (sender, e) => events.Add("load");
            splash.ShowMainForm += (sender, e) => { events.Add("show"); shownAt = clock.ElapsedMilliseconds; };
            // Show returns at once. The loop after it pumps messages, and so the splash's timer
            // ticks, until the splash hides or 5000 ms pass, so a splash that never hides fails
            // the asserts instead of hanging.
            splash.Show();
            while (splash.Visible && clock.ElapsedMilliseconds < 5000) Application.DoEvents();

            Assert.Equal(new[] { "load", "show" }, events);
            Assert.InRange(shownAt, 900, 4000);
            Assert.False(splash.Visible);
            splash.Dispose();
        }

        [Fact]
        public void splittersAndGapsTakeTheSplitterColour()
        {
            SplitContainerTemplate container = new SplitContainerTemplate(Orientation.Horizontal, 6, Color.Red);
            container.SplitPanels.Add(new BorderlessSplitPanel());
            container.SplitPanels.Add(new BorderlessSplitPanel());
            // The Horizontal orientation puts the panels side by side, with a 6-pixel gap between
            // them.
            using (Ui.show(container, 200, 200))
            {
                SplitPanel first = container.SplitPanels[0];
                Bitmap shot = Ui.render(container);
                // first.Right + 3 lies halfway through the 6-pixel splitter after the first panel.
                Ui.assertColor(Color.Red, shot.GetPixel(first.Right + 3, 50));
                Ui.assertColor(Color.Red, container.SplitPanelElement.Fill.BackColor);
            }
        }

        [Fact]
        public void errorBoxShowsMessageTitleAndIconAndItsOkLinkClosesIt()
        {
            Icon icon = SystemIcons.Error;
            TelvotroErrorMessageBox box = new TelvotroErrorMessageBox("Disk full", "Error", icon);
            box.Show();
            Ui.pump();
            Assert.Equal("Disk full", box.Controls.OfType<RadLabel>().Single().Text);
            Assert.Equal("Error", box.Text);
            Assert.Same(icon, box.Icon);

            Ui.raise(box.Controls.OfType<LinkLabelTemplate>().Single(), "OnClick", EventArgs.Empty);
            Ui.pump();
            // A modeless form shown with Show is disposed when it closes, so IsDisposed after the
            // click shows the OK link closed the box.
            Assert.True(box.IsDisposed);
        }
    }
}
