/*
 * Adds placement details to text data: height, rotation and mirroring in X and Y, and lets the
 * text pass as geometry data.
 */
namespace Syrofen.Support.Cad
{
    public interface ICADExtendedTextData : ICADTextData, ICADGeometryData
    {
        double TextHeight
        {
            get;
        }

        double Rotation
        {
            get;
        }

        bool IsMirroredInX
        {
            get;
        }

        bool IsMirroredInY
        {
            get;
        }

    }

}
