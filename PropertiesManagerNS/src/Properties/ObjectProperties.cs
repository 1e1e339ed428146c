using EnvironmentVariables;
using System.Collections.Generic;
using System.Linq;

namespace PropertiesManagerNS
{
    /// <summary>
    /// An object whose own IProperty fields are its settings.
    /// </summary>
    public class ObjectProperty : AProperty<object>
    {
        public ObjectProperty(object v, string name, string description = null, SoftwareVersionType version = SoftwareVersionType.ALL, string sortingKey = null)
            : base(v, name, description, version, sortingKey)
        {
        }

        /// <summary>
        /// Reads a line written by ToString; null when it is malformed.
        /// </summary>
        internal static ObjectProperty parse(string line)
        {
            return parseLine(line, (v, p) => new ObjectProperty(v, p[0], p[1], parseVersion(p[2])));
        }
    }

    /// <summary>
    /// A set of objects, each chosen or not. Value holds the chosen ones.
    /// </summary>
    public class ObjectMultiSelectProperty : AProperty<object[]>
    {
        /// <summary>
        /// All objects, the chosen ones included.
        /// </summary>
        private List<object> choices;

        public ObjectMultiSelectProperty(object[] chosen, string name, string description = null, object[] choices = null, SoftwareVersionType version = SoftwareVersionType.ALL, string sortingKey = null)
            : base(chosen ?? new object[0], name, description, version, sortingKey)
        {
            this.choices = (choices ?? new object[0]).Union(this.value).ToList();
        }

        /// <summary>
        /// Gets all objects, the chosen ones included.
        /// </summary>
        public List<object> getChoices()
        {
            return choices;
        }

        /// <summary>
        /// Writes the indexes of the chosen objects¦name¦description¦version¦CHOICES{all objects},
        /// so that each object is written once and the order of the choices stays.
        /// </summary>
        public override string ToString()
        {
            return toLine(value.Select(v => (object)choices.IndexOf(v)).ToArray()) + choicesString(choices);
        }

        /// <summary>
        /// Reads a line written by ToString; null when it is malformed.
        /// </summary>
        internal static ObjectMultiSelectProperty parse(string line)
        {
            return parseLine(line, (v, p) =>
            {
                List<object> all = parseChoices(line);
                return new ObjectMultiSelectProperty(v.Select(i => all[(int)i]).ToArray(), p[0], p[1], all.ToArray(), parseVersion(p[2]));
            });
        }
    }
}
