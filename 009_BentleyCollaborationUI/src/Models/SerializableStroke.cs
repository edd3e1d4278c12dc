using System.Windows;
using System.Windows.Media;

namespace Bentley.Collaboration.UI.Models
{
    /// <summary>
    /// A whiteboard stroke as it is sent to the peer in XAML: its id and points (WhiteboardVM
    /// sends and reads it).
    /// </summary>
    public class SerializableStroke
    {
        public string ID { get; set; }

        public Point[] Stroke { get; set; }
    }

    /// <summary>
    /// A whiteboard colour as it is sent to the peer in XAML (WhiteboardVM sends and reads it).
    /// </summary>
    public class SerializableColor
    {
        public SerializableColor()
        {
        }

        public SerializableColor(Color color)
        {
            A = color.A;
            R = color.R;
            G = color.G;
            B = color.B;
        }

        public byte A { get; set; }

        public byte R { get; set; }

        public byte G { get; set; }

        public byte B { get; set; }
    }
}
