/*
 * Sets up the main view model: its starting field values and its startup sequence. Field
 * initializers run first and read the shared styles and logo from the application's resources. The
 * constructor then shows the window and creates the RFID reader, the controller logic, the owned
 * dialogs, the bound collections and one command per UI action. Next it checks the license. With a
 * valid license it reads the master key and theme, opens or creates the working database and loads
 * its objects, then starts the reader and controller threads. Without a license it shows only the
 * activation window. On every path it then writes the default settings into
 * Controller.Configuration and starts the timers.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Microsoft.Win32;
using RFID_Aplikacja_Klienta_ElviDex.Commands;
using RFID_Aplikacja_Klienta_ElviDex.Models;
using RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces;
using RFID_Aplikacja_Klienta_ElviDex.Views;

namespace RFID_Aplikacja_Klienta_ElviDex.ViewModels
{
    public partial class MainViewModel : INotifyPropertyChanged
    {
        #region global variables
        // logo
        BitmapImage _logo = (BitmapImage)Application.Current.Resources["LogoTopper"];

        // styles
        System.Windows.Style _windowsStyle = (System.Windows.Style)System.Windows.Application.Current.Resources["WindowStyle"];

        /// <summary>
        /// Like every style field here, this is read once through the Application.Current.Resources
        /// indexer while the object is built, before the constructor body runs. Application.Current
        /// and its merged resources must already exist by then.
        /// </summary>
        System.Windows.Style _tabControlsStyle = (System.Windows.Style)Application.Current.Resources["TabControlStyle"];

        System.Windows.Style _tabItemsStyle = (System.Windows.Style)Application.Current.Resources["rsTabItemStyle"];

        System.Windows.Style _buttonsStyle = (System.Windows.Style)Application.Current.Resources["MenuButtonStyle"];

        System.Windows.Style _rs_buttonsStyle = (System.Windows.Style)Application.Current.Resources["rs_MenuButtonStyle"];

        System.Windows.Style _rs_buttonsStyle_2 = (System.Windows.Style)Application.Current.Resources["rs_MenuButtonStyle_2"];

        System.Windows.Style _labelsStyle = (System.Windows.Style)Application.Current.Resources["LabelStyle"];

        System.Windows.Style _labelsStyle_2 = (System.Windows.Style)Application.Current.Resources["LabelStyle_2"];

        /// <summary>
        /// This and the next four status-label fields all start from the same LabelStyle_Red
        /// resource. They are separate fields, so reassigning one leaves the others unchanged.
        /// </summary>
        System.Windows.Style _labelsStyle_ControllerState = (System.Windows.Style)Application.Current.Resources["LabelStyle_Red"];

        System.Windows.Style _labelsStyle_ApplicationStatus = (System.Windows.Style)Application.Current.Resources["LabelStyle_Red"];

        System.Windows.Style _labelsStyle_ConnectionStatus = (System.Windows.Style)Application.Current.Resources["LabelStyle_Red"];

        System.Windows.Style _labelsStyle_ControllerApplicationStatus = (System.Windows.Style)Application.Current.Resources["LabelStyle_Red"];

        System.Windows.Style _labelsStyle_ControllerStatus = (System.Windows.Style)Application.Current.Resources["LabelStyle_Red"];

        System.Windows.Style _bordersStyle = (System.Windows.Style)Application.Current.Resources["BorderStyle"];

        System.Windows.Style _bordersStyle_2 = (System.Windows.Style)Application.Current.Resources["BorderStyle_2"];

        System.Windows.Style _bordersStyle_3 = (System.Windows.Style)Application.Current.Resources["BorderStyle_3"];

        System.Windows.Style _bordersStyle_4 = (System.Windows.Style)Application.Current.Resources["BorderStyle_4"];

        /// <summary>
        /// This takes the same BorderStyle key as _bordersStyle. In the same way, _gridsStyle_3
        /// shares GridStyle_2 and _textBoxesStyle_3 shares TextBoxStyle with an earlier field.
        /// </summary>
        System.Windows.Style _bordersStyle_5 = (System.Windows.Style)Application.Current.Resources["BorderStyle"];

        System.Windows.Style _gridsStyle = (System.Windows.Style)Application.Current.Resources["GridStyle"];

        System.Windows.Style _gridsStyle_2 = (System.Windows.Style)Application.Current.Resources["GridStyle_2"];

        System.Windows.Style _gridsStyle_3 = (System.Windows.Style)Application.Current.Resources["GridStyle_2"];

        System.Windows.Style _dataGridsStyle = (System.Windows.Style)Application.Current.Resources["dataGridStyle"];

        System.Windows.Style _textBoxesStyle = (System.Windows.Style)Application.Current.Resources["TextBoxStyle"];

        System.Windows.Style _textBoxesStyle_2 = (System.Windows.Style)Application.Current.Resources["TextBoxStyle_2"];

        System.Windows.Style _textBoxesStyle_3 = (System.Windows.Style)Application.Current.Resources["TextBoxStyle"];

        System.Windows.Style _textBlocksStyle = (System.Windows.Style)Application.Current.Resources["TextBlockStyle"];

        System.Windows.Style _comboBoxesStyle = (System.Windows.Style)Application.Current.Resources["rs_ComboBoxStyle"];

        System.Windows.Style _checkBoxesStyle = (System.Windows.Style)Application.Current.Resources["CheckBoxStyle"];

        // database
        private readonly database db = new database();
        // General
        private Boolean LightTheme = false;

        // Controller Tab

        private String _nazwaOtwartegoPliku_Content = "";

        // object chan A

        private String _label_chan_A_object_number_value_Content = "";

        private String _label_chan_A_entry_number_value_Content = "";

        private String _label_chan_A_object_name_value_Content = "";

        private String _label_chan_A_entry_name_value_Content = "";

        private int _label_chan_A_Content_Color = 2;

        // object chan B

        private String _label_chan_B_object_number_value_Content = "";

        private String _label_chan_B_entry_number_value_Content = "";

        private String _label_chan_B_object_name_value_Content = "";

        private String _label_chan_B_entry_name_value_Content = "";

        private int _label_chan_B_Content_Color = 2;

        // application status

        private String _label_application_status_Content = "Stan aplikacji";

        private String _label_controller_state_Content = "";

        private String _label_controller_application_status_Content = "";

        private String _label_connection_status_Content = "Oczekiwanie na konfigurator";

        private String _label_controller_status_Content = "Oczekiwanie na kontroler...";

        private String _label_controller_ver_Content = "-.-";

        private String _label_controller_data_Content = "-.-";

        private String _label_controller_pin_Content = "-.-";

        // Settings Tab

        private Boolean _checkBox_remote_bistable_a_IsChecked = false;

        private Boolean _checkBox_remote_monostable_a_IsChecked = true;

        private Boolean _checkBox_remote_bistable_b_IsChecked = false;

        private Boolean _checkBox_remote_monostable_b_IsChecked = true;

        /// <summary>
        /// The startup step copies this flag straight into Controller.Configuration.Buzzer.
        /// </summary>
        private Boolean _checkBox_buzzer_IsChecked = true;

        // Program Cards Tab

        private Boolean _checkBox_usedCard_IsChecked = false;

        private Boolean _checkBox_MultiObject_IsChecked = false;

        // Events Tab

        private Boolean _program_Channel_A_CheckBox = true;

        private Boolean _program_Channel_B_CheckBox = false;

        private Boolean _perm_card_CheckBox = true;

        private String _textBox_remote_mono_time_a_Text = "";

        private String _textBox_remote_mono_time_b_Text = "";

        private String _textBox_max_object_count_Text = "";

        private String _browser_object_Text = "";

        private String _objectBrowser = "";

        private String _textBox_tagowner_name_Text = "";

        private String _textBox_tagowner_surname_Text = "";

        private String _textBox_tagowner_address_Text = "";

        private String _textBox_tagowner_phone_number_Text = "";

        private String _textBox_tag_image_signature_Text = "";

        private String _textBox_tag_description = "";

        private int _textBox_MonoTime_A_CaretIdx = 0;

        private int _textBox_MonoTime_B_CaretIdx = 0;

        private int _textBox_Pin_CaretIdx = 0;

        private String _textBox_tag_programming_counter_Text = "0";

        /// <summary>
        /// Index 3 is the last entry of the antenna power table in the constructor. If the index is
        /// left as is, startup sets Ant_power to 2600.
        /// </summary>
        private int _comboBox_power_ant_SelectedIndex = 3;

        private int _comboBox_Hour_SelectedIndex = 0;

        private int _comboBox_Minute_SelectedIndex = 0;

        /// <summary>
        /// A SelectedIndex of -1 means no row is selected, which is the WPF convention. The entries
        /// and cards grids start the same way.
        /// </summary>
        private int _dataGrid_Objects_SelectedIndex = -1;

        private int _dataGrid_Entries_SelectedIndex = -1;

        private int _dataGrid_cards_SelectedIndex = -1;

        private int _tabControl_SelectedIndex = 0;

        /// <summary>
        /// Both filter dates take the time at which the view model is constructed, so the initial
        /// range covers that single moment.
        /// </summary>
        private DateTime _date_from_SelectedDate = DateTime.Now;

        private DateTime _date_to_SelectedDate = DateTime.Now;

        /// <summary>
        /// The card expiry starts as a fixed value far in the future.
        /// </summary>
        private DateTime _card_expiry_date = new DateTime(2502, 06, 26, 15, 45, 00);

        private String userFileName = "";

        private Boolean _pin_change_lock = false;
        #endregion

        #region class constructors
        /// <summary>
        /// The window is passed in as IWindowCmM but cast to System.Windows.Window for each
        /// dialog's Owner. The object passed in must therefore derive from Window, or those casts
        /// throw InvalidCastException.
        /// </summary>
        public MainViewModel(IWindowCmM Window)
        {
            _window = Window;
            // The main window is shown before the license check. If no license exists, it is
            // hidden again further down.
            _window.ShowWindow();

            // The reader and controller objects are created on every path, but their threads are
            // started only when a correct license is loaded.
            Rfid_reader = new Rfid_Reader();
            Controller = new Controller_logic();

            // Each dialog is created once and reused. Setting Owner to the main window keeps the
            // dialog above it and minimizes it along with it.
            Window_Create_New_Object = new Window_create_new_object(LightTheme, db, g_MKey) { Owner = (System.Windows.Window)_window };

            Window_Edit_Object = new Window_edit_object(LightTheme) { Owner = (System.Windows.Window)_window };

            Window_Edit_Entry = new Window_edit_entry(LightTheme, null) { Owner = (System.Windows.Window)_window };

            Window_License_Activation = new Window_license_activation() { Owner = (System.Windows.Window)_window };

            Window_Requests = new Window_requests("", LightTheme) { Owner = (System.Windows.Window)_window };

            // These collections are created empty so that bindings have non-null targets from the
            // start. A successful license load later replaces g_Objects_list with the objects read
            // from the database.
            g_Objects_list = new ObservableCollection<Object_item>();

            g_Entries_list = new ObservableCollection<Entry_item>();

            g_Selected_objects_list = new ObservableCollection<Selected_object_entry_item>();

            g_events = new ObservableCollection<Event>();

            g_events_filtrated_by_data = new ObservableCollection<Event>();

            g_events_filtrated_by_date = new ObservableCollection<Event>();

            Object_Chan_A_Controller_Tab = new ObservableCollection<Object_item>();

            Object_Chan_B_Controller_Tab = new ObservableCollection<Object_item>();

            Entry_Chan_A_Controller_Tab = new ObservableCollection<Entry_item>();

            Entry_Chan_B_Controller_Tab = new ObservableCollection<Entry_item>();

            // initialize commands ***************************************

            //General

            CloseThisWindowCommand = new RelayCommand(CloseThisWindow, CanCloseThisWindow);

            MinimizeThisWindowCommand = new RelayCommand(MinimizeThisWindow, CanMinimizeThisWindow);

            MaximizeThisWindowCommand = new RelayCommand(MaximizeThisWindow, CanMaximizeThisWindow);

            ChangeThemeThisWindowCommand = new RelayCommand(ChangeThemeThisWindow, CanChangeThemeThisWindow);


            //Main Tab

            TabObjectsSelectedCommand = new RelayCommand(TabObjectsSelected, CanTabObjectsSelected);

            TabCardsSelectedCommand = new RelayCommand(TabCardsSelected, CanTabCardsSelected);

            DataGridObjects_MouseDoubleClickCommand = new RelayCommand(DataGridObjectsMouseDoubleClick, CanDataGridObjectsMouseDoubleClick);

            DataGridObjects_SelectedCellsChangedCommand = new RelayCommand(DataGridObjects_SelectedCellsChanged, CanDataGridObjects_SelectedCellsChanged);

            // RelayTypeCommand<KeyEventArgs> casts the command parameter to KeyEventArgs in both
            // CanExecute and Execute. The binding must pass the key event args, because any other
            // non-null type throws InvalidCastException.
            DataGridObjects_PreviewKeyDownCommand = new RelayTypeCommand<KeyEventArgs>(DataGridObjects_PreviewKeyDown, CanDataGridObjects_PreviewKeyDown);

            Program_Channel_A_CheckedCommand = new RelayCommand(Program_Channel_A_Checked, CanProgram_Channel_A_Checked);

            Program_Channel_A_UnCheckedCommand = new RelayCommand(Program_Channel_A_UnChecked, CanProgram_Channel_A_UnChecked);

            Program_Channel_B_CheckedCommand = new RelayCommand(Program_Channel_B_Checked, CanProgram_Channel_B_Checked);

            Program_Channel_B_UnCheckedCommand = new RelayCommand(Program_Channel_B_UnChecked, CanProgram_Channel_B_UnChecked);

            DataGridEntries_MouseDoubleClickCommand = new RelayCommand(DataGridEntries_MouseDoubleClick, CanDataGridEntries_MouseDoubleClick);

            DataGridEntries_PreviewKeyDownCommand = new RelayTypeCommand<KeyEventArgs>(DataGridEntries_PreviewKeyDown, CanDataGridEntries_PreviewKeyDown);

            BrowserObject_TextChangedCommand = new RelayCommand(BrowserObject_TextChanged, CanBrowserObject_TextChanged);

            CreateNewObjectCommand = new RelayCommand(CreateNewObject, CanCreateNewObject);

            UploadCardsToControllerCommand = new RelayCommand(UploadCardsToController, CanUploadCardsToController);

            ClearDataBaseCommand = new RelayCommand(ClearDataBase, CanClearDataBase);

            ExportBaseCommand = new RelayCommand(ExportBase, CanExportBase);

            RemoveObjectCommand = new RelayCommand(RemoveObject, CanRemoveObject);

            RemoveEntryCommand = new RelayCommand(RemoveEntry, CanRemoveEntry);

            EditObjectCommand = new RelayCommand(EditObject, CanEditObject);

            AddEntryCommand = new RelayCommand(AddEntry, CanAddEntry);

            EditEntryCommand = new RelayCommand(EditEntry, CanEditEntry);

            LoadBackupDatabaseCommand = new RelayCommand(LoadBackupDatabase, CanLoadBackupDatabase);

            ShowObjectKeyCommand = new RelayCommand(ShowObjectKey, CanShowObjectKey);

            BurnCardImageCommand = new RelayCommand(BurnCardImage, CanBurnCardImage);

            ReadCardImageCommand = new RelayCommand(ReadCardImage, CanReadCardImage);

            CreateCardImageCommand = new RelayCommand(CreateCardImage, CanCreateCardImage);

            TextBoxTagOwnerPhoneNumber_KeyDownCommand = new RelayTypeCommand<KeyEventArgs>(TextBoxTagOwnerPhoneNumber_KeyDown, CanTextBoxTagOwnerPhoneNumber_KeyDown);

            TextBoxTagOwnerPhoneNumber_TextChangedCommand = new RelayCommand(TextBoxTagOwnerPhoneNumber_TextChanged, CanTextBoxTagOwnerPhoneNumber_TextChanged);

            AddObjectToCardCommand = new RelayCommand(AddObjectToCard, CanAddObjectToCard);

            RemoveObjectFromCardCommand = new RelayCommand(RemoveObjectFromCard, CanRemoveObjectFromCard);

            ClearFormCommand = new RelayCommand(ClearForm, CanClearForm);

            DataGridObjectsInCard_PreviewKeyDownCommand = new RelayTypeCommand<KeyEventArgs>(DataGridObjectsInCard_PreviewKeyDown, CanDataGridObjectsInCard_PreviewKeyDown);

            ExpiryDateChangedCommand = new RelayCommand(ExpiryDateChanged, CanExpiryDateChanged);

            CheckBox_PermCard_CheckedCommand = new RelayCommand(CheckBox_PermCard_Checked, CanCheckBox_PermCard_Checked);

            CheckBox_PermCard_UnCheckedCommand = new RelayCommand(CheckBox_PermCard_UnChecked, CanCheckBox_PermCard_UnChecked);

            //Controller Tab

            ClearProgrammingCounterCommand = new RelayCommand(ClearProgrammingCounter, CanClearProgrammingCounter);

            TabControllerSelectedCommand = new RelayCommand(TabControllerSelected, CanTabControllerSelected);

            LoadConfigurationCommand = new RelayCommand(LoadConfiguration, CanLoadConfiguration);

            SaveConfigurationCommand = new RelayCommand(SaveConfiguration, CanSaveConfiguration);

            LoadDefaultConfugurationCommand = new RelayCommand(LoadDefaultConfuguration, CanLoadDefaultConfuguration);

            SelectObjectForControllerCommand = new RelayCommand(SelectObjectForController, CanSelectObjectForController);

            SelectObjectForController_B_Command = new RelayCommand(SelectObjectForController_B, CanSelectObjectForController_B);

            CheckBoxRemoteBistable_A_CheckedCommand = new RelayCommand(CheckBoxRemoteBistable_A_Checked, CanCheckBoxRemoteBistable_A_Checked);

            CheckBoxRemoteBistable_A_UnCheckedCommand = new RelayCommand(CheckBoxRemoteBistable_A_UnChecked, CanCheckBoxRemoteBistable_A_UnChecked);

            CheckBoxRemoteMonostable_A_CheckedCommand = new RelayCommand(CheckBoxRemoteMonostable_A_Checked, CanCheckBoxRemoteMonostable_A_Checked);

            CheckBoxRemoteMonostable_A_UnCheckedCommand = new RelayCommand(CheckBoxRemoteMonostable_A_UnChecked, CanCheckBoxRemoteMonostable_A_UnChecked);

            CheckBoxRemoteBistable_B_CheckedCommand = new RelayCommand(CheckBoxRemoteBistable_B_Checked, CanCheckBoxRemoteBistable_B_Checked);

            CheckBoxRemoteBistable_B_UnCheckedCommand = new RelayCommand(CheckBoxRemoteBistable_B_UnChecked, CanCheckBoxRemoteBistable_B_UnChecked);

            CheckBoxRemoteMonostable_B_CheckedCommand = new RelayCommand(CheckBoxRemoteMonostable_B_Checked, CanCheckBoxRemoteMonostable_B_Checked);

            CheckBoxRemoteMonostable_B_UnCheckedCommand = new RelayCommand(CheckBoxRemoteMonostable_B_UnChecked, CanCheckBoxRemoteMonostable_B_UnChecked);

            ActivateChannel_A_Command = new RelayCommand(ActivateChannel_A, CanActivateChannel_A);

            ActivateChannel_B_Command = new RelayCommand(ActivateChannel_B, CanActivateChannel_B);

            //Events Tab

            ExportCSVCommand = new RelayCommand(ExportCSV, CanExportCSV);

            ImportCSVCommand = new RelayCommand(ImportCSV, CanImportCSV);

            SetDateFromCommand = new RelayCommand(SetDateFrom, CanSetDateFrom);

            SetDateToCommand = new RelayCommand(SetDateTo, CanSetDateTo);

            CheckBoxDateEvent_CheckedCommand = new RelayCommand(CheckBoxDateEvent_Checked, CanCheckBoxDateEvent_Checked);

            CheckBoxDateEvent_UnCheckedCommand = new RelayCommand(CheckBoxDateEvent_UnChecked, CanCheckBoxDateEvent_UnChecked);

            TextBox_MonoTime_A_FilterTextCommand = new RelayCommand(TextBox_MonoTime_A_FilterText, CanTextBox_MonoTime_A_FilterText);

            TextBox_MonoTime_B_FilterTextCommand = new RelayCommand(TextBox_MonoTime_B_FilterText, CanTextBox_MonoTime_B_FilterText);

            TextBox_Pin_FilterTextCommand = new RelayCommand(TextBox_Pin_FilterText, CanTextBox_Pin_FilterText);

            ChangePinCommand = new RelayCommand(ChangePin, CanChangePin);

            // initialize commands ***************************************

            // check license

            if (Models.License.License_is_exists())
            {
                // When a license file exists but License_is_correct returns false, neither branch
                // below runs. No threads start, no database loads and the activation window is not
                // shown, yet the default configuration and timers are still set up.
                if (Models.License.License_is_correct())
                {
                    // odczyt licencji
                    XDocument loadedLic = null;
                    
                    // file paths
                    String userDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    // Both files are looked up under the current user's roaming ApplicationData
                    // folder. The database path is later stored in db.g_database_file_name.
                    String userFileName = Path.Combine(userDataFolder, "BRIRAZO\\Smart_UHF_ID\\Lic.xml");
                    String userFileName2 = Path.Combine(userDataFolder, "BRIRAZO\\Smart_UHF_ID\\Working_DataBase.xml");

                    // Any load error is swallowed here and leaves loadedLic null. The reader and
                    // controller threads and the handshake still run after that.
                    try
                    {
                        // wczytanie licencji
                        loadedLic = XDocument.Load(userFileName);
                    }
                    catch { }
                    // Element(...).Value calls below run outside the try block. A license file
                    // missing Record, MasterKey or Theme throws NullReferenceException from this
                    // constructor.
                    if (loadedLic != null)
                    {
                        // wydobywanie danych z licencji

                        // wydobywanie master key
                        String getMasterKeyFromLic = loadedLic.Element("Record").Element("MasterKey").Value;

                        // tryb 
                        if (loadedLic.Element("Record").Element("Theme").Value == "Light")
                        {
                            LightTheme = false;
                        }
                        else
                        {
                            LightTheme = true;
                        }
                        // This runs once LightTheme has been set from the license, passing null as
                        // the command parameter.
                        ChangeThemeThisWindow(null);
                        // change MK ot byte[]
                        g_MKey = Common_functions.StringToByteArray(getMasterKeyFromLic);

                        // załadowanie DataBase

                        // wyznacznie scieżki
                        db.g_database_file_name = userFileName2;

                        // test istnienia
                        if (File.Exists(db.g_database_file_name))
                        {
                            // wczytanie z pliku
                            db.g_database = XDocument.Load(db.g_database_file_name);
                        }
                        else
                        {
                            // create db
                            db.Create_database(db.g_database_file_name); // tworzenie pliku DataBase
                        }
                        // This step needs g_MKey, which is converted from the license key just
                        // above, and db.g_database, which was either loaded from the existing file
                        // or built by Create_database. The empty list created earlier is replaced.
                        g_Objects_list = db.Load_objects_from_database_file(g_MKey, LightTheme);   // załadowanie BD
                        
                        //Ukrywanie ekranu aktywacji
                        Window_License_Activation.Hide();
                        
                        // uzupupelnienie danych do komunikacji programowania
                        Derive_app_password();

                        // The activation window has just been hidden, so the main window is made
                        // visible here.
                        _window.ShowWindow();
                    }

                    // uruchomienie procesdury sprawdzania kontrolera RFID
                    Rfid_reader.StartThread();
                    // Both worker threads are started before the reader state is set and before
                    // the handshake. Handshake therefore works against an already running
                    // controller thread.
                    Controller.StartThread();
                    // Right after its thread starts, the reader is put into the stoped state, so
                    // it does not begin in an active reading state.
                    Rfid_reader.Reader_state = Rfid_Reader.Rfid_reader_states.stoped;

                    // The handshake is attempted on every correct-license path, even when the
                    // license XML failed to load.
                    Controller.Handshake();
                }
            }
            else
            {
                // With no license file, only the activation window stays visible. The code below
                // still runs and fills in the controller defaults.
                _window.HideWindow();
                Window_License_Activation.Show();
            }




            // program startup (wargi brzegowe dla ustawień kontrolera)
            LoadDefaultConfuguration(null);

            // This block and everything after it run on every path, including when only the
            // activation window is open. A bistable channel gets Ch_a_mode false and a mono time
            // of 0. Otherwise the mode is true and the time comes from the text box.
            if (CheckBox_remote_bistable_a_IsChecked)
            {
                Controller.Configuration.Ch_a_mode = false; //Bistable
                Controller.Configuration.Ch_a_mono_time = 0;
            }
            else
            {
                Controller.Configuration.Ch_a_mode = true; //Monostable
                // UInt16.Parse throws FormatException on non-numeric text, including the field's
                // initial empty string, and OverflowException above 65535. The text must hold a
                // whole number by this point; for example "5" gives a mono time of 5.
                Controller.Configuration.Ch_a_mono_time = UInt16.Parse(TextBox_remote_mono_time_a_Text);
            }

            // Channel B follows the same rule as channel A, using its own checkbox and text box.
            if (CheckBox_remote_bistable_b_IsChecked)
            {
                Controller.Configuration.Ch_b_mode = false; //Bistable
                Controller.Configuration.Ch_b_mono_time = 0;
            }
            else
            {
                Controller.Configuration.Ch_b_mode = true; //Monostable
                Controller.Configuration.Ch_b_mono_time = UInt16.Parse(TextBox_remote_mono_time_b_Text);
            }

            // The buzzer setting is copied as a plain bool, with no conversion.
            Controller.Configuration.Buzzer = CheckBox_buzzer_IsChecked;

            // This guarantees Password is a 5-byte array rather than null before anything reads
            // Controller.Configuration.
            if (Controller.Configuration.Password == null)
            {
                Controller.Configuration.Password = new Byte[5];
            }

            // ustawienie daty i czasu
            Controller.Configuration.Date_time = DateTime.Now;

            // This maps the combo index to antenna power: 0 gives 1500, 1 gives 1800, 2 gives 2300
            // and 3 gives 2600. Any other index, such as -1 with nothing selected, leaves
            // Ant_power as it was.
            if (ComboBox_power_ant_SelectedIndex == 0)
            {
                Controller.Configuration.Ant_power = 1500;
            }
            else if (ComboBox_power_ant_SelectedIndex == 1)
            {
                Controller.Configuration.Ant_power = 1800;
            }
            else if (ComboBox_power_ant_SelectedIndex == 2)
            {
                Controller.Configuration.Ant_power = 2300;
            }
            else if (ComboBox_power_ant_SelectedIndex == 3)
            {
                Controller.Configuration.Ant_power = 2600;
            }

            // This clears the "Stan aplikacji" text the label started with, once startup has
            // finished.
            Label_application_status_Content = "";

            // The 200 ms and 5 min timers start at once. Timer_2s is only set up here, with a 2
            // second interval, and not started.
            Timer_200ms = new System.Windows.Threading.DispatcherTimer();
            // DispatcherTimer ticks on the UI thread's dispatcher, so tick handlers can touch
            // bound properties directly. TimeSpan(0,0,0,0,200) means days, hours, minutes,
            // seconds, then 200 milliseconds.
            Timer_200ms.Tick += new EventHandler(Timer_200ms_Tick);
            Timer_200ms.Interval = new TimeSpan(0, 0, 0, 0, 200);
            Timer_200ms.Start();

            Timer_2s = new System.Windows.Threading.DispatcherTimer();
            Timer_2s.Tick += new EventHandler(Timer_2s_Tick);
            Timer_2s.Interval = new TimeSpan(0, 0, 0, 02, 0);

            // TimeSpan(0,0,5,00,0) gives a five-minute interval. This timer starts at once, like
            // the 200 ms timer.
            Timer_5min = new System.Windows.Threading.DispatcherTimer();
            Timer_5min.Tick += new EventHandler(Timer_5min_Tick);
            Timer_5min.Interval = new TimeSpan(0, 0, 5, 00, 0);
            Timer_5min.Start();

            // Timer_20ms shows the upload progress; it runs only while the tags are being sent.
            Timer_20ms = new System.Windows.Threading.DispatcherTimer();
            // The Tick handler is attached once here. Starting and stopping the timer later does
            // not add handlers.
            Timer_20ms.Tick += new EventHandler(Timer_20ms_Tick);
            Timer_20ms.Interval = new TimeSpan(0, 0, 0, 0, 20);

            // programing button color state init
            Color_for_programming_button = Rfid_reader.GetColorForButton();
            // Both buttons start with the same color, taken from the reader's state just after it
            // was created or set to stoped.
            Color_for_reading_button = Rfid_reader.GetColorForButton();
        }
        #endregion

        #region global buffers
        // used to save non persistent data
        internal Byte[] BufferDoKomunikacjiZOdbiornikiem = new Byte[64];
        #endregion
    }
}
