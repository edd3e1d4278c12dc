using System.Windows;

namespace Bentley.Collaboration.UI.UIControls
{
    /// <summary>
    /// The element tree that InputTextDialog.xaml describes, built by hand (the .xaml is not compiled here):
    /// its elements, their plain values, bindings and handlers; styles, templates and animations
    /// of the markup are not built.
    /// </summary>
    public partial class InputTextDialog : global::System.Windows.Window
    {
        internal global::System.Windows.Controls.TextBox ResponseTextBox;

        private void InitializeComponent()
        {
            MarkupValues.Set(this, "SizeToContent", "WidthAndHeight");
            MarkupValues.Set(this, "WindowStartupLocation", "CenterOwner");
            MarkupValues.Set(this, "ResizeMode", "NoResize");
            var element1 = new global::System.Windows.Controls.Grid();
            MarkupValues.Set(element1, "Margin", "8");
            var element2 = new global::System.Windows.Controls.RowDefinition();
            MarkupValues.Set(element2, "Height", "Auto");
            element1.RowDefinitions.Add(element2);
            var element3 = new global::System.Windows.Controls.RowDefinition();
            MarkupValues.Set(element3, "Height", "Auto");
            element1.RowDefinitions.Add(element3);
            ResponseTextBox = new global::System.Windows.Controls.TextBox();
            global::System.Windows.Controls.Grid.SetRow(ResponseTextBox, 0);
            MarkupValues.Set(ResponseTextBox, "MinWidth", "250");
            MarkupValues.Set(ResponseTextBox, "Margin", "0,0,0,8");
            MarkupValues.AddChild(element1, ResponseTextBox);
            var element4 = new global::System.Windows.Controls.Button();
            global::System.Windows.Controls.Grid.SetRow(element4, 1);
            MarkupValues.Set(element4, "Content", "OK");
            MarkupValues.Set(element4, "IsDefault", "True");
            MarkupValues.Set(element4, "MinWidth", "70");
            MarkupValues.Set(element4, "HorizontalAlignment", "Right");
            element4.Click += OK_Click;
            MarkupValues.AddChild(element1, element4);
            MarkupValues.AddChild(this, element1);
        }
    }
}

