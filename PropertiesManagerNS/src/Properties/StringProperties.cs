using EnvironmentVariables;
using System.Linq;

namespace PropertiesManagerNS
{
    /// <summary>
    /// A text setting.
    /// </summary>
    public class StringProperty : AProperty<string>
    {
        public StringProperty(string v, string name, string description = null, SoftwareVersionType version = SoftwareVersionType.ALL, string sortingKey = null)
            : base(v, name, description, version, sortingKey)
        {
        }

        /// <summary>
        /// Reads a line written by ToString; null when it is malformed.
        /// </summary>
        internal static StringProperty parse(string line)
        {
            return parseLine(line, (v, p) => new StringProperty(v, p[0], p[1], parseVersion(p[2])));
        }
    }

    /// <summary>
    /// A text setting naming a directory.
    /// </summary>
    public class DirectoryProperty : StringProperty
    {
        public DirectoryProperty(string v, string name, string description = null, SoftwareVersionType version = SoftwareVersionType.ALL, string sortingKey = null)
            : base(v, name, description, version, sortingKey)
        {
        }

        /// <summary>
        /// Reads a line written by ToString; null when it is malformed.
        /// </summary>
        internal static new DirectoryProperty parse(string line)
        {
            return parseLine(line, (v, p) => new DirectoryProperty(v, p[0], p[1], parseVersion(p[2])));
        }
    }

    /// <summary>
    /// A text setting holding a parsing rule (a regular expression).
    /// </summary>
    public class StringParsingRuleProperty : StringProperty
    {
        public StringParsingRuleProperty(string v, string name, string description = null, SoftwareVersionType version = SoftwareVersionType.ALL, string sortingKey = null)
            : base(v, name, description, version, sortingKey)
        {
        }

        /// <summary>
        /// Reads a line written by ToString; null when it is malformed.
        /// </summary>
        internal static new StringParsingRuleProperty parse(string line)
        {
            return parseLine(line, (v, p) => new StringParsingRuleProperty(v, p[0], p[1], parseVersion(p[2])));
        }
    }

    /// <summary>
    /// A text setting with suggestions offered while typing.
    /// </summary>
    public class StringAutoFillProperty : StringProperty
    {
        private string[] suggestions;

        public StringAutoFillProperty(string v, string name, string description = null, string[] suggestions = null, SoftwareVersionType version = SoftwareVersionType.ALL, string sortingKey = null)
            : base(v, name, description, version, sortingKey)
        {
            this.suggestions = suggestions ?? new string[0];
        }

        /// <summary>
        /// Gets the texts suggested while typing.
        /// </summary>
        public string[] getSuggestions()
        {
            return suggestions;
        }

        /// <summary>
        /// Writes value¦name¦description¦version¦CHOICES{suggestions}.
        /// </summary>
        public override string ToString()
        {
            return base.ToString() + choicesString(suggestions);
        }

        /// <summary>
        /// Reads a line written by ToString; null when it is malformed.
        /// </summary>
        internal static new StringAutoFillProperty parse(string line)
        {
            return parseLine(line, (v, p) => new StringAutoFillProperty(v, p[0], p[1], parseChoices(line).Cast<string>().ToArray(), parseVersion(p[2])));
        }
    }
}
