using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
namespace Syrofen.Drawing.Control.EditorModel.Support
{
    /// <summary>
    /// Two-level tree: root nodes per element type, and time series leaves beneath them. Leaf nodes
    /// are rebuilt on every child request and are not cached.
    /// </summary>
    public class TimeSeriesTreeEditorModel : TreeEditorModelBase
    {
        IApplicationModel m_ApplicationModel;
        IDomainProject m_Project;
        /// <summary>
        /// objects created lazily
        /// </summary>
        ITreeNodeModel[] m_RootDomainElementTypeNodes;
        /// <summary>
        /// mapping of Domain Element Id to Icon Index
        /// </summary>
        IHmIDToObjectDictionary m_mapImageList;
        /// <summary>
        /// m_IsDirty must be changed only by SetIsDirty
        /// </summary>
        bool m_IsDirty = false;
        bool m_PromptDuringDelete = true;
		IMessageQuestionHandler m_QuestionHandler = null;

        public TimeSeriesTreeEditorModel(IDomainProject project, IApplicationModel appModel, IMessageQuestionHandler messageHandler)
            : base(messageHandler)
        {
            m_ApplicationModel = appModel;
            m_Project = project;
            m_QuestionHandler = messageHandler;
        }

        public override bool AllowDrop(ITreeNodeModel asourceNodemodel, ITreeNodeModel atargetNodeModel)
        {
        	// Both casts assume every node in this tree derives from TimeSeriesTreeNodeModelBase.
        	DomainElementType sourceType = ((TimeSeriesTreeNodeModelBase)asourceNodemodel).DomainElementType;
            DomainElementType targetType = ((TimeSeriesTreeNodeModelBase)atargetNodeModel).DomainElementType;

            return sourceType == targetType;
        }

        public override bool AllowEdit(ITreeNodeModel anodeModel)
        {
            return ((TimeSeriesTreeNodeModelBase)anodeModel).AllowEdit();
        }

        public override bool AllowLabelEdit(ITreeNodeModel anodeModel)
        {
            return ((TimeSeriesTreeNodeModelBase)anodeModel).AllowLabelEdit();
        }

        public override bool AllowNew(ITreeNodeModel aparentNodeModelOrNull)
        {
            TimeSeriesTreeNodeModelBase treeNode = aparentNodeModelOrNull as TimeSeriesTreeNodeModelBase;
            if (treeNode != null)
                return treeNode.AllowNew();

            return false;
        }

        public override bool AllowRemove(ITreeNodeModel aparentNodeModelOrNull)
        {
            TimeSeriesTreeNodeModelBase treeNode = aparentNodeModelOrNull as TimeSeriesTreeNodeModelBase;
            if (treeNode != null)
                return treeNode.AllowRemove();

            return false;
        }

        public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
        {
			return new CommandItem(TextManager.Current["AddField"], new SimpleCommand(new CommandDelegate(this.HandleAddField)));
        }

        /// <summary>
        /// Nothing is written here. Changes go straight through the editor models, so a commit only
        /// clears the dirty flag.
        /// </summary>
        public override int Commit()
        {
            SetIsDirty(false);
            return 0;
        }

        public override bool GetChecked(ITreeNodeModel anodeModel)
        {
            return false;
        }

        protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked)
        {
        }

        public override ITreeNodeModel[] GetChildTreeNodeModels(ITreeNodeModel aparentNodeModel)
        {
            if (aparentNodeModel is TimeSeriesTreeNodeModel) //Can never have child nodes
                return new ITreeNodeModel[0];
            else if (aparentNodeModel is TimeSeriesRootTreeNodeModel) 
            {
                DomainElementType domainType = ((TimeSeriesTreeNodeModelBase)aparentNodeModel).DomainElementType;
                // Queried again on every call, so the children reflect the current contents of the
                // time series manager.
                HmIDCollection timeSeries = GetTimeSeriesForDomainElementType(domainType);
                
                ITreeNodeModel[] models = new ITreeNodeModel[timeSeries.Count];
                for(int i = 0; i < timeSeries.Count; i++)
                {
                    // Each call creates new leaf instances. Code that compares nodes must not rely
                    // on reference identity across calls.
                    models[i] = new TimeSeriesTreeNodeModel(Project, timeSeries[i], aparentNodeModel);
                }

                return models;
            }
            else
                return new ITreeNodeModel[0];
        }
        public override bool GetHasChildren(ITreeNodeModel anodeModel)
        {
            if (anodeModel is TimeSeriesTreeNodeModel) //Can never have child nodes
                return false;
            else if (anodeModel is TimeSeriesRootTreeNodeModel)
            {
                DomainElementType domainType = ((TimeSeriesTreeNodeModelBase)anodeModel).DomainElementType;
                return GetTimeSeriesForDomainElementType(domainType).Count > 0;
            }
            else
                return false;
        }
        public override int GetIndexOfImage(ITreeNodeModel anodeModel)
        {
            return ((TimeSeriesTreeNodeModelBase)anodeModel).ImageIndex;
        }

