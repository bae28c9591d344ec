/*
 * Backs a dialog that collects a new object's name, number and optional hexadecimal key, and
 * checks that input before the caller reads the result. On construction it suggests the next
 * number from the XML database, counting only records whose key passes Rfid_tag.Is_My_SingleKey
 * for the supplied key bytes. Edits to the key box strip non-hex characters, derive the number
 * from a full 32-character key and lock the number box. Edits to the number box keep only digits
 * up to 65534. CreateNewObject copies the fields into the Accepted_* members and sets
 * Create_new_object_flag only if name, number and key agree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using RFID_Aplikacja_Klienta_ElviDex.Commands;
using RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces;
using RFID_Aplikacja_Klienta_ElviDex.Models;
namespace RFID_Aplikacja_Klienta_ElviDex.ViewModels
{
    /// <summary>
    /// Every setter raises PropertyChanged through OnPropertyChanged, which is how the bound view
    /// sees values changed in code, such as the filtered text written back by TextChanged.
    /// </summary>
    public class Window_create_new_objectViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Supplies IsWhite for the theme and CloseWindow for the close command; the Can* checks
        /// keep commands disabled while it is null.
        /// </summary>
        private IWindowC _window;

        //styles section
        private BitmapImage _logo = (BitmapImage)Application.Current.Resources["LogoTopper"];
        /// <summary>
        /// Field initializers load the dark-theme resources before the constructor runs; the
        /// constructor then overwrites most of them with light variants when the window is white.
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
        /// Keeps the red label style in both themes, as does ComboBoxesStyle; the constructor swaps
        /// neither.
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
        /// <summary>
        /// All six commands are RelayCommand instances built in the constructor; their Can* methods
        /// either return true or require _window to be non-null.
        /// </summary>
        public ICommand CreateNewObjectCommand { get; set; }
        public ICommand TextChangedCommand { get; set; }
        public ICommand NumberTextChangedCommand { get; set; }
        public ICommand CheckBox_starnger_object_CheckedCommand { get; set; }
        public ICommand CheckBox_starnger_object_UncheckedCommand { get; set; }
        //strings section
        private string _objectName = "";
        /// <summary>
        /// Must be non-empty for CreateNewObject to succeed.
        /// </summary>
        public string ObjectName
        {
            get
            {
                return _objectName;
            }
            set
            {
                _objectName = value;
                OnPropertyChanged(nameof(ObjectName));
            }
        }
        private string _objectNumber = "";
        /// <summary>
        /// Held as text; NumberTextChanged keeps it to digits with a value of at most 65534, and
        /// TextChanged overwrites it with the number derived from a complete key.
        /// </summary>
        public string ObjectNumber
        {
            get
            {
                return _objectNumber;
            }
            set
            {
                _objectNumber = value;
                OnPropertyChanged(nameof(ObjectNumber));
            }
        }
        private string _objectCode = "";
        /// <summary>
        /// Hexadecimal key text; when non-empty it must decode to 16 bytes whose first two, read
        /// little-endian, equal ObjectNumber for CreateNewObject to accept it.
        /// </summary>
        public string ObjectCode
        {
            get
            {
                return _objectCode;
            }
            set
            {
                _objectCode = value;
                OnPropertyChanged(nameof(ObjectCode));
            }
        }
        /// <summary>
        /// Status line shown with StatusLabelsStyle; written by the suggestion, both filters and
        /// CreateNewObject, and cleared by the filters when the input is valid.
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
        //strings end
        //booleans section
        private bool _enableNum = true;
        /// <summary>
        /// False while ObjectCode holds any text, because the number then comes from the key.
        /// </summary>
        public bool EnableNum
        {
            get
            {
                return _enableNum;
            }
            set
            {
                _enableNum = value;
                OnPropertyChanged(nameof(EnableNum));
            }
        }
        /// <summary>
        /// Result of the last CreateNewObject call for the caller to read; the failing branches set
        /// it back to false.
        /// </summary>
        public bool Create_new_object_flag = false;
        //booleans end
        //integers section
        private int _caretIdx = 0;
        /// <summary>
        /// NumberTextChanged sets this to 0 and then to the count of digits kept by its filter, so
        /// each edit raises two notifications.
        /// </summary>
        public int CaretIdx
        {
            get
            {
                return _caretIdx;
            }
            set
            {
                _caretIdx = value;
                OnPropertyChanged(nameof(CaretIdx));
            }
        }
        private int _caretIdx_code = 0;
        public int CaretIdx_code
        {
            get
            {
                return _caretIdx_code;
            }
            set
            {
                _caretIdx_code = value;
                OnPropertyChanged(nameof(CaretIdx_code));
            }
        }
        //integers end
        //strings section
        public string Accepted_ObjectName;
        /// <summary>
        /// Written by CreateNewObject with leading zeros stripped, e.g. "0042" is stored as "42".
        /// </summary>
        public string Accepted_ObjectNumber;
        public string Accepted_ObjectCode;
        
        private string _currentFocusKey;
        /// <summary>
        /// Names the text box that should take focus: "TextBox_Name" after a suggestion,
        /// "TextBox_Object_code" when the checkbox is checked.
        /// </summary>
        public string CurrentFocusKey 
        { 
            get => _currentFocusKey; 
            set 
            {
                _currentFocusKey = value;
                OnPropertyChanged(nameof(CurrentFocusKey));
            } 
        }
        private bool _CheckBox_starnger_object_IsChecked = false;
        public bool CheckBox_starnger_object_IsChecked
        {
            get
            {
                return _CheckBox_starnger_object_IsChecked;
            }
            set
            {
                _CheckBox_starnger_object_IsChecked = value;
                OnPropertyChanged(nameof(CheckBox_starnger_object_IsChecked));
            }
        }
        /// <summary>
        /// Counts of characters kept by the last NumberTextChanged and TextChanged filters, used as
        /// caret positions.
        /// </summary>
        private int idx = 0;
        private int idx_2 = 0;
        /// <summary>
        /// Database whose g_database XML holds the BazaDanych/Obiekty records scanned by
        /// get_next_obiect_number; a null value leads to the suggestion "1".
        /// </summary>
        private database xfile = null;
        /// <summary>
        /// Key bytes handed to Rfid_tag.Is_My_SingleKey to select which object records count toward
        /// the suggested number.
        /// </summary>
        private byte[] Mkey = null;
        /// <summary>
        /// _window must be non-null because IsWhite is read directly. Commands and theme are set up
        /// first, then Suggest_object_number fills ObjectNumber, LabelStatus and CurrentFocusKey
        /// through their notifying setters.
        /// </summary>
        public Window_create_new_objectViewModel(IWindowC Window, database _data_base, byte[] mkey)
        {
            _window = Window;
            xfile = _data_base;
            Mkey = mkey;
            CloseThisWindowCommand = new RelayCommand(this.CloseThisWindow, this.CanCloseThisWindow);
            CreateNewObjectCommand = new RelayCommand(this.CreateNewObject, this.CanCreateNewObject);
            TextChangedCommand = new RelayCommand(this.TextChanged, this.CanTextChanged);
            NumberTextChangedCommand = new RelayCommand(this.NumberTextChanged, this.CanNumberTextChanged);
            CheckBox_starnger_object_CheckedCommand = new RelayCommand(this.CheckBox_starnger_object_Checked, this.CanCheckBox_starnger_object_Checked);
            CheckBox_starnger_object_UncheckedCommand = new RelayCommand(this.CheckBox_starnger_object_Unchecked, this.CanCheckBox_starnger_object_Unchecked);

            if (_window.IsWhite)
            {
                Logo = (BitmapImage)Application.Current.Resources["LogoTransparent"];
                ButtonsStyle = (Style)Application.Current.Resources["MenuButtonStyle_Light"];
                RS_ButtonsStyle = (Style)Application.Current.Resources["rs_MenuButtonStyleLight"];
                LabelsStyle_2 = (Style)Application.Current.Resources["LabelStyle_Light"];
                GridsStyle = (Style)Application.Current.Resources["GridStyle_Light"];
                GridsStyle_2 = (Style)Application.Current.Resources["GridStyle_Light_2"];
                BordersStyle = (Style)Application.Current.Resources["BorderStyle_Light"];
                TextBoxesStyle = (Style)Application.Current.Resources["TextBoxStyle_Light"];
            }
            Suggest_object_number();
        }

        /// <summary>
        /// The suggestion is the highest matching stored number plus one. If 65534 is already
        /// taken, the suggestion becomes "65535". That is above the 65534 limit that
        /// NumberTextChanged enforces, so the field is left empty and the status label explains
        /// why.
        /// </summary>
        private void Suggest_object_number()
        {
            string next_number = get_next_obiect_number(xfile);
            if (next_number == "65535")
            {
                LabelStatus = "Osiągnięto maksymalny automatyczny numer";
                next_number = "";
            }
            ObjectNumber = next_number;
            CurrentFocusKey = "TextBox_Name";
        }

        /// <summary>
        /// Returns the highest Numer among this key's records plus one, as text; matching records
        /// numbered 3, 7 and 5 give "8". A null database, a null XML document or no matching record
        /// leaves the result empty, and an empty or "0" result becomes "1".
        /// </summary>
        private string get_next_obiect_number(database the_base)
        {
            string number = "";
            if (the_base != null)
            {
                if (the_base.g_database != null)
                {
            // Each record's Klucz is hex-decoded and tested against Mkey; records that fail are
            // skipped, so numbers held under other keys do not raise the suggestion.
            var records = the_base.g_database.Element("BazaDanych").Element("Obiekty").Elements().Where(x => Rfid_tag.Is_My_SingleKey(Mkey, Common_functions.HexStringToBytes(x.Element("Klucz").Value)) == true).ToArray();
            if (records.Length != 0)
            {
                // The maximum is seeded from the first record and then compared against every
                // record; each Numer must parse as an unsigned integer or Convert.ToUInt32 throws.
                uint value = Convert.ToUInt32(records[0]?.Element("Numer").Value);
                foreach (XElement record in records)
                {
            if (value < Convert.ToUInt32(record.Element("Numer").Value))
                    {
                        value = Convert.ToUInt32(record.Element("Numer").Value);
                    }
                }
                number = Convert.ToString(value + 1);
            }
            }
            }
            if (number == "" || number == "0") { number = "1"; }
            return number;
        }

        /// <summary>
        /// Clears the number and moves focus to the key box, so the number will come from the key
        /// through TextChanged.
        /// </summary>
        private void CheckBox_starnger_object_Checked(object obj)
        {
            ObjectNumber = "";
            CurrentFocusKey = "TextBox_Object_code";
        }

        private bool CanCheckBox_starnger_object_Checked(object obj)
        {
            return true;
        }

        /// <summary>
        /// Undoes the checked state: drops the key and restores a suggested number, which also
        /// moves focus back to the name box.
        /// </summary>
        private void CheckBox_starnger_object_Unchecked(object obj)
        {
            ObjectCode = "";
            Suggest_object_number();
        }

        private bool CanCheckBox_starnger_object_Unchecked(object obj)
        {
            return true;
        }

        private void CloseThisWindow(object obj)
        {
            _window.CloseWindow();
        }

        private bool CanCloseThisWindow(object obj)
        {
            return _window != null;
        }

        /// <summary>
        /// Reports through Create_new_object_flag and LabelStatus and leaves the window open. The
        /// number check runs first and the key checks last, so a key failure overrides an earlier
        /// success. An empty key is accepted.
        /// </summary>
        private void CreateNewObject(object obj)
        {
            Accepted_ObjectName = ObjectName;
            Accepted_ObjectCode = ObjectCode;
            // Decoded up front so the length and number checks below can read the raw key bytes.
            byte[] code_table_bytes = Common_functions.HexStringToBytes(ObjectCode);
            string Number = null;
            // Name and number are both required; the key is optional.
            if (ObjectNumber != "" && ObjectName != "")
            {
                Number = ObjectNumber;
                // Strips leading zeros but keeps the last digit: "007" becomes "7" and "000"
                // becomes "0".
                while (Number[0] == '0' && Number.Length != 1)
                {
                    Number = Number.Remove(0, 1);
                }
                Accepted_ObjectNumber = Number;
                if (Accepted_ObjectNumber != "")
                {
                    if (Int32.Parse(Accepted_ObjectNumber) <= 65535)
                    {
                        Create_new_object_flag = true;
                    }
                    else
                    {
                        LabelStatus = "Numer obiektu większy niż 65535";
                    }
                }
                else
                {
                    LabelStatus = "Brak danych obiektu";
                    Create_new_object_flag = false;
                }
                if (code_table_bytes.Length != 16 && code_table_bytes.Length != 0)
                {
                    LabelStatus = "Niepoprawna długość klucza obiektu";
                    Create_new_object_flag = false;
                }
                else if (code_table_bytes.Length != 0)
                {
                    // Reads the first two key bytes little-endian; bytes 0x34, 0x12 give 0x1234 =
                    // 4660, which must equal the entered number.
                    ushort _number = (ushort)((code_table_bytes[1] << 8) | code_table_bytes[0]);
                    if (_number != ushort.Parse(Accepted_ObjectNumber))
                    {
                        LabelStatus = "Niezgodność klucza z numerem obiektu";
                        Create_new_object_flag = false;
                    }
                }
            }
            else
            {
                LabelStatus = "Brak danych obiektu";
                Create_new_object_flag = false;
            }
        }

        private bool CanCreateNewObject(object obj)
        {
            return _window != null;
        }

        /// <summary>
        /// Runs on each edit of the key box. The filtered text is written back only when a
        /// character was removed, and the status line reports whether that happened.
        /// </summary>
        private void TextChanged(object obj)
        {
            string text_f = "";
            bool is_hex_c = Common_functions.IsHexadecimal(ObjectCode);
            idx_2 = 0;
            bool had_forbidden_characters = false;
            // Use a string builder to remove forbidden chars
            StringBuilder builder = new StringBuilder();

            // For each letter in the string, if not a forbidden character,
            // add it to the StringBuilder
            foreach (char letter in ObjectCode)
            {
                if (Common_functions.IsHexadecimal(letter))
                {
                    builder.Append(letter);
                    idx_2++;
                }
                else
                {
                    had_forbidden_characters = true;
                }
            }

            if (had_forbidden_characters == true)
            {
                ObjectCode = builder.ToString();
            }
            // is_hex_c is taken from the text before filtering, so the number is derived only when
            // the typed text is 32 characters and all hex. The first two bytes are swapped into
            // big-endian order: a key starting "3412" gives "1234", which parses as hex to 4660,
            // matching the check in CreateNewObject.
            if (ObjectCode.Length == 32 & is_hex_c == true)
            {
                text_f += ObjectCode.Substring(2, 2);
                text_f += ObjectCode.Substring(0, 2);
                ObjectNumber = Convert.ToUInt16(text_f, 16).ToString();
            }

            if (had_forbidden_characters == true)
            {
                LabelStatus = "Próba wprowadzenia nieprawidłowego znaku!";
            }
            else
            {
                LabelStatus = "";
            }
            // Locks the number box while any key text is present and unlocks it once the key is
            // cleared.
            if (ObjectCode.Length != 0)EnableNum = false;
            else EnableNum = true;
            // Puts the caret at the count of hex characters kept.
            CaretIdx_code = 0;
            CaretIdx_code = idx_2;
        }

        private bool CanTextChanged(object obj)
        {
            return _window != null;
        }

        /// <summary>
        /// Keeps only decimal digits. If the result does not parse as a uint or exceeds 65534, one
        /// trailing digit is removed per call: "65535" becomes "6553" and "70000" becomes "7000".
        /// </summary>
        private void NumberTextChanged(object obj)
        {
            idx = 0;
            bool had_forbidden_characters = false;
            // Use a string builder to remove forbidden chars
            StringBuilder builder = new StringBuilder();

            // For each letter in the string, if not a forbidden character,
            // add it to the StringBuilder
            foreach (char letter in ObjectNumber)
            {
                if (Char.IsDigit(letter))
                {
                    builder.Append(letter);
                    idx++;
                }
                else
                {
                    had_forbidden_characters = true;
                }
            }

            if (had_forbidden_characters == true)
            {
                ObjectNumber = builder.ToString();
            }
            if (ObjectNumber.Length != 0)
            {
                if (!UInt32.TryParse(ObjectNumber, out uint entered_number) || entered_number > 65534)
                {
                    LabelStatus = "Numer obiektu nie może być większy niż 65534";
                    ObjectNumber = ObjectNumber.Remove(ObjectNumber.Length - 1, 1);
                }
                else
                {
                    LabelStatus = "";
                }
            }
            CaretIdx = 0;
            CaretIdx = idx;
        }

        private bool CanNumberTextChanged(object obj)
        {
            return _window != null;
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The null-conditional call makes this do nothing when no view is subscribed.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
