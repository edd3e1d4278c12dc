using Bentley.Collaboration.UI.UIControls;
using System;
using System.Windows;
using System.Windows.Media;

namespace Bentley.Collaboration.UI.Windows
{
    /// <summary>
    /// Interaction logic for ColorPickerWindow.xaml
    /// </summary>
    public partial class ColorPickerWindow : Window
    {
        /// <summary>
        /// Selected color.
        /// </summary>
        public Color SelectedColor
        {
            get { return ColorPicker.SelectedColor; }
            // The setter only seeds the picker's starting color; reading back returns the picker's
            // current selection, so a get right after a set need not return the assigned value.
            set { ColorPicker.InitialColor = value; }
        }
        /// <summary>
        /// Event to be raised when color is selected by clicking "OK" button.
        /// </summary>
        public event EventHandler<Color> OnColorSelectedEvent;
        /// <summary>
        /// Constructor.
        /// </summary>
        public ColorPickerWindow()
        {
            InitializeComponent();
        }

        private void ColorPicker_OnActionButtonClickedEvent(object sender, bool e)
        {
            try
            {
                // A false argument means the user cancelled, so listeners hear nothing and the
                // window just closes.
                if (e && OnColorSelectedEvent != null)
                {
                    OnColorSelectedEvent(this, ColorPicker.SelectedColor);
                }
                // Runs after the listeners, so they can still read SelectedColor from the open
                // window.
                this.Close();
            }
            catch(Exception ex)
            {
                // Errors here, including ones thrown by listeners, are logged and swallowed; the
                // window may then stay open.
                Logging.OperationError("execute event ColorPicker_OnActionButtonClickedEvent () in ColorPickerWindow", ex);
            }
        }
    }
}
