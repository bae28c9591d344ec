#pragma warning disable 1591

namespace RFID_Aplikacja_Klienta_ElviDex.Views {
    using RFID_Aplikacja_Klienta_ElviDex.Controlls;
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Media3D;
    using System.Windows.Media.TextFormatting;
    
    
    /// <summary>
    /// MainWindow
    /// </summary>
    public class MainWindow : System.Windows.Window, RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces.IWindowCmM, System.Windows.Markup.IComponentConnector {
        
        
        #line 87 "..\..\..\Views\MainWindow.xaml"
        internal RFID_Aplikacja_Klienta_ElviDex.Views.MainWindow myMainView;
        
        #line default
        #line hidden
        
        
        #line 184 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Grid MainGrid;
        
        #line default
        #line hidden
        
        
        #line 198 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Media.ScaleTransform ApplicationScaleTransform;
        
        #line default
        #line hidden
        
        
        #line 202 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label label2;
        
        #line default
        #line hidden
        
        
        #line 209 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Button ExitButton;
        
        #line default
        #line hidden
        
        
        #line 239 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Button MinimalizeButton;
        
        #line default
        #line hidden
        
        
        #line 271 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Image logo;
        
        #line default
        #line hidden
        
        
        #line 278 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Button MaximizeeButton;
        
        #line default
        #line hidden
        
        
        #line 308 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label label_Copy;
        
        #line default
        #line hidden
        
        
        #line 316 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Button Button_change_theme;
        
        #line default
        #line hidden
        
        
        #line 353 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.TabControl TabControl_main;
        
        #line default
        #line hidden
        
        
        #line 354 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.TabItem TabItem_objects;
        
        #line default
        #line hidden
        
        
        #line 384 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Grid Foot_Grid;
        
        #line default
        #line hidden
        
        
        #line 701 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Border Border_Objects;
        
        #line default
        #line hidden
        
        
        #line 736 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Border Border_separator_one;
        
        #line default
        #line hidden
        
        
        #line 743 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Border Border_entries;
        
        #line default
        #line hidden
        
        
        #line 778 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Border Border_separator;
        
        #line default
        #line hidden
        
        
        #line 785 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Border Border_separator_two;
        
        #line default
        #line hidden
        
        
        #line 823 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Border Border_separator_three;
        
        #line default
        #line hidden
        
        
        #line 862 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label Label_browser_object;
        
        #line default
        #line hidden
        
        
        #line 870 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label NazwaOtwartegoPliku;
        
        #line default
        #line hidden
        
        
        #line 908 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label Label_controller_state;
        
        #line default
        #line hidden
        
        
        #line 918 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Button Button_create_new_object;
        
        #line default
        #line hidden
        
        
        #line 944 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Button Button_export_database;
        
        #line default
        #line hidden
        
        
        #line 967 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Button Button_remove_object;
        
        #line default
        #line hidden
        
        
        #line 995 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Button Button_edit_object;
        
        #line default
        #line hidden
        
        
        #line 1020 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Button Button_remove_entry;

        #line default
        #line hidden
        
        
        #line 1045 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Button Button_add_entry;
        
        #line default
        #line hidden
        
        
        #line 1073 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Button Button_edit_entry;
        
        #line default
        #line hidden
        
        
        #line 1105 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Button Button_load_backuped_database;
        
        #line default
        #line hidden
        
        
        #line 1133 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.DataGrid DataGrid_Objects;
        
        #line default
        #line hidden
        
        
        #line 1189 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.DataGrid DataGrid_Entries;
        
        #line default
        #line hidden
        
        
        #line 1243 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.TextBox Browser_object;
        
        #line default
        #line hidden
        
        
        #line 1262 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.TabItem controller;
        
        #line default
        #line hidden
        
        
        #line 1266 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Grid controller_grid;
        
        #line default
        #line hidden
        
        
        #line 1449 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Border Border_configuration;
        
        #line default
        #line hidden
        
        
        #line 1470 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Button Button_choose_object_A;
        
        #line default
        #line hidden
        
        
        #line 1490 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Button Button_choose_object_B;
        
        #line default
        #line hidden
        
        
        #line 1510 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Button Button_save_configuration;
        
        #line default
        #line hidden
        
        
        #line 1552 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Button Button_load_configuration;
        
