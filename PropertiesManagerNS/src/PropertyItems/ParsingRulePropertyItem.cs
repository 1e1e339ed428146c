using EnvironmentVariables;
using System;
using System.Text.RegularExpressions;

namespace PropertiesManagerNS.PropertyItems
{
    /// <summary>
    /// A text box for a parsing rule; a rule that is not a valid regular expression is marked and
    /// not stored.
    /// </summary>
    public class ParsingRulePropertyItem : StringPropertyItem
    {
        public ParsingRulePropertyItem(ref StringParsingRuleProperty value, SoftwareVersionType softwareVersion, bool editable, string sortingKey)
            : base(value, softwareVersion, editable)
        {
        }

        protected override bool store(string text)
        {
            try
            {
                new Regex(text);
            }
            catch (ArgumentException)
            {
                return false;
            }
            return base.store(text);
        }
    }
}
