using Syrofen.Domain.DataObjects;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using System;

namespace Syrofen.Domain.LibraryObjects
{
    /// <summary>
    /// XML library broker whose file is a local copy of a ProjectWise document; the base starts
    /// with a null source, set once the document is fetched.
    /// </summary>
    public class ProjectWiseXmlEngineeringLibraryDataBrokerBase : XmlEngineeringLibraryDataBrokerBase
    {
        /// <summary>
        /// Boxed bool, where null means not yet checked; reset by Close and ForceCheckIfAvailable.
        /// </summary>
        object isProjectWiseSourceAvailableCached;
        Document pwDocument;
        ProjectWiseDocumentSpecification pwDocumentSpecification;
        IProjectCloseQuestionHandler pwCloseQuestionHandler;
        ProjectWiseManager projectWiseManager;

        /// <summary>
        /// Open an asset library for a given source
        /// </summary>
        /// <param name="pwSerializedString">The serialized ProjectWise document specification</param>
        public ProjectWiseXmlEngineeringLibraryDataBrokerBase(string pwSerializedString,
                                                              SchemaVersion schemaVersion,
                                                              string engineeringLibraryTypeName,
                                                              IXmlEngineeringLibrarySchemaUpdater schemaUpdater, 
                                                              ProjectWiseManager projectWiseManager, 
                                                              IProjectCloseQuestionHandler pwCloseQuestionHandler)
            : base(null, schemaVersion, engineeringLibraryTypeName, schemaUpdater)
        {
            this.projectWiseManager = projectWiseManager;
            this.pwCloseQuestionHandler = pwCloseQuestionHandler;
            // Source is passed to the base as null because the local path is known only after the
            // document is fetched in Open or CreateEngineeringLibrary.
            pwDocumentSpecification = new ProjectWiseDocumentSpecification(pwSerializedString);
        }

        /// <summary>
        /// Checks if the underlying PW document is available.
        /// </summary>
        public override bool IsSourceAvailable()
        {
            // The server is queried only once until the cache is cleared, so later changes on the
            // server are not seen.
            if (isProjectWiseSourceAvailableCached == null)
            {
                try
                {
                    if (ProjectWiseManager.IsProjectWiseAvailable)
                    {
                        isProjectWiseSourceAvailableCached = ProjectWiseManager.Exists(ProjectWiseDocumentSpecification.DataSourceName, ProjectWiseDocumentSpecification.Folder, ProjectWiseDocumentSpecification.DocumentName, PWSearchType.ByDocumentName, true);
                    }
                    else
                    {
                        isProjectWiseSourceAvailableCached = false;
                    }
                }
                catch (Exception e)
                {
                    TraceLibrary.WriteLine(HmTraceLevel.Release, this, @"IsSourceAvailable", e);
                    // On exception the cache stays null, so the next call queries the server
                    // again.
                    return false;
                }
            }

            return (bool)isProjectWiseSourceAvailableCached;
        }

        /// <summary>
        /// Checks if the underlying asset library is open for editing
        /// </summary>
        public override bool IsEditable
        {
            get
            {
                try
                {
                    // Editable only while this client holds the document checked out.
                    return IsSourceAvailable() && ProjectWiseDocument.IsCheckedOut;
                }
                catch (Exception e)
                {
                    TraceLibrary.WriteLine(HmTraceLevel.Release, this, @"IsEditable", e);
                    return false;
                }
            }
        }

        /// <summary>
        /// Opens the asset library.  The asset library must be opened successfully before any
        /// assets may be accessed or modified.
        /// </summary>
        public override void Open()
        {
            // Returns silently when unavailable, leaving the broker closed; callers need to check
            // IsOpen.
            if (!IsSourceAvailable()) { return; }

            ProjectWiseDocument = ProjectWiseManager.NewDocument(ProjectWiseDocumentSpecification.DataSourceName);
            // The document must both exist and be copied locally before the base opens the local
            // file; otherwise the broker stays closed.
            if (ProjectWiseManager.Exists(ProjectWiseDocumentSpecification.DataSourceName, ProjectWiseDocumentSpecification.Folder, ProjectWiseDocumentSpecification.DocumentName, PWSearchType.ByDocumentName, true) && ProjectWiseDocument.InitializeAndRefreshFile(ProjectWiseDocumentSpecification.Folder, ProjectWiseDocumentSpecification.DocumentName))
            {
                // Source must point at the local copy before base.Open reads it.
                Source = ProjectWiseDocument.LocalPath;
                
                base.Open();
            }
        }


        public override Guid CreateEngineeringLibrary()
        {
            // No existence check here, because the document is being created.
            ProjectWiseDocument = ProjectWiseManager.NewDocument(ProjectWiseDocumentSpecification.DataSourceName);
            ProjectWiseDocument.InitializeAndRefreshFile(ProjectWiseDocumentSpecification.Folder, ProjectWiseDocumentSpecification.DocumentName);
            Source = ProjectWiseDocument.LocalPath;

            return base.CreateEngineeringLibrary();
        }

