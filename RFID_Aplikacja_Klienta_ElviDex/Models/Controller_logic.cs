using System;
using System.IO;
using System.IO.Ports;
using System.Threading;

namespace RFID_Aplikacja_Klienta_ElviDex.Models
{
    /// <summary>
    /// The gate controller's driver. A worker thread runs the command held in Command over the serial
    /// port found by the handshake, records it in controller_prv_state when done and goes back to idle;
    /// the 200 ms tick reads the result from the flags. Command stoped pauses the thread.
    /// Frame both ways: Frame_start, command, payload length, payload, crc_sum of command..payload.
    /// </summary>
    public class Controller_logic
    {
        /// <summary>
        /// The commands; each value is also the command byte of its frame.
        /// </summary>
        public enum controller_states { idle, handshake, get_configuration, set_configuration, set_pin, active_a, active_b, clear_tag_mem, send_count_of_tags, send_tags, accept_tags, stoped }

        /// <summary>
        /// The controller's answer to the last PIN, as a handshake reports it; the tick sets it back to passive.
        /// </summary>
        public enum conrtoller_autorization_status { passive, positive, negative }

        /// <summary>
        /// What the controller tab and the upload read and write. Ch_x_mode: false bistable, true
        /// monostable. ChannelAorB: 1 channel A, 0 channel B.
        /// </summary>
        public class Controller_configuration
        {
            public byte[] Password;
            public byte[] AppPassword;
            public bool Ch_a_mode;
            public ushort Ch_a_mono_time;
            public bool Ch_b_mode;
            public ushort Ch_b_mono_time;
            public bool Buzzer;
            public DateTime Date_time;
            public ushort Ant_power;
            public byte[] ObjectKey_A = new byte[16];
            public byte Enrty_number_A;
            public byte[] ObjectKey_B = new byte[16];
            public byte Enrty_number_B;
            public ushort Pin_To_Set;
            public ushort Object_number;
            public ushort Entry_number;
            public byte[] ObjectKey;
            public byte ChannelAorB;
        }

        public const byte Frame_start = 0xC5;

        /// <summary>
        /// One uploaded record: site number (2 bytes, little-endian), gate number, channel, site key (16).
        /// </summary>
        public const int Tag_record_length = 20;

        public Controller_configuration Configuration = new Controller_configuration();

        public SerialPort g_controller_serial_port;
        public Thread g_controller_thread;

        private volatile controller_states _command = controller_states.idle;
        public controller_states Command { get => _command; set => _command = value; }
        public controller_states controller_state { get => _command; set => _command = value; }
        public volatile controller_states controller_prv_state = controller_states.idle;
        public volatile bool controller_is_busy;

        public bool controller_is_exists;
        public bool controller_is_loaded;
        public bool controller_is_saved;
        public bool controller_active_done;
        public conrtoller_autorization_status controller_access_autorization;
        public string controller_version = "-.-";
        public string controller_data = "-.-";
        public string controller_pin = "0000";

        public bool g_tag_mem_cleared;
        public bool controller_is_count_of_tag_received;
        public bool g_tag_accepted;
        public bool g_tag_accepted_fail;
        public int g_count_of_tags;
        public int _counter_of_sended_packages;
        public int g_counter_for_progress_bar;

        private byte[] _tags = new byte[0];
        private ushort _pin;
        private byte m_handshake_counter_value;
        private byte m_handshake_counter_threshold_value;
        private volatile bool _kill;
        private volatile bool _paused;
        private readonly ManualResetEventSlim _resume = new ManualResetEventSlim(false);
        private readonly object _lock = new object();

        public byte Get_handshake_counter_value() => m_handshake_counter_value;
        public byte Get_handshake_counter_threshold_value() => m_handshake_counter_threshold_value;
        public void Increment_handshake_counter_value() => m_handshake_counter_value++;
        public void Increment_handshake_counter_threshold_value() => m_handshake_counter_threshold_value++;
        public void Zero_handshake_counter_value() => m_handshake_counter_value = 0;
        public void Zero_handshake_counter_threshold_value() => m_handshake_counter_threshold_value = 0;

