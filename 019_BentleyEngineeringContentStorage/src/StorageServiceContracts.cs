using System;
using System.Collections;
using Bentley.ECObjects.Instance;
using Bentley.EngineeringContent.SelectionCriteria;

namespace Bentley.EngineeringContent.Storage
{
    // The storage services that a storage offers besides the contracts in StorageContracts.cs;
    // a caller asks a storage for a service by testing it for the interface.

    /// <summary>A storage whose instances can be read back by reference.</summary>
    public interface IECRetrieveableStorage : IECStorage
    {
    }

    /// <summary>A storage (or session) that groups its changes into logical units.</summary>
    public interface IECLogicalGroupHandler
    {
        void StartLogicalGroup();
        void EndLogicalGroup();
        void AbortLogicalGroup();
    }

    /// <summary>A schema storage that can give a schema filtered to the classes asked for.</summary>
    public interface IECFilterableSchemaStorage : IECSchemaStorage
    {
    }

    /// <summary>A storage that answers spatial queries.</summary>
    public interface IECSpatialStorage : IECStorage
    {
    }

    /// <summary>A spatial storage that also gives the spatial extents of a class.</summary>
    public interface IECSpatialStorage2 : IECSpatialStorage
    {
    }

    /// <summary>A storage that answers queries at a point in time.</summary>
    public interface IECTemporalStorage : IECStorage
    {
    }

    /// <summary>A storage that validates instances before they are written.</summary>
    public interface IECValidatingStorage : IECStorage
    {
    }

    /// <summary>A storage that keeps the GIS tags of properties.</summary>
    public interface IECGISPropertyStorage : IECStorage
    {
    }

    /// <summary>A version of a versioned storage, with its parent version.</summary>
    public interface IECVersion
    {
        string Name { get; }
        IECVersion Parent { get; }
    }

    /// <summary>Which side of a conflict between versions is kept.</summary>
    public enum ECConflictRetain
    {
        Parent,
        Child
    }

    /// <summary>The locks held in one version: enumerates its users' locks.</summary>
    public interface IECVersionLockInfo : IEnumerable
    {
        string VersionName { get; }
    }

    /// <summary>The locks one user holds: enumerates the instances' locks.</summary>
    public interface IECUserLockInfo : IEnumerable
    {
        string Owner { get; }
    }

    /// <summary>The lock held on one instance.</summary>
    public interface IECInstanceLockInfo
    {
        IECInstanceReference InstanceRef { get; }
        IECLockInfo LockInfo { get; }
    }

    public delegate void ECGeneratingClassForSchemaEventHandler(object sender, ECGeneratingClassForSchemaEventArgs e);
    public delegate void ECGeneratedClassForSchemaEventHandler(object sender, ECGeneratedClassForSchemaEventArgs e);
    public delegate void ECRetrievingSchemaEventHandler(object sender, ECRetrievingSchemaEventArgs e);
    public delegate void ECRetrievedSchemaEventHandler(object sender, ECRetrievedSchemaEventArgs e);
    public delegate void ECRetrievingObjectEventHandler(object sender, ECRetrievingObjectEventArgs e);
    public delegate void ECRetrievedObjectEventHandler(object sender, ECRetrievedObjectEventArgs e);
    public delegate void ECInsertingObjectEventHandler(object sender, ECInsertingObjectEventArgs e);
    public delegate void ECInsertedObjectEventHandler(object sender, ECInsertedObjectEventArgs e);
    public delegate void ECUpdatingObjectEventHandler(object sender, ECUpdatingObjectEventArgs e);
    public delegate void ECUpdatedObjectEventHandler(object sender, ECUpdatedObjectEventArgs e);
    public delegate void ECDeletingObjectEventHandler(object sender, ECDeletingObjectEventArgs e);
    public delegate void ECDeletedObjectEventHandler(object sender, ECDeletedObjectEventArgs e);
    public delegate void ECValidatingObjectEventHandler(object sender, ECValidatingObjectEventArgs e);
    public delegate void ECValidatedObjectEventHandler(object sender, ECValidatedObjectEventArgs e);
    public delegate void ECExecutingQueryEventHandler(object sender, ECExecutingQueryEventArgs e);
    public delegate void ECExecutedQueryEventHandler(object sender, ECExecutedQueryEventArgs e);
}
