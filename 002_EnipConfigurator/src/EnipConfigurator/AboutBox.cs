using System.Reflection;
using System.Windows.Forms;

namespace EnipConfigurator
{
    /// <summary>
    /// Окно «О программе»: название, версия и авторские права из атрибутов сборки
    /// </summary>
    public partial class AboutBox : Form
    {
        public AboutBox()
        {
            // The labels are created by InitializeComponent, so it has to run before any of them
            // is assigned.
            InitializeComponent();

            Text = string.Format("О программе {0}", AssemblyTitle);
            lProductName.Text = AssemblyProduct;
            lVersion.Text = string.Format("Версия {0}", AssemblyVersion);
            lCopyright.Text = AssemblyCopyright;
            lDescription.Text = AssemblyDescription;
        }

        #region Атрибуты сборки
        /// <summary>
        /// Returns the first attribute of type T declared on the executing assembly itself (inherit
        /// is false), or null when there is none, so every caller checks for null.
        /// </summary>
        private static T GetAttribute<T>() where T : System.Attribute
        {
            object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(T), false);
            return attributes.Length > 0 ? (T)attributes[0] : null;
        }

        private static string AssemblyTitle
        {
            get
            {
                AssemblyTitleAttribute attribute = GetAttribute<AssemblyTitleAttribute>();
                // An AssemblyTitle of "" is treated like a missing one, so the window title then
                // shows the assembly's simple name.
                return attribute != null && attribute.Title.Length > 0 ? attribute.Title : Assembly.GetExecutingAssembly().GetName().Name;
            }
        }

        private static string AssemblyVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        private static string AssemblyDescription
        {
            get
            {
                AssemblyDescriptionAttribute attribute = GetAttribute<AssemblyDescriptionAttribute>();
                return attribute == null ? string.Empty : attribute.Description;
            }
        }

        private static string AssemblyProduct
        {
            get
            {
                AssemblyProductAttribute attribute = GetAttribute<AssemblyProductAttribute>();
                return attribute == null ? string.Empty : attribute.Product;
            }
        }

        private static string AssemblyCopyright
        {
            get
            {
                AssemblyCopyrightAttribute attribute = GetAttribute<AssemblyCopyrightAttribute>();
                return attribute == null ? string.Empty : attribute.Copyright;
            }
        }
        #endregion
    }
}
