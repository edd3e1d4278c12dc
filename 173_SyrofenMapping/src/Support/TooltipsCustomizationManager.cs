using System;
using System.IO;
using System.Xml;
using Syrofen.Domain;
using Syrofen.Mapping.Adapting;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;


namespace Syrofen.Mapping.Support {
    /// <summary>
    /// Manages TooltipsCustomizations for the corresponding workspace manager
    /// </summary>
    public class TooltipsCustomizationManager : IWorkspaceTooltipsManager {

        #region private members

        private WorkspaceManagerType m_managerType;
        private IDomainApplicationModel m_domainApplicationModel;
        /// <summary>
        /// Seeded with a random ID in the constructor; GetNextElementID overwrites it on every
        /// call.
        /// </summary>
        private int m_intNextElementID;
        /// <summary>
        /// Both the id map and the id list must be updated together; the map answers existence
        /// checks and the list keeps element order.
        /// </summary>
        private IHmIDToObjectDictionary m_elementIdsMap;
        /// <summary>
        /// The last deleted element and its ID are kept, but Restore does nothing with them.
        /// </summary>
        private int m_intLastDeletedID;
        private IWorkspaceTooltipsElement m_deletedWorkspace;
        private bool m_boolExpanded;
        /// <summary>
        /// An active ID of -1 means no workspace is active; Delete resets it to -1 when the active
        /// workspace is removed.
        /// </summary>
        private int m_localActiveWorkspaceID;
        private WorkspaceManagerType m_localActiveWorkspaceManagerType;
        private bool m_boolIsEditable = true;
        private Random m_randomIDGenerator;
        private HmIDCollection m_elementIds;
        private HmIDCollection DOMAIN_ELEMENT_TYPE_IDS;


        #endregion

        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public TooltipsCustomizationManager(WorkspaceManagerType managerType, IDomainApplicationModel domainApplicationModel, bool isEditable) {
            m_managerType = managerType;
            m_domainApplicationModel = domainApplicationModel;
            // Random.Next(1, Int32.MaxValue) returns a value from 1 to Int32.MaxValue - 1, so
            // generated IDs are always positive. Negative IDs such as -1, -2 and -3 are left for
            // the root parents.
            m_intNextElementID = RandomIDGenerator.Next(1, Int32.MaxValue);
            this.m_boolIsEditable = isEditable;
        }

        #endregion

        #region IWorkspaceTooltipsManager Members

        /// <summary>
        /// throws invalid operation exception. Required for IModelingElementManager interface
        /// </summary>
        /// <returns></returns>
        public int Add() {
            // Plain Add always throws; a workspace needs a type and label, so callers must use the
            // overloads.
            throw new InvalidOperationException("Use Add(WorkspaceType workspaceType, String label)");
        }

        /// <summary>
        /// adds a new workspace to root level within the manager
        /// </summary>
        /// <param name="workspaceType"></param>
        /// <param name="label"></param>
        /// <returns></returns>
        public int Add(WorkspaceType workspaceType, string label) {
            int elementID = GetNextElementID();
            IWorkspaceTooltipsElement tooltipsWorkspace = new WorkspaceTooltips(elementID, "WorkspaceTooltips", workspaceType, this);
            tooltipsWorkspace.Label = label;
            // The new workspace has no parent set here; BaseElements finds it only if its default
            // ParentID equals this manager's root ID.
            ElementIdMap[elementID] = tooltipsWorkspace;
            ElementIds.Add(elementID);
            return elementID;
        }

        /// <summary>
        /// adds a new Tooltips Workspace to the manager
        /// </summary>
        /// <param name="parentID"></param>
        /// <param name="workspaceType"></param>
        /// <param name="label"></param>
        /// <returns></returns>
        public int Add(int parentID, WorkspaceType workspaceType, String label) {
            int elementID = GetNextElementID();
            IWorkspaceTooltipsElement tooltipsWorkspace = new WorkspaceTooltips(elementID, "WorkspaceTooltips", workspaceType, this);
            tooltipsWorkspace.Label = label;
            // The parent ID is stored as given and never checked against the manager.
            tooltipsWorkspace.ParentID = parentID;
            ElementIdMap[elementID] = tooltipsWorkspace;
            ElementIds.Add(elementID);
            return elementID;
        }

