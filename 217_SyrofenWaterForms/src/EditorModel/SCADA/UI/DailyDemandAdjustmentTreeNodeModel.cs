/*
 * Shows one row of a daily demand adjustment collection as a tree node. The type passed to the
 * constructor picks one of two node kinds. A normal demand adjustment is read from the parent's
 * TableModel, and a unit demand adjustment from the parent's UnitDemandAdjustmentsTableModel.
 * Every read and write addresses the row by CollectionRowID. Edits follow one order: the parent is
 * reset, the row is made current in the matching table, the field is changed and the change is
 * committed. The label is built from the row's choice fields, each turned into display text by
 * matching it against that field's choice list.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.SCADA.UI;

namespace Syrofen.Water.Forms.EditorModel.SCADA.UI
{
    public class DailyDemandAdjustmentTreeNodeModel : SCADAConnectSimulatorRowTreeNodeModelBase
    {
        /// <summary>
        /// The type is passed through unchanged and SCADAConnectNodeType later casts it to the
        /// enum. It must be DailyDemandAdjustment or DailyUnitDemandAdjustment for the node to read
        /// a label or remove a row.
        /// </summary>
        public DailyDemandAdjustmentTreeNodeModel(int type, Object identifier, int index, Syrofen.Framework.Application.IDomainProject project, SCADAConnectSimulatorTreeEditorModel treeModel, SCADAConnectSimulatorTreeNodeModelBase parent)
            : base(type, identifier, index, project, treeModel, parent) { }

        /// <summary>
        /// Delegates entirely to the parent node, since this class keeps no table state of its own.
        /// </summary>
        public override void Reset()
        {
            this.ParentNode.Reset();
        }

        public override bool GetChecked()
        {
            // The normal demand Enabled field is the default, and it is replaced by the unit
            // table's Enabled field only for unit nodes. For a unit node the parent must be a
            // DailyDemandAdjustmentsTreeNodeModel, or the cast throws InvalidCastException. The
            // stored value is unboxed straight to bool, so it must be a boxed bool.
            IDomainFieldDefinition fieldDefinition = ParentNode.TableModel.FieldDefinitionNamed("SCADANormalDemandAdjustmentsCollection_Enabled") as IDomainFieldDefinition;
            if (SCADAConnectNodeType == SCADAConnectNodeType.DailyUnitDemandAdjustment)
                fieldDefinition = ((DailyDemandAdjustmentsTreeNodeModel)this.ParentNode).UnitDemandAdjustmentsTableModel.FieldDefinitionNamed("SCADAUnitDemandAdjustmentsCollection_Enabled") as IDomainFieldDefinition;
            return (bool)fieldDefinition.GetValue(CollectionRowID);
        }

        public override bool SetChecked(bool aboolChecked)
        {
            // The parent is reset before writing, and the matching table is then moved to this
            // row, so the write and the Commit act on reloaded tables with this row current.
            ParentNode.Reset();

            if (SCADAConnectNodeType == SCADAConnectNodeType.DailyDemandAdjustment)
                ParentNode.TableModel.Position = CollectionRowID;
            else if (SCADAConnectNodeType == SCADAConnectNodeType.DailyUnitDemandAdjustment)
                ((DailyDemandAdjustmentsTreeNodeModel)this.ParentNode).UnitDemandAdjustmentsTableModel.Position = CollectionRowID;

            // Same field choice as in GetChecked: the normal Enabled field unless the node is a
            // unit demand adjustment.
            IDomainFieldDefinition fieldDefinition = ParentNode.TableModel.FieldDefinitionNamed("SCADANormalDemandAdjustmentsCollection_Enabled") as IDomainFieldDefinition;
            if (SCADAConnectNodeType == SCADAConnectNodeType.DailyUnitDemandAdjustment)
                fieldDefinition = ((DailyDemandAdjustmentsTreeNodeModel)this.ParentNode).UnitDemandAdjustmentsTableModel.FieldDefinitionNamed("SCADAUnitDemandAdjustmentsCollection_Enabled") as IDomainFieldDefinition;
            fieldDefinition.SetValue(CollectionRowID, aboolChecked);

            // True is returned whenever no exception was thrown on the way.
            Commit();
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

        public override bool Remove()
        {
            // DoingActionLocally stays true for the whole removal and is cleared in the finally
            // block even if the reset, the removal or the commit throws.
            TreeModel.DoingActionLocally = true;
            try
            {
                // The parent is reset first, then the row is made current and removed by its index
                // from the table that matches the node kind. A node of any other kind removes
                // nothing but still commits.
                ParentNode.Reset();

                if(SCADAConnectNodeType == SCADAConnectNodeType.DailyDemandAdjustment)
                {
                    ParentNode.TableModel.Position = CollectionRowID;
                    ParentNode.TableModel.RemoveIndices(new int[] { CollectionRowID });
                }
                else if (SCADAConnectNodeType == SCADAConnectNodeType.DailyUnitDemandAdjustment)
                {
                    ((DailyDemandAdjustmentsTreeNodeModel)this.ParentNode).UnitDemandAdjustmentsTableModel.Position = CollectionRowID;
                    ((DailyDemandAdjustmentsTreeNodeModel)this.ParentNode).UnitDemandAdjustmentsTableModel.RemoveIndices(new int[] { CollectionRowID });
                }
                Commit();
            }
            finally
            {
                TreeModel.DoingActionLocally = false;
            }
            return true;
        }

        public override bool AllowEdit
        {
            get { return true; }
        }

        public override bool AllowLabelEdit
        {
            get { return false; }
        }

        public override SCADAConnectNodeType SCADAConnectNodeType
        {
            // The node kind comes from the Type given at construction, which lets one class stand
            // for both normal and unit demand adjustment rows.
            get { return (SCADAConnectNodeType)Type; }
        }

        public override string Label
        {
            get 
            {
                // Picks the label builder by node kind; any other kind shows the element-deleted
                // text.
                if (SCADAConnectNodeType == SCADAConnectNodeType.DailyDemandAdjustment)
                    return GetDailyDemandAdjustmentNodeLabel();
                if (SCADAConnectNodeType == SCADAConnectNodeType.DailyUnitDemandAdjustment)
                    return GetUnitDemandAdjustmentNodeLabel();
                return TextManager.Current[TextTokens.elementDeleted];
            }
            // Input is ignored: AllowLabelEdit is false and the label is always rebuilt from the
            // row.
            set { }
        }

        /// <summary>
        /// Enabled rows use image index 2 and disabled rows index 3.
        /// </summary>
        protected override int EnabledImageIndex
        {
            get { return 2; }
        }

        protected override int DisabledImageIndex
        {
            get { return 3; }
        }

        private string GetDailyDemandAdjustmentNodeLabel()
        {
            // Reads the scope, pattern and operation choice fields and the adjustment value from
            // the normal table. Each choice value for this row becomes display text via its choice
            // list. The adjustment value is shown with ToString, so it must not be null. The four
            // texts fill DailyDemandAdjustmentNodeLabel in that order.
            IChoiceFieldDefinition scopeFieldDefinition = ParentNode.TableModel.FieldDefinitionNamed("SCADANormalDemandAdjustmentsCollection_NormalDemandScopeID") as IChoiceFieldDefinition;
            IChoiceFieldDefinition patternFieldDefinition = ParentNode.TableModel.FieldDefinitionNamed("SCADANormalDemandAdjustmentsCollection_DemandPatternID") as IChoiceFieldDefinition;
            IChoiceFieldDefinition operationFieldDefinition = ParentNode.TableModel.FieldDefinitionNamed("SCADANormalDemandOperation") as IChoiceFieldDefinition;
            IDomainFieldDefinition adjustmentValueFieldDefinition = ParentNode.TableModel.FieldDefinitionNamed("SCADANormalDemandAdjustmentsCollection_NormalDemandAdjustmentValue") as IDomainFieldDefinition;

            String scopeValue = GetChoiceDisplayValue(scopeFieldDefinition.Choices, ((IDomainFieldDefinition)scopeFieldDefinition).GetValue(CollectionRowID), scopeFieldDefinition.ChoiceValueMember);
            String patternValue = GetChoiceDisplayValue(patternFieldDefinition.Choices, ((IDomainFieldDefinition)patternFieldDefinition).GetValue(CollectionRowID), patternFieldDefinition.ChoiceValueMember);
            String operationValue = GetChoiceDisplayValue(operationFieldDefinition.Choices, ((IDomainFieldDefinition)operationFieldDefinition).GetValue(CollectionRowID), operationFieldDefinition.ChoiceValueMember);
            String adjustmentValue = (adjustmentValueFieldDefinition.GetValue(CollectionRowID)).ToString();

            return TextManager.Current[TextTokens.DailyDemandAdjustmentNodeLabel, scopeValue, patternValue, operationValue, adjustmentValue];
        }

        private string GetUnitDemandAdjustmentNodeLabel()
        {
            // Same steps against the unit table: scope, unit demand, operation and adjustment
            // value fill UnitDemandAdjustmentsNodeLabel. The parent must be a
            // DailyDemandAdjustmentsTreeNodeModel.
            IChoiceFieldDefinition scopeFieldDefinition = ((DailyDemandAdjustmentsTreeNodeModel)this.ParentNode).UnitDemandAdjustmentsTableModel.FieldDefinitionNamed("SCADAUnitDemandAdjustmentsCollection_UnitDemandScopeID") as IChoiceFieldDefinition;
            IChoiceFieldDefinition unitDemandFieldDefinition = ((DailyDemandAdjustmentsTreeNodeModel)this.ParentNode).UnitDemandAdjustmentsTableModel.FieldDefinitionNamed("SCADAUnitDemandAdjustmentsCollection_UnitDemandID") as IChoiceFieldDefinition;
            IChoiceFieldDefinition operationFieldDefinition = ((DailyDemandAdjustmentsTreeNodeModel)this.ParentNode).UnitDemandAdjustmentsTableModel.FieldDefinitionNamed("SCADAUnitDemandOperation") as IChoiceFieldDefinition;
            IDomainFieldDefinition adjustmentValueFieldDefinition = ((DailyDemandAdjustmentsTreeNodeModel)this.ParentNode).UnitDemandAdjustmentsTableModel.FieldDefinitionNamed("SCADAUnitDemandAdjustmentsCollection_UnitDemandAdjustmentValue") as IDomainFieldDefinition;

            String scopeValue = GetChoiceDisplayValue(scopeFieldDefinition.Choices, ((IDomainFieldDefinition)scopeFieldDefinition).GetValue(CollectionRowID), scopeFieldDefinition.ChoiceValueMember);
            String unitDemandValue = GetChoiceDisplayValue(unitDemandFieldDefinition.Choices, ((IDomainFieldDefinition)unitDemandFieldDefinition).GetValue(CollectionRowID), unitDemandFieldDefinition.ChoiceValueMember);
            String operationValue = GetChoiceDisplayValue(operationFieldDefinition.Choices, ((IDomainFieldDefinition)operationFieldDefinition).GetValue(CollectionRowID), operationFieldDefinition.ChoiceValueMember);
            String adjustmentValue = (adjustmentValueFieldDefinition.GetValue(CollectionRowID)).ToString();

            return TextManager.Current[TextTokens.UnitDemandAdjustmentsNodeLabel, scopeValue, unitDemandValue, operationValue, adjustmentValue];
        }

        /// <summary>
        /// Finds the display text of a stored choice id. valueMember is compared case-insensitively
        /// and names the side of each entry that holds the id. For "value", an entry whose Value
        /// equals the id gives its Key text; for "key", the Key is matched and the Value text
        /// returned. Both sides and the id are cast to int, so they must be boxed ints. Example:
        /// with valueMember "Value", entries {Key "A", Value 1} and {Key "B", Value 2}, and id 2,
        /// the result is "B".
        /// </summary>
        private string GetChoiceDisplayValue(System.Collections.IList list, Object value, String valueMember)
        {
            String valueMemberLower = valueMember.ToLowerInvariant();
            foreach (Syrofen.Support.Support.DictionaryEntryEx item in list)
            {
                if (valueMemberLower == "value")
                {
                    if ((int)item.Value != (int)value)
                        continue;
                    return item.Key.ToString();
                }
                else if (valueMemberLower == "key")
                {
                    if ((int)item.Key != (int)value)
                        continue;
                    return item.Value.ToString();
                }
            }
            // Reached when no entry matches or valueMember is neither key nor value, so the
            // missing choice shows as the element-deleted text.
            return TextManager.Current[TextTokens.elementDeleted];
        }
    }
}
