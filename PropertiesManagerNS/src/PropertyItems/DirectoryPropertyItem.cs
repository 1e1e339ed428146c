/*
 * Adds a browse button to the string item's text box, so a folder can be typed or picked in a
 * dialog.
 */
using EnvironmentVariables;
using System.Windows.Forms;

namespace PropertiesManagerNS.PropertyItems
{
    /// <summary>
    /// A text box with a button that picks the folder in a dialog.
    /// </summary>
    public class DirectoryPropertyItem : StringPropertyItem
    {
        public DirectoryPropertyItem(ref DirectoryProperty value, SoftwareVersionType softwareVersion, bool editable, string sortingKey)
            : base(value, softwareVersion, editable)
        {
        }

        protected override Control createEditor()
        {
            var box = base.createEditor();
            var browse = new Button { Text = "...", Width = 30 };
            browse.Click += (s, e) =>
            {
                using (var dialog = new FolderBrowserDialog { SelectedPath = box.Text })
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        // Setting the text fires the box's TextChanged handler, so a picked path
                        // is stored just like typed text.
                        box.Text = dialog.SelectedPath;
                    }
                }
            };
            // The panel is the editor, so the base class's Enabled setting covers both the box and
            // the button.
            var panel = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Margin = new Padding(0) };
            panel.Controls.Add(box);
            panel.Controls.Add(browse);
            return panel;
        }
    }
}