        /// <summary>
        /// Adds a copy of an existing IWorkspaceTooltipsElement to the manager
        /// </summary>
        /// <param name="workspace"></param>
        /// <returns></returns>
        public int Add(IWorkspaceTooltipsElement workspace) {
            // The element is stored under its own ID. A duplicate ID overwrites the map entry but
            // adds a second entry to the id list.
            ElementIdMap[workspace.Id] = workspace;
            ElementIds.Add(workspace.Id);
            return workspace.Id;
        }

        /// <summary>
        /// removes all IWorkspaceTooltipsElement from the manager
        /// </summary>
        public void Clear() {
            // The IDs are copied first, because Delete removes entries from the same collection
            // while this loop walks it.
            HmIDCollection ids = ElementIDs();
            int[] idsToDelete = new int[ids.Count];
            for (int i = 0; i < ids.Count; i++) {
                idsToDelete[i] = ids[i];
            }
            for (int i = 0; i < idsToDelete.Length; i++) {
                Delete(idsToDelete[i]);
            }
            // The list should already be empty after the deletes; clearing it again also drops any
            // duplicate IDs whose map entry was removed earlier.
            ElementIds.Clear();
        }

        /// <summary>
        /// deletes a workspace of the specified id
        /// </summary>
        /// <param name="id"></param>
        public void Delete(int id) {
            // An unknown ID is ignored. Children are deleted first, depth-first, so a whole
            // subtree is removed and no child is left pointing at a missing parent.
            if (Exists(id)) {
                ModelingElementCollection elements = ChildrenOfElement(id);
                for (int i = 0; i < elements.Count; i++) {
                    // This reads by index from a separate children collection built before the
                    // loop, so removing elements from the manager does not shift it.
                    this.Delete(elements[i].Id);
                }
                // After a recursive delete, this holds the parent, since it is deleted last.
                m_deletedWorkspace = (IWorkspaceTooltipsElement)ElementIdMap[id];
                m_intLastDeletedID = id;
                ElementIdMap.Remove(id);
                ElementIds.Remove(id);
                if (id == m_localActiveWorkspaceID) {
                    m_localActiveWorkspaceID = -1;
                }
            }
        }

        /// <summary>
        /// copies a workspace of the specified id, the copy will be added to the same parent as the original
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int Copy(int id) {
            IWorkspaceTooltipsElement original = (IWorkspaceTooltipsElement)Element(id);
            // The copy keeps whatever ID and parent Clone gives it. If that ID matches an existing
            // element, the map entry is overwritten.
            IWorkspaceTooltipsElement copy = (IWorkspaceTooltipsElement)original.Clone();
            ElementIdMap[copy.Id] = copy;
            ElementIds.Add(copy.Id);
            return copy.Id; ;
        }

        /// <summary>
        /// returns the  workspace of the specified id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public IModelingElement Element(int id) {
            if (Exists(id)) {
                return (IModelingElement)ElementIdMap[id];
            }
            return null;
        }

        /// <summary>
        /// returns all elements within the manager /// </summary>
        /// <returns></returns>
        public ModelingElementCollection Elements() {
            // The collection is sized to the map count, and elements are added in id-list order,
            // which is the order Write stores them.
            ModelingElementCollection elements = new ModelingElementCollection(this.Count);
            for (int i = 0; i < ElementIds.Count; i++) {
                elements.Add(Element(ElementIds[i]));
            }
            return elements;
        }

        /// <summary>
        /// not implemented here
        /// </summary>
        /// <param name="id"></param>
        public void Restore(int id) {
        }

