using System;
using System.Globalization;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

using Bentley.EngineeringContent;
using Bentley.EngineeringContent.Utility;
using Bentley.EngineeringContent.Storage;
using Bentley.EngineeringContent.StorageConfiguration;
using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.EngineeringContent.TopologyPosting;

namespace Bentley.EngineeringContent.StorageTranslation
{
    /// <summary>
    /// Interface for a factory to create storage translators
    /// </summary>
    public interface IStorageTranslatorFactory
    {
        /// <summary>
        /// Creates a storage translator based on creation paramaters
        /// </summary>
        /// <param name="creationParameters">Paramaters that guide the creation of the storage translator</param>
        /// <returns>A storage translator</returns>
        StorageTranslator CreateStorageTranslator(IStorageTranslatorCreationParameters creationParameters);
        /// <summary>
        /// Releases a created storage translator
        /// </summary>
        /// <param name="translator">A storage translator object previously created by this interface</param>
        void ReleaseStorageTranslator(StorageTranslator translator);
    }

    /// <summary>
    /// Interfaces for a set of paramters to the storage translator factory
    /// </summary>
    public interface IStorageTranslatorCreationParameters
    {
        /// <summary>
        /// Gets the working storage schema
        /// </summary>
        IECSchema                               Schema {get;}
        /// <summary>
        /// Gets the name of the working coordinate system
        /// </summary>
        string                                  WorkingCoordinateSystem {get;}
        /// <summary>
        /// Gets a flag indicating translation is for an eventual posting
        /// </summary>
        bool                                    IsForPosting {get;}
        /// <summary>
        /// Gets the version identifier
        /// </summary>
        string                                  Version {get;}
        /// <summary>
        /// Gets the version description
        /// </summary>
        string                                  VersionDescription {get;}
        /// <summary>
        /// Gets the parent version identifier
        /// </summary>
        string                                  ParentVersion {get;}
        /// <summary>
        /// Gets the user name for the permanent storage
        /// </summary>
        string                                  PermanentStorageUser {get;}
        /// <summary>
        /// Gets the password for the permanent storage
        /// </summary>
        string                                  PermanentStoragePassword {get;}
        /// <summary>
        /// Gets the storage configuration set
        /// </summary>
        IConfigurationSet                       PermanentStorageConfigSet {get;}
        /// <summary>
        /// Gets the storage date
        /// </summary>
        DateTime                                StorageDate {get;}
    };


    /// <summary>
    /// Implements the default creation paramters that guide the construction of storage translators
    /// </summary>
    public class StorageTranslatorCreationParameters : IStorageTranslatorCreationParameters
    {
        /// <summary>
        /// Every field is assigned only in the constructors and exposed read-only, so a parameters
        /// object does not change after creation.
        /// </summary>
        IECSchema               m_schema;
        string                  m_workingCoordinateSystem;
        bool                    m_isForPosting;
        string                  m_version;
        string                  m_versionDescription;
        string                  m_parentVersion;
        string                  m_permanentStorageUser;
        string                  m_permanentStoragePassword;
        IConfigurationSet       m_permanentStorageConfigSet;
        DateTime                m_storageDate;

