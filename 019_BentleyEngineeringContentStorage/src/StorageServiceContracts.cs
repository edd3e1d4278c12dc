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
        IECInstance RetrieveObject(IECInstanceReference instanceToRetrieve);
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
        DateTime StorageDate { get; set; }
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
        bool MakeSequencedChanges { get; set; }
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

    public delegate void ECGeneratingClassForSchemaEventHandler(IECSchemaStorage eventGenerator, ECGeneratingClassForSchemaEventArgs e);
    public delegate void ECGeneratedClassForSchemaEventHandler(IECSchemaStorage eventGenerator, ECGeneratedClassForSchemaEventArgs e);
    public delegate void ECRetrievingSchemaEventHandler(IECSchemaStorage eventGenerator, ECRetrievingSchemaEventArgs e);
    public delegate void ECRetrievedSchemaEventHandler(IECSchemaStorage eventGenerator, ECRetrievedSchemaEventArgs e);
    public delegate void ECRetrievingObjectEventHandler(IECRetrieveableStorage eventGenerator, ECRetrievingObjectEventArgs e);
    public delegate void ECRetrievedObjectEventHandler(IECRetrieveableStorage eventGenerator, ECRetrievedObjectEventArgs e);
    public delegate void ECInsertingObjectEventHandler(IECInsertableStorage eventGenerator, ECInsertingObjectEventArgs e);
    public delegate void ECInsertedObjectEventHandler(IECInsertableStorage eventGenerator, ECInsertedObjectEventArgs e);
    public delegate void ECUpdatingObjectEventHandler(IECUpdateableStorage eventGenerator, ECUpdatingObjectEventArgs e);
    public delegate void ECUpdatedObjectEventHandler(IECUpdateableStorage eventGenerator, ECUpdatedObjectEventArgs e);
    public delegate void ECDeletingObjectEventHandler(IECDeleteableStorage eventGenerator, ECDeletingObjectEventArgs e);
    public delegate void ECDeletedObjectEventHandler(IECDeleteableStorage eventGenerator, ECDeletedObjectEventArgs e);
    public delegate void ECValidatingObjectEventHandler(IECValidatingStorage eventGenerator, ECValidatingObjectEventArgs e);
    public delegate void ECValidatedObjectEventHandler(IECValidatingStorage eventGenerator, ECValidatedObjectEventArgs e);
    public delegate void ECExecutingQueryEventHandler(IECQueryableStorage eventGenerator, ECExecutingQueryEventArgs e);
    public delegate void ECExecutedQueryEventHandler(IECQueryableStorage eventGenerator, ECExecutedQueryEventArgs e);
}
