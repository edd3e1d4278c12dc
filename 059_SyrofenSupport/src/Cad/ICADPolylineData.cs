/*
 * Describes a polyline entity by its length, bounding extent and parts, plus the same drawing
 * attributes as point and polygon data.
 */
using Syrofen.Support.Support;

namespace Syrofen.Support.Cad
{
    public interface ICADPolylineData : ICADGeometryData
    {
        GeometryRectangle Extent
        {
            get;
        }

        double Length
        {
            get;
        }

        /// <summary>
        /// Each part is a separate points sequence, so a polyline may hold several disjoint runs.
        /// </summary>
        ICADPartsData Parts
        {
            get;
        }

        string Entity
        {
            get;
        }

        string Handle
        {
            get;
        }

        string Layer
        {
            get;
        }

        DrawingColor Color
        {
            get;
        }

        bool IsACI7
        {
            get;
        }

        string Linetype
        {
            get;
        }

        double Elevation
        {
            get;
        }

        double Thickness
        {
            get;
        }

        string Text
        {
            get;
        }

    }
}
