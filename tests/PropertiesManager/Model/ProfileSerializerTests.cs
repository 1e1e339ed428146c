/*
 * Round-trip tests for ProfileSerializer: a Form1.DefaultProfile is written to a temporary file,
 * its text is optionally rewritten to mimic an older or damaged file, and the profile is read
 * back. They check that values survive, how an unknown choice type is handled, that a missing or
 * non-profile file yields null, and that a broken line keeps that setting's default. They also
 * check that single values go on one line and read back in any culture, and that the property
 * parsers reject malformed lines with null.
 */
using EnvironmentVariables;
using PropertiesManagerNS;
using PropertiesManagerNS.Serialization;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xunit;

namespace Tests.PropertiesManager
{
    public class ProfileSerializerTests
    {
        /// <summary>A choice type the code no longer offers.</summary>
        public class Outdated : SelectionMethod
        {
        }

        /// <summary>
        /// GetField returns null for an unknown name, so a wrong name ends in a
        /// NullReferenceException from GetValue.
        /// </summary>
        internal static T field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// GetTempFileName creates an empty file that serializeProfile then fills, and edit, when
        /// given, rewrites the whole saved text before loading. The file is deleted only when
        /// loading does not throw.
        /// </summary>
        private static Form1.DefaultProfile saveAndLoad(Form1.DefaultProfile profile, Func<string, string> edit = null)
        {
            string path = Path.GetTempFileName();
            ProfileSerializer.serializeProfile(profile, path);
            if (edit != null)
            {
                File.WriteAllText(path, edit(File.ReadAllText(path)));
            }
            var loaded = (Form1.DefaultProfile)ProfileSerializer.deserializeProfile(path);
            File.Delete(path);
            return loaded;
        }

        [Fact]
        public void savedProfileComesBackWithItsValuesAndChosenMethod()
        {
            var profile = new Form1.DefaultProfile();
            ChoiceProperty method = field<ChoiceProperty>(profile, "selectionMethod");
            ((Form1.NONE)method.Value).username.Value = "a}b{¦c";
            // Index 2 is FIFO in the default choice list.
            method.Value = method.getChoices()[2];
            field<IntProperty>(profile, "p1").Value = 8;
            // 0.1 + 0.2 is not exactly 0.3, so the later assertion needs a lossless round trip of
            // the double.
            field<DoubleProperty>(profile, "mzWindow").Value = 0.1 + 0.2;
            field<BoolProperty>(profile, "multicore").Value = false;
            // the file was written when FILO was not offered yet, but an outdated method was
            var loaded = saveAndLoad(profile, text => text.Replace(typeof(Form1.FILO).FullName, typeof(Outdated).FullName));

            Assert.Equal(8, field<IntProperty>(loaded, "p1").Value);
            Assert.Equal(0.1 + 0.2, field<DoubleProperty>(loaded, "mzWindow").Value);
            // mzWindow2 was never edited, so its default must survive.
            Assert.Equal(1.5, field<DoubleProperty>(loaded, "mzWindow2").Value);
            Assert.False(field<BoolProperty>(loaded, "multicore").Value);
            ChoiceProperty loadedMethod = field<ChoiceProperty>(loaded, "selectionMethod");
            // After the swap the loaded choices are FIFO (the saved value), then NONE and FILO.
            // The Outdated entry does not appear, and FILO is back even though the file no longer
            // names it.
            Assert.IsType<Form1.FIFO>(loadedMethod.Value);
            Assert.Equal(new[] { "FIFO", "NONE", "FILO" }, loadedMethod.getChoices().Select(c => c.ToString()));
            Assert.Same(loadedMethod.Value, loadedMethod.getChoices()[0]);
            Form1.NONE none = loadedMethod.getChoices().OfType<Form1.NONE>().Single();
            Assert.Equal("a}b{¦c", none.username.Value);
            Assert.Equal("Username", none.username.getName());
        }