        /// <summary>
        /// Initializes a new instance of the <see cref="StorageTranslatorCreationParameters"/> class.
        /// </summary>
        /// <param name="schema">The working storage schema.</param>
        /// <param name="workingCoordinateSystem">The name of the working coordinate system.</param>
        /// <param name="isForPosting">A flag indicating whether or not the translator will be used for later posting.</param>
        /// <param name="version">The version identifier.</param>
        /// <param name="versionDescription">The version description.</param>
        /// <param name="parentVersion">The parent version identifier.</param>
        /// <param name="permanentStorageUser">The user name for the permanent storage.</param>
        /// <param name="permanentStoragePassword">The password for the permanent storage.</param>
        /// <param name="permanentStorageConfigSet">The storage configuration set for the permanent storage.</param>
        public StorageTranslatorCreationParameters (
                IECSchema           schema, 
                string              workingCoordinateSystem, 
                bool                isForPosting, 
                string              version, 
                string              versionDescription, 
                string              parentVersion, 
                string              permanentStorageUser, 
                string              permanentStoragePassword,
                IConfigurationSet   permanentStorageConfigSet)
        {
            // Values are stored as given, with no null or empty checks. Consumers of the interface
            // must handle null schema, version or credentials themselves.
            m_schema                    = schema;
            m_workingCoordinateSystem   = workingCoordinateSystem;
            m_isForPosting              = isForPosting;
            m_version                   = version;
            m_versionDescription        = versionDescription;
            m_parentVersion             = parentVersion;
            m_permanentStorageUser      = permanentStorageUser;
            m_permanentStoragePassword  = permanentStoragePassword;
            m_permanentStorageConfigSet = permanentStorageConfigSet;
            // The storage date is captured when the parameters are built, not when a translator
            // later uses them. It is local machine time from DateTime.Now, so two parameter
            // objects built moments apart carry different dates.
            m_storageDate               = DateTime.Now;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StorageTranslatorCreationParameters"/> class.
        /// </summary>
        /// <param name="schema">The working storage schema.</param>
        /// <param name="workingCoordinateSystem">The name of the working coordinate system.</param>
        /// <param name="isForPosting">A flag indicating whether or not the translator will be used for later posting.</param>
        /// <param name="version">The version identifier.</param>
        /// <param name="versionDescription">The version description.</param>
        /// <param name="parentVersion">The parent version identifier.</param>
        /// <param name="permanentStorageUser">The user name for the permanent storage.</param>
        /// <param name="permanentStoragePassword">The password for the permanent storage.</param>
        /// <param name="permanentStorageConfigSet">The storage configuration set for the permanent storage.</param>
        /// <param name="storageDate">Uses the specified date as the storage date.</param>
        public StorageTranslatorCreationParameters (
                IECSchema           schema, 
                string              workingCoordinateSystem, 
                bool                isForPosting, 
                string              version, 
                string              versionDescription, 
                string              parentVersion, 
                string              permanentStorageUser, 
                string              permanentStoragePassword,
                IConfigurationSet   permanentStorageConfigSet,
                DateTime            storageDate)
        {
            m_schema                    = schema;
            m_workingCoordinateSystem   = workingCoordinateSystem;
            m_isForPosting              = isForPosting;
            m_version                   = version;
            m_versionDescription        = versionDescription;
            m_parentVersion             = parentVersion;
            m_permanentStorageUser      = permanentStorageUser;
            m_permanentStoragePassword  = permanentStoragePassword;
            m_permanentStorageConfigSet = permanentStorageConfigSet;
            // The caller chooses the date here, which lets a set of translations share one storage
            // date.
            m_storageDate               = storageDate;
        }

        /// <summary>
        /// Gets the working storage schema
        /// </summary>
        public IECSchema           Schema {get {return m_schema;}}
        /// <summary>
        /// Gets the name of the working coordinate system
        /// </summary>
        public string              WorkingCoordinateSystem {get{return m_workingCoordinateSystem;}}
        /// <summary>
        /// Gets a flag indicating translation is for an eventual posting
        /// </summary>
        public bool                IsForPosting {get{return m_isForPosting;}}
        /// <summary>
        /// Gets the version identifier
        /// </summary>
        public string              Version {get{return m_version;}}
        /// <summary>
        /// Gets the version description
        /// </summary>
        public string              VersionDescription {get{return m_versionDescription;}}
        /// <summary>
        /// Gets the parent version identifier
        /// </summary>
        public string              ParentVersion {get{return m_parentVersion;}}
        /// <summary>
        /// Gets the user name for the permanent storage
        /// </summary>
        public string              PermanentStorageUser {get{return m_permanentStorageUser;}}
        /// <summary>
        /// Gets the password for the permanent storage
        /// </summary>
        public string              PermanentStoragePassword {get{return m_permanentStoragePassword;}}
        /// <summary>
        /// Gets the storage configuration set
        /// </summary>
        public IConfigurationSet   PermanentStorageConfigSet {get{return m_permanentStorageConfigSet;}}
        /// <summary>
        /// Gets the storage date
        /// </summary>
        public DateTime            StorageDate {get{return m_storageDate;}}
    }