        public void Handshake() => Order(controller_states.handshake);
        public void Get_configuration() => Order(controller_states.get_configuration);
        /// <summary>
        /// Writes Configuration with the app password, date and time and Pin_To_Set.
        /// </summary>
        public void Set_configuration() => Order(controller_states.set_configuration);
        public void Active_a() => Order(controller_states.active_a);
        public void Active_b() => Order(controller_states.active_b);
        public void Send_count_of_tags() => Order(controller_states.send_count_of_tags);
        /// <summary>
        /// Sends the records in packages of ten; when all are taken, accepts them.
        /// </summary>
        public void Send_tags() => Order(controller_states.send_tags);

        /// <summary>
        /// Sends the PIN with the app password: a controller in factory state, its owner, or the
        /// right PIN makes the app its owner; the next handshake reports the answer.
        /// </summary>
        public void Set_pin(ushort _pin_to_set)
        {
            _pin = _pin_to_set;
            Order(controller_states.set_pin);
        }

        /// <summary>
        /// Starts the upload of the record for the site, gate, key and channel in Configuration:
        /// first the controller's memory is cleared.
        /// </summary>
        public void Accept_tags()
        {
            using (BinaryWriter w = new BinaryWriter(new MemoryStream()))
            {
                w.Write(Configuration.Object_number);
                w.Write((byte)Configuration.Entry_number);
                w.Write(Configuration.ChannelAorB);
                w.Write(Configuration.ObjectKey, 0, 16);
                _tags = ((MemoryStream)w.BaseStream).ToArray();
            }
            g_count_of_tags = _tags.Length / Tag_record_length;
            g_counter_for_progress_bar = 0;
            Order(controller_states.clear_tag_mem);
        }

        public void ClearObjectAndEntry()
        {
            Configuration.ObjectKey_A = new byte[16];
            Configuration.Enrty_number_A = 0;
            Configuration.ObjectKey_B = new byte[16];
            Configuration.Enrty_number_B = 0;
        }

        public void StartThread()
        {
            _kill = false;
            g_controller_thread = new Thread(Worker) { IsBackground = true };
            g_controller_thread.Start();
        }

        public bool IsThreadRunning() => g_controller_thread != null && g_controller_thread.IsAlive;

        public bool IsThreadPaused() => _paused;

        /// <summary>
        /// A stopped controller goes back to idle and its thread goes on.
        /// </summary>
        public void ResumeThread()
        {
            lock (_lock)
            {
                if (Command == controller_states.stoped)
                {
                    Command = controller_states.idle;
                }
            }
            _resume.Set();
        }

        public void KillThread()
        {
            _kill = true;
            _resume.Set();
        }

        private void Order(controller_states _state)
        {
            lock (_lock)
            {
                Command = _state;
            }
        }

        private void Worker()
        {
            while (!_kill)
            {
                _resume.Reset();
                if (Command == controller_states.stoped)
                {
                    _paused = true;
                    if (!_kill)
                    {
                        _resume.Wait();
                    }
                    _paused = false;
                    continue;
                }
                controller_states command;
                lock (_lock)
                {
                    command = Command;
                    controller_is_busy = command != controller_states.idle;
                }
                if (command == controller_states.idle)
                {
                    Thread.Sleep(5);
                    continue;
                }
                controller_states next = Run(command);
                lock (_lock)
                {
                    // A send of all the tags leads on to the accept and is not recorded: the tick
                    // takes a recorded send_tags for a stalled upload, even in the tick that ordered it.
                    if (next == controller_states.idle)
                    {
                        controller_prv_state = command;
                    }
                    if (Command == command)
                    {
                        Command = next;
                    }
                    controller_is_busy = false;
                }
            }
            Close_port();
        }

