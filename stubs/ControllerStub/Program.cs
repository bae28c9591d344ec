// Stands in for the gate controller: runs ControllerDevice on the device-side serial port given.
using System;

namespace ControllerStub
{
    public static class Program
    {
        /// <summary>
        /// args[0]: the device-side port, e.g. the second pty of a socat pair; runs until killed.
        /// </summary>
        public static void Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: ControllerStub <device-side serial port>");
                Environment.Exit(2);
            }
            new ControllerDevice(args[0]).Run();
        }
    }
}
