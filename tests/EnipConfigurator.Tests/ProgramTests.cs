using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace EnipConfigurator.Tests
{
    public class ProgramTests
    {
        // Необработанное исключение окна показывается окном отчёта об ошибке (обработчик Application.ThreadException из Program.Main).
        [Fact]
        public void UnhandledExceptionIsShownInErrorReportWindow()
        {
            string report = null;
            EventHandler idle = null;
            idle = (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                    if (f is ExceptionInformation && f.Visible)
                    {
                        Application.Idle -= idle;
                        report = f.Controls.Find("tbReport", true)[0].Text;
                        ((Button)f.Controls.Find("btnClose", true)[0]).PerformClick();
                        return;
                    }
            };
            Application.Idle += idle;

            MethodInfo handler = typeof(MainForm).Assembly.GetType("EnipConfigurator.Program")
                .GetMethod("Application_ThreadException", BindingFlags.NonPublic | BindingFlags.Static);
            handler.Invoke(null, new object[] { null, new ThreadExceptionEventArgs(new InvalidOperationException("Порт закрыт")) });

            Assert.Contains("System.InvalidOperationException", report);
            Assert.Contains("Message=\"Порт закрыт\"", report);
        }
    }
}
