using System;
using System.Windows;

namespace Bentley.Collaboration.UI.UIControls
{
    public partial class InputTextDialog : Window
    {
        public InputTextDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Property for the text in the response Edit Box
        /// </summary>
        public String ResponseText
        {
            get
            {
                return ResponseTextBox.Text;
            }

            // Set before ShowDialog to pre-fill the box; read after it returns to get the entered
            // text.
            set
            {
                ResponseTextBox.Text = value;
            }
        }

        /// <summary>
        /// Handle the event of the OK button being clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // Closes the window and makes ShowDialog return true; any other close returns false.
            DialogResult = true;
        }
    }
}
