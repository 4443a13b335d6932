/*
 * Checks that the application's thread-exception handler reports an unhandled exception in the
 * ExceptionInformation window: the test arms a callback for that window, invokes the non-public
 * static Application_ThreadException of Program through reflection, and inspects the report text
 * the callback captured.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static EnipConfigurator.Tests.Ui;

namespace EnipConfigurator.Tests
{
    public class ProgramTests
    {
        // Необработанное исключение окна показывается окном отчёта об ошибке (обработчик Application.ThreadException из Program.Main).
        [Fact]
        public void UnhandledExceptionIsShownInErrorReportWindow()
        {
            string report = null;
            // Armed before the handler runs; the callback copies the report text and closes the
            // window with its close button.
            WhenShown<ExceptionInformation>(f =>
            {
                report = f.Controls.Find("tbReport", true)[0].Text;
                ((Button)f.Controls.Find("btnClose", true)[0]).PerformClick();
            });

            MethodInfo handler = typeof(MainForm).Assembly.GetType("EnipConfigurator.Program")
                .GetMethod("Application_ThreadException", BindingFlags.NonPublic | BindingFlags.Static);
            handler.Invoke(null, new object[] { null, new ThreadExceptionEventArgs(new InvalidOperationException("Порт закрыт")) });

            Assert.Contains("System.InvalidOperationException", report);
            Assert.Contains("Message=\"Порт закрыт\"", report);
        }
    }
}