        #line default
        #line hidden
        
        
        #line 1594 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Button Button_load_default_configuration;
        
        #line default
        #line hidden
        
        
        #line 1740 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Border Border_channels_controller;
        
        #line default
        #line hidden
        
        
        #line 1784 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label Label_channel_a;
        
        #line default
        #line hidden
        
        
        #line 1804 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Button Button_active_channel_A;
        
        #line default
        #line hidden
        
        
        #line 1825 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label Label_channel_a_bistable;
        
        #line default
        #line hidden
        
        
        #line 1837 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label Label_channel_a_info;
        
        #line default
        #line hidden
        
        
        #line 1862 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox CheckBox_remote_bistable_a;
        
        #line default
        #line hidden
        
        
        #line 1893 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label Label_channel_a_monostable;
        
        #line default
        #line hidden
        
        
        #line 1918 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox CheckBox_remote_monostable_a;
        
        #line default
        #line hidden
        
        
        #line 1953 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label Label_channel_a_monostable_time;
        
        #line default
        #line hidden
        
        
        #line 1976 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.TextBox TextBox_remote_mono_time_a;
        
        #line default
        #line hidden
        
        
        #line 2001 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.DataGrid DataGrid_entries;
        
        #line default
        #line hidden
        
        
        #line 2025 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.DataGrid DataGrid_entries_entries;
        
        #line default
        #line hidden
        
        
        #line 2048 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label Label_channel_b;
        
        #line default
        #line hidden
        
        
        #line 2068 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Button Button_active_channel_B;
        
        #line default
        #line hidden
        
        
        #line 2089 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label Label_channel_b_bistable;
        
        #line default
        #line hidden
        
        
        #line 2101 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label Label_channel_b_info;
        
        #line default
        #line hidden
        
        
        #line 2126 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox CheckBox_remote_bistable_b;
        
        #line default
        #line hidden
        
        
        #line 2157 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label Label_channel_b_monostable;
        
        #line default
        #line hidden
        
        
        #line 2182 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox CheckBox_remote_monostable_b;
        
        #line default
        #line hidden
        
        
        #line 2217 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label Label_channel_b_monostable_time;
        
        #line default
        #line hidden
        
        
        #line 2240 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.TextBox TextBox_remote_mono_time_b;
        
        #line default
        #line hidden
        
        
        #line 2265 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.DataGrid DataGrid_entries_B;
        
        #line default
        #line hidden
        
        
        #line 2289 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.DataGrid DataGrid_entries_entries_B;
        
        #line default
        #line hidden
        
        
        #line 2311 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label Info_label_label;
        
        #line default
        #line hidden
        
        
        #line 2332 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label Label_version_software;
        
        #line default
        #line hidden
        
        
        #line 2361 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label Label_controller_ver;
        
        #line default
        #line hidden
        
        
        #line 2386 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label Label_pin;
        
        #line default
        #line hidden
        
        
        #line 2418 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.TextBox Label_controller_pin;
        
        #line default
        #line hidden
        
        
        #line 2466 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Button Change_Pin_Button;
        
        #line default
        #line hidden
        
        
        #line 2490 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label Label_data;
        
        #line default
        #line hidden
        
        
        #line 2512 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label Label_controller_data;
        
        #line default
        #line hidden
        
        
        #line 2533 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label Label_buzzer_on_off;
        
        #line default
        #line hidden
        
        
        #line 2554 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox CheckBox_buzzer;
        
        #line default
        #line hidden
        
        
        #line 2580 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label Label_ant_power;
        
        #line default
        #line hidden
        
        
        #line 2605 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label Label_ant_power_info;
        
        #line default
        #line hidden
        
        
        #line 2635 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.ComboBox ComboBox_power_ant;
        
        #line default
        #line hidden
        
        
        #line 2686 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Grid Grid_foot_controller;
        
        #line default
        #line hidden
        
        
        #line 2753 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label Label_controller_status;
        
        #line default
        #line hidden
        
        
        #line 2783 "..\..\..\Views\MainWindow.xaml"
        public System.Windows.Controls.Label Label_controller_application_status;
        
        #line default
        #line hidden
        
        
        #line 2813 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.TabItem TabItem_cards;
        
