using EnvironmentVariables;
using PropertiesManagerNS.PropertyItems;
using PropertiesManagerNS.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PropertiesManagerNS
{
    /// <summary>
    /// Represents one IProperty of type <IProperty>. The user can change the selected 'Value',
    /// but also any possible choices.
    /// </summary>
    public class ChoiceProperty : AProperty<object>
    {
        /// <summary>
        /// Raised at the end of every updateChoices call, even when no new choice was added.
        /// </summary>
        public event EventHandler choicesChanged;

        /// <summary>
        /// All values this property may contain.
        /// When Value is not yet in the List, it will be added automatically.
        /// </summary>
        protected List<object> choices = new List<object>();

        /// <summary>
        /// Creates a Property with a name and value and a list of choices.
        /// </summary>
        /// <param name="v">The value this property contains.</param>
        /// <param name="name">The name of this property, this is used in the serialization and in the GUI.</param>
        /// <param name="description">The description of this property, is used by the GUI.</param>
        /// <param name="choices">The choices this Propertry can take on.</param>
        public ChoiceProperty(object v, string name, string description = null, object[] choices = null, SoftwareVersionType version = SoftwareVersionType.ALL, string sortingKey = null)
            : base(v, name, description, version, sortingKey)
        {
            // insert the value at the beginning, to avoid weird behaviour in the GUI
            if (choices == null || !choices.Contains(v))
            {
                // When v is not among the given choices it goes in first, at index 0; otherwise
                // the order of the given array is kept. With v = a and choices {b, c} the list
                // becomes {a, b, c}.
                this.choices.Add(v);
            }
            if (choices != null)
            {
                this.choices.AddRange(choices);
            }
        }

        /// <summary>
        /// Gets the choices that this Property may take as a list.
        /// </summary>
        /// <returns>All choices.</returns>
        public List<object> getChoices()
        {
            return choices;
        }

        /// <summary>
        /// Update the list of availabe Choices from the current value. Choices already in the list are not removed.
        /// </summary>
        public virtual void updateChoices()
        {
            // Here the current value must be an object[] of candidate choices; any other value
            // makes this cast throw.
            object[] choices = (object[])this.value;
            if (this.choices == null)
            {
                this.choices = new List<object>();
            }
            for (int i = 0; i < choices.Length; i++)
            {
                // Contains uses Equals, so a candidate equal to an existing choice is skipped and
                // no duplicates arise.
                if (!this.choices.Contains(choices[i]))
                {
                    this.choices.Add(choices[i]);
                }
            }
            if (this.choicesChanged != null)
            {
                choicesChanged.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Serializes the value, name, description, version and all further choices.
        /// </summary>
        /// <returns>A string representation of this object.</returns>
        public override string ToString()
        {
            // Layout is value¦name¦description¦version¦CHOICES{...}. A null description is written
            // as empty text, which parse turns back into null.
            string resultString = ProfileSerializer.serialize(value, "") + "¦" + name + "¦" + description + "¦" + version + "¦CHOICES{";
            foreach (object choice in choices)
            {
                // This is a reference comparison. The instance held as value is written only once,
                // in front, but an equal yet separate instance would be written again inside
                // CHOICES.
                if (choice != value)
                {
                    resultString += ProfileSerializer.serialize(choice, "");
                }
            }
            resultString += "}";

            return resultString;
        }

        #region parsing

        /// <summary>
        /// Parses a ChoiceProperty from String.
        /// </summary>
        /// <param name="line">The string respresentation of the Property to parse</param>
        /// <returns>The Parsed Object</returns>
        internal static ChoiceProperty parse(string line)
        {
            // Any malformed line, such as too few parts or no closing brace, ends in null instead
            // of an exception.
            try
            {
                // findStart returns the index just past the value's closing brace. The extra one
                // also skips the separator after it, so parts holds name, description and version.
                int startIdx = findStart(line);
                string rest = line.Substring(startIdx + 1);
                string aktVal = line.Substring(0, startIdx + 1);
                string[] parts = rest.Split(new char[] { '¦' });
                SoftwareVersionType v = parseVersion(parts[2]);
                // The last CHOICES{ marker is used, so the same text inside the serialized value
                // is not taken for the list.
                List<object> choiceList = compileChoicesString(line.Substring(line.LastIndexOf("CHOICES{")));
                return new ChoiceProperty(ProfileSerializer.deserialize(aktVal), parts[0],
                                          string.IsNullOrEmpty(parts[1]) ? null : parts[1],
                                          choiceList.ToArray(), v, null);
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// Tries to find a substring of cString enclosed in curly brackets and compiles a list of values. Does not work recursively.
        /// </summary>
        /// <param name="cString">The String containing the curly brackets</param>
        internal static List<object> compileChoicesString(string cString)
        {
            cString = findChoices(cString);
            // findChoices returns the text with both braces, or null when no brace closes.
            cString = cString.Substring(1, cString.Length - 2);//remove curly brackets
            int idx = 0;
            List<object> choiceList = new List<object>();
            if (cString != null)
            {
                do
                {
                    string s = ProfileSerializer.findNextPart(cString, ref idx);
                    if (s != null)
                    {
                        object o = ProfileSerializer.deserialize(s);
                        // Entries that deserialize to null are dropped.
                        if (o != null)
                        {
                            choiceList.Add(o);
                        }
                    }
                } while (idx < cString.Length - 1 && idx >= 0);
            }
            return choiceList;
        }

        /// <summary>
        ///  Find the substring enclosed in curly brackets in cString, does not work recursively.
        /// </summary>
        internal static string findChoices(string cString)
        {
            int nestCnt = 1;
            int open = cString.IndexOf("{") + 1;
            for (int i = open; i < cString.Length; i++)
            {
                nestCnt += cString[i] == '{' ? 1 : cString[i] == '}' ? -1 : 0;
                if (nestCnt == 0)
                {
                    // Example: for "X{ab}" open is 2, the brace at index 4 brings the count to
                    // zero, and Substring(1, 4) gives "{ab}" with both braces.
                    return cString.Substring(open - 1, i - (open - 2));
                }
            }
            return null;
        }

        /// <summary>
        ///  Finds index of the ENDE of the Object code, such that Object code in format {value¦name¦descr}.
        /// </summary>
        internal static int findStart(string code)
        {
            // Returns one past the first brace that closes nesting level zero, so "{a}{b}" gives
            // 3. With no such brace the result is 0.
            int i = 0;
            int res = -1;
            int nestingCount = 0;
            for (; i < code.Length && res < 0; i++)
            {
                if (code[i] == '{')
                {
                    nestingCount++;
                }
                else if (code[i] == '}')
                {
                    nestingCount--;
                }
                if (code[i] == '}' && nestingCount == 0)
                {
                    res = i;
                }
            }
            return res + 1;
        }

        #endregion parsing

        #region Property Overrides

        protected override void doUpdate(IProperty newProp)
        {
            if (newProp is ChoiceProperty)
            {
                // Choices are matched by runtime type name, not by equality. An existing choice
                // instance, with whatever state it carries, survives when the new list has a
                // choice of the same type.
                List<object> newChoices = ((ChoiceProperty)newProp).choices;
                List<object> toAdd = new List<object>();
                foreach (object c in newChoices)
                {
                    bool found = false;
                    foreach (object oldC in this.choices)
                    {
                        string n1 = c.GetType().FullName;
                        string n2 = oldC.GetType().FullName;
                        if (n1.Equals(n2))
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        toAdd.Add(c);
                    }
                }
                // deleting outdated choiceObjects
                this.choices.AddRange(toAdd);
                // Removal runs after the additions, so firstToKeep can be a newly added choice.
                // Example: old {NONE, FILO}, new {NONE, FIFO}. FIFO is added, FILO removed, and a
                // value of type FILO falls back to the NONE instance.
                object firstToKeep = null;
                var toRemove = new List<object>();
                foreach (object c in choices)
                {
                    bool delete = true;
                    foreach (object oldC in newChoices)
                    {
                        string n1 = oldC.GetType().FullName;
                        string n2 = c.GetType().FullName;
                        if (n1.Equals(n2))
                        {
                            delete = false;
                            break;
                        }
                    }
                    if (delete)
                    {
                        toRemove.Add(c);
                    }
                    else if (firstToKeep == null)
                    {
                        firstToKeep = c;
                    }
                }
                // Removals are collected first and applied here, since the list cannot change
                // while it is enumerated above.
                foreach (object r in toRemove)
                {
                    this.choices.Remove(r);

                    if (this.value != null && this.value.GetType().FullName.Equals(r.GetType().FullName))
                    {
                        this.value = firstToKeep;
                    }
                }
            }
        }
        #endregion
    }
}
