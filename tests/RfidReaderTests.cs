using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading;
using ReaderStub;
using RFID_Aplikacja_Klienta_ElviDex.Models;
using Xunit;
using States = RFID_Aplikacja_Klienta_ElviDex.Models.Rfid_Reader.Rfid_reader_states;

namespace RFID_Aplikacja_Klienta_ElviDex.Tests
{
    /// <summary>
    /// The card programmer driver as the view model's tab switches and 200 ms tick drive it,
    /// against the programmer's stand-in on a pseudo-terminal pair.
    /// </summary>
    [Collection("SerialPorts")]
    public class RfidReaderTests
    {
        private static void Wait_until(Func<bool> condition)
        {
            Stopwatch sw = Stopwatch.StartNew();
            // Polls every 10 ms; after 10 s the Assert throws, so a hung reader thread fails the
            // test instead of blocking it.
            while (!condition())
            {
                Assert.True(sw.ElapsedMilliseconds < 10000, "the reader thread did not finish");
                Thread.Sleep(10);
            }
        }

        /// <summary>Start as the view model does: thread started, stopped, then the card tab resumes it.</summary>
        private static Rfid_Reader Start_on_card_tab(int _tries)
        {
            Rfid_Reader reader = new Rfid_Reader();
            reader.StartThread();
            // The thread has to reach its paused state before ResumeThread, the same order as the
            // view model's start followed by switching to the card tab.
            reader.Reader_state = States.stoped;
            Wait_until(reader.IsThreadPaused);
            reader.ResumeThread();
            Handshake(reader, _tries);
            return reader;
        }

        /// <summary>Handshakes as the 200 ms tick repeats them, until the programmer answers or the tries run out.</summary>
        private static void Handshake(Rfid_Reader reader, int _tries)
        {
            // The loop stops as soon as Is_exists is true, so _tries is an upper bound; each try
            // waits for idle so that handshakes never overlap.
            for (int i = 0; i < _tries && !reader.Is_exists; i++)
            {
                reader.Rfid_reader_handshake();
                Wait_until(() => reader.Reader_state == States.idle);
            }
        }

        /// <summary>As CloseThisWindow, then the port is released.</summary>
        private static void Close(Rfid_Reader reader)
        {
            // Closing the port only after Join returns means the reader thread has already ended;
            // the null check covers a reader that never found a port.
            reader.Reader_state = States.stoped;
            Wait_until(reader.IsThreadPaused);
            reader.ResumeThread();
            reader.KillThread();
            reader.g_reader_thread.Join();
            reader.g_serial_port?.Close();
        }

        private static (Reader_device, Thread) Start_device(PtyPair pair)
        {
            Reader_device device = new Reader_device(pair.DevicePort);
            Thread thread = new Thread(device.Run) { IsBackground = true };
            thread.Start();
            return (device, thread);
        }

        [Fact]
        public void Handshake_finds_the_listed_port_that_answers_and_none_while_nothing_answers()
        {
            using PtyPair silent = new PtyPair(), pair = new PtyPair();
            // The silent port is listed first, so a successful handshake has to pass over a port
            // that never answers.
            Environment.SetEnvironmentVariable(Rfid_Reader.Ports_variable, silent.AppPort + "," + pair.AppPort);
            // With one try and nothing on either port, the driver must report no programmer and
            // hold no port open.
            Rfid_Reader reader = Start_on_card_tab(1);
            Assert.False(reader.Is_exists);
            Assert.Null(reader.g_serial_port);

            (Reader_device device, Thread thread) = Start_device(pair);
            try
            {
                Handshake(reader, 5);
                Assert.Equal(States.handshake, reader.Reader_prv_state);
                Assert.True(reader.Is_exists);
                // The handshake binds the port that answered, not the first port in the list.
                Assert.Equal(pair.AppPort, reader.g_serial_port.PortName);

                device.Stop();
                thread.Join();
                reader.Rfid_reader_handshake();
                Wait_until(() => reader.Reader_state == States.idle);
                Assert.False(reader.Is_exists);
            }
            finally
            {
                Close(reader);
                device.Stop();
                thread.Join();
            }
        }

