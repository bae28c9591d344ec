using System.ComponentModel;

namespace RFID_Aplikacja_Klienta_ElviDex.Models
{
    /// <summary>
    /// A site ("obiekt"): its number, name and 16-byte key as 32 hex chars, the first two bytes holding
    /// the number, low byte first. ColorSubtitle: 2 own key in the light theme, 1 own key in the dark, 0 foreign.
    /// </summary>
    public class Object_item : INotifyPropertyChanged
    {
        private ushort _number;

        public ushort Number
        {
            get { return _number; }
            set { _number = value; OnPropertyChanged("Number"); }
        }

        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        private string _objectKey = "Key";

        /// <summary>
        /// "Key" until a key is set: a site read from a card but not known, which the card form
        /// keeps out of a write.
        /// </summary>
        public string ObjectKey
        {
            get { return _objectKey; }
            set { _objectKey = value; OnPropertyChanged("ObjectKey"); }
        }

        private int _colorSubtitle;

        public int ColorSubtitle
        {
            get { return _colorSubtitle; }
            set { _colorSubtitle = value; OnPropertyChanged("ColorSubtitle"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
