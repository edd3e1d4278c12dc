/*
 * A polyline that also carries a dash pattern as a double array, the same type that
 * IDrawDriver.DrawDashedLine takes.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    #region IDashedLineCanvasObject
    public interface IDashedLineCanvasObject : IPolylineCanvasObject
    {
        double[] DashStyle { get; }

        void UpdateDashStyle(double[] dashStyle);
    }
    #endregion
}
