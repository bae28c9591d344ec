/*
 * Drives Controller_logic against a ControllerDevice that runs on its own thread at the far end of
 * a pty pair; tests set the device's fields before connecting and read them afterwards to see what
 * arrived. Rig wires the pair through the ports variable and starts both sides, and Run and
 * Connect hold each step until the worker is idle. The cases cover a factory controller taking
 * ownership and configuration, a PIN takeover, pausing with channel activation, and the record
 * upload with a refused accept.
 */
using System;
using System.Linq;
using System.Threading;
using ControllerStub;
using RFID_Aplikacja_Klienta_ElviDex.Models;
using Xunit;
using States = RFID_Aplikacja_Klienta_ElviDex.Models.Controller_logic.controller_states;

namespace RFID_Aplikacja_Klienta_ElviDex.Tests
{
    /// <summary>
    /// Controller_logic against the controller's stand-in over a pty pair, each command run as the
    /// 200 ms tick runs it: ordered, then read once the worker is idle again.
    /// </summary>
    [Collection("SerialPorts")]
    public class ControllerTests
    {
        private static readonly byte[] App_password = { 0x12, 0x34, 0x56, 0x78, 0x9A };
        private static readonly byte[] Key = Enumerable.Range(0x10, 16).Select(x => (byte)x).ToArray();

        private sealed class Rig : IDisposable
        {
            public readonly PtyPair Pty = new PtyPair();
            public readonly Controller_logic Controller = new Controller_logic();
            public ControllerDevice Device;
            private Thread _device_thread;

            public Rig(string _ports_before = "")
            {
                // The app's port goes last in the list, after any ports given, so a test can put a
                // port that never answers ahead of it.
                Environment.SetEnvironmentVariable(Rfid_Reader.Ports_variable, _ports_before + Pty.AppPort);
                Start_device();
                Controller.Configuration.AppPassword = App_password;
                Controller.StartThread();
            }

            /// <summary>
            /// Also called again in the middle of a test: a fresh device has lost its records and
            /// the counted total, which is how a controller restart is shown.
            /// </summary>
            public void Start_device()
            {
                Device = new ControllerDevice(Pty.DevicePort);
                _device_thread = new Thread(Device.Run);
                _device_thread.Start();
            }

            public void Stop_device()
            {
                Device.Stop();
                _device_thread.Join();
            }

            public void Run(Action _command)
            {
                _command();
                // Waits up to five seconds for the command to return to idle and the busy flag to
                // drop; a timeout fails the test.
                Assert.True(SpinWait.SpinUntil(() => Controller.Command == States.idle && !Controller.controller_is_busy, 5000));
            }

            /// <summary>
            /// Handshakes until the controller answers, as the tick repeats them.
            /// </summary>
            public void Connect()
            {
                for (int i = 0; i < 10 && !Controller.controller_is_exists; i++)
                {
                    Run(Controller.Handshake);
                }
                Assert.True(Controller.controller_is_exists);
            }

            public void Dispose()
            {
                // The worker is joined before the device stops, and the variable is cleared so
                // later tests start without it.
                Controller.KillThread();
                Controller.g_controller_thread.Join();
                Stop_device();
                Pty.Dispose();
                Environment.SetEnvironmentVariable(Rfid_Reader.Ports_variable, null);
            }
        }

        [Fact]
        public void Factory_controller_takes_the_configuration_and_the_app_password_and_reads_it_back()
        {
            using PtyPair silent = new PtyPair();
            using Rig rig = new Rig(silent.AppPort + ",");
            Controller_logic c = rig.Controller;
            rig.Connect();
            // A factory device holds five zero bytes as its password and answers version bytes 1
            // and 0, which read as "1.0".
            Assert.Equal(new byte[5], c.Configuration.Password);
            Assert.Equal("1.0", c.controller_version);

            Controller_logic.Controller_configuration cfg = c.Configuration;
            cfg.Ch_a_mode = true;
            cfg.Ch_a_mono_time = 7;
            cfg.Buzzer = true;
            cfg.Ant_power = 2300;
            cfg.ObjectKey_A = Key;
            cfg.Enrty_number_A = 3;
            cfg.Pin_To_Set = 1234;
            cfg.Date_time = new DateTime(2030, 1, 2, 3, 4, 5);
            // Command 3 on the device: in factory state it takes the app password and PIN 1234 as
            // its own, keeps the set time as an offset from its own clock and stores the
            // configuration bytes.
            rig.Run(c.Set_configuration);
            Assert.Equal(States.set_configuration, c.controller_prv_state);
            Assert.True(c.controller_is_saved);

            rig.Run(c.Handshake);
            Assert.Equal(App_password, cfg.Password);
            Assert.Equal("1234", c.controller_pin);
            // The device reports the set time plus the seconds the test has taken; the prefix
            // stops at the tens digit of the minutes, which leaves about five minutes of slack.
            Assert.StartsWith("02.01.2030 03:0", c.controller_data);

            // Fields are reset on the app side first, so the asserts below can only pass on bytes
            // read back from the device.
            c.ClearObjectAndEntry();
            cfg.Ch_a_mode = false;
            cfg.Ch_a_mono_time = 0;
            cfg.Ant_power = 0;
            rig.Run(c.Get_configuration);
            Assert.True(c.controller_is_loaded);
            Assert.Equal((true, (ushort)7, true, (ushort)2300, (byte)3), (cfg.Ch_a_mode, cfg.Ch_a_mono_time, cfg.Buzzer, cfg.Ant_power, cfg.Enrty_number_A));
            Assert.Equal(Key, cfg.ObjectKey_A);
            Assert.Equal(new byte[16], cfg.ObjectKey_B);
        }

