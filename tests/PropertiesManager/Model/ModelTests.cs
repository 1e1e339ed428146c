/*
 * Tests of the property model with no controls involved: ChoiceProperty's text form and parse, its
 * choice updates, its update from another property, a profile's debug tree and collection string,
 * and which fields PropertiesCollection.parse takes from a profile object. The nested Profile
 * spreads its fields over collections A and B, leaves one field without an attribute, and assigns
 * method only in init, from Form1's NONE and FILO types.
 */
using EnvironmentVariables;
using PropertiesManagerNS;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Tests.PropertiesManager
{
    public class ModelTests
    {
        /// <summary>
        /// The tree test expects neither Hidden, whose version is DEBUG in a RELEASE profile, nor
        /// Free, which has no CollectionProperty attribute.
        /// </summary>
        private class Profile : AbstractPropertiesProfile
        {
            [CollectionProperty("A", null, true)]
            private ChoiceProperty method;

            [CollectionProperty("A", null, true)]
            private IntProperty hidden = new IntProperty(1, "Hidden", version: SoftwareVersionType.DEBUG);

            [CollectionProperty("B", "g", false)]
            private ObjectMultiSelectProperty multi = new ObjectMultiSelectProperty(new object[] { "b" }, "Multi", choices: new object[] { "a", "b" });

            private StringProperty free = new StringProperty("x", "Free");

            protected override void init()
            {
                var none = new Form1.NONE();
                method = new ChoiceProperty(none, "Method", choices: new object[] { none, new Form1.FILO() });
            }

            protected override SoftwareVersionType getSoftwareVersion()
            {
                return SoftwareVersionType.RELEASE;
            }

            public override string defaultDestination()
            {
                return "t.prop";
            }

            public override string getName()
            {
                return "T";
            }

            public override bool allowUserSchemas()
            {
                return false;
            }

            protected override string doGetSchemasDir()
            {
                return null;
            }
        }

        [Fact]
        public void choicePropertyReadsBackWhatItWrites()
        {
            var none = new Form1.NONE();
            none.username.Value = "u";
            // FILO is the value; NONE, carrying username u, and FIFO are the other choices.
            var p = new ChoiceProperty(new Form1.FILO(), "Sel", "d", new object[] { none, new Form1.FIFO() }, SoftwareVersionType.DEBUG);

            // The parsed copy must match in value type, name, version, choice order (value first)
            // and the nested NONE's username, and writing it again must give the same text.
            ChoiceProperty read = ChoiceProperty.parse(p.ToString());

            Assert.IsType<Form1.FILO>(read.Value);
            Assert.Equal("Sel", read.getName());
            Assert.Equal(SoftwareVersionType.DEBUG, read.getVersion());
            Assert.Equal(new[] { "FILO", "NONE", "FIFO" }, read.getChoices().Select(c => c.ToString()));
            Assert.Equal("u", read.getChoices().OfType<Form1.NONE>().Single().username.Value);
            Assert.Equal(p.ToString(), read.ToString());
        }

        [Fact]
        public void updateChoicesAddsTheNewCandidatesAndTellsEachTime()
        {
            object a = new Form1.FIFO(), b = new Form1.FILO();
            // The value is the array of a and b, with a alone as a choice. Per the assertions, the
            // first update adds b, which is in the value but not yet a choice, giving value, a, b.
            // The second update adds nothing yet still raises choicesChanged, so raised ends at 2.
            var p = new ChoiceProperty(new[] { a, b }, "Sel", choices: new[] { a });
            int raised = 0;
            p.choicesChanged += (s, e) => raised++;

            p.updateChoices();
            p.updateChoices();

            Assert.Equal(new[] { p.Value, a, b }, p.getChoices());
            Assert.Equal(2, raised);
        }

        [Fact]
        public void doUpdateMatchesChoicesByType()
        {
            var oldNone = new Form1.NONE();
            var p = new ChoiceProperty(new Form1.FILO(), "Sel", choices: new object[] { oldNone });

            // The incoming property sets which choices remain and their order (NONE, then FIFO).
            // Where p already held an instance of the same type, that instance is kept: the NONE
            // entry and the new value are both oldNone, and FILO is dropped.
            p.update(new ChoiceProperty(new Form1.NONE(), "Sel", choices: new object[] { new Form1.FIFO() }));

            Assert.Equal(new[] { "NONE", "FIFO" }, p.getChoices().Select(c => c.ToString()));
            Assert.Same(oldNone, p.getChoices()[0]);
            Assert.Same(oldNone, p.Value);
        }

        [Fact]
        public void debugTreeAndCollectionStringListTheVisibleSettings()
        {
            // Tree lines use |-- and `-- for branches, with | or spaces carrying each level down.
            // The Username row sits under Method because it belongs to NONE, and a multi-select
            // lists each choice with [x] or [ ]. The empty last element gives the trailing
            // newline.
            var profile = new Profile();
            string nl = Environment.NewLine;

            Assert.Equal(string.Join(nl, "T",
                                     "|-- A",
                                     "|   `-- Method:\tNONE",
                                     "|       `-- Username:\tuser",
                                     "`-- B",
                                     "    `-- Multi",
                                     "        |-- [ ] a",
                                     "        `-- [x] b", ""), profile.ToString());
            // Collection A as name: value lines, each ending in a newline, with the nested
            // Username included and Hidden left out.
            Assert.Equal("Method: NONE" + nl + "Username: user" + nl, profile.getCollections()[0].makeCollectionString());
        }

        [Fact]
        public void parse_skipsNullAndOtherFields()
        {
            var c = new PropertiesCollection(SoftwareVersionType.RELEASE, "c", null, true);

            // The expected keys include Hidden despite its DEBUG version, Multi from collection B
            // and Free without any attribute, in field order, while Method is not among them.
            PropertiesCollection.parse(new Profile(), c);

            Assert.Equal(new[] { "Hidden", "Multi", "Free" }, c.Cast<KeyValuePair<string, PropertiesManagerNS.PropertyItems.AbstractPropertyItem>>().Select(e => e.Key));
        }
    }
}
