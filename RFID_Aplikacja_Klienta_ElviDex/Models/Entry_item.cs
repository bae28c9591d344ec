/*
 * A gate's number, name, description and selection flag. Each setter raises PropertyChanged with
 * its property's name, so bound views refresh after any assignment.
 */
using System.ComponentModel;

namespace RFID_Aplikacja_Klienta_ElviDex.Models
{
    /// <summary>
    /// A gate ("wjazd") of a site.
    /// </summary>
    public class Entry_item : INotifyPropertyChanged
    {
        private ushort _number;

        public ushort Number
        {
            get { return _number; }
            // The setter notifies even when the value is unchanged. Bindings then refresh without
            // checking whether anything actually changed.
            set { _number = value; OnPropertyChanged("Number"); }
        }

        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        private string _description;

        public string Description
        {
            get { return _description; }
            set { _description = value; OnPropertyChanged("Description"); }
        }

        private bool _was_selected;

        public bool Was_selected
        {
            get { return _was_selected; }
            set { _was_selected = value; OnPropertyChanged("Was_selected"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The strings passed here must match the property names exactly; a misspelt name leaves
        /// bound views showing stale values.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
