using CustomDataStructures;
using EnvironmentVariables;
using PropertiesManagerNS.GUIElements;
using PropertiesManagerNS.PropertyItems;
using PropertiesManagerNS.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace PropertiesManagerNS
{
    /// <summary>
    /// Stores PropertyItems.
    ///  * every Object in this Collection has access (read and write)
    ///  * 'alike' objects can connect in two ways
    ///    * they share the same object instance
    ///    * or they try to syncronise on changes on value.
    /// </summary>
    public class PropertiesCollection : IEnumerable
    {
        /// <summary>
        /// Version of the software.
        /// </summary>
        private SoftwareVersionType SOFTWAREVERSION = SoftwareVersionType.ALL;

        /// <summary>
        /// Whether Properties in this Collection are editable or not.
        /// </summary>
        private bool editable = true;

        /// <summary>
        /// The name of the Collection.
        /// </summary>
        private string displayName = "";

        /// <summary>
        /// A key which can be used for grouping multiple PropertyCollections.
        /// </summary>
        private string groupingKey = "";

        /// <summary>
        /// The internal Storage.
        /// </summary>
        private List<KeyValuePair<string, AbstractPropertyItem>> properties =
            new List<KeyValuePair<string, AbstractPropertyItem>>();

        /// <summary>
        /// Constructor of PropertiesCollection, used for a hierarchical organization of properties,
        /// together with PropertiesProfile, as well as for parsing purposes.
        /// </summary>
        /// <param name="softwareVersion">
        /// The software version where this property is
        /// tobe displayed with.
        /// </param>
        /// <param name="displayName">The name of this Collection. Used for displaying.</param>
        /// <param name="groupingKey">
        /// The key which is used for grouping
        /// multiple subCollections together.
        /// </param>
        public PropertiesCollection(SoftwareVersionType softwareVersion, string displayName, string groupingKey, bool editable)
        {
            // The version is handed to every item added later, so it cannot be changed for items
            // already in the collection.
            this.SOFTWAREVERSION = softwareVersion;
            this.editable = editable;
            if (String.IsNullOrEmpty(groupingKey))
            {
                // An empty or null grouping key falls back to the display name, so an unkeyed
                // collection groups under its own name.
                groupingKey = displayName;
            }
            this.groupingKey = groupingKey;

            this.displayName = displayName;
        }

        public event ValueChangedEventHandler ValueChanged;

        protected virtual void OnValueChanged(ValueChangedEventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }

        /// <summary>
        /// Gets the name of this collection.
        /// </summary>
        /// <returns>String an identifier for this collection.</returns>
        public string getDisplayName()
        {
            return displayName;
        }

        /// <summary>
        /// Gets the groupingKey of this collection.
        /// </summary>
        /// <returns>String an identifier for this collection.</returns>
        public string getGroupingKey()
        {
            return groupingKey;
        }

        /// <summary>
        /// The number of properties in this collection.
        /// </summary>
        public int Count()
        {
            return this.properties.Count;
        }

        /// <summary>
        /// Add a IProperty with ComplexType String.
        /// </summary>
        internal StringPropertyItem addProperty(ref StringProperty value)
        {
            // clearEventHandler runs before this collection subscribes. Reversed, the new
            // subscription would be among the handlers cleared, and changes would no longer reach
            // ValueChanged.
            value.clearEventHandler();
            value.ValueChangedInternal += new ValueChangedEventHandler(this.value_ValueChanged);
            var item = new StringPropertyItem(ref value, SOFTWAREVERSION, this.editable, value.getSortingKey());
            this.properties.Add(new KeyValuePair<string, AbstractPropertyItem>(value.getName(), item));
            return item;
        }

        /// <summary>
        /// Add a IProperty with ComplexType String.
        /// </summary>
        internal StringAutofillPropertyItem addProperty(ref StringAutoFillProperty value)
        {
            value.clearEventHandler();
            value.ValueChangedInternal += new ValueChangedEventHandler(this.value_ValueChanged);
            var item = new StringAutofillPropertyItem(ref value, SOFTWAREVERSION, this.editable, value.getSortingKey());
            this.properties.Add(new KeyValuePair<string, AbstractPropertyItem>(value.getName(), item));
            return item;
        }

        /// <summary>
        /// Add a IProperty with ComplexType Folder.
        /// </summary>
        internal DirectoryPropertyItem addProperty(ref DirectoryProperty value)
        {
            value.clearEventHandler();
            value.ValueChangedInternal += new ValueChangedEventHandler(this.value_ValueChanged);
            var item = new DirectoryPropertyItem(ref value, SOFTWAREVERSION, this.editable, value.getSortingKey());
            this.properties.Add(new KeyValuePair<string, AbstractPropertyItem>(value.getName(), item));
            return item;
        }

        /// <summary>
        /// Add a IProperty with ComplexType Double.
        /// </summary>
        internal DoublePropertyItem addProperty(ref DoubleProperty value)
        {
            value.clearEventHandler();
            value.ValueChangedInternal += new ValueChangedEventHandler(this.value_ValueChanged);
            var item = new DoublePropertyItem(ref value, SOFTWAREVERSION, this.editable, value.getSortingKey());
            this.properties.Add(new KeyValuePair<string, AbstractPropertyItem>(value.getName(), item));
            return item;
        }

        /// <summary>
        /// Add a IProperty with ComplexType Int.
        /// </summary>
        internal IntPropertyItem addProperty(ref IntProperty value)
        {
            value.clearEventHandler();
            value.ValueChangedInternal += new ValueChangedEventHandler(this.value_ValueChanged);
            var item = new IntPropertyItem(ref value, SOFTWAREVERSION, this.editable, value.getSortingKey());
            this.properties.Add(new KeyValuePair<string, AbstractPropertyItem>(value.getName(), item));
            return item;
        }

        /// <summary>
        /// Add a IProperty with ComplexType Boolean.
        /// </summary>
        internal BooleanPropertyItem addProperty(ref BoolProperty value)
        {
            value.clearEventHandler();
            value.ValueChangedInternal += new ValueChangedEventHandler(this.value_ValueChanged);
            var item = new BooleanPropertyItem(ref value, this, SOFTWAREVERSION, this.editable, value.getSortingKey());
            this.properties.Add(new KeyValuePair<string, AbstractPropertyItem>(value.getName(), item));
            return item;
        }

        public bool isEmpty(SoftwareVersionType version)
        {
            // Counts only items visible for the given version. A collection with no items, or only
            // hidden ones, is empty.
            int c = 0;
            foreach (KeyValuePair<string, AbstractPropertyItem> p in this.properties)
            {
                c += p.Value.visible(version) ? 1 : 0;
            }
            return c == 0;
        }

        /// <summary>
        /// Add a IProperty with ComplexType IProperty.
        /// </summary>
        internal MultipleChoiceItem addProperty(ref ChoiceProperty value, bool showSubCollection)
        {
            value.clearEventHandler();
            value.ValueChangedInternal += new ValueChangedEventHandler(this.value_ValueChanged);
            var item = new MultipleChoiceItem(ref value, this, SOFTWAREVERSION, this.editable
                                              , showSubCollection, value.getSortingKey());
            this.properties.Add(new KeyValuePair<string, AbstractPropertyItem>(value.getName(), item));
            return item;
        }

        /// <summary>
        /// addProperty for selecting more than one item from a list.
        /// </summary>
        /// <param name="value">The selectable values.</param>
        /// <returns>The property created, can be used for further initialization.</returns>
        internal MultiSelectObjectCheckboxItem addProperty(ref ObjectMultiSelectProperty value)
        {
            value.clearEventHandler();
            value.ValueChangedInternal += new ValueChangedEventHandler(this.value_ValueChanged);
            var item = new MultiSelectObjectCheckboxItem(ref value, this, SOFTWAREVERSION, this.editable, value.getSortingKey());
            this.properties.Add(new KeyValuePair<string, AbstractPropertyItem>(value.getName(), item));
            return item;
        }

        /// <summary>
        /// Add a IProperty with ComplexType ParsingRule.
        /// </summary>
        internal ParsingRulePropertyItem addProperty(ref StringParsingRuleProperty value)
        {
            value.clearEventHandler();
            value.ValueChangedInternal += new ValueChangedEventHandler(this.value_ValueChanged);
            var item = new ParsingRulePropertyItem(ref value, SOFTWAREVERSION, this.editable, value.getSortingKey());
            this.properties.Add(new KeyValuePair<string, AbstractPropertyItem>(value.getName(), item));
            return item;
        }

        /// <summary>
        /// Add a IProperty with a choice of strings.
        /// </summary>
        internal MultipleChoiceItem addProperty(ref StringChoiceProperty value)
        {
            value.clearEventHandler();
            value.ValueChangedInternal += new ValueChangedEventHandler(this.value_ValueChanged);
            var item = new MultipleChoiceItem(ref value, this, SOFTWAREVERSION, this.editable, value.getSortingKey());
            this.properties.Add(new KeyValuePair<string, AbstractPropertyItem>(value.getName(), item));
            return item;
        }

        internal MultipleChoiceItem addProperty(ref EnumProperty value)
        {
            value.clearEventHandler();
            value.ValueChangedInternal += new ValueChangedEventHandler(this.value_ValueChanged);
            var item = new MultipleChoiceItem(ref value, this, SOFTWAREVERSION, this.editable, value.getSortingKey());
            this.properties.Add(new KeyValuePair<string, AbstractPropertyItem>(value.getName(), item));
            return item;
        }

        /// <summary>
        /// Adding an object to the internal Collection.
        /// </summary>
        /// <param name="o">The Object to be added.</param>
        internal void addObject(ObjectProperty o, bool showSubCollection)
        {
            o.clearEventHandler();
            o.ValueChangedInternal += new ValueChangedEventHandler(this.value_ValueChanged);
            LabelItem item = new LabelItem(o, this, SOFTWAREVERSION, this.editable, showSubCollection, o.getSortingKey());

            //Add Property
            this.properties.Add(new KeyValuePair<string, AbstractPropertyItem>
                                    (o.getName(), item));
        }

        /// <summary>
        /// Parses the content of this object into a string.
        /// the Format is:
        /// key:\t{type}(value)¦Name¦Description/r/n\t{type}(value)¦Name¦Description/r/n
        /// penultimate line:    key:\t{type}(value)¦Name¦Description/r/n
        /// last line:    key:\t{type}(value)¦Name¦Description/r/n
        /// </summary>
        /// <returns>Returns the Object as string as described above.</returns>
        public string makeCollectionString()
        {
            var builder = new StringBuilder();
            foreach (KeyValuePair<string, AbstractPropertyItem> elem in this.properties)
            {
                var item = elem.Value;
                // Each item gives a "name: text" line, followed by the lines of its sub
                // collection. Hidden items give empty text and leave no line.
                builder.Append(makePropertyItemString(elem.Key, item, 0));
            }
            return builder.ToString();
        }

        /// <summary>
        /// Builds a list of SubNodes, for debug output.
        /// </summary>
        internal List<AsciiPrintTree> buildVisibleSubNodes()
        {
            var result = new List<AsciiPrintTree>();
            foreach (KeyValuePair<string, AbstractPropertyItem> elem in this.properties)
            {
                var item = elem.Value;
                AsciiPrintTree node = buildPropertyItemSubNodes(elem.Key, item);
                if (node != null)
                {
                    result.Add(node);
                }
            }
            return result;
        }

        private AsciiPrintTree buildPropertyItemSubNodes(string name, AbstractPropertyItem item)
        {
            bool show = false;
            bool showAktProp = false;

            if (item.visible(SOFTWAREVERSION) || item is MultipleChoiceItem)
            {
                // Net rule: shown only when visible, and for a choice item only when it has more
                // than one choice. A visible choice with a single option is not shown on its own.
                showAktProp = (item.visible(SOFTWAREVERSION) || !(item is MultipleChoiceItem))
                              && (!(item is MultipleChoiceItem)
                                  || ((MultipleChoiceItem)item).countCoices() > 1);
            }
            AsciiPrintTree node;
            //Item
            if (item is MultiSelectObjectCheckboxItem)
            {
                node = new AsciiPrintTree(name);
                foreach (Tuple<object, bool> choice in ((MultiSelectObjectCheckboxItem)item).getSelectionChoiceSet())
                {
                    // A multi-select item gets one child per choice, each with its selected flag.
                    node.Nodes.Add(new AsciiPrintTree(choice.Item1.ToString(), choice.Item2));
                }
            }
            else
            {
                node = new AsciiPrintTree(name + ":\t" + item.ToString());
            }
            PropertiesCollection collectionToUse = null;
            if (item is ISubCollectionAble)
            {
                collectionToUse = ((ISubCollectionAble)item).getChoice();
            }

            // With a sub collection the item's own visibility is ignored. It appears only if at
            // least one sub item appears. A single-option choice with a visible sub setting is
            // still listed together with that setting.
            if (collectionToUse != null)
            {
                foreach (KeyValuePair<string, AbstractPropertyItem> elem in collectionToUse)
                {
                    AsciiPrintTree sub = buildPropertyItemSubNodes(elem.Key, elem.Value);
                    if (sub != null)
                    {
                        node.Nodes.Add(sub);
                        show = true;
                    }
                }
            }
            else
            {
                show = showAktProp;
            }

            if (show)
            {
                return node;
            }

            return null;
        }

        private string makePropertyItemString(string name, AbstractPropertyItem item, int level)
        {
            bool show = false;
            bool showAktProp = false;
            var result = new StringBuilder();

            if (item.visible(SOFTWAREVERSION) || item is MultipleChoiceItem)
            {
                // Same rule as for the debug tree: visible, and for a choice item more than one
                // choice.
                showAktProp = (item.visible(SOFTWAREVERSION) || !(item is MultipleChoiceItem))
                              && (!(item is MultipleChoiceItem)
                                  || ((MultipleChoiceItem)item).countCoices() > 1);
            }
            string itemString = name + ": " + item.ToString();
            result.Append(itemString);

            result.Append(Environment.NewLine);

            PropertiesCollection collectionToUse = null;
            if (item is ISubCollectionAble)
            {
                collectionToUse = ((ISubCollectionAble)item).getChoice();
            }

            // As above, an item with a sub collection is written only when some sub item produced
            // text, whatever its own visibility.
            if (collectionToUse != null)
            {
                string subString = "";
                foreach (KeyValuePair<string, AbstractPropertyItem> elem in collectionToUse)
                {
                    AbstractPropertyItem subItem = elem.Value;
                    subString += makePropertyItemString(elem.Key, subItem, level + 1);
                }
                if (!String.IsNullOrEmpty(subString))
                {
                    show = true;
                    result.Append(subString);
                }
            }
            else
            {
                show = showAktProp;
            }

            if (show)
            {
                return result.ToString();
            }
            return "";
        }

        /// <summary>
        /// Input all public properties of an Object into a Collection.
        /// </summary>
        /// <param name="o">The Object to parse</param>
        /// <param name="c">The Collection to add the properties to</param>
        public static void parse(object o, PropertiesCollection c)
        {
            // This reads public and non-public instance fields of the runtime type, but private
            // fields declared in a base class are not returned. GetFields guarantees no order, so
            // the order of the added properties is not fixed either.
            foreach (FieldInfo info in o.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                try
                {
                    object val = info.GetValue(o);
                    addValue(val, c);
                }
                catch (Exception) { /*Dann war es kein IProperty und wird ignoriert.*/ }
            }
        }

        /// <summary>
        /// Adds val to the Collection when it is an IProperty of a kind listed here.
        /// </summary>
        internal static void addValue(object val, PropertiesCollection c)
        {
            // A null field fails this test and is skipped. For example, a ChoiceProperty
            // field not yet assigned when this runs is skipped.
            if (val is IProperty)
            {
                // The first matching branch wins. Where one of these types derives from
                // another, the derived type must be tested first. IProperty types not
                // listed here are skipped without notice.
                if (val is DirectoryProperty)
                {
                    var prop = (DirectoryProperty)val;
                    c.addProperty(ref prop);
                }
                else if (val is StringParsingRuleProperty)
                {
                    var prop = (StringParsingRuleProperty)val;
                    c.addProperty(ref prop);
                }
                else if (val is StringAutoFillProperty)
                {
                    var prop = (StringAutoFillProperty)val;
                    c.addProperty(ref prop);
                }
                else if (val is StringProperty)
                {
                    var prop = (StringProperty)val;
                    c.addProperty(ref prop);
                }
                else if (val is DoubleProperty)
                {
                    var prop = (DoubleProperty)val;
                    c.addProperty(ref prop);
                }
                else if (val is IntProperty)
                {
                    var prop = (IntProperty)val;
                    c.addProperty(ref prop);
                }
                else if (val is BoolProperty)
                {
                    var prop = (BoolProperty)val;
                    c.addProperty(ref prop);
                }
                else if (val is ObjectProperty)
                {
                    var prop = (ObjectProperty)val;
                    // Objects and choice properties are always added with their sub
                    // collection shown.
                    c.addObject(prop, true);
                }
                else if (val is ObjectMultiSelectProperty)
                {
                    var prop = (ObjectMultiSelectProperty)val;
                    c.addProperty(ref prop);
                }
                else if (val is ChoiceProperty)
                {
                    var prop = (ChoiceProperty)val;
                    c.addProperty(ref prop, true);
                }
                else if (val is EnumProperty)
                {
                    var prop = (EnumProperty)val;
                    c.addProperty(ref prop);
                }
                else if (val is StringChoiceProperty)
                {
                    var prop = (StringChoiceProperty)val;
                    c.addProperty(ref prop);
                }
            }
        }

        #region iterator

        /// <summary>
        /// Iterates through the base list. all collection items will be returned too, but not sub collections.
        /// (like with properties collection - > properties collection item
        ///  * collection   * collection.
        ///
        /// are the same as
        /// * collection   * collection item.
        /// only inside the collection item sub collection items will differ.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            // Yields KeyValuePair<string, AbstractPropertyItem>, not the bare item; the loops over
            // sub collections above depend on that. Only this level is enumerated.
            foreach (KeyValuePair<string, AbstractPropertyItem> item in this.properties)
            {
                yield return item;
            }
        }

        #endregion iterator

        #region Methods originally from HANDLER

        private void value_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            // A property change is passed on unchanged as this collection's own ValueChanged.
            OnValueChanged(e);
        }

        public void subCollectionChanged(object sender, ValueChangedEventArgs e)
        {
            // Lets a sub collection's changes surface through this collection with the same event
            // arguments.
            OnValueChanged(e);
        }
        #endregion Methods originally from HANDLER

        #region IDisposable Member

        public void dispose()
        {

        }
        #endregion
    }
}
