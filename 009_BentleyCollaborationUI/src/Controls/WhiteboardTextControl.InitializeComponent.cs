using System.Windows;

namespace Bentley.Collaboration.UI.Controls
{
    /// <summary>
    /// The element tree that WhiteboardTextControl.xaml describes, built by hand (the .xaml is not compiled here):
    /// its elements, their plain values, bindings and handlers; styles, templates and animations
    /// of the markup are not built.
    /// </summary>
    public partial class WhiteboardTextControl : global::System.Windows.Controls.ContentControl
    {

        private void InitializeComponent()
        {
            // <ContentControl.Style> is not built here.
        }
    }
}

