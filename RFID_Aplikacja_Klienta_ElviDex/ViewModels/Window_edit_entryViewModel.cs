/*
 * Backs a dialog for editing an entry: a name, a description and a combo-box choice among entry
 * numbers supplied by the caller, with styles read from application resources and swapped to light
 * variants when the window is white. EditEntryCommand copies the inputs into the Accepted_* fields
 * and sets Change_entry_flag for the caller to read. CloseThisWindowCommand closes the window
 * through IWindowC, and both commands are enabled only while a window is set.
 */
using RFID_Aplikacja_Klienta_ElviDex.Commands;
using RFID_Aplikacja_Klienta_ElviDex.Models;
using RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace RFID_Aplikacja_Klienta_ElviDex.ViewModels
{
    /// <summary>
    /// Every setter raises PropertyChanged so bound controls follow values changed in code, such as
    /// the status text and style set by EditEntry.
    /// </summary>
    public class Window_edit_entryViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Provides IsWhite for choosing the theme and CloseWindow for the close command.
        /// </summary>
        private IWindowC _window;

        //styles section
        private BitmapImage _logo = (BitmapImage)Application.Current.Resources["LogoTopper"];
        /// <summary>
        /// Field initializers load the dark-theme resources; the constructor replaces them when the
        /// window is white.
        /// </summary>
        public BitmapImage Logo
        {
            get
            {
                return _logo;
            }
            set
            {
                _logo = value;
                OnPropertyChanged(nameof(Logo));
            }
        }
        private Style _buttonsStyle = (Style)Application.Current.Resources["MenuButtonStyle"];
        public Style ButtonsStyle
        {
            get
            {
                return _buttonsStyle;
            }
            set
            {
                _buttonsStyle = value;
                OnPropertyChanged(nameof(ButtonsStyle));
            }
        }
        private Style _rs_buttonsStyle = (Style)Application.Current.Resources["rs_MenuButtonStyle"];
        public Style RS_ButtonsStyle
        {
            get
            {
                return _rs_buttonsStyle;
            }
            set
            {
                _rs_buttonsStyle = value;
                OnPropertyChanged(nameof(RS_ButtonsStyle));
            }
        }
        private Style _labelsStyle_2 = (Style)Application.Current.Resources["LabelStyle_2"];
        public Style LabelsStyle_2
        {
            get
            {
                return _labelsStyle_2;
            }
            set
            {
                _labelsStyle_2 = value;
                OnPropertyChanged(nameof(LabelsStyle_2));
            }
        }
        private Style _gridsStyle = (Style)Application.Current.Resources["GridStyle"];
        public Style GridsStyle
        {
            get
            {
                return _gridsStyle;
            }
            set
            {
                _gridsStyle = value;
                OnPropertyChanged(nameof(GridsStyle));
            }
        }
        private Style _gridsStyle_2 = (Style)Application.Current.Resources["GridStyle_2"];
        public Style GridsStyle_2
        {
            get
            {
                return _gridsStyle_2;
            }
            set
            {
                _gridsStyle_2 = value;
                OnPropertyChanged(nameof(GridsStyle_2));
            }
        }
        private Style _bordersStyle = (Style)Application.Current.Resources["BorderStyle_Light_3"];
        public Style BordersStyle
        {
            get
            {
                return _bordersStyle;
            }
            set
            {
                _bordersStyle = value;
                OnPropertyChanged(nameof(BordersStyle));
            }
        }
        private Style _textBoxesStyle = (Style)Application.Current.Resources["TextBoxStyle"];
        public Style TextBoxesStyle
        {
            get
            {
                return _textBoxesStyle;
            }
            set
            {
                _textBoxesStyle = value;
                OnPropertyChanged(nameof(TextBoxesStyle));
            }
        }
        private Style _comboBoxesStyle = (Style)Application.Current.Resources["rs_ComboBoxStyle"];
        /// <summary>
        /// Swapped to rs_ComboBoxStyle_Light by the constructor in the light theme.
        /// </summary>
        public Style ComboBoxesStyle
        {
            get
            {
                return _comboBoxesStyle;
            }
            set
            {
                _comboBoxesStyle = value;
                OnPropertyChanged(nameof(ComboBoxesStyle));
            }
        }
        private Style _statusLabelsStyle = (Style)Application.Current.Resources["LabelStyle_Red"];
        /// <summary>
        /// EditEntry sets this back to the red label style before showing its status message.
        /// </summary>
        public Style StatusLabelsStyle
        {
            get
            {
                return _statusLabelsStyle;
            }
            set
            {
                _statusLabelsStyle = value;
                OnPropertyChanged(nameof(StatusLabelsStyle));
            }
        }
        //styles end
        //button commands
        public ICommand CloseThisWindowCommand { get; set; }
        public ICommand EditEntryCommand { get; set; }
        //strings section
        private string _entryName = "";
        public string EntryName
        {
            get
            {
                return _entryName;
            }
            set
            {
                _entryName = value;
                OnPropertyChanged(nameof(EntryName));
            }
        }
        /// <summary>
        /// Status text shown in the red label; only EditEntry writes it.
        /// </summary>
        private string _labelStatus = "";
        public string LabelStatus
        {
            get
            {
                return _labelStatus;
            }
            set
            {
                _labelStatus = value;
                OnPropertyChanged(nameof(LabelStatus));
            }
        }
        private string _entryDescription = "";
        public string EntryDescription
        {
            get
            {
                return _entryDescription;
            }
            set
            {
                _entryDescription = value;
                OnPropertyChanged(nameof(EntryDescription));
            }
        }
        /// <summary>
        /// The Accepted_* fields are what the caller reads after EditEntry; they are written on
        /// every call, before the selection is checked.
        /// </summary>
        public string Accepted_EntryName;
        /// <summary>
        /// Entry number picked in the combo box, narrowed to a byte by EditEntry.
        /// </summary>
        public byte Accepted_Number;
        public string Accepted_EntryDescription;
        //strings end
        //bytes section
        private byte _comboBoxSelection = 0;
        /// <summary>
        /// Index into Entries, not an entry number; as a byte it covers positions 0 to 255.
        /// </summary>
        public byte ComboBoxSelection
        {
            get
            {
                return _comboBoxSelection;
            }
            set
            {
                _comboBoxSelection = value;
                OnPropertyChanged(nameof(ComboBoxSelection));
            }
        }
        //bytes end
        //booleans section
        private ObservableCollection<int> _entries;
        /// <summary>
        /// Entry numbers offered in the combo box; EditEntry looks up the selected one by index.
        /// </summary>
        public ObservableCollection<int> Entries
        {
            get
            {
                return _entries;
            }
            set
            {
                _entries = value;
                OnPropertyChanged(nameof(Entries));
            }
        }
        /// <summary>
        /// Set true by EditEntry for the caller to read once the dialog is done.
        /// </summary>
        public bool Change_entry_flag = false;
        //booleans end
        public Window_edit_entryViewModel(IWindowC Window, ObservableCollection<int> entries)
        {
            // _window must be non-null because IsWhite is read directly. The collection reference
            // is stored as given, so the combo box shows the caller's collection and any later
            // changes to it.
            _window = Window;
            Entries = entries;
            CloseThisWindowCommand = new RelayCommand(this.CloseThisWindow, this.CanCloseThisWindow);
            EditEntryCommand = new RelayCommand(this.EditEntry, this.CanEditEntry);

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
        /// <summary>
        /// Delegates to _window.CloseWindow; CanCloseThisWindow keeps the command disabled while
        /// _window is null.
        /// </summary>
        private void CloseThisWindow(object obj)
        {
            _window.CloseWindow();
        }

        private bool CanCloseThisWindow(object obj)
        {
            return _window != null;
        }

        /// <summary>
        /// The selected index is looked up in Entries and the int is cast to byte, which in an
        /// unchecked context keeps the low 8 bits, so 300 would become 44.
        /// </summary>
        private void EditEntry(object obj)
        {
            Accepted_EntryName = EntryName;
            Accepted_Number = (byte)Entries[ComboBoxSelection];
            Accepted_EntryDescription = EntryDescription;

            if (ComboBoxSelection >= 0)
            {
                Change_entry_flag = true;
            }
            else
            {
                StatusLabelsStyle = (Style)Application.Current.Resources["LabelStyle_Red"];
                LabelStatus = "Brak danych wjazdu";
            }
        }

        private bool CanEditEntry(object obj)
        {
            return _window != null;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is attached, because of the null-conditional invoke.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new
            PropertyChangedEventArgs(propertyName));
        }
    }
}
