using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// Windows and the working directory are shared by the whole test process, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests.GuiTemplates
{
    [CollectionDefinition("WinForms", DisableParallelization = true)]
    public class WinFormsCollection { }

    /// <summary>
    /// Shows controls on a form and works them as a user would: clicks and screenshots.
    /// </summary>
    static class Ui
    {
        public static Form show(Control control, int width = 400, int height = 300)
        {
            Form form = new Form { ClientSize = new Size(width, height), StartPosition = FormStartPosition.Manual };
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            pump();
            return form;
        }

        public static void pump()
        {
            for (int i = 0; i < 5; i++) Application.DoEvents();
        }

        public static Bitmap render(Control control)
        {
            Bitmap bitmap = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
            return bitmap;
        }

        public static void assertColor(Color expected, Color actual)
        {
            Assert.Equal(expected.ToArgb(), actual.ToArgb());
        }

        /// <summary>
        /// Presses and releases a mouse button on the control at p.
        /// </summary>
        public static void click(Control control, Point p, MouseButtons button = MouseButtons.Left)
        {
            MouseEventArgs e = new MouseEventArgs(button, 1, p.X, p.Y, 0);
            raise(control, "OnMouseDown", e);
            raise(control, "OnMouseUp", e);
            pump();
        }

        public static void raise(Control control, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
        }
    }
}
