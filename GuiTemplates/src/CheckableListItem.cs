/*
 * Holds a name and an availability flag for one list entry. It raises PropertyChanged only when
 * either value actually changes, so a bound list can refresh just that entry.
 */
using System.ComponentModel;


namespace GuiTemplates
{
    public class CheckableListItem : INotifyPropertyChanged
    {

        #region Private Attributes

        private string name;
        private bool available;

        #endregion

        #region Public Properties

        public string Name
        {
            get { return name; }
            set
            {
                // Assigning the current value returns early and raises no event. Strings are
                // compared by value here, not by reference.
                if (name == value) return;
                name = value;
                OnNotifyPropertyChanged("Name");
            }
        }

        public bool Available
        {
            get { return available; }
            set
            {
                if (available == value) return;
                available = value;
                OnNotifyPropertyChanged("Available");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Event Methods

        private void OnNotifyPropertyChanged(string property)
        {
        // With no subscribers nothing is raised, so the item can be used before anything binds to
        // it.
        if (PropertyChanged != null)
            PropertyChanged.Invoke(this, new PropertyChangedEventArgs(property));
        }

        #endregion

    }

}
