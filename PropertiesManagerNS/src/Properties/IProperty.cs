using EnvironmentVariables;
using System;

namespace PropertiesManagerNS
{
    /// <summary>
    /// Handles a change of a property's value.
    /// </summary>
    public delegate void ValueChangedEventHandler(object sender, ValueChangedEventArgs e);

    /// <summary>
    /// Tells which property changed and its new value.
    /// </summary>
    public class ValueChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The property that changed.
        /// </summary>
        public IProperty Property { get; }

        /// <summary>
        /// Its new value.
        /// </summary>
        public object NewValue { get; }

        public ValueChangedEventArgs(IProperty property, object newValue)
        {
            Property = property;
            NewValue = newValue;
        }
    }

    /// <summary>
    /// A named setting, as PropertiesCollection shows it and the ProfileSerializer stores it.
    /// </summary>
    public interface IProperty
    {
        /// <summary>
        /// Gets the name, shown beside the editor.
        /// </summary>
        string getName();

        /// <summary>
        /// Gets the lowest software version in which the property is shown.
        /// </summary>
        SoftwareVersionType getVersion();

        /// <summary>
        /// Gets the value, boxed.
        /// </summary>
        object getValue();

        /// <summary>
        /// Takes in another property of the same kind, e.g. the code's current one when this one was read from a file.
        /// </summary>
        void update(IProperty newProp);
    }
}
