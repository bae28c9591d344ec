/*
 * Holds the bindable state of the main window's view model, as one part of a partial MainViewModel
 * class that implements INotifyPropertyChanged. Most public properties wrap a backing field: the
 * setter stores the value, then raises PropertyChanged through OnPropertyChanged so WPF bindings
 * refresh. A few setters also call CommandManager.InvalidateRequerySuggested so bound commands
 * re-check whether they can run. The ICommand properties, timers, dialog window references, RFID
 * reader, controller and byte arrays declared here are state that every part of the class shares.
 * Lists are ObservableCollection instances: in-place edits reach the view through
 * CollectionChanged, while replacing a whole collection goes through the property setter.
 */
using RFID_Aplikacja_Klienta_ElviDex.Models;
using RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces;
using RFID_Aplikacja_Klienta_ElviDex.Views;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace RFID_Aplikacja_Klienta_ElviDex.ViewModels
{
    public partial class MainViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Readonly, so only a field initializer or a constructor can set it. It refers to the
        /// window through the IWindowCmM interface rather than a concrete view type.
        /// </summary>
        private readonly IWindowCmM _window;

        /// <summary>
        /// Backing field for the programming button's colour value. It starts at 0, the default for
        /// int, until something assigns it.
        /// </summary>
        private int _color_for_programming_button;
        /// <summary>
        /// The colour is held as an int, not a Brush, so whatever binds to it must turn the number
        /// into a colour.
        /// </summary>
        public int Color_for_programming_button
        { 
            get => _color_for_programming_button; 
            set
            { 
                // The setter has no equality check, so assigning the same value again still
                // notifies and still forces a requery.
                _color_for_programming_button = value;
                OnPropertyChanged(nameof(Color_for_programming_button));
                // Asks WPF to re-query CanExecute on every command at once. Without this call,
                // buttons whose enabled state depends on this value could keep showing a stale
                // state until WPF next requeries on its own, for example after input focus
                // changes.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        private int _color_for_reading_button;
        public int Color_for_reading_button
        {
            get => _color_for_reading_button;
            // Same order as the programming button: store the value, notify, then force a
            // CanExecute requery so command-bound controls follow the new value.
            set{_color_for_reading_button = value;
                OnPropertyChanged(nameof(Color_for_reading_button));
                CommandManager.InvalidateRequerySuggested();
            } 
        }

        /// <summary>
        /// A public field, not a property, so assigning it raises no PropertyChanged and no binding
        /// notices the change. Nothing here creates it, so it stays null until assigned and callers
        /// must null-check it before use.
        /// </summary>
        public Rfid_Reader? Rfid_reader;
        /// <summary>
        /// The initializer runs before any constructor body, so Controller is non-null from the
        /// start, even though its declared type allows null.
        /// </summary>
        public Controller_logic? Controller = new Controller_logic(); 

        /// <summary>
        /// The four timers are readonly, so each must be created in a constructor. A
        /// DispatcherTimer raises Tick on its Dispatcher's thread, so tick handlers can change
        /// these bound properties and collections without marshalling.
        /// </summary>
        private readonly DispatcherTimer Timer_200ms;
        private readonly DispatcherTimer Timer_20ms;
        private readonly DispatcherTimer Timer_2s;
        private readonly DispatcherTimer Timer_5min;

        /// <summary>
        /// Each dialog field holds a single reference. Storing a new window in one of them drops
        /// the reference to the previous window of that kind.
        /// </summary>
        private Window_create_new_object Window_Create_New_Object;
        private Window_edit_object Window_Edit_Object;
        private Window_add_new_entry Window_Add_New_Entry;
        private Window_edit_entry Window_Edit_Entry;
        private Window_select_object_for_controller Window_Select_Object;
        private Window_license_activation Window_License_Activation;
        private Window_requests Window_Requests;
        /// <summary>
        /// Shares the type Window_select_object_for_controller with Window_Select_Object, but the
        /// two are separate fields. Assigning one leaves the other unchanged.
        /// </summary>
        private Window_select_object_for_controller Window_Select_Object_For_Controller;
        private Window_Pin_Demand PinBox;

        /// <summary>
        /// Current selections in the object grid, the entry grid and the card-object grid.
        /// Assigning these private fields directly raises no PropertyChanged.
        /// </summary>
        private Object_item _dataGrid_Objects_SelectedItem;
        private Entry_item _dataGrid_Entries_SelectedItem;
        private Selected_object_entry_item _dataGrid_objects_in_card_SelectedItem;
        /// <summary>
        /// The tab control's selected tab, stored as the WPF TabItem itself rather than an index.
        /// </summary>
        private TabItem _tabControl_SelectedItem;

        /// <summary>
        /// Raw byte arrays shared by every part of the class. They are null until assigned, so any
        /// reader must handle null.
        /// </summary>
        private byte[] g_Nip;
        private byte[] g_MKey;

        #region OnPropertyChanged
        /// <summary>
        /// Nullable because no handler is attached until a binding or other listener subscribes.
        /// Raising it with a property name tells the bound targets to read that property again.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;
        #endregion

        #region Getters and Setters
        /// <summary>
        /// The logo image. Like every setter in this region it notifies with no equality check, so
        /// assigning the same image again still refreshes the binding.
        /// </summary>
        public BitmapImage Logo { get => _logo; 
            set{ _logo = value; 
                OnPropertyChanged(nameof(Logo)); } }

        /// <summary>
        /// WPF seals a Style once it is in use, so it cannot be edited in place. Restyling means
        /// assigning a new Style here; the setter's notification makes every element bound to this
        /// property apply it.
        /// </summary>
        public Style WindowsStyle
        {
            get { return _windowsStyle; }
            set { _windowsStyle = value; OnPropertyChanged(nameof(WindowsStyle)); }
        }

        public Style TabControlsStyle
        {
            get { return _tabControlsStyle; }
            set { _tabControlsStyle = value; OnPropertyChanged(nameof(TabControlsStyle)); }
        }

        public Style TabItemsStyle
        {
            get { return _tabItemsStyle; }
            set { _tabItemsStyle = value; OnPropertyChanged(nameof(TabItemsStyle)); }
        }

        public Style ButtonsStyle
        {
            get { return _buttonsStyle; }
            set { _buttonsStyle = value; OnPropertyChanged(nameof(ButtonsStyle)); }
        }

        /// <summary>
        /// RS_ButtonsStyle and RS_ButtonsStyle_2 are independent slots. Each notifies only under
        /// its own name, so changing one never restyles elements bound to the other.
        /// </summary>
        public Style RS_ButtonsStyle
        {
            get { return _rs_buttonsStyle; }
            set { _rs_buttonsStyle = value; OnPropertyChanged(nameof(RS_ButtonsStyle)); }
        }

        public Style RS_ButtonsStyle_2
        {
            get { return _rs_buttonsStyle_2; }
            set { _rs_buttonsStyle_2 = value; OnPropertyChanged(nameof(RS_ButtonsStyle_2)); }
        }

        public Style LabelsStyle
        {
            get { return _labelsStyle; }
            set { _labelsStyle = value; OnPropertyChanged(nameof(LabelsStyle)); }
        }

        public Style LabelsStyle_2
        {
            get { return _labelsStyle_2; }
            set { _labelsStyle_2 = value; OnPropertyChanged(nameof(LabelsStyle_2)); }
        }

        /// <summary>
        /// Each status label has its own style property, so assigning one restyles only the labels
        /// bound to that property. The other status lines stay as they are.
        /// </summary>
        public Style LabelsStyle_ControllerState
        {
            get { return _labelsStyle_ControllerState; }
            set { _labelsStyle_ControllerState = value; OnPropertyChanged(nameof(LabelsStyle_ControllerState)); }
        }

        public Style LabelsStyle_ApplicationStatus
        {
            get { return _labelsStyle_ApplicationStatus; }
            set { _labelsStyle_ApplicationStatus = value; OnPropertyChanged(nameof(LabelsStyle_ApplicationStatus)); }
        }

        public Style LabelsStyle_ConnectionStatus
        {
            get { return _labelsStyle_ConnectionStatus; }
            set { _labelsStyle_ConnectionStatus = value; OnPropertyChanged(nameof(LabelsStyle_ConnectionStatus)); }
        }

        public Style LabelsStyle_ControllerApplicationStatus
        {
            get { return _labelsStyle_ControllerApplicationStatus; }
            set { _labelsStyle_ControllerApplicationStatus = value; OnPropertyChanged(nameof(LabelsStyle_ControllerApplicationStatus)); }
        }

        public Style LabelsStyle_ControllerStatus
        {
            get { return _labelsStyle_ControllerStatus; }
            set { _labelsStyle_ControllerStatus = value; OnPropertyChanged(nameof(LabelsStyle_ControllerStatus)); }
            
        }

        /// <summary>
        /// The numbered border, grid and text box styles are separate slots. The suffix only tells
        /// them apart and has no other effect in this code.
        /// </summary>
        public Style BordersStyle
        {
            get { return _bordersStyle; }
            set { _bordersStyle = value; OnPropertyChanged(nameof(BordersStyle)); }
        }
        public Style BordersStyle_2
        {
            get { return _bordersStyle_2; }
            set { _bordersStyle_2 = value; OnPropertyChanged(nameof(BordersStyle_2)); }
        }
        public Style BordersStyle_3
        {
            get { return _bordersStyle_3; }
            set { _bordersStyle_3 = value; OnPropertyChanged(nameof(BordersStyle_3)); }
        }
        public Style BordersStyle_4
        {
            get { return _bordersStyle_4; }
            set { _bordersStyle_4 = value; OnPropertyChanged(nameof(BordersStyle_4)); }
        }

        public Style BordersStyle_5
        {
            get { return _bordersStyle_5; }
            set { _bordersStyle_5 = value; OnPropertyChanged(nameof(BordersStyle_5)); }
        }

        public Style GridsStyle
        {
            get { return _gridsStyle; }
            set { _gridsStyle = value; OnPropertyChanged(nameof(GridsStyle)); }
        }

        public Style GridsStyle_2
        {
            get { return _gridsStyle_2; }
            set { _gridsStyle_2 = value; OnPropertyChanged(nameof(GridsStyle_2)); }
        }

        public Style GridsStyle_3
        {
            get { return _gridsStyle_3; }
            set { _gridsStyle_3 = value; OnPropertyChanged(nameof(GridsStyle_3)); }
        }

        public Style DataGridsStyle
        {
            get { return _dataGridsStyle; }
            set { _dataGridsStyle = value; OnPropertyChanged(nameof(DataGridsStyle)); }
        }

        public Style TextBoxesStyle
        {
            get { return _textBoxesStyle; }
            set { _textBoxesStyle = value; OnPropertyChanged(nameof(TextBoxesStyle)); }
        }

        public Style TextBoxesStyle_2
        {
            get { return _textBoxesStyle_2; }
            set { _textBoxesStyle_2 = value; OnPropertyChanged(nameof(TextBoxesStyle_2)); }
        }

        public Style TextBoxesStyle_3
        {
            get { return _textBoxesStyle_3; }
            set { _textBoxesStyle_3 = value; OnPropertyChanged(nameof(TextBoxesStyle_3)); }
        }

        public Style TextBlocksStyle
        {
            get { return _textBlocksStyle; }
            set { _textBlocksStyle = value; OnPropertyChanged(nameof(TextBlocksStyle)); }
        }

        public Style ComboBoxesStyle
        {
            get { return _comboBoxesStyle; }
            set { _comboBoxesStyle = value; OnPropertyChanged(nameof(ComboBoxesStyle)); }
        }

        public Style CheckBoxesStyle
        {
            get { return _checkBoxesStyle; }
            set { _checkBoxesStyle = value; OnPropertyChanged(nameof(CheckBoxesStyle)); }
        }

        /// <summary>
        /// Commands are plain auto-properties with no change notification. Assign them before the
        /// view reads its bindings: replacing one later changes what code sees here, but not what
        /// an already-bound control invokes.
        /// </summary>
        public System.Windows.Input.ICommand CloseThisWindowCommand { get; set; }

        public System.Windows.Input.ICommand MinimizeThisWindowCommand { get; set; }

        public System.Windows.Input.ICommand MaximizeThisWindowCommand { get; set; }

        public System.Windows.Input.ICommand ChangeThemeThisWindowCommand { get; set; }

        /// <summary>
        /// Each tab has its own selection command, which lets work be tied to one tab becoming
        /// active.
        /// </summary>
        public System.Windows.Input.ICommand TabObjectsSelectedCommand { get; set; }

        public System.Windows.Input.ICommand TabCardsSelectedCommand { get; set; }

        public System.Windows.Input.ICommand TabControllerSelectedCommand { get; set; }

        /// <summary>
        /// Several commands carry control events such as double click, selection change or key
        /// down, rather than button clicks. Each is named after its control and event.
        /// </summary>
        public System.Windows.Input.ICommand DataGridObjects_MouseDoubleClickCommand { get; set; }

        public System.Windows.Input.ICommand DataGridObjects_SelectedCellsChangedCommand { get; set; }

        public System.Windows.Input.ICommand DataGridObjects_PreviewKeyDownCommand { get; set; }

        /// <summary>
        /// Checked and UnChecked are separate commands, so each direction of a checkbox toggle
        /// needs its own binding. If one is left unbound, that direction runs nothing.
        /// </summary>
        public System.Windows.Input.ICommand Program_Channel_A_CheckedCommand { get; set; }

        public System.Windows.Input.ICommand Program_Channel_A_UnCheckedCommand { get; set; }

        public System.Windows.Input.ICommand Program_Channel_B_CheckedCommand { get; set; }

        public System.Windows.Input.ICommand Program_Channel_B_UnCheckedCommand { get; set; }

        public System.Windows.Input.ICommand DataGridEntries_MouseDoubleClickCommand { get; set; }

        public System.Windows.Input.ICommand DataGridEntries_PreviewKeyDownCommand { get; set; }

        public System.Windows.Input.ICommand BrowserObject_TextChangedCommand { get; set; }

        /// <summary>
        /// Object commands create, edit and remove, while the entry commands that follow add, edit
        /// and remove. Each is a separate property, bound independently.
        /// </summary>
        public System.Windows.Input.ICommand CreateNewObjectCommand { get; set; }

        public System.Windows.Input.ICommand UploadCardsToControllerCommand { get; set; }

        public System.Windows.Input.ICommand ClearDataBaseCommand { get; set; }

        public System.Windows.Input.ICommand ExportBaseCommand { get; set; }

        public System.Windows.Input.ICommand RemoveObjectCommand { get; set; }

        public System.Windows.Input.ICommand RemoveEntryCommand { get; set; }

        public System.Windows.Input.ICommand EditObjectCommand { get; set; }

        public System.Windows.Input.ICommand AddEntryCommand { get; set; }

        public System.Windows.Input.ICommand EditEntryCommand { get; set; }

        public System.Windows.Input.ICommand LoadBackupDatabaseCommand { get; set; }

        public System.Windows.Input.ICommand ShowObjectKeyCommand { get; set; }
        /// <summary>
        /// Card image commands cover creating, reading and burning an image. Each is a separate
        /// property, so binding one leaves the others untouched.
        /// </summary>
        public System.Windows.Input.ICommand BurnCardImageCommand { get; set; }
        public System.Windows.Input.ICommand ReadCardImageCommand { get; set; }
        public System.Windows.Input.ICommand CreateCardImageCommand { get; set; }


        public System.Windows.Input.ICommand TextBoxTagOwnerPhoneNumber_KeyDownCommand { get; set; }

        public System.Windows.Input.ICommand TextBoxTagOwnerPhoneNumber_TextChangedCommand { get; set; }

        /// <summary>
        /// Adding and removing objects on a card are separate commands. The list they relate to,
        /// g_Selected_objects_list, is declared further down.
        /// </summary>
        public System.Windows.Input.ICommand AddObjectToCardCommand { get; set; }

        public System.Windows.Input.ICommand RemoveObjectFromCardCommand { get; set; }

        public System.Windows.Input.ICommand ClearFormCommand { get; set; }

        public System.Windows.Input.ICommand DataGridObjectsInCard_PreviewKeyDownCommand { get; set; }

        public System.Windows.Input.ICommand ComboSearchByNameCommand { get; set; }

        public System.Windows.Input.ICommand ExpiryDateChangedCommand { get; set; }

        public System.Windows.Input.ICommand ClearProgrammingCounterCommand { get; set; }

        public System.Windows.Input.ICommand LoadConfigurationCommand { get; set; }

        public System.Windows.Input.ICommand SaveConfigurationCommand { get; set; }

        public System.Windows.Input.ICommand LoadDefaultConfugurationCommand { get; set; }

        public System.Windows.Input.ICommand SelectObjectForControllerCommand { get; set; }

        public System.Windows.Input.ICommand SelectObjectForController_B_Command { get; set; }

        /// <summary>
        /// Bistable and monostable options have their own Checked and UnChecked commands for each
        /// of channels A and B, which makes eight commands in total.
        /// </summary>
        public System.Windows.Input.ICommand CheckBoxRemoteBistable_A_CheckedCommand { get; set; }

        public System.Windows.Input.ICommand CheckBoxRemoteBistable_A_UnCheckedCommand { get; set; }

        public System.Windows.Input.ICommand CheckBoxRemoteMonostable_A_CheckedCommand { get; set; }

        public System.Windows.Input.ICommand CheckBoxRemoteMonostable_A_UnCheckedCommand { get; set; }

        public System.Windows.Input.ICommand CheckBoxRemoteBistable_B_CheckedCommand { get; set; }

        public System.Windows.Input.ICommand CheckBoxRemoteBistable_B_UnCheckedCommand { get; set; }

        public System.Windows.Input.ICommand CheckBoxRemoteMonostable_B_CheckedCommand { get; set; }

        public System.Windows.Input.ICommand CheckBoxRemoteMonostable_B_UnCheckedCommand { get; set; }

        public System.Windows.Input.ICommand ActivateChannel_A_Command { get; set; }

        public System.Windows.Input.ICommand ActivateChannel_B_Command { get; set; }

        public System.Windows.Input.ICommand ExportCSVCommand { get; set; }

        public System.Windows.Input.ICommand ImportCSVCommand { get; set; }

        /// <summary>
        /// Two separate commands set the start and end dates, next to a Checked/UnChecked pair for
        /// the date checkbox.
        /// </summary>
        public System.Windows.Input.ICommand SetDateFromCommand { get; set; }

        public System.Windows.Input.ICommand SetDateToCommand { get; set; }

        public System.Windows.Input.ICommand CheckBoxDateEvent_CheckedCommand { get; set; }

        public System.Windows.Input.ICommand CheckBoxDateEvent_UnCheckedCommand { get; set; }

        /// <summary>
        /// These filter commands match the MonoTime A, MonoTime B and Pin text boxes, whose caret
        /// positions are held in the CaretIdx properties below.
        /// </summary>
        public System.Windows.Input.ICommand TextBox_MonoTime_A_FilterTextCommand { get; set; }

        public System.Windows.Input.ICommand TextBox_MonoTime_B_FilterTextCommand { get; set; }

        public System.Windows.Input.ICommand TextBox_Pin_FilterTextCommand { get; set; }

        public System.Windows.Input.ICommand ChangePinCommand { get; set; }

        public System.Windows.Input.ICommand CheckBox_PermCard_CheckedCommand { get; set; }

        public System.Windows.Input.ICommand CheckBox_PermCard_UnCheckedCommand { get; set; }



        #region Object getters and setters

        /// <summary>
        /// Kept as a byte constant. Slot 0 plus 254 entries gives 255 indices, 0 to 254, all within
        /// byte range; a byte const above 255 would not compile.
        /// </summary>
        const byte max_enterances = 254; // 0 object + 254 enterances

        #region Pull liść
        /// <summary>
        /// Starts as an empty collection, so bindings and loops never meet null before data loads.
        /// Add and Remove on it reach the grid through CollectionChanged; assigning a new
        /// collection goes through the setter and raises PropertyChanged instead.
        /// </summary>
        private ObservableCollection<Object_item> _g_Objects_list = new ObservableCollection<Object_item>();
        public ObservableCollection<Object_item> g_Objects_list
        {
            get { return _g_Objects_list; }
            set { _g_Objects_list = value; OnPropertyChanged(nameof(g_Objects_list)); }
        }
        #endregion Pull liść

        #region Lista wszystkich wejść

        /// <summary>
        /// Created empty, like g_Objects_list, and kept as its own collection of Entry_item.
        /// Changes to one list never notify bindings of the other.
        /// </summary>
        private ObservableCollection<Entry_item> _g_Entries_list = new ObservableCollection<Entry_item>();
        public ObservableCollection<Entry_item> g_Entries_list
        {
            get { return _g_Entries_list; }
            set { _g_Entries_list = value; OnPropertyChanged(nameof(g_Entries_list)); }
        }

        #endregion Lista wszystkich wejść

        #region Lista przypisanych wejść na strukturze w TextBoxie tabowania "Cards"

        /// <summary>
        /// Also starts empty. Its backing field is also reachable through the ref property below.
        /// </summary>
        private ObservableCollection<Selected_object_entry_item> _g_Selected_objects_list = new ObservableCollection<Selected_object_entry_item>();
        public ObservableCollection<Selected_object_entry_item> g_Selected_objects_list
        {
            get { return _g_Selected_objects_list; }
            set { _g_Selected_objects_list = value; OnPropertyChanged(nameof(g_Selected_objects_list)); }
        }

        /// <summary>
        /// Returns a reference to the backing field itself, so a caller can pass it by ref or
        /// overwrite it. A write through this reference skips the setter: no PropertyChanged is
        /// raised, and a bound view keeps the old collection until g_Selected_objects_list is
        /// notified.
        /// </summary>
        public ref ObservableCollection<Selected_object_entry_item> g_Selected_objects_list_ref
        {
            get { return ref _g_Selected_objects_list; }
        }

        #endregion Lista przypisanych wejść na strukturze w TextBoxie tabowania "Cards"

        #region Lista zdarzeń

        /// <summary>
        /// Unlike the three lists above, the event collections and the four channel collections
        /// start null. Bindings show nothing until one is assigned, and code must assign a
        /// collection before adding to it.
        /// </summary>
        private ObservableCollection<Event> _g_events;
        public ObservableCollection<Event> g_events
        {
            get { return _g_events; }
            set { _g_events = value; OnPropertyChanged(nameof(g_events)); }
        }

        /// <summary>
        /// g_events_filtrated_by_data and g_events_filtrated_by_date are distinct properties with
        /// their own fields. A notification for one never refreshes bindings to the other.
        /// </summary>
        private ObservableCollection<Event> _g_events_filtrated_by_data;
        public ObservableCollection<Event> g_events_filtrated_by_data
        {
            get { return _g_events_filtrated_by_data; }
            set { _g_events_filtrated_by_data = value; OnPropertyChanged(nameof(g_events_filtrated_by_data)); }
        }

        private ObservableCollection<Event> _g_events_filtrated_by_date;
        public ObservableCollection<Event> g_events_filtrated_by_date
        {
            get { return _g_events_filtrated_by_date; }
            set { _g_events_filtrated_by_date = value; OnPropertyChanged(nameof(g_events_filtrated_by_date)); }
        }
        #endregion Lista zdarzeń

        /// <summary>
        /// Channels A and B each have their own object collection and entry collection. Replacing
        /// one notifies only the bindings to that property.
        /// </summary>
        private ObservableCollection<Object_item> _object_Chan_A_Controller_Tab;
        public ObservableCollection<Object_item> Object_Chan_A_Controller_Tab
        {
            get { return _object_Chan_A_Controller_Tab; }
            set { _object_Chan_A_Controller_Tab = value; OnPropertyChanged(nameof(Object_Chan_A_Controller_Tab)); }
        }

        private ObservableCollection<Object_item> _object_Chan_B_Controller_Tab;
        public ObservableCollection<Object_item> Object_Chan_B_Controller_Tab
        {
            get { return _object_Chan_B_Controller_Tab; }
            set { _object_Chan_B_Controller_Tab = value; OnPropertyChanged(nameof(Object_Chan_B_Controller_Tab)); }
        }

        /// <summary>
        /// The entry collections for the two channels follow the same rules: null at first, and
        /// notifying only under their own names.
        /// </summary>
        private ObservableCollection<Entry_item> _entry_Chan_A_Controller_Tab;
        public ObservableCollection<Entry_item> Entry_Chan_A_Controller_Tab
        {
            get { return _entry_Chan_A_Controller_Tab; }
            set { _entry_Chan_A_Controller_Tab = value; OnPropertyChanged(nameof(Entry_Chan_A_Controller_Tab)); }
        }

        private ObservableCollection<Entry_item> _entry_Chan_B_Controller_Tab;
        public ObservableCollection<Entry_item> Entry_Chan_B_Controller_Tab
        {
            get { return _entry_Chan_B_Controller_Tab; }
            set { _entry_Chan_B_Controller_Tab = value; OnPropertyChanged(nameof(Entry_Chan_B_Controller_Tab)); }
        }

        
        #endregion - Object getters and setters

        /// <summary>
        /// Static auto-properties, so one value is shared by every MainViewModel instance and no
        /// PropertyChanged is raised. A bound view would not see changes. As uint, they wrap to 0
        /// if incremented past uint.MaxValue in an unchecked context.
        /// </summary>
        public static uint count_of_logs { get; set; }
        public static uint count_of_package { get; set; }

        /// <summary>
        /// Private ints that start at 0 and are not bound to the view. Their A, B and Pin suffixes
        /// match the MonoTime A, MonoTime B and Pin caret properties.
        /// </summary>
        private int auxilary_idx_A;
        private int auxilary_idx_B;
        private int auxilary_idx_Pin;

        #region Status getters and setters
        #region Labels
        /// <summary>
        /// The label text properties notify on every set. Their values can be null until first
        /// assigned, and a Label shows nothing for null content.
        /// </summary>
        public string NazwaOtwartegoPliku_Content
        {
            get { return _nazwaOtwartegoPliku_Content; }
            set { _nazwaOtwartegoPliku_Content = value; OnPropertyChanged(nameof(NazwaOtwartegoPliku_Content)); }
        }

        /// <summary>
        /// Object and entry numbers are held as strings, so they are display text; using them as
        /// numbers needs parsing.
        /// </summary>
        public string Label_chan_A_object_number_value_Content
        {
            get { return _label_chan_A_object_number_value_Content; }
            set { _label_chan_A_object_number_value_Content = value; OnPropertyChanged(nameof(Label_chan_A_object_number_value_Content)); }
        }

        public string Label_chan_A_entry_number_value_Content
        {
            get { return _label_chan_A_entry_number_value_Content; }
            set { _label_chan_A_entry_number_value_Content = value; OnPropertyChanged(nameof(Label_chan_A_entry_number_value_Content)); }
        }

        public string Label_chan_A_object_name_value_Content
        {
            get { return _label_chan_A_object_name_value_Content; }
            set { _label_chan_A_object_name_value_Content = value; OnPropertyChanged(nameof(Label_chan_A_object_name_value_Content)); }
        }

        public string Label_chan_A_entry_name_value_Content
        {
            get { return _label_chan_A_entry_name_value_Content; }
            set { _label_chan_A_entry_name_value_Content = value; OnPropertyChanged(nameof(Label_chan_A_entry_name_value_Content)); }
        }

        /// <summary>
        /// The channel A colour is an int, not a Brush, so the binding side turns the number into a
        /// colour.
        /// </summary>
        public int Label_chan_A_Content_Color
        {
            get { return _label_chan_A_Content_Color; }
            set { _label_chan_A_Content_Color = value; OnPropertyChanged(nameof(Label_chan_A_Content_Color)); }
        }

        public string Label_chan_B_object_number_value_Content
        {
            get { return _label_chan_B_object_number_value_Content; }
            set { _label_chan_B_object_number_value_Content = value; OnPropertyChanged(nameof(Label_chan_B_object_number_value_Content)); }
        }

        public string Label_chan_B_entry_number_value_Content
        {
            get { return _label_chan_B_entry_number_value_Content; }
            set { _label_chan_B_entry_number_value_Content = value; OnPropertyChanged(nameof(Label_chan_B_entry_number_value_Content)); }
        }
       
        public string Label_chan_B_object_name_value_Content
        {  
            get { return _label_chan_B_object_name_value_Content; }
            set { _label_chan_B_object_name_value_Content = value; OnPropertyChanged(nameof(Label_chan_B_object_name_value_Content)); }
        }

        public string Label_chan_B_entry_name_value_Content
        {
            get { return _label_chan_B_entry_name_value_Content; }
            set { _label_chan_B_entry_name_value_Content = value; OnPropertyChanged(nameof(Label_chan_B_entry_name_value_Content)); }
        }

        public int Label_chan_B_Content_Color
        {
            get { return _label_chan_B_Content_Color; }
            set { _label_chan_B_Content_Color = value; OnPropertyChanged(nameof(Label_chan_B_Content_Color)); }
        }

        /// <summary>
        /// The application, controller, connection and controller-application statuses are separate
        /// strings, each paired with a style property of its own.
        /// </summary>
        public string Label_application_status_Content
        {
            get { return _label_application_status_Content; }
            set { _label_application_status_Content = value; OnPropertyChanged(nameof(Label_application_status_Content)); }
        }

        public string Label_controller_state_Content
        {
            get { return _label_controller_state_Content; }
            set { _label_controller_state_Content = value; OnPropertyChanged(nameof(Label_controller_state_Content)); }
        }

        public string Label_controller_application_status_Content
        {
            get { return _label_controller_application_status_Content; }
            set { _label_controller_application_status_Content = value; OnPropertyChanged(nameof(Label_controller_application_status_Content)); }
        }

        public string Label_connection_status_Content
        {
            get { return _label_connection_status_Content; }
            set { _label_connection_status_Content = value; OnPropertyChanged(nameof(Label_connection_status_Content)); }
        }

        /// <summary>
        /// The only label setter here that also calls CommandManager.InvalidateRequerySuggested.
        /// Commands whose CanExecute depends on the controller status re-check as soon as this text
        /// changes.
        /// </summary>
        public string Label_controller_status_Content
        {   
            get { return _label_controller_status_Content; }
            set { _label_controller_status_Content = value; OnPropertyChanged(nameof(Label_controller_status_Content)); 
                CommandManager.InvalidateRequerySuggested();}
        }

        public string Label_controller_ver_Content
        {
            get { return _label_controller_ver_Content; }
            set { _label_controller_ver_Content = value; OnPropertyChanged(nameof(Label_controller_ver_Content)); }
        }

        public string Label_controller_data_Content
        {
            get { return _label_controller_data_Content; }
            set { _label_controller_data_Content = value; OnPropertyChanged(nameof(Label_controller_data_Content)); }
        }

        /// <summary>
        /// The controller PIN label is plain display text. Assigning it only notifies the view.
        /// </summary>
        public string Label_controller_pin_Content
        {
            get { return _label_controller_pin_Content; }
            set { _label_controller_pin_Content = value; OnPropertyChanged(nameof(Label_controller_pin_Content)); }
        }
        #endregion Labels

        #region CheckBoxes
        /// <summary>
        /// Setting these checkbox properties from code updates the bound boxes; the setters do
        /// nothing else.
        /// </summary>
        public bool CheckBox_remote_bistable_a_IsChecked
        {
            get { return _checkBox_remote_bistable_a_IsChecked; }
            set { _checkBox_remote_bistable_a_IsChecked = value; OnPropertyChanged(nameof(CheckBox_remote_bistable_a_IsChecked)); }
        }

        public bool CheckBox_remote_monostable_a_IsChecked
        {
            get { return _checkBox_remote_monostable_a_IsChecked; }
            set { _checkBox_remote_monostable_a_IsChecked = value; OnPropertyChanged(nameof(CheckBox_remote_monostable_a_IsChecked)); }
        }

        public bool CheckBox_remote_bistable_b_IsChecked
        {
            get { return _checkBox_remote_bistable_b_IsChecked; }
            set { _checkBox_remote_bistable_b_IsChecked = value; OnPropertyChanged(nameof(CheckBox_remote_bistable_b_IsChecked)); }
        }

        public bool CheckBox_remote_monostable_b_IsChecked
        {
            get { return _checkBox_remote_monostable_b_IsChecked; }
            set { _checkBox_remote_monostable_b_IsChecked = value; OnPropertyChanged(nameof(CheckBox_remote_monostable_b_IsChecked)); }
        }

        /// <summary>
        /// The buzzer, used-card and multi-object flags are plain bools that start false and notify
        /// on every set.
        /// </summary>
        public bool CheckBox_buzzer_IsChecked
        {
            get { return _checkBox_buzzer_IsChecked; }
            set { _checkBox_buzzer_IsChecked = value; OnPropertyChanged(nameof(CheckBox_buzzer_IsChecked)); }
        }

        public bool CheckBox_usedCard_IsChecked
        {
            get { return _checkBox_usedCard_IsChecked; }
            set { _checkBox_usedCard_IsChecked = value; OnPropertyChanged(nameof(CheckBox_usedCard_IsChecked)); }
        }

        public bool CheckBox_MultiObject_IsChecked
        {
            get { return _checkBox_MultiObject_IsChecked; }
            set { _checkBox_MultiObject_IsChecked = value; OnPropertyChanged(nameof(CheckBox_MultiObject_IsChecked)); }
        }

        /// <summary>
        /// Holds only the tick state for channel A programming. The separate Checked/UnChecked
        /// commands for this channel are what carry any reaction.
        /// </summary>
        public bool Program_Channel_A_CheckBox
        {
            get { return _program_Channel_A_CheckBox; }
            set { _program_Channel_A_CheckBox = value; OnPropertyChanged(nameof(Program_Channel_A_CheckBox)); }
        }

        public bool Program_Channel_B_CheckBox
        {
            get { return _program_Channel_B_CheckBox; }
            set { _program_Channel_B_CheckBox = value; OnPropertyChanged(nameof(Program_Channel_B_CheckBox)); }
        }

        /// <summary>
        /// The permanent-card tick state. It is paired with the CheckBox_PermCard Checked/UnChecked
        /// commands.
        /// </summary>
        public bool Perm_card_CheckBox
        {
            get { return _perm_card_CheckBox; }
            set { _perm_card_CheckBox = value; OnPropertyChanged(nameof(Perm_card_CheckBox)); }
        }
        #endregion CheckBoxes

        #region TextBoxes

        /// <summary>
        /// Monostable times are kept as text, so every use as a number has to parse it. The setter
        /// accepts any string, including null.
        /// </summary>
        public string TextBox_remote_mono_time_a_Text
        {
            get { return _textBox_remote_mono_time_a_Text; }
            set { _textBox_remote_mono_time_a_Text = value; OnPropertyChanged(nameof(TextBox_remote_mono_time_a_Text)); }
        }

        public string TextBox_remote_mono_time_b_Text
        {
            get { return _textBox_remote_mono_time_b_Text; }
            set { _textBox_remote_mono_time_b_Text = value; OnPropertyChanged(nameof(TextBox_remote_mono_time_b_Text)); }
        }

        /// <summary>
        /// The maximum object count is also text, with no range check in the setter against
        /// max_enterances or anything else.
        /// </summary>
        public string TextBox_max_object_count_Text
        {
            get { return _textBox_max_object_count_Text; }
            set { _textBox_max_object_count_Text = value; OnPropertyChanged(nameof(TextBox_max_object_count_Text)); }
        }

        public string Browser_object_Text
        {
            get { return _browser_object_Text; }
            set { _browser_object_Text = value; OnPropertyChanged(nameof(Browser_object_Text)); }
        }

        /// <summary>
        /// Has its own backing field and its own notification name, so text typed into one search
        /// box never appears in the other.
        /// </summary>
        public string ObjectBrowser // Different from Browser_object_Text
        {
            get { return _objectBrowser; }
            set { _objectBrowser = value; OnPropertyChanged(nameof(ObjectBrowser)); }
        }

        /// <summary>
        /// Tag owner fields are plain strings with no validation in the setters. Whatever is
        /// assigned, null included, is stored and shown.
        /// </summary>
        public string TextBox_tagowner_name_Text
        {
            get { return _textBox_tagowner_name_Text; }
            set { _textBox_tagowner_name_Text = value; OnPropertyChanged(nameof(TextBox_tagowner_name_Text)); }
        }

        public string TextBox_tagowner_surname_Text
        {
            get { return _textBox_tagowner_surname_Text; }
            set { _textBox_tagowner_surname_Text = value; OnPropertyChanged(nameof(TextBox_tagowner_surname_Text)); }
        }

        public string TextBox_tagowner_address_Text
        {
            get { return _textBox_tagowner_address_Text; }
            set { _textBox_tagowner_address_Text = value; OnPropertyChanged(nameof(TextBox_tagowner_address_Text)); }
        }

        public string TextBox_tagowner_phone_number_Text
        {
            get { return _textBox_tagowner_phone_number_Text; }
            set { _textBox_tagowner_phone_number_Text = value; OnPropertyChanged(nameof(TextBox_tagowner_phone_number_Text)); }
        }

        /// <summary>
        /// The signature and description are stored exactly as assigned, with no trimming or length
        /// check.
        /// </summary>
        public string TextBox_tag_image_signature_Text
        {
            get { return _textBox_tag_image_signature_Text; }
            set { _textBox_tag_image_signature_Text = value; OnPropertyChanged(nameof(TextBox_tag_image_signature_Text)); }
        }

        public string TextBox_tag_description
        {
            get { return _textBox_tag_description; }
            set { _textBox_tag_description = value; OnPropertyChanged(nameof(TextBox_tag_description)); }
        }

        /// <summary>
        /// Caret positions are ints that notify on set, so a view that binds to them follows cursor
        /// moves made here.
        /// </summary>
        public int TextBox_MonoTime_A_CaretIdx
        {
            get { return _textBox_MonoTime_A_CaretIdx; }
            set { _textBox_MonoTime_A_CaretIdx = value; OnPropertyChanged(nameof(TextBox_MonoTime_A_CaretIdx)); }
        }

        public int TextBox_MonoTime_B_CaretIdx
        {
            get { return _textBox_MonoTime_B_CaretIdx; }
            set { _textBox_MonoTime_B_CaretIdx = value; OnPropertyChanged(nameof(TextBox_MonoTime_B_CaretIdx)); }
        }

        public int TextBox_Pin_CaretIdx
        {
            get { return _textBox_Pin_CaretIdx; }
            set { _textBox_Pin_CaretIdx = value; OnPropertyChanged(nameof(TextBox_Pin_CaretIdx)); }
        }

        /// <summary>
        /// The programming counter is held as text, so any arithmetic on it needs parsing first.
        /// </summary>
        public string TextBox_tag_programming_counter_Text
        {
            get { return _textBox_tag_programming_counter_Text; }
            set { _textBox_tag_programming_counter_Text = value; OnPropertyChanged(nameof(TextBox_tag_programming_counter_Text)); }
        }

        #endregion
        #endregion


        /// <summary>
        /// A plain field, not a notifying property. It starts false, and no binding sees it change;
        /// only code in this class reads or writes it.
        /// </summary>
        bool g_database_is_clearing = false;

        #endregion Getters and Setters
    }
}
