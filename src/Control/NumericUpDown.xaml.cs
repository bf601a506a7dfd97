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

        private int value_;

        /// <summary>
        /// The number shown in valueText. It has no minimum or maximum.
        /// </summary>
        public int Value
        {
            get { return value_; }
            set
            {
                value_ = value;
                valueText.Text = value.ToString();
            }
        }

        private void buttonUp_Click(object sender, RoutedEventArgs e)
        {
            Value = Value + 1;
        }

        private void buttonDown_Click(object sender, RoutedEventArgs e)
        {
            Value = Value - 1;
        }
    }
}
