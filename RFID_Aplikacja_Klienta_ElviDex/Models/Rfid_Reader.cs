using System;
using System.Collections.ObjectModel;
using System.IO.Ports;
using System.Linq;
using System.Threading;

namespace RFID_Aplikacja_Klienta_ElviDex.Models
{
    /// <summary>
    /// The USB card programmer ("konfigurator"). A worker thread carries out Reader_state, records
    /// it in Reader_prv_state and returns to idle; stoped pauses the thread until ResumeThread.
    /// Frames both ways: 0x52 0x46, command, data length, data, crc_sum of command to data's end;
    /// the programmer answers a command with a frame of the same command.
    /// </summary>
    public class Rfid_Reader
    {
        public enum Rfid_reader_states { idle, handshake, read_tag, write_tag, stoped }

        /// <summary>
        /// Environment variable with a comma-separated list of the serial ports to try; where it is
        /// unset, every port SerialPort.GetPortNames lists is tried.
        /// </summary>
        public const string Ports_variable = "UHF_TAG_SERIAL_PORTS";

        /// <summary>The ports the handshakes of both drivers try.</summary>
        public static string[] Ports_to_try()
        {
            string list = Environment.GetEnvironmentVariable(Ports_variable);
            return string.IsNullOrWhiteSpace(list)
                ? SerialPort.GetPortNames()
                : list.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        }

        public const byte Cmd_handshake = 0x01;
        public const byte Cmd_read_tag = 0x02;
        public const byte Cmd_write_tag = 0x03;

        /// <summary>Button colours: done, failed, and the neutral one the view model sets.</summary>
        public const int Color_done = 1;
        public const int Color_failed = 2;
        public const int Color_neutral = 4;

        private static readonly byte[] Frame_header = { 0x52, 0x46 };

        private volatile Rfid_reader_states _reader_state = Rfid_reader_states.idle;
        private volatile Rfid_reader_states _reader_prv_state = Rfid_reader_states.idle;
        private volatile bool _kill;
        private volatile bool _paused;
        private volatile int _color_for_button = Color_neutral;
        private readonly ManualResetEventSlim _resume = new ManualResetEventSlim(false);
        private byte _handshake_counter_value;
        private byte _handshake_counter_threshold_value;
        private DateTime _expiry;
        private ObservableCollection<Selected_object_entry_item> _pairs;
        private string _description;

        public Rfid_reader_states Reader_state { get => _reader_state; set => _reader_state = value; }

        public Rfid_reader_states Reader_prv_state { get => _reader_prv_state; set => _reader_prv_state = value; }

        /// <summary>A handshake, read or write is asked for or under way.</summary>
        public bool Is_busy => Reader_state != Rfid_reader_states.idle && Reader_state != Rfid_reader_states.stoped;

        /// <summary>The last handshake found the programmer on g_serial_port.</summary>
        public volatile bool Is_exists;

        /// <summary>Set when a write is asked for; the view model clears it before a read.</summary>
        public volatile bool Is_writing;

        public volatile bool Read_tag_complete;

        public volatile bool Write_tag_complete;

        /// <summary>The banks of the last card read.</summary>
        public Rfid_tag g_rx_rfid_tag = new Rfid_tag();

        /// <summary>The banks of the last card image written.</summary>
        public Rfid_tag g_tx_rfid_tag = new Rfid_tag();

        public SerialPort g_serial_port;

        public Thread g_reader_thread;

        #region thread
        public void StartThread()
        {
            _kill = false;
            g_reader_thread = new Thread(Reader_thread) { IsBackground = true, Name = "Rfid_Reader" };
            g_reader_thread.Start();
        }

        public bool IsThreadRunning() => g_reader_thread != null && g_reader_thread.IsAlive;

        public bool IsThreadPaused() => _paused;

        public void ResumeThread() { _resume.Set(); }

        /// <summary>Ends the thread after its current job; the caller joins g_reader_thread.</summary>
        public void KillThread()
        {
            _kill = true;
            _resume.Set();
        }

        private void Reader_thread()
        {
            while (!_kill)
            {
                Rfid_reader_states state = Reader_state;
                switch (state)
                {
                    case Rfid_reader_states.handshake: Do_handshake(); break;
                    case Rfid_reader_states.read_tag: Do_read_tag(); break;
                    case Rfid_reader_states.write_tag: Do_write_tag(); break;
                    case Rfid_reader_states.stoped:
                        _paused = true;
                        _resume.Wait();
                        _resume.Reset();
                        _paused = false;
                        // Resumed, it waits for the next job rather than pausing again at once.
                        while (Reader_state == Rfid_reader_states.stoped && !_kill)
                        {
                            Thread.Sleep(5);
                        }
                        continue;
                    default: Thread.Sleep(5); continue;
                }
                Reader_prv_state = state;
                if (Reader_state == state)
                {
                    Reader_state = Rfid_reader_states.idle;
                }
            }
        }
        #endregion

        #region requests from the view model
        public void Rfid_reader_handshake() { Reader_state = Rfid_reader_states.handshake; }

        public void Rfid_reader_read_tag() { Reader_state = Rfid_reader_states.read_tag; }