        #line default
        #line hidden
        
        
        #line 2817 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Grid KonfiguratorKart_Grid;
        
        #line default
        #line hidden
        
        
        #line 2825 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Grid Grid_foot_card;
        
        #line default
        #line hidden
        
        
        #line 3432 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label Label_application_status;
        
        #line default
        #line hidden
        
        
        #line 4201 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label Label_connection_status;
        
        #line default
        #line hidden
        
        
        #line 4394 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Border Border_info_card;
        
        #line default
        #line hidden
        
        
        #line 4647 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Button Button_add_object_to_card;
        
        #line default
        #line hidden
        
        
        #line 4689 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Button Button_remove_object_from_image;
        
        #line default
        #line hidden
        
        
        #line 4719 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Button Button_clear_form;
        
        #line default
        #line hidden
        
        
        #line 4748 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Button Button_burn_card;
        
        #line default
        #line hidden
        
        
        #line 4767 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Button Button_read_card;
        
        #line default
        #line hidden
        
        
        #line 4819 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label Label_object_size;
        
        #line default
        #line hidden
        
        
        #line 4839 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.TextBox TextBox_max_object_count;
        
        #line default
        #line hidden
        
        
        #line 4862 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label Label_multi_object_card;
        
        #line default
        #line hidden
        
        
        #line 4892 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox CheckBox_PermCard;
        
        #line default
        #line hidden
        
        
        #line 4914 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label Expiry_date_selector;
        
        #line default
        #line hidden
        
        
        #line 4953 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.ComboBox HourComboBox;
        
        #line default
        #line hidden
        
        
        #line 4975 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.ComboBox MinuteComboBox;
        
        #line default
        #line hidden
        
        
        #line 4996 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.DatePicker DatePicker_expiry_date;
        
        #line default
        #line hidden
        
        
        #line 5051 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.DataGrid DataGrid_objects_in_card;
        
        #line default
        #line hidden
        
        
        #line 5170 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label In_tag_description_labes;
        
        #line default
        #line hidden
        
        
        #line 5190 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.TextBox In_tag_description;
        
        #line default
        #line hidden
        
        
        #line 5238 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Label Programming_counter_label;
        
        #line default
        #line hidden
        
        
        #line 5261 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.TextBox Programming_counter_counter;
        
        #line default
        #line hidden
        
        
        #line 5281 "..\..\..\Views\MainWindow.xaml"
        internal System.Windows.Controls.Button Button_clear_programming_counter;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;

        /// <summary>
        /// MainViewModel
        /// </summary>
        public RFID_Aplikacja_Klienta_ElviDex.ViewModels.MainViewModel ViewModel { get; set; }

        /// <summary>
        /// MainWindow constructor
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            ViewModel = new RFID_Aplikacja_Klienta_ElviDex.ViewModels.MainViewModel(this);
            this.DataContext = ViewModel;
        }

        /// <summary>
        /// Close window method
        /// </summary>
        public void CloseWindow()
        {
            System.Windows.Application.Current.Shutdown();

        }

        /// <summary>
        /// Hide window
        /// </summary>
        public void HideWindow()
        {
            Hide();
        }

        /// <summary>
        /// Show window
        /// </summary>
        public void ShowWindow()
        {
            Show();
        }

        /// <summary>
        /// Minimize window
        /// </summary>
        public void MinimizeWindow()
        {
            Window.GetWindow(this).WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Maximize window
        /// </summary>
        public void MaximizeWindow()
        {
            if (WindowState == WindowState.Maximized)
                {
                    WindowState = WindowState.Normal;
                }
            else
                WindowState = WindowState.Maximized;
        }

        //Event responsible for window move
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        //Menu context for datagrid objects
        private void DataGrid_Objects_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            ContextMenu cm = new ContextMenu();
            MenuItem editItem = new MenuItem
            {
                Header = "Edytuj obiekt",
                Command = ((RFID_Aplikacja_Klienta_ElviDex.ViewModels.MainViewModel)DataContext).EditObjectCommand,
            };
            cm.Items.Add(editItem);
            MenuItem removeItem = new MenuItem
            {
                Header = "Usuń obiekt",
                Command = ((RFID_Aplikacja_Klienta_ElviDex.ViewModels.MainViewModel)DataContext).RemoveObjectCommand,
            };
            cm.Items.Add(removeItem);
            MenuItem showKeyItem = new MenuItem
            {
                Header = "Pokaż klucz obiektu",
                Command = ((RFID_Aplikacja_Klienta_ElviDex.ViewModels.MainViewModel)DataContext).ShowObjectKeyCommand,
            };
            cm.Items.Add(showKeyItem);
            MenuItem addEntryItem = new MenuItem
            {
                Header = "Dodaj wjazd",
                Command = ((RFID_Aplikacja_Klienta_ElviDex.ViewModels.MainViewModel)DataContext).AddEntryCommand,
            };
            cm.Items.Add(addEntryItem);
            e.Row.ContextMenu = cm;
        }
        