    /// <summary>
    /// This class forms the base event handler for event annotated methods in StorageTranslator
    /// and its sub-classes.
    /// </summary>
    /// <remarks>
    /// This object declares a bunch of standard event handlers used to tailor storage operations for specific
    /// storage implementations.  For example, some storage implementations have instance identifier
    /// values that are GUIDs and thus not valid.  In this case, delegates can be added to the storage
    /// translator that effectively "remove" (cancel) the propagation of objects.
    /// </remarks>
    public class StorageTranslatorEventHandler
    {
        /// <summary>
        /// Constructs an StorageTranslatorEventHandler object
        /// </summary>
        public StorageTranslatorEventHandler ()
        {
        }

        /// <summary>
        /// Event target for UpdatingObject to ignore all guid objects
        /// </summary>
        /// <param name="eventGenerator">the storage generating the event</param>
        /// <param name="args">the event arguments</param>
        public void UpdatingObjectIgnoreGuidIds (IECUpdateableStorage eventGenerator, ECUpdatingObjectEventArgs args)
        {
            // Any hyphen anywhere in the instance id cancels the update, not only a full GUID. For
            // example, "A1B2-C3" is skipped while "12345" passes through. InstanceId must not be
            // null here, because this handler has no catch around the test.
            if (0 <= args.Instance.InstanceId.IndexOf ("-"))
                args.Cancel = true;
        }

        /// <summary>
        /// Event target for DeletingObject to ignore all guid objects
        /// </summary>
        /// <param name="eventGenerator">the storage generating the event</param>
        /// <param name="args">the event arguments</param>
        public void DeletingObjectIgnoreGuidIds (IECDeleteableStorage eventGenerator, ECDeletingObjectEventArgs args)
        {
            // This uses the same hyphen test as UpdatingObjectIgnoreGuidIds, applied to the
            // reference's id. Deletes of ids without a hyphen go ahead untouched.
            if (0 <= args.InstanceReference.InstanceId.IndexOf ("-"))
                args.Cancel = true;
        }

        /// <summary>
        /// Event target for DeletingObject to ignore ALL deletes
        /// </summary>
        /// <param name="eventGenerator">the storage generating the event</param>
        /// <param name="args">the event arguments</param>
        public void DeletingObjectIgnoreAllDeletes (IECDeleteableStorage eventGenerator, ECDeletingObjectEventArgs args)
        {
            // This cancels every delete unconditionally and does not look at the instance
            // reference at all.
            args.Cancel = true;
        }

