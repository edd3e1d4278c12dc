/*
 * Extends IDevice with GDI+ setup and teardown. InitializeDevice takes a Graphics and a frame
 * rectangle, ReleaseDevice takes a flag for whether that Graphics is disposed, and BaseScale holds
 * a point-valued scale.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Syrofen.GraphicsLibrary;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.GraphicsLibrary.GDI;
using Syrofen.GraphicsLibrary.GDI.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
namespace Syrofen.GraphicsLibrary.GDI
{
    public interface IGDIDevice : IDevice
    {
        GeometryPoint BaseScale { get; set; }
        bool InitializeDevice(Graphics graphics, RectangleF frameRect);
        bool ReleaseDevice(bool disposeGraphics);
    }
}
