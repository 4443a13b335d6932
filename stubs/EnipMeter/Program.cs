// Stand-in for the ENIP meter (the device itself): started by socat on a pty or a TCP port, it reads the
// requests on standard input and writes the replies on standard output.
//   EnipMeter.exe <state-file>               the meter's RS-485 port: FT3 and Modbus RTU (Meter.cs)
//   EnipMeter.exe <state-file> ft12|iec104   the meter's service port (ServicePort.cs)
namespace EnipMeter
{
    using System;

    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 1 || args.Length > 2)
            {
                Console.Error.WriteLine("usage: EnipMeter.exe <state-file> [ft12|iec104]");
                return 2;
            }

            var input = Console.OpenStandardInput();
            var output = Console.OpenStandardOutput();
            if (args.Length == 2)
            {
                ServicePort.Run(args[1], input, output, args[0]);
            }
            else
            {
                new Meter(new MeterState(args[0])).Run(input, output);
            }

            return 0;
        }
    }
}
