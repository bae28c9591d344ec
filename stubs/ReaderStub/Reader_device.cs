// Stands in for the USB card programmer ("konfigurator"): holds one UHF card in memory (its own
// TID, EPC and User banks) and answers the driver's frames from that state.
using System;
using System.Collections.Generic;
using System.IO.Ports;

namespace ReaderStub
{
    /// <summary>
    /// The device loop. Frames both ways: 0x52 0x46, command, data length, data, and the byte sum of
    /// command to data's end. Commands: 0x01 handshake (answer: no data), 0x02 read (answer: EPC, TID, User),
    /// 0x03 write (data: EPC, User; answer: no data). Each answer is a frame of the same command.
    /// Anything else (a bad header or sum, another device's frame) gets no answer.
    /// </summary>
    public class Reader_device
    {
        public byte[] Epc = new byte[50];
        public byte[] Tid = new byte[12];
        public byte[] User = new byte[27];

        private readonly string _port_name;
        private volatile bool _stop;

        public Reader_device(string port_name)
        {
            _port_name = port_name;
            // A maker's TID class byte and model, then a serial number of this card's own.
            new byte[] { 0xE2, 0x80, 0x11, 0x30 }.CopyTo(Tid, 0);
            Random.Shared.NextBytes(Tid.AsSpan(4));
        }

        public void Stop() { _stop = true; }

        /// <summary>Serves the port until Stop.</summary>
        public void Run()
        {
            using SerialPort port = new SerialPort(_port_name, 115200) { ReadTimeout = 50 };
            port.Open();
            while (!_stop)
            {
                try
                {
                    if (port.ReadByte() != 0x52 || port.ReadByte() != 0x46)
                    {
                        continue;
                    }
                    List<byte> frame = new List<byte> { 0x52, 0x46, (byte)port.ReadByte(), (byte)port.ReadByte() };
                    frame.AddRange(Read_exactly(port, frame[3] + 1));
                    byte[] answer = Sum(frame, frame.Count - 1) == frame[^1] ? Answer(frame[2], frame.GetRange(4, frame[3]).ToArray()) : null;
                    if (answer != null)
                    {
                        List<byte> reply = new List<byte> { 0x52, 0x46, answer[0], (byte)(answer.Length - 1) };
                        reply.AddRange(answer[1..]);
                        reply.Add(Sum(reply, reply.Count));
                        port.Write(reply.ToArray(), 0, reply.Count);
                    }
                }
                catch (TimeoutException) { }
            }
        }

        /// <summary>The rest of a frame in as few reads as the port allows.</summary>
        private static byte[] Read_exactly(SerialPort port, int count)
        {
            byte[] buffer = new byte[count];
            for (int n = 0; n < count;)
            {
                n += port.Read(buffer, n, count - n);
            }
            return buffer;
        }

        /// <summary>The command followed by the answer's data, or null for no answer.</summary>
        private byte[] Answer(byte cmd, byte[] data)
        {
            switch (cmd)
            {
                case 0x01:
                    return [cmd];
                case 0x02:
                    return [cmd, .. Epc, .. Tid, .. User];
                case 0x03 when data.Length == Epc.Length + User.Length:
                    Array.Copy(data, 0, Epc, 0, Epc.Length);
                    Array.Copy(data, Epc.Length, User, 0, User.Length);
                    return [cmd];
                default:
                    return null;
            }
        }

        private static byte Sum(List<byte> bytes, int end)
        {
            byte sum = 0;
            for (int i = 2; i < end; i++)
            {
                sum += bytes[i];
            }
            return sum;
        }
    }
}
