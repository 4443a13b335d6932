// Стоит вместо прибора ЭНИП (временная точка входа помощника h2: только сервисный порт;
// её заменяет Program.cs заглушки счётчика, где режимы FT3/Modbus, ft12 и iec104).
using System;

static class Program
{
    static int Main(string[] args)
    {
        if (args.Length != 2)
        {
            Console.Error.WriteLine("EnipMeter.exe <state-file> ft12|iec104");
            return 1;
        }
        ServicePort.Run(args[1], Console.OpenStandardInput(), Console.OpenStandardOutput(), args[0]);
        return 0;
    }
}
