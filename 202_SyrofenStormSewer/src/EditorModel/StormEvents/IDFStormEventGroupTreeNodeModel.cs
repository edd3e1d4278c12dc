using System;
using System.Data;
using System.Globalization;

using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.StormSewer.Library.StormEvents;
using static Syrofen.Domain.ModelingObjects.Enumerations;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.EditorModel.StormEvents
{
    public class IDFStormEventGroupTreeNodeModel : IDFStormEventTreeNodeModelBase
    {
        /// <summary>
        /// Initializes a new instance of the IDFStormEventGroupTreeNodeModel class
        /// </summary>
        /// <param name="type">The IDFStormEventTreeNodeType of this node</param>
        /// <param name="id">The Identifier of this node</param>
        /// <param name="domainDataSet">The domainDataSet that this node belongs to</param>
        /// <param name="npm">The NumericPresentationManager</param>
        /// <param name="parent">The parent of this node</param>
        /// <param name="project">The project that this node belongs to</param>
        public IDFStormEventGroupTreeNodeModel(IDFStormEventTreeNodeType type, int id, IDomainDataSet domainDataSet, NumericPresentationManager npm, IDFStormEventTreeNodeModelBase parent, IProject project)
            : base(type, id, domainDataSet, parent, project)
        {
            this.m_npm = npm;

            // The label field is cached before the Label property is first read just below,
            // because the getter reads through it.
            m_fieldLabel = StormEventGroupManager.ModelingElementField("Label");

            string label = Label;
            // A new or unnamed group gets a unique untitled label built from the lower-cased node
            // type text. Setting it records an undoable label change.
            if (label == null || (label != null && label.Length == 0))
                Label = UntitledNameLibrary.NewElementLabel(TextManager.Current["IDFStormEventTreeNodeType".ToLower(CultureInfo.InvariantCulture) + "_" + NodeType.ToString().ToLower(CultureInfo.InvariantCulture)], StormEventGroupManager);
        }

        #region ITreeNodeModel Members

        /// <summary>
        /// Returns whether or not a child type can be added to this node.
        /// </summary>
        /// <returns>Whether or not a child type can be added to this node.</returns>
        public override bool AllowNew()
        {
            return true;
        }

        /// <summary>
        /// Returns whether or not this node can be renamed, i.e. if its text can be edited.
        /// </summary>
        /// <returns>Whether or not this node can be renamed, i.e. if its text can be edited.</returns>
        public override bool AllowLabelEdit()
        {
            return true;
        }

        /// <summary>
        /// Returns whether or not this node can be removed.
        /// </summary>
        /// <returns>Whether or not this node can be removed.</returns>
        public override bool AllowRemove()
        {
            return true;
        }

        /// <summary>
        /// Determines whether or not this node has children nodes.
        /// </summary>
        /// <returns>Whether or not this node has children nodes.</returns>
        public override bool GetHasChildren()
        {
            return false;
        }

        /// <summary>
        /// Returns this node's child models.
        /// </summary>
        /// <returns>This node's child models</returns>
        public override ITreeNodeModel[] GetChildTreeNodeModels()
        {
            return null;
        }

        /// <summary>
        /// Returns the index of the image shown for this node, depending on whether it is synchronized.
        /// </summary>
        /// <returns>The index of this node's image.</returns>
        public override int GetIndexOfImage()
        {
            // Image index 2 marks a synchronized group and 1 an unsynchronized one.
            if (IsSynced)
                return 2;
            return 1;
        }

        /// <summary>
        /// Returns an array of this node's node model path in which each element is the node mode
        /// model in the path corresponding to the index.
        /// </summary>
        /// <returns>This node's node mode path.</returns>
        public override ITreeNodeModel[] GetNodeModelPath()
        {
            // The path is only the parent and this node, so groups are always treated as direct
            // children of their parent.
            return new ITreeNodeModel[] { this.Parent, this };
        }

        /// <summary>
        /// Adds a stormevent of the type specified by type.
        /// </summary>
        /// <param name="atype">The index of the type of stormevent to add.</param>
        /// <returns>The treenodemodel of any type added.</returns>
        public override ITreeNodeModel AddElement(int atype)
        {
            // All steps below go into a single composite action, so one undo removes the new group
            // together with its type and default units.
            CompositeUndoableAction undoableAction = Project.UndoManager.
                NewCompositeUndoableAction(TextManager.Current["AddStormEventGroup"]);

            IDFStormEventTreeNodeType type = (IDFStormEventTreeNodeType)atype;

            // 105 is the support-element type id for storm event groups, used by every manager and
            // undo action in this class.
            ISupportElementManager seManager = DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);

            IEditField nodePolyArrayField = (IEditField)seManager.SupportElementField("StormEventGroupType");

            UndoableDomainElementAddAction addGroupAction = new UndoableDomainElementAddAction(105, seManager, ((IDomainApplicationModel)Project.ProjectManager.ApplicationModel).SupportElementEventChannel, Project as IDomainProject);
            addGroupAction.DoAction(undoableAction);

            // The type must be written after the element exists, because it needs the new element
            // id.
            UndoableSupportFieldModifiedAction typeFieldModifiedAction = new UndoableSupportFieldModifiedAction(105, addGroupAction.ElementId, nodePolyArrayField, (int)type, DomainDataSet);
            typeFieldModifiedAction.DoAction(undoableAction);

            // Set default units
            if (type == IDFStormEventTreeNodeType.IdfTable || type == IDFStormEventTreeNodeType.AustralianRainfall || type == IDFStormEventTreeNodeType.IdfLogPolynomial)
                StormEventLibrary.SetDefaultUnits(addGroupAction.ElementId, seManager, undoableAction);

            // The composite action is registered only after every step has run, so a failure
            // partway leaves it out of the undo history.
            Project.UndoManager.AddAction(undoableAction);

            // The new node shares this node's parent, so it appears as a sibling.
            return new IDFStormEventGroupTreeNodeModel(type, addGroupAction.ElementId, DomainDataSet, NumericPresentationManager, Parent, Project);
        }

        /// <summary>
        /// Removes this node and any children.
        /// </summary>
        /// <returns>bool - Success</returns>
        public override bool RemoveElement()
        {
            bool successful = false;
            try
            {
                // Any exception is swallowed and reported as false, so the caller sees only
                // success or failure.
                UndoableDomainElementRemoveAction removeStormEventGroup = new UndoableDomainElementRemoveAction(105, StormEventGroupManager, ((IDomainApplicationModel)Project.ProjectManager.ApplicationModel).SupportElementEventChannel, Project as IDomainProject, new HmIDCollection((int)Identifier));
                removeStormEventGroup.DoAction(Project.UndoManager);
                successful = true;
            }
            catch
            {
                successful = false;
            }
            return successful;
        }

        /// <summary>
        /// After synchronization, each storm event in the group gets a fresh GUID identifier, so
        /// copied events don't share ids. The collection is written back as a whole so the change
        /// is stored on the element.
        /// </summary>
        public override void PostSynchronization(int id)
        {

            ISupportElementManager manager = DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);

            IField seCollection = manager.SupportElementField("StormEventsCollection");
            ICollectionFieldListManager collection = (ICollectionFieldListManager)seCollection.GetValue(id);
            IEditField guidField = collection.Field("StormEventsCollection_StormIdentifier") as IEditField;

            for (int i = 0; i < collection.Count; i++)
            {
                guidField.SetValue(i, Guid.NewGuid().ToString());
            }
            
            ((IEditField)seCollection).SetValue(id, collection);
        }


        /// <summary>
        /// Set or get the current user label.
        /// </summary>
        public override string Label
        {
            get { return (string)LabelField.GetValue((int)Identifier); }
            set
            {
                // Always true here, so every assignment records an undoable change, including the
                // default label set in the constructor.
                if (AllowLabelEdit())
                {
                    UndoableSupportFieldModifiedAction labelFieldModified = new UndoableSupportFieldModifiedAction(105, (int)Identifier, LabelField as IEditField, value, DomainDataSet);
                    labelFieldModified.DoAction(Project.UndoManager);
                }
            }
        }

        #endregion // ITreeNodeModel Members

        #region IModelElement Members

        public override bool CanImport
        {
            get
            {
                // Import is offered only for table and Australian rainfall groups; log-polynomial
                // groups are edited in the coefficient table.
                return (NodeType == IDFStormEventTreeNodeType.IdfTable || NodeType == IDFStormEventTreeNodeType.AustralianRainfall);
            }
        }

        #endregion // IModelElement

        #region Synchronization

        /// <summary>
        /// Held only in memory and not saved with the element, so it starts false for every new
        /// node model.
        /// </summary>
        private bool m_IsSynced = false;

        public bool IsSynced
        {
            get { return m_IsSynced; }
            set { m_IsSynced = value; }
        }
        #endregion // Synchronization

        #region Fields

        private IField m_fieldStormEventsCount;
        private IField StormEventsCountField
        {
            get
            {
                if (m_fieldStormEventsCount == null)
                    m_fieldStormEventsCount = StormEventGroupManager.SupportElementField("StormEventsCollectionCount");
                return m_fieldStormEventsCount;
            }
        }

        private IField m_fieldStormEventsCollection;
        private IField StormEventsCollectionField
        {
            get
            {
                if (m_fieldStormEventsCollection == null)
                    m_fieldStormEventsCollection = StormEventGroupManager.SupportElementField("StormEventsCollection");
                return m_fieldStormEventsCollection;
            }
        }

        private NumericPresentationManager m_npm;

        private NumericPresentationManager NumericPresentationManager
        {
            get { return m_npm; }
        }

        private IField m_fieldLabel;

        private IField LabelField
        {
            get { return m_fieldLabel; }
        }

        #endregion // Fields
    }
}
