/*
 * One event row: its date, first name, surname, digital signature and number. Every setter raises
 * PropertyChanged with the property's own name, so the events tab refreshes the matching cell
 * whenever a field is assigned, including during import.
 */
using System;
using System.ComponentModel;

namespace RFID_Aplikacja_Klienta_ElviDex.Models
{
    /// <summary>
    /// An event of the events tab, as imported from and exported to JSON.
    /// </summary>
    public class Event : INotifyPropertyChanged
    {
        private DateTime _date;

        public DateTime Date
        {
            get { return _date; }
            // The setter notifies even when the new value equals the old one.
            set { _date = value; OnPropertyChanged("Date"); }
        }

        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        private string _surName;

        public string SurName
        {
            get { return _surName; }
            set { _surName = value; OnPropertyChanged("SurName"); }
        }

        private string _digit_Signature;

        public string Digit_Signature
        {
            get { return _digit_Signature; }
            set { _digit_Signature = value; OnPropertyChanged("Digit_Signature"); }
        }

        /// <summary>
        /// The number is an unsigned 32-bit value, so it can never be negative, and values up to
        /// 4,294,967,295 fit.
        /// </summary>
        private uint _number;

        public uint Number
        {
            get { return _number; }
            set { _number = value; OnPropertyChanged("Number"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Nothing is raised when no view is subscribed. Each subscriber receives the name passed
        /// in, which must match the property's name exactly.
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
