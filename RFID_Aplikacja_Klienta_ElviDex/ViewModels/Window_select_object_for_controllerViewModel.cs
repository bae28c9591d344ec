/*
 * Backs a dialog for picking one object and one of its entries from an XML database opened with a
 * master key. The constructor loads every object through a database helper, and selecting an
 * object loads its entries. Two search boxes narrow the object and entry lists by number or name.
 * Entries whose object key and number already appear in the caller's collection of chosen pairs
 * are flagged Was_selected. Apply copies the picked object and entry into the public Accepted_
 * fields and raises Selected_object_flag. Theme styles start as the dark resources and are swapped
 * for light ones when the window reports IsWhite.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using RFID_Aplikacja_Klienta_ElviDex.Commands;
using RFID_Aplikacja_Klienta_ElviDex.Models;
using RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces;
using RFID_Aplikacja_Klienta_ElviDex.Views;

namespace RFID_Aplikacja_Klienta_ElviDex.ViewModels
{
    /// <summary>
    /// View model for the object-and-entry picker. Every list or style property raises
    /// PropertyChanged through OnPropertyChanged, so replacing a whole collection is what makes the
    /// bound views reload.
    /// </summary>
    public class Window_select_object_for_controllerViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The hosting window, used to close the dialog, to read the theme flag and as the owner of
        /// message boxes. Every CanExecute method returns false while it is null.
        /// </summary>
        private IWindowC _window;

        /// <summary>
        /// Results of a successful Apply, all copied as strings through ToString. They keep their
        /// previous values when Apply returns early because a selection is missing.
        /// </summary>
        public string Accepted_ObjectNumber, Accepted_EntryNumber, Accepted_ObjectKey, Accepted_EntryName, Accepted_ObjectName;
        public int Accepted_ObjectColor;
        public string Accepted_EntryDescription;

        public BitmapImage Logo
        {
            get { return _logo; }
            set
            {
                _logo = value;
                OnPropertyChanged("Logo");
            }
        }
        public Style ButtonsStyle
        {
            get { return _buttonsStyle; }
            set
            {
                _buttonsStyle = value;
                OnPropertyChanged("ButtonsStyle");
            }
        }
        public Style RS_ButtonsStyle
        {
            get { return _rs_buttonsStyle; }
            set
            {
                _rs_buttonsStyle = value;
                OnPropertyChanged("RS_ButtonsStyle");
            }
        }
        public Style LabelsStyle
        {
            get { return _labelsStyle; }
            set
            {
                _labelsStyle = value;
                OnPropertyChanged("LabelsStyle");
            }
        }
        public Style LabelsStyle_2
        {
            get { return _labelsStyle_2; }
            set
            {
                _labelsStyle_2 = value;
                OnPropertyChanged("LabelsStyle_2");
            }
        }
        public Style LabelsStyle_3
        {
            get { return _labelsStyle_3; }
            set
            {
                _labelsStyle_3 = value;
                OnPropertyChanged("LabelsStyle_3");
            }
        }
        public Style GridsStyle
        {
            get { return _gridsStyle; }
            set
            {
                _gridsStyle = value;
                OnPropertyChanged("GridsStyle");
            }
        }
        public Style GridsStyle_2
        {
            get { return _gridsStyle_2; }
            set
            {
                _gridsStyle_2 = value;
                OnPropertyChanged("GridsStyle_2");
            }
        }
        public Style BordersStyle
        {
            get { return _bordersStyle; }
            set
            {
                _bordersStyle = value;
                OnPropertyChanged("BordersStyle");
            }
        }
        public Style TextBoxesStyle
        {
            get { return _textBoxesStyle; }
            set
            {
                _textBoxesStyle = value;
                OnPropertyChanged("TextBoxesStyle");
            }
        }
        public Style ComboBoxesStyle
        {
            get { return _comboBoxesStyle; }
            set
            {
                _comboBoxesStyle = value;
                OnPropertyChanged("ComboBoxesStyle");
            }
        }
        public Style StatusLabelsStyle
        {
            get { return _statusLabelsStyle; }
            set
            {
                _statusLabelsStyle = value;
                OnPropertyChanged("StatusLabelsStyle");
            }
        }
        public Style DataGridsStyle
        {
            get { return _dataGridsStyle; }
            set
            {
                _dataGridsStyle = value;
                OnPropertyChanged("DataGridsStyle");
            }
        }

        #region binding commands
        public ICommand CloseThisWindowCommand { get; set; }
        public ICommand CancelThisWindowCommand { get; set; }
        public ICommand SelectEntryWithDoubleClickCommand { get; set; }
        public ICommand DataGridObjects_SelectionChangedCommand { get; set; }
        public ICommand ApplyCommand { get; set; }
        public ICommand BrowserObject_TextChangedCommand { get; set; }
        public ICommand BrowserEntry_TextChangedCommand { get; set; }
        #endregion

        /// <summary>
        /// Replaced wholesale on every load and filter rather than edited in place, so the setter's
        /// notification is what refreshes the objects grid.
        /// </summary>
        public ObservableCollection<Object_item> g_objects_list
        {
            get { return _g_objects_list; }
            set
            {
                _g_objects_list = value;
                OnPropertyChanged("g_objects_list");
            }
        }

        public ObservableCollection<Entry_item> g_entries_list
        {
            get { return _g_entries_list; }
            set
            {
                _g_entries_list = value;
                OnPropertyChanged("g_entries_list");
            }
        }
        /// <summary>
        /// Plain properties without change notification. The selection, filter and apply handlers
        /// read them at the moment they run.
        /// </summary>
        public Object_item Selected_Object { get => _selected_Object; set => _selected_Object = value; }
        public Entry_item Selected_Entry { get => _selected_Entry; set => _selected_Entry = value; }
        public string BrowseObjects
        {
            get => _browseObjects;
            set
            {
                _browseObjects = value;
                OnPropertyChanged("BrowseObjects");
            }
        }
        public string BrowseEntries
        {
            get => _browseEntries;
            set
            {
                _browseEntries = value;
                OnPropertyChanged("BrowseEntries");
            }
        }
        /// <summary>
        /// Turned on or off from whether an object is selected, both in the object selection
        /// handler and in the entry search command's CanExecute check.
        /// </summary>
        public bool Can_browse_entries { get => _can_browse_entries;
            set 
            {
                _can_browse_entries = value;
                OnPropertyChanged("Can_browse_entries");
            }
        }
        public Boolean AorB { get; set; }
        /// <summary>
        /// Holds the same collection instance the caller passed in. This view model only reads it
        /// to decide which entries to flag as already chosen.
        /// </summary>
        public ObservableCollection<Selected_object_entry_item> _choosen_objects
        {
            get { return C_choosen_objects; }
            set
            {
                C_choosen_objects = value;
                OnPropertyChanged("_choosen_objects");
            }
        }

        //Private definitions
        private BitmapImage _logo = (BitmapImage)Application.Current.Resources["LogoTopper"];
        /// <summary>
        /// Dark-theme defaults taken from application resources. The constructor replaces most of
        /// them when the window is white, but StatusLabelsStyle keeps this default in both themes.
        /// </summary>
        private Style _buttonsStyle = (Style)Application.Current.Resources["MenuButtonStyle"];
        private Style _rs_buttonsStyle = (Style)Application.Current.Resources["rs_MenuButtonStyle"];
        private Style _labelsStyle = (Style)Application.Current.Resources["LabelStyle"];
        private Style _labelsStyle_2 = (Style)Application.Current.Resources["LabelStyle_2"];
        private Style _labelsStyle_3 = (Style)Application.Current.Resources["LabelStyle_3"];
        private Style _gridsStyle = (Style)Application.Current.Resources["GridStyle"];
        private Style _gridsStyle_2 = (Style)Application.Current.Resources["GridStyle_2"];
        private Style _bordersStyle = (Style)Application.Current.Resources["BorderStyle_Light_3"];
        private Style _textBoxesStyle = (Style)Application.Current.Resources["TextBoxStyle"];
        private Style _comboBoxesStyle = (Style)Application.Current.Resources["rs_ComboBoxStyle"];
        private Style _statusLabelsStyle = (Style)Application.Current.Resources["LabelStyle_Red"];
        private Style _dataGridsStyle = (Style)Application.Current.Resources["dataGridStyle"];

        private ObservableCollection<Object_item> _g_objects_list;
        private ObservableCollection<Entry_item> _g_entries_list;

        private Object_item _selected_Object;
        private Entry_item _selected_Entry;

        /// <summary>
        /// Set to true by a successful Apply, and never cleared by this class.
        /// </summary>
        public Boolean Selected_object_flag = false;

        private String _browseObjects = "", _browseEntries = "";
        private bool _can_browse_entries = false;
        /// <summary>
        /// Master key handed to every Load_objects_from_database_file call, so each reload and
        /// object search decodes the data with the same key.
        /// </summary>
        private byte[] Mkey;

        /// <summary>
        /// Wraps the XDocument given to the constructor. All object and entry lists in this class
        /// are read through it.
        /// </summary>
        public database xfile = new database();

        private ObservableCollection<Selected_object_entry_item> C_choosen_objects;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The caller's collection arrives by ref, but only the reference is stored, so pairs the
        /// caller adds later are still seen when entries are flagged.
        /// </summary>
        public Window_select_object_for_controllerViewModel(IWindowC window, byte[] _masterKey, XDocument file, ref ObservableCollection<Selected_object_entry_item> choosen_objects, Boolean arob)
        {
            _window = window;
            xfile.g_database = file;
            Mkey = _masterKey;
            AorB = arob;
            _choosen_objects = choosen_objects;

            // Each command pairs an action with a CanExecute check. Most checks only test that the
            // window exists, while the entry search check also updates Can_browse_entries.
            CloseThisWindowCommand = new RelayCommand(CloseThisWindow, CanCloseThisWindow);
            CancelThisWindowCommand = new RelayCommand(CancelThisWindow, CanCancelThisWindow);
            SelectEntryWithDoubleClickCommand = new RelayCommand(SelectEntryWithDoubleClick, CanSelectEntryWithDoubleClick);
            DataGridObjects_SelectionChangedCommand = new RelayCommand(DataGridObjects_SelectionChanged, CanDataGridObjects_SelectionChanged);
            ApplyCommand = new RelayCommand(Apply, CanApply);
            BrowserObject_TextChangedCommand = new RelayCommand(BrowserObject_TextChanged, CanBrowserObject_TextChanged);
            BrowserEntry_TextChangedCommand = new RelayCommand(BrowserEntry_TextChanged, CanBrowserEntry_TextChanged);

            g_objects_list = new ObservableCollection<Object_item>();
            g_entries_list = new ObservableCollection<Entry_item>();

            // The light theme is chosen here, after the field initialisers have already set the
            // dark styles. Each assignment goes through its property, so bound controls get a
            // change notification.
            if(_window.IsWhite == true)
            {
                Logo = (BitmapImage)Application.Current.Resources["LogoTransparent"];
                ButtonsStyle = (Style)Application.Current.Resources["MenuButtonStyle_Light"];
                RS_ButtonsStyle = (Style)Application.Current.Resources["rs_MenuButtonStyleLight"];
                LabelsStyle = (Style)Application.Current.Resources["LabelStyle_Light"];
                LabelsStyle_2 = (Style)Application.Current.Resources["LabelStyle_Light"];
                LabelsStyle_3 = (Style)Application.Current.Resources["LabelStyle_Light"];
                GridsStyle = (Style)Application.Current.Resources["GridStyle_Light"];
                GridsStyle_2 = (Style)Application.Current.Resources["GridStyle_Light_2"];
                BordersStyle = (Style)Application.Current.Resources["BorderStyle_Light"];
                ComboBoxesStyle = (Style)Application.Current.Resources["rs_ComboBoxStyle_Light"];
                TextBoxesStyle = (Style)Application.Current.Resources["TextBoxStyle_Light"];
                DataGridsStyle = (Style)Application.Current.Resources["dataGridStyle_Light"];
            }
            
            // The objects are loaded after the theme check because IsWhite is passed to the loader
            // as well.
            g_objects_list = xfile.Load_objects_from_database_file(Mkey, _window.IsWhite);
        }

        #region Private voids
        private void CloseThisWindow(object obj)
        {
            _window.CloseWindow();
        }
        /// <summary>
        /// The same window-present test is repeated in every CanExecute method except the object
        /// search one, which always returns true.
        /// </summary>
        private bool CanCloseThisWindow(object obj)
        {
            if (_window != null)
                return true;
            else
                return false;
        }

        private void CancelThisWindow(object obj)
        {
            _window.CloseWindow();
        }
        private bool CanCancelThisWindow(object obj)
        {
            if (_window != null)
                return true;
            else
                return false;
        }

        /// <summary>
        /// A double click on an entry behaves exactly like pressing Apply, with the same checks for
        /// a missing selection.
        /// </summary>
        private void SelectEntryWithDoubleClick(object obj)
        {
            Apply(obj);
        }
        private bool CanSelectEntryWithDoubleClick(object obj)
        {
            if (_window != null)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Records the current object and entry as the result. The window stays open here; closing
        /// is left to the close and cancel commands.
        /// </summary>
        private void Apply(object obj)
        {
            // Both selections are required. When the object is missing, the object message is
            // shown even if the entry is also missing, because that branch is tested first.
            if ((Selected_Object != null) && (Selected_Entry != null))
            {
                // Only the first entry with a matching Number is flagged, because the loop breaks
                // after the first hit.
                for (int i = 0; i < g_entries_list.Count; i++)
                {
                    if (Selected_Entry.Number.Equals(g_entries_list[i].Number))
                    {
                        g_entries_list[i].Was_selected = true;
                        break;
                    }
                }
                Accepted_ObjectNumber = Selected_Object.Number.ToString();
                Accepted_EntryNumber = Selected_Entry.Number.ToString();
                Accepted_ObjectKey = Selected_Object.ObjectKey.ToString();
                Accepted_EntryName = Selected_Entry.Name.ToString();
                Accepted_ObjectName = Selected_Object.Name.ToString();
                Accepted_ObjectColor = Selected_Object.ColorSubtitle;
                Accepted_EntryDescription = Selected_Entry.Description.ToString();

                Selected_object_flag = true;

                // Copies the items into a new collection before Clear empties the old one.
                // Reversing the order would leave temp empty. Assigning the copy raises
                // g_entries_list so the grid redraws the new Was_selected flag.
                ObservableCollection<Entry_item> temp = new ObservableCollection<Entry_item>();
                foreach (Entry_item entry_item in g_entries_list)
                {
                    temp.Add(entry_item);
                }
                g_entries_list.Clear();
                g_entries_list = temp;
            }
            else if(Selected_Object == null)
            {
                // The modal message box is owned by the window so it stays centred on and above
                // this dialog.
                MsgBox temp_msg = new MsgBox("Nie wybrano obiektu", _window.IsWhite);
                temp_msg.Owner = (Window)_window;
                temp_msg.ShowDialog();
            }
            else if (Selected_Entry == null)
            {
                MsgBox temp_msg = new MsgBox("Nie wybrano wjazdu", _window.IsWhite);
                temp_msg.Owner = (Window)_window;
                temp_msg.ShowDialog();
            }
        }
        private bool CanApply(object obj)
        {
            if (_window != null)
                return true;
            else
                return false;

        }

        /// <summary>
        /// Reloads the entry list for the newly selected object, then flags entries already chosen
        /// for that object. The match needs equal ObjectKey values and Entry_number equal to the
        /// entry's Number as text.
        /// </summary>
        private void DataGridObjects_SelectionChanged(object obj)
        {
            // An empty selection, for example after the object list was refiltered, switches the
            // entry search off.
            Can_browse_entries = Selected_Object != null;

            g_entries_list = xfile.Get_Entry_List_For_Object(Selected_Object);

            foreach (Selected_object_entry_item selected in _choosen_objects)
            {
                // The null-conditional operator makes the comparison false when no object is
                // selected, so nothing gets flagged then.
                if (selected.Object_item.ObjectKey.Equals(Selected_Object?.ObjectKey))
                {
                    for(int i = 0; i < g_entries_list.Count; i++)
                    {
                        // Entry_number is a string and is compared with Number.ToString(). For
                        // example "3" matches an entry whose Number is 3, while "03" does not.
                        if(selected.Entry_number.Equals(g_entries_list[i].Number.ToString()))
                        {
                            g_entries_list[i].Was_selected = true;
                        }
                    }
                }
            }
        }

        private bool CanDataGridObjects_SelectionChanged(object obj)
        {
            if (_window != null)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Filters objects by the search text, reloading the full list from the database file each
        /// time so the result never depends on an earlier filter.
        /// </summary>
        private void BrowserObject_TextChanged(object obj)
        {
            if (BrowseObjects != "")
            {
                ObservableCollection<Object_item> temp = new ObservableCollection<Object_item>();

                ObservableCollection<Object_item> ocol = xfile.Load_objects_from_database_file(Mkey, _window.IsWhite);

                // Matching is a case-insensitive substring test on the name and a plain substring
                // test on the number's text. For example "ab" becomes "AB", which matches the name
                // "Laboratorium" as "LABORATORIUM", while "1" matches numbers 1, 10 and 21.
                var matches = ocol.Where(x => (x.Number.ToString().Contains(BrowseObjects.ToUpper())) || (x.Name.ToUpper().Contains(BrowseObjects.ToUpper()))).ToList();

                for (int i = 0; i < matches.Count; i++)
                {
                    temp.Add(matches[i]);
                }
                g_objects_list = temp;
            }
            else
            {
                // An empty search box brings back the full unfiltered list.
                g_objects_list = xfile.Load_objects_from_database_file(Mkey, _window.IsWhite);
            }
        }
        private bool CanBrowserObject_TextChanged(object obj)
        {
            return true;
        }

        /// <summary>
        /// Filters the selected object's entries with the same rule as the object search, then
        /// flags entries already chosen. The reloaded or filtered list is flagged again because it
        /// was built anew.
        /// </summary>
        private void BrowserEntry_TextChanged(object obj)
        {
            if (BrowseEntries != "")
            {
                ObservableCollection<Entry_item> temp = new ObservableCollection<Entry_item>();

                ObservableCollection<Entry_item> ocol = xfile.Get_Entry_List_For_Object(Selected_Object);

                // Uses the same rule as the object search: a substring of the number's text, or a
                // case-insensitive substring of the name.
                var matches = ocol.Where(x => (x.Number.ToString().Contains(BrowseEntries.ToUpper())) || (x.Name.ToUpper().Contains(BrowseEntries.ToUpper()))).ToList();

                for (int i = 0; i < matches.Count; i++)
                {
                    temp.Add(matches[i]);
                }
                g_entries_list = temp;
            }
            else
            {
                g_entries_list = xfile.Get_Entry_List_For_Object(Selected_Object);
            }

            // Mirrors the flagging step in DataGridObjects_SelectionChanged, so entries that pass
            // the filter keep their already-chosen mark.
            foreach (Selected_object_entry_item selected in _choosen_objects)
            {
                if (selected.Object_item.ObjectKey.Equals(Selected_Object.ObjectKey))
                {
                    for (int i = 0; i < g_entries_list.Count; i++)
                    {
                        if (selected.Entry_number.Equals(g_entries_list[i].Number.ToString()))
                        {
                            g_entries_list[i].Was_selected = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Always allows execution, but as a side effect refreshes Can_browse_entries whenever WPF
        /// queries this command's CanExecute, which keeps the entry search box in step with the
        /// current selection.
        /// </summary>
        private bool CanBrowserEntry_TextChanged(object obj)
        {
            Can_browse_entries = Selected_Object != null;
            return true;
        }
        #endregion
        /// <summary>
        /// Raises PropertyChanged for the named property. Nothing is raised when no handler is
        /// attached.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