        /// <summary>
        /// updates workspace if it is within the manager already
        /// </summary>
        /// <param name="workspace"></param>
        public void UpdateWorkspace(IWorkspaceTooltipsElement workspace) {
            if (Exists(workspace.Id)) {
                // An element that is not already present is ignored, never added.
                ElementIdMap[workspace.Id] = workspace;
            }
        }

        /// <summary>
        /// returns wether or not the element is within the manager
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool Exists(int id) {
            return ElementIdMap.Contains(id);
        }

        /// <summary>
        /// return all children for the specified parent, in this case returns all children of the workspace mirroring for the parentId specified
        /// </summary>
        /// <param name="parentID"></param>
        /// <returns></returns>
        public ModelingElementCollection ChildrenOfElement(int parentID) {
            ModelingElementCollection children = new ModelingElementCollection(this.Count);
            for (int i = 0; i < ElementIds.Count; i++) {
                // This cast throws if any stored element is not an ITreeElement. The scan visits
                // every element, so a full tree walk is quadratic in the element count.
                ITreeElement element = (ITreeElement)this.Element(ElementIds[i]);
                if (element.ParentID == parentID) {
                    children.Add(element);
                }
            }
            return children;
        }

        /// <summary>
        /// returns the baseline children of the tooltips manager
        /// </summary>
        /// <returns></returns>
        public ModelingElementCollection BaseElements() {
            // Each manager type has its own root parent ID: -1 for project, -2 for shared, -3 for
            // predefined. Any other type gets an empty collection.
            switch (this.WorkspaceManagerType) {
                case WorkspaceManagerType.Project:
                    return ChildrenOfElement(-1);

                case WorkspaceManagerType.Shared:
                    return ChildrenOfElement(-2);

                case WorkspaceManagerType.FactoryDefined:
                    return ChildrenOfElement(-3);
            }
            return new ModelingElementCollection();
        }

        /// <summary>
        /// returns all the ids of all elements within the manager
        /// </summary>
        /// <returns></returns>
        public HmIDCollection ElementIDs() {
            // The live internal collection is returned, not a copy.
            return ElementIds;
        }

