using System.Collections.Generic;
using System.Text;

namespace CustomDataStructures
{
    /// <summary>
    /// A tree of text lines, drawn with ASCII branches, e.g.
    /// <code>
    /// root
    /// |-- a
    /// |   `-- [x] a1
    /// `-- b
    /// </code>
    /// </summary>
    public class AsciiPrintTree
    {
        private string text;

        /// <summary>
        /// Null when the node shows no selected flag.
        /// </summary>
        private bool? selected;

        /// <summary>
        /// The child nodes, drawn beneath this one.
        /// </summary>
        public List<AsciiPrintTree> Nodes { get; } = new List<AsciiPrintTree>();

        /// <summary>
        /// A node shown without a selected flag.
        /// </summary>
        public AsciiPrintTree(string text)
        {
            this.text = text;
        }

        /// <summary>
        /// A node shown with its selected flag, [x] or [ ].
        /// </summary>
        public AsciiPrintTree(string text, bool selected)
        {
            this.text = text;
            this.selected = selected;
        }

        /// <summary>
        /// The tree drawn with ASCII branches, one line per node.
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder();
            draw(builder, "", "");
            return builder.ToString();
        }

        private void draw(StringBuilder builder, string lead, string childLead)
        {
            builder.Append(lead).Append(selected == null ? "" : selected.Value ? "[x] " : "[ ] ").AppendLine(text);
            for (int i = 0; i < Nodes.Count; i++)
            {
                bool last = i == Nodes.Count - 1;
                Nodes[i].draw(builder, childLead + (last ? "`-- " : "|-- "), childLead + (last ? "    " : "|   "));
            }
        }
    }
}