        //Menu context for entries
        private void DataGrid_Entries_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            ContextMenu cm = new ContextMenu();
            MenuItem editItem = new MenuItem
            {
                Header = "Edytuj wjazd",
                Command = ((RFID_Aplikacja_Klienta_ElviDex.ViewModels.MainViewModel)DataContext).EditEntryCommand,
            };
            cm.Items.Add(editItem);
            MenuItem removeItem = new MenuItem
            {
                Header = "Usuń wjazd",
                Command = ((RFID_Aplikacja_Klienta_ElviDex.ViewModels.MainViewModel)DataContext).RemoveEntryCommand,
            };
            cm.Items.Add(removeItem);
            e.Row.ContextMenu = cm;
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/UHF_TAG Instalator;component/views/mainwindow.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\Views\MainWindow.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.myMainView = ((RFID_Aplikacja_Klienta_ElviDex.Views.MainWindow)(target));
            
            #line 88 "..\..\..\Views\MainWindow.xaml"
            this.myMainView.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.Window_MouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 2:
            this.MainGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 3:
            this.ApplicationScaleTransform = ((System.Windows.Media.ScaleTransform)(target));
            return;
            case 4:
            this.label2 = ((System.Windows.Controls.Label)(target));
            return;
            case 5:
            this.ExitButton = ((System.Windows.Controls.Button)(target));
            return;
            case 6:
            this.MinimalizeButton = ((System.Windows.Controls.Button)(target));
            return;
            case 7:
            this.logo = ((System.Windows.Controls.Image)(target));
            return;
            case 8:
            this.MaximizeeButton = ((System.Windows.Controls.Button)(target));
            return;
            case 9:
            this.label_Copy = ((System.Windows.Controls.Label)(target));
            return;
            case 10:
            this.Button_change_theme = ((System.Windows.Controls.Button)(target));
            return;
            case 11:
            this.TabControl_main = ((System.Windows.Controls.TabControl)(target));
            return;
            case 12:
            this.TabItem_objects = ((System.Windows.Controls.TabItem)(target));
            return;
            case 13:
            this.Foot_Grid = ((System.Windows.Controls.Grid)(target));
            return;
            case 14:
            this.Border_Objects = ((System.Windows.Controls.Border)(target));
            return;
            case 15:
            this.Border_separator_one = ((System.Windows.Controls.Border)(target));
            return;
            case 16:
            this.Border_entries = ((System.Windows.Controls.Border)(target));
            return;
            case 17:
            this.Border_separator = ((System.Windows.Controls.Border)(target));
            return;
            case 18:
            this.Border_separator_two = ((System.Windows.Controls.Border)(target));
            return;
            case 19:
            this.Border_separator_three = ((System.Windows.Controls.Border)(target));
            return;
            case 20:
            this.Label_browser_object = ((System.Windows.Controls.Label)(target));
            return;
            case 21:
            this.NazwaOtwartegoPliku = ((System.Windows.Controls.Label)(target));
            return;
            case 22:
            this.Label_controller_state = ((System.Windows.Controls.Label)(target));
            return;
            case 23:
            this.Button_create_new_object = ((System.Windows.Controls.Button)(target));
            return;
            case 24:
            this.Button_export_database = ((System.Windows.Controls.Button)(target));
            return;
            case 25:
            this.Button_remove_object = ((System.Windows.Controls.Button)(target));
            return;
            case 26:
            this.Button_edit_object = ((System.Windows.Controls.Button)(target));
            return;
            case 27:
            this.Button_remove_entry = ((System.Windows.Controls.Button)(target));
            return;
            case 28:
            this.Button_add_entry = ((System.Windows.Controls.Button)(target));
            return;
            case 29:
            this.Button_edit_entry = ((System.Windows.Controls.Button)(target));
            return;
            case 30:
            this.Button_load_backuped_database = ((System.Windows.Controls.Button)(target));
            return;
            case 31:
            this.DataGrid_Objects = ((System.Windows.Controls.DataGrid)(target));
            
