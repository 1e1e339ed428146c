using EnvironmentVariables;
using PropertiesManagerNS.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PropertiesManagerNS
{
    /// <summary>
    /// Base of all properties: a value of type T with a name, a description, the software version
    /// from which on it is shown and a sorting key.
    /// </summary>
    public abstract class AProperty<T> : IProperty
    {
        protected T value;
        protected string name;
        protected string description;
        protected SoftwareVersionType version;
        protected string sortingKey;

        /// <summary>
        /// Raised after every set of Value.
        /// </summary>
        public event ValueChangedEventHandler ValueChanged;

        /// <summary>
        /// Raised after every set of Value; the PropertiesCollection holding this property subscribes here.
        /// </summary>
        internal event ValueChangedEventHandler ValueChangedInternal;

        /// <summary>
        /// Creates a property holding v.
        /// </summary>
        protected AProperty(T v, string name, string description, SoftwareVersionType version, string sortingKey)
        {
            this.value = v;
            this.name = name;
            this.description = description;
            this.version = version;
            this.sortingKey = sortingKey;
        }

        /// <summary>
        /// The value; setting it raises ValueChanged and ValueChangedInternal.
        /// </summary>
        public T Value
        {
            get { return value; }
            set
            {
                this.value = value;
                var e = new ValueChangedEventArgs(this, value);
                ValueChanged?.Invoke(this, e);
                ValueChangedInternal?.Invoke(this, e);
            }
        }

        /// <summary>
        /// Gets the name, shown beside the editor.
        /// </summary>
        public string getName()
        {
            return name;
        }

        /// <summary>
        /// Gets the sorting key.
        /// </summary>
        public string getSortingKey()
        {
            return sortingKey;
        }

        /// <summary>
        /// Gets the lowest software version in which the property is shown.
        /// </summary>
        public SoftwareVersionType getVersion()
        {
            return version;
        }

        /// <summary>
        /// Gets the value, boxed.
        /// </summary>
        public object getValue()
        {
            return value;
        }

        /// <summary>
        /// Removes the internal value changed handlers.
        /// </summary>
        public void clearEventHandler()
        {
            ValueChangedInternal = null;
        }

        /// <summary>
        /// Takes in newProp through doUpdate.
        /// </summary>
        public void update(IProperty newProp)
        {
            doUpdate(newProp);
        }

        /// <summary>
        /// Takes in what newProp holds beyond the value; nothing by default.
        /// </summary>
        protected virtual void doUpdate(IProperty newProp)
        {
        }

        /// <summary>
        /// Writes value¦name¦description¦version, the layout ChoiceProperty uses.
        /// </summary>
        public override string ToString()
        {
            return toLine(value);
        }

        /// <summary>
        /// Writes shown¦name¦description¦version.
        /// </summary>
        protected string toLine(object shown)
        {
            return ProfileSerializer.serialize(shown, "") + "¦" + name + "¦" + description + "¦" + version;
        }

        #region parsing

        /// <summary>
        /// Reads a version written by ToString.
        /// </summary>
        protected static SoftwareVersionType parseVersion(string s)
        {
            return (SoftwareVersionType)Enum.Parse(typeof(SoftwareVersionType), s);
        }

        /// <summary>
        /// Reads a line written by ToString: hands the value and the parts after it (name,
        /// description or null, version, …) to make. Null when the line is malformed.
        /// </summary>
        protected static P parseLine<P>(string line, Func<T, string[], P> make) where P : class
        {
            try
            {
                int end = ChoiceProperty.findStart(line);
                string[] parts = line.Substring(end + 1).Split('¦');
                parts[1] = parts[1] == "" ? null : parts[1];
                return make((T)ProfileSerializer.deserialize(line.Substring(0, end)), parts);
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// The choices part of a line, as ChoiceProperty writes it.
        /// </summary>
        protected static string choicesString(IEnumerable choices)
        {
            return "¦CHOICES{" + string.Concat(choices.Cast<object>().Select(c => ProfileSerializer.serialize(c, ""))) + "}";
        }

        /// <summary>
        /// Reads the choices part of a line written with choicesString.
        /// </summary>
        protected static List<object> parseChoices(string line)
        {
            return ChoiceProperty.compileChoicesString(line.Substring(line.LastIndexOf("CHOICES{")));
        }

        #endregion parsing
    }
}
