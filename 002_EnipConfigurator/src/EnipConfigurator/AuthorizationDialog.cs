using System;
using System.Windows.Forms;

namespace EnipConfigurator
{
    /// <summary>
    /// Запрос имени пользователя и пароля для получения права записи в устройства
    /// </summary>
    public partial class AuthorizationDialog : Form
    {
        public AuthorizationDialog()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Security.Authorize(tbLogin.Text, tbPassword.Text);
            tbPassword.Clear();
        }
    }
}
