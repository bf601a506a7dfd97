using System.Reflection;
using System.Windows;

namespace Calleren.Tasks.Dialog
{
    /// <summary>
    /// Shows the program's name and version; OK (IsCancel) closes it.
    /// </summary>
    public partial class ApplicationAboutDialog : Window
    {
        public ApplicationAboutDialog()
        {
            InitializeComponent();
            textName.Text = Properties.Resources.ApplicationName;
            textVersion.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version;
        }
    }
}
