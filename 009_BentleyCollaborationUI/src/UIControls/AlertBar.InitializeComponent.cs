using System.Windows;

namespace Bentley.Collaboration.UI.UIControls
{
    /// <summary>
    /// The element tree that AlertBar.xaml describes, built by hand (the .xaml is not compiled here):
    /// its elements, their plain values, bindings and handlers; styles, templates and animations
    /// of the markup are not built.
    /// </summary>
    public partial class AlertBar : global::System.Windows.Controls.UserControl
    {
        internal global::System.Windows.Controls.Grid root;

        private void InitializeComponent()
        {
            root = new global::System.Windows.Controls.Grid();
            MarkupValues.AddChild(this, root);
        }
    }
}

