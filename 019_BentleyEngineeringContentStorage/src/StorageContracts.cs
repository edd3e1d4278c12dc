using System;
using System.Collections;
using Bentley.ECObjects.Instance;
using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.EngineeringContent.Storage
{
    /// <summary>
    /// A store of EC instances: its name, description and type, the attributes an application
    /// keeps on it, its context and its default spatial reference.
    /// </summary>
    public interface IECStorage
    {
        string Name { get; set; }
        string Description { get; set; }
        string Type { get; set; }
        IDictionary ApplicationAttributes { get; }
        IECStorageContext Context { get; }
        IOgcSpatialReference DefaultSpatialReference { get; set; }
    }

    /// <summary>The application's context of a storage.</summary>
    public interface IECStorageContext
    {
        object ApplicationContext { get; set; }
    }

    public delegate void ECCursorClosingEventHandler(IECInstanceCursor eventGenerator, EventArgs e);
    public delegate void ECCursorClosedEventHandler(IECInstanceCursor eventGenerator, EventArgs e);
    public delegate void ECReadingObjectEventHandler(IECInstanceCursor eventGenerator, ECReadingObjectEventArgs e);
    public delegate void ECReadObjectEventHandler(IECInstanceCursor eventGenerator, ECReadObjectEventArgs e);
    public delegate void ECReadingObjectReferenceEventHandler(IECInstanceCursor eventGenerator, ECReadingObjectReferenceEventArgs e);
    public delegate void ECReadObjectReferenceEventHandler(IECInstanceCursor eventGenerator, ECReadObjectReferenceEventArgs e);

    /// <summary>
    /// Reads the instances (or their references) a query found, one at a time: Read gives null
    /// after the last; the events tell of each read and of closing.
    /// </summary>
    public interface IECInstanceCursor : IDisposable
    {
        void Close();
        IECLockInfo LockInfo { get; }
        IECInstance Read();
        IECInstanceReference ReadReference();

        /// <summary>The number of results, where the query asked for it.</summary>
        int ResultCount { get; }

        event ECCursorClosingEventHandler Closing;
        event ECCursorClosedEventHandler Closed;
        event ECReadObjectEventHandler ReadObject;
        event ECReadObjectReferenceEventHandler ReadObjectReference;
        event ECReadingObjectEventHandler ReadingObject;
        event ECReadingObjectReferenceEventHandler ReadingObjectReference;
    }

    /// <summary>A cursor over a working storage, which also knows each instance's working state.</summary>
    public interface IECWorkingStateInstanceCursor : IECInstanceCursor
    {
        void RetainChangeHistory(IECInstance instance);
        void RetainChangeHistory(IECInstanceReference instanceRef);
        void ClearChangeHistory();
        ECWorkingDataStates GetStateOf(IECInstance instance);
        ECWorkingDataStates GetStateOf(IECInstanceReference instanceRef);
    }

    /// <summary>The state of an instance in a working storage.</summary>
    [Flags]
    public enum ECWorkingDataStates
    {
        None = 0,
        New = 1,
        Modified = 2,
        Deleted = 4,
        PostingOperation = 8,
        States_Undefined = 16
    }

    /// <summary>What a query's cursor does besides reading: counts, locks, partial reads, textures.</summary>
    [Flags]
    public enum ECCursorModifiers : long
    {
        None = 0,
        ReturnCount = 1L << 0,
        ReturnNoData = 1L << 1,
        SetSharedLock = 1L << 2,
        SetExclusiveLock = 1L << 3,
        RemoveLock = 1L << 4,
        ReturnLockInfo = 1L << 5,
        ReturnHashCode = 1L << 6,
        PopulateOnlySimpleProperties = 1L << 7,
        ReturnInstanceReferencesOnly = 1L << 8,
        ReturnAppearances = 1L << 9,
        ReturnTextures = 1L << 10,
        ReturnTextureReferences = 1L << 11,
        AcquireLockAndPositionOnFirst = 1L << 12,
        ClearModified = 1L << 13,
        ComputeHashCode = 1L << 14,
        ComputeResultCount = 1L << 15,
        DeferPropertyAdjustments = 1L << 16,
        Delete = 1L << 17,
        ForUpdate = 1L << 18,
        GetResultCount = 1L << 19,
        IncludeLockingInfo = 1L << 20,
        InstanceReference = 1L << 21,
        LockPrefetchRows = 1L << 22,
        LockResult = 1L << 23,
        LockRows = 1L << 24,
        MarkTemporaryLock = 1L << 25,
        NoSchemaInformation = 1L << 26,
        OnlyChildren = 1L << 27,
        OnlyReferences = 1L << 28,
        OnlySimpleProperties = 1L << 29,
        OnlyUnlock = 1L << 30,
        PartialUpdate = 1L << 31,
        Shared = 1L << 32,
        SuppressInstance = 1L << 33,
        Unlock = 1L << 34,
        UpdateAll = 1L << 35,
        UpdateNonPersisted = 1L << 36,
        ADD_CLASS_PROPERTIES = 1L << 37,
        QUALIFY_CLASS_PROPERTIES = 1L << 38,
        QUERY_ONLY_CURRENT_LEVEL = 1L << 39,
        NO_RESULTSET_CACHING = 1L << 40,
        MULTIUSER_NOLOCK = 1L << 41,
        MULTIUSER_READONLYLOCK = 1L << 42,
        MULTIUSER_READWRITELOCK = 1L << 43,
        MULTIUSER_GETLOCKINFO = 1L << 44
    }

    public enum ECLockState
    {
        Unlocked,
        Locked,
        LockedByCurrent
    }

    /// <summary>The lock on an instance as a cursor read it.</summary>
    public interface IECLockInfo
    {
        ECLockState LockState { get; }
        bool IsTemporaryLock { get; }
        IECInstance OtherInfo { get; }
    }

    public enum ECValidationMessageSeverity
    {
        Information,
        Warning,
        Error
    }

    /// <summary>The geometry kinds a storage's spatial queries take.</summary>
    [Flags]
    public enum SpatialQueryGeometryTypes
    {
        IOgcCurveRing = 1,
        IOgcSurfacePatch = 2
    }

    /// <summary>An instance changed both in a working storage and in its base since the two were taken apart.</summary>
    public interface IECConflict
    {
        IECInstance Active { get; }
        IECInstance Base { get; }
        IECInstance ChangedBase { get; }
    }

    public interface IECConflictResolutionSession
    {
        IList Conflicts { get; }
    }
}

