/*
 * Describes a polygon entity by its area, perimeter, three-coordinate centroid and bounding
 * extent. Its outline is held as parts, and it shares the drawing attributes of point and polyline
 * data.
 */
using Syrofen.Support.Support;

namespace Syrofen.Support.Cad
{
    public interface ICADPolygonData : ICADGeometryData
    {
        double Area
        {
            get;
        }

        double CentroidX
        {
            get;
        }

        double CentroidY
        {
            get;
        }

        /// <summary>
        /// Centroid Z sits beside X and Y, while Extent is a separate rectangle.
        /// </summary>
        double CentroidZ
        {
            get;
        }

        GeometryRectangle Extent
        {
            get;
        }

        double Perimeter
        {
            get;
        }

        /// <summary>
        /// Each part is a points sequence, so outline coordinates are read only through Parts, not
        /// on this interface.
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
