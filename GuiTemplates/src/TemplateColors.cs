/*
 * Holds the shared palette as static colors. The templates use it for borders, link color and
 * page-strip background, and other code can use it for selection and validation cues.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GuiTemplates
{
    /// <summary>
    /// The fields are static readonly rather than const because C# cannot declare a Color struct as
    /// a constant.
    /// </summary>
    public class TemplateColors
    {

        #region Public Fields

        public static readonly Color TELVOTRO_RED = Color.FromArgb(190, 10, 40);

        public static readonly Color TELVOTRO_BLUE = Color.FromArgb(43, 152, 212);

        public static readonly Color TELVOTRO_GREEN = Color.FromArgb(82, 116, 30);

        public static readonly Color TELVOTRO_YELLOW = Color.FromArgb(250, 239, 39);

        public static readonly Color TELVOTRO_ORANGE = Color.FromArgb(215, 130, 45);

        public static readonly Color BORDER_LIGHT = Color.FromArgb(214, 229, 245);

        /// <summary>
        /// Also the border of GroupBoxTemplate's panel and title tab.
        /// </summary>
        public static readonly Color BORDER_DARK = Color.FromArgb(59, 90, 130);

        public static readonly Color BACKCOLOR = Color.FromArgb(250, 250, 250);

        public static readonly Color SELECTIONCOLOR = Color.FromArgb(225, 234, 245);

        public static readonly Color UI_ELEMENT_WARNING_YELLOW = Color.FromArgb(255, 245, 105);

        public static readonly Color UI_ELEMENT_MULTISELECT_DIFFERENT_VALUES = Color.FromArgb(210, 210, 210);

        /// <summary>
        /// Unlike the other entries, this one is a named system color rather than explicit RGB
        /// values.
        /// </summary>
        public static readonly Color UI_ELEMENT_INVALID_VALUE = Color.Red;

        #endregion

    }

}
