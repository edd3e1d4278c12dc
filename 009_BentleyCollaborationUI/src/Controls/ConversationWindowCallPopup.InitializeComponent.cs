/*
 * Builds the incoming-call popup by hand: a caption sits above right-aligned Decline, Accept and
 * Close buttons, and two fade storyboards are stored in Resources.
 */
using System.Windows;

namespace Bentley.Collaboration.UI.Controls
{
    /// <summary>
    /// The element tree that ConversationWindowCallPopup.xaml describes, built by hand (the .xaml is not compiled here):
    /// its elements, their plain values, bindings and handlers; styles, templates and animations
    /// of the markup are not built, but for the fade storyboards written out below.
    /// </summary>
    public partial class ConversationWindowCallPopup : global::System.Windows.Controls.UserControl
    {

        /// <summary>
        /// Each fade sets only To, so it animates Opacity from its current value over 0.3 seconds.
        /// </summary>
        private void InitializeComponent()
        {
            // The two storyboards of the markup's resources fade the popup in and out.
            foreach (var fade in new[] { new { Key = "Storyboard_PopupOpen", To = 1.0 }, new { Key = "Storyboard_PopupClose", To = 0.0 } })
            {
                var animation = new global::System.Windows.Media.Animation.DoubleAnimation { To = fade.To, Duration = new Duration(global::System.TimeSpan.FromSeconds(0.3)) };
                global::System.Windows.Media.Animation.Storyboard.SetTarget(animation, this);
                global::System.Windows.Media.Animation.Storyboard.SetTargetProperty(animation, new PropertyPath(OpacityProperty));
                var storyboard = new global::System.Windows.Media.Animation.Storyboard();
                storyboard.Children.Add(animation);
                Resources[fade.Key] = storyboard;
            }
            var element1 = new global::System.Windows.Controls.Border();
            MarkupValues.Set(element1, "BorderThickness", "1");
            MarkupValues.Set(element1, "BorderBrush", "Gray");
            MarkupValues.Set(element1, "Background", "White");
            MarkupValues.Set(element1, "Padding", "8");
            var element2 = new global::System.Windows.Controls.Grid();
            var element3 = new global::System.Windows.Controls.RowDefinition();
            MarkupValues.Set(element3, "Height", "Auto");
            element2.RowDefinitions.Add(element3);
            var element4 = new global::System.Windows.Controls.RowDefinition();
            MarkupValues.Set(element4, "Height", "Auto");
            element2.RowDefinitions.Add(element4);
            var element5 = new global::System.Windows.Controls.TextBlock();
            global::System.Windows.Controls.Grid.SetRow(element5, 0);
            MarkupValues.Set(element5, "Text", "Incoming call");
            MarkupValues.Set(element5, "Margin", "0,0,0,8");
            MarkupValues.AddChild(element2, element5);
            var element6 = new global::System.Windows.Controls.StackPanel();
            global::System.Windows.Controls.Grid.SetRow(element6, 1);
            MarkupValues.Set(element6, "Orientation", "Horizontal");
            MarkupValues.Set(element6, "HorizontalAlignment", "Right");
            var element7 = new global::System.Windows.Controls.Button();
            MarkupValues.Set(element7, "Content", "Decline");
            MarkupValues.Set(element7, "Margin", "0,0,4,0");
            MarkupValues.Set(element7, "MinWidth", "70");
            element7.Click += Decline_Click;
            MarkupValues.AddChild(element6, element7);
            var element8 = new global::System.Windows.Controls.Button();
            MarkupValues.Set(element8, "Content", "Accept");
            MarkupValues.Set(element8, "Margin", "0,0,4,0");
            MarkupValues.Set(element8, "MinWidth", "70");
            element8.Click += Accept_Click;
            MarkupValues.AddChild(element6, element8);
            var element9 = new global::System.Windows.Controls.Button();
            MarkupValues.Set(element9, "Content", "Close");
            MarkupValues.Set(element9, "MinWidth", "70");
            element9.Click += Close_Click;
            MarkupValues.AddChild(element6, element9);
            MarkupValues.AddChild(element2, element6);
            MarkupValues.AddChild(element1, element2);
            MarkupValues.AddChild(this, element1);
        }
    }
}

