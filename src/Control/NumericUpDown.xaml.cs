using System.Windows;
using System.Windows.Controls;

namespace Calleren.Tasks.Control
{
    /// <summary>
    /// Interaction logic for NumericUpDown.xaml
    /// </summary>
    public partial class NumericUpDown : UserControl
    {
        public NumericUpDown()
        {
            // InitializeComponent loads the XAML; valueText, buttonUp and buttonDown stay null
            // until it has run.
            InitializeComponent();
        }

        private void buttonUp_Click(object sender, RoutedEventArgs e)
        {

        }

        private void buttonDown_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
