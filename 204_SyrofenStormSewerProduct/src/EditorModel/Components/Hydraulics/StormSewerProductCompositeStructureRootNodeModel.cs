/*
 * Represents one composite outlet structure as a tree node whose children are the outlet
 * structures listed in its OutletStructureCollection. Each row of that collection holds a GUID
 * string and a type. Add appends a row and returns a child node for it, while
 * GetChildTreeNodeModels builds a fresh child node for every row on each call. The rows, not the
 * node objects, therefore carry the children from one call to the next. The node also builds the
 * property grid editor for its element and duplicates that element through an undoable copy,
 * passing the stored topology data and owner window on to each editor and root node it creates.
 */
using System;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.StormSewer;
using Syrofen.StormSewer.EditorModel.Components;
using Syrofen.StormSewer.EditorModel.Components.Hydraulics;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.StormSewerProduct.EditorModel.Components.Hydraulics
{
    public class StormSewerProductCompositeStructureRootNodeModel : CompositeStructureRootNodeModelBase
    {
        public StormSewerProductCompositeStructureRootNodeModel(int type, object identifier, IStructureTreeNodeModel parent, ISupportElementManager compositeOutletStructureManager,
            IDomainApplicationModel aapplicationModel, IDomainProject project, bool isPondMaker, IPondMakerHandler pondMakerHandler, IOutletStructureTopologyData structureTopology, object ownerWindow)
            : base(type, identifier, parent, compositeOutletStructureManager, aapplicationModel, project, isPondMaker, pondMakerHandler)
        {
           m_topology = structureTopology;
           CompositeStructureWindow = ownerWindow;
        }

        #region ITreeNodeModel Members

        public override ITreeNodeModel Add(
           int type)
        {
            // A fresh GUID string becomes the child's identifier and is stored in the new row,
            // which links the node to its row. GetChildTreeNodeModels later recreates the child
            // from that same string.
            Guid outletStructureGuid = Guid.NewGuid();
            string outletStructureGuidString = outletStructureGuid.ToString();

            IStructureTreeNodeModel newChildNode = new StormSewerProductOutletStructureTreeNodeModel(type, outletStructureGuidString, this, IsPondMaker, PondMakerHandler);

            string label = GetLabel(type);

            // Add it to the collection
            int newIndex = OutletStructureCollection.Add();
            // The collection's Add returns the index of the new row. The GUID and type are written
            // at that index so the row reads back as the same child.
            IField field = OutletStructureCollection.Field("OutletStructureList_Guid");
            ((IEditField)field).SetValue(newIndex, outletStructureGuidString);
            IEditField typeField = OutletStructureCollection.Field("OutletStructureType") as IEditField;
            typeField.SetValue(newIndex, type);

            newChildNode.Label = label;

            return newChildNode;
        }

        public override ITreeNodeModel[] GetChildTreeNodeModels()
        {
            // Populate the collection of tree node members from the Composite collection of children
            System.Collections.IList treeNodeModels = new System.Collections.ArrayList(OutletStructureCollection.Count);

            IField outletStructureGuidField = OutletStructureCollection.Field("OutletStructureList_Guid");

            IField outletStructureTypeField = OutletStructureCollection.Field("OutletStructureType");

            for (int i = 0; i < OutletStructureCollection.Count; i++)
            {

                // Each row's GUID must read back as a string and its type as an int, because both
                // values are cast directly. An empty collection yields an empty array.
                string outletStructureGuidString = (string)outletStructureGuidField.GetValue(i);

                int outletStructureType = (int)outletStructureTypeField.GetValue(i);

                ITreeNodeModel newChild = new StormSewerProductOutletStructureTreeNodeModel(outletStructureType, outletStructureGuidString, this, IsPondMaker, PondMakerHandler);
                treeNodeModels.Add(newChild);
            }

            // Converts the untyped list to a typed array, keeping the row order.
            return (ITreeNodeModel[])((System.Collections.ArrayList)treeNodeModels).ToArray(typeof(ITreeNodeModel));
        }
        #endregion //ITreeNodeModel Members

        #region IEditable Members

        public override IPropertyGridEditorModel PropertyGridEditorModelFor(
           object id)
        {
            // A new editor model is made on each call. The identifier must be an int element id
            // because it is cast directly.
            return new StormSewerProductCompositeOutletStructureEditorModel((int)id, CompositeOutletStructureManager,
                                                                            NumericPresentationManager,
                                                                            ApplicationModel.SupportElementEventChannel,
                                                                            Project.UndoManager,
                                                                            ApplicationModel, Project,
                                                                            IsPondMaker,
                                                                            PondMakerHandler,
                                                                              StructureTopology, CompositeStructureWindow);
        }
        #endregion //IEditable Members

        #region IFrameworkHelperTreeNodeModel Members

        public override ITreeNodeModel DuplicateElement()
        {
            // Copies this node's element, taking its id from Identifier as an int, and names the
            // copy through NewOutletStructureLabelDelegate.
            UndoableDomainElementCopyAction copyAction = new UndoableDomainElementCopyAction((int)SupportElementType.CompositeOutletStructureElementManager, CompositeOutletStructureManager, DomainApplicationModel.SupportElementEventChannel, Project, NewOutletStructureLabelDelegate, (int)Identifier);

            copyAction.DoAction(Project.UndoManager);

            int newElementId = copyAction.ElementId;

            // The node for the copy is a root of type 0 with no parent, like the ones the tree
            // editor creates. It is returned without being added to any root list here.
            ITreeNodeModel newRootNode
              = new StormSewerProductCompositeStructureRootNodeModel(0, newElementId, null, this.CompositeOutletStructureManager, this.ApplicationModel, this.Project, IsPondMaker, PondMakerHandler, StructureTopology, CompositeStructureWindow);

            return newRootNode;
        }
        #endregion //IFrameworkHelperTreeNodeModel Members

        #region Properties

        IOutletStructureTopologyData StructureTopology
        {
          get
          {
            return m_topology;
          }
        }

        object CompositeStructureWindow { get; set; }

        #endregion //Properties

        #region Fields

        IOutletStructureTopologyData m_topology;

        #endregion //Fields

        #region Private Methods

        private void NewOutletStructureLabelDelegate(int id)
        {
            IEditField labelField = (IEditField)CompositeOutletStructureManager.ModelingElementField("Label");
            // Sets the given element's label to the localized "copyof" text filled in with this
            // node's current label.
            labelField.SetValue(id, TextManager.Current["copyof", this.Label]);
        }

        #endregion //Private Methods
    }
}
