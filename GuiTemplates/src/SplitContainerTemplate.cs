/*
 * Sets up a docked Telerik split container whose splitters and panel fill are painted in one solid
 * color. The constructor stores the color and hooks Invalidated. On each invalidation the handler
 * walks the container element's children and recolors every SplitterElement it finds, so splitters
 * that appear after construction are colored the next time the control is invalidated.
 */
using System.Windows.Forms;
using System.Drawing;
using Telerik.WinControls;
using Telerik.WinControls.Data;
using Telerik.WinControls.Layouts;
using Telerik.WinControls.UI;
using Telerik.WinControls.Elements;

namespace GuiTemplates {
    //INHERIT FROM THIS CLASS TO FORMAT ANY SPLITCONTAINER USED

    public class SplitContainerTemplate : RadSplitContainer {
        
        /// <summary>
        /// Has a value once the constructor has run, because a null argument is replaced with
        /// Transparent before it is stored.
        /// </summary>
        private Color? splitterColor                            = null;

        public SplitContainerTemplate(Orientation orient, int splitterwidth = 1, Color? splitterColor = null) : base() 
        {
            this.Dock                                           = DockStyle.Fill;
            this.Orientation                                    = orient;
            this.SplitterWidth                                  = splitterwidth;
            // This assigns the parameter, which hides the field; the field receives the
            // substituted value a few lines later.
            if (!splitterColor.HasValue) splitterColor          = Color.Transparent;
            this.SplitPanelElement.Border.Width                 = 0;
            this.splitterColor                                  = splitterColor;

            this.ControlAdded                                   +=new ControlEventHandler(SplitContainerTemplate_ControlAdded);
            this.Invalidated                                    +=new InvalidateEventHandler(SplitContainerTemplate_Invalidated);
        }

        void SplitContainerTemplate_Invalidated(object sender, InvalidateEventArgs e) {
            if (this.SplitContainerElement.Children != null && this.SplitContainerElement.Children.Count > 0 && this.splitterColor.HasValue) {
                
                for (int c = 0; c < this.SplitContainerElement.Children.Count; c++) {
                    if (this.SplitContainerElement.Children[c] is SplitterElement) {
                        SplitterElement splitter                    = this.SplitContainerElement.Children[c] as SplitterElement;
                        splitter.BackgroundFill.BackColor           = splitterColor.Value;
                        splitter.BackgroundFill.GradientStyle       = GradientStyles.Solid;
                        // The panel fill is set inside the loop, once per splitter found, and is
                        // left untouched when no splitter exists yet.
                        this.SplitPanelElement.Fill.BackColor       = splitterColor.Value;
                        this.SplitPanelElement.Fill.GradientStyle   = GradientStyles.Solid;
                    }
                }
            }
        }

        /// <summary>
        /// This overload uses a 3-pixel splitter, while the main constructor's default width is 1.
        /// </summary>
        public SplitContainerTemplate(Orientation orient) : this(orient, 3, Color.Transparent) { }

        void SplitContainerTemplate_ControlAdded(object sender, ControlEventArgs e) {
        } 
    }
}
