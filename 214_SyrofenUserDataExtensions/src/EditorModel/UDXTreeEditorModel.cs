/*
 * Tree editor model for the user-data-extension tree. Its roots are the domain-element-type nodes
 * passed in at construction, and field nodes sit under them. Most queries (children, labels,
 * allow-checks, icons) are forwarded to the node models, with a casting contract on every root.
 * Adding, removing and relabelling change the element managers, then set the dirty flag, which
 * raises UDXTreeDirty. Commit only clears the flag and raises UDXTreeClean. The Reset overloads
 * and SetExpanded raise tree-node-changed notifications so the view redraws the affected nodes. A
 * type with no domain elements in the data set gets the unavailable icon.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.UserDataExtensions.Domain;

namespace Syrofen.UserDataExtensions.EditorModel
{
    public class UDXTreeEditorModel : TreeEditorModelBase
    {
        #region Private Member Variables

        /// <summary>
        /// Changed only through SetIsDirty, which also raises the matching event.
        /// </summary>
        private bool m_boolIsDirty;
        /// <summary>
        /// Returned as is by GetRootTreeNodeModels; several loops and casts require every entry to
        /// be a DomainElementTypeTreeNodeModel.
        /// </summary>
        private ITreeNodeModel[] m_nodesDomainElements;
        /// <summary>
        /// The constructor casts the message handler, so it must also implement
        /// IMessageQuestionHandler, or construction throws InvalidCastException.
        /// </summary>
        private IMessageQuestionHandler m_handlerQuestion;
        /// <summary>
        /// True only while AddElementBasic expands the parent; SetExpanded raises its notification
        /// only then.
        /// </summary>
        private bool m_boolIsAddingNode;
        private IDomainDataSet m_domainDataSet;

        /// <summary>
        /// Icon used when GetIndexOfImage finds a node whose domain element type has no elements.
        /// </summary>
        private const int UnavailableImageIndex = 4;

        #endregion

        #region Events

        /// <summary>
        /// Raised on every SetIsDirty call with the matching value, even if the flag did not
        /// change.
        /// </summary>
        public event EventHandler UDXTreeDirty;
        public event EventHandler UDXTreeClean;

        #endregion

        #region Constructors

        public UDXTreeEditorModel(ITreeNodeModel[] anodesDomainElements, IMessageHandler amessageHandler, IDomainDataSet domainDataSet) : base(amessageHandler)
        {
            m_nodesDomainElements = anodesDomainElements;
            m_handlerQuestion = (IMessageQuestionHandler)amessageHandler;
            m_domainDataSet = domainDataSet;
        }

        #endregion

        #region Methods

        public void Reset()
        {
            // An empty node array with Reset asks the view to rebuild the whole tree.
            OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
        }

        /// <summary>
        /// Each root whose type id is in aids gets its own Reset notification.
        /// </summary>
        public void Reset(HmIDCollection aids)
        {
            ITreeNodeModel[] rootNodeModels = GetRootTreeNodeModels(aids);
            foreach (DomainElementTypeTreeNodeModel dinTreeNodeModel in rootNodeModels)
            {
                if (aids.IndexOf(dinTreeNodeModel.DomainElementTypeId) > -1)
                {
                    OnTreeNodeChanged(new ITreeNodeModel[] { dinTreeNodeModel }, TreeNodeChangedType.Reset);
                }
            }
        }

        public void Reset(ITreeNodeModel anode)
        {
            UDXTreeNodeModelBase node = (UDXTreeNodeModelBase)anode;
            if (node.TreeNodeType == TreeNodeType.DomainElementType)
            {
                OnTreeNodeChanged(new ITreeNodeModel[]{anode}, TreeNodeChangedType.Reset);
            }
            else
            {
                // A field node is sent with its parent first, forming the path from root to node.
                OnTreeNodeChanged(new ITreeNodeModel[]{((UDXFieldTreeNodeModel)anode).Parent, anode}, TreeNodeChangedType.Reset);
            }
        }

        public void ResetLabel(ITreeNodeModel anode)
        {
            OnTreeNodeChanged(new ITreeNodeModel[]{((UDXTreeNodeModelBase)anode).Parent, anode}, TreeNodeChangedType.LabelChanged);
        }

        #region Override Methods

        public override bool AllowDrop(ITreeNodeModel asourceNodemodel, ITreeNodeModel atargetNodeModel)
        {
            return false;
        }

        public override bool AllowEdit(ITreeNodeModel anodeModel)
        {
            return ((UDXTreeNodeModelBase)anodeModel).AllowEdit();
        }


        public override bool AllowLabelEdit(ITreeNodeModel anodeModel)
        {
            if (anodeModel == null)
            {
                return false;
            }
            return ((UDXTreeNodeModelBase)anodeModel).AllowLabelEdit();
        }

        public override bool AllowNew(ITreeNodeModel aparentNodeModelOrNull)
        {
            return ((UDXTreeNodeModelBase)aparentNodeModelOrNull).AllowNew();
        }

        public override bool AllowRemove(ITreeNodeModel anodeModel)
        {
            return ((UDXTreeNodeModelBase)anodeModel).AllowRemove();
        }

        public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
        {
            // The parent argument is ignored; HandleAddField decides the parent from the current
            // selection.
            return new CommandItem(TextManager.Current["AddField"], new SimpleCommand(HandleAddField));
        }

        public override int Commit()
        {
            // Nothing is written here; committing only clears the dirty flag, raises UDXTreeClean
            // and reports 0.
            SetIsDirty(false);
            
            return 0;
        }

        public override bool GetChecked(ITreeNodeModel anodeModel)
        {
            return false;
        }

        public override ITreeNodeModel[] GetChildTreeNodeModels(ITreeNodeModel aparentNodeModel)
        {
            return ((UDXTreeNodeModelBase)aparentNodeModel).GetChildren();
        }

        public override bool GetHasChildren(ITreeNodeModel anodeModel)
        {
            return ((UDXTreeNodeModelBase)anodeModel).HasChildren();
        }

        public override int GetIndexOfImage(ITreeNodeModel anodeModel)
        {
            // The as cast yields null for nodes without a domain element type, and null counts as
            // available, so those nodes keep their own icon.
            if (IsDomainElementTypeAvailable(anodeModel as IDomainElementTypeIdentifiable))
            {
                return ((UDXTreeNodeModelBase)anodeModel).ImageIndex;
            }
            else
            {
                return UnavailableImageIndex;
            }
        }

        public bool IsDomainElementTypeAvailable(IDomainElementTypeIdentifiable elementTypeIdentifiable)
        {
            if (elementTypeIdentifiable == null)
            {
                return true;
            }

            // Available means the domain manager for the type holds at least one element; a count
            // of 0 gives image index 4.
            return DomainDataSet.DomainElementManager(elementTypeIdentifiable.DomainElementTypeId).Count > 0;
        }

        public override bool GetInitiallyExpanded(ITreeNodeModel anodeModel)
        {
            UDXTreeNodeModelBase node = (UDXTreeNodeModelBase)anodeModel;
            // Only parentless nodes can start expanded, and such a node is cast to
            // DomainElementTypeTreeNodeModel to read its stored Expanded state.
            return ((node.Parent == null) && ((DomainElementTypeTreeNodeModel)node).Expanded);
        }

        public override string GetLabel(ITreeNodeModel anodeModel)
        {
            return ((UDXTreeNodeModelBase)anodeModel).Label;
        }

        public override ITreeNodeModel[] GetNodeModelPathBasic(ITreeNodeModel anodeModel)
        {
	        // Walks up through Parent and inserts at the front, so the path runs from the root
	        // down; for a field under a type node, the result is [type node, field node].
	        ArrayList nodeList = new ArrayList(1);
            ITreeNodeModel node = anodeModel;
	        while (node != null)
	        {
		        nodeList.Insert(0, node);
                node = ((UDXTreeNodeModelBase)node).Parent;
	        }
	        return (ITreeNodeModel[])nodeList.ToArray(typeof(ITreeNodeModel));
        }

        public override ITreeNodeModel[] GetRootTreeNodeModels()
        {
            return m_nodesDomainElements;
        }

        public ITreeNodeModel[] GetRootTreeNodeModels(HmIDCollection aids)
        {
            // Keeps, in their original order, the roots whose type id appears in aids.
            ITreeNodeModel[] manage = GetRootTreeNodeModels();
            ArrayList keep = new ArrayList(manage.Length);
            foreach (DomainElementTypeTreeNodeModel dinTreeNodeModel in manage)
            {
                if (aids.IndexOf(dinTreeNodeModel.DomainElementTypeId) > -1)
                {
                    keep.Add(dinTreeNodeModel);
                }
            }

            return (ITreeNodeModel[])keep.ToArray(typeof(ITreeNodeModel));
        }


        /// <summary>
        /// The state is stored on the node; a change notification is raised only while IsAddingNode
        /// is set, and other calls just record the state.
        /// </summary>
        public override void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded)
        {
            ((DomainElementTypeTreeNodeModel)anodeModel).Expanded = aboolexpanded;
            if (IsAddingNode)
            {
                OnTreeNodeChanged(new ITreeNodeModel[]{anodeModel}, TreeNodeChangedType.ExpandedChanged);
            }
        }

        #endregion

        public void SetIsDirty(bool aboolIsDirty)
        {
            m_boolIsDirty = aboolIsDirty;
            if (IsDirty)
            {
                OnUDXTreeDirty();
            }
            else
            {
                OnUDXTreeClean();
            }
        }		

		#endregion
		#region Private Methods

        /// <summary>
        /// The parent is expanded first, with a notification, so the new field can be shown. Only
        /// then is the element added, the flag set and the node built at the index the manager
        /// returned. The parent must be a domain-element-type node, since SetExpanded casts it.
        /// </summary>
        protected override ITreeNodeModel AddElementBasic(ITreeNodeModel aparentNodeModel, int atype)
        {
            IsAddingNode = true;
            try
            {
                SetExpanded(aparentNodeModel, true);
            }
            finally
            {
                IsAddingNode = false;
            }
            UDXTreeNodeModelBase parentNode = (UDXTreeNodeModelBase)aparentNodeModel;
            int addedIndex = parentNode.UDXElementManager.Add();
            SetIsDirty(true);
            return new UDXFieldTreeNodeModel(parentNode.Project, parentNode.UDXElementManager, addedIndex, aparentNodeModel);
        }
        			
		
		protected override void DropElementBasic(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel)
		{
        }

        protected override ITreeNodeModel[] GetParentNodeModelPath(ITreeNodeModel anodeModel)
        {
            return GetNodeModelPath(((UDXTreeNodeModelBase)anodeModel).Parent);
        }

        protected override bool RemoveElementBasic(ITreeNodeModel anodeModel)
        {
            // The user is asked to confirm; anything other than Yes leaves the tree untouched and
            // returns false.
            if (AllowRemove(anodeModel) && QuestionHandler.ShowQuestion(TextManager.Current["DeleteField", ((UDXTreeNodeModelBase)anodeModel).Label], "", true) == MessageHandlerResult.Yes)
            {
                UDXFieldTreeNodeModel fieldNodeModel = (UDXFieldTreeNodeModel)anodeModel;
                DomainElementTypeTreeNodeModel dinTreeNodeModel = (DomainElementTypeTreeNodeModel)fieldNodeModel.Parent;
                // A shared field is neither flagged nor deleted from the manager. The tree is
                // still marked dirty and true is returned.
                if (!fieldNodeModel.IsShared)
                {
                    fieldNodeModel.IsDeleted = true;
                    dinTreeNodeModel.UDXElementManager.Delete(fieldNodeModel.Index);
                }
                SetIsDirty(true);
                return true;
            }
            return false;
        }

        protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked)
        {
        }

        /// <summary>
        /// The label goes through the field node to its element, which may also fill in an empty
        /// name, and the tree is marked dirty.
        /// </summary>
        protected override bool SetLabelBasic(ITreeNodeModel anodeModel, string alabel)
        {
            UDXFieldTreeNodeModel fieldTreeNodeModel = (UDXFieldTreeNodeModel)anodeModel;
            fieldTreeNodeModel.Label = alabel;
            SetIsDirty(true);
            if (fieldTreeNodeModel.IsShared)
            {
                // Renaming a shared field re-adds each root type node that shares it, so every
                // occurrence picks up the new label.
                IList aDINTreeNodeModels = new ArrayList(GetRootTreeNodeModels().Length);
                HmIDCollection aids = fieldTreeNodeModel.GetUDXElement().SharedDomainElementTypeIds;
                foreach (DomainElementTypeTreeNodeModel dinTreeNodeModel in GetRootTreeNodeModels())
                {
                    if (aids.IndexOf(dinTreeNodeModel.DomainElementTypeId) > -1)
                    {
                        aDINTreeNodeModels.Add(dinTreeNodeModel);
                    }
                }
                OnTreeNodeChanged((ITreeNodeModel[])((ArrayList)aDINTreeNodeModels).ToArray(typeof(ITreeNodeModel)), TreeNodeChangedType.Reset);
            }
            return true;
        }

        protected override bool ValidateLabel(ITreeNodeModel anodeModel, string alabel, ref string aerror)
        {
            // Every label is accepted.
            return true;
        }

        private void HandleAddField()
        {
            // With a type node selected, the field goes under it. With a field selected, it goes
            // under that field's parent. With nothing selected, nothing is added.
            if (SelectedNodeModel != null)
            {
                UDXTreeNodeModelBase selectedNodeModel = (UDXTreeNodeModelBase)SelectedNodeModel;
                if (selectedNodeModel.Parent == null)
                {
                    AddElement(selectedNodeModel, (int)TreeNodeType.UserDataExtensionField);
                    return;
                }
                else
                {
                    AddElement(selectedNodeModel.Parent, (int)TreeNodeType.UserDataExtensionField);
                }
            }
        }

        private void OnUDXTreeDirty()
        {
            // The null check skips raising the event when no handler is attached.
            if (UDXTreeDirty != null)
            {
                UDXTreeDirty(this, new EventArgs());
            }
        }

        private void OnUDXTreeClean()
        {
            if (UDXTreeClean != null)
            {
                UDXTreeClean(this, new EventArgs());
            }

        }



        #endregion

        #region Properties

        private string Name
        {
            get
            {
                // The same string serves as the TextManager key that Label looks up.
                return "UDXTreeEditorModel";
            }
        }
        
        public override string Label
        {
            get
            {
                return TextManager.Current[Name];
            }
            
        }

        public override bool SupportsCheckBoxes
        {
            get
            {
                return false;
            }
        }

        public override bool IsDirty
        {
            get
            {
                return m_boolIsDirty;
            }        
        }
	    
        private IMessageQuestionHandler QuestionHandler
        {
            get
            {
                return m_handlerQuestion;
            }                       
        }

        private bool IsAddingNode
        {
            get                                                     
            {
                return m_boolIsAddingNode;
            }
            set
            {
                m_boolIsAddingNode = value;
            }
        }

        public override bool SupportsDragDrop
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Anyone may replace the data set after construction, but only this class reads it, in
        /// IsDomainElementTypeAvailable.
        /// </summary>
        public IDomainDataSet DomainDataSet
        {
            private get
            {
                return m_domainDataSet;
            }
            set
            {
                m_domainDataSet = value;
            }
        }

        #endregion
    }
}
