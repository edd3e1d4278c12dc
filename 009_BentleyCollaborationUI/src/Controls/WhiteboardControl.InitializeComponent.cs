/*
 * Builds the whiteboard by hand: a toolbar row of toggle buttons with attached popups, over a
 * star-height row shared by a Canvas and an InkCanvas. Handlers are wired as elements are created,
 * and named elements are kept in fields.
 */
using System.Windows;

namespace Bentley.Collaboration.UI.Controls
{
    /// <summary>
    /// The element tree that WhiteboardControl.xaml describes, built by hand (the .xaml is not compiled here):
    /// its elements, their plain values, bindings and handlers; styles, templates and animations
    /// of the markup are not built.
    /// </summary>
    public partial class WhiteboardControl : global::System.Windows.Controls.UserControl
    {
        internal global::System.Windows.Controls.Grid root;
        internal global::System.Windows.Controls.Primitives.ToggleButton penSize_Button;
        internal global::System.Windows.Controls.Primitives.Popup penSize_Popup;
        internal global::System.Windows.Controls.Primitives.ToggleButton highlightSize_Button;
        internal global::System.Windows.Controls.Primitives.Popup highlightSize_Popup;
        internal global::System.Windows.Controls.Primitives.ToggleButton textOptions_Button;
        internal global::System.Windows.Controls.Primitives.Popup textSize_Popup;
        internal global::System.Windows.Controls.ComboBox selectFont_ComboBox;
        internal global::System.Windows.Controls.ComboBox selectFontSize_ComboBox;
        internal global::System.Windows.Controls.Primitives.ToggleButton selectColor_Button;
        internal global::System.Windows.Controls.Primitives.Popup selectColor_Popup;
        /// <summary>
        /// Both canvases sit in row 1. InkCanvas is added later, so it draws on top of ScreenCanvas
        /// and gets hit-testing first.
        /// </summary>
        internal global::System.Windows.Controls.Canvas ScreenCanvas;
        internal global::System.Windows.Controls.InkCanvas InkCanvas;

