/*
 * Shows one object's name, number and expiry, and lets the user set a new expiry date or mark the
 * object as having none. The constructor copies the passed values and starts the date picker at
 * the current expiry. It also picks dark or light theme styles from the window's IsWhite flag and
 * ticks the checkbox when the date text contains "bezterminowo". Apply turns the checkbox and the
 * picked date into new Date and Date_string values, then closes the window. Close and Cancel close
 * without touching them, so the public properties keep the values passed in.
 */
using RFID_Aplikacja_Klienta_ElviDex.Commands;
using RFID_Aplikacja_Klienta_ElviDex.Models;
using RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace RFID_Aplikacja_Klienta_ElviDex.ViewModels
{
  public class Window_selected_object_more_infoViewModel : INotifyPropertyChanged
  {
    #region Fields
    /// <summary>
    /// Window abstraction that supplies the theme flag and CloseWindow; every command calls through
    /// it.
    /// </summary>
    private IWindowC _window;
    #endregion

    #region Styles/etc
    /// <summary>
    /// Each style field starts as the dark-theme resource and is overwritten by the constructor
    /// when the window is white.
    /// </summary>
    private BitmapImage _logo = (BitmapImage)Application.Current.Resources["LogoTopper"];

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
    /// <summary>
    /// The constructor has no light variant for this one, so status labels stay red in both themes.
    /// </summary>
    private Style _statusLabelsStyle = (Style)Application.Current.Resources["LabelStyle_Red"];
    /// <summary>
    /// In the light theme the data grid switches to dataGridStyle_Light_2, not to the
    /// dataGridStyle_Light used by the object picker.
    /// </summary>
    private Style _dataGridsStyle = (Style)Application.Current.Resources["dataGridStyle"];


    /// <summary>
    /// Setters raise PropertyChanged so bindings see the theme swap made in the constructor after
    /// these initializers.
    /// </summary>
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
    #endregion

    #region Commands  
    public ICommand CloseThisWindowCommand { get; set; }

    public ICommand CancelThisWindowCommand { get; set; }

    public ICommand ApplyCommand { get; set; }

    public ICommand OnUncheckedCommand { get; set; }
    #endregion

    #region Borrowed_temp
    private ObservableCollection<Entry_item> _entries_list;
    public ObservableCollection<Entry_item> Entries_list
    {
      get { return _entries_list; }
      set
      {
        _entries_list = value;
        OnPropertyChanged("Entries_list");
      }
    }

    public XDocument xfile { get; set; }

    private string _objectName;
    public string ObjectName
    {
      get { return _objectName; }
      set
      {
        _objectName = value;
        OnPropertyChanged("ObjectName");
      }
    }

    private string _objectNumber;
    public string ObjectNumber
    {
      get { return _objectNumber; }
      set
      {
        _objectNumber = value;
        OnPropertyChanged("ObjectNumber");
      }
    }

    /// <summary>
    /// Display text for the expiry: either the marker word "bezterminowo" or, after Apply with the
    /// box clear, the formatted date.
    /// </summary>
    private string _date_string;
    public string Date_string
    {
      get { return _date_string; }
      set
      {
        _date_string = value;
        OnPropertyChanged("Date_string");
      }
    }

    /// <summary>
    /// Expiry as a DateTime; Apply sets it to 1 January 2099 when the checkbox is ticked and to the
    /// picked date otherwise.
    /// </summary>
    private DateTime _date;
    public DateTime Date
    {
      get { return _date; }
      set
      {
        _date = value;
        OnPropertyChanged("Date");
      }
    }

    /// <summary>
    /// True means no expiry date. The constructor replaces this starting value with one derived
    /// from the date text.
    /// </summary>
    private bool _checkBoxState = true;
    public bool CheckBoxState
    {
      get { return _checkBoxState; }
      set
      {
        _checkBoxState = value;
        OnPropertyChanged("CheckBoxState");
      }
    }

    /// <summary>
    /// Date picked in the view. Apply copies it into Date only when the checkbox is clear.
    /// </summary>
    private System.DateTime _selectedExpiryDate;
    public System.DateTime SelectedExpiryDate
    {
      get { return _selectedExpiryDate; }
      set
      {
        _selectedExpiryDate = value;
        OnPropertyChanged("SelectedExpiryDate");
      }
    }
    #endregion

    #region Ctor
    /// <summary>
    /// Properties are set to empty values and then to the arguments, so each raises PropertyChanged
    /// twice. SelectedExpiryDate starts at the passed date, so applying with an untouched picker
    /// stores the same date back.
    /// </summary>
    public Window_selected_object_more_infoViewModel(IWindowC window, XDocument file, string _name, string _number, string _date_string, DateTime _date)
    {
      _window = window;

      xfile = file;

      ObjectName = string.Empty;
      ObjectNumber = string.Empty;
      Date_string = string.Empty;
      Date = new DateTime();
      ObjectName = _name;
      ObjectNumber = _number;
      Date = _date;
      Date_string = _date_string;
      
      SelectedExpiryDate = _date;

      Entries_list = new ObservableCollection<Entry_item>();

      CloseThisWindowCommand = new RelayCommand(CloseThisWindow, CanCloseThisWindow);

      CancelThisWindowCommand = new RelayCommand(CancelThisWindow, CanCancelThisWindow);

      ApplyCommand = new RelayCommand(Apply, CanApply);

      OnUncheckedCommand = new RelayCommand(OnUnchecked, CanOnUnchecked);

      // Light theme: all three label styles map to one light resource.
      if (_window.IsWhite)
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
        DataGridsStyle = (Style)Application.Current.Resources["dataGridStyle_Light_2"];
      }

      // A substring test, so any text that contains the marker counts as no expiry; the date
      // string must not be null.
      if (_date_string.Contains("bezterminowo")) { CheckBoxState = true; }
      else { CheckBoxState = false; }
    }
    #endregion

    #region Funkcje dostępne z UI
    private void CloseThisWindow(object obj)
    {
      _window.CloseWindow();
    }
    private bool CanCloseThisWindow(object obj)
    {
      if (_window == null) return false;
      return true;
    }

    /// <summary>
    /// Cancel behaves exactly like Close: Date and Date_string keep the values set in the
    /// constructor.
    /// </summary>
    private void CancelThisWindow(object obj)
    {
      _window.CloseWindow();
    }
    private bool CanCancelThisWindow(object obj)
    {
      if (_window == null) return false;
      return true;
    }

    /// <summary>
    /// Checked: Date_string becomes the marker word and Date is set to the fixed year-2099 value.
    /// Unchecked: Date takes the picked date, time of day included. Date_string is formatted as
    /// dd/MM/yyyy, where the slash is replaced by the current culture's date separator, so the text
    /// can contain dots or other separators.
    /// </summary>
    private void Apply(object obj)
    {
      if (CheckBoxState)
      {
        Date_string = "bezterminowo";
        Date = new DateTime(2099, 1, 1);
      }
      else
      {
        Date = SelectedExpiryDate;
        Date_string = Date.ToString("dd/MM/yyyy");
      }
      _window.CloseWindow();
    }
    private bool CanApply(object obj)
    {
      if (_window == null) return false;
      return true;
    }

    /// <summary>
    /// Runs when the checkbox is cleared and moves the picker to the current moment. Applying
    /// without picking a date therefore stores now, including the current time.
    /// </summary>
    private void OnUnchecked(object obj)
    {
      SelectedExpiryDate = DateTime.Now;
    }

    /// <summary>
    /// Enabled whenever a window is attached, like the other commands here.
    /// </summary>
    private bool CanOnUnchecked(object obj)
    {
      if (_window == null) return false;
      return true;
    }
    #endregion

    #region Eventy
    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// Notifies with a literal property name; renaming a property requires updating its string here
    /// to keep the binding.
    /// </summary>
    protected void OnPropertyChanged(string propertyName)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion
  }
}