        public override bool GetInitiallyExpanded(ITreeNodeModel anodeModel)
        {
            return false;
        }

        public override string GetLabel(ITreeNodeModel anodeModel)
        {
            return ((TimeSeriesTreeNodeModelBase)anodeModel).Label;
        }

        public override ITreeNodeModel[] GetNodeModelPathBasic(ITreeNodeModel anodeModel)
        {
            ArrayList al = new ArrayList(1);
            // Walks from the node up to its root, inserting at the front so the path reads root
            // first. A leaf gives [root, leaf].
            for (ITreeNodeModel ptr = anodeModel; ptr != null; ptr = ((TimeSeriesTreeNodeModelBase)ptr).Parent)
            {
                al.Insert(0, ptr);
            }
            return (ITreeNodeModel[])al.ToArray(typeof(ITreeNodeModel));
        }

        public override ITreeNodeModel[] GetRootTreeNodeModels()
        {
            // Roots are created once and then reused, so ImageListMap must be set before the first
            // call.
            if (m_RootDomainElementTypeNodes == null)
                CreateDomainElementRootNodes();

            return m_RootDomainElementTypeNodes;
        }

        public override void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded)
        {
        }

        protected override bool SetLabelBasic(ITreeNodeModel anodeModel, string alabel)
        {
            // Only leaves allow label edits, so this cast is expected to succeed.
            TimeSeriesTreeNodeModel basenode = (TimeSeriesTreeNodeModel)anodeModel;
            basenode.Label = alabel;
            SetIsDirty(true);
            return true;
        }

        public void TreeChanged(ITreeNodeModel anode, TreeNodeChangedType atypeChange)
        {
            base.OnTreeNodeChanged(base.GetNodeModelPath(anode), atypeChange);
        }

        public override bool SupportsCheckBoxes
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// returns false, overridden from TreeEditorModelBase
        /// </summary>
        public override bool SupportsDragDrop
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
                return m_IsDirty;
            }
        }

        public override string Label
        {
            get
            {
                return TextManager.Current[Name];
            }
        }

        public bool PromptDuringDelete
        {
            get { return m_PromptDuringDelete; }
            set { m_PromptDuringDelete = value; }
        }
        
        public Syrofen.Framework.Application.IDomainProject Project
        {
            get { return m_Project; }
        }
        public ISupportElementManager TimeSeriesManager
        {
            get
            {
                return Project.DomainDataSet.SupportElementManager((int)SupportElementType.TimeSeries);
            }
        }
        
        public IHmIDToObjectDictionary ImageListMap
        {
            get { return m_mapImageList; }
            set { m_mapImageList = value; }
        }

        public override void Dispose()
        {
        	// This may create the root nodes if they do not exist yet, which also requires
        	// ImageListMap to be set.
        	ITreeNodeModel[] rootNodes = GetRootTreeNodeModels();
            for(int i = 0; i < rootNodes.Length; i++)
            {
                TimeSeriesRootTreeNodeModel rootNode = (TimeSeriesRootTreeNodeModel)rootNodes[i];
                rootNode.Dispose();
            }
            base.Dispose();
        }
        #region ITreeEditorModelBasics
        protected override bool ValidateLabel(ITreeNodeModel anodeModel, string alabel, ref string aerror)
        {
            return true;
        }

        /// <summary>
        /// Adds the new row through the root's shared editor model, then wraps the new element id
        /// in a fresh leaf under the parent.
        /// </summary>
        protected override ITreeNodeModel AddElementBasic(ITreeNodeModel aparentNodeModel, int atype)
        {
            SetExpanded(aparentNodeModel, true);
            TimeSeriesTreeNodeModelBase parentNodeModel = (TimeSeriesTreeNodeModelBase)aparentNodeModel;
            TimeSeriesEditorModel em = parentNodeModel.TimeSeriesEditorModel;
            
            int pos = em.AddNew();
            int elementId = em.ElementIdAt(pos);

            SetIsDirty(true);
            return new TimeSeriesTreeNodeModel(parentNodeModel.Project, elementId, aparentNodeModel);
        }

        
        protected override bool RemoveElementBasic(ITreeNodeModel anodeModel)
        {
            if (AllowRemove(anodeModel))
            {
                TimeSeriesTreeNodeModel nodeModel = (TimeSeriesTreeNodeModel)anodeModel;
                // With prompting off, the delete happens at once. Otherwise anything other than a
                // Yes answer leaves the element in place and returns false.
                if (!PromptDuringDelete || QuestionHandler.ShowQuestion(TextManager.Current["DeleteTimeSeries", ((TimeSeriesTreeNodeModelBase)anodeModel).Label], m_ApplicationModel.Description.Label, false) == MessageHandlerResult.Yes)
                {
                    // Removal goes by row position, so the element id is first converted to its
                    // current position in the shared editor model.
                    int position = nodeModel.TimeSeriesEditorModel.PositionOfElementId(nodeModel.TimeSeriesElementId);
                    IList positions = new ArrayList();
                    positions.Add(position);
                    nodeModel.TimeSeriesEditorModel.RemoveIndices(positions);

                    SetIsDirty(true);
                    return true; ;
                }

            }
            return false;
        }

        protected override void DropElementBasic(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel)
        {
        }

        protected override ITreeNodeModel[] GetParentNodeModelPath(ITreeNodeModel anodeModel)
        {
            return base.GetNodeModelPath(((TimeSeriesTreeNodeModelBase)anodeModel).Parent);
        }
        private HmIDCollection GetTimeSeriesForDomainElementType(DomainElementType elementType)
        {
            ISupportElementManager tsManager = TimeSeriesManager;
            // Time series are tied to an element type through this field. Only those whose value
            // equals the type's integer are selected.
            IField domainTypeField = tsManager.SupportElementField("TimeSeries_DomainElementType");

            FilterContextCollection filter = new FilterContextCollection();
            filter.Add(domainTypeField, ComparisonOperator.Equal, (int)elementType);

            IHmIDDelayedCollection hmIDCollection = tsManager.SelectElementIDs(new SortContextCollection(), filter);
            // Copies the IDs into a new collection before the delayed collection is disposed, so
            // the result stays valid afterwards. The cast assumes SelectElementIDs returns an
            // HmIDCollection.
            HmIDCollection hmIDs = new HmIDCollection((HmIDCollection)hmIDCollection);
            hmIDCollection.Dispose();

            return hmIDs;
        }
        #endregion ITreeEditorModelBasics

        #region Internal routines

        private void SetIsDirty(bool aboolIsDirty)
        {
            m_IsDirty = aboolIsDirty;
            
        }
        private string Name
        {
            get { return "TimeSeriesTreeEditorModel"; }
        }
        private void HandleAddField()
        {
            if (SelectedNodeModel != null)
            {
                TimeSeriesTreeNodeModelBase nodeModel = (TimeSeriesTreeNodeModelBase)SelectedNodeModel;
                // Adding is allowed only while a root is selected. With a leaf selected, the
                // command does nothing.
                if(nodeModel.Parent == null)  
                    AddElement(nodeModel, 1);
            }
        }
        private IMessageQuestionHandler QuestionHandler
        {
            get { return m_QuestionHandler; }
        }
        private void CreateDomainElementRootNodes()
        {
            HmIDCollection domainTypeIds = ((DomainApplicationModel)m_Project.ProjectManager.ApplicationModel).DomainElementTypeIds;
            ArrayList domainRootNodes = new ArrayList(domainTypeIds.Count);
            for (int i = 0; i < domainTypeIds.Count; i++)
            {
                if( DomainElementTypeSupportsTimeSeries(domainTypeIds[i]) )
                {
                    int imageListIndex = -1;
                    // Element types missing from the map get image index -1.
                    if (ImageListMap.Contains(domainTypeIds[i]))
                        imageListIndex = (int)ImageListMap[domainTypeIds[i]];
                    TimeSeriesRootTreeNodeModel model = new TimeSeriesRootTreeNodeModel(Project, (DomainElementType)domainTypeIds[i], imageListIndex);
                    domainRootNodes.Add(model);
                }
            }
            m_RootDomainElementTypeNodes = (ITreeNodeModel[])domainRootNodes.ToArray(typeof(ITreeNodeModel));
        }

        private bool DomainElementTypeSupportsTimeSeries(int elementTypeId)
        {
            FieldCollection fields = m_Project.DomainDataSet.DomainElementManager(elementTypeId).SupportedResultFields();
            for (int i = 0; i < fields.Count; i++)
            {
                if (fields[i] is IResultTimeVariantField && fields[i] is IUnitizedField)
                {
                    return true;
                }
            }
            return false;
        }


        #endregion Internal routines

    }
}