        [Fact]
        public void A_card_written_with_two_sites_and_an_expiry_reads_back_and_a_lost_programmer_fails_the_write()
        {
            using PtyPair pair = new PtyPair();
            Environment.SetEnvironmentVariable(Rfid_Reader.Ports_variable, pair.AppPort);
            (Reader_device device, Thread thread) = Start_device(pair);
            Rfid_Reader reader = Start_on_card_tab(5);
            try
            {
                Assert.True(reader.Is_exists);
                ObservableCollection<Selected_object_entry_item> pairs = new ObservableCollection<Selected_object_entry_item>
                {
                    new Selected_object_entry_item { Object_item = new Object_item { Number = 0x0102, ObjectKey = "0201" + new string('A', 28) }, Entry_number = "3" },
                    new Selected_object_entry_item { Object_item = new Object_item { Number = 7, ObjectKey = "0700" + new string('5', 28) }, Entry_number = "250" },
                };
                reader.Rfid_reader_write_tag(new DateTime(2024, 1, 2, 1, 15, 0), pairs, "Brama");
                // Is_busy is checked right after the call, before the reader thread finishes the
                // write.
                Assert.True(reader.Is_busy);
                Wait_until(() => reader.Reader_state == States.idle);
                Assert.Equal(States.write_tag, reader.Reader_prv_state);
                Assert.True(reader.Write_tag_complete);
                Assert.Equal(Rfid_Reader.Color_done, reader.GetColorForButton());
                Assert.Equal(device.Tid, reader.g_tx_rfid_tag.Tid);

                reader.Is_writing = false;
                reader.Rfid_reader_read_tag();
                Wait_until(() => reader.Reader_state == States.idle);
                Assert.True(reader.Read_tag_complete);
                Assert.Equal(device.Tid, reader.g_rx_rfid_tag.Tid);
                // EPC and user memory read back must match exactly what was written.
                Assert.Equal(reader.g_tx_rfid_tag.Epc, reader.g_rx_rfid_tag.Epc);
                Assert.Equal(reader.g_tx_rfid_tag.User, reader.g_rx_rfid_tag.User);
                database db = new database();
                db.Create_database(System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml"));
                // Number 0x0102 is 258 in decimal, so each object is registered under its number
                // written as a decimal string, together with its key.
                db.Add_object("258", pairs[0].Object_item.ObjectKey, "A");
                db.Add_object("7", pairs[1].Object_item.ObjectKey, "B");
                (ushort[] numbers, byte[] entries, string[] keys, byte[] image) = Rfid_tag.Analyse_card(reader.g_rx_rfid_tag, new byte[16], db);
                Assert.Equal(new ushort[] { 0x0102, 7 }, numbers[0..2]);
                // Entry numbers given as strings, "3" and "250", come back as single bytes.
                Assert.Equal(new byte[] { 3, 250 }, entries[0..2]);
                Assert.Equal(new[] { pairs[0].Object_item.ObjectKey, pairs[1].Object_item.ObjectKey }, keys[0..2]);
                Assert.Equal(new byte[] { 101, 0, 0 }, image[0..3]); // 25 h 15 min after 2024-01-01, in quarter hours
                Assert.Equal("Brama", System.Text.Encoding.ASCII.GetString(reader.g_rx_rfid_tag.User, 0, 5));

                device.Stop();
                thread.Join();
                reader.Rfid_reader_write_tag(new DateTime(2025, 1, 1), pairs, "");
                Wait_until(() => reader.Reader_state == States.idle);
                Assert.False(reader.Write_tag_complete);
                Assert.Equal(Rfid_Reader.Color_failed, reader.GetColorForButton());
            }
            finally
            {
                Close(reader);
                device.Stop();
                thread.Join();
            }
        }
    }
}
