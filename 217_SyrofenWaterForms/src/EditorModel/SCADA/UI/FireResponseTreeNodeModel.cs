/*
 * Shows one row of the quick fire demand collection as a tree node whose data lives in the
 * parent's TableModel at CollectionRowID. Checking toggles the row's demand-enabled field through
 * a reset, position, write and commit sequence. The row's demand node ID drives zooming and
 * labeling. Zooming and naming the element work only while that ID is positive and exists in the
 * project's domain data set; otherwise the label shows the element-deleted text.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Collections.SCADA;
using Syrofen.Water.Forms.EditorModel.SCADA.UI;

namespace Syrofen.Water.Forms.EditorModel.SCADA.UI
{
    public class FireResponseTreeNodeModel : SCADAConnectSimulatorRowTreeNodeModelBase
    {
        #region Construction

        /// <summary>
        /// The node type is fixed to Fire rather than taken as an argument.
        /// </summary>
        public FireResponseTreeNodeModel(Object identifier, int index, Syrofen.Framework.Application.IDomainProject project, SCADAConnectSimulatorTreeEditorModel treeModel, SCADAConnectSimulatorTreeNodeModelBase parent)
            : base((int)SCADAConnectNodeType.Fire, identifier, index, project, treeModel, parent)
        {
        }

        #endregion

        #region Public Methods

        public override bool GetChecked()
        {
            IDomainFieldDefinition demandEnabledFieldDefinition = ParentNode.TableModel.FieldDefinitionNamed(SCADADemandAdjustmentFields.QuickAddFireDemandCollectionDemandEnabled) as IDomainFieldDefinition;
            // The stored enabled flag is unboxed directly, so it must be a boxed bool.
            return (bool)demandEnabledFieldDefinition.GetValue(CollectionRowID);
        }

        public override bool SetChecked(bool aboolChecked)
        {
            // The parent is reset first, then its table is moved to this row before the flag is
            // written and committed.
            ParentNode.Reset();
            ParentNode.TableModel.Position = CollectionRowID;
            IDomainFieldDefinition demandEnabledFieldDefinition = ParentNode.TableModel.FieldDefinitionNamed(SCADADemandAdjustmentFields.QuickAddFireDemandCollectionDemandEnabled) as IDomainFieldDefinition;
            demandEnabledFieldDefinition.SetValue(CollectionRowID, aboolChecked);
            Commit();
            return true;
        }

        public override void Highlight(bool onOff)
        {
        }

        public override bool CanZoom()
        {
            // Zoom is offered only when the row's demand node ID is positive and still exists in
            // the domain data set; zero, negative or deleted IDs turn it off.
            IDomainFieldDefinition pipeIDField = ParentNode.TableModel.FieldDefinitionNamed(SCADADemandAdjustmentFields.QuickAddFireDemandCollectionDemandNode) as IDomainFieldDefinition;
            int pipeID = (int)pipeIDField.GetValue(CollectionRowID);
            return (pipeID > 0 && this.Project.DomainDataSet.Exists(pipeID));
        }

        public override void ZoomTo()
        {
            IDomainFieldDefinition pipeIDField = ParentNode.TableModel.FieldDefinitionNamed(SCADADemandAdjustmentFields.QuickAddFireDemandCollectionDemandNode) as IDomainFieldDefinition;
            int pipeID = (int)pipeIDField.GetValue(CollectionRowID);
            // The existence check is repeated, so a call made without CanZoom does nothing for a
            // missing element. The map centers on the element, passing its element type and
            // keeping the current zoom level.
            if (pipeID > 0 && this.Project.DomainDataSet.Exists(pipeID))
                TreeModel.FeatureManager.CenterOn(Project, Project.DomainDataSet.DomainElementTypeID(pipeID), pipeID, TreeModel.FeatureManager.GetCurrentZoom());
        }

        #endregion

        #region Overrides

        public override bool AllowLabelEdit
        {
            get { return false; }
        }

        public override bool AllowEdit
        {
            get { return true; }
        }

        public override SCADAConnectNodeType SCADAConnectNodeType
        {
            get { return SCADAConnectNodeType.Fire; }
        }
        /// <summary>
        /// Gets or sets the node Label.
        /// </summary>
        public override string Label
        {
            get { return GetFireNodeLabel(); }
            // Input is ignored; the label is always rebuilt from the row.
            set { }
        }

        public override string ElementLabel
        {
            get
            {
                IDomainFieldDefinition nodeField = ParentNode.TableModel.FieldDefinitionNamed(SCADADemandAdjustmentFields.QuickAddFireDemandCollectionDemandNode) as IDomainFieldDefinition;
                // Gives only the element's label, or the element-deleted text when the element is
                // gone.
                return GetFireLabel((int)nodeField.GetValue(CollectionRowID));
            }
        }

        protected override int EnabledImageIndex
        {
            get { return 8; }
        }

        protected override int DisabledImageIndex
        {
            get { return 9; }
        }

        #endregion

        #region Helpers

        private string GetFireNodeLabel()
        {
            IDomainFieldDefinition nodeField = ParentNode.TableModel.FieldDefinitionNamed(SCADADemandAdjustmentFields.QuickAddFireDemandCollectionDemandNode) as IDomainFieldDefinition;
            // Combines the element label, the demand value as text and the field's display unit
            // label into FireDemandLabel. For example, a value of 500 with unit label "L/s" passes
            // (element label, "500", "L/s").
            IUnitizedFieldDefinition demandValueField = ParentNode.TableModel.FieldDefinitionNamed(SCADADemandAdjustmentFields.QuickAddFireDemandCollectionDemandValue) as IUnitizedFieldDefinition;

            int nodeID = (int)nodeField.GetValue(CollectionRowID);
            String demandValue = (((IDomainFieldDefinition)demandValueField).GetValue(CollectionRowID)).ToString();
            String demandValueLabel = demandValueField.DisplayUnitLabel;

            String nodeLabel = GetFireLabel(nodeID);

            return TextManager.Current[TextTokens.FireDemandLabel, nodeLabel, demandValue, demandValueLabel];
        }

        private string GetFireLabel(int fireID)
        {
            // Starts as the element-deleted text and is replaced by the element's label only when
            // the ID is positive and exists.
            String operand = TextManager.Current[TextTokens.elementDeleted];
            if (fireID > 0 && Project.DomainDataSet.Exists(fireID))
            {
                operand = GetDomainElementLabel(fireID);
            }            
            return operand;
        }
        #endregion        
    }
}
