/*
 * Command handlers of the main view model that turn dialog results into changes to the XML
 * database held by db and to the bound lists g_Objects_list and g_Entries_list. Each dialog
 * handler first checks and clears a flag set by its dialog's view model, so a repeated call does
 * nothing until the dialog raises the flag again. Objects are found in the XML by the pair of
 * number and key, and the entry grid is rebuilt from the document by
 * Search_refresh_entries_in_object after each entry change. Activation writes the licence record,
 * sets g_MKey, derives the controller password and starts the reader and controller threads;
 * g_MKey and LightTheme then feed key generation and the subtitle colour of each object row.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using RFID_Aplikacja_Klienta_ElviDex.Models;
using RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces;
using RFID_Aplikacja_Klienta_ElviDex.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace RFID_Aplikacja_Klienta_ElviDex.ViewModels
{
    public partial class MainViewModel : INotifyPropertyChanged
    {
        #region Functions for commands
        //Tab objekty
        private void Object_create_new()
        {
            // Runs only after the create dialog has accepted its input; the flag is cleared at
            // once so the same input is not added twice.
            if (Window_Create_New_Object.ViewModel.Create_new_object_flag)
            {
                Window_Create_New_Object.ViewModel.Create_new_object_flag = false;

                // ColorSubtitle starts as the value for an object keyed with g_MKey: 2 in the
                // light theme, 1 in the dark one. ushort.Parse throws for a number that is not a
                // whole number from 0 to 65535.
                Object_item tmp = new Object_item()
                {
                    Number = ushort.Parse(Window_Create_New_Object.ViewModel.Accepted_ObjectNumber),
                    Name = Window_Create_New_Object.ViewModel.Accepted_ObjectName,
                    ObjectKey = Window_Create_New_Object.ViewModel.Accepted_ObjectCode,
                    ColorSubtitle = LightTheme ? 2 : 1
                };

                // With no code typed, the key is generated from g_MKey and the object number and
                // held as a hex string, so the duplicate check below compares generated keys too.
                if (Window_Create_New_Object.ViewModel.Accepted_ObjectCode == "")
                {
                    //Wygeneruj kod
                    byte[] objKey = RFID_Aplikacja_Klienta_ElviDex.Models.Rfid_tag.Generate_SingleKey(g_MKey, ushort.Parse(Window_Create_New_Object.ViewModel.Accepted_ObjectNumber));
                    String objKeyString = Common_functions.ByteArrayToHexString(objKey, (ushort)objKey.Length);
                    tmp.ObjectKey = objKeyString;
                }

                // Objects are unique by key, not by number. A clash shows the existing object's
                // number and name and leaves the dialog open with its fields kept, so the user can
                // change them.
                if (g_Objects_list.Any(p => p.ObjectKey == tmp.ObjectKey))
                {
                    Object_item _item = g_Objects_list.Where(x => x.ObjectKey == tmp.ObjectKey).FirstOrDefault();

                    MsgBox _msgbox = new MsgBox("Obiekt o podanych danych już istnieje.\n Numer: " + _item.Number + "\n Nazwa: " + _item.Name, LightTheme)
                    {
                        Owner = (Window)_window
                    };
                    _msgbox.ShowDialog();
                }
                else
                {
                    // Trailing spaces are ignored here, so a code made only of spaces is also
                    // treated as empty and replaced by a generated key.
                    if (Window_Create_New_Object.ViewModel.Accepted_ObjectCode.TrimEnd() == "")
                    {

                        // The same key as above is generated again and both written to the
                        // database and kept in the row.
                        byte[] objKey = RFID_Aplikacja_Klienta_ElviDex.Models.Rfid_tag.Generate_SingleKey(g_MKey, ushort.Parse(Window_Create_New_Object.ViewModel.Accepted_ObjectNumber));
                        String objKeyString = Common_functions.ByteArrayToHexString(objKey, (ushort)objKey.Length);
                        db.Add_object(Window_Create_New_Object.ViewModel.Accepted_ObjectNumber, objKeyString, Window_Create_New_Object.ViewModel.Accepted_ObjectName);
                        tmp.ObjectKey = objKeyString;
                    }
                    else
                    {
                        db.Add_object(Window_Create_New_Object.ViewModel.Accepted_ObjectNumber, Window_Create_New_Object.ViewModel.Accepted_ObjectCode, Window_Create_New_Object.ViewModel.Accepted_ObjectName);
                        // The row keeps the trimmed code, while the database receives the code as
                        // typed.
                        tmp.ObjectKey = Window_Create_New_Object.ViewModel.Accepted_ObjectCode.TrimEnd();
                        // A typed code that Is_My_SingleKey accepts for g_MKey gets the theme
                        // colour of an own object; any other code gets 0, so foreign keys stand
                        // out in the grid.
                        if (RFID_Aplikacja_Klienta_ElviDex.Models.Rfid_tag.Is_My_SingleKey(g_MKey, Common_functions.HexStringToBytes(tmp.ObjectKey)))
                        {
                            if (LightTheme)
                            {
                                tmp.ColorSubtitle = 2;
                            }
                            else
                            {
                                tmp.ColorSubtitle = 1;
                            }
                        }
                        else
                        {
                            tmp.ColorSubtitle = 0;

                        }
                    }
                    // The new row is selected so the entries grid and the edit commands act on it
                    // straight away.
                    g_Objects_list.Add(tmp);
                    DataGrid_Objects_SelectedItem = tmp;
                    // Clearing the dialog fields before hiding it means the next opening starts
                    // empty, since the window is hidden and reused rather than closed.
                    Window_Create_New_Object.ViewModel.ObjectName = "";
                    Window_Create_New_Object.ViewModel.ObjectNumber = "";
                    Window_Create_New_Object.ViewModel.ObjectCode = "";
                    Window_Create_New_Object.Hide();
                }
            }
        }
        private void Object_edit()
        {
            // Runs once per accepted edit; the flag is consumed before any change is made.
            if (Window_Edit_Object.ViewModel.Edit_object_flag)
            {
                Window_Edit_Object.ViewModel.Edit_object_flag = false;
                // The selected row still holds the old number and key, which the database edits
                // use to find the object.
                Object_item _o = DataGrid_Objects_SelectedItem;

                ushort newNumber = ushort.Parse(Window_Edit_Object.ViewModel.Accepted_ObjectNumer);

                // Number and name are written through db first; the key is then recomputed only
                // for objects marked as own.
                db.Edit_object_Number(_o, newNumber);
                db.Edit_object_Name(_o, Window_Edit_Object.ViewModel.Accepted_ObjectName);
                // For an own object the key is derived from g_MKey and the new number, so after a
                // renumbering its key matches the number again. Objects not marked as own keep
                // their stored key.
                if (Window_Edit_Object.ViewModel.ObjectIsMy)
                {
                    //Generuj kod
                    byte[] objKey = RFID_Aplikacja_Klienta_ElviDex.Models.Rfid_tag.Generate_SingleKey(g_MKey, newNumber);
                    String objKeyString = Common_functions.ByteArrayToHexString(objKey, (ushort)objKey.Length);
                    db.Edit_object_Key(newNumber, objKeyString);
                }

                // The list is rebuilt from the database rather than patched, so number, name, key
                // and subtitle colour all come from the saved data in the current theme.
                g_Objects_list = db.Load_objects_from_database_file(g_MKey, LightTheme);
                Window_Edit_Object.Hide();

                Window_Edit_Object.ViewModel.ObjectNumer = "";
                Window_Edit_Object.ViewModel.ObjectName = "";
            }
        }
        private void Object_remove()
        {
            // A negative index means no row is selected, and then nothing is removed.
            if (DataGrid_Objects_SelectedIndex >= 0)
            {
                Object_item _o = DataGrid_Objects_SelectedItem;

                db.Remove_object(_o);

                // The row is removed by the selected index, which points at the same item just
                // deleted from the database.
                g_Objects_list.Remove(g_Objects_list[DataGrid_Objects_SelectedIndex]);
                // The entries shown belonged to the removed object, so the grid is emptied rather
                // than left showing them.
                g_Entries_list.Clear();
            }
        }

        //Tab wjazdy
        private void Entry_add_entry()
        {
            if (Window_Add_New_Entry != null)
            {
                // The window reference is checked first, then the accept flag, which is cleared
                // before the duplicate check so a rejected number does not keep firing.
                if (Window_Add_New_Entry.ViewModel.Add_new_entry_falg)
                {
                    Window_Add_New_Entry.ViewModel.Add_new_entry_falg = false;
                    //Sprawdz czy jest taki wojazd
                    if (g_Entries_list.Any(w => w.Number.ToString() == Window_Add_New_Entry.ViewModel.Accepted_Number.ToString()))
                    {
                        // The entry is not added and the window stays open with a status text;
                        // g_Entries_list holds the entries of the selected object, so numbers need
                        // only be unique within that object.
                        Window_Add_New_Entry.Label_status.Content = "Numer wjazdu jest zajęty.";
                    }
                    else
                    {
                        Object_item _o = DataGrid_Objects_SelectedItem;
                        // Name and description are stored by two calls keyed by the same object
                        // and entry number, and the grid is then reloaded from the document before
                        // the window closes.
                        db.Add_entry(_o, Window_Add_New_Entry.ViewModel.Accepted_Number, Window_Add_New_Entry.ViewModel.Accepted_EntryName);
                        db.Add_Entry_Description(_o, Window_Add_New_Entry.ViewModel.Accepted_Number, Window_Add_New_Entry.ViewModel.Accepted_EntryDescription);
                        Search_refresh_entries_in_object();
                        Window_Add_New_Entry.Close();
                    }
                }
            }
        }
        private void Entry_edit_entry()
        {
            // Acts once per accepted edit; the flag is consumed first.
            if (Window_Edit_Entry.ViewModel.Change_entry_flag)
            {
                Window_Edit_Entry.ViewModel.Change_entry_flag = false;
                // The selected entry still carries its old number, which is what finds the Wjazd
                // element to change.
                Entry_item tmp = DataGrid_Entries_SelectedItem;
                Object_item _o = DataGrid_Objects_SelectedItem;
                // Every object element whose Numer and Klucz both match the selected row is
                // searched.
                XElement[] result = db.g_database.Element("BazaDanych").Element("Obiekty").Elements().Where(x => x.Element("Numer").Value.Equals(_o.Number.ToString()) && x.Element("Klucz").Value.Equals(_o.ObjectKey.ToString())).ToArray();
                if (result.Length != 0)
                {
                    foreach (XElement element in result)
                    {
                        // Within each matching object, every Wjazd whose Numer equals the old
                        // entry number is rewritten.
                        IEnumerable<XElement> my_enter = element.Descendants("Wjazd").Where(en => en.Element("Numer").Value == tmp.Number.ToString());


                        foreach (XElement enter_element in my_enter)
                        {
                            //zapisz numer i nazwe
                            enter_element.SetElementValue("Nazwa", Window_Edit_Entry.ViewModel.Accepted_EntryName);
                            enter_element.SetElementValue("Numer", Window_Edit_Entry.ViewModel.Accepted_Number.ToString());
                            enter_element.SetElementValue("Opis", Window_Edit_Entry.ViewModel.Accepted_EntryDescription);
                        }
                    }
                }
                // The document is saved whether or not an entry matched, then the grid is reloaded
                // from it and the dialog hidden for reuse.
                db.g_database.Save(db.g_database_file_name);

                Search_refresh_entries_in_object();
                Window_Edit_Entry.Hide();

            }
        }
        /// <summary>
        /// Objects are matched by number and key, as in edit and refresh.
        /// </summary>
        private void Entry_remove()
        {
            // Nothing is removed when no entry row is selected.
            if (DataGrid_Entries_SelectedIndex >= 0)
            {
                Object_item _o = DataGrid_Objects_SelectedItem;
                Entry_item _e = DataGrid_Entries_SelectedItem;
                IEnumerable<XElement> element = db.g_database.Descendants("Obiekt").Where(item => item.Element("Numer").Value.Equals(_o.Number.ToString()) && item.Element("Klucz").Value.Equals(_o.ObjectKey));
                // Entries are matched by number inside the objects found by number and key.
                IEnumerable<XElement> my_enter = element.Descendants("Wjazd").Where(w => w.Element("Numer").Value == _e.Number.ToString());

                foreach (XElement enter_element in my_enter)
                {
                    // Only the first match is removed, and the loop stops right after, so the
                    // query is not iterated further over the tree it has just changed. The grid
                    // refresh reads the in-memory document, so it already shows the removal before
                    // the save below.
                    enter_element.Remove();
                    Search_refresh_entries_in_object();
                    break;
                }
                db.g_database.Save(db.g_database_file_name);
            }
        }

        /// <summary>
        /// Rebuilds g_Entries_list for the selected object from the XML and keeps the entry
        /// selection where it can.
        /// </summary>
        private void Search_refresh_entries_in_object()
        {
            if (DataGrid_Objects_SelectedIndex >= 0)
            {
                //Pobierz index
                int _index = DataGrid_Entries_SelectedIndex;
                Object_item tmp = DataGrid_Objects_SelectedItem;
                // Collects every Wjazd of the object whose Numer and Klucz match the selected row.
                List<XElement> element = db.g_database.Element("BazaDanych").Element("Obiekty").Elements().Where(x => x.Element("Numer").Value.Equals(tmp.Number.ToString()) && x.Element("Klucz").Value.Equals(tmp.ObjectKey.ToString())).Descendants("Wjazd").ToList(); //Znajduje obiekt
                // Names, numbers and descriptions are taken into three arrays and paired by
                // position, so index i in each must come from the same Wjazd; this holds when each
                // Wjazd has one Nazwa, one Numer and one Opis.
                XElement[] EntryNames = element.Where(x => x.Element("Nazwa").Value != null).Descendants("Nazwa").ToArray();
                XElement[] EntryNumbers = element.Where(x => x.Element("Nazwa").Value != null).Descendants("Numer").ToArray();
                XElement[] EntryDescriptions = element.Where(x => x.Element("Nazwa").Value != null).Descendants("Opis").ToArray();
                string[] EntryNames_in_table = new string[EntryNames.Length];
                string[] EntryNumbers_in_table = new string[EntryNumbers.Length];
                string[] EntryDescriptions_in_table = new string[EntryNumbers.Length];
                // Each element's text is copied into a plain string array before the grid list is
                // cleared and refilled.
                for (byte i = 0; i < EntryNames.Length; i++)
                {
                    EntryNames_in_table[i] = EntryNames[i].Value.ToString();
                }
                for (byte i = 0; i < EntryNames.Length; i++)
                {
                    EntryNumbers_in_table[i] = EntryNumbers[i].Value.ToString();
                }
                for (byte i = 0; i < EntryDescriptions.Length; i++)
                {
                    EntryDescriptions_in_table[i] = EntryDescriptions[i].Value.ToString();
                }

                g_Entries_list.Clear();

                // Each entry number is parsed as ushort; text that is not a number from 0 to 65535
                // throws.
                for (byte i = 0; i < EntryNames.Length; i++)
                {
                    g_Entries_list.Add(new Entry_item()
                    {
                        Name = EntryNames_in_table[i],
                        Number = ushort.Parse(EntryNumbers_in_table[i]),
                        Description = EntryDescriptions_in_table[i]
                    });
                }
                // The old selection comes back only if it still exists: with index 3 and four
                // entries it is restored, with three entries left the grid stays without a
                // selection.
                if (g_Entries_list.Count > _index)
                {
                    DataGrid_Entries_SelectedIndex = _index;
                }
            }
        }
        /// <summary>
        /// Does the same rebuild as Search_refresh_entries_in_object, but for an object given by
        /// the caller instead of the grid selection, and without restoring any selection.
        /// </summary>
        private void Search_update_entries_in_object(Selected_object_entry_item Selected_object)
        {
            // With a null argument the list is left as it was.
            if (Selected_object != null)
            {
                Selected_object_entry_item tmp = Selected_object;
                List<XElement> element = db.g_database.Element("BazaDanych").Element("Obiekty").Elements().Where(x => x.Element("Numer").Value.Equals(tmp.Object_item.Number.ToString()) && x.Element("Klucz").Value.Equals(tmp.Object_item.ObjectKey)).Descendants("Wjazd").ToList(); //Znajduje obiekt
                XElement[] EntryNames = element.Where(x => x.Element("Nazwa").Value != null).Descendants("Nazwa").ToArray();
                XElement[] EntryNumbers = element.Where(x => x.Element("Nazwa").Value != null).Descendants("Numer").ToArray();
                XElement[] EntryDescriptions = element.Where(x => x.Element("Nazwa").Value != null).Descendants("Opis").ToArray();
                string[] EntryNames_in_table = new string[EntryNames.Length];
                string[] EntryNumbers_in_table = new string[EntryNumbers.Length];
                string[] EntryDescriptions_in_table = new string[EntryNumbers.Length];
                for (byte i = 0; i < EntryNames.Length; i++)
                {
                    EntryNames_in_table[i] = EntryNames[i].Value.ToString();
                }
                for (byte i = 0; i < EntryNames.Length; i++)
                {
                    EntryNumbers_in_table[i] = EntryNumbers[i].Value.ToString();
                }
                for (byte i = 0; i < EntryDescriptions.Length; i++)
                {
                    EntryDescriptions_in_table[i] = EntryDescriptions[i].Value.ToString();
                }

                g_Entries_list.Clear();

                for (byte i = 0; i < EntryNames.Length; i++)
                {
                    g_Entries_list.Add(new Entry_item()
                    {
                        Name = EntryNames_in_table[i],
                        Number = ushort.Parse(EntryNumbers_in_table[i]),
                        Description = EntryDescriptions_in_table[i]
                    });
                }
            }
        }



        //--------------------------------------------------------

        //Tworzenie Konta
        //Nazywam pliki po swojemu Record: Lic - zawiera Numer Nip i inne dane, Database - właściwa baza danych


        private void Create_active_file_and_database()
        {
            // ApplicationData is the per-user roaming folder; the licence and working database
            // both live in one subfolder of it.
            String MyDocuments = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            String DataPath = System.IO.Path.Combine(MyDocuments, @"BRIRAZO\Smart_UHF_ID");
            String LicenseFilePath = System.IO.Path.Combine(MyDocuments, @"BRIRAZO\Smart_UHF_ID\Lic.xml");
            String DataBaseFilePath = System.IO.Path.Combine(MyDocuments, @"BRIRAZO\Smart_UHF_ID\Working_DataBase.xml");
            // Acts only once the activation dialog has accepted the licence data, and clears that
            // flag first.
            if (Window_License_Activation.ViewModel.License_correct_flag)
            {
                Window_License_Activation.ViewModel.License_correct_flag = false;
                // The licence record keeps the value entered as NIP under MasterKey and starts
                // with the dark theme, which is why LightTheme is set to false just after.
                XDocument license = new XDocument(
                  new XElement("Record",
                               new XElement("MasterKey", Window_License_Activation.ViewModel.NIP),
                               new XElement("Theme", "Dark")));
                LightTheme = false;
                // g_MKey must be set before Derive_app_password, which reads it.
                g_MKey = Common_functions.StringToByteArray(Window_License_Activation.ViewModel.NIP);
                Derive_app_password();

                // The folder is created before the licence file is saved into it, since saving to
                // a missing folder would throw.
                if (!Directory.Exists(DataPath))
                    Directory.CreateDirectory(DataPath);

                license.Save(LicenseFilePath);
                // An existing working database is kept and loaded, and the object list is filled
                // from it; a new database starts empty and leaves the object list as it was.
                if (!File.Exists(DataBaseFilePath))
                {
                    db.Create_database(DataBaseFilePath);
                }
                else
                {
                    db.Load_database(DataBaseFilePath);
                    g_Objects_list = db.Load_objects_from_database_file(g_MKey, LightTheme);
                }
                // The reader and controller threads are started only after the key and password
                // are set, and then the activation window gives way to the main window.
                Rfid_reader.StartThread();
                Controller.StartThread();

                Window_License_Activation.Hide();
                _window.ShowWindow();
            }
        }

        /// <summary>
        /// Derives g_Nip and the controller's app password from g_MKey; run at the start with a
        /// licence and after a fresh activation.
        /// </summary>
        private void Derive_app_password()
        {
            // An empty configuration gets a five-byte buffer first; it is replaced below in any
            // case.
            if (Controller.Configuration.AppPassword == null)
            {
                Controller.Configuration.AppPassword = new byte[5];
            }

            // The code returned for g_MKey is read as ten bytes, two per output byte.
            Byte[] getNip = ManufacturerKeyGenerator.GetCodeForKeyGeneration(g_MKey);

            Byte[] decodedNip = new Byte[5];

            // Each output byte is the first byte of a pair shifted up four bits, ORed with the
            // second. For the pair 0x01, 0x02 this gives 0x12. The shift is stored back into a
            // byte, so only the low four bits of the first byte survive, e.g. 0x1A becomes 0xA0.
            for (int i = 0; i < 5; i++)
            {
                decodedNip[i] = getNip[(i * 2) + 0];
                decodedNip[i] <<= 4;
                decodedNip[i] |= getNip[(i * 2) + 1];
            }
            g_Nip = decodedNip;

            // The password gets its own copy of the five bytes, so g_Nip and the controller
            // configuration do not share one array.
            Byte[] appPass = new Byte[5];
            Array.Copy(g_Nip, 0, appPass, 0, 5);
            Controller.Configuration.AppPassword = appPass;
        }
        //--------------------------------------------------------

        //Routine for window requests

        private void Window_Requests_routine()
        {
            // Requests are handled only while the objects tab is open; the null-conditional skips
            // the check when no tab is selected.
            if (TabControl_SelectedItem?.Name == "TabItem_objects")
            {
                // Answer 1 is acted on once; it is reset to 0 first so a later call does not
                // repeat the clear or import.
                if (Window_Requests.ViewModel.Answer == 1)
                {
                    Window_Requests.ViewModel.Answer = 0;
                    // g_database_is_clearing chooses between wiping the database and importing a
                    // file; it is reset so the next confirmation imports unless set again.
                    if (g_database_is_clearing)
                    {
                        g_database_is_clearing = false;
                        // A fresh database is created over the working file and both grids are
                        // emptied to match it.
                        db.Create_database(db.g_database_file_name);
                        g_Objects_list.Clear();
                        g_Entries_list.Clear();
                    }
                    else
                    {
                        // The imported file replaces the working database. It is saved over the
                        // working file only once it has been read whole; a file that cannot be
                        // read leaves the previous database in place.
                        XDocument previous = db.g_database;
                        try
                        {
                            db.g_database = XDocument.Load(userFileName);
                            g_Objects_list = db.Load_objects_from_database_file(g_MKey, LightTheme);
                            db.g_database.Save(db.g_database_file_name);
                            g_Entries_list.Clear();
                        }
                        catch (Exception excp)
                        {
                            // Restoring the old document and loading the objects from it again
                            // keeps the grid in line with it even if the list was already replaced
                            // before the failure, for example when saving to the working file
                            // throws.
                            db.g_database = previous;
                            g_Objects_list = db.Load_objects_from_database_file(g_MKey, LightTheme);
                            System.Windows.MessageBox.Show(excp.Message);
                        }
                    }
                }
            }
        }

        //--------------------------------------------------------


        //Objekt Controller functions
        private void Clear_tag_image_form()
        {
            // Resets the tag image form to its starting state: no selected objects, a maximum
            // object count of 8 and all owner, signature and description fields empty.
            g_Selected_objects_list.Clear();
            TextBox_max_object_count_Text = "8";
            TextBox_tagowner_name_Text = "";
            TextBox_tagowner_surname_Text = "";
            TextBox_tagowner_address_Text = "";
            TextBox_tagowner_phone_number_Text = "";
            TextBox_tag_image_signature_Text = "";
            TextBox_tag_description = "";
        }
        private void Controller_add_object()
        {
            if (Window_Select_Object_For_Controller != null)
            {
                // Acts once per selection made in the dialog; the flag is cleared before any
                // change.
                if (Window_Select_Object_For_Controller.ViewModel.Selected_object_flag)
                {
                    Window_Select_Object_For_Controller.ViewModel.Selected_object_flag = false;
                    // AorB true fills channel A, false fills channel B; the two branches do the
                    // same work on their own labels and collections.
                    if (Window_Select_Object_For_Controller.ViewModel.AorB)
                    {
                        //A
                        if (Object_Chan_A_Controller_Tab != null)
                        {
                            // Each channel's collections are cleared first, so after this a
                            // channel holds just the one object and one entry chosen here.
                            Object_Chan_A_Controller_Tab.Clear();
                        }
                        if (Entry_Chan_A_Controller_Tab != null)
                        {
                            Entry_Chan_A_Controller_Tab.Clear();
                        }
                        Label_chan_A_entry_number_value_Content = Window_Select_Object_For_Controller.ViewModel.Accepted_EntryNumber;
                        Label_chan_A_object_number_value_Content = Window_Select_Object_For_Controller.ViewModel.Accepted_ObjectNumber;
                        Label_chan_A_object_name_value_Content = Window_Select_Object_For_Controller.ViewModel.Accepted_ObjectName;
                        Label_chan_A_entry_name_value_Content = Window_Select_Object_For_Controller.ViewModel.Accepted_EntryName;
                        Label_chan_A_Content_Color = Window_Select_Object_For_Controller.ViewModel.Accepted_ObjectColor;

                        // The object's number is parsed back from the label text just set; a label
                        // that is not a number from 0 to 65535 throws.
                        Object_Chan_A_Controller_Tab.Add(new Object_item()
                        {
                            Name = Label_chan_A_object_name_value_Content,
                            Number = Convert.ToUInt16(Label_chan_A_object_number_value_Content),
                            ObjectKey = Window_Select_Object_For_Controller.ViewModel.Accepted_ObjectKey,
                            ColorSubtitle = Label_chan_A_Content_Color
                        });
                        // The entry keeps only name and number; no description is carried into the
                        // channel.
                        Entry_Chan_A_Controller_Tab.Add(new Entry_item()
                        {
                            Name = Label_chan_A_entry_name_value_Content,
                            Number = ushort.Parse(Label_chan_A_entry_number_value_Content)
                        });
                    }
                    else
                    {
                        //B
                        if (Object_Chan_B_Controller_Tab != null)
                        {
                            Object_Chan_B_Controller_Tab.Clear();
                        }
                        if (Entry_Chan_B_Controller_Tab != null)
                        {
                            Entry_Chan_B_Controller_Tab.Clear();
                        }
                        Label_chan_B_entry_number_value_Content = Window_Select_Object_For_Controller.ViewModel.Accepted_EntryNumber;
                        Label_chan_B_object_number_value_Content = Window_Select_Object_For_Controller.ViewModel.Accepted_ObjectNumber;
                        Label_chan_B_object_name_value_Content = Window_Select_Object_For_Controller.ViewModel.Accepted_ObjectName;
                        Label_chan_B_entry_name_value_Content = Window_Select_Object_For_Controller.ViewModel.Accepted_EntryName;
                        Label_chan_B_Content_Color = Window_Select_Object_For_Controller.ViewModel.Accepted_ObjectColor;

                        // Channel B gets its object built from its own labels and the key the
                        // dialog accepted, as for channel A.
                        Object_Chan_B_Controller_Tab.Add(new Object_item()
                        {
                            Name = Label_chan_B_object_name_value_Content,
                            Number = Convert.ToUInt16(Label_chan_B_object_number_value_Content),
                            ObjectKey = Window_Select_Object_For_Controller.ViewModel.Accepted_ObjectKey,
                            ColorSubtitle = Label_chan_B_Content_Color
                        });
                        Entry_Chan_B_Controller_Tab.Add(new Entry_item()
                        {
                            Name = Label_chan_B_entry_name_value_Content,
                            Number = ushort.Parse(Label_chan_B_entry_number_value_Content)
                        });
                    }
                    // The selection window is closed, not hidden, after either channel has been
                    // filled.
                    Window_Select_Object_For_Controller.Close();
                }
            }
        }


        #endregion


    }
}