        /// <summary>
        /// Writes a card image: expiry, the site/gate codes of the pairs (at most 8) and the
        /// description, with the authorisations made for the card's TID.
        /// </summary>
        public void Rfid_reader_write_tag(DateTime _expiry_date, ObservableCollection<Selected_object_entry_item> _object_entry_pairs, string _tag_description)
        {
            _expiry = _expiry_date;
            _pairs = new ObservableCollection<Selected_object_entry_item>(_object_entry_pairs);
            _description = _tag_description ?? "";
            Is_writing = true;
            Reader_state = Rfid_reader_states.write_tag;
        }

        public int GetColorForButton() => _color_for_button;

        public void SetColorForButton(int _color) { _color_for_button = _color; }

        public byte Get_handshake_counter_value() => _handshake_counter_value;

        public byte Get_handshake_counter_threshold_value() => _handshake_counter_threshold_value;

        public void Increment_handshake_counter_value() { _handshake_counter_value++; }

        public void Increment_handshake_counter_threshold_value() { _handshake_counter_threshold_value++; }

        public void Zero_handshake_counter_value() { _handshake_counter_value = 0; }

        public void Zero_handshake_counter_threshold_value() { _handshake_counter_threshold_value = 0; }
        #endregion

        #region work on the thread
        /// <summary>Keeps the open port while it answers, else tries the ports one by one.</summary>
        private void Do_handshake()
        {
            if (g_serial_port != null && g_serial_port.IsOpen && Transfer(Cmd_handshake, new byte[0]) != null)
            {
                Is_exists = true;
                return;
            }
            Close_port();
            foreach (string port in Ports_to_try())
            {
                try
                {
                    g_serial_port = new SerialPort(port, 115200) { ReadTimeout = 100, WriteTimeout = 100 };
                    g_serial_port.Open();
                }
                catch (Exception)
                {
                    Close_port();
                    continue;
                }
                if (Transfer(Cmd_handshake, new byte[0]) != null)
                {
                    Is_exists = true;
                    return;
                }
                Close_port();
            }
            Is_exists = false;
        }

        private void Do_read_tag()
        {
            Read_tag_complete = false;
            Read_tag_complete = Read_card(g_rx_rfid_tag);
            SetColorForButton(Read_tag_complete ? Color_done : Color_failed);
        }

        private void Do_write_tag()
        {
            Write_tag_complete = false;
            if (Read_card(g_tx_rfid_tag))
            {
                RFID_tagToBurn_image image = new RFID_tagToBurn_image();
                image.SetExpiryDate(_expiry);
                image.SetObjectEntryCodes(_pairs, g_tx_rfid_tag.Tid);
                image.SetDescription(_description);
                g_tx_rfid_tag.Set_image(image);

                Write_tag_complete = Transfer(Cmd_write_tag, g_tx_rfid_tag.Epc.Concat(g_tx_rfid_tag.User).ToArray()) != null;
            }
            SetColorForButton(Write_tag_complete ? Color_done : Color_failed);
        }

        /// <summary>
        /// Reads the card's banks into _tag; false, leaving _tag as it was, when no whole answer came.
        /// </summary>
        private bool Read_card(Rfid_tag _tag)
        {
            byte[] banks = Transfer(Cmd_read_tag, new byte[0]);
            if (banks == null || banks.Length != Rfid_tag.Epc_length + Rfid_tag.Tid_length + Rfid_tag.User_length)
            {
                return false;
            }
            Array.Copy(banks, 0, _tag.Epc, 0, Rfid_tag.Epc_length);
            Array.Copy(banks, Rfid_tag.Epc_length, _tag.Tid, 0, Rfid_tag.Tid_length);
            Array.Copy(banks, Rfid_tag.Epc_length + Rfid_tag.Tid_length, _tag.User, 0, Rfid_tag.User_length);
            return true;
        }

        /// <summary>
        /// Sends one frame and returns the answer's data, or null when nothing valid came back.
        /// </summary>
        private byte[] Transfer(byte _cmd, byte[] _data)
        {
            try
            {
                byte[] frame = new byte[_data.Length + 5];
                Array.Copy(Frame_header, frame, 2);
                frame[2] = _cmd;
                frame[3] = (byte)_data.Length;
                Array.Copy(_data, 0, frame, 4, _data.Length);
                frame[frame.Length - 1] = Common_functions.crc_sum(frame, 2, (byte)(frame.Length - 2));
                g_serial_port.DiscardInBuffer();
                g_serial_port.Write(frame, 0, frame.Length);

                Common_functions.Wait_for_transmission(100, () => g_serial_port.BytesToRead);
                byte[] head = Read_exactly(4);
                byte[] answer = head.Concat(Read_exactly(head[3] + 1)).ToArray();
                if (head[0] != Frame_header[0] || head[1] != Frame_header[1] || head[2] != _cmd
                    || answer[answer.Length - 1] != Common_functions.crc_sum(answer, 2, (byte)(answer.Length - 2)))
                {
                    return null;
                }
                return answer.Skip(4).Take(head[3]).ToArray();
            }
            catch (Exception)
            {
                // No port, a closed one, or an answer that timed out.
                return null;
            }
        }

        private byte[] Read_exactly(int _count)
        {
            byte[] buffer = new byte[_count];
            for (int n = 0; n < _count;)
            {
                n += g_serial_port.Read(buffer, n, _count - n);
            }
            return buffer;
        }

        private void Close_port()
        {
            try { g_serial_port?.Close(); g_serial_port?.Dispose(); } catch (Exception) { }
            g_serial_port = null;
        }
        #endregion
    }
}
