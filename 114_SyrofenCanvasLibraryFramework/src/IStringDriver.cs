/*
 * Measures text drawn in a font and returns the size as a GeometryPoint.
 */
using System.Drawing;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    #region IStringDriver
    public interface IStringDriver
    {
        GeometryPoint MeasureString( string text, Font font );
    }
    #endregion
}
