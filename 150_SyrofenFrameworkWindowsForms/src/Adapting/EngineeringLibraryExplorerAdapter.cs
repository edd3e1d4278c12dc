/*
 * Models the nodes of a library explorer tree. An abstract base holds each node's label, parent,
 * guid, library and checked state, and four subclasses (root, library, engineering reference,
 * folder) set their image indices and their own equality rules. Moving a node calls UpdateParent,
 * which stores the new parent and then lets the subclass write the new parent's folder id into the
 * underlying reference or folder element. IsEditable combines the library's own flag with the
 * engineering library type of a direct root parent. A read-only field definition at the end
 * supplies graph elements, by row position, from an editor model as a "Label" column.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.Windows.Forms.Adapting
{
    /// <summary>
    /// Base class for library explorer treenodes.
    /// </summary>
    public abstract class EngineeringLibraryExplorerTreeNodeModel : TreeNodeModelBase, IDisposable
    {
        #region Members

        /// <summary>
        /// Each subclass constructor sets these two indices; the base ImageIndex and ExpandedIndex
        /// return them unchanged unless a subclass overrides the property.
        /// </summary>
        protected int imageIndex;
        protected int expandedIndex;

        private string m_stringLabel;
        private EngineeringLibraryExplorerTreeNodeModel m_TreeNodeParent;
        private Guid m_guid;
        private IEngineeringLibrary m_library;
        private bool m_boolChecked;

        #endregion Members

        /// <summary>
        /// The guid goes both to the base constructor and into m_guid; the Guid setter later
        /// changes only m_guid, not the value already handed to the base.
        /// </summary>
        public EngineeringLibraryExplorerTreeNodeModel(EngineeringLibraryExplorerTreeNodeType type, EngineeringLibraryExplorerTreeNodeModel parent, Guid guid, string label, IEngineeringLibrary library) : base((int)type, guid)
        {
            m_TreeNodeParent = parent;
            m_guid = guid;
            m_stringLabel = label;
            m_library = library;
        }

        #region Properties

        public EngineeringLibraryExplorerTreeNodeType EngineeringLibraryExplorerTreeNodeType
        {
            get
            {
                // The base stores the type as the int cast from the enum in the constructor, so
                // this cast restores the original enum value.
                return (EngineeringLibraryExplorerTreeNodeType)base.Type;
            }
        }

        public Guid Guid
        {
            get
            {
                return m_guid;
            }
            set
            {
                m_guid = value;
            }
        }

        public virtual int ImageIndex
        {
            get
            {
                return imageIndex;
            }
        }

        public virtual int ExpandedIndex
        {
            get
            {
                return expandedIndex;
            }
        }

        public virtual string Label
        {
            get
            {
                return m_stringLabel;
            }
            set
            {
                m_stringLabel = value;
            }
        }

        public EngineeringLibraryExplorerTreeNodeModel Parent
        {
            get
            {
                return m_TreeNodeParent;
            }
        }

        public IEngineeringLibrary Library
        {
            get
            {
                return m_library;
            }
        }

        /// <summary>
        /// Nodes without a library (root nodes pass null) are never editable. An editable library
        /// is reported read-only when its direct parent is a root whose non-empty type name differs
        /// from the library's source type, e.g. root "A", source "B" gives false. Under any other
        /// parent the type name stays empty and only Library.IsEditable counts.
        /// </summary>
        public bool IsEditable
        {
            get
            {
                if (Library == null)
                    return false;

                bool bIsEditable = Library.IsEditable;
                string sEngTypeName = string.Empty;
                if (Parent is RootNodeModel)
                    sEngTypeName = ((RootNodeModel)Parent).EngineeringLibraryType;

                if (bIsEditable && (sEngTypeName != string.Empty && sEngTypeName != Library.GetSourceEngineeringLibraryTypeName()))
                    return false;

                return bIsEditable;
            }
        }

        public bool Checked
        {
            get
            {
                return m_boolChecked;
            }
            set
            {
                m_boolChecked = value;
            }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Tests equality only: 0 for the same runtime type, node type and identifier string,
        /// otherwise -1. It never returns a positive value, so it cannot order nodes.
        /// </summary>
        public override int CompareTo(object aobject)
        {
            if ((aobject == null) || (this.GetType() != aobject.GetType()))
                return -1;

            EngineeringLibraryExplorerTreeNodeModel nodeModule = (EngineeringLibraryExplorerTreeNodeModel) aobject;

            if ((nodeModule.EngineeringLibraryExplorerTreeNodeType == this.EngineeringLibraryExplorerTreeNodeType) && (nodeModule.Identifier.ToString() == this.Identifier.ToString()))
                return 0;

            return -1;
        }

        /// <summary>
        /// The parent reference is replaced first, then the subclass writes the new parent's id
        /// into its own element, so both views of the parent change together.
        /// </summary>
        public virtual void UpdateParent(EngineeringLibraryExplorerTreeNodeModel anodeModel)
        {
            m_TreeNodeParent = anodeModel;
            UpdateParentID(anodeModel);
        }

        protected abstract void UpdateParentID(ITreeNodeModel anodeModel);

        /// <summary>
        /// Nothing to release in the base; LibraryNodeModel overrides this to dispose its library.
        /// </summary>
        public virtual void Dispose()
        {
        }

        #endregion Methods
    }

    /// <summary>
    /// Root nodes carry no library, so IsEditable is false for them. The emptyGuid argument is
    /// ignored and a new Guid is made on each construction.
    /// </summary>
    public class RootNodeModel : EngineeringLibraryExplorerTreeNodeModel
    {
        public RootNodeModel(EngineeringLibraryExplorerTreeNodeModel parent, Guid emptyGuid, string label, int index, string engineeringLibraryType)
            : base(EngineeringLibraryExplorerTreeNodeType.Root, parent, Guid.NewGuid(), label, null)
        {
            m_index = index;
            m_stringEngineeringLibraryType = engineeringLibraryType;
            imageIndex = 0;
            expandedIndex = 0;
        }

        /// <summary>
        /// Because every root gets a fresh Guid, two roots are treated as equal when their labels
        /// match rather than their identifiers.
        /// </summary>
        public override int CompareTo(object aobject)
        {
            if ((aobject == null) || (this.GetType() != aobject.GetType()))
                return -1;

            RootNodeModel nodemodule = (RootNodeModel) aobject;

            if (nodemodule.EngineeringLibraryExplorerTreeNodeType == this.EngineeringLibraryExplorerTreeNodeType && nodemodule.Label == this.Label)
                return 0;

            return -1;
        }

        public int Index
        {
            get {return m_index;}
        }

        public string EngineeringLibraryType
        {
            get { return m_stringEngineeringLibraryType; }
        }

        private int m_index;
        private string m_stringEngineeringLibraryType;

        /// <summary>
        /// A root has no stored parent id to update.
        /// </summary>
        protected override void UpdateParentID(ITreeNodeModel anodeModel)
        {
        }
    }

    public class LibraryNodeModel : EngineeringLibraryExplorerTreeNodeModel
    {
        public LibraryNodeModel(EngineeringLibraryExplorerTreeNodeModel parent, Guid guid, string label, IEngineeringLibrary library) : base(EngineeringLibraryExplorerTreeNodeType.Library, parent, guid, label, library)
        {
            imageIndex = 2;
            expandedIndex = 1;
        }

        public override int CompareTo(object aobject)
        {
            if ((aobject == null) || (this.GetType() != aobject.GetType()))
                return -1;

            LibraryNodeModel nodemodule = (LibraryNodeModel) aobject;

            if (nodemodule.EngineeringLibraryExplorerTreeNodeType == this.EngineeringLibraryExplorerTreeNodeType && nodemodule.Identifier.ToString() == this.Identifier.ToString())
                return 0;

            return -1;
        }

        /// <summary>
        /// Disposes the library object passed to the constructor, so this node should be disposed
        /// only when nothing else still uses that library.
        /// </summary>
        public override void  Dispose()
        {
            this.Library.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// IsInProjectWise libraries show 7 when editable and 8 when not. Other libraries show the
        /// base index 2 when editable and 6 when read-only. Library must be non-null here.
        /// </summary>
        public override int ImageIndex
        {
            get
            {
                if (Library.IsInProjectWise)
                {
                    if (IsEditable)
                        return 7;
                    else
                        return 8;
                }
                else if (IsEditable)
                    return base.ImageIndex;
                else
                    return 6;
            }
        }

        /// <summary>
        /// Same choice as ImageIndex, except that an editable library outside IsInProjectWise uses
        /// the base expanded index 1.
        /// </summary>
        public override int ExpandedIndex
        {
            get
            {
                if (Library.IsInProjectWise)
                {
                    if (IsEditable)
                        return 7;
                    else
                        return 8;
                }
                else if(IsEditable)
                    return base.ExpandedIndex;
                else
                    return 6;
            }
        }

        /// <summary>
        /// The getter ignores the stored label and builds the text from Library.Source each time.
        /// An available source yields the bare name; otherwise, or when any step throws, the
        /// "UnavailableSource" text is formatted with that name. The setter still stores a value
        /// through the base.
        /// </summary>
        public override string Label
        {
            get
            {
                string libraryName = string.Empty;

                try
                {
                    if (Library.IsSourceAvailable())
                        libraryName = GenerateNodeLabel(Library);
                    else if (!Library.IsSourceAvailable())
                        libraryName = TextManager.Current["UnavailableSource", GenerateNodeLabel(Library)];
                    else if (!Library.IsEditable)
                        libraryName = TextManager.Current["Library_ReadOnlySource", GenerateNodeLabel(Library)];
                }
                catch
                {
                    libraryName = TextManager.Current["UnavailableSource", GenerateNodeLabel(Library)];
                }
                return libraryName;
            }
            set
            {
                base.Label = value;
            }
        }

        /// <summary>
        /// Deserializes the library's source into a document specification. A
        /// ProjectWiseDocumentSpecification yields its DocumentName; any other result is cast to
        /// LocalFileDocumentSpecification and only the file name part is kept, e.g.
        /// C:\libs\pipes.lib gives pipes.lib.
        /// </summary>
        private string GenerateNodeLabel(IEngineeringLibrary library)
        {
            IDocumentSpecification doc = SyrofenDocumentSpecificationFactory.CreateAndDeserializeSupportingFilenames(library.Source);

            if (doc is ProjectWiseDocumentSpecification)
                return ((ProjectWiseDocumentSpecification)doc).DocumentName;
            else
            {
                string path = ((LocalFileDocumentSpecification)doc).FileName;
                return System.IO.Path.GetFileName(path);
            }
        }

        /// <summary>
        /// Library nodes keep no parent id of their own.
        /// </summary>
        protected override void UpdateParentID(ITreeNodeModel anodeModel)
        {
        }
    }

    /// <summary>
    /// Guid and library come from the reference itself, so this node's identifier matches
    /// reference.Guid.
    /// </summary>
    public class EngineeringReferenceNodeModel : EngineeringLibraryExplorerTreeNodeModel
    {
        public EngineeringReferenceNodeModel(EngineeringLibraryExplorerTreeNodeModel parent, IEngineeringReference reference, string label, int id) : base(EngineeringLibraryExplorerTreeNodeType.EngineeringReference, parent, reference.Guid, label, reference.EngineeringLibrary)
        {
            imageIndex = 3;
            expandedIndex = 3;
            m_id = id;
            m_reference = reference;
        }

        public override int CompareTo(object aobject)
        {
            if ((aobject == null) || (this.GetType() != aobject.GetType()))
                return -1;

            EngineeringReferenceNodeModel nodemodule = (EngineeringReferenceNodeModel) aobject;

            if (nodemodule.EngineeringLibraryExplorerTreeNodeType == this.EngineeringLibraryExplorerTreeNodeType && nodemodule.Identifier.ToString() == this.Identifier.ToString())
                return 0;

            return -1;
        }

        public int Id
        {
            get {return m_id;}
        }

        public IEngineeringReference EngineeringReference
        {
            get { return m_reference; }
        }

        private int m_id;
        private IEngineeringReference m_reference;

        /// <summary>
        /// A folder parent supplies its element's Id; any other parent, such as a library node,
        /// leaves 0. The value is written straight onto the referenced object.
        /// </summary>
        protected override void UpdateParentID(ITreeNodeModel anodeModel)
        {
            int parentID = 0;
            if (anodeModel is LibraryFolderNodeModel)
                parentID = ((LibraryFolderNodeModel)anodeModel).FolderElement.Id;
            
            EngineeringReference.ParentID = parentID;
        }
    }

    public class LibraryFolderNodeModel : EngineeringLibraryExplorerTreeNodeModel
    {
        /// <summary>
        /// Each folder node gets a new Guid, so equality relies on the folder id and the parent
        /// instead.
        /// </summary>
        public LibraryFolderNodeModel(EngineeringLibraryExplorerTreeNodeModel parent,ITreeElement folderElement, IEngineeringLibrary library, string label, int folderid) : base(EngineeringLibraryExplorerTreeNodeType.Folder, parent, Guid.NewGuid(), label, library)
        {
            imageIndex = 5;
            expandedIndex = 4;

            m_folderid = folderid;
            m_folderElement = folderElement;
        }

        /// <summary>
        /// When both nodes have parents, the parents must compare equal first. For example, folder
        /// id 5 under two different libraries gives -1. If either parent is null, only the node
        /// type and folder id are compared.
        /// </summary>
        public override int CompareTo(object aobject)
        {
            if ((aobject == null) || (this.GetType() != aobject.GetType()))
                return -1;

            LibraryFolderNodeModel nodemodule = (LibraryFolderNodeModel) aobject;

            if ((nodemodule.Parent != null) && (Parent != null))
            {
                if (nodemodule.Parent.CompareTo(Parent) != 0)
                    return -1;
            }

            if (nodemodule.EngineeringLibraryExplorerTreeNodeType == this.EngineeringLibraryExplorerTreeNodeType && nodemodule.FolderId == this.FolderId)
                return 0;

            return -1;
        }

        public int FolderId
        {
            get {return m_folderid;}
        }

        public ITreeElement FolderElement
        {
            get { return m_folderElement; }
        }

        private int m_folderid;
        private ITreeElement m_folderElement;

        /// <summary>
        /// Same rule as for references, but the parent id is written to the folder element, so a
        /// nested folder records its enclosing folder's Id and a top-level one records 0.
        /// </summary>
        protected override void UpdateParentID(ITreeNodeModel anodeModel)
        {
            int parentID = 0;
            if (anodeModel is LibraryFolderNodeModel)
                parentID = ((LibraryFolderNodeModel)anodeModel).FolderElement.Id;
            FolderElement.ParentID = parentID;
        }
    }

    /// <summary>
    /// Describes a single read-only text column named "Label" whose cell values are graph elements
    /// taken from the editor model.
    /// </summary>
    public class GraphLabelFieldDefinition : IPositioningFieldDefinition
    {
        public GraphLabelFieldDefinition(GraphListViewEditorModel editormodel)
        {
            this.editormodel = editormodel;
        }

        #region IPositioningFieldDefinition Members
        /// <summary>
        /// No value is ever rejected, and SetValueAt below discards its input, which matches
        /// GetReadOnlyAt returning true for every position.
        /// </summary>
        public string ValidateAt(int aiPosition, object aobject)
        {
            return null;
        }

        public void SetValueAt(int aiPosition, object aobject)
        {
        }

        public bool GetReadOnlyAt(int aiPosition)
        {
            return true;
        }

        /// <summary>
        /// The row position is first mapped to an element id by ElementIdAt, and that id is looked
        /// up in the graph element manager. Null is returned when the model has no manager.
        /// </summary>
        public object GetValueAt(int aiPosition)
        {
            if (EditorModel.GetGraphElementManager() != null)
                return EditorModel.GetGraphElementManager().ElementAt(EditorModel.ElementIdAt(aiPosition));

            return null;
        }
        #endregion

        #region IFieldDefinitionEx Members
        /// <summary>
        /// Null signals that this column offers no choice list.
        /// </summary>
        public IChoiceFieldDefinition AsChoiceFieldDefinition()
        {
            return null;
        }

        #endregion

        #region IFieldDefinition  Members

        public string Notes
        {
            get
            {
                return null;
            }

        }

        /// <summary>
        /// A new empty collection is built on each read, so commands added to it are not kept.
        /// </summary>
        public Syrofen.Framework.Support.CommandItemCollection ExtraEditCommands
        {
            get
            {
                return new Syrofen.Framework.Support.CommandItemCollection();
            }
        }

        public object DefaultValue
        {
            get
            {
                return null;
            }

        }

        /// <summary>
        /// The column is always declared as text, whatever object GetValueAt returns.
        /// </summary>
        public Syrofen.Support.Support.FieldDataType FieldDataType
        {
            get
            {
                return FieldDataType.Text;
            }

        }

        #endregion

        #region ILabeled Members

        public string Category
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// The display text is looked up under the lower-cased Name, that is the key "label".
        /// </summary>
        public string Label
        {
            get
            {
                return TextManager.Current[Name.ToLowerInvariant()];
            }
        }

        #endregion

        #region INamable Members

        public  string Name
        {
            get
            {
                return "Label";
            }
        }

        #endregion

        /// <summary>
        /// Holds the model passed to the constructor; GetValueAt reads positions and elements
        /// through it.
        /// </summary>
        private GraphListViewEditorModel EditorModel
        {
            get { return this.editormodel; }
        }

        private GraphListViewEditorModel editormodel;
    }
}
