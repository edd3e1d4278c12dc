using System.Windows;

namespace Bentley.Collaboration.UI.Windows
{
    /// <summary>
    /// The element tree that ColorPickerWindow.xaml describes, built by hand (the .xaml is not compiled here):
    /// its elements, their plain values, bindings and handlers; styles, templates and animations
    /// of the markup are not built.
    /// </summary>
    public partial class ColorPickerWindow : global::System.Windows.Window
    {
        internal global::Bentley.Collaboration.UI.UIControls.ColorPicker ColorPicker;

        private void InitializeComponent()
        {
            ColorPicker = new global::Bentley.Collaboration.UI.UIControls.ColorPicker();
            ColorPicker.OnActionButtonClickedEvent += ColorPicker_OnActionButtonClickedEvent;
            MarkupValues.AddChild(this, ColorPicker);
        }
    }
}

