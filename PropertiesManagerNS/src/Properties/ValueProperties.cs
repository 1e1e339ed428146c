using EnvironmentVariables;

namespace PropertiesManagerNS
{
    /// <summary>
    /// A floating point setting.
    /// </summary>
    public class DoubleProperty : AProperty<double>
    {
        public DoubleProperty(double v, string name, string description = null, SoftwareVersionType version = SoftwareVersionType.ALL, string sortingKey = null)
            : base(v, name, description, version, sortingKey)
        {
        }

        /// <summary>
        /// Reads a line written by ToString; null when it is malformed.
        /// </summary>
        internal static DoubleProperty parse(string line)
        {
            return parseLine(line, (v, p) => new DoubleProperty(v, p[0], p[1], parseVersion(p[2])));
        }
    }

    /// <summary>
    /// An integer setting.
    /// </summary>
    public class IntProperty : AProperty<int>
    {
        public IntProperty(int v, string name, string description = null, SoftwareVersionType version = SoftwareVersionType.ALL, string sortingKey = null)
            : base(v, name, description, version, sortingKey)
        {
        }

        /// <summary>
        /// Reads a line written by ToString; null when it is malformed.
        /// </summary>
        internal static IntProperty parse(string line)
        {
            return parseLine(line, (v, p) => new IntProperty(v, p[0], p[1], parseVersion(p[2])));
        }
    }

    /// <summary>
    /// A yes/no setting.
    /// </summary>
    public class BoolProperty : AProperty<bool>
    {
        public BoolProperty(bool v, string name, string description = null, SoftwareVersionType version = SoftwareVersionType.ALL, string sortingKey = null)
            : base(v, name, description, version, sortingKey)
        {
        }

        /// <summary>
        /// Reads a line written by ToString; null when it is malformed.
        /// </summary>
        internal static BoolProperty parse(string line)
        {
            return parseLine(line, (v, p) => new BoolProperty(v, p[0], p[1], parseVersion(p[2])));
        }
    }
}
