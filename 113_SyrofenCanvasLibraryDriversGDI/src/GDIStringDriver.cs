/*
 * Measures text through the GraphicsWrapper it shares with the canvas driver, giving the width and
 * height as a GeometryPoint. It holds the wrapper only as a reference, which Dispose drops.
 */
using System.Drawing;
using Syrofen.CanvasLibrary.Framework;
using Syrofen.GraphicsLibrary.GDI.Support;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Drivers.GDI
{
    internal sealed class GDIStringDriver : IStringDriver
    {
        #region Class Data

        private GraphicsWrapper m_graphicsWrapper;

        #endregion


        #region Properties

        private GraphicsWrapper GraphicsWrapper
        {
            get { return m_graphicsWrapper; }
        }

        #endregion


        #region Construction

        public GDIStringDriver(GraphicsWrapper graphicsWrapper)
        {
            m_graphicsWrapper = graphicsWrapper;
        }

        #endregion


        #region Deterministic Finalization

        #region IStringDriver Implementation

        public void Dispose()
        {
            m_graphicsWrapper = null;
        }

        #endregion

        #endregion


        #region Driver Methods

        #region IStringDriver Implementation

        public GeometryPoint MeasureString(string text, Font font)
        {
            // The width becomes X and the height becomes Y, in whatever units the wrapper's
            // MeasureString reports. DrawString converts them to a window size afterwards.
            SizeF size = this.GraphicsWrapper.MeasureString(text, font);
            return new GeometryPoint(size.Width, size.Height);
        }

        #endregion

        #endregion
    }
}
