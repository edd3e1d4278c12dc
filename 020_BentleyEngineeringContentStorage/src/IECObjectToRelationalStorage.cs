namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    using System;
    using Bentley.EngineeringContent.Schema;
    using Bentley.EngineeringContent.Geometry;
    using Bentley.EngineeringContent.SelectionCriteria;
    using Bentley.ECObjects;
    using Bentley.ECObjects.Schema;
    using Bentley.Ogc.Geometry;
    using Bentley.EngineeringContent.Utility;
    using Bentley.EngineeringContent.Storage;

    /// <summary>
    /// Object storage backed by a relational storage session.
    /// </summary>
    public interface IECObjectToRelationalStorage : IECObjectToPermanentStorage, IECInsertableStorage, IECUpdateableStorage, IECDeleteableStorage
    {
        /// <summary>
        /// Retrieves the relational storage services object for given storage session.
        /// </summary>
        /// <returns>IECRelationalStorageSession</returns>
        IECRelationalStorageSession RelationalStorageSession { get; }

        /// <summary>
        /// Verify whether this class can be updated.
        /// </summary>
        /// <param name="classDef">the class definition to verify.</param>
        /// <returns>true if the class can be updated.</returns>
        bool IsUpdateable(IECClass classDef);
    }
}
