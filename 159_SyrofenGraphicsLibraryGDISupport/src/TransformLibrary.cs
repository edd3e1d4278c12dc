using System.Drawing.Drawing2D;
using Syrofen.Support.Support;

namespace Syrofen.GraphicsLibrary.GDI.Support
{
    /// <summary>
    /// Camera moves on a GDI+ surface.
    /// </summary>
    public sealed class TransformLibrary
    {
        private TransformLibrary()
        {
        }

        /// <summary>
        /// Changes the world transform so that the world rectangle toRectangle fills the part of
        /// the surface that fromRectangle filled before. A rectangle is its top-left corner (X,
        /// Y) and a signed size; a negative height runs downward, so the Y-up world of an extents
        /// rectangle built that way comes out upright on the Y-down surface.
        /// </summary>
        public static void TransformToRectangle(GraphicsWrapper graphicsWrapper, GeometryRectangle fromRectangle, GeometryRectangle toRectangle)
        {
            graphicsWrapper.TranslateTransform((float)fromRectangle.X, (float)fromRectangle.Y, MatrixOrder.Prepend);
            graphicsWrapper.ScaleTransform((float)(fromRectangle.Width / toRectangle.Width),
                (float)(fromRectangle.Height / toRectangle.Height), MatrixOrder.Prepend);
            graphicsWrapper.TranslateTransform((float)-toRectangle.X, (float)-toRectangle.Y, MatrixOrder.Prepend);
        }
    }
}
