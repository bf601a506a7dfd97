/*
 * Holds no values of its own: each property reads or writes one named control, an int from a
 * numeric control or a bool from a checkbox, so values assigned before the dialog is shown appear
 * in it and values read afterwards are whatever the user left.
 */
using System.Windows;

namespace Calleren.Tasks.Dialog
{
    /// <summary>
    /// Edits the window and task list settings. MainWindow sets the properties, shows the dialog
    /// and, when OK closed it with true, reads them back; Cancel (IsCancel) closes it with false.
    /// </summary>
    public partial class ApplicationSettingDialog : Window
    {
        public ApplicationSettingDialog()
        {
            // Creates the named controls that every property below forwards to, so none of them
            // can be used before this runs.
            InitializeComponent();
        }

        public int MainWindowWidth
        {
            get { return numericWidth.Value; }
            set { numericWidth.Value = value; }
        }

        public int MainWindowHeight
        {
            get { return numericHeight.Value; }
            set { numericHeight.Value = value; }
        }

        public int MainWindowLeft
        {
            get { return numericLeft.Value; }
            set { numericLeft.Value = value; }
        }

        public int MainWindowTop
        {
            get { return numericTop.Value; }
            set { numericTop.Value = value; }
        }

        public int MainWindowMinimizedLeft
        {
            get { return numericMinimizedLeft.Value; }
            set { numericMinimizedLeft.Value = value; }
        }

        public int MainWindowMinimizedTop
        {
            get { return numericMinimizedTop.Value; }
            set { numericMinimizedTop.Value = value; }
        }

        public int TaskFontSize
        {
            get { return numericFontSize.Value; }
            set { numericFontSize.Value = value; }
        }

        public int TaskShowDays
        {
            get { return numericShowDays.Value; }
            set { numericShowDays.Value = value; }
        }

        public bool ShowCompltedTask
        {
            // IsChecked is a nullable bool, so both an unchecked box and an indeterminate one read
            // as false.
            get { return checkShowCompleted.IsChecked == true; }
            set { checkShowCompleted.IsChecked = value; }
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // Assigning DialogResult closes a window opened with ShowDialog and makes that call
            // return true.
            DialogResult = true;
        }
    }
}
