/*
 * Keeps three digit-only text fields in shape after each edit and opens the dialog that changes
 * the controller pin. The two mono-time filters strip non-digits, trim the value toward the range
 * 0 to 999, tick the bistable box for zero or the monostable box otherwise, and drop one leading
 * zero. The pin filter trims toward 9999 and pads to exactly four digits. Each filter counts the
 * digits it kept and writes that count to its caret property, and each Can method returns true, so
 * its command is always enabled.
 */
using RFID_Aplikacja_Klienta_ElviDex.Commands;
using RFID_Aplikacja_Klienta_ElviDex.Models;
using RFID_Aplikacja_Klienta_ElviDex.ViewModels;
using RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces;
using RFID_Aplikacja_Klienta_ElviDex.Views;
using System;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace RFID_Aplikacja_Klienta_ElviDex.ViewModels
{
    public partial class MainViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Filters the mono time A text in place. For example, "1a2" becomes "12", the count is 2
        /// and the caret ends at 2; "05" parses as 5, ticks monostable and then loses its leading
        /// zero to give "5".
        /// </summary>
        private void TextBox_MonoTime_A_FilterText(object obj)
        {
            // Counts the digits kept in the loop below, before any trimming, and later becomes the
            // caret position.
            auxilary_idx_A = 0;
            bool NonDigit_number = false;
            StringBuilder stringBuilder = new StringBuilder();

            foreach (var character in TextBox_remote_mono_time_a_Text)
            {
                if (Char.IsAsciiDigit(character))
                {
                    stringBuilder.Append(character);
                    auxilary_idx_A++;
                }
                else
                {
                    NonDigit_number = true;
                }
            }

            // The text is rewritten only when something was removed, so input made only of digits
            // is not reassigned at this step.
            if (NonDigit_number)
            {
                TextBox_remote_mono_time_a_Text = stringBuilder.ToString();
            }

            if (TextBox_remote_mono_time_a_Text.Length != 0)
            {
                // The text is all digits by now, so the parse fails only on a value above
                // UInt32.MaxValue, such as a long pasted run of digits, which is trimmed like any
                // value above 999.
                // Only the last character is dropped, so 1234 becomes 123. A paste of five or more
                // digits can still leave a value above 999.
                if (!UInt32.TryParse(TextBox_remote_mono_time_a_Text, out UInt32 a) || a > 999)
                {
                    TextBox_remote_mono_time_a_Text = TextBox_remote_mono_time_a_Text.Remove(TextBox_remote_mono_time_a_Text.Length - 1, 1);
                
                }
            }

            // Zero selects bistable and any other value selects monostable; an empty field leaves
            // both boxes as they are.
            if (TextBox_remote_mono_time_a_Text != "")
            { 
                if (Convert.ToInt32(TextBox_remote_mono_time_a_Text) == 0)
                {
                    CheckBox_remote_bistable_a_IsChecked = true;
                }
                else
                {
                    CheckBox_remote_monostable_a_IsChecked = true;
                }
            }

            // Only one leading zero is removed per call, and only while more than one character is
            // left, so "0" stays and "007" becomes "07".
            if (TextBox_remote_mono_time_a_Text.Length>1&&(TextBox_remote_mono_time_a_Text.Substring(0,1).Equals("0")))
            { 
                TextBox_remote_mono_time_a_Text = TextBox_remote_mono_time_a_Text.Remove(0, 1);
            }

            // Setting 0 first makes the next assignment a different value whenever the count is
            // non-zero.
            TextBox_MonoTime_A_CaretIdx = 0;
            TextBox_MonoTime_A_CaretIdx = auxilary_idx_A;
        }

        private bool  CanTextBox_MonoTime_A_FilterText(object obj)
        {
            return true;
        }


        /// <summary>
        /// Same steps as the A filter, applied to the B text, the B checkboxes and auxilary_idx_B.
        /// </summary>
        private void TextBox_MonoTime_B_FilterText(object obj)
        {
            auxilary_idx_B = 0;
            bool NonDigit_number = false;
            StringBuilder stringBuilder = new StringBuilder();

            foreach (var character in TextBox_remote_mono_time_b_Text)
            {
                if (Char.IsAsciiDigit(character))
                {
                    stringBuilder.Append(character);
                    auxilary_idx_B++;
                }
                else
                {
                    NonDigit_number = true;
                }
            }

            if (NonDigit_number)
            {
                TextBox_remote_mono_time_b_Text = stringBuilder.ToString();
            }

            if (TextBox_remote_mono_time_b_Text.Length != 0)
            {
                if (!UInt32.TryParse(TextBox_remote_mono_time_b_Text, out UInt32 a) || a > 999)
                {
                    TextBox_remote_mono_time_b_Text = TextBox_remote_mono_time_b_Text.Remove(TextBox_remote_mono_time_b_Text.Length - 1, 1);

                }
            }

            if (TextBox_remote_mono_time_b_Text != "")
            {
                if (Convert.ToInt32(TextBox_remote_mono_time_b_Text) == 0)
                {
                    CheckBox_remote_bistable_b_IsChecked = true;
                }
                else
                {
                    CheckBox_remote_monostable_b_IsChecked = true;
                }
            }

            if (TextBox_remote_mono_time_b_Text.Length > 1 && (TextBox_remote_mono_time_b_Text.Substring(0, 1).Equals("0")))
            {
                TextBox_remote_mono_time_b_Text = TextBox_remote_mono_time_b_Text.Remove(0, 1);
            }

            TextBox_MonoTime_B_CaretIdx = 0;
            TextBox_MonoTime_B_CaretIdx = auxilary_idx_B;
        }

        private bool CanTextBox_MonoTime_B_FilterText(object obj)
        {
            return true;
        }

        /// <summary>
        /// Filters the controller pin text into exactly four digits. Typing a fifth digit shifts it
        /// in from the right: "0007" plus "5" is "00075", the value 75 is within range, the length
        /// check drops the first "0" and the result is "0075".
        /// </summary>
        private void TextBox_Pin_FilterText(object obj)
        {
            auxilary_idx_Pin = 0;
            bool NonDigit_number = false;
            StringBuilder stringBuilder = new StringBuilder();

            foreach (var character in Label_controller_pin_Content)
            {
                if (Char.IsAsciiDigit(character))
                {
                    stringBuilder.Append(character);
                    auxilary_idx_Pin++;
                }
                else
                {
                    NonDigit_number = true;
                }
            }

            if (NonDigit_number)
            {
                Label_controller_pin_Content = stringBuilder.ToString();
            }

            if (Label_controller_pin_Content.Length != 0)
            {
                // The value check comes before the length check. With "12345" the value is over
                // 9999, so the last digit is dropped to give "1234". The length check below then
                // removes the first digit when more than four remain. A value above
                // UInt32.MaxValue fails the parse and is trimmed the same way.
                if (!UInt32.TryParse(Label_controller_pin_Content, out UInt32 a) || a > 9999)
                {
                    Label_controller_pin_Content = Label_controller_pin_Content.Remove(Label_controller_pin_Content.Length - 1, 1);

                }
            }

            if (Label_controller_pin_Content.Length>4)
            { 
                Label_controller_pin_Content=Label_controller_pin_Content.Remove(0, 1);
            }

            // Pads on the left with zeros, so an empty or letters-only entry becomes "0000" and
            // "12" becomes "0012".
            while (Label_controller_pin_Content.Length < 4)
            {
                Label_controller_pin_Content = "0" + Label_controller_pin_Content;
            }

            TextBox_Pin_CaretIdx = 0;
            TextBox_Pin_CaretIdx = auxilary_idx_Pin;
        }

        private bool CanTextBox_Pin_FilterText(object obj)
        {
            return true;
        }

        /// <summary>
        /// Opens the pin dialog modally, owned by the main window. ShowDialog blocks until that
        /// dialog closes, so the flag is read only after the user has finished with it.
        /// </summary>
        private void ChangePin(object obj)
        {
            PinBox = new Window_Pin_Demand(LightTheme, "Podaj nowy pin", 1)
            {
                Owner = (Window)_window,
            };
            PinBox.ShowDialog();
            if (PinBox.ViewModel.Change_Pin_Flag)
            {
                PinBox.ViewModel.Change_Pin_Flag = false;

                // The accepted pin is written straight to the label text; this method does not
                // call TextBox_Pin_FilterText on it.
                Label_controller_pin_Content = PinBox.ViewModel.Accepted_Pin.ToString();
            }
        }

        private bool CanChangePin(object obj)
        {
            return true;
        }
        /// <summary>
        /// Raises PropertyChanged for the named property; with no subscribers the null-conditional
        /// call does nothing.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

}
