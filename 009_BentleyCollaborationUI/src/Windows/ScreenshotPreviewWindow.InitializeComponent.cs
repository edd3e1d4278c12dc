/*
 * Builds an 800 by 600 preview in which Screenshot_Image and CaptureMessage_TextBlock share row 0,
 * starting with the image visible and the text collapsed. Below them sit right-aligned Select
 * Region and Send buttons.
 */
using System.Windows;

namespace Bentley.Collaboration.UI.Windows
{
    /// <summary>
    /// The element tree that ScreenshotPreviewWindow.xaml describes, built by hand (the .xaml is not compiled here):
    /// its elements, their plain values, bindings and handlers; styles, templates and animations
    /// of the markup are not built.
    /// </summary>
    public partial class ScreenshotPreviewWindow : global::System.Windows.Window
    {
        internal global::System.Windows.Controls.Image Screenshot_Image;
        internal global::System.Windows.Controls.TextBlock CaptureMessage_TextBlock;

        private void InitializeComponent()
        {
            MarkupValues.Set(this, "Title", "Screenshot Preview");
            MarkupValues.Set(this, "WindowStartupLocation", "CenterScreen");
            MarkupValues.Set(this, "Width", "800");
            MarkupValues.Set(this, "Height", "600");
            var element1 = new global::System.Windows.Controls.Grid();
            MarkupValues.Set(element1, "Margin", "10");
            var element2 = new global::System.Windows.Controls.RowDefinition();
            MarkupValues.Set(element2, "Height", "*");
            element1.RowDefinitions.Add(element2);
            var element3 = new global::System.Windows.Controls.RowDefinition();
            MarkupValues.Set(element3, "Height", "Auto");
            element1.RowDefinitions.Add(element3);
            Screenshot_Image = new global::System.Windows.Controls.Image();
            global::System.Windows.Controls.Grid.SetRow(Screenshot_Image, 0);
            MarkupValues.Set(Screenshot_Image, "Stretch", "Uniform");
            MarkupValues.Set(Screenshot_Image, "Visibility", "Visible");
            MarkupValues.AddChild(element1, Screenshot_Image);
            CaptureMessage_TextBlock = new global::System.Windows.Controls.TextBlock();
            global::System.Windows.Controls.Grid.SetRow(CaptureMessage_TextBlock, 0);
            MarkupValues.Set(CaptureMessage_TextBlock, "HorizontalAlignment", "Center");
            MarkupValues.Set(CaptureMessage_TextBlock, "VerticalAlignment", "Center");
            MarkupValues.Set(CaptureMessage_TextBlock, "TextWrapping", "Wrap");
            MarkupValues.Set(CaptureMessage_TextBlock, "Visibility", "Collapsed");
            MarkupValues.AddChild(element1, CaptureMessage_TextBlock);
            var element4 = new global::System.Windows.Controls.StackPanel();
            global::System.Windows.Controls.Grid.SetRow(element4, 1);
            MarkupValues.Set(element4, "Orientation", "Horizontal");
            MarkupValues.Set(element4, "HorizontalAlignment", "Right");
            MarkupValues.Set(element4, "Margin", "0,10,0,0");
            var element5 = new global::System.Windows.Controls.Button();
            MarkupValues.Set(element5, "Content", "Select Region");
            MarkupValues.Set(element5, "MinWidth", "100");
            MarkupValues.Set(element5, "Margin", "0,0,10,0");
            element5.Click += SelectRegion_Click;
            MarkupValues.AddChild(element4, element5);
            var element6 = new global::System.Windows.Controls.Button();
            MarkupValues.Set(element6, "Content", "Send");
            MarkupValues.Set(element6, "MinWidth", "100");
            element6.Click += SendScreenshot_Click;
            MarkupValues.AddChild(element4, element6);
            MarkupValues.AddChild(element1, element4);
            MarkupValues.AddChild(this, element1);
        }
    }
}

