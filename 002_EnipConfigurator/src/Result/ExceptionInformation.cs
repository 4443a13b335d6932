/*
 * Shows an exception's details in a fixed-size window and lets the user mail them as a report. The
 * constructor writes the exception into tbReport and calls UpdateToState, which shows the panels
 * for a state and resizes the window to fit them. Clicking send builds the mail from tbReport's
 * text and starts an asynchronous send. The completion handler, moved to the UI thread when
 * needed, then switches to the sent or failed state, and only the failed state shows the report
 * text.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using System.Net.Mail;
using System.Net;
using System.ComponentModel.Design;
using SolvoZa;
using Ied;
using System.Drawing.Design;


namespace EnipConfigurator
{
    public partial class ExceptionInformation
    {

	/// <summary>
	/// Ошибка приложения
	/// </summary>
	public ExceptionInformation(Exception e)
        {
            InitializeComponent();

            FormBorderStyle = FormBorderStyle.FixedSingle;
            ClientSize = new Size(292, 422);
            // Fixed part of the window height: the header panel plus the frame and title bar
            // (Height minus ClientSize.Height). UpdateToState adds the heights of the visible
            // panels to it.
            constantHeight = pGeneral.Height + Height - ClientSize.Height;
            
            UpdateToState(ReportState.None);

            // Exception type on the first line, then Message, Source and StackTrace, each on its
            // own line as key="value".
            tbReport.Text = string.Format("{0}{4}Message=\"{1}\"{4}Source=\"{2}\"{4}StackTrace=\"{3}\"", e.GetType(), e.Message, e.Source, e.StackTrace, Environment.NewLine);
        }

        private int constantHeight;

        private enum ReportState
        {
            None,
            Sending,
            SendCompleted,
            SendFailed
        }

        /// <summary>
        /// The panels dock to the top, so hidden ones take no space and the window height is the
        /// fixed part plus the visible panels. With the designer heights, None gives constantHeight
        /// + 36 and SendFailed gives constantHeight + 255 + 36, showing the report text under the
        /// result line.
        /// </summary>
        private void UpdateToState(ReportState reportState)
        {
            this.SuspendLayout();

            int height = this.constantHeight;
            switch (reportState)
            {
                case ReportState.None:
                    pControls.Visible = true;
                    pSending.Visible = false;
                    pReport.Visible = false;
                    pResult.Visible = false;
                    height += pControls.Height;
                    break;

                case ReportState.Sending:
                    pControls.Visible = false;
                    pSending.Visible = true;
                    pReport.Visible = false;
                    pResult.Visible = false;
                    height += pSending.Height;
                    break;
                case ReportState.SendCompleted:
                    pControls.Visible = false;
                    pSending.Visible = false;
                    pReport.Visible = false;
                    pResult.Visible = true;

                    lResult.Text = "Отчет отправлен";

                    height += pResult.Height;
                    break;
                case ReportState.SendFailed:
                    pControls.Visible = false;
                    pSending.Visible = false;
                    pReport.Visible = true;
                    pResult.Visible = true;

                    lResult.Text = "Отчет не отправлен";

                    height += pReport.Height + pResult.Height;
                    break;
            }

            Height = height;

            this.ResumeLayout(true);
        }

        private void btnSendReport_Click(object sender, EventArgs e)
        {
            MailMessage msg = new MailMessage();
            SmtpClient smtpClient = new SmtpClient();
            NetworkCredential credentials = new NetworkCredential("<SMTP_USER>", "<SMTP_PASSWORD>");
            msg.From = new MailAddress("error-reports@mail.example");
            msg.To.Add("support@mail.example, developer@mail.example");
            msg.Subject = string.Format("Exception in Enip Configurator {0}", Assembly.GetExecutingAssembly().GetName().Version);
            msg.Body = tbReport.Text;
            smtpClient.Host = "smtp.gmail.com";
            smtpClient.Port = 587;
            smtpClient.EnableSsl = true;
            smtpClient.Credentials = credentials;
            smtpClient.SendCompleted += new SendCompletedEventHandler(smtpClient_SendCompleted);
            try
            {
                // SendAsync returns at once and the outcome arrives through SendCompleted. An
                // SmtpException thrown while starting goes straight to the failed state without
                // showing the sending panel.
                smtpClient.SendAsync(msg, null);
                UpdateToState(ReportState.Sending);
            }
            catch (SmtpException)
            {
                UpdateToState(ReportState.SendFailed);
            }
        }

        void smtpClient_SendCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // SendCompleted can be raised off the UI thread, so the handler queues itself again
            // with BeginInvoke and the panel changes run on the form's thread.
            if (InvokeRequired)
            {
                BeginInvoke(new SendCompletedEventHandler(smtpClient_SendCompleted), new object[]{sender, e});
            }
            else
            {
                // Any non-null Error shows the failed state, where the report text becomes
                // visible.
                if (e.Error == null)
                {
                    UpdateToState(ReportState.SendCompleted);
                }
                else
                {
                    UpdateToState(ReportState.SendFailed);
                }
            }
        }

    }
}
