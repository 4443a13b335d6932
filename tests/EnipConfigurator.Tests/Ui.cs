using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace EnipConfigurator.Tests
{
    // Общие приёмы тестов окон: закрытые поля и обработчики форм, ожидание с прокачкой сообщений, модальное окно.
    static class Ui
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        // Закрытое поле (элемент управления) формы или объекта.
        public static T Get<T>(object obj, string name)
        {
            // GetType() with these flags finds private fields declared on the object's own class,
            // not those of its base classes.
            return (T)obj.GetType().GetField(name, Private).GetValue(obj);
        }

        // Закрытый метод; перегрузку выбирают число аргументов и тип первого (null подходит к любому).
        public static object Call(object obj, string name, params object[] args)
        {
            foreach (MethodInfo method in obj.GetType().GetMethods(Private))
            {
                ParameterInfo[] parameters = method.GetParameters();
                // The first match in reflection order wins. Arguments after the first are not
                // compared.
                if (method.Name == name && parameters.Length == args.Length &&
                    (args.Length == 0 || args[0] == null || parameters[0].ParameterType.IsInstanceOfType(args[0])))
                {
                    return method.Invoke(obj, args);
                }
            }

            throw new MissingMethodException(name);
        }

        // Ждёт условия, прокачивая сообщения окон; false, если за seconds секунд оно не выполнилось.
        public static bool WaitFor(Func<bool> condition, int seconds = 15)
        {
            for (DateTime end = DateTime.Now.AddSeconds(seconds); !condition() && DateTime.Now < end; Thread.Sleep(20))
                Application.DoEvents();
            // Checked once more, so a condition met on the last pass still returns true.
            return condition();
        }

        // Когда откроется модальное окно T, выполняет act над ним (и act обычно его закрывает).
        public static void WhenShown<T>(Action<T> act) where T : Form
        {
            // Declared before assignment so the handler can unsubscribe itself.
            EventHandler idle = null;
            idle = (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                    if (f is T && f.Visible)
                    {
                        // Unsubscribed before act, since the modal loop raises Idle again and act
                        // must run only once.
                        Application.Idle -= idle;
                        act((T)f);
                        return;
                    }
            };
            Application.Idle += idle;
        }
    }
}
