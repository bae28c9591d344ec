/*
 * Bindable model holding an Object_item plus text for an entry's number, name and description, a
 * display text and two search texts. Each property setter stores its value and then raises
 * PropertyChanged with the property's name, so a bound view refreshes on every assignment, even
 * when the value is unchanged. The constructor starts every string empty and creates a fresh
 * Object_item, so readers never see null right after construction.
 */
using System.ComponentModel;

namespace RFID_Aplikacja_Klienta_ElviDex.Models
{
    public class Selected_object_entry_item : INotifyPropertyChanged
    {
        private Object_item _object_Item;

        public Object_item Object_item
        {
            get { return _object_Item; }
            set
            {
                _object_Item = value;
                // The string passed here must match the property name exactly, or bound views will
                // not refresh after a rename.
                OnPropertyChanged("Object_item");
            }
        }
        private string _entry_number;

        public string Entry_number
        {
            get { return _entry_number; }
            set { _entry_number = value; OnPropertyChanged("Entry_number"); }
        }

        private string _entry_name;

        public string Entry_name
        {
            get { return _entry_name; }
            set { _entry_name = value; OnPropertyChanged("Entry_name"); }
        }

        private string _entry_description;

        public string Entry_description
        {
            get { return _entry_description; }
            set { _entry_description = value; OnPropertyChanged("Entry_description"); }
        }

        private string _description_to_display;
        public string Description_to_display
        {
            get { return _description_to_display; }
            set
            {
                _description_to_display = value;
                OnPropertyChanged("Description_to_display");
            }
        }

        private string _search_by_name;
        public string Search_by_name
        {
            get { return _search_by_name; }
            set
            {
                _search_by_name = value;
                OnPropertyChanged("Search_by_name");
            }

        }

        private string _search_by_number;
        public string Search_by_number
        {
            get { return _search_by_number; }
            set
            {
                _search_by_number = value;
                OnPropertyChanged("Search_by_number");
            }
        }

        public Selected_object_entry_item()
        {
            // Assigning through the setters fires PropertyChanged, but nothing has subscribed yet
            // during construction, so the null check in OnPropertyChanged skips raising.
            Object_item = new Object_item();
            Entry_number = string.Empty;
            Entry_name = string.Empty;
            Entry_description = string.Empty;
            Search_by_name= string.Empty;
            Search_by_number= string.Empty;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, and raising it without this check would
            // throw.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
