/*
 * Runs the view model's periodic work from dispatcher-timer tick handlers. The 200 ms tick is the
 * main loop. It polls pending dialog and form actions, then looks at the previous state of the
 * RFID reader and of the controller once each is idle again. From that it updates status labels
 * and styles, shows message boxes, and in most branches sends a new handshake to return the device
 * to polling. The 20 ms tick redraws the upload progress text while tags are sent. The 2 s tick
 * resets the read and program button colors, and the 5 min tick keeps a database backup. Both
 * devices pace their handshakes with a tick counter and a threshold that grows after each
 * handshake sent. The threshold is zeroed when the device stops answering, so a missing device is
 * polled again at once.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using RFID_Aplikacja_Klienta_ElviDex.Models;
using RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces;
using RFID_Aplikacja_Klienta_ElviDex.Views;

namespace RFID_Aplikacja_Klienta_ElviDex.ViewModels
{
    public partial class MainViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Runs only while a tag upload is in progress: the send_count_of_tags branch of the 200 ms
        /// tick starts this timer, and the accept_tags and send_tags branches stop it. It only
        /// redraws the label; the counters it shows are advanced by the controller logic.
        /// </summary>
        public void Timer_20ms_Tick(object sender, EventArgs e)
        {
            //animate progress bar and change style of component
            if (LightTheme)
            {
                LabelsStyle_ControllerState = (Style)Application.Current.Resources["LabelStyle_Green_Light"];
            }
            else
            {
                LabelsStyle_ControllerState = (Style)Application.Current.Resources["LabelStyle_Green"];
            }
            // The total uses integer division plus one. For example, 25 tags gives 25 / 10 + 1 =
            // 3, and 30 tags gives 30 / 10 + 1 = 4.
            Label_controller_state_Content = "Wysyłanie: " + Controller.g_counter_for_progress_bar + " / " + (Controller.g_count_of_tags / 10 + 1);
        }

        /// <summary>
        /// Acts as a one-shot: it stops itself, so it fires once per Start. The read and write
        /// branches call Start on every completed reader command.
        /// </summary>
        public void Timer_2s_Tick(object sender, EventArgs e)
        {
            // variable programimg_button_color back to black
            Color_for_programming_button = Rfid_Reader.Color_neutral;
            Color_for_reading_button = Rfid_Reader.Color_neutral;
            Timer_2s.Stop();
        }

        /// <summary>
        /// Main polling loop. UI request handlers run first, then the reader routine, then the
        /// controller routine. The device routines only act when the device's current state is
        /// idle, and they branch on the previous state to learn which command has just finished.
        /// </summary>
        public void Timer_200ms_Tick(object sender, EventArgs e)
        {
            // These helpers run on every tick before any device handling. Card_add_object, below,
            // acts only when the object-selection dialog has raised its flag, and it clears that
            // flag so each selection is handled once.
            Object_create_new();
            Object_edit();
            Entry_add_entry();
            Entry_edit_entry();
            Card_add_object();
            Create_active_file_and_database();
            Window_Requests_routine();
            Controller_add_object();

            //rfid_routine
            //handshake after m_handshake_counter_threshold_value
            if (Rfid_reader.Reader_state == Rfid_Reader.Rfid_reader_states.idle)
            {
                // A finished handshake while idle drives the pacing. If the counter has reached
                // the threshold, a handshake is sent, the threshold is raised by one and the
                // counter is zeroed; otherwise the counter counts up. Starting from threshold 0,
                // handshakes go out on ticks 1, 3, 6, 10 and so on, so the gaps widen while the
                // reader stays connected.
                if (Rfid_reader.Reader_prv_state == Rfid_Reader.Rfid_reader_states.handshake)
                {
                    byte threshold = Rfid_reader.Get_handshake_counter_threshold_value();
                    byte counter = Rfid_reader.Get_handshake_counter_value();

                    if (threshold <= counter)
                    {
                        Rfid_reader.Increment_handshake_counter_threshold_value();
                        Rfid_reader.Zero_handshake_counter_value();
                        // If the reader is busy, this round's handshake is skipped. The counter
                        // and threshold are already updated, so the next attempt waits a full
                        // interval.
                        if (Rfid_reader.Is_busy == false)
                        {
                            Rfid_reader.Rfid_reader_handshake();
                        }

                    }
                    else
                    {
                        Rfid_reader.Increment_handshake_counter_value();
                    }

                    //after considering if rfid reader connected, change state of label indicating state
                    if (Rfid_reader.Is_exists)
                    {

                        // The reader reports that it exists, so the connection label turns green
                        // in the current theme. The application status text is cleared as well.
                        if (LightTheme)
                        {
                            LabelsStyle_ConnectionStatus = (Style)Application.Current.Resources["LabelStyle_Green_Light"];
                        }
                        else
                        {
                            LabelsStyle_ConnectionStatus = (Style)Application.Current.Resources["LabelStyle_Green"];
                        }

                        //zero application status label  
                        Label_application_status_Content = "";
                        Label_connection_status_Content = "Wykryto konfigurator.";
    
                    }
                    else
                    {

                        // Zeroing both values makes the next handshake branch send straight away,
                        // because threshold 0 is not above counter 0. While the reader stays
                        // missing, the reader is therefore asked again on every tick that reaches
                        // this branch and finds it not busy.
                        Rfid_reader.Zero_handshake_counter_threshold_value();
                        Rfid_reader.Zero_handshake_counter_value();

                        LabelsStyle_ConnectionStatus = (Style)Application.Current.Resources["LabelStyle_Red"];
                        Label_connection_status_Content = "Brak konfiguratora.";
                    }

                }

                //routine controlling state of read tag process
                if (Rfid_reader.Reader_prv_state == Rfid_Reader.Rfid_reader_states.read_tag)
                {
                    // A read has finished. The button takes the color the reader reports for the
                    // result, and the tag is checked and shown. The reader handshake at the end of
                    // this branch puts the reader back into handshake polling whether or not the
                    // read completed.
                    Color_for_reading_button = Rfid_reader.GetColorForButton();

                    // Restarting the timer on every read means the button colour resets 2 s after
                    // the most recent read, not the first one.
                    Timer_2s.Start();
                    if (Rfid_reader.Read_tag_complete)
                    {


                        // Result of the tag check: 0 means not recognized, 1 means the first check
                        // passed, and 2 means only the backup check passed. The backup check runs
                        // only when the first check fails.
                        byte tag_correct = 0;

                        //check tag type (brirazo or brirazo backup)
                        if (Rfid_tag.Rfid_tag_is_created_by_brirazo(Rfid_reader.g_rx_rfid_tag))
                        {
                            tag_correct = 1;
                        }
                        else if (Rfid_tag.Rfid_tag_is_created_by_brirazo_backup_check(Rfid_reader.g_rx_rfid_tag))
                        {
                            tag_correct = 2;
                        }
                        
                        if (tag_correct > 0)
                        {
                            if(LightTheme)
                            {
                                LabelsStyle_ApplicationStatus = (Style)Application.Current.Resources["LabelStyle_Green_Light"];
                            }
                            else
                            {
                                LabelsStyle_ApplicationStatus = (Style)Application.Current.Resources["LabelStyle_Green"];
                            }
                            
                            // A tag that passed only the backup check gets a modal warning that
                            // its authorization is damaged and the card should be written again.
                            // After the warning, processing continues with the empty and
                            // known-card checks below.
                            if (2 == tag_correct)
                            {

                                
                                Label_application_status_Content = "";
                                MsgBox mb = new MsgBox("Autoryzacja karty uległa uszkodzeniu,\nzapisz kartę ponownie aby dokonać próby naprawy.\n Następnie w celu potwierdzienia jej powodzenia, odczytaj kartę ponownie", LightTheme) { Owner = (Window)_window };
                                mb.ShowDialog();

                            }


                            // An empty tag shows a modal notice and clears the tag form, so no
                            // stale data from an earlier card stays on screen.
                            if (Rfid_tag.Rfid_tag_is_empty(Rfid_reader.g_rx_rfid_tag))
                            {
                                Label_application_status_Content = "";
                                MsgBox mb = new MsgBox("Wykryto pustą kartę.",LightTheme) { Owner = (Window)_window };

                                mb.ShowDialog();
                                Clear_tag_image_form();
                            }
                            else
                            {
                                // While Is_writing is set, a read that completes here shows no
                                // dialog and loads nothing into the form.
                                if (Rfid_reader.Is_writing)
                                {
                                    
                                }
                                else
                                {
                                    // Known cards get a non-modal box (Show with extra argument
                                    // 2), so the tick does not wait on the user. Unknown cards get
                                    // a modal box, which holds this handler until it is closed.
                                    bool isKnown = Rfid_tag.IsTheCardKnown(Rfid_reader.g_rx_rfid_tag, db);
                                    if (isKnown)
                                    {
                                        MsgBox mb = new MsgBox("Odczytano kartę.",LightTheme, 2) { Owner = (Window)_window };

                                        mb.Show();
                                        
                                    }
                                    else
                                    {
                                        MsgBox mb = new MsgBox("Nieznana karta innego instalatora.",LightTheme) { Owner = (Window)_window };

                                        mb.ShowDialog();
                                    }

                                    if (isKnown)
                                    {
                                        // Only a card known to the database is loaded into the
                                        // form. An unknown card leaves the form as it was.
                                        LoadReadTagToForm();

                                    }
                                }
                                
                            }
                        }
                        else
                        {
                            // An unrecognized tag turns the status red and clears the form before
                            // the modal box opens, so the form is already empty while the message
                            // shows.
                            LabelsStyle_ApplicationStatus = (Style)Application.Current.Resources["LabelStyle_Red"];
                            Label_application_status_Content = "";
                            MsgBox mb = new MsgBox("To nie jest karta Brirazo.",LightTheme) { Owner = (Window)_window };
                            Clear_tag_image_form();
                            mb.ShowDialog();
                        }
                    }
                    else
                    {

                    }

                    //rfid routine
                    Rfid_reader.Rfid_reader_handshake();

                }

                //routine handling states of write tag process
                if (Rfid_reader.Reader_prv_state == Rfid_Reader.Rfid_reader_states.write_tag)
                {
                    // A write has finished. The button color and the 2 s reset timer are handled
                    // the same way as for a read.
                    Color_for_programming_button = Rfid_reader.GetColorForButton();

                    //start timer to reset button color
                    Timer_2s.Start();

                    if (Rfid_reader.Write_tag_complete)
                    {
                        

                        // Clearing the completion flag makes the programming counter go up once
                        // per completed write, even if this branch is reached again before a new
                        // write.
                        Rfid_reader.Write_tag_complete = false;

                        if (LightTheme)
                        {
                            LabelsStyle_ApplicationStatus = (Style)Application.Current.Resources["LabelStyle_Green_Light"];
                        }
                        else
                        {
                            LabelsStyle_ApplicationStatus = (Style)Application.Current.Resources["LabelStyle_Green"];
                        }

                        Label_application_status_Content = "";
                        // The counter is kept as text. It is parsed as UInt64 and increased by
                        // one, so "41" becomes "42". Text that is not a number makes
                        // Convert.ToUInt64 throw a FormatException.
                        TextBox_tag_programming_counter_Text = (Convert.ToUInt64(TextBox_tag_programming_counter_Text) + 1).ToString();

                    }
                    else
                    {

                    }

                    //rfid_routine
                    Rfid_reader.Rfid_reader_handshake();
                }

            }

            //controller

            Change_controller_pin();

            // The controller routine runs only when its command is idle. Each branch below checks
            // the previous state to see which command has just finished, and most end by calling
            // Handshake to go back to polling.
            if (Controller.Command == Controller_logic.controller_states.idle)
            {
                //send handshake 
                if (Controller.controller_prv_state == Controller_logic.controller_states.handshake && !Controller.controller_is_busy)
                {



                    // Same counter and threshold pacing as the reader. This path also needs the
                    // controller not to be busy before it is entered at all.
                    byte threshold = Controller.Get_handshake_counter_threshold_value();
                    byte counter = Controller.Get_handshake_counter_value();

                    if (threshold <= counter)
                    {
                        Controller.Increment_handshake_counter_threshold_value();
                        Controller.Zero_handshake_counter_value();
                        if (Controller.controller_is_busy == false)
                        {
                            Controller.Handshake();
                        }

                    }
                    else
                    {
                        Controller.Increment_handshake_counter_value();
                    }


                    // Both labels are cleared on every pass. The branches below then set them
                    // again from the current password comparison.
                    Label_controller_application_status_Content = "";
                    Label_controller_state_Content = "";
                    if (Controller.controller_is_exists)
                    {
                        // The controller counts as matched when the first five bytes of its
                        // Password equal the application's AppPassword. A positive authorization
                        // result is then reset to passive, so it is consumed once.
                        if(Controller.Configuration.Password[0] == Controller.Configuration.AppPassword[0] && Controller.Configuration.Password[1] == Controller.Configuration.AppPassword[1] && Controller.Configuration.Password[2] == Controller.Configuration.AppPassword[2] && Controller.Configuration.Password[3] == Controller.Configuration.AppPassword[3] && Controller.Configuration.Password[4] == Controller.Configuration.AppPassword[4])
                        {
                            if (LightTheme)
                            {
                                LabelsStyle_ControllerStatus = (Style)Application.Current.Resources["LabelStyle_Green_Light"];
                            }
                            else
                            {
                                LabelsStyle_ControllerStatus = (Style)Application.Current.Resources["LabelStyle_Green"];
                            }

                            if (Controller.controller_access_autorization == Controller_logic.conrtoller_autorization_status.positive)
                            {
                                Controller.controller_access_autorization = Controller_logic.conrtoller_autorization_status.passive;
                            }
                            Label_controller_status_Content = "Wykryto kontroler";
                            Label_controller_state_Content = "";

                        }
                        else if (Controller.Get_handshake_counter_threshold_value() > 1)
                        {
                            
                            // This check is reached only when the password did not match and the
                            // threshold is above 1, meaning at least two handshakes have been sent
                            // since the counters were last zeroed. If all five password bytes are
                            // zero, the controller is labeled as being in factory state; any other
                            // mismatch is labeled as another installer's controller.
                            if (Controller.Configuration.Password[0] == 0 && Controller.Configuration.Password[1] == 0 && Controller.Configuration.Password[2] == 0 && Controller.Configuration.Password[3] == 0 && Controller.Configuration.Password[4] == 0)
                            {
                                
                                if (LightTheme)
                                {
                                    LabelsStyle_ControllerStatus = (Style)Application.Current.Resources["LabelStyle_Green_Light"];
                                }
                                else
                                {
                                    LabelsStyle_ControllerStatus = (Style)Application.Current.Resources["LabelStyle_Green"];
                                }
                                
                                Label_controller_status_Content = "Wykryto kontroler w stanie fabrycznym";
                                Label_controller_state_Content = "";
                                
                                
                            }
                            else
                            {
                                // A mismatched, non-zero password turns the controller status red.
                                // The application status is cleared.
                                LabelsStyle_ControllerStatus = (Style)Application.Current.Resources["LabelStyle_Red"];
                                Label_controller_status_Content = "Podłączono kontroler innego instalatora";
                                Label_controller_application_status_Content = String.Empty;
                            }
                            
                            //clear negative autorization flag even when controller in factory state
                            if (Controller.controller_access_autorization == Controller_logic.conrtoller_autorization_status.negative)
                            {
                                Controller.controller_access_autorization = Controller_logic.conrtoller_autorization_status.passive;

                                //message
                                MsgBox mb = new MsgBox("Błąd autoryzacji.",LightTheme) { Owner = (Window)_window };
                                mb.ShowDialog();
                            }

                            // For a factory-state controller, the user is asked whether to assign
                            // a PIN. Yes opens the PIN dialog in mode 1. Any other answer sets PIN
                            // 0 on the controller and shows it straight away.
                            if (Controller.Configuration.Password[0] == 0 && Controller.Configuration.Password[1] == 0 && Controller.Configuration.Password[2] == 0 && Controller.Configuration.Password[3] == 0 && Controller.Configuration.Password[4] == 0)
                            {

                                Window_Requests = new Window_requests("Sterownik w stanie fabrycznym,\nczy chcesz zmienić pin?",LightTheme) { Owner = (Window)_window };
                                
                                Window_Requests.ShowDialog();

                                if (Window_Requests.ViewModel.Answer == 1) //yes
                                {
                                    // The answer is reset to 0, so a later question does not read
                                    // this yes again.
                                    Window_Requests.ViewModel.Answer = 0;
                                    PinBox = new Window_Pin_Demand(LightTheme,"Przyznaj kod pin kontrolera", 1) { Owner = (Window)_window };
                                    PinBox.ShowDialog();
                                }
                                else
                                {
                                    Controller.Configuration.Pin_To_Set = 0;
                                    Controller.Set_pin(Controller.Configuration.Pin_To_Set);
                                    Controller.controller_pin = Convert.ToString(Controller.Configuration.Pin_To_Set);
                                    Label_controller_pin_Content = Controller.controller_pin;
                                }
                            }
                            else
                            {
                                // For a controller that has a different non-zero password, the PIN
                                // dialog opens in mode 2 to ask for the existing PIN.
                                PinBox = new Window_Pin_Demand(LightTheme,"Podaj kod pin kontrolera", 2) { Owner = (Window)_window };
                                PinBox.ShowDialog();
                            }

                            //job done, zero counters
                            Controller.Zero_handshake_counter_threshold_value();
                            // After zeroing, the threshold must climb above 1 again before this
                            // prompt can return. That takes two more handshakes spread over about
                            // four ticks, so the prompt repeats only if the password still differs
                            // by then.
                            Controller.Zero_handshake_counter_value();
                        }
                        else
                        {

                        }

                    }
                    else
                    {
                        // if no response, then zero counter threshold
                        Controller.Zero_handshake_counter_threshold_value();
                        Controller.Zero_handshake_counter_value();
                        // No reply means the status turns red and the application status is
                        // cleared. The zeroed counters send the next handshake at once.
                        LabelsStyle_ControllerStatus = (Style)Application.Current.Resources["LabelStyle_Red"];
                        Label_controller_status_Content = "Brak komunikacji z kontrolerem";
                        Label_controller_application_status_Content = String.Empty;
                    }
                }
                else
                {

                }

                //Getting configuration
                if (Controller.controller_prv_state == Controller_logic.controller_states.get_configuration && !Controller.controller_is_busy)
                {
                    
                    // Reading the configuration finished. The success box is shown only when the
                    // controller reports it loaded and Load_controller_form_with_configuration
                    // returns true. If loading was not reported, an error is shown instead.
                    if (Controller.controller_is_loaded)
                    {

                        if (Load_controller_form_with_configuration())
                        {
                            MsgBox mb = new MsgBox("Odczytano konfigurację kontrolera.",LightTheme) { Owner = (Window)_window };
                            mb.ShowDialog();
                        }
                    }
                    else
                    {
                        LabelsStyle_ControllerApplicationStatus = (Style)Application.Current.Resources["LabelStyle_Red"];
                        Label_controller_application_status_Content = "";
                        MsgBox mb = new MsgBox("Nie udało sie odczytać knfiguracji z kontrolera.",LightTheme) { Owner = (Window)_window };
                        mb.ShowDialog();
                    }
                    //state auto back to handshake
                    Controller.Handshake();

                }
                else
                {

                }

                //Saving configuration
                if (Controller.controller_prv_state == Controller_logic.controller_states.set_configuration && !Controller.controller_is_busy)
                {
                    
                    // Writing the configuration finished. A success or error dialog is shown
                    // depending on controller_is_saved, and then the state returns to handshake.
                    if (Controller.controller_is_saved)
                    {
                        if (LightTheme)
                        {
                            LabelsStyle_ControllerApplicationStatus = (Style)Application.Current.Resources["LabelStyle_Green_Light"];
                        }
                        else
                        {
                            LabelsStyle_ControllerApplicationStatus = (Style)Application.Current.Resources["LabelStyle_Green"];
                        }
                         
                        MsgBox mb = new MsgBox("Konfiguracja została przesłana do kontrolera",LightTheme) { Owner = (Window)_window };
                        mb.ShowDialog();
                    }
                    else
                    {
                        LabelsStyle_ControllerApplicationStatus = (Style)Application.Current.Resources["LabelStyle_Red"];
                        Label_controller_application_status_Content = "";
                        MsgBox mb = new MsgBox(" Nie udało się zapisać konfiguracji do kontrolera.",LightTheme) { Owner = (Window)_window };
                        mb.ShowDialog();
                    }
                    //state auto back to handshake
                    Controller.Handshake();

                }
                else
                {

                }

                //Upload database to controller
                if (Controller.controller_prv_state == Controller_logic.controller_states.clear_tag_mem)
                {
                    
                    // Database upload, step 1: the tag memory was cleared. The chain continues
                    // with Send_count_of_tags, then Send_tags with the 20 ms progress timer, then
                    // the acceptance result. Any failure along the way shows an error and goes
                    // back to handshake.
                    if (Controller.g_tag_mem_cleared)
                    {
                        //do not show message, to achive just a progress bar

                        Controller.g_tag_mem_cleared = false;

                        // g_tag_accepted_fail is set by the accept_tags branch below when
                        // acceptance fails. If it is still set here, the upload ends with an error
                        // instead of sending the tag count again. The flag is cleared, so the next
                        // upload starts clean.
                        if (Controller.g_tag_accepted_fail)
                        {
                            Controller.g_tag_accepted_fail = false;

                           
                            LabelsStyle_ControllerState = (Style)Application.Current.Resources["LabelStyle_Red"];
                            Label_controller_state_Content = "";
                            MsgBox mb = new MsgBox("Błąd podczas przesyłania bazy danych do kontrolera.",LightTheme) { Owner = (Window)_window };
                            mb.ShowDialog();
                            Controller.Handshake();
                        }
                        else
                        {
                            if (LightTheme)
                            {
                                LabelsStyle_ControllerState = (Style)Application.Current.Resources["LabelStyle_Green_Light"];
                            }
                            else
                            {
                                LabelsStyle_ControllerState = (Style)Application.Current.Resources["LabelStyle_Green"];
                            }
                            Label_controller_state_Content = "Wgrywanie:";
                            Controller.Send_count_of_tags();
                        }
                    }
                    else
                    {
                        LabelsStyle_ControllerState = (Style)Application.Current.Resources["LabelStyle_Red"];
                        Label_controller_state_Content = "";
                        MsgBox mb = new MsgBox("Błąd podczas przesyłania bazy danych do kontrolera.",LightTheme) { Owner = (Window)_window };
                        mb.ShowDialog();
                        Controller.Handshake();
                    }
                    
                    
                }
                else
                {

                }

                // Step 2: the controller has answered the tag count. Once it has been received,
                // the flag is cleared, the tags are sent and the progress timer starts. Otherwise
                // the upload stops with a modal error.
                if (Controller.controller_prv_state == Controller_logic.controller_states.send_count_of_tags && !Controller.controller_is_busy)
                {
                    
                    if (Controller.controller_is_count_of_tag_received)
                    {
                        
                        Controller.controller_is_count_of_tag_received = false;

                        Controller.Send_tags();
                        Timer_20ms.Start();

                    }
                    else
                    {
                        Controller.Handshake();

                        if (LightTheme)
                        {
                            LabelsStyle_ControllerState = (Style)Application.Current.Resources["LabelStyle_Green_Light"];
                        }
                        else
                        {
                            LabelsStyle_ControllerState = (Style)Application.Current.Resources["LabelStyle_Green"];
                        }
                        Label_controller_state_Content = "";
                        

                        MsgBox mb = new MsgBox("Błąd podczas przesyłania bazy danych do kontrolera.",LightTheme) { Owner = (Window)_window };
                        mb.ShowDialog();
                    }
                }

                // Step 3: the acceptance result arrived, so the progress display stops. On
                // failure, the fail flag is set and Accept_tags is called again.
                if (Controller.controller_prv_state == Controller_logic.controller_states.accept_tags && !Controller.controller_is_busy)
                {
                    Timer_20ms.Stop();
                    if (Controller.g_tag_accepted)
                    {
                        // The flag is cleared, so this success dialog appears once per accepted
                        // upload.
                        Controller.g_tag_accepted = false;

                        Controller.Handshake();

                        if (LightTheme)
                        {
                            LabelsStyle_ControllerState = (Style)Application.Current.Resources["LabelStyle_Green_Light"];
                        }
                        else
                        {
                            LabelsStyle_ControllerState = (Style)Application.Current.Resources["LabelStyle_Green"];
                        }
                        Label_controller_state_Content = "";
                        MsgBox mb = new MsgBox("Zaktualizowano bazę danych w kontrolerze.",LightTheme) { Owner = (Window)_window };
                        mb.ShowDialog();
                    }
                    else
                    {
                        LabelsStyle_ControllerState = (Style)Application.Current.Resources["LabelStyle_Red"];
                        Label_controller_state_Content = "";
                        MsgBox mb = new MsgBox("Błąd aktualizacji bazy danych w kontrolerze.",LightTheme) { Owner = (Window)_window };
                        mb.ShowDialog();

                        //send again
                        Controller.g_tag_accepted_fail = true;
                        Controller.Accept_tags();
                    }
                }

                // A send_tags state seen while idle, with fewer than four packages sent, ends the
                // upload. The progress timer stops, the state goes back to handshake, and the
                // error shows in the state label rather than in a dialog.
                if (Controller.controller_prv_state == Controller_logic.controller_states.send_tags && Controller._counter_of_sended_packages < 4 && !Controller.controller_is_busy)
                {
                    Timer_20ms.Stop();

                    //zerowanie timeouta w wysyłaniu tagów
                    Controller.Handshake();

                    if (LightTheme)
                    {
                        LabelsStyle_ControllerState = (Style)Application.Current.Resources["LabelStyle_Green_Light"];
                    }
                    else
                    {
                        LabelsStyle_ControllerState = (Style)Application.Current.Resources["LabelStyle_Green"];
                    }

                    LabelsStyle_ControllerState = (Style)Application.Current.Resources["LabelStyle_Red"];
                    Label_controller_state_Content = "Błąd podczas przesyłania bazy danych do kontrolera.";
                }

                //Set controller to active state for channel A and B

                if (Controller.controller_prv_state == Controller_logic.controller_states.active_a && !Controller.controller_is_busy)
                {
                    // The channel A command finished. controller_active_done picks the success or
                    // the error dialog, and the flag is cleared on success. The state returns to
                    // handshake either way.
                    if (Controller.controller_active_done)
                    {
                        Controller.controller_active_done = false;
                        if (LightTheme)
                        {
                            LabelsStyle_ControllerApplicationStatus = (Style)Application.Current.Resources["LabelStyle_Green_Light"];
                        }
                        else
                        {
                            LabelsStyle_ControllerApplicationStatus = (Style)Application.Current.Resources["LabelStyle_Green"];
                        }
                        Label_controller_application_status_Content = "";
                        MsgBox mb = new MsgBox("Aktywacja kanału A",LightTheme,1) { Owner = (Window)_window };
                        mb.ShowDialog();
                    }
                    else
                    {
                        if (LightTheme)
                        {
                            LabelsStyle_ControllerApplicationStatus = (Style)Application.Current.Resources["LabelStyle_Green_Light"];
                        }
                        else
                        {
                            LabelsStyle_ControllerApplicationStatus = (Style)Application.Current.Resources["LabelStyle_Green"];
                        }
                        LabelsStyle_ControllerApplicationStatus = (Style)Application.Current.Resources["LabelStyle_Red"];
                        Label_controller_application_status_Content = "";
                        MsgBox mb = new MsgBox("Błąd aktywacji kanału.",LightTheme,1) { Owner = (Window)_window };
                        mb.ShowDialog();
                    }

                    Controller.Handshake();
                }

                if (Controller.controller_prv_state == Controller_logic.controller_states.active_b && !Controller.controller_is_busy)
                {
                    // Same handling as channel A, for channel B.
                    if (Controller.controller_active_done)
                    {
                        Controller.controller_active_done = false;
                        if (LightTheme)
                        {
                            LabelsStyle_ControllerApplicationStatus = (Style)Application.Current.Resources["LabelStyle_Green_Light"];
                        }
                        else
                        {
                            LabelsStyle_ControllerApplicationStatus = (Style)Application.Current.Resources["LabelStyle_Green"];
                        }
                        Label_controller_application_status_Content = "";
                        MsgBox mb = new MsgBox("Aktywacja kanału B",LightTheme,1) { Owner = (Window)_window };
                        mb.ShowDialog();
                    }
                    else
                    {
                        if (LightTheme)
                        {
                            LabelsStyle_ControllerApplicationStatus = (Style)Application.Current.Resources["LabelStyle_Green_Light"];
                        }
                        else
                        {
                            LabelsStyle_ControllerApplicationStatus = (Style)Application.Current.Resources["LabelStyle_Green"];
                        }
                        LabelsStyle_ControllerApplicationStatus = (Style)Application.Current.Resources["LabelStyle_Red"];
                        Label_controller_application_status_Content = "";
                        MsgBox mb = new MsgBox("Błąd aktywacji kanału.",LightTheme,1) { Owner = (Window)_window };
                        mb.ShowDialog();
                    }

                    Controller.Handshake();
                }
                // Setting the PIN needs no UI feedback here; the state only returns to handshake.
                if (Controller.controller_prv_state == Controller_logic.controller_states.set_pin && !Controller.controller_is_busy)
                {
                    Controller.Handshake();
                }


                
            }

        }

        /// <summary>
        /// Every five minutes the backup file is created if it is missing; otherwise the database
        /// is saved into the existing backup.
        /// </summary>
        public void Timer_5min_Tick(object sender, EventArgs e) //5min - 1x per 5 min
        {
            if (!db.Check_Backup_Exists())
            {
                db.Make_Backup_File();
            }
            else
            {
                db.Save_Backup_Base();
            }
           
        }

        /// <summary>
        /// Moves the object and entry accepted in the selection dialog into
        /// g_Selected_objects_list. It runs only when a database is loaded, the dialog exists and
        /// its flag is set.
        /// </summary>
        private void Card_add_object()
        {
            if (db.g_database != null && Window_Select_Object != null && Window_Select_Object.ViewModel.Selected_object_flag)
            {
                // The flag is cleared first, so a later tick does not add the same selection
                // again.
                Window_Select_Object.ViewModel.Selected_object_flag = false;
                Selected_object_entry_item sl = new Selected_object_entry_item();
                sl.Object_item.Name = Window_Select_Object.ViewModel.Accepted_ObjectName;
                // ushort.Parse throws on text that is not a number or on a value above 65535.
                sl.Object_item.Number = ushort.Parse(Window_Select_Object.ViewModel.Accepted_ObjectNumber);
                sl.Object_item.ColorSubtitle = Window_Select_Object.ViewModel.Accepted_ObjectColor;
                sl.Object_item.ObjectKey = Window_Select_Object.ViewModel.Accepted_ObjectKey;
                sl.Entry_number = Window_Select_Object.ViewModel.Accepted_EntryNumber;
                sl.Entry_name = Window_Select_Object.ViewModel.Accepted_EntryName;
                sl.Entry_description = Window_Select_Object.ViewModel.Accepted_EntryDescription;

                // TextBox_max_object_count_Text holds the remaining slots from before this
                // addition. If it is 1 or less, the dialog closes. For example, "1" closes it and
                // "3" keeps it open for more picks. Convert.ToByte throws on text above 255 or
                // text that is not a number.
                if (!(Convert.ToByte(TextBox_max_object_count_Text) > 1))
                {
                    Window_Select_Object.Close();
                }

                // An item counts as a duplicate when both its ObjectKey and Entry_number match an
                // existing item. Duplicates are not added, but the slot count below is still
                // refreshed.
                bool isNew = true;
                foreach (Selected_object_entry_item e in g_Selected_objects_list)
                {
                    if (e.Object_item.ObjectKey.Equals(sl.Object_item.ObjectKey) &&
                    e.Entry_number.Equals(sl.Entry_number))
                    {
                        isNew = false;
                        break;
                    }
                }

                if (isNew)
                {
                    g_Selected_objects_list.Add(sl);
                }
                
                // The remaining slots are 8 minus the list size, so 3 selected items shows "5".
                TextBox_max_object_count_Text = (8 - g_Selected_objects_list.Count).ToString();
            }

        }
    }
}
