/*
 * Shared base of the point, points, polygon, polyline and extended-text data interfaces, tagging
 * each with an entity type.
 */
namespace Syrofen.Support.Cad
{
    public interface ICADGeometryData
    {
        CADEntityType EntityType
        {
            get;
        }

    }

}
