/*
 * Builds the notification: an X close button at the top right in row 0, and Decline then Accept
 * buttons right-aligned in row 1.
 */
using System.Windows;

namespace Bentley.Collaboration.UI.Windows
{
    /// <summary>
    /// The element tree that CallNotification.xaml describes, built by hand (the .xaml is not compiled here):
    /// its elements, their plain values, bindings and handlers; styles, templates and animations
    /// of the markup are not built.
    /// </summary>
    public partial class CallNotification : global::Bentley.Collaboration.UI.UIControls.Notification
    {

        private void InitializeComponent()
        {
            this.Loaded += NotificationWindow_Loaded;
            this.Closed += NotificationWindow_Closed;
            this.DisplayStateHidden += NotificationWindow_DisplayStateHidden;
            var element1 = new global::System.Windows.Controls.Grid();
            var element2 = new global::System.Windows.Controls.RowDefinition();
            MarkupValues.Set(element2, "Height", "Auto");
            element1.RowDefinitions.Add(element2);
            var element3 = new global::System.Windows.Controls.RowDefinition();
            MarkupValues.Set(element3, "Height", "Auto");
            element1.RowDefinitions.Add(element3);
            var element4 = new global::System.Windows.Controls.Button();
            global::System.Windows.Controls.Grid.SetRow(element4, 0);
            MarkupValues.Set(element4, "HorizontalAlignment", "Right");
            MarkupValues.Set(element4, "Content", "X");
            element4.Click += Close_Click;
            MarkupValues.AddChild(element1, element4);
            var element5 = new global::System.Windows.Controls.StackPanel();
            global::System.Windows.Controls.Grid.SetRow(element5, 1);
            MarkupValues.Set(element5, "Orientation", "Horizontal");
            MarkupValues.Set(element5, "HorizontalAlignment", "Right");
            var element6 = new global::System.Windows.Controls.Button();
            MarkupValues.Set(element6, "Content", "Decline");
            element6.Click += Decline_Click;
            MarkupValues.AddChild(element5, element6);
            var element7 = new global::System.Windows.Controls.Button();
            MarkupValues.Set(element7, "Content", "Accept");
            element7.Click += Accept_Click;
            MarkupValues.AddChild(element5, element7);
            MarkupValues.AddChild(element1, element5);
            MarkupValues.AddChild(this, element1);
        }
    }
}