        /// <summary>
        /// Closes the asset library.  Should be called before disposing the library.
        /// </summary>
        public override void Close(bool allowPrompts)            
        {
            // Checks the field and not the property, since the property getter would create a new
            // document just to close it.
            if (pwDocument != null)
            {
                try
                {
                    if (ProjectWiseDocument.IsCheckedOut)
                    {
                        // Without prompts the result stays LeaveOut, so a checked-out document is
                        // neither checked in nor unlocked.
                        ProjectCloseResult closeResult = ProjectCloseResult.LeaveOut;

                        if (allowPrompts)
                        {
                            closeResult = PromptForCloseBehavior();
                        }

                        if (closeResult == ProjectCloseResult.CheckIn)
                        {
                            ProjectWiseDocument.CheckIn();
                        }
                        else if (closeResult == ProjectCloseResult.Unlock)
                        {
                            ProjectWiseDocument.Unlock();
                        }
                    }

                    // Skipped if check-in or unlock throws, leaving the document reference in
                    // place for a later close.
                    pwDocument = null;
                }
                catch (Exception e)
                {
                    TraceLibrary.WriteLine(HmTraceLevel.Release, this, @"Close", e);
                }
            }

            // Clearing the cache makes the next open check availability on the server again.
            isProjectWiseSourceAvailableCached = null;

            base.Close(allowPrompts);            
        }

        /// <summary>
        /// This methods forces the check for availability of the underlying document.
        /// This method is useful when calling IsSourceAvailable does not invoke the
        /// connection prompting.
        /// </summary>
        public override bool ForceCheckIfAvailable()
        {
            isProjectWiseSourceAvailableCached = null;
            // Allowing login on the data source lets the following availability check open a
            // connection prompt.
            Datasource pwDataSource = ProjectWiseManager.DatasourceNamed(ProjectWiseDocumentSpecification.DataSourceName);

            if (pwDataSource != null)
            {
                pwDataSource.AllowLogin();
            }

            return IsSourceAvailable();
        }

        #region Properties

        /// <summary>
        /// Returns the ProjectWise document that holds the library data.
        /// </summary>
        internal Document ProjectWiseDocument
        {
            get
            {
                if (pwDocument == null)
                {
                    // Created lazily, so reading this property before Open still gives an
                    // uninitialized document.
                    pwDocument = ProjectWiseManager.NewDocument(ProjectWiseDocumentSpecification.DataSourceName);
                }

                return pwDocument;
            }

            set { pwDocument = value; }
        }

        /// <summary>
        /// Override to return engineering library fields and their associated layouts _ this method is only used for flat files.
        /// </summary>
        protected override IField NewEngineeringLibraryField(IFieldType fieldType)
        {
            switch (fieldType.FieldDataType())
            {
                // Handle enumerated list types specially
                case FieldDataType.Collection:
                    return new GenericEngineeringLibraryCollectionField(this, fieldType);

                case FieldDataType.Enumerated:
                    return new GenericEngineeringLibraryEnumeratedField(this, fieldType);

                case FieldDataType.Real:
                    return new GenericEngineeringLibraryUnitizedField(this, fieldType);

                default:
                    return new GenericEngineeringLibraryField(this, fieldType);
            }
        }

        /// <summary>
        /// Override to return engineering library fields and their associated layouts - this method is only used for flat files.
        /// </summary>
        protected override IFieldType NewEngineeringLibraryFieldType(int fieldTypeId, IEnumeratedTypeMember parentEnumeratedTypeMember, IFieldType parentCollectionFieldType)
        {
            return new GenericEngineeringLibraryFieldType(fieldTypeId, this.FieldTypeDataBroker, parentEnumeratedTypeMember, parentCollectionFieldType);
        }

        /// <summary>
        /// Creates a new instance of the field type data broker.
        /// </summary>
        /// 
        protected override IFieldTypeDataBroker NewFieldTypeDataBroker()
        {
            return new GenericEngineeringLibraryFieldTypeDataBroker(MetaDataCache);

        }


        protected override void Dispose(bool disposing)
        {
            // Only the finalizer path drops the document reference here; the disposing path leaves
            // it to the base.
            if (!disposing)
            {
                pwDocument = null;
            }

            base.Dispose(disposing);
        }

        public override bool IsEnumerable
        {
            get { return true; }
        }

        public IProjectCloseQuestionHandler ProjectWiseCloseQuestionHandler
        {
            get { return pwCloseQuestionHandler; }
        }
        #endregion

        private ProjectCloseResult PromptForCloseBehavior()
        {
            if (ProjectWiseCloseQuestionHandler != null)
            {                
                // The handler's answer chooses between check-in, unlock or leaving the document
                // checked out.
                return ProjectWiseCloseQuestionHandler.ShowQuestion(ProjectWiseDocumentSpecification.DocumentName);
            }
            
            // If there is no message handler attached, then simply cancel the close
            return ProjectCloseResult.LeaveOut;
        
        }
        private ProjectWiseDocumentSpecification ProjectWiseDocumentSpecification
        {
            get { return pwDocumentSpecification; }
        }

        private ProjectWiseManager ProjectWiseManager
        {
            get { return projectWiseManager; }
        }
    }
}
