using EnvironmentVariables;
using GuiTemplates;
using GuiTemplates.VersionedViews;
using PropertiesManagerNS.PropertyItems;
using PropertiesManagerNS.Serialization;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace PropertiesManagerNS.GUIElements
{
    /// <summary>
    /// Shows profiles for editing: a page per profile, in it a group box per collection that is not
    /// empty in the software version, and in that the name and editor of each visible item with the
    /// settings of a chosen object beneath it.
    /// </summary>
    public class PropertiesProfilePanel : Panel
    {
        /// <summary>
        /// File extension of saved schemas.
        /// </summary>
        private const string SCHEMA_EXTENSION = ".prop";

        /// <summary>
        /// The shown profiles; loading a schema replaces the profile of its page.
        /// </summary>
        private readonly AbstractPropertiesProfile[] profiles;

        private readonly SoftwareVersionType softwareVersion;

        private readonly bool editable;

        /// <summary>
        /// Per choice property shown with a sub collection: refills the area beneath it.
        /// </summary>
        private readonly Dictionary<IProperty, Action> subCollectionAreas = new Dictionary<IProperty, Action>();

        /// <summary>
        /// Shows the profiles, their items when visible in softwareVersion; editable, with a Save button
        /// and with the user schemas where asked for.
        /// </summary>
        public PropertiesProfilePanel(AbstractPropertiesProfile[] profiles, SoftwareVersionType softwareVersion, bool editable, bool showSaveButton, bool showSchemas)
        {
            this.profiles = profiles;
            this.softwareVersion = softwareVersion;
            this.editable = editable;
            // The page strip hides itself when there is only one page.
            var view = new VersionedPageView((int)softwareVersion, StripViewAlignment.Top, StripViewButtons.None) { Dock = DockStyle.Fill };
            for (int i = 0; i < profiles.Length; i++)
            {
                view.TryAdd(createPage(i, showSaveButton, showSchemas));
            }
            this.Controls.Add(view);
        }

        #region building

        private VersionedPage createPage(int index, bool showSaveButton, bool showSchemas)
        {
            AbstractPropertiesProfile profile = profiles[index];
            var page = new VersionedPage(profile.getName(), (int)softwareVersion);
            var content = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            // Docking goes from the last control added, so the title and the bar are placed first.
            page.Controls.Add(content);
            page.Controls.Add(new Label
            {
                Text = profile.getName(),
                Dock = DockStyle.Top,
                Height = 28,
                Font = new Font(Font.FontFamily, 11, FontStyle.Bold),
                TextAlign = ContentAlignment.MiddleLeft
            });
            var bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            TextBox schemaName = null;
            ComboBox schemas = null;
            if (showSchemas && profile.allowUserSchemas())
            {
                schemas = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
                fillSchemas(schemas, profile);
                schemas.SelectedIndexChanged += (s, e) =>
                {
                    if (schemas.SelectedIndex < 0)
                    {
                        return;
                    }
                    AbstractPropertiesProfile loaded = ProfileSerializer.deserializeProfile(
                        schemaPath(profiles[index], (string)schemas.SelectedItem));
                    if (loaded != null && loaded.GetType() == profiles[index].GetType())
                    {
                        profiles[index] = loaded;
                        fillContent(content, loaded);
                    }
                };
                schemaName = new TextBox { Width = 160 };
                bar.Controls.Add(new Label { Text = "Schema:", AutoSize = true, Anchor = AnchorStyles.Left });
                bar.Controls.Add(schemas);
                bar.Controls.Add(schemaName);
            }
            if (showSaveButton)
            {
                var save = new Button { Text = "Save" };
                save.Click += (s, e) =>
                {
                    bool asSchema = schemaName != null && schemaName.Text.Length > 0;
                    ProfileSerializer.serializeProfile(profiles[index], asSchema
                        ? schemaPath(profiles[index], schemaName.Text) : profiles[index].defaultDestination());
                    if (asSchema)
                    {
                        fillSchemas(schemas, profiles[index]);
                    }
                };
                bar.Controls.Add(save);
            }
            page.Controls.Add(bar);
            fillContent(content, profile);
            return page;
        }

        private static string schemaPath(AbstractPropertiesProfile profile, string name)
        {
            return Path.Combine(profile.getSchemasDir(), name + SCHEMA_EXTENSION);
        }

        /// <summary>
        /// Lists the names of the schema files in the profile's schemas directory, which is made
        /// when missing, so that Save can write there.
        /// </summary>
        private static void fillSchemas(ComboBox schemas, AbstractPropertiesProfile profile)
        {
            schemas.Items.Clear();
            Directory.CreateDirectory(profile.getSchemasDir());
            foreach (string file in Directory.GetFiles(profile.getSchemasDir(), "*" + SCHEMA_EXTENSION).OrderBy(f => f))
            {
                schemas.Items.Add(Path.GetFileNameWithoutExtension(file));
            }
        }

        /// <summary>
        /// Shows the profile's collections in content.
        /// </summary>
        private void fillContent(Panel content, AbstractPropertiesProfile profile)
        {
            clear(content);
            var boxes = new TableLayoutPanel { ColumnCount = 1, AutoSize = true, Dock = DockStyle.Top };
            foreach (PropertiesCollection collection in profile.getCollections())
            {
                if (collection.isEmpty(softwareVersion))
                {
                    continue;
                }
                var box = new GroupBoxTemplate(collection.getDisplayName())
                {
                    AutoSize = true,
                    AutoSizeMode = AutoSizeMode.GrowAndShrink,
                    Dock = DockStyle.Fill
                };
                TableLayoutPanel rows = addRows(createTable(), collection);
                rows.Dock = DockStyle.Top;
                box.Controls.Add(rows);
                boxes.Controls.Add(box);
                collection.ValueChanged += (s, e) => onValueChanged(profile, e);
            }
            content.Controls.Add(boxes);
            printDebugTree(profile);
        }

        /// <summary>
        /// Adds to rows a row of name and editor per visible item of the collection, and beneath an
        /// item with a sub collection the rows of that collection, indented.
        /// </summary>
        private TableLayoutPanel addRows(TableLayoutPanel rows, PropertiesCollection collection)
        {
            foreach (KeyValuePair<string, AbstractPropertyItem> elem in collection)
            {
                AbstractPropertyItem item = elem.Value;
                if (!item.visible(softwareVersion))
                {
                    continue;
                }
                rows.Controls.Add(new Label { Text = elem.Key, AutoSize = true, Anchor = AnchorStyles.Left });
                Control editor = item.getEditor();
                editor.Enabled &= editable;
                rows.Controls.Add(editor);
                if (item is ISubCollectionAble)
                {
                    TableLayoutPanel area = createTable();
                    area.Margin = new Padding(16, 0, 0, 0);
                    rows.Controls.Add(area);
                    rows.SetColumnSpan(area, 2);
                    Action fill = () =>
                    {
                        clear(area);
                        PropertiesCollection sub = ((ISubCollectionAble)item).getChoice();
                        if (sub != null)
                        {
                            addRows(area, sub);
                        }
                    };
                    fill();
                    subCollectionAreas[item.getProperty()] = fill;
                }
            }
            return rows;
        }

        /// <summary>
        /// Disposes the controls shown in c, which are made anew.
        /// </summary>
        private static void clear(Control c)
        {
            while (c.Controls.Count > 0)
            {
                c.Controls[0].Dispose();
            }
        }

        private static TableLayoutPanel createTable()
        {
            return new TableLayoutPanel { ColumnCount = 2, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
        }

        #endregion building

        #region changes

        /// <summary>
        /// A changed choice gets its sub collection anew; in DEBUG the profile's tree is written.
        /// </summary>
        private void onValueChanged(AbstractPropertiesProfile profile, ValueChangedEventArgs e)
        {
            Action fill;
            if (subCollectionAreas.TryGetValue(e.Property, out fill))
            {
                fill();
            }
            printDebugTree(profile);
        }

        private void printDebugTree(AbstractPropertiesProfile profile)
        {
            if (softwareVersion == SoftwareVersionType.DEBUG)
            {
                Console.WriteLine(profile.ToString());
            }
        }

        #endregion changes
    }
}
