/*
 * Describes a single point entity by its location, Z value, measure, elevation and thickness. It
 * also carries drawing attributes: entity name, handle, layer, color, the IsACI7 flag, linetype
 * and text. The polyline and polygon interfaces repeat the same attribute set.
 */
using Syrofen.Support.Support;

namespace Syrofen.Support.Cad
{
    public interface ICADPointData:ICADGeometryData
    {

        double Measure
        {
            get;
        }

        GeometryPoint Location
        {
            get;
        }

        double Z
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
