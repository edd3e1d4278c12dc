using System.Windows;

namespace Bentley.Collaboration.UI.Windows
{
    /// <summary>
    /// The element tree that SavedConversationViewerWindow.xaml describes, built by hand (the .xaml is not compiled here):
    /// its elements, their plain values, bindings and handlers; styles, templates and animations
    /// of the markup are not built.
    /// </summary>
    public partial class SavedConversationViewerWindow : global::System.Windows.Window
    {

        private void InitializeComponent()
        {
            this.Closing += Window_Closing;
            var element1 = new global::System.Windows.Controls.Grid();
            MarkupValues.AddChild(this, element1);
        }
    }
}

