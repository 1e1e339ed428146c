using EnvironmentVariables;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PropertiesManagerNS
{
    /// <summary>
    /// One of a list of strings.
    /// </summary>
    public class StringChoiceProperty : AProperty<string>
    {
        private List<string> choices = new List<string>();

        public StringChoiceProperty(string v, string name, string description = null, string[] choices = null, SoftwareVersionType version = SoftwareVersionType.ALL, string sortingKey = null)
            : base(v, name, description, version, sortingKey)
        {
            // as in ChoiceProperty, a value not among the choices goes in first
            if (choices == null || !choices.Contains(v))
            {
                this.choices.Add(v);
            }
            if (choices != null)
            {
                this.choices.AddRange(choices);
            }
        }

        /// <summary>
        /// Gets all choices, the value included.
        /// </summary>
        public List<string> getChoices()
        {
            return choices;
        }

        /// <summary>
        /// Writes value¦name¦description¦version¦CHOICES{all choices}.
        /// </summary>
        public override string ToString()
        {
            return base.ToString() + choicesString(choices);
        }

        /// <summary>
        /// Reads a line written by ToString; null when it is malformed.
        /// </summary>
        internal static StringChoiceProperty parse(string line)
        {
            return parseLine(line, (v, p) => new StringChoiceProperty(v, p[0], p[1], parseChoices(line).Cast<string>().ToArray(), parseVersion(p[2])));
        }
    }

    /// <summary>
    /// One of the values of an enum.
    /// </summary>
    public class EnumProperty : AProperty<Enum>
    {
        public EnumProperty(Enum v, string name, string description = null, SoftwareVersionType version = SoftwareVersionType.ALL, string sortingKey = null)
            : base(v, name, description, version, sortingKey)
        {
        }

        /// <summary>
        /// Gets the values of the value's enum type.
        /// </summary>
        public Array getChoices()
        {
            return Enum.GetValues(value.GetType());
        }

        /// <summary>
        /// Reads a line written by ToString; null when it is malformed.
        /// </summary>
        internal static EnumProperty parse(string line)
        {
            return parseLine(line, (v, p) => new EnumProperty(v, p[0], p[1], parseVersion(p[2])));
        }
    }
}