        /// <summary>
        /// Runs one command and gives the state that follows it.
        /// </summary>
        private controller_states Run(controller_states _command)
        {
            switch (_command)
            {
                case controller_states.handshake:
                    Read_handshake(g_controller_serial_port != null && g_controller_serial_port.IsOpen ? Exchange(_command, Owner_payload(0), 16) : null);
                    break;
                case controller_states.get_configuration:
                    controller_is_loaded = Read_configuration(Exchange(_command, new byte[0], 43));
                    break;
                case controller_states.set_configuration:
                    controller_is_saved = Ok(Exchange(_command, Configuration_payload(), 1));
                    break;
                case controller_states.set_pin:
                    Exchange(_command, Owner_payload(_pin), 1);
                    break;
                case controller_states.active_a:
                case controller_states.active_b:
                    controller_active_done = Ok(Exchange(_command, new byte[0], 1));
                    break;
                case controller_states.clear_tag_mem:
                    g_tag_mem_cleared = Ok(Exchange(_command, new byte[0], 1));
                    break;
                case controller_states.send_count_of_tags:
                    controller_is_count_of_tag_received = Ok(Exchange(_command, BitConverter.GetBytes((ushort)g_count_of_tags), 1));
                    break;
                case controller_states.send_tags:
                    // the label shows g_counter_for_progress_bar of (g_count_of_tags / 10 + 1) packages
                    _counter_of_sended_packages = 0;
                    for (int p = 0; p <= g_count_of_tags / 10 && _counter_of_sended_packages == p; p++)
                    {
                        g_counter_for_progress_bar = p + 1;
                        int n = Math.Min(10, g_count_of_tags - p * 10);
                        byte[] package = new byte[1 + n * Tag_record_length];
                        package[0] = (byte)p;
                        Array.Copy(_tags, p * 10 * Tag_record_length, package, 1, n * Tag_record_length);
                        if (Ok(Exchange(_command, package, 1)))
                        {
                            _counter_of_sended_packages++;
                        }
                    }
                    if (_counter_of_sended_packages > g_count_of_tags / 10)
                    {
                        return controller_states.accept_tags;
                    }
                    break;
                case controller_states.accept_tags:
                    g_tag_accepted = Ok(Exchange(_command, new byte[0], 1));
                    break;
            }
            return controller_states.idle;
        }

        /// <summary>
        /// Takes a handshake answer; with none, the setting's ports are tried one by one, and the
        /// first that answers is kept.
        /// </summary>
        private void Read_handshake(byte[] _reply)
        {
            if (_reply == null)
            {
                Close_port();
                foreach (string name in Rfid_Reader.Ports_to_try())
                {
                    try
                    {
                        g_controller_serial_port = new SerialPort(name, 115200) { ReadTimeout = 200, WriteTimeout = 200 };
                        g_controller_serial_port.Open();
                        _reply = Exchange(controller_states.handshake, Owner_payload(0), 16);
                    }
                    catch { }
                    if (_reply != null)
                    {
                        break;
                    }
                    Close_port();
                }
            }
            controller_is_exists = _reply != null;
            if (_reply == null)
            {
                return;
            }
            Configuration.Password = _reply[0..5];
            controller_version = _reply[5] + "." + _reply[6];
            controller_data = Read_date(_reply, 7).ToString("dd.MM.yyyy HH:mm");
            controller_pin = BitConverter.ToUInt16(_reply, 13).ToString();
            if (_reply[15] != (byte)conrtoller_autorization_status.passive)
            {
                controller_access_autorization = (conrtoller_autorization_status)_reply[15];
            }
        }

        private void Close_port()
        {
            try
            {
                g_controller_serial_port?.Close();
                g_controller_serial_port?.Dispose();
            }
            catch { }
        }

        /// <summary>
        /// The app password (zeros while none) and a PIN.
        /// </summary>
        private byte[] Owner_payload(ushort _pin_to_send)
        {
            byte[] payload = new byte[7];
            Array.Copy(Configuration.AppPassword ?? new byte[5], payload, 5);
            BitConverter.GetBytes(_pin_to_send).CopyTo(payload, 5);
            return payload;
        }