namespace Bentley.EngineeringContent.Storage
{
    using Bentley.ECObjects.Schema;

    /// <summary>A storage that is opened before use.</summary>
    public interface IECOpenableStorage : IECStorage
    {
    }

    /// <summary>A storage that answers queries.</summary>
    public interface IECQueryableStorage : IECStorage
    {
        bool IsQueryable(IECClass ecClass);

        /// <summary>Whether the storage takes criteria of that kind (an IEC...Criteria type).</summary>
        bool SupportsQueryType(Type criteriaType);

        IECInstanceCursor ExecuteQuery(IECCriteria criteria);
        IECInstanceCursor ExecuteQuery(IECCriteria criteria, ECCursorModifiers modifiers);
    }

    /// <summary>A storage that keeps EC schemas.</summary>
    public interface IECSchemaStorage : IECStorage
    {
        bool SupportsGeometricProperties { get; }
    }

    /// <summary>A storage that keeps appearances and textures with its instances.</summary>
    public interface IECAppearanceStorage : IECStorage
    {
    }

    public interface IECInsertableStorage : IECStorage
    {
        void InsertObject(IECInstance newObject);
        event ECInsertingObjectEventHandler InsertingObject;
        event ECInsertedObjectEventHandler InsertedObject;
    }

    public interface IECDeleteableStorage : IECStorage
    {
        void DeleteObject(IECInstanceReference instanceToDelete);
        event ECDeletingObjectEventHandler DeletingObject;
        event ECDeletedObjectEventHandler DeletedObject;
    }

    public interface IECUpdateableStorage : IECStorage
    {
        void UpdateObject(IECInstance updatedObject);
        event ECUpdatingObjectEventHandler UpdatingObject;
        event ECUpdatedObjectEventHandler UpdatedObject;
    }

    /// <summary>A storage that keeps versions and locks of its instances.</summary>
    public interface IECVersionedStorage : IECStorage
    {
    }
}

namespace Bentley.EngineeringContent.Storage
{
    /// <summary>A session on a permanent storage (a database), which a configuration set opens.</summary>
    public interface IECObjectToPermanentStorage : IECStorage
    {
    }

    /// <summary>A working storage: a local copy that instances are edited in before they are posted.</summary>
    public interface IECObjectToWorkingStorage : IECStorage
    {
        /// <summary>Puts an instance read from the permanent storage into the working storage, with its lock.</summary>
        void PopulateInstance(IECInstance instance, bool locked, IECLockInfo lockInfo);
    }

    /// <summary>
    /// A storage that tracks the changes made to its instances (new, modified, deleted) so that they can
    /// be posted elsewhere; populating it while tracking is suspended records no change.
    /// </summary>
    public interface IECChangeTrackedStorage : IECStorage
    {
        void SuspendChangeTracking();
        void ResumeChangeTracking();
        void PopulateInstance(IECInstance instance);
        IECWorkingStateInstanceCursor ExecuteStateQuery(ECWorkingDataStates states);
        IECWorkingStateInstanceCursor ExecuteStateQuery(ECWorkingDataStates states, IECCriteria criteria, ECCursorModifiers modifiers);
        IECInstanceReference InstanceRequiresResynchronization(IECInstance instance);
        void ReplaceInstance(IECInstanceReference instanceRef, IECInstance instance);
        void RemoveInstance(IECInstanceReference instanceRef);
        void ClearChangeHistory();
    }

    /// <summary>A storage whose instances can all be read through one cursor.</summary>
    public interface IECIterableStorage : IECStorage
    {
        IECInstanceCursor GetInstanceCursor();
    }
}

namespace Bentley.EngineeringContent.Schema
{
    using Bentley.ECObjects.Schema;

    /// <summary>The differences between a storage's schema and another.</summary>
    public interface IECSchemaDelta
    {
        /// <summary>Makes the source and target of the delta agree (the model builder calls it after a compare).</summary>
        void ReconcileSourceAndTarget();
    }

    /// <summary>Extracts a storage's schema, updates the storage to a schema, and compares the two.</summary>
    public interface IECSchemaUpdater
    {
        IECSchema Extract();
        IECSchema Update(IECSchema schema);
        IECSchemaDelta CompareSchemas(IECSchema targetSchema);
    }
}
