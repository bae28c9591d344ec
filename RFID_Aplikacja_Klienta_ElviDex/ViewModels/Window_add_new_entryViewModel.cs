/*
 * Backs the dialog for adding an entry: it holds the entry name, the description and a number
 * chosen from a list of available values, and applies theme styles from the application resources.
 * Field initializers load the default styles, and the constructor then swaps most of them for
 * light variants when the owning window reports IsWhite. AddNewEntryCommand copies the typed
 * values into the public Accepted_ fields and sets Add_new_entry_falg when the selection is valid,
 * leaving the window open. CloseThisWindowCommand closes the window through the window interface.
 */
using RFID_Aplikacja_Klienta_ElviDex.Commands;
using RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace RFID_Aplikacja_Klienta_ElviDex.ViewModels
{
    public class Window_add_new_entryViewModel : INotifyPropertyChanged
    {
        #region Zmienne (private)
        //////////////////////////////////////////////////////////////////////////////////////////////////
        // private                                                                                     ///
        //////////////////////////////////////////////////////////////////////////////////////////////////
        private IWindowC _window;
        /// <summary>
        /// The Accepted_ fields hold the values taken by AddNewEntry. Name and description are
        /// copied on every call, even a failed one; the number changes only on a valid selection.
        /// </summary>
        public string Accepted_EntryName;
        public byte Accepted_Number;
        public string Accepted_EntryDescription;
        string _entryName = "";
        string _labelStatus = "";
        string _entryDescription = "";
        byte _comboBoxSelection = 0;
        /// <summary>
        /// These initializers run before the constructor body, so the defaults here are what
        /// remains when the window is not IsWhite. StatusLabelsStyle is never swapped by the theme
        /// branch.
        /// </summary>
        BitmapImage _logo = (BitmapImage)Application.Current.Resources["LogoTopper"];
        Style _buttonsStyle = (Style)Application.Current.Resources["MenuButtonStyle"];
        Style _rs_buttonsStyle = (Style)Application.Current.Resources["rs_MenuButtonStyle"];
        Style _labelsStyle_2 = (Style)Application.Current.Resources["LabelStyle_2"];
        Style _gridsStyle = (Style)Application.Current.Resources["GridStyle"];
        Style _gridsStyle_2 = (Style)Application.Current.Resources["GridStyle_2"];
        Style _bordersStyle = (Style)Application.Current.Resources["BorderStyle_Light_3"];
        Style _textBoxesStyle = (Style)Application.Current.Resources["TextBoxStyle"];
        Style _comboBoxesStyle = (Style)Application.Current.Resources["rs_ComboBoxStyle"];
        Style _statusLabelsStyle = (Style)Application.Current.Resources["LabelStyle_Red"];
        private ObservableCollection<int> _entries;
        #endregion Zmienne (private)
        #region Zmienne (public)
        //////////////////////////////////////////////////////////////////////////////////////////////////
        // public                                                                                      ///
        //////////////////////////////////////////////////////////////////////////////////////////////////
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Set true by a valid AddNewEntry and never reset in this class.
        /// </summary>
        public bool Add_new_entry_falg = false;
        public BitmapImage Logo { get => _logo; set { _logo = value; OnPropertyChanged("Logo"); } }
        public Style ButtonsStyle { get => _buttonsStyle; set { _buttonsStyle = value; OnPropertyChanged("ButtonsStyle"); } }
        public Style RS_ButtonsStyle { get => _rs_buttonsStyle; set { _rs_buttonsStyle = value; OnPropertyChanged("RS_ButtonsStyle"); } }
        public Style LabelsStyle_2 { get => _labelsStyle_2; set { _labelsStyle_2 = value; OnPropertyChanged("LabelsStyle_2"); } }
        public Style GridsStyle { get => _gridsStyle; set { _gridsStyle = value; OnPropertyChanged("GridsStyle"); } }
        public Style GridsStyle_2 { get => _gridsStyle_2; set { _gridsStyle_2 = value; OnPropertyChanged("GridsStyle_2"); } }
        public Style BordersStyle { get => _bordersStyle; set { _bordersStyle = value; OnPropertyChanged("BordersStyle"); } }
        public Style TextBoxesStyle { get => _textBoxesStyle; set { _textBoxesStyle = value; OnPropertyChanged("TextBoxesStyle"); } }
        public Style ComboBoxesStyle { get => _comboBoxesStyle; set { _comboBoxesStyle = value; OnPropertyChanged("ComboBoxesStyle"); } }
        public Style StatusLabelsStyle { get => _statusLabelsStyle; set { _statusLabelsStyle = value; OnPropertyChanged("StatusLabelsStyle"); } }
        public ICommand CloseThisWindowCommand { get; set; }
        public ICommand EnterKeyCommand { get; set; }
        public ICommand AddNewEntryCommand { get; set; }
        public string EntryName { get { return _entryName; } set { _entryName = value; OnPropertyChanged("EntryName"); } }
        public string EntryDescription { get { return _entryDescription; } set { _entryDescription = value; OnPropertyChanged("EntryDescription"); } }
        public string LabelStatus { get { return _labelStatus; } set { _labelStatus = value; OnPropertyChanged("LabelStatus"); } }
        /// <summary>
        /// An index into Entries, not the entry number itself; because it is a byte it cannot be
        /// negative.
        /// </summary>
        public byte ComboBoxSelection { get { return _comboBoxSelection; } set { _comboBoxSelection = value; OnPropertyChanged("ComboBoxSelection"); } }
        /// <summary>
        /// The constructor stores the caller's collection instance, so this view model and the
        /// caller share the same collection.
        /// </summary>
        public ObservableCollection<int> Entries { get { return _entries; } set { _entries = value; OnPropertyChanged("Entries"); } }
        #endregion Zmienne (public)

        #region Constructor
        //////////////////////////////////////////////////////////////////////////////////////////////////
        // Constructor                                                                                 ///
        //////////////////////////////////////////////////////////////////////////////////////////////////
        public Window_add_new_entryViewModel(IWindowC Window, ObservableCollection<int> availible_entries)
        {
            // The IsWhite read below dereferences the window, so it has to be non-null when this
            // constructor runs.
            _window = Window;
            Entries = availible_entries;

            CloseThisWindowCommand = new RelayCommand(CloseThisWindow, CanCloseThisWindow);
            AddNewEntryCommand = new RelayCommand(AddNewEntry, CanAddNewEntry);
            // EnterKeyCommand is typed, so its parameter arrives as KeyEventArgs instead of
            // object.
            EnterKeyCommand = new RelayTypeCommand<KeyEventArgs>(EnterKey, CanEnterKey);

            // The light theme replaces nine of the defaults. Each assignment goes through a
            // property setter and raises PropertyChanged, unlike the field initializers.
            if (_window.IsWhite)
            {
                Logo = (BitmapImage)Application.Current.Resources["LogoTransparent"];
                ButtonsStyle = (Style)Application.Current.Resources["MenuButtonStyle_Light"];
                RS_ButtonsStyle = (Style)Application.Current.Resources["rs_MenuButtonStyleLight"];
                LabelsStyle_2 = (Style)Application.Current.Resources["LabelStyle_Light"];
                GridsStyle = (Style)Application.Current.Resources["GridStyle_Light"];
                GridsStyle_2 = (Style)Application.Current.Resources["GridStyle_Light_2"];
                BordersStyle = (Style)Application.Current.Resources["BorderStyle_Light"];
                ComboBoxesStyle = (Style)Application.Current.Resources["rs_ComboBoxStyle_Light"];
                TextBoxesStyle = (Style)Application.Current.Resources["TextBoxStyle_Light"];
            }
        }
        #endregion Constructor

        #region Task_to_do
        private void CloseThisWindow(object obj)
        {
            _window.CloseWindow();
        }

        private bool CanCloseThisWindow(object obj)
        {
            // The command is enabled only while a window reference is held.
            return _window != null;
        }

        private void EnterKey(KeyEventArgs obj)
        {
            // The Return case does nothing, and Handled is set for every key passed in. Any key
            // routed through this command is marked handled for the rest of the WPF event route.
            switch (obj.Key)
            {
                case Key.Return:

                    break;
            }
            obj.Handled = true;
        }

        private bool CanEnterKey(KeyEventArgs obj)
        {
            return _window != null;
        }

        /// <summary>
        /// Does not close the dialog; the window stays open after a successful add.
        /// </summary>
        private void AddNewEntry(object obj)
        {
            Accepted_EntryName = EntryName;
            Accepted_EntryDescription = EntryDescription;

            // An index past the end of Entries, or an empty list, has no number to take and gives
            // the status message.
            if (ComboBoxSelection < Entries.Count)
            {
                // A value above 255 wraps in an unchecked byte cast, so 300 becomes 44.
                Accepted_Number = (byte)Entries[ComboBoxSelection];
                Add_new_entry_falg = true;
                // A success clears any earlier failure message.
                LabelStatus = "";
            }
            else
            {
                // The red style is reapplied before the message, so the failure text uses it even
                // if StatusLabelsStyle was changed.
                StatusLabelsStyle = (Style)Application.Current.Resources["LabelStyle_Red"];
                LabelStatus = "Brak danych wjazdu";
            }
        }

        private bool CanAddNewEntry(object obj)
        {
            return _window != null;
        }
        protected void OnPropertyChanged(string propertyName)
        {
            // Raises PropertyChanged for the given name; with no subscribers nothing happens.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion Task_to_do
    }
}