        /// <summary>
        /// App password, Pin_To_Set, date and time (6 bytes), then the 43 bytes Get_configuration reads.
        /// </summary>
        private byte[] Configuration_payload()
        {
            Controller_configuration c = Configuration;
            using (BinaryWriter w = new BinaryWriter(new MemoryStream()))
            {
                w.Write(Owner_payload(c.Pin_To_Set));
                w.Write(new byte[] { (byte)(c.Date_time.Year - 2000), (byte)c.Date_time.Month, (byte)c.Date_time.Day, (byte)c.Date_time.Hour, (byte)c.Date_time.Minute, (byte)c.Date_time.Second });
                w.Write(c.Ch_a_mode);
                w.Write(c.Ch_a_mono_time);
                w.Write(c.Ch_b_mode);
                w.Write(c.Ch_b_mono_time);
                w.Write(c.Buzzer);
                w.Write(c.Ant_power);
                w.Write(c.ObjectKey_A, 0, 16);
                w.Write(c.Enrty_number_A);
                w.Write(c.ObjectKey_B, 0, 16);
                w.Write(c.Enrty_number_B);
                return ((MemoryStream)w.BaseStream).ToArray();
            }
        }

        private bool Read_configuration(byte[] _reply)
        {
            if (_reply == null)
            {
                return false;
            }
            Controller_configuration c = Configuration;
            using (BinaryReader r = new BinaryReader(new MemoryStream(_reply)))
            {
                c.Ch_a_mode = r.ReadBoolean();
                c.Ch_a_mono_time = r.ReadUInt16();
                c.Ch_b_mode = r.ReadBoolean();
                c.Ch_b_mono_time = r.ReadUInt16();
                c.Buzzer = r.ReadBoolean();
                c.Ant_power = r.ReadUInt16();
                c.ObjectKey_A = r.ReadBytes(16);
                c.Enrty_number_A = r.ReadByte();
                c.ObjectKey_B = r.ReadBytes(16);
                c.Enrty_number_B = r.ReadByte();
            }
            return true;
        }

        private static DateTime Read_date(byte[] _bytes, int _index)
        {
            return new DateTime(2000 + _bytes[_index], _bytes[_index + 1], _bytes[_index + 2], _bytes[_index + 3], _bytes[_index + 4], _bytes[_index + 5]);
        }

        private static bool Ok(byte[] _reply) => _reply != null && _reply[0] == 1;

        /// <summary>
        /// Sends a frame and gives the payload of the answer to it, or null when none comes, it is
        /// another command's, of another length or its crc is wrong.
        /// </summary>
        private byte[] Exchange(controller_states _command, byte[] _payload, int _reply_length)
        {
            try
            {
                byte[] frame = new byte[_payload.Length + 4];
                frame[0] = Frame_start;
                frame[1] = (byte)_command;
                frame[2] = (byte)_payload.Length;
                _payload.CopyTo(frame, 3);
                frame[frame.Length - 1] = Common_functions.crc_sum(frame, 1, (byte)(frame.Length - 2));
                g_controller_serial_port.DiscardInBuffer();
                g_controller_serial_port.Write(frame, 0, frame.Length);

                byte[] reply = new byte[_reply_length + 4];
                while (g_controller_serial_port.ReadByte() != Frame_start) { }
                for (int i = 1; i < reply.Length; i++)
                {
                    reply[i] = (byte)g_controller_serial_port.ReadByte();
                }
                if (reply[1] != frame[1] || reply[2] != _reply_length || reply[reply.Length - 1] != Common_functions.crc_sum(reply, 1, (byte)(reply.Length - 2)))
                {
                    return null;
                }
                return reply[3..^1];
            }
            catch
            {
                return null;
            }
        }
    }
}
