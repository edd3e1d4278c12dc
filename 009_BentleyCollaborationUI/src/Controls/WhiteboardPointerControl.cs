using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Bentley.Collaboration.Core.Models;

namespace Bentley.Collaboration.UI.Controls
{
    /// <summary>
    /// The pointer a whiteboard participant places on the canvas: a label with the participant's
    /// name, drawn in the control's Foreground inside its BorderBrush (WhiteboardVM places it).
    /// </summary>
    public class WhiteboardPointerControl : UserControl
    {
        public WhiteboardPointerControl(ContactItem subjectContact)
        {
            SubjectContact = subjectContact;

            var label = new TextBlock { Text = subjectContact != null ? subjectContact.Name : string.Empty, Margin = new Thickness(4, 1, 4, 1) };
            label.SetBinding(TextBlock.ForegroundProperty, new Binding("Foreground") { Source = this });
            var border = new Border { BorderThickness = new Thickness(1), CornerRadius = new CornerRadius(3), Child = label };
            border.SetBinding(Border.BorderBrushProperty, new Binding("BorderBrush") { Source = this });
            Content = border;
        }

        public ContactItem SubjectContact { get; private set; }
    }
}
