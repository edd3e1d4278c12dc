namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    /// <summary>
    /// Details about a toplogy layer.
    /// </summary>
    public interface IECTopoLayerInfo
    {
        /// <summary>
        /// Gets the parent layer's table name.
        /// </summary>
		string LayerTableName { get; }
		/// <summary>
		/// Gets the parent layer's topology column.
		/// </summary>
		string TopoColumnName { get; }

        /// <summary>
        /// Gets the topology owner.
        /// </summary>
		string LayerTableOwner { get; }
		/// <summary>
		/// Gets the parent layer ID.
		/// </summary>
		int LayerId { get; }

        /// <summary>
        /// Gets the ECLayerType.
        /// </summary>
		ECLayerType LayerType { get; }

        /// <summary>
        /// Gets the parent layer level.
        /// </summary>
		int LayerLevel { get; }

        /// <summary>
        /// Gets the child layer ID.
        /// </summary>
		int ChildLayerId { get; }
    }
}
