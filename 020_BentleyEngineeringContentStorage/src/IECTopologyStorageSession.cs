namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    using System.Collections;
    using Bentley.EngineeringContent.Schema;
    using Bentley.EngineeringContent.Geometry;
    using Bentley.EngineeringContent.SelectionCriteria;
    using Bentley.EngineeringContent.Utility;
    using Bentley.ECObjects;
    using Bentley.ECObjects.Instance;
    using Bentley.Ogc.Geometry;

    /// <summary>
    /// An extension of the IECVersionedStorageSession interface that supports topologically aware queries and updates.
    /// This interface is used internally to support the TopologyPosting library.
    /// </summary>
    public interface IECTopologyStorageSession : IECVersionedStorageSession
    {
        /// <summary>
        /// Take the edited layer's SRC LockedExtents and convert the set of features into a lock set for the opposing layer.
        /// </summary>
        /// <param name="tableName">The layer being edited.  Must have one level of dependent extents.</param>
        /// <param name="columnName">the name of the editted layer's LinearId.</param>
        /// <returns>the lock set of the opposing table.</returns>
        IDictionary ConstructTopologyLockedExtents(string tableName, string columnName);

        /// <summary>
        /// Given a set of topologies, one for each member of a feature, execute a non-geometry query on the same feature individually for each such topology.
        /// </summary>
        /// <param name="featureTopologies">the set of topologies that apply to an individual features (structure,topology)</param>
        /// <param name="topoQueryList">the queries to forward onto the topology query for this session</param>
        /// <param name="noLockTopoQueryList">the list of queries that do not lock the topology where they run against this session (submitted after topoQueryList)</param>
        /// <returns>the result set of the query (concatenated to support multiple queries represented by a single query)</returns>
        IList ExecuteTopoQuery(IDictionary featureTopologies, IList topoQueryList, IList noLockTopoQueryList);

        /// <summary>
        /// Retrieve the topology information for every topology within the Session.
        /// </summary>
        /// <returns>The Topology Information.</returns>
        IECTopologyInfo[] GetTopologyInfo();

        /// <summary>
        /// Update the topology on this instance.
        /// </summary>
        /// <param name="instance">The Persistence Instance</param>
        void UpdateTopology(IECInstance instance);
    }
}
