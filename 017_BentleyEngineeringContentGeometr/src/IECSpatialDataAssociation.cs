using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.EngineeringContent.Geometry
    {
    /// <summary>
    /// Interface for BentleyGIS associations.
    /// WARNING: This interface is used by BentleyGIS and should not be changed or removed.
    /// All changes to this interface will result in a direct contract break with release-bound
    /// versions of BentleyGIS.
    /// </summary>
    public interface IECSpatialDataAssociation
        {
        // Spatial data source file name
        string                  FileName                            { get; set; }
        // Associated spatial reference system
        IOgcSpatialReference    SpatialReference                    { get; set; }
        // Metadata information
        string                  Metadata                            { get; set; }
        // Hints for GIS on how to find the feature in their DBs
        string                  Key                                 { get; set; }
        }

    /// <summary>
    /// Spatial data is considered associated with an ECInstance when either:
    /// The ECInstance contains a positive spatial reference and geometry OR
    /// The ECInstance has a custom attribute, derived from this interface, that 
    /// points to a document containing spatial data.
    /// DesignerInfo is a repository for GeoNav-specific, non-ECStorage information.
    /// We do not want knowledge of any specific attached custom attribute. Therefore, the IECSpatialDataAssociationProvider interface
    /// acts as an abstraction to identify any spatial data references as spatial data, and the DesignerInfo object will know nothing about GIS-specific
    /// custom attributes.
    /// Default GIS-specific custom attributes implementing IECSpatialDataAssociationProvider are ShpAssociation and DgnAssociation.
    /// </summary>
    public interface IECSpatialDataAssociationProvider
        {
        // Path that is associated with a spatial reference system that must exist and be loaded in the runtime
        // as soon as the data association is defined.
        string    AssociatedDataPath    { get; set; }
        // Associated data type descriptor that can be resolved by a corresponding data provider.
        // E.g. 'Shp' or 'Dgn'
        string    AssociatedDataType    { get; set; }
        // A collection of all associated data types that could be used by this association provider
        // For example, a shape association that allows for association to a shapefile or a shapefile mapping
        // might be able to specify 'Shp,Dgn'
        string[]  SupportedDataTypes    { get;     }

        }
    }
