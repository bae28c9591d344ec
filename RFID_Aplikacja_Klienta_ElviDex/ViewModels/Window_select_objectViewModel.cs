/*
 * Lets the user pick one object from a list read out of an XML document, and reports the choice
 * back through public fields. The constructor hands the document to a database helper and picks
 * dark or light theme resources from the window's IsWhite flag. It then fills p_objects_list from
 * that helper, passing the stored key. Typing in the search box runs a filter that reloads the
 * full list and narrows it. Confirming by button or by double-click copies the selected item's
 * name, number, colour and key into the Accepted_ fields, sets Selected_object_flag and hides the
 * window.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using RFID_Aplikacja_Klienta_ElviDex.Commands;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;
using RFID_Aplikacja_Klienta_ElviDex.Models;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;
using RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces;

namespace RFID_Aplikacja_Klienta_ElviDex.ViewModels
{
  public class Window_select_objectViewModel : INotifyPropertyChanged
  {

    #region Fields
    /// <summary>
    /// Window abstraction that supplies the theme flag and the close and hide operations; it is set
    /// once in the constructor and every command goes through it.
    /// </summary>
    private IWindowC _window;
    #endregion

    #region Styles/etc
    /// <summary>
    /// Each style field starts as the dark-theme resource; the constructor overwrites most of them
    /// with light variants when the window is white.
    /// </summary>
    private BitmapImage _logo = (BitmapImage)Application.Current.Resources["LogoTopper"];

    private Style _buttonsStyle = (Style)Application.Current.Resources["MenuButtonStyle"];
    private Style _rs_buttonsStyle = (Style)Application.Current.Resources["rs_MenuButtonStyle"];

    private Style _labelsStyle = (Style)Application.Current.Resources["LabelStyle"];
    private Style _labelsStyle_2 = (Style)Application.Current.Resources["LabelStyle_2"];

    private Style _gridsStyle = (Style)Application.Current.Resources["GridStyle"];
    private Style _gridsStyle_2 = (Style)Application.Current.Resources["GridStyle_2"];

    private Style _bordersStyle = (Style)Application.Current.Resources["BorderStyle_Light_3"];
    private Style _textBoxesStyle = (Style)Application.Current.Resources["TextBoxStyle"];
    private Style _comboBoxesStyle = (Style)Application.Current.Resources["rs_ComboBoxStyle"];
    /// <summary>
    /// The constructor has no light variant for this one, so status labels keep this red style in
    /// both themes.
    /// </summary>
    private Style _statusLabelsStyle = (Style)Application.Current.Resources["LabelStyle_Red"];
    private Style _dataGridsStyle = (Style)Application.Current.Resources["dataGridStyle"];

    /// <summary>
    /// Setters raise PropertyChanged so bindings pick up the theme swap the constructor makes after
    /// these initializers have run.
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

    public ICommand SelectObjectWithButtonCommand { get; set; }

    public ICommand SelectObjectWithDoubleClickCommand { get; set; }

    public ICommand BrowserObject_TextChangedCommand { get; set; }

    #endregion

    #region Borrowed_temp

    private ObservableCollection<Object_item> _p_objects_list;
    /// <summary>
    /// Bound item source. The search command replaces the whole collection instead of editing it,
    /// so the notification from this setter is what refreshes the view.
    /// </summary>
    public ObservableCollection<Object_item> p_objects_list
    {
      get { return _p_objects_list; }
      set
      {
        _p_objects_list = value;
        OnPropertyChanged("p_objects_list");
      }
    }

    /// <summary>
    /// Stays false until a selection is confirmed; together with the Accepted_ fields it carries
    /// the result once the window is hidden.
    /// </summary>
    public Boolean Selected_object_flag = false;

    private Object_item _selected_item;

    public string Accepted_ObjectName;
    public string Accepted_ObjectNumber;
    public int Accepted_ObjectColor;
    public String Accepted_ObjectKey;

    /// <summary>
    /// Holds the row selected in the view and is read only when a selection is confirmed; this
    /// setter raises no notification.
    /// </summary>
    public Object_item Selected_item
    {
      get { return _selected_item; }
      set
      {
        _selected_item = value;
      }
    }
    /// <summary>
    /// Database helper that reads objects from the document assigned in the constructor; every list
    /// load goes through it.
    /// </summary>
    public database xfile = new database();

    /// <summary>
    /// Search text. It starts empty, so a filter run before any typing takes the reload-everything
    /// branch.
    /// </summary>
    private string _browseObjects = "";
    public string BrowseObjects
    {
      get { return _browseObjects; }
      set
      {
        _browseObjects = value;
        OnPropertyChanged("BrowseObjects");
      }
    }

    /// <summary>
    /// Key taken from the constructor and handed to every load call, so the first list and each
    /// search reload use the same value.
    /// </summary>
    private byte[] Mkey = null;
    #endregion

    #region Ctor
    /// <summary>
    /// The document must be assigned to the helper before the load at the end runs. Theme styles
    /// are swapped before the list arrives, and p_objects_list is first set to an empty collection
    /// and then replaced by the loaded one.
    /// </summary>
    public Window_select_objectViewModel(IWindowC window, XDocument file, byte[] _masterKey)
    {
      _window = window;

      xfile.g_database = file;

      Mkey = _masterKey;

      p_objects_list = new ObservableCollection<Object_item>();

      CloseThisWindowCommand = new RelayCommand(CloseThisWindow, CanCloseThisWindow);

      SelectObjectWithButtonCommand = new RelayCommand(SelectObjectWithButton, CanSelectObjectWithButton);

      SelectObjectWithDoubleClickCommand = new RelayCommand(SelectObjectWithDoubleClick, CanSelectObjectWithDoubleClick);

      BrowserObject_TextChangedCommand = new RelayCommand(BrowserObject_TextChanged, CanBrowserObject_TextChanged);

      // Light theme: both label styles map to the same light resource, and the status label style
      // is left unchanged.
      if (_window.IsWhite)
      {
        Logo = (BitmapImage)Application.Current.Resources["LogoTransparent"];

        ButtonsStyle = (Style)Application.Current.Resources["MenuButtonStyle_Light"];
        RS_ButtonsStyle = (Style)Application.Current.Resources["rs_MenuButtonStyleLight"];

        LabelsStyle = (Style)Application.Current.Resources["LabelStyle_Light"];
        LabelsStyle_2 = (Style)Application.Current.Resources["LabelStyle_Light"];

        GridsStyle = (Style)Application.Current.Resources["GridStyle_Light"];
        GridsStyle_2 = (Style)Application.Current.Resources["GridStyle_Light_2"];

        BordersStyle = (Style)Application.Current.Resources["BorderStyle_Light"];

        ComboBoxesStyle = (Style)Application.Current.Resources["rs_ComboBoxStyle_Light"];
        TextBoxesStyle = (Style)Application.Current.Resources["TextBoxStyle_Light"];
        DataGridsStyle = (Style)Application.Current.Resources["dataGridStyle_Light"];
      }

      p_objects_list = xfile.Load_objects_from_database_file(Mkey, _window.IsWhite);
    }
    #endregion

    #region Funkcje dostępne z UI
    private void CloseThisWindow(object obj)
    {
      _window.CloseWindow();
    }
    /// <summary>
    /// Enabled whenever a window is attached; the two selection commands use the same check.
    /// </summary>
    private bool CanCloseThisWindow(object obj)
    {
      if (_window == null) return false;
      return true;
    }

    /// <summary>
    /// Does nothing when no row is selected, so the window stays open and the flag stays false. The
    /// number is stored in its string form, and the window is hidden rather than closed.
    /// </summary>
    private void SelectObjectWithButton(object obj)
    {
      if (Selected_item == null) return;
      Accepted_ObjectName = Selected_item.Name;
      Accepted_ObjectNumber = Selected_item.Number.ToString();
      Accepted_ObjectColor = Selected_item.ColorSubtitle;
      Accepted_ObjectKey = Selected_item.ObjectKey;
      Selected_object_flag = true;
      _window.HideWindow();
    }
    private bool CanSelectObjectWithButton(object obj)
    {
      if (_window == null) return false;
      return true;
    }

    /// <summary>
    /// Double-click takes the same path as the button, so both ways of confirming behave the same.
    /// </summary>
    private void SelectObjectWithDoubleClick(object obj)
    {
      SelectObjectWithButton(obj);
    }
    private bool CanSelectObjectWithDoubleClick(object obj)
    {
      if (_window == null) return false;
      return true;
    }

    /// <summary>
    /// Every change reloads all objects from the document rather than narrowing the current list,
    /// so deleting characters widens the results again.
    /// </summary>
    private void BrowserObject_TextChanged(object obj)
    {

      if (BrowseObjects != "")
      {
        ObservableCollection<Object_item> filtered_objects = new ObservableCollection<Object_item>();
        ObservableCollection<Object_item> all_objects = xfile.Load_objects_from_database_file(Mkey, _window.IsWhite);

        // Names match without regard to case because both sides are upper-cased; typing ab matches
        // a name Lab because LAB contains AB. The number is compared as its string, so typing 20
        // matches number 1203.
        List<Object_item> lista = all_objects.Where(x => x.Number.ToString().Contains(BrowseObjects.ToUpper())
                                                || x.Name.ToUpper().Contains(BrowseObjects.ToUpper())).ToList();


        for (int i = 0; i < lista.Count; i++)
        {
          filtered_objects.Add(lista[i]);
        }
        // Assigning a new collection raises PropertyChanged for p_objects_list, which rebinds the
        // list in the view.
        p_objects_list = filtered_objects;
      }
      else
      {
        p_objects_list = xfile.Load_objects_from_database_file(Mkey, _window.IsWhite);
      }
    }
    /// <summary>
    /// Always enabled, so every text change runs the filter.
    /// </summary>
    private bool CanBrowserObject_TextChanged(object obj)
    {
      return true;
    }
    #endregion

    #region Eventy
    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// Notifies with a literal property name; a renamed property needs this string updated to keep
    /// its binding working.
    /// </summary>
    protected void OnPropertyChanged(string propertyName)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion
  }
}
