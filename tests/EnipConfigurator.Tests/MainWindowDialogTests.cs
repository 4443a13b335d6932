using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace EnipConfigurator.Tests
{
    public class MainWindowDialogTests
    {
        static T Get<T>(object obj, string name)
        {
            return (T)obj.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).GetValue(obj);
        }

        // Когда откроется модальное окно T, выполняет act над ним (act обычно его закрывает).
        static void WhenShown<T>(Action<T> act) where T : Form
        {
            EventHandler idle = null;
            idle = (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                    if (f is T && f.Visible)
                    {
                        Application.Idle -= idle;
                        act((T)f);
                        return;
                    }
            };
            Application.Idle += idle;
        }

        // «О программе» показывает название, версию и права из атрибутов сборки.
        [Fact]
        public void AboutBoxShowsAssemblyAttributes()
        {
            using (var about = new AboutBox())
            {
                Assembly asm = typeof(AboutBox).Assembly;
                Assert.Equal("ЭНИП Конфигуратор", Get<Label>(about, "lProductName").Text);
                Assert.Equal("Версия " + asm.GetName().Version, Get<Label>(about, "lVersion").Text);
                Assert.Contains("Copyright", Get<Label>(about, "lCopyright").Text);
                Assert.Equal("О программе ЭНИП Конфигуратор", about.Text);
            }
        }

        // Имя и пароль уходят в Security.Authorize; неверный пароль права не даёт, пароль не остаётся в окне.
        [Fact]
        public void AuthorizationWithWrongPasswordGrantsNothing()
        {
            using (var dialog = new AuthorizationDialog())
            {
                WhenShown<AuthorizationDialog>(f =>
                {
                    Get<TextBox>(f, "tbLogin").Text = "оператор";
                    Get<TextBox>(f, "tbPassword").Text = "не тот пароль";
                    Get<Button>(f, "btnOK").PerformClick();
                });
                Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                Assert.Equal("", Get<TextBox>(dialog, "tbPassword").Text);
            }
            FieldInfo field = typeof(Security).GetField("canWriteLocal", BindingFlags.NonPublic | BindingFlags.Static);
            Assert.False((bool)field.GetValue(null));
            Assert.Null(typeof(Security).GetField("user", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
        }
    }
}
