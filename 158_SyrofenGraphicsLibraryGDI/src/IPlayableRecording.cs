/*
 * A captured shape that can be redrawn onto a graphics wrapper and tested for visibility first.
 */
using Syrofen.GraphicsLibrary.GDI.Support;

namespace Syrofen.GraphicsLibrary.GDI
{
    internal interface IPlayableRecording
    {
        void PlayRecording(GraphicsWrapper graphicsWrapper, System.Drawing.Pen pen, System.Drawing.Brush brush);
        bool IsInView(GraphicsWrapper graphicsWrapper);
    }
}
