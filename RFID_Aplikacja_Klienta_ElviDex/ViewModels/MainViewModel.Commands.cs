/*
 * Handles the main window's commands, each an action paired with a predicate that decides when it
 * can run. Database actions filter, create, edit and remove objects and entries through dialogs
 * owned by the main window, export the XML document, and copy a chosen object and entry into the
 * controller configuration. The card tab writes and reads tags through Rfid_reader, and the
 * controller tab reads, writes and resets the controller configuration and fires its two relay
 * channels. Rfid_reader and Controller take turns: selecting either tab spins until the other
 * one's worker reports idle, stops it, closes its serial port, resumes its own thread and
 * handshakes. Events can be exported to and imported from JSON and filtered by a date range.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using Microsoft.Win32;
using Newtonsoft.Json;
using RFID_Aplikacja_Klienta_ElviDex.Models;
using RFID_Aplikacja_Klienta_ElviDex.Views;
using Binding = System.Windows.Data.Binding;
using Color = System.Windows.Media.Color;
using TextBox = System.Windows.Controls.TextBox;
using UserControl = System.Windows.Controls.UserControl;


namespace RFID_Aplikacja_Klienta_ElviDex.ViewModels
{
    public partial class MainViewModel : INotifyPropertyChanged
    {
        #region TextBox (przeglądarka obiektow) text changed 
        /// <summary>
        /// Each call rebuilds g_Objects_list from a fresh load instead of narrowing the current
        /// list, so deleting characters widens the result again.
        /// </summary>
        private void BrowserObject_TextChanged(object obj)
        {        
            if(Browser_object_Text!= "")
            {
                ObservableCollection<Object_item> objectItems = new ObservableCollection<Object_item>();
                ObservableCollection<Object_item> objects = db.Load_objects_from_database_file(g_MKey, LightTheme);
                // Both sides are upper-cased, so the name match ignores case: "ab" matches the
                // name "Cabin". The number is matched as decimal text, so "12" matches objects 12,
                // 120 and 312, and upper-casing leaves digits unchanged.
                List<Object_item> selectedObjects = objects.Where(x => x.Number.ToString().Contains(Browser_object_Text.ToUpper()) || x.Name.ToUpper().Contains(Browser_object_Text.ToUpper())).ToList();
                for (int a = 0; a < selectedObjects.Count; a++)
                {
                    objectItems.Add(selectedObjects[a]);
                }
                // The property gets a new collection instance holding the matches, in the same
                // order as the loaded list.
                g_Objects_list = objectItems;
            }     
            else
            {
                // An empty box restores the unfiltered list, loaded again rather than kept from an
                // earlier call.
                g_Objects_list = db.Load_objects_from_database_file(g_MKey, LightTheme);
            }
        }

        private bool CanBrowserObject_TextChanged(object obj) => true;
        #endregion

        #region Create new object command 
        /// <summary>
        /// Opens the object creation window modally with the theme, db and g_MKey, so the main
        /// window stays blocked until it closes.
        /// </summary>
        private void CreateNewObject(object obj)
        {
            Window_Create_New_Object = new Window_create_new_object(LightTheme, db, g_MKey);
            Window_Create_New_Object.Owner = (System.Windows.Window)_window;
            Window_Create_New_Object.ShowDialog();
        }

        /// <summary>
        /// The check on _window matters because the handler casts it to Window to set the dialog
        /// owner.
        /// </summary>
        private bool CanCreateNewObject(object obj) => _window != null;
        #endregion

        #region Ladowanie kart do kontrolera
        /// <summary>
        /// Copies the selected object's number and key and the selected entry's number into
        /// Controller.Configuration, then calls Controller.Accept_tags with that configuration in
        /// place. The predicate below ensures both selections exist before this runs.
        /// </summary>
        private void UploadCardsToController(object obj)
        {
            Object_item selectedObject = DataGrid_Objects_SelectedItem;
            Entry_item selectedEntry = DataGrid_Entries_SelectedItem;


            Controller.Configuration.Object_number = selectedObject.Number;
            Controller.Configuration.Entry_number = selectedEntry.Number;
            // ObjectKey is kept as hex text on the object and is converted to bytes here for the
            // controller configuration.
            Controller.Configuration.ObjectKey = Common_functions.HexStringToBytes(selectedObject.ObjectKey);

            // The checkbox maps to ChannelAorB: checked gives 1 and unchecked gives 0.
            if(Program_Channel_A_CheckBox)
            {
                Controller.Configuration.ChannelAorB = 1; 
            }
            else
            {
                Controller.Configuration.ChannelAorB = 0; 
            }
            Controller.Accept_tags();
        }

        private bool CanUploadCardsToController(object obj)
        {
            return DataGrid_Objects_SelectedItem != null && DataGrid_Entries_SelectedItem != null;
        }
        #endregion

        #region Czyszczenie bazy danych
        /// <summary>
        /// Asks for confirmation in a modal dialog owned by the main window; the answer is read
        /// after ShowDialog returns.
        /// </summary>
        private void ClearDataBase(object obj)
        {
            Window_Requests = new Window_requests("Czy na pewno chcesz wyczyścić bazę danych?", LightTheme) { Owner = (System.Windows.Window)_window };
            Window_Requests.ShowDialog();
            // The flag is set only on a yes, so a refused clear is not carried over to a later
            // confirmation; the actual clearing depends on code that reads this flag.
            g_database_is_clearing = Window_Requests.ViewModel.Answer == 1;
        }

        private bool CanClearDataBase(object obj) => db.g_database != null;
        #endregion

        #region Eksportowanie bazy
        /// <summary>
        /// Saves the in-memory XML document to a path chosen in a save dialog; cancelling the
        /// dialog leaves everything untouched.
        /// </summary>
        private void ExportBase(object obj)
        {
            // Create SaveFileDialog 
            SaveFileDialog dlg = new SaveFileDialog();

            // Set filter for file extension and default file extension 
            dlg.DefaultExt = ".xml";
            dlg.Filter = "xml-file | *.xml";

            // Display SaveFileDialog by calling ShowDialog method 
            Nullable<bool> result = dlg.ShowDialog();

            // Save the database to the selected file 
            if (result == true)
            {
                string filename = dlg.FileName;
                db.g_database.Save(filename);
                // After the copy is saved, db.g_database is replaced by a document freshly loaded
                // from db.g_database_file_name, so from here on the in-memory document matches
                // that file rather than the chosen copy.
                db.g_database = XDocument.Load(db.g_database_file_name);
            }
        }

        private bool CanExportBase(object obj)
        {
            return db.g_database != null;
        }

        #endregion

        #region Usuwanie obiektu i wjazdu
        /// <summary>
        /// Removal runs only on a yes (Answer 1); Answer is set back to 0 first, so code that later
        /// reads Window_Requests.ViewModel.Answer does not see this yes again.
        /// </summary>
        private void RemoveObject(object obj)
        {
            Window_Requests = new Window_requests("Czy na pewno chcesz usunąć obiekt z bazy danych?", LightTheme) { Owner = (System.Windows.Window)_window };
            Window_Requests.ShowDialog();

            if (Window_Requests.ViewModel.Answer == 1)
            {
                Window_Requests.ViewModel.Answer = 0;
                Object_remove();
            }
        }

        private bool CanRemoveObject(object obj)
        {
            // A selected index of -1 means no row is selected, so removal needs a non-empty list
            // and a selected row.
            return (g_Objects_list.Count > 0) && !(DataGrid_Objects_SelectedIndex < 0);
        }

        /// <summary>
        /// Same confirm-then-remove flow as for objects, calling Entry_remove on a yes and
        /// resetting Answer first.
        /// </summary>
        private void RemoveEntry(object obj)
        {
            Window_Requests = new Window_requests("Czy na pewno chcesz usunąć wjazd z bazy danych?", LightTheme) { Owner = (System.Windows.Window)_window };
            Window_Requests.ShowDialog();

            if (Window_Requests.ViewModel.Answer == 1)
            {
                Window_Requests.ViewModel.Answer = 0;
                Entry_remove();
            }
        }

        private bool CanRemoveEntry(object obj)
        {
            return (DataGrid_Entries_SelectedItem != null) && !(DataGrid_Entries_SelectedIndex < 0);
        }
        #endregion

        #region Edycja obiektu i wjazdu

        /// <summary>
        /// The edit window receives the selected object's number as text and its name, with
        /// ObjectIsMy set to false, and runs modally.
        /// </summary>
        private void EditObject(object obj)
        {
            if (DataGrid_Objects_SelectedIndex >= 0)
            {
                // Pobierz zaznaczony obiekt
                Models.Object_item selectedObject = DataGrid_Objects_SelectedItem;

                // Utwórz nowe okno i przypisz do niego zmienne z viewmodelu.
                Window_Edit_Object = new Window_edit_object(LightTheme);
                Window_Edit_Object.ViewModel.ObjectNumer = selectedObject.Number.ToString();
                Window_Edit_Object.ViewModel.ObjectName = selectedObject.Name;
                Window_Edit_Object.ViewModel.ObjectIsMy = false;
                Window_Edit_Object.Owner = (System.Windows.Window)_window;
                Window_Edit_Object.ShowDialog();
            }
        }

        private bool CanEditObject(object obj)
        {
            return (g_Objects_list.Count > 0) && !(DataGrid_Objects_SelectedIndex < 0);
        }

        /// <summary>
        /// Builds the list of entry numbers still free and opens the add-entry window with it.
        /// </summary>
        private void AddEntry(object obj)
        {
            // Called before g_Entries_list is read, so the free numbers are computed from the list
            // as this call leaves it.
            Search_refresh_entries_in_object();
            
            ObservableCollection<int> vs = new ObservableCollection<int>();
            byte comboBoxSelection = 1;

            // Collects every number from 0 to max_enterances - 1 that no entry uses, in ascending
            // order; with max_enterances 4 and entries numbered 0 and 2, vs becomes {1, 3}.
            for (ushort i = 0; i < max_enterances; i++)
            {
                if (g_Entries_list.Any(w => w.Number == i))
                {
                    continue;
                }
                else
                {
                    vs.Add(i);
                }
            }   

            Window_Add_New_Entry = new Window_add_new_entry(LightTheme, vs);

            // ComboBoxSelection is used as a position in vs, as EditEntry shows; position 1 is the
            // second free number, which for vs {1, 3} is 3.
            if(comboBoxSelection < max_enterances)
            Window_Add_New_Entry.ViewModel.ComboBoxSelection = comboBoxSelection;
           
            Window_Add_New_Entry.Owner = (System.Windows.Window)_window;
            // Show, not ShowDialog, so the main window stays usable while the add-entry window is
            // open.
            Window_Add_New_Entry.Show();           
        }

        private bool CanAddEntry(object obj)
        {
            // Besides a selected object, adding needs the current entry count to be below
            // max_enterances.
            return DataGrid_Objects_SelectedItem != null && DataGrid_Objects_SelectedIndex >= 0 && g_Entries_list.Count < max_enterances;
        }

        /// <summary>
        /// Like AddEntry, but the choices also keep the edited entry's own number, so the entry can
        /// keep it or move to a free one.
        /// </summary>
        private void EditEntry(object obj)
        {

            if (DataGrid_Entries_SelectedIndex >= 0)
            {
                ObservableCollection<int> _vs = new ObservableCollection<int>();

                Models.Entry_item selectedEntry = DataGrid_Entries_SelectedItem;

                // With max_enterances 4, entries {0, 2, 3} and entry 2 being edited, _vs becomes
                // {1, 2}.
                for (ushort i = 0; i < max_enterances; i++)
                {
                    if ((g_Entries_list.Any(w => w.Number == i)) && (i != selectedEntry.Number))
                    {
                        continue;
                    }
                    else
                    {
                        _vs.Add(i);
                    }
                }

                Window_Edit_Entry = new Window_edit_entry(LightTheme, _vs);
                Window_Edit_Entry.ViewModel.EntryName = selectedEntry.Name;
                Window_Edit_Entry.ViewModel.EntryDescription = selectedEntry.Description;
                // The entry's current number is turned into its position in _vs; in the example
                // above number 2 gives position 1.
                Window_Edit_Entry.ViewModel.ComboBoxSelection = (byte)_vs.IndexOf(selectedEntry.Number);

                Window_Edit_Entry.Owner = (System.Windows.Window)_window;              
                // Non-modal, like the add-entry window.
                Window_Edit_Entry.Show();
            }
        }
        private bool CanEditEntry(object obj)
        {
            return DataGrid_Entries_SelectedIndex >= 0;
        }
        #endregion

        #region Podmiana bazy na ta z kopii zapasowej
        /// <summary>
        /// Remembers the chosen file in userFileName and asks for confirmation; the answer is not
        /// read here, so the replacement itself depends on code that later reads userFileName and
        /// Window_Requests.
        /// </summary>
        private void LoadBackupDatabase(object obj)
        {
            OpenFileDialog dlg = new OpenFileDialog() { DefaultExt = ".xml", Filter = "XML-File | *.xml" };


            Nullable<bool> result = dlg.ShowDialog();

            if (result == true)
            {
                userFileName = dlg.FileName;

                Window_Requests = new Window_requests("Czy na pewno chcesz zastąpić bazę danych?", LightTheme) { Owner = (System.Windows.Window)_window };
                Window_Requests.ShowDialog();
            }
        }

        private bool CanLoadBackupDatabase(object obj) => true;

        #endregion

        #region Pokazanie klucza obiektu
        private void ShowObjectKey(object obj)
        {
            // Shows the selected object's number, name and stored key text in a modal message box
            // owned by the main window.
            var msg = new MsgBox("Klucz obiektu " + DataGrid_Objects_SelectedItem.Number.ToString() + " " + DataGrid_Objects_SelectedItem.Name + " : " + DataGrid_Objects_SelectedItem.ObjectKey, LightTheme) { Owner = (System.Windows.Window)_window };
            msg.ShowDialog();
        }
        private bool CanShowObjectKey(object obj) => _window != null && DataGrid_Objects_SelectedItem != null;
        #endregion;

        #region Wybor zakladki czytnika i programatora kart

        /// <summary>
        /// Switches the hardware over to the card reader: resets the tag form, the expiry time
        /// pickers and both button colours, stops the controller, resumes the reader thread, closes
        /// the controller's port and starts the reader handshake.
        /// </summary>
        private void TabCardsSelected(object obj)
        {
            Clear_tag_image_form();

            // The pickers hold indexes: the hour 0 to 23 and a quarter index from minute / 15, so
            // 14:37 gives hour 14 and index 2, the 30 minute slot.
            ComboBox_Hour_SelectedIndex = Card_expiry_date.Hour % 24;
            ComboBox_Minute_SelectedIndex = (Card_expiry_date.Minute / 15);

            Color_for_programming_button = Rfid_Reader.Color_neutral;
            Color_for_reading_button = Rfid_Reader.Color_neutral;

            Rfid_reader.SetColorForButton(Color_for_programming_button);
            Rfid_reader.SetColorForButton(Color_for_reading_button);




            bool controller_paused = Controller.IsThreadPaused();

            // A running, unpaused controller is first awaited until its state reaches idle and
            // only then set to stoped, so its state is not overwritten mid-command. The wait spins
            // on the calling thread with no timeout and returns only once another thread sets
            // idle.
            if((Controller.Command != Controller_logic.controller_states.stoped) && (controller_paused == false))
            {
     
                while (Controller.Command != Controller_logic.controller_states.idle) { }

           
                Controller.Command = Controller_logic.controller_states.stoped;

            }

            try
            {
         
                // Exceptions from resuming are ignored, so the port handling and handshake below
                // still run.
                Rfid_reader.ResumeThread();
            }
            catch { }
            // The controller's port is closed and disposed only after the controller has been
            // stopped; failures here are ignored.
            if (Controller.g_controller_serial_port != null && Controller.g_controller_serial_port.IsOpen == true)
            {
                try
                {
                    Controller.g_controller_serial_port.Close();
                    Controller.g_controller_serial_port.Dispose();
                }
                catch { }
            }


            // The reader handshake comes last, after the controller has been stopped and its port
            // released.
            Rfid_reader.Rfid_reader_handshake();
        }

        private bool CanTabCardsSelected(object obj) => true;
        #endregion

        #region Zaprogramowanie karty na podstawie wybranego obiektu i wyjazdu
        /// <summary>
        /// Rebuilds the expiry time from the hour and quarter pickers, waits for the reader to be
        /// free, resets both button colours and passes the date, the selected object and entry list
        /// and the description to Rfid_reader_write_tag.
        /// </summary>
        private void BurnCardImage(object obj)
        {
            DataGrid_objects_in_card_SelectedItem = DataGrid_objects_in_card_SelectedItem;

            byte[] ObjectKey;

            if (CheckBox_MultiObject_IsChecked)
            {
                // Nie dodajemy oraz nie sprawdzamy klucza obiektu dostepowego poniewaz jest to karta wielodostepowa
            }
            else
            {
                ObjectKey = Common_functions.HexStringToBytes(g_Selected_objects_list[0].Object_item.ObjectKey);
            }

            // Hours and minutes are removed and replaced by the pickers, keeping the day and the
            // seconds; 10:37 with hour index 18 and minute index 3 becomes 00:37, then 00:00, then
            // 18:45.
            Card_expiry_date = Card_expiry_date.AddHours(-Card_expiry_date.Hour);
            Card_expiry_date = Card_expiry_date.AddMinutes(-Card_expiry_date.Minute);

            Card_expiry_date = Card_expiry_date.AddHours(ComboBox_Hour_SelectedIndex % 24);
            Card_expiry_date = Card_expiry_date.AddMinutes(ComboBox_Minute_SelectedIndex * 15);

            // Spins until Is_busy is false, on the calling thread and with no timeout.
            while (Rfid_reader.Is_busy)
            {
                // Czekaj na zwolnienie czytnika.
            }

            // Both buttons are set to the neutral colour before a write or read starts.
            Color_for_programming_button = Rfid_Reader.Color_neutral;
            Color_for_reading_button = Rfid_Reader.Color_neutral;

            Rfid_reader.SetColorForButton(Color_for_programming_button);
            Rfid_reader.SetColorForButton(Color_for_reading_button);

            Rfid_reader.Rfid_reader_write_tag(Card_expiry_date, g_Selected_objects_list, TextBox_tag_description);
        }

        /// <summary>
        /// True only when the card list has items or its grid has a selection, no listed item lacks
        /// an object, entry name or entry number, no listed object's key is the literal text "Key",
        /// and the reader is not busy.
        /// </summary>
        private bool CanBurnCardImage(object obj)
        {
            bool result = true;

            // Wybrano obiekt oraz wjazd
            if (DataGrid_objects_in_card_SelectedItem != null
                // Lista wybranych obiektów posiada jakieś obiekty
                || g_Selected_objects_list.Count > 0)
            {
                foreach (var entry_item in g_Selected_objects_list)
                {
                    if (entry_item.Object_item == null || entry_item.Entry_name == null || entry_item.Entry_number == null || entry_item.Object_item.ObjectKey == "Key")
                    {
                        result = false;
                        break;
                    }
                }
            }
            else
            {
                result = false;
            }

            // A busy reader disables the command whatever the list checks gave.
            result = result && (Rfid_reader.Is_busy == false);

            return result;
        }

        #endregion

        #region Odczytanie karty
        /// <summary>
        /// Zeroes the EPC, TID and user buffers of g_tx_rfid_tag and clears Is_writing before the
        /// read, then applies the same wait and colour reset as the write path.
        /// </summary>
        private void ReadCardImage(object obj)
        {
            Rfid_reader.g_tx_rfid_tag.ZeroEpc();
            Rfid_reader.g_tx_rfid_tag.ZeroTid();
            Rfid_reader.g_tx_rfid_tag.ZeroUser();

            Rfid_reader.Is_writing = false;

            while (Rfid_reader.Is_busy)
            {
                // Czekaj na zwolnienie czytnika.
            }

            Color_for_programming_button = Rfid_Reader.Color_neutral;
            Color_for_reading_button = Rfid_Reader.Color_neutral;

            Rfid_reader.SetColorForButton(Color_for_programming_button);
            Rfid_reader.SetColorForButton(Color_for_reading_button);

            Rfid_reader.Rfid_reader_read_tag();
        }

        private bool CanReadCardImage(object obj)
        {
            return !Rfid_reader.Is_busy;
        }

        private void CreateCardImage(object obj)
        {
        }

        private bool CanCreateCardImage(object obj) => true;
        #endregion

        #region Textbox numer telefonu (KeyDown)
        /// <summary>
        /// Only the top-row keys D0 to D9 and the keypad keys NumPad0 to NumPad9 leave Handled
        /// false and reach the text box; every other key is marked handled. NumPad9 is tested apart
        /// from the negated list, so all ten keypad digits are accepted.
        /// </summary>
        private void TextBoxTagOwnerPhoneNumber_KeyDown(KeyEventArgs obj)
        {
            // Sprawdź czy wprowadzony klawisz jest cyfrą
            if (!((obj.Key != Key.D0) && (obj.Key != Key.D1) && (obj.Key != Key.D2) && (obj.Key != Key.D3) && (obj.Key != Key.D4)
                && (obj.Key != Key.D5) && (obj.Key != Key.D6) && (obj.Key != Key.D7) && (obj.Key != Key.D8) && (obj.Key != Key.D9)
                && (obj.Key != Key.NumPad0) && (obj.Key != Key.NumPad1) && (obj.Key != Key.NumPad2) && (obj.Key != Key.NumPad3)
                && (obj.Key != Key.NumPad4) && (obj.Key != Key.NumPad5) && (obj.Key != Key.NumPad6) && (obj.Key != Key.NumPad7)
                && (obj.Key != Key.NumPad8)) || (obj.Key == Key.NumPad9))
            {
                obj.Handled = false; // Jest cyfrą
            }
            else
            {
                obj.Handled = true; // Nie jest cyfrą
            }
        }

        private bool CanTextBoxTagOwnerPhoneNumber_KeyDown(KeyEventArgs obj) => true;
        #endregion

        #region Textbox numer telefonu (TextChanged)
        /// <summary>
        /// Rebuilds the phone number text from its digits alone, which also covers text that did
        /// not pass through the KeyDown filter; "12-34 5" becomes "12345". Char.IsDigit also
        /// accepts decimal digits of other scripts.
        /// </summary>
        private void TextBoxTagOwnerPhoneNumber_TextChanged(object obj)
        {
            // Usuwanie wszystkich nie numerów
            string originalString = TextBox_tagowner_phone_number_Text;
            string newString = string.Empty;

            foreach (char character in originalString)
            {
                if (Char.IsDigit(character))
                {
                    newString += character;
                }
            }

            TextBox_tagowner_phone_number_Text = newString;
        }

        private bool CanTextBoxTagOwnerPhoneNumber_TextChanged(object obj) => true;
        #endregion

        #region Dodanie wybranego obiektu oraz wjazdu do obiektów w karcie
        private void AddObjectToCard(object obj)
        {
            // The list is passed by ref, so the modal selection window can act on
            // g_Selected_objects_list_ref itself.
            Window_Select_Object = new Window_select_object_for_controller(db.g_database, ref g_Selected_objects_list_ref, LightTheme, g_MKey, true);
            Window_Select_Object.Owner = (System.Windows.Window)_window;
            Window_Select_Object.ShowDialog();
        }

        /// <summary>
        /// A card holds at most 8 listed objects, so adding is disabled once the list has 8.
        /// </summary>
        private bool CanAddObjectToCard(object obj) => g_Selected_objects_list.Count < 8;
        #endregion

        #region Usunięcie wybranego obiektu oraz wjazdu do obiektów w karcie
        /// <summary>
        /// Gives back one slot in the remaining-count text, capped at 8, before removing the
        /// selected row; "5" becomes "6" and "8" stays "8".
        /// </summary>
        private void RemoveObjectFromCard(object obj)
        {
            if (ushort.Parse(TextBox_max_object_count_Text) < 8)
            {
                TextBox_max_object_count_Text = (ushort.Parse(TextBox_max_object_count_Text) + 1).ToString();
            }

            g_Selected_objects_list.Remove(DataGrid_objects_in_card_SelectedItem);
        }

        private bool CanRemoveObjectFromCard(object obj) => DataGrid_objects_in_card_SelectedItem != null;
        #endregion

        #region Czyszeczenie formuralza   
        private void ClearForm(object obj)
        {
            Clear_tag_image_form();
        }

        private bool CanClearForm(object obj) => true;
        #endregion

        #region Wykrycie wcisniecia przycisku w Datagridzie
        private void DataGridObjectsInCard_PreviewKeyDown(KeyEventArgs obj)
        {
            // Delete does what the remove button does, when the button could.
            if (obj.Key == Key.Delete && CanRemoveObjectFromCard(null))
            {
                RemoveObjectFromCard(null);
            }

            // Every key is marked handled, so the grid itself never acts on a key press, including
            // its own handling of Delete.
            obj.Handled = true;
        }

        private bool CanDataGridObjectsInCard_PreviewKeyDown(KeyEventArgs obj) => true;
        #endregion

        #region Data wygasnięcia została zmieniona
        private void ExpiryDateChanged(object obj)
        {
        }

        private bool CanExpiryDateChanged(object obj) => true;
        #endregion

        #region Gdy checkbox wieczysta zostanie zaznaczony
        /// <summary>
        /// A fixed far-off expiry at 15:45 is used for a permanent card; the pickers become hour 15
        /// and quarter index 3.
        /// </summary>
        private void CheckBox_PermCard_Checked(object obj)
        {
            Card_expiry_date = new DateTime(2502, 6, 26, 15, 45, 0);
            ComboBox_Hour_SelectedIndex = Card_expiry_date.Hour % 24;
            ComboBox_Minute_SelectedIndex = (Card_expiry_date.Minute / 15);
        }

        private bool CanCheckBox_PermCard_Checked(object obj) => true;
        #endregion

        #region Gdy checkbox wieczysta nie zostanie zaznaczony
        /// <summary>
        /// The expiry goes back to 15 minutes from now, but the minute picker rounds down to a
        /// quarter: at 10:52 the time is 11:07 and the pickers show 11 and index 0, so
        /// BurnCardImage writes 11:00.
        /// </summary>
        private void CheckBox_PermCard_UnChecked(object obj)
        {
            Card_expiry_date = DateTime.Now;
            Card_expiry_date = Card_expiry_date.AddMinutes(15);
            ComboBox_Hour_SelectedIndex = Card_expiry_date.Hour % 24;
            ComboBox_Minute_SelectedIndex = (Card_expiry_date.Minute / 15);
        }

        private bool CanCheckBox_PermCard_UnChecked(object obj) => true;
        #endregion

        #region Zerowanie licznika kart zaprogramowanych
        private void ClearProgrammingCounter(object obj)
        {
            // Only the displayed counter text is reset.
            TextBox_tag_programming_counter_Text = "0";
        }

        private bool CanClearProgrammingCounter(object obj) => true;
        #endregion

        #region Zmiana na zakladke konfigurowania kontrolera
        /// <summary>
        /// Mirror of TabCardsSelected for the controller: clears the status, sets both date pickers
        /// to today, clears the controller's object and entry, stops a running reader once it is
        /// idle, resumes the controller thread, closes the reader's port and handshakes with the
        /// controller.
        /// </summary>
        private void TabControllerSelected(object obj)
        {
            Label_controller_application_status_Content = string.Empty;
            Date_from_SelectedDate = DateTime.Today;
            Date_to_SelectedDate = DateTime.Today;

            Controller.ClearObjectAndEntry();

            if (Rfid_reader.Reader_state != Rfid_Reader.Rfid_reader_states.stoped && (Rfid_reader.IsThreadPaused() == false))
            {
    
                // Spins with no timeout until another thread sets the reader idle; only then is
                // stoped written.
                while (Rfid_reader.Reader_state != Rfid_Reader.Rfid_reader_states.idle) { }

    
                Rfid_reader.Reader_state = Rfid_Reader.Rfid_reader_states.stoped;

            }

            try
            {
                
                Controller.ResumeThread();
            }
            catch { }

           


            if (Rfid_reader.g_serial_port != null)
            {
                if (Rfid_reader.g_serial_port.IsOpen == true)
                {
                    try
                    {
                        Rfid_reader.g_serial_port.Close();
                        Rfid_reader.g_serial_port.Dispose();
                    }
                    catch { }
                }
            }

            // Cleared before the handshake, so commands gated on controller_is_exists (load, save
            // and relay activation) stay disabled until the flag is set true again.
            Controller.controller_is_exists = false;
            Controller.Handshake();
        }
       
        private bool CanTabControllerSelected(object obj)
        {
            return _window != null;
        }
        #endregion

        #region  Wciśnięcje przycisku "Wczytz konfigurację z kotrolera"
        /// <summary>
        /// Clears the form and status, waits for the controller to be free and asks for its
        /// configuration; the wait spins on the calling thread with no timeout.
        /// </summary>
        private void LoadConfiguration(object obj)
        {
            Clear_controller_form();

            Label_controller_application_status_Content = "";

            while (Controller.controller_is_busy) { }

            Controller.Get_configuration();
        }

        private bool CanLoadConfiguration(object obj)
        {
            return Controller.controller_is_exists;
        }
        #endregion

        #region Wciścięcie przycisku "Zapisz konfigurację" 
        /// <summary>
        /// Load_configuration_from_controller_form runs before the busy-wait and Set_configuration,
        /// so the form is handled before the controller is called.
        /// </summary>
        private void SaveConfiguration(object obj)
        {
            Load_configuration_from_controller_form();

            while (Controller.controller_is_busy) { }

            Controller.Set_configuration();
        }

        private bool CanSaveConfiguration(object obj)
        {
    
            // Needs a detected controller plus non-empty channel A object number, channel A entry
            // number and PIN labels; after LoadDefaultConfuguration the channel A labels are
            // empty, so saving stays disabled until they are filled again.
            return (Controller.controller_is_exists) && !String.IsNullOrEmpty(Label_chan_A_object_number_value_Content.ToString()) && !String.IsNullOrEmpty(Label_chan_A_entry_number_value_Content.ToString()) && !String.IsNullOrEmpty(Label_controller_pin_Content.ToString());
        }
        #endregion

        #region Wciśnięcie przycisku "Wczytaj domyślną konfigurację"
        /// <summary>
        /// Resets the form to defaults: no channel selections, both relays monostable with time
        /// "1", buzzer on, antenna power index 3, version labels "-.-" and PIN "0000". No
        /// Set_configuration call is made here.
        /// </summary>
        private void LoadDefaultConfuguration(object obj)
        {
            Label_chan_A_object_number_value_Content = string.Empty;
            Label_chan_A_entry_number_value_Content = string.Empty;
            Label_chan_A_object_name_value_Content = string.Empty;
            Label_chan_A_entry_name_value_Content = string.Empty;
            Label_chan_B_object_number_value_Content = string.Empty;
            Label_chan_B_entry_number_value_Content = string.Empty;
            Label_chan_B_object_name_value_Content = string.Empty;
            Label_chan_B_entry_name_value_Content = string.Empty;

            Object_Chan_A_Controller_Tab.Clear();
            Entry_Chan_A_Controller_Tab.Clear();

            Object_Chan_B_Controller_Tab.Clear();
            Entry_Chan_B_Controller_Tab.Clear();

            Controller.ClearObjectAndEntry();

            CheckBox_remote_bistable_a_IsChecked = false;
            CheckBox_remote_monostable_a_IsChecked = true;

            CheckBox_remote_bistable_b_IsChecked = false;
            CheckBox_remote_monostable_b_IsChecked = true;

            TextBox_remote_mono_time_a_Text = "1";
            TextBox_remote_mono_time_b_Text = "1";

            CheckBox_buzzer_IsChecked = true;
            ComboBox_power_ant_SelectedIndex = 3;

            Label_controller_ver_Content = "-.-";
            Label_controller_data_Content = "-.-";
            Label_controller_pin_Content = "0000";
        }

        private bool CanLoadDefaultConfuguration(object obj) => true;
        #endregion

        #region Wybór obiektu oraz wjazdu z przeglądarki programatora i kontrolera.
        /// <summary>
        /// Empties the shared selection list, puts channel A's current object and entry into it
        /// when both are set, and opens the selection dialog on that list, so the dialog receives
        /// the current choice as its only item.
        /// </summary>
        private void SelectObjectForController(object obj)
        {
            g_Selected_objects_list.Clear();

            if (Object_Chan_A_Controller_Tab.Count > 0 && Entry_Chan_A_Controller_Tab.Count > 0)
            {
                // Only the first item of each channel collection is used, and the entry number is
                // stored as text.
                g_Selected_objects_list.Add(new Selected_object_entry_item() { Object_item = Object_Chan_A_Controller_Tab[0], Entry_number = Entry_Chan_A_Controller_Tab[0].Number.ToString(), Entry_name = Entry_Chan_A_Controller_Tab[0].Name, Entry_description = Entry_Chan_A_Controller_Tab[0].Description });

            }
            
            Window_Select_Object_For_Controller = new Window_select_object_for_controller(db.g_database, ref g_Selected_objects_list_ref, LightTheme, g_MKey, true);
            Window_Select_Object_For_Controller.Owner = (System.Windows.Window)_window;
            Window_Select_Object_For_Controller.ShowDialog();
        }

        private bool CanSelectObjectForController(object obj) => true;

        /// <summary>
        /// Same flow for channel B, with false instead of true passed as the dialog's last
        /// argument.
        /// </summary>
        private void SelectObjectForController_B(object obj)
        {
            g_Selected_objects_list.Clear();

            if (Object_Chan_B_Controller_Tab.Count > 0 && Entry_Chan_B_Controller_Tab.Count > 0)
            {
                g_Selected_objects_list.Add(new Selected_object_entry_item() { Object_item = Object_Chan_B_Controller_Tab[0], Entry_number = Entry_Chan_B_Controller_Tab[0].Number.ToString(), Entry_name = Entry_Chan_B_Controller_Tab[0].Name, Entry_description = Entry_Chan_B_Controller_Tab[0].Description });

            }
            Window_Select_Object_For_Controller = new Window_select_object_for_controller(db.g_database, ref g_Selected_objects_list_ref, LightTheme, g_MKey, false);
            Window_Select_Object_For_Controller.Owner = (System.Windows.Window)_window;
            Window_Select_Object_For_Controller.ShowDialog();
        }

        private bool CanSelectObjectForController_B(object obj) => true;
        #endregion

        #region Zaznaczenie checkboxu ustawień wyboru tryby przekaźnika
        /// <summary>
        /// Bistable and monostable are kept as opposites: checking bistable clears monostable and
        /// sets the pulse time text to "0".
        /// </summary>
        private void CheckBoxRemoteBistable_A_Checked(object obj)
        {
            CheckBox_remote_monostable_a_IsChecked = false;
            TextBox_remote_mono_time_a_Text = 0.ToString();
        }

        private bool CanCheckBoxRemoteBistable_A_Checked(object obj) => true;

        private void CheckBoxRemoteBistable_A_UnChecked(object obj)
        {
            CheckBox_remote_monostable_a_IsChecked = true;
        }

        private bool CanCheckBoxRemoteBistable_A_UnChecked(object obj) => true;

        /// <summary>
        /// Checking monostable clears bistable and, when the time text is "0", takes the channel's
        /// configured time, using 1 if that is 0: configured 0 gives "1" and configured 5 gives
        /// "5". A nonzero text already present is kept.
        /// </summary>
        private void CheckBoxRemoteMonostable_A_Checked(object obj)
        {
            CheckBox_remote_bistable_a_IsChecked = false;
            if (TextBox_remote_mono_time_a_Text == "0")
            TextBox_remote_mono_time_a_Text = Controller.Configuration.Ch_a_mono_time == 0 ? (Controller.Configuration.Ch_a_mono_time + 1).ToString() : Controller.Configuration.Ch_a_mono_time.ToString();
        }

        private bool CanCheckBoxRemoteMonostable_A_Checked(object obj) => true;

        private void CheckBoxRemoteMonostable_A_UnChecked(object obj)
        {
            CheckBox_remote_bistable_a_IsChecked = true;
        }

        private bool CanCheckBoxRemoteMonostable_A_UnChecked(object obj) => true;

        /// <summary>
        /// Channel B follows the same rules with its own checkboxes, text and Ch_b_mono_time.
        /// </summary>
        private void CheckBoxRemoteBistable_B_Checked(object obj)
        {
            CheckBox_remote_monostable_b_IsChecked = false;
            TextBox_remote_mono_time_b_Text = 0.ToString();
        }

        private bool CanCheckBoxRemoteBistable_B_Checked(object obj) => true;

        private void CheckBoxRemoteBistable_B_UnChecked(object obj)
        {
            CheckBox_remote_monostable_b_IsChecked = true;
        }

        private bool CanCheckBoxRemoteBistable_B_UnChecked(object obj) => true;

        private void CheckBoxRemoteMonostable_B_Checked(object obj)
        {
            CheckBox_remote_bistable_b_IsChecked = false;
            if (TextBox_remote_mono_time_b_Text == "0")
            TextBox_remote_mono_time_b_Text = Controller.Configuration.Ch_b_mono_time == 0 ? (Controller.Configuration.Ch_b_mono_time + 1).ToString() : Controller.Configuration.Ch_b_mono_time.ToString();
        }

        private bool CanCheckBoxRemoteMonostable_B_Checked(object obj) => true;

        private void CheckBoxRemoteMonostable_B_UnChecked(object obj)
        {
            CheckBox_remote_bistable_b_IsChecked = true;
        }
        private bool CanCheckBoxRemoteMonostable_B_UnChecked(object obj) => true;
        #endregion

        #region Aktywacja przekaźnik A
        /// <summary>
        /// Calls Active_a on the controller; the command is enabled only while controller_is_exists
        /// is true.
        /// </summary>
        private void ActivateChannel_A(object obj)
        {
            Controller.Active_a();
        }

        private bool CanActivateChannel_A(object obj) => Controller.controller_is_exists == true;

        private void ActivateChannel_B(object obj)
        {
            Controller.Active_b();
        }

        private bool CanActivateChannel_B(object obj) => Controller.controller_is_exists == true;

        #endregion

        #region Eksport zapytań do pliku JSON
        /// <summary>
        /// Writes g_events serialised as JSON to the chosen file; any exception from the dialog,
        /// serialising or writing is shown in a message box instead of propagating.
        /// </summary>
        private void ExportCSV(object obj)
        {
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog() { Filter = "Json (*.json)|*.json" };

                if (saveFileDialog.ShowDialog() == true)
                {
                    string json = JsonConvert.SerializeObject(g_events);

                    using var objStreamWriter = File.CreateText(saveFileDialog.FileName);

                    objStreamWriter.Write(json);
                    objStreamWriter.Close();
                }
            }
            catch (Exception excp)
            {
                System.Windows.MessageBox.Show(excp.Message);
            }
        }

        private bool CanExportCSV(object obj) => true;
        #endregion

        #region Import zapytan z pliku JSON
        private void ImportCSV(object obj)
        {
            OpenFileDialog importCsvDialog = new OpenFileDialog() { Filter = "Json (*.json)|*.json" };

            if (importCsvDialog.ShowDialog() == true)
            {
                // odczyt pliku
                using var objStreamReader = File.OpenText(importCsvDialog.FileName);
                string file_contents = objStreamReader.ReadToEnd();
                objStreamReader.Close();

                // A file that deserialises to null, for example an empty file or the text "null",
                // clears the list and shows E012. A file that is not an event list is reported and
                // leaves the list as it was. Otherwise the old events are replaced by the file's
                // events.
                ObservableCollection<Event> result;
                try
                {
                    result = JsonConvert.DeserializeObject<ObservableCollection<Event>>(file_contents);
                }
                catch (Exception excp)
                {
                    System.Windows.MessageBox.Show(excp.Message);
                    return;
                }
                if (result != null)
                {

                    // wyczysc poprzednie zapytania
                    g_events.Clear();

                    // uzupelnienie new events z pliku
                    foreach (Event events in result)
                    {
                        // Events are added to the existing g_events instance, so it stays the same
                        // collection object.
                        g_events.Add(events);
                    }
                }
                else
                {
                    // wyczysc poprzednie zapytania
                    g_events.Clear();

                    // Error = E012: Wybrany plik jest pusty;
                    LabelsStyle_ControllerApplicationStatus = (Style)System.Windows.Application.Current.Resources["LabelStyle_Red"];
                    Label_controller_application_status_Content = "E012: Wybrany plik jest pusty.";
                }
            }
        }

        private bool CanImportCSV(object obj) => true;
        #endregion

        #region Zmiana zakresu dat
        private void SetDateFrom(object obj)
        {
        }

        private bool CanSetDateFrom(object obj) => true;

        private void SetDateTo(object obj)
        {
        }

        private bool CanSetDateTo(object obj) => true;
        #endregion

        #region Event zaciskania checkboxa i wyszukania eventu z wybranego zakresu
        /// <summary>
        /// Rebuilds g_events_filtrated_by_date from g_events, keeping events whose Date lies from
        /// the from date up to the to date plus one day, renumbered from 1 in list order.
        /// </summary>
        private void CheckBoxDateEvent_Checked(object obj)
        {
            uint number = 0;

            g_events_filtrated_by_date.Clear();
            var ToDate = Date_to_SelectedDate;

            // An exception ends the loop silently and keeps the events added up to that point.
            try
            {
                // wyszukaj w liscie event zaklostujace sie w wybranym przedziale czasowym
                foreach (Event _event in g_events)
                {
                    // Adding a day takes in the whole end day: with both dates at midnight, as
                    // DateTime.Today gives, from day 3 to day 5 keeps events from day 3 00:00 up
                    // to and including day 6 00:00.
                    if (_event.Date >= Date_from_SelectedDate && _event.Date <= (ToDate.AddDays(1)))
                    {
                        number = number + 1;

                        // The copies carry only date, name, surname and signature with the new
                        // number, so the events in g_events keep their own numbers.
                        g_events_filtrated_by_date.Add(new Event()
                        {
                            Date = _event.Date,
                            Name = _event.Name,
                            SurName = _event.SurName,
                            Digit_Signature = _event.Digit_Signature,
                            Number = number
                        });
                    }
                }
            }
            catch { }
        }

        private bool CanCheckBoxDateEvent_Checked(object obj) => true;

        private void CheckBoxDateEvent_UnChecked(object obj)
        {
        }

        private bool CanCheckBoxDateEvent_UnChecked(object obj) => true;
        #endregion
    }
}