        /// <summary>
        /// Mimics the corresponding property within IUnitsManager.
        /// This prevents the calling code from having to cast based on
        /// WorkspaceManagerType
        /// </summary>
        /// <returns></returns>
        public FieldCollection SupportedFields() {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Mimics the corresponding property within IUnitsManager.
        /// This prevents the calling code from having to cast based on
        /// WorkspaceManagerType
        /// </summary>
        /// <returns></returns>
        public IField ModelingElementField(string fieldName) {
            throw new NotSupportedException();
        }


        #endregion

        #region IStorageAtom Members

        /// <summary>
        /// writes all workspaces within the manager to the stream
        /// </summary>
        /// <param name="astream"></param>
        public void Write(IStorageWriteStream astream) {
            IStorageXmlWriteStream stream = (IStorageXmlWriteStream)astream;
            // The attribute names written here must match those read back in Read for version 2.
            stream.WriteAttribute("TooltipWorkspaceManagerType", (int)this.WorkspaceManagerType);
            stream.WriteAttribute("Expanded", Expanded);
            stream.WriteAttribute("ActiveTooltipWorkspaceManagerType", (int)LocalActiveWorkspaceManagerType);
            stream.WriteAttribute("ActiveWorkspaceID", LocalActiveWorkspaceID);

            // The count written must match the number of child elements that follow, since Read
            // loops exactly this many times.
            stream.WriteAttribute("TooltipWorkspaceElementCount", ElementIDs().Count);
            ModelingElementCollection elements = this.Elements();
            foreach (IModelingElement element in elements) {
                IWorkspaceTooltipsElement tooltipsElement = (IWorkspaceTooltipsElement)element;
                stream.WriteStartElement("TooltipWorkspaceElement");
                tooltipsElement.Write(astream);
                stream.WriteEndElement();
            }
        }

        /// <summary>
        /// reads all workspaces within the manager from the stream
        /// </summary>
        /// <param name="astream"></param>
        /// <param name="version"></param>
        public void Read(IStorageReadStream astream, int version) {
            // Version 1 files use different attribute names and nesting, so they take a separate
            // path.
            if (version == 1) {
                this.ReadVersion1(astream);
                return;
            }
            IStorageXmlReadStream stream = (IStorageXmlReadStream)astream;
            // Reading overwrites the manager type given to the constructor with the one stored in
            // the file.
            m_managerType = (WorkspaceManagerType)stream.ReadIntAttribute("TooltipWorkspaceManagerType", (int)WorkspaceManagerType.Project);
            Expanded = stream.ReadBooleanAttribute("Expanded", false);
            LocalActiveWorkspaceManagerType = (WorkspaceManagerType)stream.ReadIntAttribute("ActiveTooltipWorkspaceManagerType", (int)WorkspaceManagerType.Project);
            LocalActiveWorkspaceID = stream.ReadIntAttribute("ActiveWorkspaceID", -1);
            // ReadIntAttribute is called here with no default value, unlike the other attributes.
            int count = stream.ReadIntAttribute("TooltipWorkspaceElementCount");
            for (int i = 0; i < count; i++) {
                // This skips end-element nodes left by the previous child, so each pass stops on
                // the next start element.
                do {
                    stream.NextContentNode();
                } while (stream.NodeType == XmlNodeType.EndElement);
                IWorkspaceTooltipsElement element = new WorkspaceTooltips(this);
                element.Read(astream, version);

                // Elements are added with the IDs they were saved with; no new IDs are generated
                // on read.
                this.Add(element);
            }
        }

        /// <summary>
        /// reads the 'VERSION 1' structure formatted stream
        /// </summary>
        /// <param name="astream"></param>
        public void ReadVersion1(IStorageReadStream astream) {
            IStorageXmlReadStream stream = (IStorageXmlReadStream)astream;
            m_managerType = (WorkspaceManagerType)stream.ReadIntAttribute("TooltipsWorkspaceManagerType", (int)WorkspaceManagerType.Project);
            Expanded = stream.ReadBooleanAttribute("Expanded", false);
            LocalActiveWorkspaceID = stream.ReadIntAttribute("ActiveWorkspaceId", -1);
            LocalActiveWorkspaceManagerType = (WorkspaceManagerType)stream.ReadIntAttribute("ActiveWorkspaceManagerType", (int)WorkspaceManagerType.Project);
            int count = stream.ReadIntAttribute("Count");
            // Version 1 nests definitions under each workspace. Every NextContentNode call below
            // steps past one start or end node, so these calls must stay in step with the file's
            // structure.
            stream.NextContentNode();
            for (int i = 0; i < count; i++) {
                stream.NextContentNode();
                WorkspaceType workspaceType = (WorkspaceType)stream.ReadIntAttribute("WorkspaceType", (int)WorkspaceType.Workspace);
                int id = stream.ReadIntAttribute("ID", 0);
                int parentId = stream.ReadIntAttribute("ParentID", -1);
                bool expanded = stream.ReadBooleanAttribute("Expanded", false);
                string label = stream.ReadStringAttribute("Label", string.Empty);

                IWorkspaceTooltipsElement workspace = new WorkspaceTooltips(id, "WorkspaceTooltipsElement", workspaceType, this);
                workspace.Label = label;
                workspace.Expanded = expanded;
                workspace.ParentID = parentId;

                    int tooltipsCustomizationsCount = stream.ReadIntAttribute("TooltipsCustomizationsCount", 0);
                    stream.NextContentNode();
                    for (int j = 0; j < tooltipsCustomizationsCount; j++) {
                        stream.NextContentNode();
                        // Old element type IDs are mapped to current ones before they are stored,
                        // the same as TooltipsDefinition.Read does.
                        int elementTypeId = DomainElementTypeLibrary.UpdateElementTypeID(stream.ReadIntAttribute("ElementTypeID", 0));
                        string templateText = stream.ReadStringAttribute("TemplateText", string.Empty);
                        bool isActive = stream.ReadBooleanAttribute("IsActive", true);
                        int tdID = workspace.TooltipsCustomizations.AddTooltipsDefinition(elementTypeId, templateText, isActive);
                    }
                    // The extra step past the definitions' closing node is taken only when
                    // definitions were present.
                    if (tooltipsCustomizationsCount > 0) {
                        stream.NextContentNode();
                    }
                ElementIdMap[workspace.Id] = workspace;
                ElementIds.Add(workspace.Id);
                stream.NextContentNode();

            }
            stream.NextContentNode();
        }

        /// <summary>
        /// not implemented here
        /// </summary>
        public void PostRead() {
        }

        /// <summary>
        /// returns the next Element Id for this manager
        /// </summary>
        /// <returns></returns>
        public int GetNextElementID() {
            m_intNextElementID = RandomIDGenerator.Next(1, Int32.MaxValue);
            // IDs are drawn until one is unused. With the range of about 2^31 values, a clash is
            // rare and the loop almost always runs once.
            while (ElementIdMap.Contains(m_intNextElementID)) {
                m_intNextElementID = RandomIDGenerator.Next(1, Int32.MaxValue);
            }
            return m_intNextElementID;
        }

        public IDomainDataSet DomainDataSet {
            get { throw new NotSupportedException(); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Retrieves the Definition manager for the tooltips layer..Allows
        /// the user to customize which attributes are viewable with the tooltips
        /// </summary>
        public IWorkspaceTooltipsDefinitionManager GetDefinitionManager(int id) {
            return ((IWorkspaceTooltipsElement)ElementIdMap[id]).TooltipsCustomizations;
        }

        /// <summary>
        /// Restores the particular id to its original state
        /// via the loaded text file in the installation directory
        /// </summary>
        /// <param name="identifier"></param>
        public void ResetPredefinedTooltips(int identifier) {
            string filename = "PredefinedTooltipCustomizations.xml";
            // The local user settings path is built into originalFile, but only the common
            // application settings file is opened below.
            string dir = m_domainApplicationModel.Description.LocalUserSettingsDirectory;
            string originalFile = System.IO.Path.Combine(dir, filename);
            string userFile = m_domainApplicationModel.Description.CommonApplicationSettingsDirectory;
            string modifiedFile = System.IO.Path.Combine(userFile, filename);
            // Storage bits.
            IStorageFile storageFile = new XmlStorageFileBase("Predefined Tooltips", modifiedFile);
            IStorageManager storageManager = new StorageManagerBase(storageFile);
            // Original tooltips manager, read from the external file.
            IWorkspaceTooltipsManager mgr = new TooltipsCustomizationManager(WorkspaceManagerType.FactoryDefined, m_domainApplicationModel, true);
            storageManager.Register(mgr);
            storageManager.Read();
            // Initialize a default version from the original version
            // Copy from the manager onto the existing element
            HmIDCollection elementIds = mgr.ElementIDs();
            // The stored element is replaced only if the file has the same ID; otherwise the
            // current definitions are committed as they are.
            if (elementIds.Contains(identifier)) {
                IWorkspaceTooltipsElement from = (IWorkspaceTooltipsElement)mgr.Element(identifier);
                IWorkspaceTooltipsElement to = (IWorkspaceTooltipsElement)Element(identifier);
                UpdateWorkspace(from);
            }
            ((TooltipsDefinitionManager)GetDefinitionManager(identifier)).Commit();
        }


        public void AddToElementIdMap(int identifier, IWorkspaceTooltipsElement element) {
            // Unlike Add, this never overwrites an existing entry and never adds to the id list,
            // so the element is absent from Elements and Write.
            if (!ElementIdMap.Contains(identifier)) {
                ElementIdMap.Add(identifier, element);
            }
        }

        #endregion

        #region public properties

        /// <summary>
        /// returns the internal id mapping
        /// </summary>
        public IHmIDToObjectDictionary ElementIdMap {
            get {
                if (m_elementIdsMap == null) {
                    m_elementIdsMap = new HmIDToObjectHashtable();
                }
                return m_elementIdsMap;
            }
        }

        /// <summary>
        /// used to return amount of elements within manager
        /// </summary>
        public int Count {
            get {
                return ElementIdMap.Count;
            }
        }

        /// <summary>
        /// returns manager-type from the WorkspaceManagerType enumeration list
        /// </summary>
        public WorkspaceManagerType WorkspaceManagerType {
            get {
                return m_managerType;
            }
        }

        /// <summary>
        /// returns Name for the manager
        /// </summary>
        public string Name {
            get {
                return "TooltipsCustomizationManager_" + WorkspaceManagerType.ToString();
            }
        }

        /// <summary>
        /// returns the id for the manager
        /// </summary>
        public int Id {
            get {
                // This is a fixed storage ID for the manager, the same for all three workspace
                // types.
                return 43;
            }
        }

        /// <summary>
        /// returns the version number for the manager for file writing
        /// </summary>
        public int Version {
            get {
                // Version 2 is written. Read treats 1 specially and reads any other value in the
                // version 2 layout.
                return 2;
            }
        }

        /// <summary>
        /// returns if the reading should be completed in a lazy instance
        /// </summary>
        public bool LazyRead {
            get {
                return false;
            }
        }

        /// <summary>
        /// returns / sets expanded
        /// </summary>
        public bool Expanded {
            get {
                return m_boolExpanded;
            }
            set {
                m_boolExpanded = value;
            }
        }

        /// <summary>
        /// returns the text manager of the Name property 
        /// </summary>
        public string Label {
            get {
                // String for specific type of tooltip codes: baseline, shared, or project.
                return TextManager.Current[Name];
            }
        }

        /// <summary>
        /// returns the active definition manager 
        /// </summary>
        public IWorkspaceTooltipsDefinitionManager ActiveDefinitionManager {
            get {
                IMappingApplicationModel modapp = (IMappingApplicationModel)m_domainApplicationModel;
                IWorkspaceTooltipsManager mgr = null;
                switch (this.LocalActiveWorkspaceManagerType) {
                    case WorkspaceManagerType.Project:
                        mgr = this;
                        // The project type resolves to this manager, while shared and predefined
                        // come from the application model. Any other value falls back to the
                        // predefined manager.
                        break;
                    case WorkspaceManagerType.Shared:
                        mgr = modapp.TooltipsSharedWorkspaceManager;
                        break;
                    default:
                    case WorkspaceManagerType.FactoryDefined:
                        mgr = modapp.TooltipsPredefinedWorkspaceManager;
                        break;
                }
                // The cast requires every workspace manager to be a TooltipsCustomizationManager.
                // An active ID missing from that manager gives null, not an exception.
                IHmIDToObjectDictionary elementIDMap = ((TooltipsCustomizationManager)mgr).ElementIdMap;
                if (!elementIDMap.Contains(LocalActiveWorkspaceID)) {
                    return null;
                }
                return ((IWorkspaceTooltipsElement)elementIDMap[LocalActiveWorkspaceID]).TooltipsCustomizations;
            }
        }

        /// <summary>
        /// Returns the WorkspaceTooltipsManager of the workspace in the project via its LocalActiveWorkspaceManagerType
        /// </summary>
        /// <returns></returns>
        private IWorkspaceTooltipsManager ActiveTooltipsProjectWorkspaceManager() {
            // This casts through the application model and current project; it throws if either is
            // not of the expected type or no project is open.
            return ((IMappingProject)m_domainApplicationModel.ProjectManager.CurrentProject).TooltipsProjectWorkspaceManager;
        }

        /// <summary>
        /// returns the Active workspace ID for the Project
        /// </summary>
        public int ActiveProjectWorkspaceID {
            get {
                return ActiveTooltipsProjectWorkspaceManager().LocalActiveWorkspaceID;
            }
        }

        /// <summary>
        /// returns the Active WorkspaceManagerType for the Project dependent on LocalActiveWorkspaceManagerType
        /// </summary>
        public WorkspaceManagerType ActiveProjectWorkspaceManagerType {
            get {
                return ActiveTooltipsProjectWorkspaceManager().LocalActiveWorkspaceManagerType;
            }
        }

        /// <summary>
        /// returns / sets the LocalActiveWorkspaceID
        /// </summary>
        public int LocalActiveWorkspaceID {
            get {
                return m_localActiveWorkspaceID;
            }
            set {
                m_localActiveWorkspaceID = value;
            }
        }

        /// <summary>
        /// returns / sets the LocalActiveWorkspaceManagerType
        /// </summary>
        public WorkspaceManagerType LocalActiveWorkspaceManagerType {
            get {
                return m_localActiveWorkspaceManagerType;
            }
            set {
                m_localActiveWorkspaceManagerType = value;
            }
        }

        /// <summary>
        /// returns wether or not the manager is editable
        /// </summary>
        public bool IsEditable {
            get {
                return m_boolIsEditable;
            }
        }

        /// <summary>
        /// Exposes the domain element type ids that are supported by this workspace manager.
        /// </summary>
        public HmIDCollection DomainElementTypeIDs {
            get {
                // This stays null until InitializeDomainElementTypeIDs runs with a usable data
                // set.
                return DOMAIN_ELEMENT_TYPE_IDS;
            }
        }

        #endregion

        #region private properties

        /// <summary>
        /// returns the next element id for this manager
        /// </summary>
        private int NextElementID {
            get {
                return m_intNextElementID;
            }
        }

        /// <summary>
        /// returns the last deleted workspace
        /// </summary>
        private IWorkspaceTooltipsElement DeletedWorkspace {
            get {
                return m_deletedWorkspace;
            }
        }

        /// <summary>
        /// returns the id of the last deleted workspace
        /// </summary>
        private int DeletedWorkspaceID {
            get {
                return m_intLastDeletedID;
            }
        }

        /// <summary>
        /// gets the random id generator
        /// </summary>
        private Random RandomIDGenerator {
            get {
                if (m_randomIDGenerator == null) {
                    m_randomIDGenerator = new Random();
                }
                return m_randomIDGenerator;
            }
        }

        /// <summary>
        /// returns the element ids within the manager
        /// </summary>
        private HmIDCollection ElementIds {
            get {
                if (m_elementIds == null) {
                    m_elementIds = new HmIDCollection();
                }
                return m_elementIds;
            }
        }

        #endregion

        #region public methods



        /// <summary>
        /// Populates the list of domain element types that
        /// are supported by the tooltip workspace manager.
        /// </summary>
        /// <param name="domainDataSet"></param>
        public void InitializeDomainElementTypeIDs(IDomainDataSet domainDataSet) {
            // With no data set, or no data set type, nothing is set, so a later call can still
            // initialize the list.
            if (domainDataSet == null || domainDataSet.DomainDataSetType() == null) {
                return;
            }
            // The list is built only once; later calls with another data set leave it unchanged.
            if (DOMAIN_ELEMENT_TYPE_IDS == null) {
                DOMAIN_ELEMENT_TYPE_IDS = DomainElementTypeLibrary.GetOrderedDomainElementTypeIDs(domainDataSet, false);
            }
        }

        #endregion

    }

}