        /// <summary>
        /// Event target for InsertingObject to trace for debugging
        /// </summary>
        /// <param name="eventGenerator">the storage generating the event</param>
        /// <param name="args">the event arguments</param>
        public void InsertingObjectTrace (IECInsertableStorage eventGenerator, ECInsertingObjectEventArgs args)
        {
            // The catch below swallows every failure, so tracing can never stop or cancel the
            // insert. Such failures include an unset variable, a level that does not parse, and a
            // file that cannot be opened.
            try
            {
                // Tracing stays off unless CONNECTOR_TRACELEVEL is set.
                string level = Environment.GetEnvironmentVariable ("CONNECTOR_TRACELEVEL");
                if (null != level)
                {
                    // The level is parsed with the invariant culture, so it reads the same on any
                    // machine locale. A value such as "abc" throws FormatException, which the
                    // catch absorbs, and no line is written.
                    int intLevel = Int32.Parse (level, NumberFormatInfo.InvariantInfo);
                    // Only positive levels trace. For example, "1" or "5" enable tracing, while
                    // "0" or "-3" leave it off. No level above 1 changes the output.
                    if (intLevel > 0)
                    {
                        // Both variables must be set for anything to be written. A level without a
                        // file name is silently ignored.
                        string filename = Environment.GetEnvironmentVariable ("CONNECTOR_TRACEFILENAME");
                        if (null != filename)
                        {
                            // The second argument opens the file in append mode, so lines from
                            // earlier events and runs are kept. The file is opened and closed for
                            // each event, so every line reaches the disk before the handler
                            // returns.
                            System.IO.StreamWriter file = new System.IO.StreamWriter (filename, true);
                            if (null != file)
                            {
                                // The arrow marks the pre-event side. The "-->" lines pair with
                                // the "<--" lines written by InsertedObjectTrace.
                                file.WriteLine ("--> Inserting with instance id {0} and class {1}", args.Instance.InstanceId,  args.Instance.ClassDefinition.Name);
                                file.Flush ();
                                file.Close ();
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Event target for InsertedObject to trace for debugging
        /// </summary>
        /// <param name="eventGenerator">the storage generating the event</param>
        /// <param name="args">the event arguments</param>
        public void InsertedObjectTrace (IECInsertableStorage eventGenerator, ECInsertedObjectEventArgs args)
        {
            // This has the same guard chain as InsertingObjectTrace, and any failure is swallowed
            // so the completed insert is unaffected.
            try
            {
                string level = Environment.GetEnvironmentVariable ("CONNECTOR_TRACELEVEL");
                if (null != level)
                {
                    int intLevel = Int32.Parse (level, NumberFormatInfo.InvariantInfo);
                    if (intLevel > 0)
                    {
                        string filename = Environment.GetEnvironmentVariable ("CONNECTOR_TRACEFILENAME");
                        if (null != filename)
                        {
                            System.IO.StreamWriter file = new System.IO.StreamWriter (filename, true);
                            if (null != file)
                            {
                                // The "<--" marker closes the "-->" line written for the same
                                // insert.
                                file.WriteLine ("<-- Inserted with instance id {0} and class {1}", args.Instance.InstanceId,  args.Instance.ClassDefinition.Name);
                                file.Flush ();
                                file.Close ();
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Event target for UpdatingObject to trace for debugging
        /// </summary>
        /// <param name="eventGenerator">the storage generating the event</param>
        /// <param name="args">the event arguments</param>
        public void UpdatingObjectTrace (IECUpdateableStorage eventGenerator, ECUpdatingObjectEventArgs args)
        {
            // This has the same environment-driven guard and swallow-all catch as the insert
            // trace. It only writes and never sets Cancel.
            try
            {
                string level = Environment.GetEnvironmentVariable ("CONNECTOR_TRACELEVEL");
                if (null != level)
                {
                    int intLevel = Int32.Parse (level, NumberFormatInfo.InvariantInfo);
                    if (intLevel > 0)
                    {
                        string filename = Environment.GetEnvironmentVariable ("CONNECTOR_TRACEFILENAME");
                        if (null != filename)
                        {
                            System.IO.StreamWriter file = new System.IO.StreamWriter (filename, true);
                            if (null != file)
                            {
                                // The instance id and class name are read from args.Instance. If
                                // either is missing, the catch discards the line instead of
                                // failing the update.
                                file.WriteLine ("--> Updating with instance id {0} and class {1}", args.Instance.InstanceId,  args.Instance.ClassDefinition.Name);
                                file.Flush ();
                                file.Close ();
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Event target for UpdatedObject to trace for debugging
        /// </summary>
        /// <param name="eventGenerator">the storage generating the event</param>
        /// <param name="args">the event arguments</param>
        public void UpdatedObjectTrace (IECUpdateableStorage eventGenerator, ECUpdatedObjectEventArgs args)
        {
            // This is the completion counterpart of UpdatingObjectTrace and is guarded the same
            // way.
            try
            {
                string level = Environment.GetEnvironmentVariable ("CONNECTOR_TRACELEVEL");
                if (null != level)
                {
                    int intLevel = Int32.Parse (level, NumberFormatInfo.InvariantInfo);
                    if (intLevel > 0)
                    {
                        string filename = Environment.GetEnvironmentVariable ("CONNECTOR_TRACEFILENAME");
                        if (null != filename)
                        {
                            System.IO.StreamWriter file = new System.IO.StreamWriter (filename, true);
                            if (null != file)
                            {
                                file.WriteLine ("<-- Updated with instance id {0} and class {1}", args.Instance.InstanceId,  args.Instance.ClassDefinition.Name);
                                file.Flush ();
                                file.Close ();
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Event target for DeletingObject to trace for debugging
        /// </summary>
        /// <param name="eventGenerator">the storage generating the event</param>
        /// <param name="args">the event arguments</param>
        public void DeletingObjectTrace (IECDeleteableStorage eventGenerator, ECDeletingObjectEventArgs args)
        {
            // This has the same guards as the other trace handlers. The data comes from
            // InstanceReference, because delete arguments carry a reference rather than an
            // instance.
            try
            {
                string level = Environment.GetEnvironmentVariable ("CONNECTOR_TRACELEVEL");
                if (null != level)
                {
                    int intLevel = Int32.Parse (level, NumberFormatInfo.InvariantInfo);
                    if (intLevel > 0)
                    {
                        string filename = Environment.GetEnvironmentVariable ("CONNECTOR_TRACEFILENAME");
                        if (null != filename)
                        {
                            System.IO.StreamWriter file = new System.IO.StreamWriter (filename, true);
                            if (null != file)
                            {
                                // Failures reading the reference's id or class land in the catch,
                                // so the delete proceeds regardless.
                                file.WriteLine ("--> Deleting with instance id {0} and class {1}", args.InstanceReference.InstanceId, args.InstanceReference.ClassDefinition.Name);
                                file.Flush ();
                                file.Close ();
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Event target for DeletedObject to trace for debugging
        /// </summary>
        /// <param name="eventGenerator">the storage generating the event</param>
        /// <param name="args">the event arguments</param>
        public void DeletedObjectTrace (IECDeleteableStorage eventGenerator, ECDeletedObjectEventArgs args)
        {
            // This is the completion counterpart of DeletingObjectTrace.
            try
            {
                string level = Environment.GetEnvironmentVariable ("CONNECTOR_TRACELEVEL");
                if (null != level)
                {
                    int intLevel = Int32.Parse (level, NumberFormatInfo.InvariantInfo);
                    if (intLevel > 0)
                    {
                        string filename = Environment.GetEnvironmentVariable ("CONNECTOR_TRACEFILENAME");
                        if (null != filename)
                        {
                            System.IO.StreamWriter file = new System.IO.StreamWriter (filename, true);
                            if (null != file)
                            {
                                // This writes fixed text with no id or class, so it can only be
                                // matched to the preceding "--> Deleting" line by order in the
                                // file.
                                file.WriteLine ("<-- Deleted instance");
                                file.Flush ();
                                file.Close ();
                            }
                        }
                    }
                }
            }
            catch { }
        }
    }



    /// <summary>
    /// Delegate for TranslatingWorkingToPermanent event
    /// </summary>
    /// <param name="eventGenerator">StorageTranslator causing the event.</param>
    /// <param name="args">Argument to the event.</param>
    /// <remarks>Target form is:
    /// <code>void (StorageTranslator eventGenerator, TranslationEventArgs args);</code></remarks>
    public delegate void TranslatingWorkingToPermanent     (StorageTranslator eventGenerator, TranslationEventArgs args);

    /// <summary>
    /// Delegate for TranslatingPermanentToWorking event
    /// </summary>
    /// <param name="eventGenerator">StorageTranslator causing the event.</param>
    /// <param name="args">Argument to the event.</param>
    /// <remarks>Target form is:
    /// <code>void (StorageTranslator eventGenerator, TranslatePermanentToWorkingEventArgs args);</code></remarks>
    public delegate void TranslatingPermanentToWorking     (StorageTranslator eventGenerator, TranslatePermanentToWorkingEventArgs args);

    /// <summary>
    /// Delegate for TranslatedWorkingToPermanent event
    /// </summary>
    /// <param name="eventGenerator">StorageTranslator causing the event.</param>
    /// <param name="args">Argument to the event.</param>
    /// <remarks>Target form is:
    /// <code>void (StorageTranslator eventGenerator, TranslationEventArgs args);</code></remarks>
    public delegate void TranslatedWorkingToPermanent      (StorageTranslator eventGenerator, TranslationEventArgs args);

    /// <summary>
    /// Delegate for TranslatedPermanentToWorking event
    /// </summary>
    /// <param name="eventGenerator">StorageTranslator causing the event.</param>
    /// <param name="args">Argument to the event.</param>
    /// <remarks>Target form is:
    /// <code>void (StorageTranslator eventGenerator, TranslatePermanentToWorkingEventArgs args);</code></remarks>
    public delegate void TranslatedPermanentToWorking      (StorageTranslator eventGenerator, TranslatePermanentToWorkingEventArgs args);


    /// <summary>
    /// Delegate for WorkingToPermanentNewInstanceException event
    /// </summary>
    /// <param name="eventGenerator">StorageTranslator causing the event.</param>
    /// <param name="args">Argument to the event.</param>
    /// <remarks>Target form is:
    /// <code>void (StorageTranslator eventGenerator, TranslationExceptionEventArgs args);</code></remarks>
    public delegate void WorkingToPermanentNewInstanceException (StorageTranslator eventGenerator, TranslationExceptionEventArgs args);

    /// <summary>
    /// Delegate for WorkingToPermanentUpdatedInstanceException event
    /// </summary>
    /// <param name="eventGenerator">StorageTranslator causing the event.</param>
    /// <param name="args">Argument to the event.</param>
    /// <remarks>Target form is:
    /// <code>void (StorageTranslator eventGenerator, TranslationExceptionEventArgs args);</code></remarks>
    public delegate void WorkingToPermanentUpdatedInstanceException (StorageTranslator eventGenerator, TranslationExceptionEventArgs args);

    /// <summary>
    /// Delegate for WorkingToPermanentDeletedInstanceException event
    /// </summary>
    /// <param name="eventGenerator">StorageTranslator causing the event.</param>
    /// <param name="args">Argument to the event.</param>
    /// <remarks>Target form is:
    /// <code>void (StorageTranslator eventGenerator, TranslationExceptionEventArgs args);</code></remarks>
    public delegate void WorkingToPermanentDeletedInstanceException (StorageTranslator eventGenerator, TranslationExceptionEventArgs args);

    /// <summary>
    /// TranslationEventArgs class provides the working and permanent storages of a translation
    /// </summary>
    [Serializable]
    public class TranslationEventArgs : ECCancelableEventArgs
    {
        IECObjectToWorkingStorage               m_workingStorage;
        IECObjectToPermanentStorage             m_permanentStorage;

        /// <summary>
        /// Get the IECObjectToWorkingStorage 
        /// </summary>
        public IECObjectToWorkingStorage        WorkingStorage {get{return m_workingStorage;}}

        /// <summary>
        /// Get the IECObjectToPermanentStorage 
        /// </summary>
        public IECObjectToPermanentStorage      PermanentStorage {get{return m_permanentStorage;}}


        /// <summary>
        /// Constructs an TranslationEventArgs initialized to the working and permant storages.
        /// </summary>
        /// <param name="workingStorage">The working storage object.</param>
        /// <param name="permanentStorage">The permanent storage object.</param>
        public TranslationEventArgs (IECObjectToWorkingStorage workingStorage, IECObjectToPermanentStorage permanentStorage)
        {
            // Both storages are fixed for the life of the arguments. Only derived classes add
            // state that handlers can change.
            m_workingStorage    = workingStorage;
            m_permanentStorage  = permanentStorage;
        }
    };

    /// <summary>
    /// TranslatePermanentToWorkingEventArgs class provides the storages and the selection criteria of a translation
    /// </summary>
    [Serializable]
    public class TranslatePermanentToWorkingEventArgs : TranslationEventArgs
    {
        IECCriteria                             m_criteria;

        /// <summary>
        /// Get the criteria used to select data for the translation 
        /// </summary>
        public IECCriteria                      Criteria {get{return m_criteria;}}

        /// <summary>
        /// Constructs an TranslatePermanentToWorkingEventArgs initialized to the working and permant storages as well as the selection criteria.
        /// </summary>
        /// <param name="workingStorage">The working storage object.</param>
        /// <param name="permanentStorage">The permanent storage object.</param>
        /// <param name="criteria">The select criteria.</param>
        public TranslatePermanentToWorkingEventArgs (IECObjectToWorkingStorage workingStorage, IECObjectToPermanentStorage permanentStorage, IECCriteria criteria) :
                    base (workingStorage, permanentStorage)
        {
            // The criteria are stored as given and may be null. They describe what was selected
            // from permanent storage for this translation.
            m_criteria = criteria;
        }

    };

    /// <summary>
    /// TranslationExceptionEventArgs class provides information about an exception during translation
    /// </summary>
    [Serializable]
    public class TranslationExceptionEventArgs : TranslationEventArgs
    {
        IECInstance                             m_exceptionInstance;
        IECInstanceReference                    m_exceptionReference;
        Exception                               m_exception;
        bool                                    m_failTranslation;
        bool                                    m_retainChangeHistory;

        /// <summary>
        /// Constructs an TranslationExceptionEventArgs initialized to the storages, exception instance,
        /// and exception.
        /// </summary>
        /// <param name="workingStorage">The working storage object.</param>
        /// <param name="permanentStorage">The permanent storage object.</param>
        /// <param name="exception">The exception causing the event.</param>
        /// <param name="failTranslation">Flag indicating whether the translator should fail on the exception.</param>
        public TranslationExceptionEventArgs (IECObjectToWorkingStorage workingStorage, IECObjectToPermanentStorage permanentStorage, Exception exception, bool failTranslation) : 
                    base (workingStorage, permanentStorage)
        {
            // ExceptionInstance and ExceptionReference are not set here and start as null. The
            // raiser fills in whichever one applies after construction.
            m_exception = exception;
            // This is the raiser's initial choice. Handlers may overwrite it through
            // FailTranslation to let translation continue or to stop it.
            m_failTranslation = failTranslation;
            // Change history is updated by default. A handler must set RetainChangeHistory to true
            // to skip that update.
            m_retainChangeHistory = false;
        }

        /// <summary>
        /// Gets or sets the translation exception.
        /// </summary>
        public Exception TranslationException
        {
            get {return m_exception;}
            // The setter lets a handler replace the exception, for example by wrapping it with
            // more context, before the raiser reads it back.
            set {m_exception = value;}
        }

        /// <summary>
        /// Gets or sets a bool value indicating if the translation should fail on the exception.
        /// </summary>
        public bool FailTranslation
        {
            get {return m_failTranslation;}
            // This is read back by the raiser after handlers run, so the last handler to set it
            // decides the outcome.
            set {m_failTranslation = value;}
        }

        /// <summary>
        /// Gets or sets the exception instance.
        /// </summary>
        public IECInstance ExceptionInstance
        {
            // This is null unless the raiser supplied the failing instance. Handlers should test
            // for null before use.
            get {return m_exceptionInstance;}
            set {m_exceptionInstance = value;}
        }

        /// <summary>
        /// Gets or sets the exception reference.
        /// </summary>
        public IECInstanceReference ExceptionReference
        {
            // This is null unless the raiser supplied a reference, which delete failures carry
            // instead of a full instance.
            get {return m_exceptionReference;}
            set {m_exceptionReference = value;}
        }

        /// <summary>
        /// Gets or sets a flag indicating whether to 
        /// skip updating the change history.
        /// </summary>
        public bool RetainChangeHistory
        {
            // True means the change history is left as it is for this failure. The default from
            // the constructor is false.
            get {return m_retainChangeHistory;}
            set {m_retainChangeHistory = value;}
        }
    };

}
