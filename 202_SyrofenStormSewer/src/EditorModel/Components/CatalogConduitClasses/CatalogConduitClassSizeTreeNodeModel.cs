/*
 * Represents one size row of a catalog conduit class as a leaf tree node. The node never stores a
 * row index it trusts. Each time it is used, it finds its row by matching its Guid Identifier
 * against the class size collection, which belongs to the parent root node. Label edits and
 * removals write into that shared collection and then ask the parent to commit all sizes. The node
 * has no children, cannot create new nodes, and is not synchronizable.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.EditorModel.Collections.Components.CatalogConduitClasses;
using Syrofen.Support.Support;


namespace Syrofen.StormSewer.EditorModel.Components.CatalogConduitClasses
{
	public class CatalogConduitClassSizeTreeNodeModel : CatalogConduitClassTreeNodeModelBase
	{
        /// <summary>
        /// Starts at -1 and is overwritten with the matched row whenever GetElementIndex finds one.
        /// </summary>
        private int m_intRowID = -1;
        /// <summary>
        /// Lazily cached by ClassSizeLabelField and cleared by Commit, so the next access looks the
        /// field up again.
        /// </summary>
        private IField m_fieldSizeLabel = null;
        #region constructors

        // node to row constructor
        public CatalogConduitClassSizeTreeNodeModel(
            CatalogConduitClassNodeType atype,
            object aidentifier,
            int rowID,
            IDomainProject project,
            TreeNodeModelBaseEx aparent,            
            CatalogConduitClassTreeEditorModel catalogConduitClassTreeModel,
            CatalogConduitClassListViewEditorModel catalogConduitClassEditorModel
            )
            : base(atype, project, aidentifier, aparent, catalogConduitClassTreeModel, catalogConduitClassEditorModel)
        {
            // This is only a starting value, since every Guid lookup replaces it.
            m_intRowID = rowID;
        }

        #region public accessors
        
        private StormSewerApplicationModel StormSewerApplicationModel
        {
            // The as-cast yields null when the application model is of another type.
            get { return Project.ProjectManager.ApplicationModel as StormSewerApplicationModel; }
        }

        /// <summary>
        /// Many members here call through this property, so the parent must be a
        /// CatalogConduitClassRootNodeModel. With any other parent, the as-cast gives null and
        /// those calls throw.
        /// </summary>
        private CatalogConduitClassRootNodeModel ParentClass
        {
            get { return Parent as CatalogConduitClassRootNodeModel; }
        }

        #endregion

        #endregion constructors

        #region TreeNode Editor Handling

        /// <summary>
        /// Commits every size in the parent class rather than just this row. It then drops the
        /// cached label field.
        /// </summary>
        public override void Commit()
        {
            ParentClass.CommitSizes();
            m_fieldSizeLabel = null;
        }

        /// <summary>
        /// Looks up the row by Guid, deletes it from the parent's collection and commits. The
        /// result is always true.
        /// </summary>
        public override bool Remove()
        {
            int i = GetElementIndex();
            ClassSizeCollection.Delete(i);
            Commit();
            return true;
        }

        public override TreeNodeModelBaseEx[] GetChildren()
        {
            return new TreeNodeModelBaseEx[0];
        }
        
        /// <summary>
        /// Builds a property-grid model over the parent's collection at this row's current index.
        /// The delegate passed in returns the parent class's element id when called.
        /// </summary>
        public override IPropertyGridEditorModel PropertyGridEditorModelFor(object id)
        {
            return new
                ClassSizeCollectionEditorModel(ClassSizeCollection, GetElementIndex(), "ClassSizeCollection",
                                               Project.NumericPresentationManager,
                                               new ClassSizeCollectionArguments(
                                                   Project.ProjectManager.ApplicationModel,
                                                   new ElementIdDelegate(GetElementID)));
        }
        
        #endregion TreeNode Editor Handling


        #region Misc. Overrides

        /// <summary>
        /// Reports the parent's id, which must be a boxed int, so every size shares its class's
        /// element id.
        /// </summary>
        public override int ElementID
        {
            get
            {
                return (int)Parent.Identifier;
            }
        }

        /// <summary>
        /// This node does not support library synchronization
        /// </summary>
        public override bool IsSynchronizable
        {
            get { return false; }
        }

        /// <summary>
        /// Computed fresh on each read, so it follows the row even after other rows are deleted.
        /// </summary>
        public override int ClassSizeIndex
        {
            get
            {
                return GetElementIndex();
            }
        }

        public override bool AllowEdit
        {
            get
            {
                return true;
            }
        }


        public override bool AllowLabelEdit
        {
            get
            {
                return true;
            }
        }

        public override bool AllowNew
        {
            get
            {
                return false;
            }
        }

        public override bool AllowRemove
        {
            get
            {
                return true;
            }
        }


        #endregion Misc. Overrides

		/// <summary>
		/// Scans the rows in order, parses each row's Guid string and compares it with Identifier,
		/// which must be a boxed Guid. The first match wins. For example, with rows A, B and C and
		/// Identifier B, it returns 1 and sets m_intRowID to 1. With no match it returns -1.
		/// </summary>
		private int GetElementIndex()
		{
            IField guidField = ClassSizeCollection.Field("ClassSizeCollection_Guid"); 
            int intIndex = -1;
			for(int i = 0;i < ClassSizeCollection.Count;i++)
			{
                Guid tmpGuid = new Guid((string)guidField.GetValue(i));
				if(tmpGuid == (Guid)Identifier)
				{
					intIndex = i;
                    m_intRowID = i;
					break;
				}
			}
			return intIndex;
		}

        /// <summary>
        /// Used as the ElementIdDelegate in PropertyGridEditorModelFor, so it answers with the
        /// parent class's id.
        /// </summary>
        private int GetElementID()
        {
            return ParentClass.ElementID;
        }

        public override bool HasChildren
        {
            get { return false; }
        }

        public override int ImageIndex
        {
            get{ return -1;}
        }

        public override bool InitiallyExpanded
        {
            get { return false; }
        }

        public override string Label
        {
            get
            {
                return (string) ClassSizeLabelField.GetValue(GetElementIndex());
            }
            set
            {
                // A null label is ignored. Any other value is written to this row's label and the
                // parent commits all sizes.
                if (value != null)
                {
                    ((IEditField)ClassSizeLabelField).SetValue(GetElementIndex(), value);
                    ParentClass.CommitSizes();
                }
            }
        }

        public override CatalogConduitClassEditorType CatalogConduitClassEditorType
        {
            get { return CatalogConduitClassEditorType.ClassSize; }
        }

        public override ICollectionFieldListManager ClassSizeCollection
        {
            get
            {
                return ParentClass.ClassSizeCollection;
            }
        }

        /// <summary>
        /// Fetches the label field on first access and reuses it until Commit clears it.
        /// </summary>
        private IField ClassSizeLabelField
        {
            get
            {
                if (m_fieldSizeLabel == null)
                {
                    m_fieldSizeLabel = ClassSizeCollection.Field("ClassSizeCollection_Label");
                }
                return m_fieldSizeLabel;
            }
        }
    }
}
