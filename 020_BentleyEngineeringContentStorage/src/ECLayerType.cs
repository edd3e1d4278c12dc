namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    /// <summary>
    /// The type of a topology layer.
    /// </summary>
    public enum ECLayerType
    {
        /// <summary>
        /// A point layer
        /// </summary>
        LAYERTYPE_Point = 0,

        /// <summary>
        /// A line layer
        /// </summary>
        LAYERTYPE_Line = 1,

        /// <summary>
        /// A curve layer
        /// </summary>
        LAYERTYPE_Curve = 2,

        /// <summary>
        /// A polygon layer
        /// </summary>
        LAYERTYPE_Polygon = 3,

        /// <summary>
        /// A collection layer
        /// </summary>
        LAYERTYPE_Collection = 4,
    }
}
