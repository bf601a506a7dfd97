using System;
using System.Diagnostics;
using System.Windows;

namespace Calleren.Tasks.Dialog
{
    /// <summary>
    /// Asks the user for the code that Google's consent page at authUri shows. OK closes with
    /// true, Cancel (IsCancel) with false.
    /// </summary>
    public partial class GoogleApiAuthDialog : Window
    {
        private readonly Uri authUri_;

        public GoogleApiAuthDialog(Uri authUri)
        {
            authUri_ = authUri;
            InitializeComponent();
        }

        public string AuthCode
        {
            get { return textAuthCode.Text.Trim(); }
        }

        private void buttonOpen_Click(object sender, RoutedEventArgs e)
        {
            // Process.Start with a URL opens it in the user's default browser.
            Process.Start(authUri_.AbsoluteUri);
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
