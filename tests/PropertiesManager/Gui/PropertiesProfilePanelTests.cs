/*
 * xUnit tests that build PropertiesProfilePanel, either directly through the panel helper or
 * through Form1 at start, then work its controls as a user would. They check the shown texts, the
 * stored property values, change events and the files written. Controls are found by walking the
 * whole control tree with all, and texts flattens that tree into one pipe-joined string that the
 * tests search for known runs of labels and values. Each instance moves the process's current
 * directory into a fresh temporary directory and moves back in Dispose, so relative names such as
 * test.prop, kinds.prop and broken.prop land there and don't leak between tests.
 */
using EnvironmentVariables;
using GuiTemplates;
using GuiTemplates.VersionedViews;
using PropertiesManagerNS;
using PropertiesManagerNS.GUIElements;
using PropertiesManagerNS.PropertyItems;
using PropertiesManagerNS.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests.PropertiesManager
{
    /// <summary>
    /// Drives the panel's controls; each test runs in its own empty working directory, where Form1
    /// and the panel read and write their profile files.
    /// </summary>
    public class PropertiesProfilePanelTests : IDisposable
    {
        /// <summary>
        /// Plain object wrapped by the ObjectProperty in KindsProfile; its public host field
        /// appears as the nested Host editor that
        /// everyOtherKindShowsItsEditorAndSurvivesSaveAndLoad edits and then reads back as remote.
        /// </summary>
        public class Server
        {
            public StringProperty host = new StringProperty("localhost", "Host");

            public override string ToString()
            {
                return "Server";
            }
        }

        /// <summary>
        /// Values for the EnumProperty; the Mode editor is a ComboBox whose SelectedItem is set to
        /// Mode.Exact itself, and the reloaded profile then shows Exact.
        /// </summary>
        public enum Mode { Fast, Exact }

        /// <summary>
        /// Every property kind that DefaultProfile lacks, and one shown from laterVersion on.
        /// </summary>
        public class KindsProfile : AbstractPropertiesProfile
        {
            /// <summary>
            /// All seven of these fields name the collection Kinds, so they share the profile's
            /// first collection, which is what getCollections()[0] finds after loading.
            /// </summary>
            [CollectionProperty("Kinds", null, true)]
            private DirectoryProperty dir = new DirectoryProperty("/tmp", "Dir");
            [CollectionProperty("Kinds", null, true)]
            private StringParsingRuleProperty rule = new StringParsingRuleProperty("a+", "Rule");
            [CollectionProperty("Kinds", null, true)]
            private StringAutoFillProperty auto = new StringAutoFillProperty("x", "Auto", suggestions: new[] { "xy", "xz" });
            [CollectionProperty("Kinds", null, true)]
            private ObjectProperty server = new ObjectProperty(new Server(), "Server");
            [CollectionProperty("Kinds", null, true)]
            private ObjectMultiSelectProperty multi = new ObjectMultiSelectProperty(new object[] { "b" }, "Multi", choices: new object[] { "a", "b" });
            [CollectionProperty("Kinds", null, true)]
            private StringChoiceProperty pick = new StringChoiceProperty("one", "Pick", choices: new[] { "one", "two" });
            [CollectionProperty("Kinds", null, true)]
            private EnumProperty mode = new EnumProperty(Mode.Fast, "Mode");
            /// <summary>
            /// The only field in the Later collection, so hiding it by version also removes that
            /// collection's group box, as aPropertyIsShownFromItsVersionOnAndAnEmptyCollectionNot
            /// checks.
            /// </summary>
            [CollectionProperty("Later", null, true)]
            private IntProperty later;

            /// <summary>
            /// Parameterless form, which gives the Later property the ALL version.
            /// </summary>
            private KindsProfile() : this(SoftwareVersionType.ALL)
            {
            }

            public KindsProfile(SoftwareVersionType laterVersion)
            {
                // Set here rather than in an initializer because its version comes from the
                // argument.
                later = new IntProperty(1, "Later", version: laterVersion);
            }

            /// <summary>
            /// Nothing to do: every field is set by its initializer or by the constructor.
            /// </summary>
            protected override void init()
            {
            }

            protected override SoftwareVersionType getSoftwareVersion()
            {
                return SoftwareVersionType.RELEASE;
            }

            public override string defaultDestination()
            {
                // A relative name, so it resolves in the test's working directory, where the test
                // later reads it back.
                return "kinds.prop";
            }

            public override string getName()
            {
                return "Kinds";
            }

            public override bool allowUserSchemas()
            {
                return false;
            }

            protected override string doGetSchemasDir()
            {
                return "";
            }
        }

        /// <summary>
        /// Captured before the constructor changes the directory, so Dispose can restore it.
        /// </summary>
        private readonly string oldDirectory = Directory.GetCurrentDirectory();

        /// <summary>
        /// A random name under the temp path; the constructor creates it.
        /// </summary>
        private readonly string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public PropertiesProfilePanelTests()
        {
            Directory.CreateDirectory(directory);
            Directory.SetCurrentDirectory(directory);
        }

        public void Dispose()
        {
            // Switched back first so the directory is no longer the current one when it is deleted
            // with all its files.
            Directory.SetCurrentDirectory(oldDirectory);
            Directory.Delete(directory, true);
        }

        #region helpers

        /// <summary>
        /// Wraps one profile in a panel for the given version, RELEASE by default. The fourth
        /// argument is true here; severalProfilesGetAPageEach passes false and finds no Save
        /// button, which the save helper needs.
        /// </summary>
        private static PropertiesProfilePanel panel(AbstractPropertiesProfile profile, bool showSchemas = false, SoftwareVersionType version = SoftwareVersionType.RELEASE)
        {
            return new PropertiesProfilePanel(new[] { profile }, version, true, true, showSchemas);
        }

        private static IEnumerable<Control> all(Control root)
        {
            // Depth-first, pre-order: each child comes right before its own descendants, which
            // recursion finds; root itself is not included.
            return root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(all(c)));
        }

        /// <summary>
        /// The shown texts, in the order of the controls, joined by |.
        /// </summary>
        private static string texts(Control root)
        {
            // A CheckBox gives True or False, a ComboBox the string of its selected item (empty
            // when none, as Convert.ToString gives for null), and a Label or TextBox its Text.
            // Other controls map to null and are dropped. A label MZ Window followed by its
            // TextBox holding 2.5 thus yields MZ Window|2.5.
            return string.Join("|", all(root).Select(c => c is CheckBox ? ((CheckBox)c).Checked.ToString()
                                                      : c is ComboBox ? Convert.ToString(((ComboBox)c).SelectedItem)
                                                      : c is Label || c is TextBox ? c.Text : null)
                                             .Where(t => t != null));
        }

        /// <summary>
        /// The control that follows the label with that text, i.e. the label's editor.
        /// </summary>
        private static Control editor(Control root, string label)
        {
            // First throws when no label has that text; taking the next sibling index assumes each
            // editor is added right after its label in the same parent.
            Control l = all(root).First(c => c is Label && c.Text == label);
            return l.Parent.Controls[l.Parent.Controls.GetChildIndex(l) + 1];
        }

        private static void save(Control root)
        {
            // Single requires exactly one Save button and throws when the panel has none.
            all(root).OfType<Button>().Single(b => b.Text == "Save").PerformClick();
        }

        #endregion helpers

        /// <summary>
        /// Form1 builds its panel with the default profile at start. In the expected run the first
        /// Username row, holding user, is the one nested under the NONE method; the second, empty
        /// one is the profile's own username field.
        /// </summary>
        [Fact]
        public void startShowsTheDefaultProfile()
        {
            using (var form = new Form1())
            {
                Control p = form.Controls.OfType<PropertiesProfilePanel>().Single();
                Assert.Equal(new[] { "Preprocessing", "Management" }, all(p).OfType<GroupBoxTemplate>().Select(b => b.Title));
                Assert.Contains("General Properties", texts(p));
                Assert.Contains("Selection Method|NONE|Username|user|Processors to use:|4|Username||MZ Window|2.5|MZ Window 2|1.5|Buffer|5.1|Use Multicore|True", texts(p));
            }
        }

        /// <summary>
        /// A valid input must change the item's string, raise one ValueChanged and leave the editor
        /// unmarked. 8.5 for the integer and 2,5 for MZ Window must change nothing, raise no event
        /// and colour the editor as invalid.
        /// </summary>
        [Theory]
        [InlineData("Processors to use:", "8", "8")]
        [InlineData("Processors to use:", "8.5", null)]
        [InlineData("MZ Window", "2,5", null)]
        [InlineData("Username", "bob", "bob")]
        [InlineData("Use Multicore", "False", "False")]
        public void inputIsStoredAndReachesTheCollectionOrIsMarked(string name, string input, string stored)
        {
            var profile = new Form1.DefaultProfile();
            // Finds the collection that holds the named entry, since the profile spreads its
            // properties over several collections.
            PropertiesCollection collection = profile.getCollections().First(c => c.Cast<KeyValuePair<string, AbstractPropertyItem>>().Any(e => e.Key == name));
            AbstractPropertyItem item = collection.Cast<KeyValuePair<string, AbstractPropertyItem>>().First(e => e.Key == name).Value;
            string before = item.ToString();
            var changes = new List<object>();
            collection.ValueChanged += (s, e) => changes.Add(e.NewValue);
            // Built only so the items' editors exist and are wired up; the panel itself is not
            // used.
            panel(profile);
            Control box = item.getEditor();

            // Check boxes are driven through Checked, which is also what texts reports for them;
            // every other editor is driven through Text.
            if (box is CheckBox)
            {
                ((CheckBox)box).Checked = bool.Parse(input);
            }
            else
            {
                box.Text = input;
            }

            // A rejected input must leave the string form as it was before.
            Assert.Equal(stored ?? before, item.ToString());
            Assert.Equal(stored == null ? 0 : 1, changes.Count);
            Assert.Equal(stored == null, box.BackColor == TemplateColors.UI_ELEMENT_INVALID_VALUE);
        }

        [Fact]
        public void otherMethodsTakeNonesUsernameAwayAndNoneBringsItBack()
        {
            PropertiesProfilePanel p = panel(new Form1.DefaultProfile());
            var methods = (ComboBox)editor(p, "Selection Method");
            all(p).OfType<TextBox>().Single(t => t.Text == "user").Text = "bob";

            // Index 1 is FILO, and NONE's Username row vanishes from the texts. Going back to
            // index 0 shows the row again holding bob, so the NONE instance keeps its edit while
            // hidden.
            methods.SelectedIndex = 1;
            Assert.Contains("Selection Method|FILO|Processors to use:", texts(p));
            methods.SelectedIndex = 0;
            Assert.Contains("Selection Method|NONE|Username|bob|Processors to use:", texts(p));
        }

        [Fact]
        public void saveWritesTheProfileThatTheNextStartShows()
        {
            // The first form saves and the second, built from scratch, must show the saved FIFO
            // method (index 2) and MZ Window 3.5, while Processors keeps 4. FIFO brings no
            // Username row, so Processors directly follows the method.
            using (var form = new Form1())
            {
                form.Show();
                // Assumes the panel is the form's first control.
                Control p = form.Controls[0];
                editor(p, "MZ Window").Text = "3.5";
                ((ComboBox)editor(p, "Selection Method")).SelectedIndex = 2;
                save(p);
            }
            // Save has written test.prop into the working directory.
            Assert.True(File.Exists("test.prop"));
            using (var form = new Form1())
            {
                Assert.Contains("Selection Method|FIFO|Processors to use:|4|Username||MZ Window|3.5|", texts(form.Controls[0]));
            }
        }

        [Fact]
        public void everyOtherKindShowsItsEditorAndSurvivesSaveAndLoad()
        {
            PropertiesProfilePanel p = panel(new KindsProfile(SoftwareVersionType.ALL));
            Control dir = editor(p, "Dir");
            // The Dir editor is a container: its second child must be a Button, and its first
            // takes the path text.
            Assert.IsType<Button>(dir.Controls[1]);
            dir.Controls[0].Text = "/data";
            Control rule = editor(p, "Rule");
            // An unbalanced parenthesis is marked invalid, and the reloaded profile still holds
            // a+, so the rejected text is not stored.
            rule.Text = "(";
            Assert.Equal(TemplateColors.UI_ELEMENT_INVALID_VALUE, rule.BackColor);
            editor(p, "Auto").Text = "xz";
            Assert.IsType<Label>(editor(p, "Server"));
            editor(p, "Host").Text = "remote";
            // Checking a and unchecking b reverses the initial selection, which held b only.
            var multi = (CheckBoxDropDownList)editor(p, "Multi");
            ((CustomVisualItem)multi.Items[0].VisualItem).checkBox.Checked = true;
            ((CustomVisualItem)multi.Items[1].VisualItem).checkBox.Checked = false;
            ((ComboBox)editor(p, "Pick")).SelectedItem = "two";
            ((ComboBox)editor(p, "Mode")).SelectedItem = Mode.Exact;
            save(p);

            // Save wrote kinds.prop, the profile's default destination, into the working
            // directory.
            var loaded = (KindsProfile)ProfileSerializer.deserializeProfile("kinds.prop");
            // Multi is followed directly by Pick here, so its editor adds no text to this run; its
            // selection is checked through the item instead.
            Assert.Contains("Dir|/data|Rule|a+|Auto|xz|Server|Server|Host|remote|Multi|Pick|two|Mode|Exact|", texts(panel(loaded)));
            var multiItem = (MultiSelectObjectCheckboxItem)loaded.getCollections()[0].Cast<KeyValuePair<string, AbstractPropertyItem>>().Single(e => e.Key == "Multi").Value;
            Assert.Equal(new[] { Tuple.Create((object)"a", true), Tuple.Create((object)"b", false) }, multiItem.getSelectionChoiceSet());
        }

        [Fact]
        public void aSavedSchemaIsListedAndLoadsItsValues()
        {
            // A file that holds no profile is still listed as a schema named broken, and selecting
            // it changes no value.
            File.WriteAllText("broken.prop", "no profile");
            PropertiesProfilePanel p = panel(new Form1.DefaultProfile(), true);
            Control schemas = editor(p, "Schema:");
            editor(p, "MZ Window").Text = "3.5";
            // The control after the schema list takes the name under which Save stores the schema.
            schemas.Parent.Controls[schemas.Parent.Controls.GetChildIndex(schemas) + 1].Text = "mine";
            save(p);
            // Changed after saving, so only loading mine can bring 3.5 back.
            editor(p, "MZ Window").Text = "9";

            var list = (ComboBox)schemas;
            // After the save the list holds both names, in this order.
            Assert.Equal(new object[] { "broken", "mine" }, list.Items.Cast<object>());
            list.SelectedItem = "broken";
            Assert.Equal("9", editor(p, "MZ Window").Text);
            list.SelectedItem = "mine";
            Assert.Equal("3.5", editor(p, "MZ Window").Text);
        }

        /// <summary>
        /// Each row pairs a property version with a panel version. ALL and RELEASE properties show
        /// in a RELEASE panel, a DEBUG one does not, and an ALL panel shows even an UNKNOWN one.
        /// When Later is hidden, its collection's group box is gone as well.
        /// </summary>
        [Theory]
        [InlineData(SoftwareVersionType.ALL, SoftwareVersionType.RELEASE, true)]
        [InlineData(SoftwareVersionType.RELEASE, SoftwareVersionType.RELEASE, true)]
        [InlineData(SoftwareVersionType.DEBUG, SoftwareVersionType.RELEASE, false)]
        [InlineData(SoftwareVersionType.UNKNOWN, SoftwareVersionType.ALL, true)]
        public void aPropertyIsShownFromItsVersionOnAndAnEmptyCollectionNot(SoftwareVersionType propertyVersion, SoftwareVersionType panelVersion, bool shown)
        {
            PropertiesProfilePanel p = panel(new KindsProfile(propertyVersion), version: panelVersion);
            Assert.Equal(shown, texts(p).Contains("Later|1"));
            Assert.Equal(shown, all(p).OfType<GroupBoxTemplate>().Any(b => b.Title == "Later"));
        }

        /// <summary>
        /// Each profile gets one VersionedPage titled with its name, and with false as the fourth
        /// argument there is no Save button at all.
        /// </summary>
        [Fact]
        public void severalProfilesGetAPageEach()
        {
            var p = new PropertiesProfilePanel(new AbstractPropertiesProfile[] { new Form1.DefaultProfile(), new KindsProfile(SoftwareVersionType.ALL) }, SoftwareVersionType.RELEASE, true, false, false);
            Assert.Equal(new[] { "General Properties", "Kinds" }, all(p).OfType<VersionedPage>().Select(page => page.Text));
            Assert.DoesNotContain(all(p).OfType<Button>(), b => b.Text == "Save");
        }

        [Fact]
        public void choiceDropDownFollowsChoicesChanged()
        {
            // Built without any panel: the editor comes straight from the item that addProperty
            // returns.
            var collection = new PropertiesCollection(SoftwareVersionType.RELEASE, "c", null, true);
            var choice = new ChoiceProperty(new object[] { "b", "c" }, "Choice", choices: new object[] { "a" });
            MultipleChoiceItem item = collection.addProperty(ref choice, true);
            var box = (ComboBox)item.getEditor();

            // Adds candidates to the choices and raises choicesChanged. The ComboBox must then
            // list exactly the new choices, four in all, so it has to follow the event rather than
            // keep its first items.
            choice.updateChoices();

            Assert.Equal(4, item.countCoices());
            Assert.Equal(choice.getChoices(), box.Items.Cast<object>());
        }

        /// <summary>
        /// A DEBUG panel prints the profile tree to Console, in the Name:\tvalue form that
        /// ModelTests checks, once when it is built and again after an edit.
        /// </summary>
        [Fact]
        public void debugPanelWritesTheTreeOnOpenAndAfterEachChange()
        {
            TextWriter stdout = Console.Out;
            var written = new StringWriter();
            // Console output goes to a buffer; the finally block restores the old writer even when
            // an assertion fails.
            Console.SetOut(written);
            try
            {
                PropertiesProfilePanel p = panel(new Form1.DefaultProfile(), version: SoftwareVersionType.DEBUG);
                Assert.Contains("MZ Window:\t2.5", written.ToString());
                editor(p, "MZ Window").Text = "7";
                Assert.Contains("MZ Window:\t7", written.ToString());
            }
            finally
            {
                Console.SetOut(stdout);
            }
        }
    }
}