        [Theory]
        [InlineData(null)]
        [InlineData("garbage\r\n")]
        [InlineData("System.String\r\n")]
        public void deserializeProfile_givesNullWithoutASavedProfile(string content)
        {
            // GetTempFileName creates the file and Delete removes it, so the null row tests a
            // missing file; the other rows write a line of garbage or a type name that is not a
            // profile.
            string path = Path.GetTempFileName();
            File.Delete(path);
            if (content != null)
            {
                File.WriteAllText(path, content);
            }
            Assert.Null(ProfileSerializer.deserializeProfile(path));
            // File.Delete does not throw for a missing file, so this cleans up after every row.
            File.Delete(path);
        }

        [Fact]
        public void deserializeProfile_keepsTheDefaultWhereALineIsBroken()
        {
            var profile = new Form1.DefaultProfile();
            field<StringProperty>(profile, "username").Value = "changed";
            // Four damaged lines plus an appended junk line. An unparseable int keeps 4, a changed
            // but valid double is taken as 9.5, an unknown property kind keeps multicore's default
            // true, and a renamed field leaves username at its default empty string rather than
            // the saved changed.
            var loaded = saveAndLoad(profile, text => text
                .Replace("{System.Int32:4}", "{System.Int32:x}")
                .Replace("{System.Double:2.5}", "{System.Double:9.5}")
                .Replace("PropertiesManagerNS.BoolProperty", "No.Such.Kind")
                .Replace("username¦", "nofield¦") + "broken\r\n");

            Assert.Equal(4, field<IntProperty>(loaded, "p1").Value);
            Assert.Equal(9.5, field<DoubleProperty>(loaded, "mzWindow").Value);
            Assert.True(field<BoolProperty>(loaded, "multicore").Value);
            Assert.Equal("", field<StringProperty>(loaded, "username").Value);
        }

        [Theory]
        [InlineData("a}b{¦c%0041\r\n")]
        [InlineData(0.1 + 0.2)]
        [InlineData(SoftwareVersionType.DEBUG)]
        [InlineData(null)]
        public void serialize_writesOneBalancedLineThatReadsBackInAnyCulture(object value)
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // German culture writes a comma as the decimal separator, so a culture-dependent
            // double would not read back.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                string block = ProfileSerializer.serialize(value, "");
                // No line break and no ¦ may appear, so the block fits in one field of one line.
                Assert.DoesNotMatch("[\r\n¦]", block);
                // findStart must run to the very end of the block, so its braces balance.
                Assert.Equal(block.Length, ChoiceProperty.findStart(block));
                // Trailing text after the block, even with stray braces, must not change what is
                // read.
                Assert.Equal(value, ProfileSerializer.deserialize(block + "¦x}{"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// Maps a row's kind name to the parse method the theory calls.
        /// </summary>
        private static readonly Dictionary<string, Func<string, IProperty>> parsers = new Dictionary<string, Func<string, IProperty>>
        {
            { "Int", IntProperty.parse },
            { "StringChoice", StringChoiceProperty.parse },
            { "Choice", ChoiceProperty.parse },
        };

        /// <summary>
        /// Most rows break one part each: a value that is no integer, an unknown version name,
        /// missing fields, an unknown type, a missing closing brace. The first StringChoice and
        /// Choice rows have the form accepted for Int, so these kinds need more than that. The last
        /// row's choices list opens more braces than it closes.
        /// </summary>
        [Theory]
        [InlineData("Int", "{System.Int32:x}¦p¦¦ALL")]
        [InlineData("Int", "{System.Int32:1}¦p¦¦NOPE")]
        [InlineData("Int", "{System.Int32:1}¦p")]
        [InlineData("Int", "{No.Such.Type:1}¦p¦¦ALL")]
        [InlineData("Int", "{System.Int32:1¦p¦¦ALL")]
        [InlineData("StringChoice", "{System.String:a}¦p¦¦ALL")]
        [InlineData("Choice", "{System.Int32:1}¦p¦¦ALL")]
        [InlineData("Choice", "{System.Int32:1}¦p¦¦ALL¦CHOICES{{System.Int32:2}")]
        public void parse_givesNullForAMalformedLine(string kind, string line)
        {
            Assert.Null(parsers[kind](line));
        }
    }
}
