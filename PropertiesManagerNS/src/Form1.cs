/*
 * Opens a window that shows one editable properties profile. The constructor builds a
 * DefaultProfile, swaps in the profile read from that profile's own default file when the read
 * yields one, and hands it to a PropertiesProfilePanel that fills the form. FIFO, NONE and FILO
 * are the selection methods offered by the profile's choice setting. DefaultProfile holds that
 * choice next to plain number, text and flag settings, each tagged with a collection name.
 */
using System;
using System.Windows.Forms;
using PropertiesManagerNS.Serialization;
using PropertiesManagerNS.GUIElements;
using PropertiesManagerNS;
using EnvironmentVariables;

namespace PropertiesManagerNS
{
    internal partial class Form1 : Form
    {
        private string[] keys = {
                             "Peak Detection",
                             "RT Recalibration",
                             "Preprocessing",
                             "Scoring",
                             "Validation",
                             "Logging",
                             "Generel",
                             "Analysis",
                             "Pipeline"
                         };

        public Form1()
        {
            this.InitializeComponent();

            // Used when reading the file below yields null.
            AbstractPropertiesProfile prop = new DefaultProfile();


            // The relative path resolves against the working directory. The file must hold a
            // DefaultProfile, or this cast throws.
            DefaultProfile p = (DefaultProfile)ProfileSerializer.deserializeProfile(prop.defaultDestination());
            if (p != null)
            {
                prop = p;
            }
            // The panel gets a one-element array, so only the profile chosen above is shown, and
            // DEBUG is passed as the version.
            PropertiesProfilePanel sp = new PropertiesProfilePanel(new AbstractPropertiesProfile[] { prop }, SoftwareVersionType.DEBUG, true, true, false);
            sp.Dock = DockStyle.Fill;
            this.Controls.Add(sp);
        }
        /// <summary>
        /// FIFO, NONE and FILO differ only in the text ToString returns and in the extra setting
        /// NONE carries. ChoiceProperty.doUpdate matches such choices by their runtime type name,
        /// not by equality.
        /// </summary>
        public class FIFO : SelectionMethod
        {
            public override string ToString()
            {
                return "FIFO";
            }
        }

        public class NONE : SelectionMethod
        {
            /// <summary>
            /// PropertiesCollection.parse picks up IProperty fields like this one when it reflects
            /// over an object, so this pick carries its own setting.
            /// </summary>
            public StringProperty username = new StringProperty("user", "Username");

            public override string ToString()
            {
                return "NONE";
            }
        }

        public class FILO : SelectionMethod
        {
            public override string ToString()
            {
                return "FILO";
            }
        }

        public class DefaultProfile : AbstractPropertiesProfile
        {
            [CollectionProperty("Preprocessing", null, true)]
            private ChoiceProperty selectionMethod;

            [CollectionProperty("Preprocessing", null, true)]
            private IntProperty p1 = new IntProperty(4, "Processors to use:");

            [CollectionProperty("Preprocessing", null, true)]
            private StringProperty username = new StringProperty("", "Username");

            [CollectionProperty("Preprocessing", null, true)]
            private DoubleProperty mzWindow = new DoubleProperty(2.5, "MZ Window");

            [CollectionProperty("Preprocessing", null, true)]
            private DoubleProperty mzWindow2 = new DoubleProperty(1.5, "MZ Window 2");

            [CollectionProperty("Management", null, true)]
            private DoubleProperty buffer = new DoubleProperty(5.1, "Buffer");

            [CollectionProperty("Management", null, true)]
            private BoolProperty multicore = new BoolProperty(true, "Use Multicore");

            /// <summary>
            /// selectionMethod is built here so that the same NONE instance is both the value and
            /// one of the choices. ChoiceProperty.ToString compares by reference, so that instance
            /// is written once.
            /// </summary>
            public DefaultProfile(){
                var none = new NONE();
                var fiLo = new FILO();
                var fiFo = new FIFO();
                var list = new System.Collections.Generic.List<object>();
                list.Add(none);
                list.Add(fiLo);
                list.Add(fiFo);
                // none is passed both as the value and inside the choices array. The
                // ChoiceProperty constructor finds it there, does not put it in front a second
                // time, and keeps the order NONE, FILO, FIFO.
                this.selectionMethod = new ChoiceProperty(none
                                                                               , "Selection Method"
                                                                               , choices: list.ToArray());
            }
            protected override void init()
            {
            }

            /// <summary>
            /// This profile reports RELEASE, while Form1 passes DEBUG to the panel that displays
            /// it.
            /// </summary>
            protected override SoftwareVersionType getSoftwareVersion()
            {
                return SoftwareVersionType.RELEASE;
            }

            /// <summary>
            /// The constructor of Form1 reads the saved profile from this relative name.
            /// </summary>
            public override string defaultDestination()
            {
                return "test.prop";
            }

            public override string getName()
            {
                return "General Properties";
            }

            public override bool allowUserSchemas()
            {
                return true;
            }

            protected override string doGetSchemasDir()
            {
                return "";
            }
        }
    }
}
