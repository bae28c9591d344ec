/*
 * Holds the main window's selection and input state as public properties: combo-box and data-grid
 * indexes, the selected grid rows, the active tab, a date range, a card expiry date and a lock
 * flag. Each property has the same shape: the getter returns its private backing field, and the
 * setter writes that field and then calls OnPropertyChanged with the property's own name, which
 * raises the INotifyPropertyChanged event for any listener. The backing fields are members of
 * MainViewModel, so other MainViewModel code that assigns a field directly rather than the
 * property raises no notification.
 */
using RFID_Aplikacja_Klienta_ElviDex.Models;
using RFID_Aplikacja_Klienta_ElviDex.Views;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace RFID_Aplikacja_Klienta_ElviDex.ViewModels
{
    public partial class MainViewModel : INotifyPropertyChanged
    {
        public int ComboBox_power_ant_SelectedIndex
        {
            get => _comboBox_power_ant_SelectedIndex;
            // The notification is raised on every assignment, even when the new value equals the
            // stored one, so listeners are told each time.
            set { _comboBox_power_ant_SelectedIndex = value; OnPropertyChanged(nameof(ComboBox_power_ant_SelectedIndex)); }
        }

        public int ComboBox_Hour_SelectedIndex
        {
            get => _comboBox_Hour_SelectedIndex;
            // The setter does no range check: any int, including negative values or one past the
            // list's end, is stored and announced unchanged.
            set { _comboBox_Hour_SelectedIndex = value; OnPropertyChanged(nameof(ComboBox_Hour_SelectedIndex)); }
        }

        public int ComboBox_Minute_SelectedIndex
        {
            get => _comboBox_Minute_SelectedIndex;
            set { _comboBox_Minute_SelectedIndex = value; OnPropertyChanged(nameof(ComboBox_Minute_SelectedIndex)); }
        }
        /// <summary>
        /// Assigning null is accepted and stored; code reading this property should expect null
        /// when nothing is selected.
        /// </summary>
        public RFID_Aplikacja_Klienta_ElviDex.Models.Object_item DataGrid_Objects_SelectedItem
        {
            get => _dataGrid_Objects_SelectedItem;
            set { _dataGrid_Objects_SelectedItem = value; OnPropertyChanged(nameof(DataGrid_Objects_SelectedItem)); }
        }

        public RFID_Aplikacja_Klienta_ElviDex.Models.Entry_item DataGrid_Entries_SelectedItem
        {
            get => _dataGrid_Entries_SelectedItem;
            set { _dataGrid_Entries_SelectedItem = value; OnPropertyChanged(nameof(DataGrid_Entries_SelectedItem)); }
        }

        public Selected_object_entry_item DataGrid_objects_in_card_SelectedItem
        {
            get => _dataGrid_objects_in_card_SelectedItem;
            set { _dataGrid_objects_in_card_SelectedItem = value; OnPropertyChanged(nameof(DataGrid_objects_in_card_SelectedItem)); }
        }

        public int DataGrid_Objects_SelectedIndex
        {
            get => _dataGrid_Objects_SelectedIndex;
            set { _dataGrid_Objects_SelectedIndex = value; OnPropertyChanged(nameof(DataGrid_Objects_SelectedIndex)); }
        }

        public int DataGrid_Entries_SelectedIndex
        {
            get => _dataGrid_Entries_SelectedIndex;
            set { _dataGrid_Entries_SelectedIndex = value; OnPropertyChanged(nameof(DataGrid_Entries_SelectedIndex)); }
        }

        public int DataGrid_cards_SelectedIndex
        {
            get => _dataGrid_cards_SelectedIndex;
            set { _dataGrid_cards_SelectedIndex = value; OnPropertyChanged(nameof(DataGrid_cards_SelectedIndex)); }
        }
        /// <summary>
        /// Stores a reference to the TabItem control itself, not a copy, alongside the separate
        /// index in TabControl_SelectedIndex; the two are set independently and are not kept in
        /// step here.
        /// </summary>
        public System.Windows.Controls.TabItem TabControl_SelectedItem
        {
            get => _tabControl_SelectedItem;
            set { _tabControl_SelectedItem = value; OnPropertyChanged(nameof(TabControl_SelectedItem)); }
        }
        public int TabControl_SelectedIndex
        {
            get => _tabControl_SelectedIndex;
            set { _tabControl_SelectedIndex = value; OnPropertyChanged(nameof(TabControl_SelectedIndex)); }
        }
        public DateTime Date_from_SelectedDate
        {
            get => _date_from_SelectedDate;
            set { _date_from_SelectedDate = value; OnPropertyChanged(nameof(Date_from_SelectedDate)); }
        }
        /// <summary>
        /// The setter does not compare this value with Date_from_SelectedDate, so a range whose end
        /// precedes its start is stored as given.
        /// </summary>
        public DateTime Date_to_SelectedDate
        {
            get => _date_to_SelectedDate;
            set { _date_to_SelectedDate = value; OnPropertyChanged(nameof(Date_to_SelectedDate)); }
        }
        public DateTime Card_expiry_date
        {
            get => _card_expiry_date;
            set { _card_expiry_date = value; OnPropertyChanged(nameof(Card_expiry_date)); }
        }

        public bool Pin_change_lock
        {
            // Plain flag: setting it only stores the value and notifies.
            get => _pin_change_lock;
            set { _pin_change_lock = value; OnPropertyChanged(nameof(Pin_change_lock)); }
        }
    }
}
