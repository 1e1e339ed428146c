using EnvironmentVariables;
using GuiTemplates;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace PropertiesManagerNS.PropertyItems
{
    /// <summary>
    /// A CheckBoxDropDownList with one checkable entry per object of an ObjectMultiSelectProperty;
    /// the ticked objects are the property's value.
    /// </summary>
    public class MultiSelectObjectCheckboxItem : AbstractPropertyItem
    {
        public MultiSelectObjectCheckboxItem(ref ObjectMultiSelectProperty value, PropertiesCollection owner, SoftwareVersionType softwareVersion, bool editable, string sortingKey)
            : base(value, softwareVersion, editable)
        {
        }

        /// <summary>
        /// Each object that can be chosen, with whether it is chosen.
        /// </summary>
        public List<Tuple<object, bool>> getSelectionChoiceSet()
        {
            object[] chosen = ((ObjectMultiSelectProperty)property).Value;
            return ((ObjectMultiSelectProperty)property).getChoices()
                .Select(o => Tuple.Create(o, chosen.Contains(o))).ToList();
        }

        /// <summary>
        /// The chosen objects as text.
        /// </summary>
        public override string ToString()
        {
            return string.Join(", ", getSelectionChoiceSet().Where(c => c.Item2).Select(c => c.Item1));
        }

        protected override Control createEditor()
        {
            var list = new CheckBoxDropDownList { Width = 140 };
            var entries = new List<KeyValuePair<CheckableListItem, object>>();
            foreach (Tuple<object, bool> choice in getSelectionChoiceSet())
            {
                var entry = new CheckableListItem { Name = choice.Item1.ToString() };
                list.Items.Add(new CustomListDataItem(entry.Name, entry, choice.Item2));
                entries.Add(new KeyValuePair<CheckableListItem, object>(entry, choice.Item1));
                entry.PropertyChanged += (s, e) => ((ObjectMultiSelectProperty)property).Value =
                    entries.Where(x => x.Key.Available).Select(x => x.Value).ToArray();
            }
            return list;
        }
    }
}
