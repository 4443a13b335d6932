/*
 * Starts the WinForms application with MainForm as the main window. Unhandled exceptions on the UI
 * thread are shown in an ExceptionInformation dialog instead of ending the application.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace EnipConfigurator
{
    static class Program
    {
        /// <summary>
        /// Главная точка входа для приложения.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The handler is attached before Application.Run, so it covers the whole message loop.
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            Application.Run(new MainForm());
        }

        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            using (ExceptionInformation dialog = new ExceptionInformation(e.Exception))
            {
                dialog.ShowDialog();
            }
        }
    }
}
