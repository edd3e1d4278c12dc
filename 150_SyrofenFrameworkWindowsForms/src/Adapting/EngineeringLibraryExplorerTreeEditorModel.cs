/*
 * Shows engineering libraries as a tree model. Each configured library type gets a root node.
 * Under each root are the libraries that EngineeringLibraryService has registered for the product,
 * and under each library are the folders and engineering references read from it. Adding,
 * deleting, renaming and dropping nodes change the library elements directly and record the owning
 * library in m_UncommitedLibraries; Commit writes the editable ones and clears that set. A
 * selected library also becomes dirty when the domain event channel reports element changes. A
 * pre-select label lets BeforeTreeInitialized and AfterTreeInitialized expand the tree to a
 * matching reference and select it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Framework.Windows.Forms.Adapting
{
    #region EngineeringLibraryExplorerTreeEditorModel

    /// <summary>
    /// Node kinds are told apart by their model class (RootNodeModel, LibraryNodeModel,
    /// LibraryFolderNodeModel, EngineeringReferenceNodeModel). Most methods cast their
    /// ITreeNodeModel argument to EngineeringLibraryExplorerTreeNodeModel, so every node passed in
    /// must come from this model.
    /// </summary>
    public class EngineeringLibraryExplorerTreeEditorModel : TreeEditorModelBase
    {
        #region Private Members

        /// <summary>
        /// Makes sure only the first SetSupportsCheckBoxes call takes effect.
        /// </summary>
        bool m_boolSupportsCheckboxesSet = false;
        /// <summary>
        /// The constructor subscribes to this channel's ElementsChanged event. Dispose unsubscribes
        /// and then sets the field to null.
        /// </summary>
        DomainElementEventChannel eventChannel = null;
        IDomainDataSet dataset = null;
        /// <summary>
        /// Holds EngineeringLibraryType entries. Each entry's ID is its position in the list, and
        /// RootNodeModel.Index is used everywhere as an index back into this list to get the type
        /// name.
        /// </summary>
        ArrayList m_EngineeringLibraryTypes = null;
        /// <summary>
        /// When true, drop, remove, edit and label edit are refused, AllowNew only allows nodes
        /// that have no parent, and Dispose leaves the libraries open.
        /// </summary>
        bool m_IsReadOnly = false;
        HmiProductBeta m_hmiProductBeta;
        /// <summary>
        /// Set by the selection handler and read by HandleElementsChanged, so domain edits are
        /// credited to the library that was selected last.
        /// </summary>
        IEngineeringLibrary selectedEngineeringLibrary = null;
        /// <summary>
        /// Must be set before a Library node is added; AddElementBasic reads it without a null
        /// check.
        /// </summary>
        SyrofenFileSpecification addElementFile = null;
        /// <summary>
        /// Chooses between registering the existing file (true) and creating a new library file
        /// (false) when a Library node is added.
        /// </summary>
        bool m_boolIsAddExisting = false;
        IApplicationModel m_applicationmodel;
        bool m_boolSupportsCheckBoxes = false;
        /// <summary>
        /// Keyed by the node's Identifier, or by FolderId for folder nodes, so a folder keeps its
        /// check state across rebuilt node objects.
        /// </summary>
        private IDictionary<Object, ICheckedEngineeringLibraryItem> m_nodeCheckMap;
        /// <summary>
        /// Expanded state is keyed by the library type name for root nodes and by
        /// Identifier.ToString() for all other nodes.
        /// </summary>
        private readonly TreeExpandedStateManager m_treeExpandedManager = null;
        /// <summary>
        /// A null or empty value turns pre-selection off.
        /// </summary>
        private string m_preSelectEngReferenceLabel = null;
        /// <summary>
        /// Filled by PreSelectEngineeringReference, then used and cleared by AfterTreeInitialized.
        /// </summary>
        private ITreeNodeModel m_treeNodeModelToPreSelect = null;
        #endregion

        #region Constructors

        /// <summary>
        /// Chains with an empty type array, so no library types are configured and
        /// GetRootTreeNodeModels returns no roots unless EngineeringLibraryTypes is set afterwards.
        /// </summary>
        public EngineeringLibraryExplorerTreeEditorModel(IMessageHandler messageHandler
            , DomainElementEventChannel eventChannel
            , bool isReadOnly
            , HmiProductBeta hmiProductBeta
            , IApplicationModel aapplicationmodel
            , TreeExpandedStateManager engLibraryTreeExpandedState)
            : this(messageHandler, eventChannel, isReadOnly, hmiProductBeta, new String[0], aapplicationmodel, engLibraryTreeExpandedState, null)
        { }

        /// <summary>
        /// Wraps the single name in an array. Passing null gives { null }, which the main
        /// constructor replaces with every type name for the product.
        /// </summary>
        public EngineeringLibraryExplorerTreeEditorModel(IMessageHandler messageHandler
            , DomainElementEventChannel eventChannel
            , bool isReadOnly
            , HmiProductBeta hmiProductBeta
            , String engineeringLibraryTypes
            , IApplicationModel aapplicationmodel
            , TreeExpandedStateManager engLibraryTreeExpandedState)
            : this(messageHandler, eventChannel, isReadOnly, hmiProductBeta, new string[] { engineeringLibraryTypes }, aapplicationmodel, engLibraryTreeExpandedState, null)
        { }

        #region Obsolete Constructors

        /// <summary>
        /// Main constructor: stores its dependencies, hooks selection and domain change events, and
        /// builds EngineeringLibraryTypes from the given names.
        /// </summary>
        public EngineeringLibraryExplorerTreeEditorModel(IMessageHandler messageHandler
            , DomainElementEventChannel eventChannel
            , bool isReadOnly
            , HmiProductBeta hmiProductBeta
            , String[] engineeringLibraryTypes
            , IApplicationModel aapplicationmodel
            , TreeExpandedStateManager engLibraryTreeExpandedState
            , string preSelectEngReferenceLabel)
            : base(messageHandler)
        {
            m_applicationmodel = aapplicationmodel;
            this.m_treeExpandedManager = engLibraryTreeExpandedState;

            this.eventChannel = eventChannel;

            // Both handlers are removed again in Dispose. The event channel must not be null here,
            // because EventChannel is dereferenced without a check.
            TreeNodeSelectionChanged += new TreeNodeSelectionChangedEventHandler(HandleTreeNodeSelectionChanged);
            EventChannel.ElementsChanged += new DomainElementsChangeHandler(HandleElementsChanged);

            m_IsReadOnly = isReadOnly;
            m_hmiProductBeta = hmiProductBeta;

            m_preSelectEngReferenceLabel = preSelectEngReferenceLabel;

            InitializeEvents();

            m_EngineeringLibraryTypes = new ArrayList();
            // A null array is treated like an empty one, which gives no root nodes.
            if (engineeringLibraryTypes == null)
            {
                engineeringLibraryTypes = new string[] { };
            }

            // A lone null entry means "all types". For example, { null } becomes the full list
            // that EngineeringLibraryTypeNames returns for HmiProduct.
            if ((engineeringLibraryTypes.Length == 1) && (engineeringLibraryTypes[0] == null))
            {
                engineeringLibraryTypes = EngineeringLibraryService.EngineeringLibraryTypeNames(HmiProduct);
            }

            // Position i becomes the type's ID, so the root node built for entry i can find that
            // entry again by index.
            for (int i = 0; i < engineeringLibraryTypes.Length; i++)
            {
                EngineeringLibraryTypes.Add(new EngineeringLibraryType(i, engineeringLibraryTypes[i]));
            }
        }

        private ArrayList m_rootNodes = new ArrayList();

        /// <summary>
        /// Used as a set of libraries that have unsaved edits. The key is the library object and
        /// the value is always true, so marking the same library twice leaves one entry.
        /// </summary>
        private IDictionary m_UncommitedLibraries = new Hashtable();

        #endregion Obsolete Constructors

        #endregion Constructors

        #region Private Methods

        #region Handle Etc
        /// <summary>
        /// Reference nodes give their owning library and library nodes give their own library.
        /// Every other kind, including folders and roots, clears the selection, so domain changes
        /// made while one of those is selected do not mark any library.
        /// </summary>
        private void HandleTreeNodeSelectionChanged(object aobject
            , TreeNodeSelectionChangedEventArgs e)
        {
            EngineeringLibraryExplorerTreeNodeType type = (EngineeringLibraryExplorerTreeNodeType)e.Selection.Type;

            switch (type)
            {
                case (EngineeringLibraryExplorerTreeNodeType.EngineeringReference):
                    {
                        SelectedEngineeringLibrary = ((EngineeringReferenceNodeModel)e.Selection).EngineeringReference.EngineeringLibrary;
                        break;
                    }
                case (EngineeringLibraryExplorerTreeNodeType.Library):
                    {
                        SelectedEngineeringLibrary = ((LibraryNodeModel)e.Selection).Library;
                        break;
                    }
                default:
                    {
                        SelectedEngineeringLibrary = null;
                        break;
                    }
            }
        }

        /// <summary>
        /// Only records that a library is dirty; nothing is written until Commit runs.
        /// </summary>
        private void HandleElementsChanged(object sender
            , DomainElementsChangedEventArgs e)
        {
            if (SelectedEngineeringLibrary != null)
            {
                // if the user modifies the contents of the selected element library,
                // mark it as dirty so we'll know to commit on save and its identified correctly on a context menu save
                m_UncommitedLibraries[SelectedEngineeringLibrary] = true;
            }
        }

        #endregion

        #region Initialization and Disposal

        private void InitializeEvents()
        {
        }

        private void DisposeEvents()
        {
        }

        #region Dispose

        /// <summary>
        /// Releases the event subscriptions before calling the base Dispose. In writable mode it
        /// also closes the product's libraries, but only if the library service is still running.
        /// </summary>
        public override void Dispose()
        {
            DisposeEvents();

            // Unsubscribing with a new delegate for the same instance method removes the handler
            // that the constructor added.
            TreeNodeSelectionChanged -= new TreeNodeSelectionChangedEventHandler(HandleTreeNodeSelectionChanged);
            if (EventChannel != null)
            {
                EventChannel.ElementsChanged -= new DomainElementsChangeHandler(HandleElementsChanged);
            }
            eventChannel = null;

            // Read-only trees never open libraries for writing, so only a writable model closes
            // them, and only while the service can still take the call.
            if (!IsReadOnly && EngineeringLibraryService.IsServiceRunning())
            {
                EngineeringLibraryService.CloseLibraries(HmiProduct);
            }

            base.Dispose();
        }

        #endregion Dispose
        #endregion Initialization and Disposal

        #region Tree Item Creation

        /// <summary>
        /// The display label comes from a text key formed as "root" plus the type name. The node
        /// stores the type's ID and the type name.
        /// </summary>
        private ITreeNodeModel NewRootNodeModel(EngineeringLibraryExplorerTreeNodeModel parent, string engineeringLibraryType, EngineeringLibraryType aEngineeringLibraryType)
        {
            return new RootNodeModel(parent
                                    , Guid.NewGuid()
                                    , TextManager.Current["root" + aEngineeringLibraryType.StandardEngineeringLibraryType]
                                    , aEngineeringLibraryType.ID
                                    , engineeringLibraryType);
        }

        /// <summary>
        /// Builds one library node per entry, keeping the collection's order. If IsSourceAvailable
        /// returns false or throws, the library still gets a node, labelled "&lt;Unavailable&gt;",
        /// so the list of nodes still matches the collection index for index.
        /// </summary>
        private ITreeNodeModel[] NewLibraryNodeModels(EngineeringLibraryCollection aLibraryCollection
            , EngineeringLibraryExplorerTreeNodeModel aParentNodeModel)
        {
            ArrayList nodeList = new ArrayList();
            for (int i = 0; i < aLibraryCollection.Count; i++)
            {
                IEngineeringLibrary library = aLibraryCollection[i];
                bool sourceAvailable = false;
                try
                {
                    // Any exception is treated as "not available", so one unreadable library does
                    // not stop the rest of the list from being built.
                    sourceAvailable = library.IsSourceAvailable();
                }
                catch
                {
                    sourceAvailable = false;
                }

                if (sourceAvailable)
                {
                    nodeList.Add(NewLibraryNodeModel(aParentNodeModel, library));
                }
                else
                {
                    nodeList.Add(new LibraryNodeModel(aParentNodeModel
                        , library.Guid
                        , "<Unavailable>"
                        , library));
                }
            }
            // ToArray with an element type gives a typed ITreeNodeModel[] rather than object[].
            return (ITreeNodeModel[])nodeList.ToArray(typeof(ITreeNodeModel));
        }

        /// <summary>
        /// The label is the file name part of the library's Source, for example "C:\libs\steel.lib"
        /// becomes "steel.lib".
        /// </summary>
        private ITreeNodeModel NewLibraryNodeModel(EngineeringLibraryExplorerTreeNodeModel parent, IEngineeringLibrary aLibrary)
        {
            return new LibraryNodeModel(parent
                , aLibrary.Guid
                , GetShortFileName(aLibrary.Source)
                , aLibrary);
        }

        /// <summary>
        /// The reference's Label and Id are copied into the node when it is created; GetLabel may
        /// later read the live label instead.
        /// </summary>
        private ITreeNodeModel NewReferenceNodeModel(EngineeringLibraryExplorerTreeNodeModel parent, IEngineeringReference aReference)
        {
            return new EngineeringReferenceNodeModel(parent
                                    , aReference
                                    , aReference.Label
                                    , aReference.Id);
        }

        /// <summary>
        /// The folder node keeps the folder element, its owning library, and the element's label
        /// and Id.
        /// </summary>
        private ITreeNodeModel NewLibraryFolderNodeModel(EngineeringLibraryExplorerTreeNodeModel parent
                                    , ITreeElement aFolder
                                    , IEngineeringLibrary library)
        {
            return new LibraryFolderNodeModel(parent
                                    , aFolder
                                    , library
                                    , aFolder.Label
                                    , aFolder.Id);
        }

        /// <summary>
        /// Every element must be an IEngineeringReference; any other element type makes the cast
        /// throw InvalidCastException.
        /// </summary>
        private ITreeNodeModel[] NewReferenceNodeModels(ModelingElementCollection aReferenceCollection
            , EngineeringLibraryExplorerTreeNodeModel aParentNodeModel)
        {
            ArrayList nodeList = new ArrayList();
            for (int i = 0; i < aReferenceCollection.Count; i++)
            {
                IEngineeringReference reference = (IEngineeringReference)aReferenceCollection[i];
                nodeList.Add(NewReferenceNodeModel(aParentNodeModel, reference));
            }
            return (ITreeNodeModel[])nodeList.ToArray(typeof(ITreeNodeModel));
        }

        /// <summary>
        /// Splits on the last backslash only. With no backslash, LastIndexOfAny returns -1, so
        /// Substring(0) returns the whole string. Forward slashes are not split.
        /// </summary>
        private string GetShortFileName(string fileName)
        {
            return fileName.Substring(fileName.LastIndexOfAny((@"\").ToCharArray()) + 1);
        }

        #endregion

        #region Add Etc
        /// <summary>
        /// Returns a path that holds only the node itself.
        /// </summary>
        protected override ITreeNodeModel[] GetParentNodeModelPath(ITreeNodeModel anodeModel)
        {
            return new ITreeNodeModel[] { anodeModel };
        }

        protected int GetParentID(EngineeringLibraryExplorerTreeNodeType type
            , int achildId
            , int alternativetypeid)
        {
            return 0;
        }

        //Dragging functions
        protected override void DropElementBasic(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel)
        {
            // Moves the node under the target, marks the source node's library as dirty, and
            // commits at once, so a drop is saved without a separate save step. AllowDrop has
            // already limited drops to folders and references going into same-typed libraries.
            EngineeringLibraryExplorerTreeNodeModel sourceModel = (EngineeringLibraryExplorerTreeNodeModel)asourceNodeModel;
            EngineeringLibraryExplorerTreeNodeModel targetModel = (EngineeringLibraryExplorerTreeNodeModel)atargetNodeModel;

            sourceModel.UpdateParent(targetModel);
            m_UncommitedLibraries[sourceModel.Library] = true;
            Commit();
        }
        #endregion Add

        #region Delete Etc
        /// <summary>
        /// Needs AllowRemove and then a confirmed prompt. Each of the three supported node kinds
        /// changes the library service or the library, then commits at once. Any other node, or a
        /// declined prompt, returns false and changes nothing.
        /// </summary>
        protected override bool RemoveElementBasic(ITreeNodeModel anodeModel)
        {
            if (AllowRemove(anodeModel))
            {
                // Only libraries directly under a root are removed, and only by unregistering them
                // from the service. The library's file is not deleted here.
                if (anodeModel is LibraryNodeModel
                    && (((LibraryNodeModel)anodeModel).Parent is RootNodeModel)
                    && ContinueDeletion(anodeModel))
                {
                    IEngineeringLibrary library = ((LibraryNodeModel)anodeModel).Library;

                    //'Unmanage' the library ...
                    EngineeringLibraryService.UnregisterEngineeringLibrary(library.Guid, HmiProduct);

                    //...and then commit the change.
                    Commit();

                    return true;
                }
                else if ((anodeModel is EngineeringReferenceNodeModel)
                    && ContinueDeletion(anodeModel))
                {
                    // Deletes the reference from its owning library by Id, then marks that library
                    // as dirty so Commit writes it.
                    IEngineeringReference reference = ((EngineeringReferenceNodeModel)anodeModel).EngineeringReference;
                    IEngineeringLibrary library = reference.EngineeringLibrary;
                    library.Delete(reference.Id);
                    m_UncommitedLibraries[library] = true;

                    Commit();

                    return true;
                }
                else if ((anodeModel is LibraryFolderNodeModel)
                    && ContinueDeletion(anodeModel))
                {
                    // Deletes the folder element by FolderId and commits the owning library
                    // straight away.
                    IEngineeringLibrary library = ((LibraryFolderNodeModel)anodeModel).Library;
                    library.Delete(((LibraryFolderNodeModel)anodeModel).FolderId);
                    m_UncommitedLibraries[library] = true;
                    Commit();

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The result starts as Cancel, so a node that matches neither branch is never deleted.
        /// LibraryNodeModel is tested first because it is also an
        /// EngineeringLibraryExplorerTreeNodeModel and would otherwise get the generic delete
        /// prompt.
        /// </summary>
        private bool ContinueDeletion(ITreeNodeModel aNodeModel)
        {
            DialogResult result = DialogResult.Cancel;

            if (aNodeModel is LibraryNodeModel)
            {
                result = System.Windows.Forms.MessageBox.Show(TextManager.Current["hmiRemoveSelectedMaterialLibrary", GenerateLibraryPromptName((LibraryNodeModel)aNodeModel)]
                                        , m_applicationmodel.Description.Label
                                        , MessageBoxButtons.YesNo
                                        , MessageBoxIcon.Warning);
            }
            else if (aNodeModel is EngineeringLibraryExplorerTreeNodeModel)
            {
                EngineeringLibraryExplorerTreeNodeModel model = (EngineeringLibraryExplorerTreeNodeModel)aNodeModel;
                result = MessageBoxLibrary.ConfirmDeletePermanently(model.Label, m_applicationmodel.Description.Label);
            }

            // Accepts both Yes (from the YesNo library prompt) and OK (from whatever
            // ConfirmDeletePermanently returns).
            return (result == DialogResult.Yes || result == DialogResult.OK);
        }

        /// <summary>
        /// For ProjectWise sources the prompt shows the document specification's text; for other
        /// sources it shows the node's label.
        /// </summary>
        private string GenerateLibraryPromptName(LibraryNodeModel libraryModel)
        {
            IEngineeringLibrary library = libraryModel.Library;
            IDocumentSpecification spec = SyrofenDocumentSpecificationFactory.CreateAndDeserializeSupportingFilenames(library.Source);

            return spec is ProjectWiseDocumentSpecification
                ? spec.ToString()
                : libraryModel.Label;
        }
        #endregion Delete

        #region Is/Set Etc
        public override bool SupportsCheckBoxes
        {
            get { return m_boolSupportsCheckBoxes; }
        }

        /// <summary>
        /// Only the first call sets the value; later calls are ignored, even if they pass a
        /// different value.
        /// </summary>
        public void SetSupportsCheckBoxes(bool supportsCheckBoxes)
        {
            if (!m_boolSupportsCheckboxesSet)
            {
                m_boolSupportsCheckBoxes = supportsCheckBoxes;
                m_boolSupportsCheckboxesSet = true;
            }
        }

        /// <summary>
        /// Returns false for null and for nodes that have never been checked; otherwise returns the
        /// stored Checked flag.
        /// </summary>
        public override bool GetChecked(ITreeNodeModel anodeModel)
        {
            if (anodeModel == null)
            {
                return false;
            }

            Object objIdentifier = anodeModel.Identifier;
            if (anodeModel is LibraryFolderNodeModel)
            {
                objIdentifier = ((LibraryFolderNodeModel)anodeModel).FolderId;
            }

            if (!NodeCheckMap.ContainsKey(objIdentifier))
            {
                return false;
            }

            return NodeCheckMap[objIdentifier].Checked;
        }

        /// <summary>
        /// Creates the map entry on first use, sets its Checked flag, and then recurses through all
        /// children. Checking a root or library node therefore queries the library service and
        /// reads the elements of the whole subtree below it.
        /// </summary>
        protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked)
        {
            if (anodeModel == null)
            {
                return;
            }

            Object objIdentifier = anodeModel.Identifier;
            EngineeringLibraryExplorerTreeNodeModel nodeModel = (EngineeringLibraryExplorerTreeNodeModel)anodeModel;
            if (nodeModel is LibraryFolderNodeModel)
            {
                objIdentifier = ((LibraryFolderNodeModel)nodeModel).FolderId;
            }

            if (!NodeCheckMap.ContainsKey(objIdentifier))
            {
                if (nodeModel.Library != null)
                {
                    // The entry records the node type, the library's Guid and the node's Guid. For
                    // nodes without a library, such as roots, both Guids are Guid.Empty.
                    NodeCheckMap.Add(objIdentifier, new CheckedEngineeringLibraryItem((EngineeringLibraryExplorerTreeNodeType)nodeModel.Type, nodeModel.Library.Guid, nodeModel.Guid));
                }
                else
                {
                    NodeCheckMap.Add(objIdentifier, new CheckedEngineeringLibraryItem((EngineeringLibraryExplorerTreeNodeType)nodeModel.Type, Guid.Empty, Guid.Empty));
                }
            }

            NodeCheckMap[objIdentifier].Checked = aboolchecked;

            if (GetHasChildren(anodeModel))
            {
                ITreeNodeModel[] children = GetChildTreeNodeModels(anodeModel);
                for (int i = 0; i < children.Length; i++)
                {
                    SetCheckedBasic(children[i], aboolchecked);
                }
            }
        }

        private void SetCheckState(ITreeNodeModel anodeModel, bool aboolchecked)
        {
            SetCheckedBasic(anodeModel, aboolchecked);

            if (GetHasChildren(anodeModel))
            {
                ITreeNodeModel[] children = GetChildTreeNodeModels(anodeModel);
                for (int i = 0; i < children.Length; i++)
                {
                    SetCheckState(children[i], aboolchecked);
                }
            }
        }

        /// <summary>
        /// Uses the same keys that GetInitiallyExpanded reads back: the library type name for roots
        /// and the Identifier string for all other nodes.
        /// </summary>
        public override void SetExpanded(ITreeNodeModel anodeModel
            , bool aboolexpanded)
        {
            if (anodeModel is RootNodeModel)
            {
                TreeExpandState.SetExpanded(((EngineeringLibraryType)EngineeringLibraryTypes[((RootNodeModel)anodeModel).Index]).StandardEngineeringLibraryType, aboolexpanded);
            }
            else
            {
                TreeExpandState.SetExpanded(anodeModel.Identifier.ToString(), aboolexpanded);
            }
        }

        /// <summary>
        /// Renames the domain element and the node label, then marks the library as dirty without
        /// committing. Roots and library nodes return false; AllowLabelEdit already refuses them.
        /// </summary>
        protected override bool SetLabelBasic(ITreeNodeModel anodeModel
                                    , string alabel)
        {
            if (anodeModel is EngineeringReferenceNodeModel)
            {
                IEngineeringReference reference = ((EngineeringReferenceNodeModel)anodeModel).EngineeringReference;
                reference.Label = alabel;
                ((EngineeringReferenceNodeModel)anodeModel).Label = alabel;
                m_UncommitedLibraries[reference.EngineeringLibrary] = true;
                return true;
            }
            else if (anodeModel is LibraryFolderNodeModel)
            {
                ITreeElement folderReference = ((LibraryFolderNodeModel)anodeModel).FolderElement;
                folderReference.Label = alabel;
                ((LibraryFolderNodeModel)anodeModel).Label = alabel;
                m_UncommitedLibraries[((LibraryFolderNodeModel)anodeModel).Library] = true;
                return true;
            }
            return false;
        }
        #endregion Is/Set

        #region New etc

        /// <summary>
        /// Root children come from the service for the root's library type. Library and folder
        /// children are built from the library's elements, with folders first and then references,
        /// each group sorted by smart label. If the library's source is unavailable, the method
        /// returns null rather than an empty array.
        /// </summary>
        public override ITreeNodeModel[] GetChildTreeNodeModels(ITreeNodeModel aparentNodeModel)
        {
            if (aparentNodeModel is RootNodeModel)
            {
                string engineeringLibraryType = ((EngineeringLibraryType)EngineeringLibraryTypes[((RootNodeModel)aparentNodeModel).Index]).StandardEngineeringLibraryType;
                EngineeringLibraryCollection libraryCollection;

                libraryCollection = EngineeringLibraryService.EngineeringLibraries(engineeringLibraryType, HmiProduct);
                return NewLibraryNodeModels(libraryCollection, (EngineeringLibraryExplorerTreeNodeModel)aparentNodeModel);
            }

            // This cast and dereference assume the node is a library or folder node that has a
            // library; GetHasChildren returns false for references, so tree expansion does not
            // reach them.
            IEngineeringLibrary selectedLibrary = ((EngineeringLibraryExplorerTreeNodeModel)aparentNodeModel).Library;
            ITreeNodeModel[] arrayToReturn = null;

            if (selectedLibrary.IsSourceAvailable())
            {
                ModelingElementCollection elements;
                if (aparentNodeModel is LibraryNodeModel)
                {
                    // A library node lists the library's base elements; a folder node lists the
                    // children of its FolderId.
                    elements = selectedLibrary.BaseElements();
                }
                else
                {
                    elements = selectedLibrary.ChildrenOfElement(((LibraryFolderNodeModel)aparentNodeModel).FolderId);
                }

                IList libraries = new ArrayList(elements.Count);
                IList references = new ArrayList(elements.Count);

                for (int i = 0; i < elements.Count; i++)
                {
                    IModelingElement element = elements[i];

                    // Any element that is not a reference is treated as a folder and cast to
                    // ITreeElement when its node is built.
                    if (element is IEngineeringReference)
                    {
                        references.Add(element);
                    }
                    else
                    {
                        libraries.Add(element);
                    }
                }

                ((ArrayList)libraries).Sort(new ModelingElementComparer());
                ((ArrayList)references).Sort(new ModelingElementComparer());

                // Example: elements [RefB, Folder1, RefA] produce [Folder1, RefA, RefB].
                arrayToReturn = new ITreeNodeModel[libraries.Count + references.Count];

                int index = 0;
                for (int i = 0; i < libraries.Count; i++)
                {
                    arrayToReturn[index] = NewLibraryFolderNodeModel((EngineeringLibraryExplorerTreeNodeModel)aparentNodeModel, ((ITreeElement)libraries[i]), selectedLibrary);
                    index++;
                }
                for (int i = 0; i < references.Count; i++)
                {
                    arrayToReturn[index] = NewReferenceNodeModel((EngineeringLibraryExplorerTreeNodeModel)aparentNodeModel, ((IEngineeringReference)references[i]));
                    index++;
                }
            }

            return arrayToReturn;
        }

        /// <summary>
        /// Answers from counts, without building child nodes. Only library nodes directly under a
        /// root, and folder nodes, can report children. Unavailable libraries, references and
        /// anything else return false.
        /// </summary>
        public override bool GetHasChildren(ITreeNodeModel aparentNodeModel)
        {
            if (aparentNodeModel is RootNodeModel)
            {
                string engineeringLibraryType = ((EngineeringLibraryType)EngineeringLibraryTypes[((RootNodeModel)aparentNodeModel).Index]).StandardEngineeringLibraryType;
                return EngineeringLibraryService.EngineeringLibraries(engineeringLibraryType, HmiProduct).Count > 0;
            }

            if (aparentNodeModel is LibraryNodeModel && ((LibraryNodeModel)aparentNodeModel).Parent is RootNodeModel)
            {
                IEngineeringLibrary library = ((LibraryNodeModel)aparentNodeModel).Library;
                if (library.IsSourceAvailable())
                {
                    return library.BaseElements().Count > 0;
                }
            }

            if (aparentNodeModel is LibraryFolderNodeModel)
            {
                IEngineeringLibrary library = ((LibraryFolderNodeModel)aparentNodeModel).Library;
                if (library.IsSourceAvailable())
                {
                    return library.ChildrenOfElement(((LibraryFolderNodeModel)aparentNodeModel).FolderId).Count > 0;
                }
            }

            return false;
        }

        /// <summary>
        /// Creates the domain object and node for the requested type and marks the library as dirty
        /// without committing. Unknown types return null and mark nothing.
        /// </summary>
        protected override ITreeNodeModel AddElementBasic(ITreeNodeModel aparentNodeModel
            , int atype)
        {
            EngineeringLibraryExplorerTreeNodeModel newItemModel = null;

            // A folder parent passes its FolderId down to the new element. Any other parent gives
            // 0, which leaves the new element at the library's top level.
            int parentID = (aparentNodeModel is LibraryFolderNodeModel) ? ((LibraryFolderNodeModel)aparentNodeModel).FolderId : 0;

            IEngineeringLibrary currentLibrary;
            EngineeringLibraryExplorerTreeNodeType elemType = (EngineeringLibraryExplorerTreeNodeType)atype;
            switch (elemType)
            {
                // The parent must be a RootNodeModel, because its Index is used to look up the
                // type name, and AddElementFile must already be set.
                case EngineeringLibraryExplorerTreeNodeType.Library:
                    {
                        SyrofenFileSpecification file = AddElementFile;
                        // ProjectWise requires the absolute path
                        string sourceString = file.IsProjectWiseFile
                                                    ? file.DocumentSpecification.Serialize()
                                                    : file.LocalFileName;    // Serialize returns absolute filenames, LocalFilenanme does not

                        // The conflict check runs only when the local file exists; a new path goes
                        // straight to registration or creation.
                        if (System.IO.File.Exists(file.LocalFileName))
                        {
                            Guid libraryGuid = Guid.Empty;
                            bool fileAlreadyInUseWithinApplication = false;
                            bool fileAlreadyInUseByAnotherApplication = false;
                            // Result of the flags: neither set means continue; only "within" set
                            // means unregister and delete the stale file, then continue; both set
                            // means warn and return null. The outer catch clears "within", so
                            // unexpected errors fall through as if there were no conflict.
                            try
                            {
                                try
                                {
                                    libraryGuid = EngineeringLibraryService.GetEngineeringLibraryGuid(sourceString, ((EngineeringLibraryType)EngineeringLibraryTypes[((RootNodeModel)aparentNodeModel).Index]).StandardEngineeringLibraryType, HmiProduct);
                                }
                                catch (System.ApplicationException)
                                {
                                    fileAlreadyInUseWithinApplication = true; // Its an extpected exception, the HydraulicLibaryService invokes the engine and that call is blocked because theres a modal dialog open
                                    fileAlreadyInUseByAnotherApplication = true;
                                    libraryGuid = Guid.Empty;
                                }
                                // A Guid that the service already knows means this file is
                                // registered in the current session.
                                if ((libraryGuid != Guid.Empty) && (EngineeringLibraryService.Exists(libraryGuid, HmiProduct)))
                                {
                                    fileAlreadyInUseWithinApplication = true;
                                }
                            }
                            catch
                            {
                                // Safety
                                fileAlreadyInUseWithinApplication = false;
                            }
                            if (fileAlreadyInUseWithinApplication && !fileAlreadyInUseByAnotherApplication)
                            {
                                // No hydraulic library GetGuid().  delete it.
                                // If we've got here under normal circumstances its because we did a delete do a create, in the same session.
                                // This doesn't leave a library object to query the guid from.
                                // The only way we got here in that state is right after the user has deleted a library and we're re-creating it,
                                // so we know its valid to delete.
                                // We are guarding against the above LibraryGuidFromFile() call failing, which should only happen if the
                                // library is somewhere else in a form that's not reflected in the app.
                                EngineeringLibraryService.UnregisterEngineeringLibrary(libraryGuid, HmiProduct);
                                // ProjectWise files are only unregistered; only local files are
                                // removed from disk.
                                if (!file.IsProjectWiseFile)
                                {
                                    System.IO.File.Delete(file.LocalFileName);
                                }
                                // Resets the parent node so it rebuilds its children without the
                                // unregistered library.
                                OnTreeNodeChanged(new[] { aparentNodeModel }, TreeNodeChangedType.Reset);
                            }
                            else if (fileAlreadyInUseWithinApplication && fileAlreadyInUseByAnotherApplication)
                            {
                                // The warning names the ProjectWise document's file name or the
                                // local path.
                                string errorFile = file.IsProjectWiseFile ? file.ProjectWiseDocument.FileName : file.LocalFileName;

                                ShowWarning(TextManager.Current["EngLibraryFileAlreadyInUse", errorFile]);

                                return null;
                            }
                        }

                        Guid newLibraryGuid;
                        // Adding an existing file registers sourceString, which for ProjectWise is
                        // the serialized specification. Creating a new library always uses the
                        // local file name.
                        if (IsAddExisting)
                        {
                            newLibraryGuid = EngineeringLibraryService.RegisterEngineeringLibrary(sourceString, ((EngineeringLibraryType)EngineeringLibraryTypes[((RootNodeModel)aparentNodeModel).Index]).StandardEngineeringLibraryType, HmiProduct);
                        }
                        else
                        {
                            newLibraryGuid = EngineeringLibraryService.CreateAndRegisterEngineeringLibrary(file.LocalFileName, ((EngineeringLibraryType)EngineeringLibraryTypes[((RootNodeModel)aparentNodeModel).Index]).StandardEngineeringLibraryType, HmiProduct);
                        }
                        // The node is built from the library the service returns for the new Guid,
                        // and is labelled with the short local file name.
                        currentLibrary = EngineeringLibraryService.EngineeringLibrary(newLibraryGuid, HmiProduct);
                        newItemModel = new LibraryNodeModel((EngineeringLibraryExplorerTreeNodeModel)aparentNodeModel
                                                              , currentLibrary.Guid
                                                              , GetShortFileName(file.LocalFileName)
                                                              , currentLibrary);

                        break;
                    }
                case EngineeringLibraryExplorerTreeNodeType.EngineeringReference:
                    {
                        // The reference goes into the parent node's library. Its label is the
                        // localized prefix plus a space and the lowest unused number, starting at
                        // 1.
                        currentLibrary = ((EngineeringLibraryExplorerTreeNodeModel)aparentNodeModel).Library;
                        IEngineeringReference newReference = AddDefaultEngineeringReference(currentLibrary);
                        newReference.Label = CalcNextUntitledName(currentLibrary, TextManager.Current["hfwfa.EngineeringReferenceNextUntitledName"
                                                               , TextManager.Current[currentLibrary.EngineeringLibraryTypeName.ToLowerInvariant()], "-" ] + " ");

						// References created under a library node keep the parent ID that Add gave
						// them.
						if(parentID != 0) { newReference.ParentID = parentID; }

                        newItemModel = new EngineeringReferenceNodeModel((EngineeringLibraryExplorerTreeNodeModel)aparentNodeModel
                                                               , newReference
                                                               , newReference.Label
                                                               , newReference.Id);
                        break;
                    }

                case EngineeringLibraryExplorerTreeNodeType.Folder:
                    {
                        currentLibrary = ((EngineeringLibraryExplorerTreeNodeModel)aparentNodeModel).Library;

						// AddFolder returns the new element's ID, and the element is fetched by
						// that ID so it can be labelled and given a parent.
						ITreeElement foldertreeElement = (ITreeElement)currentLibrary.Element(currentLibrary.AddFolder());
                        foldertreeElement.Label = CalcNextUntitledName(currentLibrary, TextManager.Current["hfwfa.NewFolderWithHyphen"
                            , "-"]);

                        if (parentID != 0) { foldertreeElement.ParentID = parentID; }

												newItemModel = new LibraryFolderNodeModel((EngineeringLibraryExplorerTreeNodeModel)aparentNodeModel
                                                               , foldertreeElement, currentLibrary, foldertreeElement.Label
                                                               , foldertreeElement.Id);
                        break;
                    }
                default:
                    {
                        return null;
                    }
            }

            // Nothing is written here; the library stays in the dirty set until Commit.
            m_UncommitedLibraries[currentLibrary] = true;

            return newItemModel;
        }

        private bool DoesNameExist(IEngineeringLibrary aManager
            , String aName
            , HmIDCollection aElementIDs)
        {
            int i = 0;
            bool isFound = false;
            int count = aManager.Count;

            while (i < count)
            {
                if (aManager.Element(aElementIDs[i++]).Label == aName)
                {
                    isFound = true;
                }
            }
            return isFound;
        }

        /// <summary>
        /// Tries the prefix with 1, 2, 3, and so on until no label matches. For example, if labels
        /// "P1" and "P2" exist, the result is "P3". The element IDs are fetched once, and each
        /// candidate is checked by a full scan through the IList overload.
        /// </summary>
        private string CalcNextUntitledName(IEngineeringLibrary aManager
            , string aStartName)
        {
            int i = 1;
            string newName = aStartName + i.ToString(CultureInfo.InvariantCulture);
            IList elementIDs = aManager.ElementIDs();
            // The cast to IModelingElementManager and the IList of IDs make this call use the
            // IList overload below.
            while (DoesNameExist((IModelingElementManager)aManager, newName, elementIDs))
            {
                newName = aStartName + (++i).ToString(CultureInfo.InvariantCulture);
            }

            return newName;
        }

        /// <summary>
        /// Adds an element and fills in placeholder values for its editable, non-collection fields.
        /// Domain fields whose type already supplies a default value are left unchanged.
        /// </summary>
        private IEngineeringReference AddDefaultEngineeringReference(IEngineeringLibrary library)
        {
            int id = library.Add();

            IEngineeringReference defElement = (IEngineeringReference)library.Element(id);
            FieldCollection supportedFields = defElement.SupportedFields();

            foreach (IField attribute in supportedFields)
            {
                // Collection fields are skipped, so NewValueForField is never asked for a
                // collection value from here.
                if ((attribute is IEditField)
                    && (attribute.FieldDataType != FieldDataType.Collection)
                    && (!(attribute is IDomainField) || (null == ((IDomainField)attribute).FieldType.DefaultValue())))
                {
                    object newValue = NewValueForField(attribute);
                    ((IEditField)attribute).SetValue(defElement.Id, newValue);
                    object newValue2 = attribute.GetValue(defElement.Id);
                }
            }

            return defElement;
        }

        /// <summary>
        /// Compares every label exactly, with String.Equals and no culture or case folding, and
        /// keeps scanning after a match. It reads the first aManager.Count entries of aElementIDs,
        /// so the list must hold at least that many IDs.
        /// </summary>
        private bool DoesNameExist(IModelingElementManager aManager
            , String aName
            , IList aElementIDs)
        {
            int i = 0;
            bool isFound = false;
            int count = aManager.Count;

            while (i < count)
            {
                if (String.Equals(aManager.Element((int)aElementIDs[i++]).Label, aName))
                {
                    isFound = true;
                }
            }
            return isFound;
        }

        private string CalcNextUntitledName(IModelingElementManager aManager
            , string aStartName)
        {
            int i = 1;
            string newName = aStartName + i.ToString(CultureInfo.InvariantCulture);
            IList elementIDs = aManager.ElementIDs();
            while (DoesNameExist(aManager, newName, elementIDs))
            {
                newName = aStartName + (++i).ToString(CultureInfo.InvariantCulture);
            }

            return newName;
        }

        /// <summary>
        /// Returns a fixed placeholder for each data type. Point geometry fields are checked before
        /// the data type switch, and any unlisted data type throws.
        /// </summary>
        private object NewValueForField(IField attribute)
        {
            if (attribute is IGeometryPointField)
            {
                return new GeometryPoint(1.1, 2.2);
            }
            switch (attribute.FieldDataType)
            {
                case FieldDataType.Integer: return 0;
                case FieldDataType.Real: return 0.0;
                case FieldDataType.Boolean: return false;
                case FieldDataType.DateTime: return new DateTime(2000, 1, 1, 0, 0, 0, 0, CultureInfo.CurrentCulture.Calendar);
                case FieldDataType.LongText: return string.Empty;
                case FieldDataType.Text: return string.Empty;
                case FieldDataType.Geometry: return new GenericPoint(10, 10);
                case FieldDataType.Collection: return InMemoryCollectionFieldListManagerBase.NullCollectionFieldListManager;
                case FieldDataType.Referenced: return 1;
                default: throw new Exception("Unsupport attribute data type, " + attribute.FieldDataType);
            }
        }

        #endregion

        #region Is/Set Labels and Types

        public override string Label
        {
            get { return null; }
        }

        /// <summary>
        /// Accepts every label, including empty or duplicate ones.
        /// </summary>
        protected override bool ValidateLabel(ITreeNodeModel anodeModel
                            , string alabel
                            , ref string aerror)
        {
            return true;
        }
        #endregion Is/Set

        #endregion Private Methods

        #region Public Properties and Methods

        #region Add Etc

        /// <summary>
        /// Returns false in read-only mode. Roots and libraries cannot be dragged, and nothing can
        /// be dropped on a root or a reference. Otherwise both nodes need libraries with the same
        /// type name; for example, a reference dropped on a folder in another library of the same
        /// type is allowed.
        /// </summary>
        public override bool AllowDrop(ITreeNodeModel asourceNodemodel
            , ITreeNodeModel atargetNodeModel)
        {
            if (IsReadOnly)
            {
                return false;
            }

            EngineeringLibraryExplorerTreeNodeModel sourceModel = (EngineeringLibraryExplorerTreeNodeModel)asourceNodemodel;
            EngineeringLibraryExplorerTreeNodeModel targetModel = (EngineeringLibraryExplorerTreeNodeModel)atargetNodeModel;

            switch (sourceModel.EngineeringLibraryExplorerTreeNodeType)
            {
                case (EngineeringLibraryExplorerTreeNodeType.Root):
                case (EngineeringLibraryExplorerTreeNodeType.Library):
                    {
                        return false;
                    }
            }

            switch (targetModel.EngineeringLibraryExplorerTreeNodeType)
            {
                case (EngineeringLibraryExplorerTreeNodeType.Root):
                case (EngineeringLibraryExplorerTreeNodeType.EngineeringReference):
                    {
                        return false;
                    }
            }

            if (sourceModel.Library != null && targetModel.Library != null)
            {
                if (sourceModel.Library.EngineeringLibraryTypeName == targetModel.Library.EngineeringLibraryTypeName)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Always returns an "Add" group. A root offers Library, a library node offers Material and
        /// Folder, a folder offers Material, and any other parent or null gives an empty group.
        /// </summary>
        public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
        {
            ICompositeCommandItem groupcommand = new CompositeCommandItem(TextManager.Current["hfwfa.menu.Add"]);

            if (aparentNodeModelOrNull is RootNodeModel)
            {
                groupcommand.CommandItems.Add(new CommandItem(TextManager.Current["hfwfa.menu.Library"], new SimpleCommand(AddLibrary)));
            }

            if (aparentNodeModelOrNull is LibraryNodeModel)
            {
                groupcommand.CommandItems.Add(new CommandItem(TextManager.Current["hfwfa.menu.Material"], new SimpleCommand(AddMaterialReference)));
                groupcommand.CommandItems.Add(new CommandItem(TextManager.Current["hfwfa.menu.Folder"], new SimpleCommand(AddFolder)));
            }

            if (aparentNodeModelOrNull is LibraryFolderNodeModel) //Only have reference types here
            {
                groupcommand.CommandItems.Add(new CommandItem(TextManager.Current["hfwfa.menu.Material"], new SimpleCommand(AddMaterialReference)));
            }

            return groupcommand;
        }

        /// <summary>
        /// Uses the current selection as the parent, which AddElementBasic then looks up to find
        /// the library.
        /// </summary>
        private void AddMaterialReference()
        {
            this.AddElement(SelectedNodeModel, (int)EngineeringLibraryExplorerTreeNodeType.EngineeringReference);
        }

        private void AddFolder()
        {
        }

        /// <summary>
        /// The selected node must be a root, because AddElementBasic casts the parent to
        /// RootNodeModel for the Library type.
        /// </summary>
        private void AddLibrary()
        {
            this.AddElement(SelectedNodeModel, (int)EngineeringLibraryExplorerTreeNodeType.Library);
        }
        #endregion Add Etc

        #region Save As Etc

        /// <summary>
        /// An empty local file name does nothing. The source elements are read before the new
        /// library is created and registered at the target. They are then copied into it, the new
        /// node is labelled from the new Source, the old node is removed, and the new node is
        /// announced under the same parent.
        /// </summary>
        public void LibrarySaveAs(LibraryNodeModel libraryNodeModel, SyrofenFileSpecification file)
        {
            if (file.LocalFileName.Length > 0)
            {
                IEngineeringLibrary sourceLibrary = libraryNodeModel.Library;
                ModelingElementCollection sourceElements = sourceLibrary.Elements();

                string sourceString = file.IsProjectWiseFile
                                            ? file.DocumentSpecification.Serialize()
                                            : file.LocalFileName;

                Guid newLibraryGuid = EngineeringLibraryService.CreateAndRegisterEngineeringLibrary(sourceString, sourceLibrary.EngineeringLibraryTypeName, HmiProduct);
                IEngineeringLibrary newLibrary = EngineeringLibraryService.EngineeringLibrary(newLibraryGuid, HmiProduct);

                EngineeringLibraryExplorerTreeNodeModel newNodeModel = new LibraryNodeModel(libraryNodeModel.Parent
                                                              , newLibraryGuid
                                                              , GetShortFileName(file.ToString())
                                                              , newLibrary);

                // Returns the same library instance it was given, after committing it.
                newLibrary = CopyEngineeringReferencesToLibrary(newLibrary, sourceElements);

                SetLabel(newNodeModel, GetShortFileName(newLibrary.Source));
                RemoveElement(libraryNodeModel);
                OnTreeNodeAdded(GetNodeModelPath(newNodeModel.Parent), newNodeModel);
            }
        }

        /// <summary>
        /// Works in two passes. The first creates a matching folder or reference for each source
        /// element, copies label, notes and field values, and records old ID to new ID. The second
        /// sets parent IDs, because a child may come before its folder in the collection.
        /// </summary>
        private IEngineeringLibrary CopyEngineeringReferencesToLibrary(IEngineeringLibrary library
            , ModelingElementCollection engineeringReferences)
        {
            Hashtable idMap = new Hashtable(engineeringReferences.Count);

            for (int i = 0; i < engineeringReferences.Count; i++)
            {
                ITreeElement sourceElement = (ITreeElement)engineeringReferences[i];

                int newId;
                if (sourceElement is IEngineeringReference)
                {
                    newId = library.Add();
                }
                else
                {
                    newId = library.AddFolder();
                }

                idMap[sourceElement.Id] = newId;

                ITreeElement targetElement = (ITreeElement)library.Element(newId);
                targetElement.Label = sourceElement.Label;
                targetElement.Notes = sourceElement.Notes;

                if (sourceElement is IEngineeringReference)
                {
                    IEngineeringReference targetReference = (IEngineeringReference)targetElement;
                    IEngineeringReference sourceReference = (IEngineeringReference)sourceElement;

                    FieldCollection sourceFields = sourceReference.SupportedFields();
                    FieldCollection targetFields = targetReference.SupportedFields();

                    // Target fields are matched by name. Every source field needs a target field
                    // with the same name, or the dictionary indexer throws KeyNotFoundException.
                    Dictionary<string, IField> targetFieldsByName = new Dictionary<string, IField>(targetFields.Count);
                    foreach (IField targetField in targetFields)
                    {
                        targetFieldsByName[targetField.Name] = targetField;
                    }

                    for (int j = 0; j < sourceFields.Count; j++)
                    {
                        IField sourceField = sourceFields[j];
                        IEditField targetEditField = (IEditField)targetFieldsByName[sourceField.Name];
                        object value = sourceField.GetValue(sourceReference.Id);

                        // Collection values are rebuilt row by row in the target's own collection,
                        // copying only editable columns. That collection is then set back on the
                        // target field.
                        if (targetEditField.FieldDataType == FieldDataType.Collection)
                        {
                            ICollectionFieldListManager sourceCollection = (ICollectionFieldListManager)value;
                            ICollectionFieldListManager targetCollection = (ICollectionFieldListManager)targetEditField.GetValue(newId);
                            FieldCollection collectionFields = sourceCollection.SupportedFields();

                            for (int row = 0; row < sourceCollection.Count; row++)
                            {
                                int newRowId = targetCollection.Add();
                                foreach (IField collectionField in collectionFields)
                                {
                                    if (collectionField is IEditField)
                                    {
                                        ((IEditField)targetCollection.Field(collectionField.Name)).SetValue(newRowId, collectionField.GetValue(row));
                                    }
                                }
                            }

                            value = targetCollection;
                        }

                        targetEditField.SetValue(newId, value);
                    }
                }
            }

            for (int i = 0; i < engineeringReferences.Count; i++)
            {
                ITreeElement sourceElement = (ITreeElement)engineeringReferences[i];
                ITreeElement targetElement = (ITreeElement)library.Element((int)idMap[sourceElement.Id]);

                // Parent ID 0 means the top level. A parent not found among the copied elements
                // leaves the new element at its default parent.
                if (sourceElement.ParentID != 0 && idMap.Contains(sourceElement.ParentID))
                {
                    targetElement.ParentID = (int)idMap[sourceElement.ParentID];
                }
            }

            library.Commit();
            return library;
        }

        #endregion Save As Etc

        #region Commit Etc

        /// <summary>
        /// Writes each marked library that is still editable, then clears the whole set, including
        /// libraries that were skipped. Always returns 0.
        /// </summary>
        public override int Commit()
        {
            IDictionaryEnumerator libEnum = m_UncommitedLibraries.GetEnumerator();

            while (libEnum.MoveNext())
            {
                if (((IEngineeringLibrary)libEnum.Key).IsEditable)
                {
                    ((IEngineeringLibrary)libEnum.Key).Commit();
                }
            }

            m_UncommitedLibraries.Clear();
            return 0;
        }
        #endregion Commit Etc

        #region Delete Etc

        /// <summary>
        /// Returns false in read-only mode and for roots. Libraries can always be removed; folders
        /// and references only when their node is editable; any other node cannot.
        /// </summary>
        public override bool AllowRemove(ITreeNodeModel anodeModel)
        {
            if (IsReadOnly)
            {
                return false;
            }

            if (anodeModel is RootNodeModel)
            {
                return false;
            }
            else if (anodeModel is LibraryNodeModel)
            {
                return true;
            }
            else if (anodeModel is LibraryFolderNodeModel)
            {
                return ((EngineeringLibraryExplorerTreeNodeModel)anodeModel).IsEditable;
            }
            else
            {
                return ((anodeModel is EngineeringReferenceNodeModel) && ((EngineeringLibraryExplorerTreeNodeModel)anodeModel).IsEditable);
            }
        }

        #endregion Delete Etc

        #region Is/Set Etc

        /// <summary>
        /// Reads the keys that SetExpanded writes, so a node comes back in the state it was last
        /// left in.
        /// </summary>
        public override bool GetInitiallyExpanded(ITreeNodeModel anodeModel)
        {
            if (anodeModel is RootNodeModel)
            {
                return TreeExpandState.GetExpanded(((EngineeringLibraryType)EngineeringLibraryTypes[((RootNodeModel)anodeModel).Index]).StandardEngineeringLibraryType);
            }

            return TreeExpandState.GetExpanded(anodeModel.Identifier.ToString());
        }

        public bool AllowChange(ITreeNodeModel anodeModel)
        {
            return anodeModel is LibraryNodeModel;
        }

        /// <summary>
        /// In writable mode only reference nodes open for editing.
        /// </summary>
        public override bool AllowEdit(ITreeNodeModel anodeModel)
        {
            if (IsReadOnly)
            {
                return false;
            }

            if (anodeModel is RootNodeModel)
            {
                return false;
            }
            else if (anodeModel is LibraryNodeModel)
            {
                return false;
            }
            else if (anodeModel is EngineeringReferenceNodeModel)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Roots and libraries can never be renamed; folders and references follow their node's
        /// IsEditable flag.
        /// </summary>
        public override bool AllowLabelEdit(ITreeNodeModel anodeModel)
        {
            if (IsReadOnly)
            {
                return false;
            }

            if ((anodeModel is RootNodeModel) || (anodeModel is LibraryNodeModel))
            {
                return false;
            }
            else
            {
                return ((EngineeringLibraryExplorerTreeNodeModel)anodeModel).IsEditable;
            }
        }

        /// <summary>
        /// In read-only mode only parentless nodes, that is roots, allow new children. In writable
        /// mode the parent's library must exist and be editable, so roots fail because they have no
        /// library. A null parent always gives false.
        /// </summary>
        public override bool AllowNew(ITreeNodeModel aparentNodeModelOrNull)
        {
            if (IsReadOnly && (aparentNodeModelOrNull != null) && (((EngineeringLibraryExplorerTreeNodeModel)aparentNodeModelOrNull).Parent == null))
            {
                return true;
            }
            else if (IsReadOnly && (aparentNodeModelOrNull != null) && (((EngineeringLibraryExplorerTreeNodeModel)aparentNodeModelOrNull).Parent != null))
            {
                return false;
            }
            else if ((aparentNodeModelOrNull != null) && (((EngineeringLibraryExplorerTreeNodeModel)aparentNodeModelOrNull).Library != null) && ((EngineeringLibraryExplorerTreeNodeModel)aparentNodeModelOrNull).Library.IsEditable)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A reference directly under a library node reads its label from the library by Guid, so
        /// the text follows the domain object. References inside folders, and all other nodes, use
        /// the stored node label.
        /// </summary>
        public override string GetLabel(ITreeNodeModel anodeModel)
        {
            if (anodeModel is EngineeringReferenceNodeModel && ((EngineeringLibraryExplorerTreeNodeModel)anodeModel).Parent is LibraryNodeModel)
            {
                IEngineeringLibrary library = ((LibraryNodeModel)((EngineeringLibraryExplorerTreeNodeModel)anodeModel).Parent).Library;
                IEngineeringReference eng = library.GetEngineeringObject(((EngineeringReferenceNodeModel)anodeModel).Guid);

                return eng.Label;
            }

            return ((EngineeringLibraryExplorerTreeNodeModel)anodeModel).Label;
        }

        /// <summary>
        /// Walks up the Parent chain and inserts at the front. For example, a reference in a folder
        /// gives [root, library, folder, reference].
        /// </summary>
        public override ITreeNodeModel[] GetNodeModelPathBasic(ITreeNodeModel anodeModel)
        {
            ArrayList pathList = new ArrayList();
            EngineeringLibraryExplorerTreeNodeModel baseModel;

            for (baseModel = (EngineeringLibraryExplorerTreeNodeModel)anodeModel; baseModel != null; baseModel = baseModel.Parent)
            {
                pathList.Insert(0, baseModel);
            }
            return (ITreeNodeModel[])pathList.ToArray(typeof(ITreeNodeModel));
        }

        /// <summary>
        /// Builds one new root per configured type, in list order, each time it is called; a null
        /// type list gives an empty array.
        /// </summary>
        public override ITreeNodeModel[] GetRootTreeNodeModels()
        {
            if (EngineeringLibraryTypes != null)
            {
                ArrayList rootItems = new ArrayList();
                for (int i = 0; i < EngineeringLibraryTypes.Count; i++)
                {
                    rootItems.Add(NewRootNodeModel(null, ((EngineeringLibraryType)EngineeringLibraryTypes[i]).StandardEngineeringLibraryType, (EngineeringLibraryType)EngineeringLibraryTypes[i]));
                }
                return (ITreeNodeModel[])rootItems.ToArray(typeof(ITreeNodeModel));
            }

            return new ITreeNodeModel[0];
        }

        public override int GetIndexOfImage(ITreeNodeModel anodeModel)
        {
            return ((EngineeringLibraryExplorerTreeNodeModel)anodeModel).ImageIndex;
        }

        /// <summary>
        /// Selected nodes use the same image as unselected ones.
        /// </summary>
        public override int GetIndexOfSelectedImage(ITreeNodeModel anodeModel)
        {
            return this.GetIndexOfImage(anodeModel);
        }

        public override int GetIndexOfExpandedImage(ITreeNodeModel anodeModel)
        {
            return ((EngineeringLibraryExplorerTreeNodeModel)anodeModel).ExpandedIndex;
        }
        #endregion Is/Set Etc

        #region Properties

        #region Public Properties

        public bool IsReadOnly
        {
            get { return m_IsReadOnly; }
        }

        /// <summary>
        /// Replacing the list also changes what existing roots' Index values point to.
        /// </summary>
        public ArrayList EngineeringLibraryTypes
        {
            get { return m_EngineeringLibraryTypes; }
            set { m_EngineeringLibraryTypes = value; }
        }

        public HmiProductBeta HmiProduct
        {
            get { return m_hmiProductBeta; }
        }

        /// <summary>
        /// Read by AddElementBasic when a Library node is added; it must be set beforehand.
        /// </summary>
        public SyrofenFileSpecification AddElementFile
        {
            get
            {
                return addElementFile;
            }
            set
            {
                addElementFile = value;
            }
        }

        public bool IsAddExisting
        {
            get
            {
                return m_boolIsAddExisting;
            }
            set
            {
                m_boolIsAddExisting = value;
            }
        }

        public override bool IsDirty
        {
            get { return false; }
        }

        #endregion

        #region Private Properties

        private DomainElementEventChannel EventChannel
        {
            get
            {
                return this.eventChannel;
            }
        }

        private IDomainDataSet DataSet
        {
            get
            {
                return this.dataset;
            }
            set
            {
                this.dataset = value;
            }
        }

        private IEngineeringLibrary SelectedEngineeringLibrary
        {
            get
            {
                return this.selectedEngineeringLibrary;
            }
            set
            {
                this.selectedEngineeringLibrary = value;
            }
        }


        /// <summary>
        /// Created on first access, so callers never see null.
        /// </summary>
        private IDictionary<Object, ICheckedEngineeringLibraryItem> NodeCheckMap
        {
            get
            {
                if (m_nodeCheckMap == null)
                {
                    m_nodeCheckMap = new Dictionary<Object, ICheckedEngineeringLibraryItem>();
                }

                return m_nodeCheckMap;
            }
        }
        #endregion

        #endregion

        #region IExplorerListener Members

        public override bool SupportsDragDrop { get { return true; } }

        /// <summary>
        /// Returns current checked items.
        /// </summary>
        /// <returns></returns>
        public IDictionary<Object, ICheckedEngineeringLibraryItem> CheckedItems()
        {
            // Returns the live dictionary itself, so later check changes show up in it and edits
            // to it affect this model.
            return NodeCheckMap;
        }

        #endregion

        #region Misc

        /// <summary>
        /// Can clear the base selection field directly, then raises a Reset change for the node's
        /// whole path so the view rebuilds that branch.
        /// </summary>
        public void Refresh(ITreeNodeModel anodeModel
            , bool resetSelectedNode)
        {
            if (resetSelectedNode)
            {
                m_selectedNodeModel = null;
            }

            OnTreeNodeChanged(GetNodeModelPath(anodeModel), TreeNodeChangedType.Reset);
        }

        #endregion

        #region PreSelect Methods

        /// <summary>
        /// Must run before AfterTreeInitialized. It finds the node to select and records the
        /// expanded state along its path, so the tree opens on that path when it is built.
        /// </summary>
        public void BeforeTreeInitialized()
        {
            if (ShouldPreSelectEngineeringReference)
            {
                PreSelectEngineeringReference();
            }
        }

        /// <summary>
        /// Selects the node found earlier and clears it, so a second call selects nothing.
        /// </summary>
        public void AfterTreeInitialized()
        {
            if (ShouldPreSelectEngineeringReference && m_treeNodeModelToPreSelect != null)
            {
                SelectedNodeModel = m_treeNodeModelToPreSelect;
                m_treeNodeModelToPreSelect = null;
            }
        }

        #region PreSelect Helper Methods

        private TreeExpandedStateManager TreeExpandState
        {
            get
            {
                return m_treeExpandedManager;
            }
        }

        private bool ShouldPreSelectEngineeringReference
        {
            get
            {
                return (m_preSelectEngReferenceLabel != null && m_preSelectEngReferenceLabel != string.Empty);
            }
        }

        /// <summary>
        /// Searches library types, then libraries, then elements in order, and stops at the first
        /// reference whose label equals the pre-select label. It expands the root, the library and
        /// every enclosing folder, then records the reference node. If a folder cannot be found it
        /// gives up without recording anything.
        /// </summary>
        private void PreSelectEngineeringReference()
        {
            ITreeNodeModel[] rootNodeModel = GetRootTreeNodeModels();

            for (int rootNodeModelIndex = 0; rootNodeModelIndex < rootNodeModel.Length; rootNodeModelIndex++)
            {
                EngineeringLibraryType engineeringLibraryType = (EngineeringLibraryType)EngineeringLibraryTypes[rootNodeModelIndex];
                EngineeringLibraryCollection engineeringLibraries = EngineeringLibraryService.EngineeringLibraries(engineeringLibraryType.StandardEngineeringLibraryType, m_hmiProductBeta);
                for (int i = 0; i < engineeringLibraries.Count; i++)
                {
                    IEngineeringLibrary engineeringLibrary = engineeringLibraries[i];
                    if (engineeringLibrary.IsSourceAvailable())
                    {
                        ModelingElementCollection elements = engineeringLibrary.Elements();
                        foreach (IModelingElement element in elements)
                        {
                            if (element is IEngineeringReference)
                            {
                                IEngineeringReference engineeringReference = (IEngineeringReference)element;
                                if (engineeringReference.Label == m_preSelectEngReferenceLabel)
                                {
                                    // Folder IDs are pushed from the innermost outward, so popping
                                    // gives the outermost first. For example, a reference in
                                    // folder 7 whose parent is folder 3 pushes 7 and then 3, and
                                    // pops 3 and then 7.
                                    Stack<int> parents = new Stack<int>();
                                    int currentParentId = engineeringReference.ParentID;
                                    while (currentParentId != 0)
                                    {
                                        parents.Push(currentParentId);
                                        ITreeElement folderElement = (ITreeElement)engineeringLibrary.Element(currentParentId);
                                        // A missing element ends the upward walk as if the top
                                        // level had been reached.
                                        currentParentId = folderElement == null ? 0 : folderElement.ParentID;
                                    }

                                    SetExpanded(rootNodeModel[rootNodeModelIndex], true);

                                    ITreeNodeModel[] childTreeNodeModels = GetChildTreeNodeModels(rootNodeModel[rootNodeModelIndex]);
                                    // Index i is valid here because the root's children are built
                                    // from the same library collection in the same order, with
                                    // unavailable libraries kept as placeholder nodes.
                                    SetExpanded(childTreeNodeModels[i], true);
                                    ITreeNodeModel currentParent = childTreeNodeModels[i];
                                    while (parents.Count > 0)
                                    {
                                        int currenteParentId = parents.Pop();

                                        ITreeNodeModel[] childrenOfCurrentParentNodeModel = GetChildTreeNodeModels(currentParent);
                                        bool parentIdFound = false;
                                        foreach (ITreeNodeModel childOfCurrentParentNodeModel in childrenOfCurrentParentNodeModel)
                                        {
                                            if (childOfCurrentParentNodeModel is LibraryFolderNodeModel && ((LibraryFolderNodeModel)childOfCurrentParentNodeModel).FolderId == currenteParentId)
                                            {
                                                currentParent = childOfCurrentParentNodeModel;
                                                SetExpanded(currentParent, true);
                                                parentIdFound = true;
                                                break;
                                            }
                                        }

                                        if (!parentIdFound)
                                        {
                                            return;
                                        }
                                    }

                                    // The last folder's children are searched by reference Id
                                    // rather than by label, so another reference with the same
                                    // label cannot be picked by mistake.
                                    ITreeNodeModel[] finalChildTreeNodeModels = GetChildTreeNodeModels(currentParent);
                                    foreach (ITreeNodeModel finalChildTreeNodeModel in finalChildTreeNodeModels)
                                    {
                                        if (finalChildTreeNodeModel is EngineeringReferenceNodeModel && ((EngineeringReferenceNodeModel)finalChildTreeNodeModel).Id == engineeringReference.Id)
                                        {
                                            m_treeNodeModelToPreSelect = finalChildTreeNodeModel;
                                            return;
                                        }
                                    }

                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #endregion

        #endregion

        #region ModelingElementComparer

        /// <summary>
        /// Sorts by the smart label of each element using String.CompareTo, which is
        /// culture-sensitive. If either argument is not an IModelingElement, it returns -1.
        /// </summary>
        private class ModelingElementComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                if (!(x is IModelingElement))
                {
                    return -1;
                }

                if (!(y is IModelingElement))
                {
                    return -1;
                }

                IModelingElement lib1 = (IModelingElement)x;
                IModelingElement lib2 = (IModelingElement)y;

                return (StringLibrary.GetSmartLabel(lib1.Label)).CompareTo(StringLibrary.GetSmartLabel(lib2.Label));
            }
        }

        #endregion
    }

    #endregion
}
