using System.ComponentModel;

namespace RFID_Aplikacja_Klienta_ElviDex.Models
{
    /// <summary>
    /// A class representing object and entry data.
    /// </summary>
    public class DisplayStructInControllerTab : INotifyPropertyChanged
    {
        /// <summary>
        /// A field representing a name of the object.
        /// </summary>
        private string _name = "";

        /// <summary>
        /// A field representing a number of an object and a number of an entry for this object in format "Number.Number".
        /// </summary>
        private string _number = "";

        /// <summary>
        /// A field representing the color of the object.
        /// </summary>
        private int _color = 0;

        /// <summary>
        /// An event that informs the user interface about the occurring change, it is derived from INotifyPropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A property representing a name of the object.
        /// Informs the user interface about the occurring changes.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                // The string must match the property name exactly, or bound controls are not
                // refreshed. The event is raised on every set, even when the value is unchanged.
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// A property representing a number of an object and a number of an entry for this object in format "Number.Number".
        /// Informs the user interface about the occurring changes.
        /// </summary>
        public string Number
        {
            get { return _number; }
            set
            {
                _number = value;
                OnPropertyChanged("Number");
            }
        }

        /// <summary>
        /// A property representing a color of an object.
        /// Informs the user interface about the occurring changes.
        /// </summary>
        public int Color
        {
            get { return _color; }
            set
            {
                _color = value;
                OnPropertyChanged("Color");
            }
        }

        /// <summary>
        /// A method which informs the user interface about the occurring changes of the property.
        /// </summary>
        /// <param name="propertyName"> A property name in which there is a change. </param>
        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null and nothing is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
