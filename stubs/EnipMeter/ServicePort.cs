// PLACEHOLDER until helper h2's ServicePort.cs (the meter's service port stand-in) replaces this file.
namespace EnipMeter
{
    using System;
    using System.IO;

    internal static class ServicePort
    {
        public static void Run(string mode, Stream input, Stream output, string stateFile)
        {
            throw new NotSupportedException("service port: placeholder, see h2's ServicePort.cs");
        }
    }
}
