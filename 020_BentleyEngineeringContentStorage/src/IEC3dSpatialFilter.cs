namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    using Bentley.Ogc.Geometry;

    /// <summary>
    /// Spatial filter based on a full 3D geometry.
    /// </summary>
    public interface IEC3dSpatialFilter : IECSpatialFilter
    {
        /// <summary>
        /// Gets or sets the full 3D geometry.
        /// </summary>
        IOgcGeometry FullGeometry { get; set; }
    }
}
