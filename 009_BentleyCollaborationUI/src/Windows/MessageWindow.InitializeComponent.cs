/*
 * Builds a borderless, fixed-size dialog sized to its content, whose texts bind to DataContext
 * properties; Enter triggers OK, Esc triggers Cancel.
 */
using System.Windows;

namespace Bentley.Collaboration.UI.Windows
{
    /// <summary>
    /// The element tree that MessageWindow.xaml describes, built by hand (the .xaml is not compiled here):
    /// its elements, their plain values, bindings and handlers; styles, templates and animations
    /// of the markup are not built.
    /// </summary>
    public partial class MessageWindow : global::System.Windows.Window
    {

        private void InitializeComponent()
        {
            MarkupValues.Bind(this, "Title", new global::System.Windows.Data.Binding("Caption"));
            MarkupValues.Set(this, "WindowStyle", "None");
            MarkupValues.Set(this, "ResizeMode", "NoResize");
            MarkupValues.Set(this, "SizeToContent", "WidthAndHeight");
            MarkupValues.Set(this, "WindowStartupLocation", "CenterOwner");
            this.MouseDown += Window_MouseDown;
            // <Window.Resources> holds only the BooleanToVisibilityConverter, which is set on its binding below.
            var element1 = new global::System.Windows.Controls.Grid();
            MarkupValues.Set(element1, "Margin", "10");
            var element2 = new global::System.Windows.Controls.RowDefinition();
            MarkupValues.Set(element2, "Height", "Auto");
            element1.RowDefinitions.Add(element2);
            var element3 = new global::System.Windows.Controls.RowDefinition();
            MarkupValues.Set(element3, "Height", "*");
            element1.RowDefinitions.Add(element3);
            var element4 = new global::System.Windows.Controls.RowDefinition();
            MarkupValues.Set(element4, "Height", "Auto");
            element1.RowDefinitions.Add(element4);
            var element5 = new global::System.Windows.Controls.ColumnDefinition();
            MarkupValues.Set(element5, "Width", "Auto");
            element1.ColumnDefinitions.Add(element5);
            var element6 = new global::System.Windows.Controls.ColumnDefinition();
            MarkupValues.Set(element6, "Width", "*");
            element1.ColumnDefinitions.Add(element6);
            var element7 = new global::System.Windows.Controls.ColumnDefinition();
            MarkupValues.Set(element7, "Width", "Auto");
            element1.ColumnDefinitions.Add(element7);
            var element8 = new global::System.Windows.Controls.TextBlock();
            global::System.Windows.Controls.Grid.SetRow(element8, 0);
            global::System.Windows.Controls.Grid.SetColumn(element8, 0);
            global::System.Windows.Controls.Grid.SetColumnSpan(element8, 2);
            MarkupValues.Bind(element8, "Text", new global::System.Windows.Data.Binding("Caption"));
            MarkupValues.Set(element8, "FontWeight", "Bold");
            MarkupValues.Set(element8, "VerticalAlignment", "Center");
            MarkupValues.AddChild(element1, element8);
            var element9 = new global::System.Windows.Controls.Button();
            global::System.Windows.Controls.Grid.SetRow(element9, 0);
            global::System.Windows.Controls.Grid.SetColumn(element9, 2);
            MarkupValues.Set(element9, "Content", "");
            MarkupValues.Set(element9, "FontFamily", "FontAwesome");
            element9.Click += Close_Click;
            MarkupValues.AddChild(element1, element9);
            var element10 = new global::System.Windows.Controls.TextBlock();
            global::System.Windows.Controls.Grid.SetRow(element10, 1);
            global::System.Windows.Controls.Grid.SetColumn(element10, 0);
            MarkupValues.Bind(element10, "Text", new global::System.Windows.Data.Binding("IconString"));
            MarkupValues.Bind(element10, "Foreground", new global::System.Windows.Data.Binding("IconColor"));
            MarkupValues.Set(element10, "FontFamily", "FontAwesome");
            MarkupValues.Set(element10, "FontSize", "24");
            MarkupValues.Set(element10, "Margin", "0,10,10,10");
            MarkupValues.Set(element10, "VerticalAlignment", "Center");
            MarkupValues.AddChild(element1, element10);
            var element11 = new global::System.Windows.Controls.TextBlock();
            global::System.Windows.Controls.Grid.SetRow(element11, 1);
            global::System.Windows.Controls.Grid.SetColumn(element11, 1);
            global::System.Windows.Controls.Grid.SetColumnSpan(element11, 2);
            MarkupValues.Bind(element11, "Text", new global::System.Windows.Data.Binding("Message"));
            MarkupValues.Set(element11, "TextWrapping", "Wrap");
            MarkupValues.Set(element11, "MaxWidth", "400");
            MarkupValues.Set(element11, "Margin", "0,10");
            MarkupValues.Set(element11, "VerticalAlignment", "Center");
            MarkupValues.AddChild(element1, element11);
            var element12 = new global::System.Windows.Controls.StackPanel();
            global::System.Windows.Controls.Grid.SetRow(element12, 2);
            global::System.Windows.Controls.Grid.SetColumn(element12, 0);
            global::System.Windows.Controls.Grid.SetColumnSpan(element12, 3);
            MarkupValues.Set(element12, "Orientation", "Horizontal");
            MarkupValues.Set(element12, "HorizontalAlignment", "Right");
            var element13 = new global::System.Windows.Controls.Button();
            MarkupValues.Bind(element13, "Content", new global::System.Windows.Data.Binding("OkButtonText"));
            MarkupValues.Set(element13, "MinWidth", "75");
            MarkupValues.Set(element13, "Margin", "5,0");
            MarkupValues.Set(element13, "IsDefault", "True");
            element13.Click += OK_Click;
            MarkupValues.AddChild(element12, element13);
            var element14 = new global::System.Windows.Controls.Button();
            MarkupValues.Bind(element14, "Content", new global::System.Windows.Data.Binding("CancelButtonText"));
            MarkupValues.Set(element14, "MinWidth", "75");
            MarkupValues.Set(element14, "Margin", "5,0");
            MarkupValues.Set(element14, "IsCancel", "True");
            MarkupValues.Bind(element14, "Visibility", new global::System.Windows.Data.Binding("ShowCancelButton") { Converter = new global::System.Windows.Controls.BooleanToVisibilityConverter() });
            element14.Click += Cancel_Click;
            MarkupValues.AddChild(element12, element14);
            MarkupValues.AddChild(element1, element12);
            MarkupValues.AddChild(this, element1);
        }
    }
}