        /// <summary>
        /// Each popup is placed at its toggle button and binds IsOpen to that button's IsChecked.
        /// StaysOpen is false, so a click outside the popup closes it.
        /// </summary>
        private void InitializeComponent()
        {
            root = new global::System.Windows.Controls.Grid();
            var element1 = new global::System.Windows.Controls.RowDefinition();
            MarkupValues.Set(element1, "Height", "Auto");
            root.RowDefinitions.Add(element1);
            var element2 = new global::System.Windows.Controls.RowDefinition();
            MarkupValues.Set(element2, "Height", "*");
            root.RowDefinitions.Add(element2);
            var element3 = new global::System.Windows.Controls.StackPanel();
            global::System.Windows.Controls.Grid.SetRow(element3, 0);
            MarkupValues.Set(element3, "Orientation", "Horizontal");
            penSize_Button = new global::System.Windows.Controls.Primitives.ToggleButton();
            MarkupValues.Set(penSize_Button, "Content", "Pen");
            MarkupValues.AddChild(element3, penSize_Button);
            penSize_Popup = new global::System.Windows.Controls.Primitives.Popup();
            MarkupValues.Bind(penSize_Popup, "PlacementTarget", new global::System.Windows.Data.Binding() { Source = penSize_Button });
            MarkupValues.Bind(penSize_Popup, "IsOpen", new global::System.Windows.Data.Binding("IsChecked") { Source = penSize_Button });
            MarkupValues.Set(penSize_Popup, "StaysOpen", "False");
            var element4 = new global::System.Windows.Controls.ListView();
            element4.SelectionChanged += PenSizes_SelectionChanged;
            MarkupValues.AddChild(penSize_Popup, element4);
            MarkupValues.AddChild(element3, penSize_Popup);
            highlightSize_Button = new global::System.Windows.Controls.Primitives.ToggleButton();
            MarkupValues.Set(highlightSize_Button, "Content", "Highlight");
            MarkupValues.AddChild(element3, highlightSize_Button);
            highlightSize_Popup = new global::System.Windows.Controls.Primitives.Popup();
            MarkupValues.Bind(highlightSize_Popup, "PlacementTarget", new global::System.Windows.Data.Binding() { Source = highlightSize_Button });
            MarkupValues.Bind(highlightSize_Popup, "IsOpen", new global::System.Windows.Data.Binding("IsChecked") { Source = highlightSize_Button });
            MarkupValues.Set(highlightSize_Popup, "StaysOpen", "False");
            var element5 = new global::System.Windows.Controls.ListView();
            element5.SelectionChanged += HighlightSizes_SelectionChanged;
            MarkupValues.AddChild(highlightSize_Popup, element5);
            MarkupValues.AddChild(element3, highlightSize_Popup);
            textOptions_Button = new global::System.Windows.Controls.Primitives.ToggleButton();
            MarkupValues.Set(textOptions_Button, "Content", "Text");
            MarkupValues.AddChild(element3, textOptions_Button);
            textSize_Popup = new global::System.Windows.Controls.Primitives.Popup();
            MarkupValues.Bind(textSize_Popup, "PlacementTarget", new global::System.Windows.Data.Binding() { Source = textOptions_Button });
            MarkupValues.Bind(textSize_Popup, "IsOpen", new global::System.Windows.Data.Binding("IsChecked") { Source = textOptions_Button });
            MarkupValues.Set(textSize_Popup, "StaysOpen", "False");
            var element6 = new global::System.Windows.Controls.StackPanel();
            selectFont_ComboBox = new global::System.Windows.Controls.ComboBox();
            selectFont_ComboBox.SelectionChanged += SelectFont_SelectionChanged;
            MarkupValues.AddChild(element6, selectFont_ComboBox);
            selectFontSize_ComboBox = new global::System.Windows.Controls.ComboBox();
            selectFontSize_ComboBox.SelectionChanged += SelectFontSize_SelectionChanged;
            MarkupValues.AddChild(element6, selectFontSize_ComboBox);
            MarkupValues.AddChild(textSize_Popup, element6);
            MarkupValues.AddChild(element3, textSize_Popup);
            var element7 = new global::System.Windows.Controls.Button();
            MarkupValues.Set(element7, "Content", "Color");
            element7.Click += SelectedColor_Click;
            MarkupValues.AddChild(element3, element7);
            selectColor_Button = new global::System.Windows.Controls.Primitives.ToggleButton();
            MarkupValues.AddChild(element3, selectColor_Button);
            selectColor_Popup = new global::System.Windows.Controls.Primitives.Popup();
            MarkupValues.Bind(selectColor_Popup, "PlacementTarget", new global::System.Windows.Data.Binding() { Source = selectColor_Button });
            MarkupValues.Bind(selectColor_Popup, "IsOpen", new global::System.Windows.Data.Binding("IsChecked") { Source = selectColor_Button });
            MarkupValues.Set(selectColor_Popup, "StaysOpen", "False");
            var element8 = new global::System.Windows.Controls.ListView();
            element8.SelectionChanged += SelectColor_SelectionChanged;
            MarkupValues.AddChild(selectColor_Popup, element8);
            MarkupValues.AddChild(element3, selectColor_Popup);
            MarkupValues.AddChild(root, element3);
            ScreenCanvas = new global::System.Windows.Controls.Canvas();
            global::System.Windows.Controls.Grid.SetRow(ScreenCanvas, 1);
            MarkupValues.AddChild(root, ScreenCanvas);
            InkCanvas = new global::System.Windows.Controls.InkCanvas();
            global::System.Windows.Controls.Grid.SetRow(InkCanvas, 1);
            MarkupValues.AddChild(root, InkCanvas);
            MarkupValues.AddChild(this, root);
        }
    }
}

