/*
 * Acts as the group node for quick fire demands and holds a table model loaded from a collection
 * field of the tree's property grid editor model. Its check state is the fire flow calculation
 * type: checked means QuickFire and unchecked means ExtendedPeriod. Each table row becomes a
 * FireResponseTreeNodeModel child, and those children call this node's Reset before editing its
 * TableModel. Adding does not create a row here. It checks the node if needed and asks the tree
 * model to start a fire demand selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Water.Forms.EditorModel.Collections.SCADA;
using Syrofen.Framework.Application;
using Syrofen.Water.Forms.EditorModel.SCADA.UI;

namespace Syrofen.Water.Forms.EditorModel.SCADA.UI
{
    public class FireResponsesTreeNodeModel : SCADAConnectSimulatorTreeNodeModelBase
    {
        #region Construction

        /// <summary>
        /// The collection field definition is looked up once, and Reset then loads TableModel from
        /// it, so the property grid editor model must exist when the node is built.
        /// </summary>
        public FireResponsesTreeNodeModel(Object identifier, IDomainProject project, SCADAConnectSimulatorTreeEditorModel treeModel, SCADAConnectSimulatorTreeNodeModelBase parent)
            : base((int)SCADAConnectNodeType.Fires, identifier, project, treeModel, parent)
        {
            FireDemandCollectionFieldDefinition = treeModel.SCADAPropertyGridEditorModel.FieldDefinitionNamed(SCADADemandAdjustmentFields.QuickAddFireDemandCollection) as CollectionDomainFieldDefinition;
            Reset();
        }

        #endregion

        #region Properties

        private CollectionDomainFieldDefinition FireDemandCollectionFieldDefinition { get; set; }

        private List<TreeNodeModelBaseEx> Children { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Ends the edit and stores the table model back as the collection field's value. It then
        /// reopens editing and refreshes the position, so later edits continue on the same table.
        /// </summary>
        public override void Commit()
        {
            TableModel.EndEdit();
            FireDemandCollectionFieldDefinition.Value = TableModel;
            this.TableModel.BeginEdit();
            this.TableModel.UpdatePosition();
        }

        /// <summary>
        /// Disposes the field's internal editor model before reading Value again, so TableModel is
        /// reloaded from the field. If Value is not a QuickAddFireDemandCollectionTableModel, the
        /// as-cast leaves TableModel null.
        /// </summary>
        public override void Reset()
        {
            FireDemandCollectionFieldDefinition.DisposeInternalEditorModel();
            TableModel = (FireDemandCollectionFieldDefinition.Value as QuickAddFireDemandCollectionTableModel);
        }

        public override void SetPosition(int position)
        {
            TableModel.Position = position;
        }

        public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
        {
            return new CommandItem(
                StringLibrary.StripAmpersands(TextManager.Current[TextTokens.AddFire]),
                new SimpleCommand(new CommandDelegate(() => TreeModel.AddElement(this, (int)SCADAConnectNodeType.Fire))));
        }

        public override ITreeNodeModel Add(int nodeType)
        {
            //if it is unchecked, lets check it 
            if (!GetChecked())
                SetChecked(true);

            TreeModel.IsAddingFireOrBreak = true;
            TreeModel.OnSelectFireDemandRequested();
            return null;
        }

        public override bool Remove()
        {
            return false;
        }

        public override bool GetChecked()
        {
            // Without a property grid editor model the node reads as unchecked. Otherwise it is
            // checked only when the stored calculation type equals QuickFire.
            if (TreeModel.SCADAPropertyGridEditorModel == null)
                return false;
            IDomainFieldDefinition fieldDef = TreeModel.SCADAPropertyGridEditorModel.FieldDefinitionNamed(SCADADemandAdjustmentFields.QuickFireDemandType) as IDomainFieldDefinition;
            return ((int)fieldDef.GetValue(CalculationOptionsID) == (int)FireFlowCalculationType.QuickFire) ? true : false;
        }

        public override bool SetChecked(bool aboolChecked)
        {
            if (TreeModel.SCADAPropertyGridEditorModel == null)
                return false;
            IDomainFieldDefinition fieldDef = TreeModel.SCADAPropertyGridEditorModel.FieldDefinitionNamed(SCADADemandAdjustmentFields.QuickFireDemandType) as IDomainFieldDefinition;
            // True selects QuickFire and false selects ExtendedPeriod. The grid is committed
            // before TableModel is reloaded, so the reload reads the committed state.
            if (aboolChecked)
                fieldDef.SetValue(CalculationOptionsID, (int)FireFlowCalculationType.QuickFire);
            else
                fieldDef.SetValue(CalculationOptionsID, (int)FireFlowCalculationType.ExtendedPeriod);

            TreeModel.SCADAPropertyGridEditorModel.Commit();
            Reset();
            return true;
        }


        public override void Highlight(bool onOff)
        {
        }

        public override bool CanZoom()
        {
            return false;
        }

        public override void ZoomTo()
        {
        }

        #endregion

        #region Overrides

        public override TreeNodeModelBaseEx[] GetChildren()
        {
            
            // The Children list is rebuilt on every call. Position is moved to each row in turn,
            // and each child gets that row's identifier and index. An empty table yields an empty
            // array.
            Children = new List<TreeNodeModelBaseEx>();
            IDomainFieldDefinition demandIDField = TableModel.FieldDefinitionNamed(
                SCADADemandAdjustmentFields.QuickAddFireDemandCollectionIdentifier) as IDomainFieldDefinition;
            int curPosition = TableModel.Position;
            try
            {
                for (int index = 0; index < TableModel.Count; index++)
                {
                    TableModel.Position = index;
                    Children.Add(new FireResponseTreeNodeModel(demandIDField.GetValue(index), index, this.Project, TreeModel, this));
                }
            }
            finally
            {
                //Put the Position back so that it doesn't remove the wrong thing.
                TableModel.Position = curPosition;
            }
            
            return Children.ToArray();
        }

        public override bool InitiallyExpanded
        {
            get { return true; }
        }
        public override SCADAConnectNodeType SCADAConnectNodeType
        {
            get { return SCADAConnectNodeType.Fires; }
        }

        public override bool AllowEdit
        {
            get { return true; }
        }

        public override bool AllowLabelEdit
        {
            get { return false; }
        }

        public override bool AllowNew
        {
            get { return true; }
        }

        public override bool AllowRemove
        {
            // The group node cannot be removed, which matches Remove returning false.
            get { return false; }
        }

        public override bool HasChildren
        {
            get
            {
                // No property grid model means no children; otherwise children exist when the
                // table has at least one row.
                if (TreeModel.SCADAPropertyGridEditorModel == null)
                    return false;
                return TableModel.Count > 0;
            }
        }

        public override string Label
        {
            get { return TextManager.Current[SCADAConnectFieldNames.FireResponsesNodeLabel]; }
            set { }
        }

        protected override int EnabledImageIndex
        {
            get { return 0; }
        }

        protected override int DisabledImageIndex
        {
            get { return 1; }
        }
        
        #endregion
    }
}
