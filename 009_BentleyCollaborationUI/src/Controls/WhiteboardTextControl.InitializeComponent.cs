using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Bentley.Collaboration.UI.Controls
{
    /// <summary>
    /// The style that WhiteboardTextControl.xaml describes, built by hand (the .xaml is not compiled
    /// here): the note shows its text in a TextBlock, and while IsInEditMode in a TextBox bound two
    /// ways to it with the control's key, text, load and focus handlers. The annotation styles it
    /// names by DynamicResource are taken from the resources around it when they are there.
    /// </summary>
    public partial class WhiteboardTextControl : ContentControl
    {
        private void InitializeComponent()
        {
            var display = new FrameworkElementFactory(typeof(TextBlock));
            display.SetBinding(TextBlock.TextProperty, new Binding("Content")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(WhiteboardTextControl), 1)
            });
            display.SetResourceReference(FrameworkElement.StyleProperty, "STYLE_Annotation");

            var editor = new FrameworkElementFactory(typeof(TextBox));
            editor.SetBinding(TextBox.TextProperty, new Binding("Content")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(WhiteboardTextControl), 1),
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            editor.SetResourceReference(FrameworkElement.StyleProperty, "STYLE_AnnotationEditor");
            editor.SetValue(TextBoxBase.AcceptsReturnProperty, false);
            editor.AddHandler(UIElement.KeyDownEvent, new KeyEventHandler(OnTextBoxKeyDown));
            editor.AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(OnTextBoxTextChanged));
            editor.AddHandler(FrameworkElement.LoadedEvent, new RoutedEventHandler(OnTextBoxLoaded));
            editor.AddHandler(UIElement.LostFocusEvent, new RoutedEventHandler(OnTextBoxLostFocus));

            var style = new Style(typeof(WhiteboardTextControl));
            style.Setters.Add(new Setter(ContentTemplateProperty, new DataTemplate { VisualTree = display }));
            var editing = new Trigger { Property = IsInEditModeProperty, Value = true };
            editing.Setters.Add(new Setter(ContentTemplateProperty, new DataTemplate { VisualTree = editor }));
            style.Triggers.Add(editing);
            Style = style;
        }
    }
}