            #line 1135 "..\..\..\Views\MainWindow.xaml"
            this.DataGrid_Objects.LoadingRow += new System.EventHandler<System.Windows.Controls.DataGridRowEventArgs>(this.DataGrid_Objects_LoadingRow);
            
            #line default
            #line hidden
            return;
            case 32:
            this.DataGrid_Entries = ((System.Windows.Controls.DataGrid)(target));
            
            #line 1191 "..\..\..\Views\MainWindow.xaml"
            this.DataGrid_Entries.LoadingRow += new System.EventHandler<System.Windows.Controls.DataGridRowEventArgs>(this.DataGrid_Entries_LoadingRow);
            
            #line default
            #line hidden
            return;
            case 33:
            this.Browser_object = ((System.Windows.Controls.TextBox)(target));
            return;
            case 34:
            this.controller = ((System.Windows.Controls.TabItem)(target));
            return;
            case 35:
            this.controller_grid = ((System.Windows.Controls.Grid)(target));
            return;
            case 36:
            this.Border_configuration = ((System.Windows.Controls.Border)(target));
            return;
            case 37:
            this.Button_choose_object_A = ((System.Windows.Controls.Button)(target));
            return;
            case 38:
            this.Button_choose_object_B = ((System.Windows.Controls.Button)(target));
            return;
            case 39:
            this.Button_save_configuration = ((System.Windows.Controls.Button)(target));
            return;
            case 40:
            this.Button_load_configuration = ((System.Windows.Controls.Button)(target));
            return;
            case 41:
            this.Button_load_default_configuration = ((System.Windows.Controls.Button)(target));
            return;
            case 42:
            this.Border_channels_controller = ((System.Windows.Controls.Border)(target));
            return;
            case 43:
            this.Label_channel_a = ((System.Windows.Controls.Label)(target));
            return;
            case 44:
            this.Button_active_channel_A = ((System.Windows.Controls.Button)(target));
            return;
            case 45:
            this.Label_channel_a_bistable = ((System.Windows.Controls.Label)(target));
            return;
            case 46:
            this.Label_channel_a_info = ((System.Windows.Controls.Label)(target));
            return;
            case 47:
            this.CheckBox_remote_bistable_a = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 48:
            this.Label_channel_a_monostable = ((System.Windows.Controls.Label)(target));
            return;
            case 49:
            this.CheckBox_remote_monostable_a = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 50:
            this.Label_channel_a_monostable_time = ((System.Windows.Controls.Label)(target));
            return;
            case 51:
            this.TextBox_remote_mono_time_a = ((System.Windows.Controls.TextBox)(target));
            return;
            case 52:
            this.DataGrid_entries = ((System.Windows.Controls.DataGrid)(target));
            return;
            case 53:
            this.DataGrid_entries_entries = ((System.Windows.Controls.DataGrid)(target));
            return;
            case 54:
            this.Label_channel_b = ((System.Windows.Controls.Label)(target));
            return;
            case 55:
            this.Button_active_channel_B = ((System.Windows.Controls.Button)(target));
            return;
            case 56:
            this.Label_channel_b_bistable = ((System.Windows.Controls.Label)(target));
            return;
            case 57:
            this.Label_channel_b_info = ((System.Windows.Controls.Label)(target));
            return;
            case 58:
            this.CheckBox_remote_bistable_b = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 59:
            this.Label_channel_b_monostable = ((System.Windows.Controls.Label)(target));
            return;
            case 60:
            this.CheckBox_remote_monostable_b = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 61:
            this.Label_channel_b_monostable_time = ((System.Windows.Controls.Label)(target));
            return;
            case 62:
            this.TextBox_remote_mono_time_b = ((System.Windows.Controls.TextBox)(target));
            return;
            case 63:
            this.DataGrid_entries_B = ((System.Windows.Controls.DataGrid)(target));
            return;
            case 64:
            this.DataGrid_entries_entries_B = ((System.Windows.Controls.DataGrid)(target));
            return;
            case 65:
            this.Info_label_label = ((System.Windows.Controls.Label)(target));
            return;
            case 66:
            this.Label_version_software = ((System.Windows.Controls.Label)(target));
            return;
            case 67:
            this.Label_controller_ver = ((System.Windows.Controls.Label)(target));
            return;
            case 68:
            this.Label_pin = ((System.Windows.Controls.Label)(target));
            return;
            case 69:
            this.Label_controller_pin = ((System.Windows.Controls.TextBox)(target));
            return;
            case 70:
            this.Change_Pin_Button = ((System.Windows.Controls.Button)(target));
            return;
            case 71:
            this.Label_data = ((System.Windows.Controls.Label)(target));
            return;
            case 72:
            this.Label_controller_data = ((System.Windows.Controls.Label)(target));
            return;
            case 73:
            this.Label_buzzer_on_off = ((System.Windows.Controls.Label)(target));
            return;
            case 74:
            this.CheckBox_buzzer = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 75:
            this.Label_ant_power = ((System.Windows.Controls.Label)(target));
            return;
            case 76:
            this.Label_ant_power_info = ((System.Windows.Controls.Label)(target));
            return;
            case 77:
            this.ComboBox_power_ant = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 78:
            this.Grid_foot_controller = ((System.Windows.Controls.Grid)(target));
            return;
            case 79:
            this.Label_controller_status = ((System.Windows.Controls.Label)(target));
            return;
            case 80:
            this.Label_controller_application_status = ((System.Windows.Controls.Label)(target));
            return;
            case 81:
            this.TabItem_cards = ((System.Windows.Controls.TabItem)(target));
            return;
            case 82:
            this.KonfiguratorKart_Grid = ((System.Windows.Controls.Grid)(target));
            return;
            case 83:
            this.Grid_foot_card = ((System.Windows.Controls.Grid)(target));
            return;
            case 84:
            this.Label_application_status = ((System.Windows.Controls.Label)(target));
            return;
            case 85:
            this.Label_connection_status = ((System.Windows.Controls.Label)(target));
            return;
            case 86:
            this.Border_info_card = ((System.Windows.Controls.Border)(target));
            return;
            case 87:
            this.Button_add_object_to_card = ((System.Windows.Controls.Button)(target));
            return;
            case 88:
            this.Button_remove_object_from_image = ((System.Windows.Controls.Button)(target));
            return;
            case 89:
            this.Button_clear_form = ((System.Windows.Controls.Button)(target));
            return;
            case 90:
            this.Button_burn_card = ((System.Windows.Controls.Button)(target));
            return;
            case 91:
            this.Button_read_card = ((System.Windows.Controls.Button)(target));
            return;
            case 92:
            this.Label_object_size = ((System.Windows.Controls.Label)(target));
            return;
            case 93:
            this.TextBox_max_object_count = ((System.Windows.Controls.TextBox)(target));
            return;
            case 94:
            this.Label_multi_object_card = ((System.Windows.Controls.Label)(target));
            return;
            case 95:
            this.CheckBox_PermCard = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 96:
            this.Expiry_date_selector = ((System.Windows.Controls.Label)(target));
            return;
            case 97:
            this.HourComboBox = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 98:
            this.MinuteComboBox = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 99:
            this.DatePicker_expiry_date = ((System.Windows.Controls.DatePicker)(target));
            return;
            case 100:
            this.DataGrid_objects_in_card = ((System.Windows.Controls.DataGrid)(target));
            return;
            case 101:
            this.In_tag_description_labes = ((System.Windows.Controls.Label)(target));
            return;
            case 102:
            this.In_tag_description = ((System.Windows.Controls.TextBox)(target));
            return;
            case 103:
            this.Programming_counter_label = ((System.Windows.Controls.Label)(target));
            return;
            case 104:
            this.Programming_counter_counter = ((System.Windows.Controls.TextBox)(target));
            return;
            case 105:
            this.Button_clear_programming_counter = ((System.Windows.Controls.Button)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
