using CustomDataStructures;
using EnvironmentVariables;
using System.Collections.Generic;
using System.Reflection;

namespace PropertiesManagerNS
{
    /// <summary>
    /// A set of settings: the fields of the runtime type that carry [CollectionProperty] make up
    /// its PropertiesCollections, one per display name.
    /// </summary>
    public abstract class AbstractPropertiesProfile
    {
        /// <summary>
        /// Built on first request, so that the subclass constructor has set its fields by then.
        /// </summary>
        private List<PropertiesCollection> collections;

        /// <summary>
        /// Runs before the collections are built.
        /// </summary>
        protected abstract void init();

        /// <summary>
        /// The version the collections are made with.
        /// </summary>
        protected abstract SoftwareVersionType getSoftwareVersion();

        /// <summary>
        /// The file the profile is saved to.
        /// </summary>
        public abstract string defaultDestination();

        /// <summary>
        /// The name shown above the profile.
        /// </summary>
        public abstract string getName();

        /// <summary>
        /// Whether the user may save and load named schemas of this profile.
        /// </summary>
        public abstract bool allowUserSchemas();

        /// <summary>
        /// The directory of the user schemas, or null or empty for the working directory.
        /// </summary>
        protected abstract string doGetSchemasDir();

        /// <summary>
        /// The directory of the user schemas; the working directory where doGetSchemasDir() names none.
        /// </summary>
        public string getSchemasDir()
        {
            string dir = doGetSchemasDir();
            return string.IsNullOrEmpty(dir) ? "." : dir;
        }

        /// <summary>
        /// Gets the collections, built on the first request after init().
        /// </summary>
        public List<PropertiesCollection> getCollections()
        {
            if (collections == null)
            {
                init();
                collections = new List<PropertiesCollection>();
                foreach (FieldInfo f in GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                {
                    var attribute = f.GetCustomAttribute<CollectionPropertyAttribute>();
                    if (attribute == null)
                    {
                        continue;
                    }
                    PropertiesCollection c = collections.Find(x => x.getDisplayName() == attribute.displayName);
                    if (c == null)
                    {
                        c = new PropertiesCollection(getSoftwareVersion(), attribute.displayName, attribute.groupingKey, attribute.editable);
                        collections.Add(c);
                    }
                    PropertiesCollection.addValue(f.GetValue(this), c);
                }
            }
            return collections;
        }

        /// <summary>
        /// The debug tree: the profile's name, beneath it each collection with its visible settings.
        /// </summary>
        public override string ToString()
        {
            var tree = new AsciiPrintTree(getName());
            foreach (PropertiesCollection c in getCollections())
            {
                var node = new AsciiPrintTree(c.getDisplayName());
                node.Nodes.AddRange(c.buildVisibleSubNodes());
                tree.Nodes.Add(node);
            }
            return tree.ToString();
        }
    }
}