        [Fact]
        public void Another_installers_controller_is_taken_over_only_with_its_pin()
        {
            using Rig rig = new Rig();
            Controller_logic c = rig.Controller;
            // Owned by another password, the device reports PIN 0 to any sender that is not its
            // owner.
            rig.Device.Password = new byte[] { 9, 9, 9, 9, 9 };
            rig.Device.Pin = 4321;
            rig.Connect();
            Assert.Equal("0", c.controller_pin);

            // With the wrong PIN the device keeps its owner and stores 2 as its answer, which it
            // hands out only in the next handshake and then resets.
            rig.Run(() => c.Set_pin(1111));
            rig.Run(c.Handshake);
            Assert.Equal(Controller_logic.conrtoller_autorization_status.negative, c.controller_access_autorization);
            Assert.Equal(new byte[] { 9, 9, 9, 9, 9 }, c.Configuration.Password);

            c.controller_access_autorization = Controller_logic.conrtoller_autorization_status.passive;
            // The right PIN makes the app password the owner's, so the handshake now reports the
            // PIN as well.
            rig.Run(() => c.Set_pin(4321));
            Assert.Equal(States.set_pin, c.controller_prv_state);
            rig.Run(c.Handshake);
            Assert.Equal(Controller_logic.conrtoller_autorization_status.positive, c.controller_access_autorization);
            Assert.Equal(App_password, c.Configuration.Password);
            Assert.Equal("4321", c.controller_pin);
        }

        [Fact]
        public void A_stopped_controller_pauses_and_after_resuming_activates_a_channel()
        {
            using Rig rig = new Rig();
            Controller_logic c = rig.Controller;
            rig.Connect();
            c.Command = States.stoped;
            Assert.True(SpinWait.SpinUntil(c.IsThreadPaused, 2000));
            c.ResumeThread();

            rig.Run(c.Active_b);
            Assert.Equal(States.active_b, c.controller_prv_state);
            Assert.True(c.controller_active_done);
            Assert.Equal(new[] { 0, 1 }, rig.Device.Activations);
        }

        [Fact]
        public void Upload_leaves_the_record_in_the_controller_and_a_refused_accept_clears_it_again()
        {
            using Rig rig = new Rig();
            Controller_logic c = rig.Controller;
            rig.Connect();
            // A record is 20 bytes: the object number low byte first, the entry, the channel, then
            // the 16-byte key, as the check below spells out with 0x1234 and 7.
            c.Configuration.Object_number = 0x1234;
            c.Configuration.Entry_number = 7;
            c.Configuration.ObjectKey = Key;
            c.Configuration.ChannelAorB = 1;

            // Accept_tags begins the upload by clearing the controller's records, which is why the
            // previous state is clear_tag_mem.
            rig.Run(c.Accept_tags);
            Assert.Equal(States.clear_tag_mem, c.controller_prv_state);
            Assert.True(c.g_tag_mem_cleared);
            rig.Run(c.Send_count_of_tags);
            Assert.True(c.controller_is_count_of_tag_received);
            // the send goes on to the accept without showing the tick a stalled send_tags
            c.Send_tags();
            while (c.Command != States.idle)
            {
                // Checked on every spin while the worker runs, so even a brief send_tags state
                // fails the test.
                Assert.NotEqual(States.send_tags, c.controller_prv_state);
            }
            Assert.Equal(States.accept_tags, c.controller_prv_state);
            Assert.True(c.g_tag_accepted);
            Assert.Equal((1, 1), (c.g_count_of_tags, c.g_counter_for_progress_bar));
            Assert.Equal(new byte[] { 0x34, 0x12, 7, 1 }.Concat(Key), Assert.Single(rig.Device.Records));

            // the controller restarts between the count and the records, so it refuses to accept
            c.g_tag_accepted = false;
            rig.Run(c.Accept_tags);
            rig.Run(c.Send_count_of_tags);
            rig.Stop_device();
            rig.Start_device();
            c.controller_is_exists = false;
            rig.Connect();
            rig.Run(c.Send_tags);
            Assert.Equal(States.accept_tags, c.controller_prv_state);
            // The new device expects zero records, so one record makes command 10 answer 0; the
            // record it took stays.
            Assert.False(c.g_tag_accepted);
            Assert.Single(rig.Device.Records);

            c.g_tag_accepted_fail = true;
            rig.Run(c.Accept_tags);
            Assert.Equal(States.clear_tag_mem, c.controller_prv_state);
            Assert.True(c.g_tag_mem_cleared && c.g_tag_accepted_fail);
            Assert.Empty(rig.Device.Records);

            // the controller is gone while the tags are sent: the tick sees a stalled upload
            rig.Stop_device();
            rig.Run(c.Send_tags);
            // With no device answering, no package counts as sent and the previous state stays
            // send_tags.
            Assert.Equal((States.send_tags, 0), (c.controller_prv_state, c._counter_of_sended_packages));
        }
    }
}
