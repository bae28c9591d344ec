// Stands in for the gate controller: holds its password, PIN, clock, configuration and uploaded
// records, and answers Controller_logic's frames from them.
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;

namespace ControllerStub
{
    /// <summary>
    /// Frame both ways: 0xC5, command, payload length, payload, byte sum of command..payload.
    /// Other bytes and frames with a wrong sum get no answer.
    /// </summary>
    public class ControllerDevice
    {
        const byte Frame_start = 0xC5;

        /// <summary>Five zero bytes: factory state, no owner yet.</summary>
        public byte[] Password = new byte[5];
        public ushort Pin;
        /// <summary>The 43 bytes the app writes and reads back (relay modes and times, buzzer, power, site keys and gates of A and B).</summary>
        public byte[] Configuration = new byte[43];
        /// <summary>Uploaded records of 20 bytes.</summary>
        public List<byte[]> Records = new List<byte[]>();
        /// <summary>Activations of channel A and B.</summary>
        public int[] Activations = new int[2];

        private readonly string _port_name;
        private volatile bool _stop;
        private TimeSpan _clock;
        private int _count;
        private byte _autorization;

        public ControllerDevice(string portName)
        {
            _port_name = portName;
        }

        public void Stop() => _stop = true;

        public void Run()
        {
            using SerialPort port = new SerialPort(_port_name, 115200) { ReadTimeout = 100 };
            port.Open();
            while (!_stop)
            {
                try
                {
                    if (port.ReadByte() != Frame_start)
                    {
                        continue;
                    }
                    byte[] frame = new byte[3];
                    frame[1] = (byte)port.ReadByte();
                    frame[2] = (byte)port.ReadByte();
                    Array.Resize(ref frame, frame[2] + 4);
                    for (int n = 3; n < frame.Length;)
                    {
                        n += port.Read(frame, n, frame.Length - n);
                    }
                    if (Sum(frame) != frame[^1])
                    {
                        continue;
                    }
                    byte[] answer = Answer(frame[1], frame[3..^1]);
                    if (answer != null)
                    {
                        byte[] reply = new byte[] { Frame_start, frame[1], (byte)answer.Length }.Concat(answer).Append((byte)0).ToArray();
                        reply[^1] = Sum(reply);
                        port.Write(reply, 0, reply.Length);
                    }
                }
                catch (TimeoutException) { }
            }
        }

        private static byte Sum(byte[] frame)
        {
            byte sum = 0;
            for (int i = 1; i < frame.Length - 1; i++)
            {
                sum += frame[i];
            }
            return sum;
        }

        private byte[] Answer(byte command, byte[] p)
        {
            switch (command)
            {
                case 1: // handshake: password, version, clock, PIN (to the owner only), the answer to the last PIN
                    byte[] pin = BitConverter.GetBytes(Owned_by(p) ? Pin : (ushort)0);
                    byte[] answer = Password.Concat(new byte[] { 1, 0 }).Concat(Date(DateTime.Now + _clock)).Concat(pin).Append(_autorization).ToArray();
                    _autorization = 0;
                    return answer;
                case 2: // read the configuration
                    return (byte[])Configuration.Clone();
                case 3: // app password, PIN, clock, configuration
                    if (!Take_owner(p))
                    {
                        return new byte[] { 0 };
                    }
                    _clock = new DateTime(2000 + p[7], p[8], p[9], p[10], p[11], p[12]) - DateTime.Now;
                    Configuration = p[13..];
                    return new byte[] { 1 };
                case 4: // app password, PIN
                    _autorization = (byte)(Take_owner(p) ? 1 : 2);
                    return new byte[] { 1 };
                case 5:
                case 6:
                    Activations[command - 5]++;
                    return new byte[] { 1 };
                case 7: // clear the records
                    Records.Clear();
                    _count = 0;
                    return new byte[] { 1 };
                case 8: // how many records follow
                    _count = BitConverter.ToUInt16(p, 0);
                    return new byte[] { 1 };
                case 9: // package number, up to ten records
                    for (int i = 1; i + 20 <= p.Length; i += 20)
                    {
                        Records.Add(p[i..(i + 20)]);
                    }
                    return new byte[] { 1 };
                case 10: // accept what came, if it is what was counted
                    return new byte[] { (byte)(Records.Count == _count ? 1 : 0) };
            }
            return null;
        }

        private bool Owned_by(byte[] p) => Password.All(b => b == 0) || Password.SequenceEqual(p.Take(5));

        /// <summary>
        /// In factory state, to its owner or with the right PIN, the sender becomes the owner and sets the PIN.
        /// </summary>
        private bool Take_owner(byte[] p)
        {
            ushort pin = BitConverter.ToUInt16(p, 5);
            if (!Owned_by(p) && pin != Pin)
            {
                return false;
            }
            Password = p[..5];
            Pin = pin;
            return true;
        }

        private static byte[] Date(DateTime d) => new byte[] { (byte)(d.Year - 2000), (byte)d.Month, (byte)d.Day, (byte)d.Hour, (byte)d.Minute, (byte)d.Second };
    }
}
