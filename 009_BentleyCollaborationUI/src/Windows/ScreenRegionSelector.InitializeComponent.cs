using System.Windows;

namespace Bentley.Collaboration.UI.Windows
{
    /// <summary>
    /// The element tree that ScreenRegionSelector.xaml describes, built by hand (the .xaml is not compiled here):
    /// its elements, their plain values, bindings and handlers; styles, templates and animations
    /// of the markup are not built.
    /// </summary>
    public partial class ScreenRegionSelector : global::System.Windows.Window
    {
        internal global::System.Windows.Controls.Image image;
        internal global::System.Windows.Controls.Canvas canvas;

        private void InitializeComponent()
        {
            this.KeyUp += Window_KeyUp;
            this.MouseRightButtonUp += Window_MouseRightButtonUp;
            this.MouseLeftButtonDown += Window_MouseLeftButtonDown;
            this.MouseMove += Window_MouseMove;
            this.MouseLeftButtonUp += Window_MouseLeftButtonUp;
            this.Closing += Window_Closing;
            this.Loaded += Window_Loaded;
            var element1 = new global::System.Windows.Controls.Grid();
            image = new global::System.Windows.Controls.Image();
            MarkupValues.AddChild(element1, image);
            canvas = new global::System.Windows.Controls.Canvas();
            MarkupValues.AddChild(element1, canvas);
            MarkupValues.AddChild(this, element1);
        }
    }
}

