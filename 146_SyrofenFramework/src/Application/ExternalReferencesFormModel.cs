#region Using Directives
using System;
using Syrofen.Domain;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Support;
using Syrofen.ProjectWiseFacade;
using System.Text;
using System.Collections;
using System.IO;
#endregion

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// A form that allows one to add, view, edit, or remove external references.
    /// </summary>
    public class ExternalReferencesFormModel : SyrofenFormModel
    {
        #region Fields

        ExternalReferenceListViewEditorModel m_externalReferenceListViewEditorModel;
        AddExternalReferenceManager m_addExternalReferenceManager;
        EditExternalReferenceManager m_editExternalReferenceManager;
        IEmbeddedStickyObjectManager m_externalReferenceManager;

        IEditField m_ownerTypeField;
        IEditField m_ownerField;
        IEditField m_fullPathField;
        IEditField m_fileXMLField;
        IEditField m_relativePathField;
        IEditField m_descriptionField;

        /// <summary>
        /// 0 means not tied to one element; see FilterOnDomainElementID.
        /// </summary>
        int m_domainElementId;
        int m_domainElementTypeId;
        IMessageHandler m_handlerMessages;
        bool m_boolIsSelectable;

        #endregion // Fields

        #region Constructors

        public ExternalReferencesFormModel(IApplicationModel applicationmodel, IMessageHandler ahandlerMessages)
            : this(applicationmodel, ahandlerMessages, false)
        { }
        /// <summary>
        /// Type id and element id both default to 0, so the list is unfiltered and not tied to any
        /// owner.
        /// </summary>
        public ExternalReferencesFormModel(IApplicationModel applicationmodel, IMessageHandler ahandlerMessages, bool isSelectable)
            : this(applicationmodel, 0, 0, ahandlerMessages, isSelectable)
        { }
        public ExternalReferencesFormModel(IApplicationModel applicationmodel, int domainElementTypeId, int domainElementId, IMessageHandler ahandlerMessages)
            : this(applicationmodel, domainElementTypeId, domainElementId, ahandlerMessages, false) { }

        public ExternalReferencesFormModel(IApplicationModel applicationmodel, int domainElementTypeId, int domainElementId, IMessageHandler ahandlerMessages, bool isSelectable)
            : base("ExternalReferencesFormModel", applicationmodel)
        {
            m_domainElementTypeId = domainElementTypeId;
            m_domainElementId = domainElementId;
            m_handlerMessages = ahandlerMessages;
            m_boolIsSelectable = isSelectable;
        }

        #endregion // Constructors
        /// <summary>
        /// Notifies the form when project properties change.
        /// </summary>
        public IProjectEventChannel ProjectEventChannel
        {
            get
            {
                // The project manager doubles as the event channel, so subscribers hear all
                // project events it raises.
                return DomainApplicationModel.ProjectManager;
            }
        }
        /// <summary>
        /// Returns the list of external references. 
        /// </summary>
        public ExternalReferenceListViewEditorModel ExternalReferenceListViewEditorModel
        {
            get
            {
                if (m_externalReferenceListViewEditorModel == null)
                {
                    m_externalReferenceListViewEditorModel = NewExternalReferenceListViewEditorModel();
                }
                return m_externalReferenceListViewEditorModel;
            }
        }
        /// <summary>
        /// Returns the id of the domain element that the external references are associated with.
        /// If this property and DomainElementID are less than zero, then external references are associated
        /// with the project itself.
        /// </summary>
        public int DomainElementTypeID
        {
            get
            {
                return m_domainElementTypeId;
            }
        }
        /// <summary>
        /// Returns the id of the domain element that the external reference are associated with.
        /// If this property and DomainElementTypeID are both less than zero, then external references
        /// are associated with the project itself.
        /// </summary>
        public int DomainElementID
        {
            get
            {
                return m_domainElementId;
            }
        }
        /// <summary>
        /// Returns the label (i.e. title) that identifies the external reference's owner. May
        /// equal the label that identifies the project.
        /// </summary>
        public string DomainElementLabel
        {
            get
            {
                IModelingElementManager manager = DomainDataSet.DomainElementManager(this.DomainElementTypeID);
                // The owner element must implement IEditLabeled, or this cast throws
                // InvalidCastException. The type id selects the manager and the element id selects
                // the element within it.
                IEditLabeled edit_labeled = (IEditLabeled)manager.Element(this.DomainElementID);
                return edit_labeled.Label;
            }
        }
        /// <summary>
        /// Returns a string that describes external references owner type.
        /// </summary>
        public string DomainElementTypeName
        {
            get
            {
                // The standard type name serves as a key into the current text table, so the
                // returned name is the localized one.
                return TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(this.DomainElementTypeID)];
            }
        }
        /// <summary>
        /// Returns true if the list of external references is narrowed to those that are associated with
        /// a domain element (i.e. owner); returns false if the list is equal to all external references.
        /// </summary>
        public bool FilterOnDomainElementID
        {
            get
            {
                // Only a positive id narrows the list. The constructors without an element pass 0,
                // which shows every external reference.
                return m_domainElementId > 0;
            }
        }
        /// <summary>
        /// Returns true if the form should be used to select an external reference; returns false
        /// if the form should be used to edit the external reference list. This property affects
        /// which controls are displayed.
        /// </summary>
        public bool IsSelectable
        {
            get
            {
                return m_boolIsSelectable;
            }
        }
        /// <summary>
        /// Creates a new form that, when shown, allows one to add a new external reference.
        /// </summary>
        /// <returns>The new form.</returns>
        public AddExternalReferenceFormModel NewAddExternalReferenceFormModel(IFeaturesSupportedByPlatform featuresSupported)
        {
            // Each call builds a fresh editor model, but all of them share the single cached
            // AddExternalReferenceManager.
            return new AddExternalReferenceFormModel(ApplicationModel, this, NewAddExternalReferenceEditorModel(), featuresSupported);
        }

        /// <summary>
        /// Creates a new form that, when shown, allows one to edit the external reference at the active position.
        /// </summary>
        /// <returns>The new form.</returns>
        public EditExternalReferenceFormModel NewEditExternalReferenceFormModel()
        {
            // Same pattern as the add form: each call gets a new editor model over the one cached
            // EditExternalReferenceManager.
            return new EditExternalReferenceFormModel(ApplicationModel, this, NewEditExternalReferenceEditorModel());
        }
        /// <summary>
        /// Adds a new external reference to the list. This sets the active position to the new
        /// external reference. This method does not fire events.
        /// </summary>
        /// <returns>The position of the new external reference.</returns>
        public int AddExternalReference()
        {
            // The new row becomes the active position, and its position is returned so callers can
            // fill it through SetDataAtPosition.
            return ExternalReferenceListViewEditorModel.AddNew();
        }
        /// <summary>
        /// Edits the external reference at the specified position.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="fileProxy">Contains all information needed to load and save the file.</param>
        /// <param name="description">A brief description of the file.</param>
        public void EditExternalReference(int position, IFileProxy fileProxy, string description)
        {
            if (position < 0)
            {
                return;
            }

            // Editing changes only the file and description. The owner set when the reference was
            // added is kept.
            SetDataAtPosition(position, fileProxy, description);
        }

        /// <summary>
        /// Deletes the external reference at the active position.
        /// </summary>
        public void DeleteExternalReference()
        {
            DeleteExternalReference(ExternalReferenceListViewEditorModel.Position);
        }
        /// <summary>
        /// Deletes the external reference at the specified position. This method fires events.
        /// </summary>
        /// <param name="position">The position.</param>
        public void DeleteExternalReference(int position)
        {
            // Out-of-range positions are ignored. This includes -1 when no row is active, so
            // deleting with an empty selection is a no-op.
            if (position < 0 || position >= ExternalReferenceListViewEditorModel.Count)
            {
                return;
            }

            // RemoveIndices takes a list of positions, so the single position is wrapped in a
            // one-element list.
            ArrayList arrayListIndicies = new ArrayList(1);
            arrayListIndicies.Add(position);
            ExternalReferenceListViewEditorModel.RemoveIndices(arrayListIndicies);
        }
        /// <summary>
        /// Views the active external reference with the appropriate viewing application. This method
        /// launches a viewing application.
        /// </summary>
        public void ViewExternalReference()
        {
            int elementId = ExternalReferenceListViewEditorModel.ElementId;
            // An id of zero or less means no row is active, and nothing is opened.
            if (elementId <= 0)
            {
                return;
            }

            object xmlObject = FileXMLField.GetValue(elementId);

            // A stored serialized proxy takes priority. When it is missing or empty, a local file
            // proxy is built from the stored full path and serialized, so that both cases go
            // through the same deserialization below.
            if (xmlObject == null || ((string)xmlObject).Length == 0)
            {
                // This looks the field up by name again rather than through FullPathField. It is
                // the same column that NewFullPathField returns.
                IField fullPathField = ExternalReferenceManager.EmbeddedStickyObjectField("HMIEmbeddedStickyObjectFullPath");
                xmlObject = (string)fullPathField.GetValue(elementId);
                IFileProxy fileProxy = new LocalFileProxy((string)xmlObject , true);
                xmlObject = fileProxy.Serialize();
            }

            // After the fallback, xmlObject holds the result of Serialize, so this check applies
            // to the rebuilt value too.
            if (xmlObject != null)
            {
                string fileXML = (string)xmlObject;

                IFileProxy fileProxy = FileProxyFactory.CreateAndDeserialize(fileXML, false, false);

                ViewExternalReference(fileProxy);
            }
        }
        /// <summary>
        /// Views the specified file proxy with the appropriate viewing application. This method
        /// launches a viewing application.
        /// </summary>
        /// <param name="fileProxy">The file proxy to view.</param>
        public void ViewExternalReference(IFileProxy fileProxy)
        {
            try
            {
                // The viewer is started only when a proxy exists and EnsureFileIsUpToDate reports
                // success. A false result ends the call without any message. Process.Start with a
                // bare file name opens the file through its shell association, so an extension
                // with no associated program throws here.
                if (fileProxy != null && fileProxy.EnsureFileIsUpToDate())
                    System.Diagnostics.Process.Start(fileProxy.LocalFileName);
            }
            catch (Exception)
            {
                // Any exception from the launch is swallowed. The warning dialog is suppressed
                // while unit tests run, so tests never block on a modal message, and it is also
                // skipped when no message handler was supplied.
                if (!TestUnitPermission.IsTestUnitRunning())
                {
                    if (MessageHandler != null)
                        MessageHandler.ShowWarning(TextManager.Current["invalidFileExtensionMessage", fileProxy.ToString()]);
                }
            }
        }
        /// <summary>
        /// Releases all resources associated with this form.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
        }
        /// <summary>
        /// Sets the attributes of the specified external reference. This method does not fire events.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="ownerType">The owner type.</param>
        /// <param name="owner">The owner id.</param>
        /// <param name="fileProxy">Contains all information needed to load and save the file.</param>
        /// <param name="description">A brief description of the file.</param>
        public void SetDataAtPosition(int position, int ownerType, int owner, ProjectWiseFacade.IFileProxy fileProxy, string description)
        {
            if (position < 0) return;

            // Positions index the list view, while the fields are keyed by element id, so each
            // write first maps the position to its element id. Negative positions return without
            // writing anything.
            int that_elementid = ExternalReferenceListViewEditorModel.ElementIdAt(position);

            IEmbeddedStickyObject stickyObject = (IEmbeddedStickyObject)ExternalReferenceManager.Element(that_elementid);

            OwnerTypeField.SetValue(stickyObject.Id, ownerType);
            // An owner id of 0 is stored as null, meaning no owner. Any other id is boxed and
            // stored as is.
            OwnerField.SetValue(stickyObject.Id, owner == 0 ? null : owner);
            // A null proxy clears the serialized form to null but the full path to an empty
            // string. Readers must treat both null and empty as absent; ViewExternalReference does
            // this.
            FileXMLField.SetValue(stickyObject.Id, fileProxy != null ? fileProxy.Serialize() : null);
            FullPathField.SetValue(stickyObject.Id, fileProxy != null ? fileProxy.ToString() : string.Empty);
            string relPath = string.Empty;
            if (fileProxy != null)
            {
                // The relative path is computed against the process's current directory at the
                // moment of the call. The same file can therefore be stored with different
                // relative paths if the working directory has changed. A null LocalFileName is
                // treated as an empty string.
                relPath = DirectoryLibrary.GetRelativePath(fileProxy.LocalFileName != null ? fileProxy.LocalFileName : string.Empty,
                                                           Directory.GetCurrentDirectory(), Path.DirectorySeparatorChar);
            }
            RelativePathField.SetValue(stickyObject.Id, relPath);
            DescriptionField.SetValue(stickyObject.Id, description);
        }
        /// <summary>
        /// Sets the file XML, full path, and description attributes of the specified external reference.
        /// This method does not fire events.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="fileProxy">Contains all information needed to load and save the file.</param>
        /// <param name="description">A brief description of the file.</param>
        public void SetDataAtPosition(int position, IFileProxy fileProxy, string description)
        {
            if (position < 0) return;

            int that_elementid = ExternalReferenceListViewEditorModel.ElementIdAt(position);

            IEmbeddedStickyObject stickyObject = (IEmbeddedStickyObject)ExternalReferenceManager.Element(that_elementid);

            // This overload writes only the file fields and description. Owner type and owner are
            // left as they are.
            FileXMLField.SetValue(stickyObject.Id, fileProxy != null ? fileProxy.Serialize() : null);
            FullPathField.SetValue(stickyObject.Id, fileProxy != null ? fileProxy.ToString() : string.Empty);
            string relPath = string.Empty;
            if (fileProxy != null)
            {
                relPath = DirectoryLibrary.GetRelativePath(fileProxy.LocalFileName != null ? fileProxy.LocalFileName : string.Empty, 
                                                           Directory.GetCurrentDirectory(), Path.DirectorySeparatorChar);
            }
            RelativePathField.SetValue(stickyObject.Id, relPath);
            DescriptionField.SetValue(stickyObject.Id, description);
        }
        /// <summary>
        /// Sets the owner type and owner id attributes of the specified external reference.
        /// This method does not fire events.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="ownerType">The owner type.</param>
        /// <param name="owner">The owner id.</param>
        public void SetDataAtPosition(int position, int ownerType, int owner)
        {
            if (position < 0) return;

            int that_elementid = ExternalReferenceListViewEditorModel.ElementIdAt(position);

            IEmbeddedStickyObject stickyObject = (IEmbeddedStickyObject)ExternalReferenceManager.Element(that_elementid);

            // The owner type is always written. The owner id follows the same 0-means-null rule as
            // the full overload.
            OwnerTypeField.SetValue(stickyObject.Id, ownerType);
            OwnerField.SetValue(stickyObject.Id, owner == 0 ? null : owner);
        }
        /// <summary>
        /// Create a new editor model to use when adding a new external reference.
        /// </summary>
        /// <returns>A new editor model for the Add External Reference form.</returns>
        protected virtual AddExternalReferenceEditorModel NewAddExternalReferenceEditorModel()
        {
            return new AddExternalReferenceEditorModel(AddExternalReferenceManager, CurrentNumericPresentationManager, DomainDataSet);
        }
        /// <summary>
        /// Fires the SingleSelectionStarted event.
        /// </summary>
        protected void OnSingleSelectionStarted()
        {
            // Nothing happens when there are no subscribers. The sender is this form and the event
            // carries no data.
            if (SingleSelectionStarted != null)
            {
                SingleSelectionStarted(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Fires the SingleSelectionEnded event.
        /// </summary>
        protected void OnSingleSelectionEnded()
        {
            if (SingleSelectionEnded != null)
            {
                SingleSelectionEnded(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Fires when the user has started selecting a single external reference, in which case the user is
        /// inside another form.
        /// </summary>
        public event EventHandler SingleSelectionStarted;
        /// <summary>
        /// Fires when the user has ended selecting a single external reference.
        /// </summary>
        public event EventHandler SingleSelectionEnded;
        /// <summary>
        /// Returns the domain data set.
        /// </summary>
        protected IDomainDataSet DomainDataSet
        {
            get
            {
                // The current project must be an IDomainProject, or this cast throws. It is read
                // on every access, so it always reflects the project that is current now.
                return ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet;
            }
        }
        #region Properties

        IEmbeddedStickyObjectManager ExternalReferenceManager
        {
            get
            {
                // The manager is taken from the current project's data set on first access and
                // then kept for the life of this form. A project opened later is not picked up.
                if (m_externalReferenceManager == null)
                {
                    m_externalReferenceManager = NewExternalReferenceManager();
                }
                return m_externalReferenceManager;
            }
        }
        /// <summary>
        /// Manages interactions with this form.
        /// </summary>
        protected AddExternalReferenceManager AddExternalReferenceManager
        {
            get
            {
                if (m_addExternalReferenceManager == null)
                {
                    m_addExternalReferenceManager = NewAddExternalReferenceManager();
                }
                return m_addExternalReferenceManager;
            }
        }
        EditExternalReferenceManager EditExternalReferenceManager
        {
            get
            {
                if (m_editExternalReferenceManager == null)
                {
                    m_editExternalReferenceManager = NewEditExternalReferenceManager();
                }
                return m_editExternalReferenceManager;
            }
        }

        /// <summary>
        /// All field getters create their field on first use and reuse it afterwards. They depend
        /// on ExternalReferenceManager, so they too stay bound to the project that was current at
        /// first access.
        /// </summary>
        IEditField OwnerTypeField
        {
            get
            {
                if (m_ownerTypeField == null)
                {
                    m_ownerTypeField = NewOwnerTypeField();
                }
                return m_ownerTypeField;
            }
        }
        IEditField OwnerField
        {
            get
            {
                if (m_ownerField == null)
                {
                    m_ownerField = NewOwnerField();
                }
                return m_ownerField;
            }
        }
        IEditField FullPathField
        {
            get
            {
                if (m_fullPathField == null)
                {
                    m_fullPathField = NewFullPathField();
                }
                return m_fullPathField;
            }
        }
        IEditField FileXMLField
        {
            get
            {
                if (m_fileXMLField == null)
                {
                    m_fileXMLField = NewFileXMLField();
                }
                return m_fileXMLField;
            }
        }
        IEditField RelativePathField
        {
            get
            {
                if (m_relativePathField == null)
                {
                    m_relativePathField = NewRelativePathField();
                }
                return m_relativePathField;
            }
        }
        IEditField DescriptionField
        {
            get
            {
                if (m_descriptionField == null)
                {
                    m_descriptionField = NewDescriptionField();
                }
                return m_descriptionField;
            }
        }

        IMessageHandler MessageHandler
        {
            get
            {
                return m_handlerMessages;
            }
        }
        #endregion

        #region Constructors

        ExternalReferenceListViewEditorModel NewExternalReferenceListViewEditorModel()
        {
            // DomainElementID is handed to the list model, so the list shows only that element's
            // references when the id is positive. The list also shares the current project's undo
            // manager.
            return new ExternalReferenceListViewEditorModel("ExternalReferenceListViewEditorModel", 8, ExternalReferenceManager,
                CurrentNumericPresentationManager, DomainApplicationModel.SupportElementEventChannel,
                ProjectApplicationModel.ProjectManager.CurrentProject.UndoManager, ((IDomainProject)ProjectApplicationModel.ProjectManager.CurrentProject), DomainElementID);
        }
        EditExternalReferenceEditorModel NewEditExternalReferenceEditorModel()
        {
            return new EditExternalReferenceEditorModel(EditExternalReferenceManager, CurrentNumericPresentationManager);
        }

        AddExternalReferenceManager NewAddExternalReferenceManager()
        {
            // The data set is captured when the manager is first created, which is when the first
            // add form or add editor model is built.
            return new AddExternalReferenceManager(((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet);
        }
        EditExternalReferenceManager NewEditExternalReferenceManager()
        {
            return new EditExternalReferenceManager();
        }

        IEmbeddedStickyObjectManager NewExternalReferenceManager()
        {
            return DomainDataSet.EmbeddedStickyObjectManager;
        }
        IEditField NewOwnerTypeField()
        {
            // Unlike the other fields, the owner type is a standalone field object built over the
            // data set, not a column fetched from the sticky object manager.
            return new ExternalReferenceOwnerTypeField("AddExternalReferenceData.OwnerType", "ownerType", "Owner", null, DomainDataSet);
        }
        IEditField NewOwnerField()
        {
            // The owner id is kept in the domain element id column of the sticky object.
            return (IEditField)ExternalReferenceManager.EmbeddedStickyObjectField("HMIEmbeddedStickyDomainElementID");
        }
        IEditField NewFullPathField()
        {
            return (IEditField)ExternalReferenceManager.EmbeddedStickyObjectField("HMIEmbeddedStickyObjectFullPath");
        }
        IEditField NewFileXMLField()
        {
            // The connection string column holds the serialized file proxy that
            // ViewExternalReference deserializes.
            return (IEditField)ExternalReferenceManager.EmbeddedStickyObjectField("HMIEmbeddedStickyObjectConnectionString");
        }
        IEditField NewRelativePathField()
        {
            return (IEditField)ExternalReferenceManager.EmbeddedStickyObjectField("HMIEmbeddedStickyObjectRelativePath");
        }
        IEditField NewDescriptionField()
        {
            // The description is kept in the generic Notes field of the modeling element, not in a
            // sticky object column.
            return (IEditField)ExternalReferenceManager.ModelingElementField("Notes");
        }

        string RemoveInvalidCharsFromPath(string path)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in path.ToCharArray())
            {
                switch (c)
                {
                    case '*': continue;
                    case '?': continue;
                }

                switch (c)
                {
                    case '"': continue;
                    case '<': continue;
                    case '>': continue;
                    case '|': continue;
                }

                sb.Append(c);
            }

            return sb.ToString();
        }

        #endregion
    }
}
