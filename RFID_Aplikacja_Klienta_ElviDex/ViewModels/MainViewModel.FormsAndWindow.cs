/*
 * Moves data between the RFID hardware objects, the XML database and the bound form properties of
 * the main view model, and handles the window, theme, tab and grid commands. A tag read by
 * Rfid_reader is decoded through Rfid_tag.Analyse_card into an expiry moment, object and entry
 * rows and a description text. Controller configuration goes into channel A and B labels and
 * one-item collections through Load_controller_form_with_configuration, and comes back out through
 * Load_configuration_from_controller_form, which reverses the same mappings. Both directions use
 * g_MKey to give rows whose object key passes Is_My_SingleKey a colour value that depends on
 * LightTheme. Closing the window stops and joins the reader and controller threads before the
 * window closes, and choosing the objects tab stops the reader, resumes the controller thread and
 * closes the reader's serial port.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using Microsoft.Win32;
using RFID_Aplikacja_Klienta_ElviDex.Models;
using RFID_Aplikacja_Klienta_ElviDex.ViewModels;
using RFID_Aplikacja_Klienta_ElviDex.Views;
using System.Security.Policy;
using System.Xml.Serialization;
using System.Security.Cryptography;

namespace RFID_Aplikacja_Klienta_ElviDex.ViewModels
{
    public partial class MainViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Fills the tag form from the last tag read (Rfid_reader.g_rx_rfid_tag): the expiry
        /// controls, the selected object and entry list, and the description box. Analyse_card
        /// returns parallel arrays with one slot per object, decoded with g_MKey against db, and
        /// index i of each array describes the same slot. The Description array carries the encoded
        /// expiry in its first three bytes, so it must hold at least three bytes.
        /// </summary>
        private void LoadReadTagToForm()
        {
            // The list and text are reset first, so a tag with fewer slots never shows rows left
            // over from the previous tag.
            g_Selected_objects_list.Clear();
            TextBox_tag_description = "";
            byte[] az;

            
            (ushort[] ObjectNumbers, byte[] EntryNumbers, string[] ObjectKeys, byte[] Description) = Rfid_tag.Analyse_card(Rfid_reader.g_rx_rfid_tag, g_MKey, db);
            az = Description;

            //card_expiry_date
            DateTime card_expiry_date = new DateTime(2024, 1, 1, 0, 0, 0);
            // Any decoded moment at or after this fixed one marks the card as permanent; an
            // earlier moment is treated as a real expiry.
            DateTime perm_card_time = new DateTime(2502, 6, 26, 15, 45, 0);
            // The first three bytes form a 24-bit little-endian count of 15-minute steps from the
            // base moment above: az = {0x10, 0x00, 0x00} gives 16 steps, 16 * 15 = 240 minutes, so
            // the expiry is four hours after the base.
            uint minutes_from = az[2];
            minutes_from <<= 8;
            minutes_from |= az[1];
            minutes_from <<= 8;
            minutes_from |= az[0];
            card_expiry_date = card_expiry_date.AddMinutes(minutes_from * 15);
            if (card_expiry_date < perm_card_time)
            {
                Perm_card_CheckBox = false;
            }
            else
            {
                Perm_card_CheckBox = true;
            }
            // Card_expiry_date is assigned before the combo boxes because both indexes are read
            // back from it.
            this.Card_expiry_date = card_expiry_date;
            // Every decoded value is a whole number of 15-minute steps from a midnight base, so
            // Minute / 15 is always 0 to 3; for example, minute 45 selects index 3.
            this.ComboBox_Hour_SelectedIndex = this.Card_expiry_date.Hour % 24;
            this.ComboBox_Minute_SelectedIndex = this.Card_expiry_date.Minute / 15;

            // A slot that matches a database object by both number and key, and also has a
            // matching entry, gets full names. Any other slot falls to the placeholder branch
            // below.
            for (int i = 0; i < ObjectNumbers.Length; i++)
            {
                Selected_object_entry_item selected_object_entry_item = new Selected_object_entry_item();

                // UInt16.Parse runs on every object's Numer element during the search, so a
                // non-numeric Numer anywhere in Obiekty throws FormatException. When ObjectKeys[i]
                // is null the key is compared against null, which an element's Value never equals,
                // so such a slot never matches.
                var one_object = db.g_database.Element("BazaDanych").Element("Obiekty").Elements()
                    .Where(x => UInt16.Parse(x.Element("Numer").Value) == ObjectNumbers[i] && (x.Element("Klucz").Value == ObjectKeys[i]?.ToString()))
                    .FirstOrDefault();
                // Entries are matched by comparing decimal text, so entry byte 3 matches Numer "3"
                // but not "03". A null object skips this lookup.
                var one_entry = one_object?.Element("Wjazdy").Elements().Where(x => x.Element("Numer").Value == EntryNumbers[i].ToString()).FirstOrDefault();

                if ((one_object != null) && (one_entry != null))
                {
                    selected_object_entry_item.Object_item.Name = one_object.Element("Nazwa").Value;
                    selected_object_entry_item.Object_item.Number = UInt16.Parse(one_object.Element("Numer").Value);
                    selected_object_entry_item.Object_item.ObjectKey = one_object.Element("Klucz").Value;
                    // The stored hex key is turned back into bytes and tested against g_MKey. A
                    // key that passes gets 2 on the light theme and 1 on the dark one, and any
                    // other key gets 0, which is the same scheme the controller channel labels
                    // use.
                    if (Rfid_tag.Is_My_SingleKey(g_MKey, Common_functions.HexStringToBytes(selected_object_entry_item.Object_item.ObjectKey)))
                    {
                        if (LightTheme)
                        {
                            selected_object_entry_item.Object_item.ColorSubtitle = 2;
                        }
                        else
                        {
                            selected_object_entry_item.Object_item.ColorSubtitle = 1;
                        }
                    }
                    else
                    {
                        selected_object_entry_item.Object_item.ColorSubtitle = 0;
                    }
                    selected_object_entry_item.Entry_description = one_entry.Element("Opis").Value;
                    selected_object_entry_item.Entry_name = one_entry.Element("Nazwa").Value;
                    selected_object_entry_item.Entry_number = one_entry.Element("Numer").Value;
                    g_Selected_objects_list.Add(selected_object_entry_item);
                }
                else //Zwykly tag albo nieznany w BD
                {
                    // Slots with object number 65535 add no row, so they do not count against the
                    // remaining capacity computed after the loop.
                    if (ObjectNumbers[i] != 65535)
                    {
                        // With a null key, ColorSubtitle is not assigned here and keeps whatever
                        // value a new Object_item starts with.
                        if (ObjectKeys[i] != null)
                        {
                            if (Rfid_tag.Is_My_SingleKey(g_MKey, Common_functions.HexStringToBytes(ObjectKeys[i])))
                            {
                                if (LightTheme)
                                {
                                    selected_object_entry_item.Object_item.ColorSubtitle = 2;
                                }
                                else
                                {
                                    selected_object_entry_item.Object_item.ColorSubtitle = 1;
                                }
                            }
                            else
                            {
                                selected_object_entry_item.Object_item.ColorSubtitle = 0;
                            }
                        }
                        selected_object_entry_item.Object_item.Number = ObjectNumbers[i];
                        // one_object can be non-null here when the object matched but its entry
                        // did not; the database name is then kept, and only the entry fields get
                        // placeholder text.
                        selected_object_entry_item.Object_item.Name = one_object != null ? one_object.Element("Nazwa").Value : "Nieznana";
                        // Entry numbers below 254 are shown as their decimal value, while 254 and
                        // 255 show the placeholder text instead.
                        selected_object_entry_item.Entry_number = EntryNumbers[i] < 254 ? EntryNumbers[i].ToString() : "Nieznany";
                        selected_object_entry_item.Entry_name = "Nieznana";
                        selected_object_entry_item.Entry_description = "Brak Obiektu w bazie danych, autoryzacja poprawna";
                        g_Selected_objects_list.Add(selected_object_entry_item);                        
                    }
                }
            }


            // The remaining capacity is eight minus the rows added; for example, three rows give
            // "5".
            TextBox_max_object_count_Text = (8 - g_Selected_objects_list.Count).ToString();

            
            // The last 3 bytes of the User bank are excluded from the description, which is read
            // in the encoding it was written with, one char a byte. An empty or short bank gives
            // an empty text.
            TextBox_tag_description = RFID_tagToBurn_image.Description_encoding.GetString(Rfid_reader.g_rx_rfid_tag.User, 0, Math.Max(0, Rfid_reader.g_rx_rfid_tag.User.Length - 3));
            // Unused bytes of the bank decode as NUL characters, which are trimmed from the end:
            // bytes 'A', 'B', 0, 0 give "AB". Zeros in the middle of the text stay.
            TextBox_tag_description = TextBox_tag_description.TrimEnd('\0');
        }

        /// <summary>
        /// Shows the controller configuration last read into Controller on the controller tab, and
        /// returns false when db.Find_object with g_MKey finds neither channel's object key. Each
        /// found channel fills its labels and gets exactly one object item and one entry item,
        /// which Load_configuration_from_controller_form later reads back at index 0. The version,
        /// data, PIN, relay modes, antenna power and buzzer are loaded whether or not a key was
        /// found.
        /// </summary>
        private bool Load_controller_form_with_configuration()
        {
            string temp_key;
            bool result = true;

            //kontroler odczytujemy kluczem A
            Label_chan_A_object_number_value_Content = "";
            Label_chan_A_object_name_value_Content = "";
            Label_chan_A_entry_number_value_Content = "";
            Label_chan_A_entry_name_value_Content = "";

            Label_chan_B_object_number_value_Content = "";
            Label_chan_B_object_name_value_Content = "";
            Label_chan_B_entry_number_value_Content = "";
            Label_chan_B_entry_name_value_Content = "";

            // Find_object is given each channel's raw key bytes, and its result decides whether
            // that channel is filled in below.
            bool objectA_exists = db.Find_object(Controller.Configuration.ObjectKey_A, g_MKey);
            bool objectB_exists = db.Find_object(Controller.Configuration.ObjectKey_B, g_MKey);

            // The four collections are cleared only when they exist, while the Add calls further
            // down assume they do.
            if (Object_Chan_A_Controller_Tab != null)
            {
                Object_Chan_A_Controller_Tab.Clear();
            }
            if (Entry_Chan_A_Controller_Tab != null)
            {
                Entry_Chan_A_Controller_Tab.Clear();
            }
            if (Object_Chan_B_Controller_Tab != null)
            {
                Object_Chan_B_Controller_Tab.Clear();
            }
            if (Entry_Chan_B_Controller_Tab != null)
            {
                Entry_Chan_B_Controller_Tab.Clear();
            }

            // Both flags are already computed, so using the non-short-circuit | makes no
            // difference here.
            if (objectA_exists | objectB_exists)
            {
                if (LightTheme)
                {
                    LabelsStyle_ControllerApplicationStatus = (Style)System.Windows.Application.Current.Resources["LabelStyle_Green_Light"];
                }
                else
                {
                    LabelsStyle_ControllerApplicationStatus = (Style)System.Windows.Application.Current.Resources["LabelStyle_Green"];
                }            
                Label_controller_application_status_Content = "";

                if (objectA_exists)
                {
                    // The 16-byte key becomes hex text, which is the form compared against the
                    // database's Klucz values below.
                    temp_key = Common_functions.ByteArrayToHexString(Controller.Configuration.ObjectKey_A, 16);
                    if (Rfid_tag.Is_My_SingleKey(g_MKey, Controller.Configuration.ObjectKey_A))
                    {
                        if (LightTheme)
                        {
                            Label_chan_A_Content_Color = 2;
                        }
                        else
                        {
                            Label_chan_A_Content_Color = 1;
                        }
                    }
                    else
                    {
                        Label_chan_A_Content_Color = 0;
                    }
                    // Rfid_get_object_number_from_object_key yields hex text that is parsed in
                    // base 16 and shown in decimal, so "00FF" becomes "255". Text above FFFF
                    // throws OverflowException.
                    Label_chan_A_object_number_value_Content = Convert.ToString(Convert.ToUInt16(Rfid_tag.Rfid_get_object_number_from_object_key(temp_key), 16), 10);
                    Label_chan_A_entry_number_value_Content = Controller.Configuration.Enrty_number_A.ToString();
                    var one_object = db.g_database.Element("BazaDanych").Element("Obiekty").Elements()
                    .Where(x => x.Element("Klucz").Value == temp_key)
                    .FirstOrDefault();
                    // If the key is not in the database the name labels stay empty, but the
                    // channel still gets its item pair below, with an empty name.
                    if (one_object != null)
                    {
                        Label_chan_A_object_name_value_Content = one_object.Element("Nazwa").Value.ToString();
                       
                        var one_entry = one_object.Element("Wjazdy").Elements()
                        .Where(x => x.Element("Numer").Value == Controller.Configuration.Enrty_number_A.ToString())
                        .FirstOrDefault();
                        if (one_entry != null)
                        {
                            Label_chan_A_entry_name_value_Content = one_entry.Element("Nazwa").Value.ToString(); ;
                        }
                    }

                    // The item's number is parsed back from the decimal label text set above, and
                    // its colour copies the label colour.
                    Object_item object_item = new Object_item()
                    {
                        Name = Label_chan_A_object_name_value_Content,
                        Number = Convert.ToUInt16(Label_chan_A_object_number_value_Content),
                        ObjectKey = temp_key,
                        ColorSubtitle = Label_chan_A_Content_Color
                    };
                    Entry_item entry_item = new Entry_item()
                    {
                        Name = Label_chan_A_entry_name_value_Content,
                        Number = UInt16.Parse(Label_chan_A_entry_number_value_Content)
                    };

                    Object_Chan_A_Controller_Tab.Add(object_item);
                    Entry_Chan_A_Controller_Tab.Add(entry_item);
                }

                if (objectB_exists)
                {
                    // Channel B repeats the channel A steps with its own key, entry number,
                    // labels, colour and collections.
                    temp_key = Common_functions.ByteArrayToHexString(Controller.Configuration.ObjectKey_B, 16);
                    if (Rfid_tag.Is_My_SingleKey(g_MKey, Controller.Configuration.ObjectKey_B))
                    {
                        if (LightTheme)
                        {
                            Label_chan_B_Content_Color = 2;
                        }
                        else
                        {
                            Label_chan_B_Content_Color = 1;
                        }
                    }
                    else
                    {
                        Label_chan_B_Content_Color = 0;
                    }
                    Label_chan_B_object_number_value_Content = Convert.ToString(Convert.ToUInt16(Rfid_tag.Rfid_get_object_number_from_object_key(temp_key), 16), 10);
                    Label_chan_B_entry_number_value_Content = Controller.Configuration.Enrty_number_B.ToString();
                    var one_object = db.g_database.Element("BazaDanych").Element("Obiekty").Elements()
                    .Where(x => x.Element("Klucz").Value == temp_key)
                    .FirstOrDefault();
                    if (one_object != null)
                    {
                        Label_chan_B_object_name_value_Content = one_object.Element("Nazwa").Value.ToString();

                        var one_entry = one_object.Element("Wjazdy").Elements()
                        .Where(x => x.Element("Numer").Value == Controller.Configuration.Enrty_number_B.ToString())
                        .FirstOrDefault();
                        if (one_entry != null)
                        {
                            Label_chan_B_entry_name_value_Content = one_entry.Element("Nazwa").Value.ToString(); ;
                        }
                    }

                    Object_item object_item = new Object_item()
                    {
                        Name = Label_chan_B_object_name_value_Content,
                        Number = Convert.ToUInt16(Label_chan_B_object_number_value_Content),
                        ObjectKey = temp_key,
                        ColorSubtitle = Label_chan_B_Content_Color
                    };
                    Entry_item entry_item = new Entry_item()
                    {
                        Name = Label_chan_B_entry_name_value_Content,
                        Number = UInt16.Parse(Label_chan_B_entry_number_value_Content)
                    };

                    Object_Chan_B_Controller_Tab.Add(object_item);
                    Entry_Chan_B_Controller_Tab.Add(entry_item);
                }
            }
            else
            {
                // With no known key, the status uses the same green style as the success path, a
                // modal message owned by the main window is shown, and the method reports false.
                // The labels stay blank and the collections stay empty.
                if (LightTheme)
                {
                    LabelsStyle_ControllerApplicationStatus = (Style)System.Windows.Application.Current.Resources["LabelStyle_Green_Light"];
                }
                else
                {
                    LabelsStyle_ControllerApplicationStatus = (Style)System.Windows.Application.Current.Resources["LabelStyle_Green"];
                }
                MsgBox messageBox = new MsgBox("Odczytano kontroler. Nieznany numeru obiektu.", LightTheme) { Owner = (Window)_window };
                messageBox.ShowDialog();
                result = false;
            }

            Label_controller_ver_Content = Controller.controller_version;          
            Label_controller_data_Content = Controller.controller_data;
            Label_controller_pin_Content = Controller.controller_pin;

            TextBox_remote_mono_time_a_Text = Controller.Configuration.Ch_a_mono_time.ToString();
            // Mode false means bistable and true means monostable, the reverse of the mapping in
            // Load_configuration_from_controller_form. Only the matching box is set to true; the
            // other box is not changed here.
            if (!Controller.Configuration.Ch_a_mode)
            {
                CheckBox_remote_bistable_a_IsChecked = true;
            }
            else
            {
                CheckBox_remote_monostable_a_IsChecked = true;
            }
            TextBox_remote_mono_time_b_Text = Controller.Configuration.Ch_b_mono_time.ToString();
            if (!Controller.Configuration.Ch_b_mode)
            {
                CheckBox_remote_bistable_b_IsChecked = true;
            }
            else
            {
                CheckBox_remote_monostable_b_IsChecked = true;
            }
            // Power is bucketed: up to 1500 gives index 0, 1501 to 1800 gives 1, 1801 to 2300
            // gives 2, and above 2300 gives 3, so every value selects one index. Writing back
            // turns the indexes into 1500, 1800, 2300 and 2600, so a stored 2000 reads as index 2
            // and is saved again as 2300.
            if (Controller.Configuration.Ant_power <= 1500)
            {
                ComboBox_power_ant_SelectedIndex = 0;
            }
            else if (Controller.Configuration.Ant_power <= 1800 && Controller.Configuration.Ant_power > 1500)
            {
                ComboBox_power_ant_SelectedIndex = 1;
            }
            else if (Controller.Configuration.Ant_power <= 2300 && Controller.Configuration.Ant_power > 1800)
            {
                ComboBox_power_ant_SelectedIndex = 2;
            }
            else if (Controller.Configuration.Ant_power > 2300)
            {
                ComboBox_power_ant_SelectedIndex = 3;
            }
            CheckBox_buzzer_IsChecked = Controller.Configuration.Buzzer;
            return result;
        }

        /// <summary>
        /// Applies a PIN accepted in PinBox. It acts only when the box exists and has raised
        /// Change_Pin_Flag, and it clears that flag first so the same PIN is not sent again on a
        /// later call.
        /// </summary>
        private void Change_controller_pin()
        {
            if (PinBox != null)
            {
                if (PinBox.ViewModel.Change_Pin_Flag)
                {
                    PinBox.ViewModel.Change_Pin_Flag = false;
                    Controller.Configuration.Pin_To_Set = PinBox.ViewModel.Accepted_Pin;

                    // Blocks the calling thread, checking with no pause, until the controller
                    // thread clears controller_is_busy, so Set_pin is not issued in the middle of
                    // another controller operation.
                    while (Controller.controller_is_busy)
                    {

                    }

                    Controller.Set_pin(Controller.Configuration.Pin_To_Set);

                    // The cached PIN and its label are updated from the requested value once
                    // Set_pin returns, and only then is the box closed.
                    Controller.controller_pin = Convert.ToString(Controller.Configuration.Pin_To_Set);
                    Label_controller_pin_Content = Controller.controller_pin;

                    PinBox.Close();
                }
            }
        }

        // Wyczysc label z danymi o kontrolerze
        private void Clear_controller_form()
        {
            // Blanks only the channel A number labels and both relay time boxes. The channel
            // names, channel B numbers and device labels keep their values.
            Label_chan_A_object_number_value_Content = string.Empty;
            Label_chan_A_entry_number_value_Content = string.Empty;
            TextBox_remote_mono_time_a_Text = string.Empty;
            TextBox_remote_mono_time_b_Text = string.Empty;
        }

        /// <summary>
        /// Copies the controller tab back into Controller.Configuration, reversing
        /// Load_controller_form_with_configuration. Each channel uses item 0 of its collections,
        /// which are filled in pairs, and a channel with an empty object collection keeps its
        /// previous key and entry number.
        /// </summary>
        private void Load_configuration_from_controller_form()
        {
            if (Object_Chan_A_Controller_Tab.Count > 0)
            {
                Controller.Configuration.ObjectKey_A = Common_functions.StringToByteArray(Object_Chan_A_Controller_Tab[0]?.ObjectKey);
                // Convert.ToByte throws OverflowException for an entry number above 255, and a
                // null item gives 0.
                Controller.Configuration.Enrty_number_A = Convert.ToByte(Entry_Chan_A_Controller_Tab[0]?.Number);
            }
            if (Object_Chan_B_Controller_Tab.Count > 0)
            {
                Controller.Configuration.ObjectKey_B = Common_functions.StringToByteArray(Object_Chan_B_Controller_Tab[0]?.ObjectKey);
                Controller.Configuration.Enrty_number_B = Convert.ToByte(Entry_Chan_B_Controller_Tab[0]?.Number);
            }
            
            // A bistable channel always stores a mono time of 0, whatever its text box holds. A
            // monostable channel parses the box, so empty or non-numeric text throws
            // FormatException and values above 65535 throw OverflowException.
            if (CheckBox_remote_bistable_a_IsChecked)
            {
                Controller.Configuration.Ch_a_mode = false;
                Controller.Configuration.Ch_a_mono_time = 0;
            }
            else
            {
                Controller.Configuration.Ch_a_mode = true;
                Controller.Configuration.Ch_a_mono_time = UInt16.Parse(TextBox_remote_mono_time_a_Text);
            }
            if (CheckBox_remote_bistable_b_IsChecked)
            {
                Controller.Configuration.Ch_b_mode = false;
                Controller.Configuration.Ch_b_mono_time = 0;
            }
            else
            {
                Controller.Configuration.Ch_b_mode = true;
                Controller.Configuration.Ch_b_mono_time = UInt16.Parse(TextBox_remote_mono_time_b_Text);
            }

            Controller.Configuration.Buzzer = CheckBox_buzzer_IsChecked;
            

            if (Controller.Configuration.AppPassword == null) 
            {
                Controller.Configuration.AppPassword = new byte[5];
            }
            Controller.Configuration.AppPassword = new byte[5];
            byte[] new_appPassword = new byte[5];   
            
            // The first five bytes of g_Nip become the application password, so g_Nip must hold at
            // least five bytes or Array.Copy throws. Copying into a fresh buffer keeps later
            // changes to g_Nip out of the configuration.
            Array.Copy(g_Nip, 0, new_appPassword, 0, 5);
            Controller.Configuration.AppPassword = new_appPassword;
			
            // The PIN is parsed from the label, which holds the last PIN loaded or set, so an
            // empty label throws FormatException. Date_time is taken from the local time of this
            // call.
            Controller.Configuration.Pin_To_Set = UInt16.Parse(Label_controller_pin_Content);
            Controller.Configuration.Date_time = DateTime.Now;

            // An index outside 0 to 3, such as -1 for no selection, leaves Ant_power unchanged.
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
        }

        /// <summary>
        /// Stops background work before closing. Both state machines are set to stopped first, any
        /// paused thread is resumed so it is running again before it is told to end, and then each
        /// running thread is killed and joined. Join blocks this thread until each worker exits, so
        /// the window closes only after both have ended.
        /// </summary>
        private void CloseThisWindow(object obj)
        {
            Controller.controller_state = Controller_logic.controller_states.stoped;
            Rfid_reader.Reader_state = Rfid_Reader.Rfid_reader_states.stoped;
            if (Rfid_reader.IsThreadRunning() && (Rfid_reader.IsThreadPaused() == true))
            {
                Rfid_reader.ResumeThread();
            }
            if (Controller.IsThreadRunning() && (Controller.IsThreadPaused() == true))
            {
                Controller.ResumeThread();
            }
            if (Rfid_reader.IsThreadRunning())
            {
                Rfid_reader.KillThread();
                Rfid_reader.g_reader_thread!.Join();
            }
            if (Controller.IsThreadRunning())
            {
                Controller.KillThread();
                Controller.g_controller_thread!.Join();
            }
            _window.CloseWindow();
        }
        /// <summary>
        /// The close, minimize and maximize commands are always enabled.
        /// </summary>
        private bool CanCloseThisWindow(object obj)
        {
            return true;
        }

        private void MinimizeThisWindow(object obj)
        {
            _window.MinimizeWindow();
        }
        private bool CanMinimizeThisWindow(object obj)
        {
            return true;
        }

        private void MaximizeThisWindow(object obj)
        {
            _window.MaximizeWindow();
        }
        private bool CanMaximizeThisWindow(object obj)
        {
            return true;
        }

        /// <summary>
        /// Toggles LightTheme, records the new theme in the Theme element under the Record root of
        /// Lic.xml in the roaming application data folder, and swaps the logo and every bound style
        /// to the matching resource keys.
        /// </summary>
        private void ChangeThemeThisWindow(object obj)
        {
            string adminPath = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string xmlPath = Path.Combine(adminPath, "BRIRAZO\\Smart_UHF_ID\\Lic.xml");

            if (LightTheme)
            {
                LightTheme = false;

                // A missing or unreadable file is ignored and the theme still changes for this
                // session. Save is outside the try, so a failure while saving throws, and a file
                // whose root is not Record throws NullReferenceException.
                XDocument doc = null;
                try
                {
                    doc = XDocument.Load(xmlPath);
                }
                catch { /* file could not be loaded */ }
                if (doc != null)
                {
                    doc.Element("Record").SetElementValue("Theme", "Dark");
                    doc.Save(xmlPath);
                }

                Logo = (System.Windows.Media.Imaging.BitmapImage)System.Windows.Application.Current.Resources["LogoTopper"];

                WindowsStyle = (Style)System.Windows.Application.Current.Resources["WindowStyle"];

                TabControlsStyle = (Style)System.Windows.Application.Current.Resources["TabControlStyle"];
                TabItemsStyle = (Style)System.Windows.Application.Current.Resources["rsTabItemStyle"];
                ButtonsStyle = (Style)System.Windows.Application.Current.Resources["MenuButtonStyle"];
                RS_ButtonsStyle = (Style)System.Windows.Application.Current.Resources["rs_MenuButtonStyle"];
                RS_ButtonsStyle_2 = (Style)System.Windows.Application.Current.Resources["rs_MenuButtonStyle_2"];
                LabelsStyle = (Style)System.Windows.Application.Current.Resources["LabelStyle"];
                LabelsStyle_2 = (Style)System.Windows.Application.Current.Resources["LabelStyle_2"];
                BordersStyle = (Style)System.Windows.Application.Current.Resources["BorderStyle"];
                BordersStyle_2 = (Style)System.Windows.Application.Current.Resources["BorderStyle_2"];
                BordersStyle_3 = (Style)System.Windows.Application.Current.Resources["BorderStyle_3"];
                BordersStyle_4 = (Style)System.Windows.Application.Current.Resources["BorderStyle_4"];
                // Some slots share a resource key: here BordersStyle_5 with BordersStyle, and
                // below GridsStyle_3 with GridsStyle_2 and TextBoxesStyle_3 with TextBoxesStyle.
                BordersStyle_5 = (Style)System.Windows.Application.Current.Resources["BorderStyle"];

                GridsStyle = (Style)System.Windows.Application.Current.Resources["GridStyle"];
                GridsStyle_2 = (Style)System.Windows.Application.Current.Resources["GridStyle_2"];
                GridsStyle_3 = (Style)System.Windows.Application.Current.Resources["GridStyle_2"];

                DataGridsStyle = (Style)System.Windows.Application.Current.Resources["dataGridStyle"];

                TextBoxesStyle = (Style)System.Windows.Application.Current.Resources["TextBoxStyle"];
                TextBoxesStyle_2 = (Style)System.Windows.Application.Current.Resources["TextBoxStyle_2"];
                TextBoxesStyle_3 = (Style)System.Windows.Application.Current.Resources["TextBoxStyle"];
                TextBlocksStyle = (Style)System.Windows.Application.Current.Resources["TextBlockStyle"];
                ComboBoxesStyle = (Style)System.Windows.Application.Current.Resources["rs_ComboBoxStyle"];
                CheckBoxesStyle = (Style)System.Windows.Application.Current.Resources["CheckBoxStyle"];
            }
            else
            {
                LightTheme = true;

                XDocument doc = null;
                try
                {
                    doc = XDocument.Load(xmlPath);
                }
                catch { /* file could not be loaded */ }
                if (doc != null)
                {
                    doc.Element("Record").SetElementValue("Theme", "Light");
                    doc.Save(xmlPath);
                }

                Logo = (System.Windows.Media.Imaging.BitmapImage)System.Windows.Application.Current.Resources["LogoTransparent"];

                WindowsStyle = (Style)System.Windows.Application.Current.Resources["WindowStyle_Light"];

                TabControlsStyle = (Style)System.Windows.Application.Current.Resources["TabControlStyle_Light"];
                TabItemsStyle = (Style)System.Windows.Application.Current.Resources["rsTabItemStyle_Light"];
                ButtonsStyle = (Style)System.Windows.Application.Current.Resources["MenuButtonStyle_Light"];
                RS_ButtonsStyle = (Style)System.Windows.Application.Current.Resources["rs_MenuButtonStyleLight"];
                RS_ButtonsStyle_2 = (Style)System.Windows.Application.Current.Resources["rs_MenuButtonStyleLight_2"];

                LabelsStyle = (Style)System.Windows.Application.Current.Resources["LabelStyle_Light"];
                // On the light theme, LabelsStyle and LabelsStyle_2 share one key, as do
                // GridsStyle and GridsStyle_3.
                LabelsStyle_2 = (Style)System.Windows.Application.Current.Resources["LabelStyle_Light"];

                BordersStyle = (Style)System.Windows.Application.Current.Resources["BorderStyle_Light"];
                BordersStyle_2 = (Style)System.Windows.Application.Current.Resources["BorderStyle_Light_2"];
                BordersStyle_3 = (Style)System.Windows.Application.Current.Resources["BorderStyle_Light_3"];
                BordersStyle_4 = (Style)System.Windows.Application.Current.Resources["BorderStyle_Light_4"];
                BordersStyle_5 = (Style)System.Windows.Application.Current.Resources["BorderStyle_Light_5"];

                GridsStyle = (Style)System.Windows.Application.Current.Resources["GridStyle_Light"];
                GridsStyle_2 = (Style)System.Windows.Application.Current.Resources["GridStyle_Light_2"];
                GridsStyle_3 = (Style)System.Windows.Application.Current.Resources["GridStyle_Light"];

                DataGridsStyle = (Style)System.Windows.Application.Current.Resources["dataGridStyle_Light"];

                TextBoxesStyle = (Style)System.Windows.Application.Current.Resources["TextBoxStyle_Light"];
                TextBoxesStyle_2 = (Style)System.Windows.Application.Current.Resources["TextBoxStyle_Light_2"];
                TextBoxesStyle_3 = (Style)System.Windows.Application.Current.Resources["TextBoxStyle_Light_3"];
                TextBlocksStyle = (Style)System.Windows.Application.Current.Resources["TextBlockStyle_Light"];
                ComboBoxesStyle = (Style)System.Windows.Application.Current.Resources["rs_ComboBoxStyle_Light"];
                CheckBoxesStyle = (Style)System.Windows.Application.Current.Resources["CheckBoxStyle_Light"];
            }

            //New theme colour icons
            if (db.g_database != null)
            {
                // The object list is rebuilt with the new LightTheme because its ColorSubtitle
                // values depend on the theme. The old collection is cleared and then replaced by
                // the one Load_objects_from_database_file returns.
                g_Objects_list.Clear();
                g_Objects_list = db.Load_objects_from_database_file(g_MKey, LightTheme);
            }
        }

        /// <summary>
        /// Theme, tab and grid commands are always enabled as well.
        /// </summary>
        private bool CanChangeThemeThisWindow(object obj)
        {
            return true;
        }

        /// <summary>
        /// Runs when the objects tab is chosen. It drops both grid selections and the entry list,
        /// stops the tag reader, resumes the controller thread, closes the reader's serial port and
        /// clears controller_is_exists.
        /// </summary>
        private void TabObjectsSelected(object obj)
        {
            DataGrid_Objects_SelectedIndex = -1;
            DataGrid_Entries_SelectedIndex = -1;
            g_Entries_list.Clear();

            // A reader that is running and not paused is waited on until it reaches idle, blocking
            // the calling thread with no pause between checks, and only then set to stopped, so
            // the stop lands between reader operations. A paused reader is left in its current
            // state.
            if (Rfid_reader.Reader_state != Rfid_Reader.Rfid_reader_states.stoped)
            {
                if (!Rfid_reader.IsThreadPaused())
                {
                    while (Rfid_reader.Reader_state != Rfid_Reader.Rfid_reader_states.idle)
                    {

                    }
                    Rfid_reader.Reader_state = Rfid_Reader.Rfid_reader_states.stoped;
                }
            }
            // Exceptions from ResumeThread are swallowed, so switching tabs continues even when
            // resuming throws.
            try
            {
                Controller.ResumeThread();
            }
            catch { }

            if (Rfid_reader.g_serial_port != null)
            {
                if (Rfid_reader.g_serial_port.IsOpen)
                {
                    // Errors from Close and Dispose are swallowed, and g_serial_port still refers
                    // to the port object after it is disposed.
                    try
                    {
                        Rfid_reader.g_serial_port.Close();
                        Rfid_reader.g_serial_port.Dispose();
                    }
                    catch { }
                }
            }

            // controller_is_exists is cleared on every call, whether or not the port was open.
            Controller.controller_is_exists = false;
        }
        private bool CanTabObjectsSelected(object obj)
        {
            return true;
        }

        /// <summary>
        /// Double-clicking an object takes the same edit path as pressing Enter on it.
        /// </summary>
        private void DataGridObjectsMouseDoubleClick(object obj)
        {
            EditObject(null);
        }

        private bool CanDataGridObjectsMouseDoubleClick(object obj)
        {
            return true;
        }

        /// <summary>
        /// Each selection change in the objects grid refreshes the entries shown for the newly
        /// selected object.
        /// </summary>
        private void DataGridObjects_SelectedCellsChanged(object obj)
        {
            Search_refresh_entries_in_object();
        }
        private bool CanDataGridObjects_SelectedCellsChanged(object obj)
        {
            return true;
        }

        /// <summary>
        /// Delete removes the selected object and then selects the row above it, so index 3 becomes
        /// 2, while deleting row 0 gives -1, which leaves no row selected. Marking the key handled
        /// stops the DataGrid from also applying its own Delete or Enter behaviour.
        /// </summary>
        private void DataGridObjects_PreviewKeyDown(KeyEventArgs obj)
        {
            if (obj.Key == Key.Delete)
            {
                int s = DataGrid_Objects_SelectedIndex;
                RemoveObject(null);
                DataGrid_Objects_SelectedIndex = s - 1;
                obj.Handled = true;
            }
            if (obj.Key == Key.Return)
            {
                EditObject(null);
                obj.Handled = true;
            }
        }

        private bool CanDataGridObjects_PreviewKeyDown(KeyEventArgs obj)
        {
            return true;
        }

        /// <summary>
        /// Checking A clears B and unchecking A checks B, and the B handlers do the reverse, so the
        /// two boxes act as a pair in which one is checked. Each guard skips the set when the other
        /// box already has the wanted value.
        /// </summary>
        private void Program_Channel_A_Checked(object obj)
        {
            if (Program_Channel_B_CheckBox)
            {
                Program_Channel_B_CheckBox = false;
            }
        }
        private bool CanProgram_Channel_A_Checked(object obj)
        {
            return true;
        }

        private void Program_Channel_A_UnChecked(object obj)
        {
            if (!Program_Channel_B_CheckBox)
            {
                Program_Channel_B_CheckBox = true;
            }
        }
        private bool CanProgram_Channel_A_UnChecked(object obj)
        {
            return true;
        }


        private void Program_Channel_B_Checked(object obj)
        {
            if (Program_Channel_A_CheckBox)
            {
                Program_Channel_A_CheckBox = false;
            }
        }
        private bool CanProgram_Channel_B_Checked(object obj)
        {
            return true;
        }

        private void Program_Channel_B_UnChecked(object obj)
        {
            if (!Program_Channel_A_CheckBox)
            {
                Program_Channel_A_CheckBox = true;
            }
        }
        private bool CanProgram_Channel_B_UnChecked(object obj)
        {
            return true;
        }

        private void DataGridEntries_MouseDoubleClick(object obj)
        {
        }

        private bool CanDataGridEntries_MouseDoubleClick(object obj)
        {
            return true;
        }

        /// <summary>
        /// Uses the same key handling as the objects grid, applied to the entries grid through
        /// RemoveEntry and EditEntry, with the same step back by one row after a delete.
        /// </summary>
        private void DataGridEntries_PreviewKeyDown(KeyEventArgs obj)
        {
            if (obj.Key == Key.Delete)
            {
                int s = DataGrid_Entries_SelectedIndex;
                RemoveEntry(null);
                DataGrid_Entries_SelectedIndex = s - 1;
                obj.Handled = true;
            }
            if (obj.Key == Key.Return)
            {
                EditEntry(null);
                obj.Handled = true;
            }
        }

        private bool CanDataGridEntries_PreviewKeyDown(KeyEventArgs obj)
        {
            return true;
        }
    }
}
