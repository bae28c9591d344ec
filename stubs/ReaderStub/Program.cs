// Stands in for the USB card programmer ("konfigurator"): start it on the device side of a
// serial line (e.g. a socat pseudo-terminal pair) and point the app's UHF_TAG_SERIAL_PORTS at the other side.
using System;

namespace ReaderStub
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: ReaderStub <device-side serial port>");
                Environment.Exit(2);
            }
            Reader_device device = new Reader_device(args[0]);
            Console.WriteLine("Card programmer stand-in on " + args[0] + ", card TID " + Convert.ToHexString(device.Tid));
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; device.Stop(); };
            device.Run();
        }
    }
}
