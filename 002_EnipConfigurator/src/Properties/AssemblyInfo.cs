using System.Reflection;
using System.Runtime.InteropServices;

// Общие сведения о сборке (окно «О программе», Application.ProductVersion)
[assembly: AssemblyTitle("ЭНИП Конфигуратор")]
[assembly: AssemblyDescription("Настройка и опрос измерительных преобразователей ЭНИП")]
[assembly: AssemblyProduct("ЭНИП Конфигуратор")]
[assembly: AssemblyCopyright("Copyright © 2008-2026")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.1.0.41")]
[assembly: AssemblyFileVersion("1.1.0.41")]
