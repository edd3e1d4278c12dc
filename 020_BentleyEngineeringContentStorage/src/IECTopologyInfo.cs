namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    /// <summary>
    /// Describes a topology.
    /// </summary>
    public interface IECTopologyInfo
    {
        /// <summary>
        /// Gets the topology owner.
        /// </summary>
        string Owner { get; }

        /// <summary>
        /// Gets the topology name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the topology tolerance.
        /// </summary>
        double Tolerance { get; }

        /// <summary>
        /// Get info about the individual topology layer(s).
        /// </summary>
        /// <returns>This topology's layer.</returns>
        IECTopoLayerInfo[] GetTopoLayerInfo();
    }
}
