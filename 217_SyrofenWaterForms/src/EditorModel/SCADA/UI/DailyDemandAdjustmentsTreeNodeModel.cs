/*
 * Acts as the tree node that groups daily demand adjustments, backed by two collections of the
 * property grid model: normal adjustments in TableModel and unit adjustments in
 * UnitDemandAdjustmentsTableModel. Reset and Commit always handle both tables together. The node
 * counts as checked only when both type fields equal 1, and SetChecked writes the same value to
 * both. GetChildren lists every normal row first and then every unit row, each tagged with its own
 * node type. Add relies on that order when it records the new row's position for the tree model.
 */
using System;
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Collections.SCADA;
using Syrofen.Water.Forms.EditorModel.SCADA.UI;

namespace Syrofen.Water.Forms.EditorModel.SCADA.UI
{
	public class DailyDemandAdjustmentsTreeNodeModel : SCADAConnectSimulatorTreeNodeModelBase
	{
		public DailyDemandAdjustmentsTreeNodeModel(object identifier, IDomainProject project, SCADAConnectSimulatorTreeEditorModel treeModel, SCADAConnectSimulatorTreeNodeModelBase parent)
			: base((int)SCADAConnectNodeType.DailyDemandAdjustments, identifier, project, treeModel, parent)
		{
			// Both collection definitions come from the property grid model, so that model must be
			// set before this node is built.
			DemandAdjustmentsCollectionFieldDefinition = TreeModel.SCADAPropertyGridEditorModel.FieldDefinitionNamed("SCADANormalDemandAdjustmentsCollection") as CollectionDomainFieldDefinition; ;
			UnitDemandAdjustmentsCollectionFieldDefinition = TreeModel.SCADAPropertyGridEditorModel.FieldDefinitionNamed("SCADAUnitDemandAdjustmentsCollection") as CollectionDomainFieldDefinition; ;
			Reset();
		}

		public override void Commit()
		{
			// Both tables end editing before either is written back, then both re-enter edit mode
			// in the same order.
			TableModel.EndEdit();
			UnitDemandAdjustmentsTableModel.EndEdit();
			DemandAdjustmentsCollectionFieldDefinition.Value = TableModel;
			UnitDemandAdjustmentsCollectionFieldDefinition.Value = UnitDemandAdjustmentsTableModel;
			TableModel.BeginEdit();
			UnitDemandAdjustmentsTableModel.BeginEdit();
		}

		public override void Reset()
		{
			DemandAdjustmentsCollectionFieldDefinition.DisposeInternalEditorModel();
			UnitDemandAdjustmentsCollectionFieldDefinition.DisposeInternalEditorModel();
			// The normal table fills the inherited TableModel, and the unit table has its own
			// property.
			TableModel = DemandAdjustmentsCollectionFieldDefinition.Value as SCADADemandAdjustmentsCollectionTableEditorModel;
			UnitDemandAdjustmentsTableModel = UnitDemandAdjustmentsCollectionFieldDefinition.Value as SCADAUnitDemandAdjustmentsCollectionTableEditorModel;
		}

		public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
		{
			// Adding from a tree command is not supported for this node and always throws
			// NotSupportedException.
			throw new NotSupportedException("DailyDemandAdjustmentsTreeNodeModel::CommandItemForAdd(). Not allowing add from tree. How did you get here?");
		}

		public override ITreeNodeModel Add(int nodeType)
		{
			if (!GetChecked())
			{
				SetChecked(true);
			}
			// The flag is raised and the tables reloaded before any row is added. A nodeType that
			// matches neither adjustment type adds nothing but still leaves the flag set.
			TreeModel.IsAddingDemandAdjustment = true;
			Reset();
			if (nodeType == (int)SCADAConnectNodeType.DailyDemandAdjustment)
			{
				int newIndex = TableModel.AddNew();
				// A normal row's index in the combined child list equals its index in the normal
				// table.
				TreeModel.NewDemandAdjustmentNodeIndex = newIndex;
				Commit();
				TreeModel.SCADAPropertyGridEditorModel.Commit();
			}
			else if (nodeType == (int)SCADAConnectNodeType.DailyUnitDemandAdjustment)
			{
				int newIndex = UnitDemandAdjustmentsTableModel.AddNew();
				// Unit rows follow all normal rows among the children, so the index is offset. For
				// example, with 3 normal rows, a new unit row at index 1 is recorded as 4.
				TreeModel.NewDemandAdjustmentNodeIndex = newIndex + TableModel.Count;
				// The collections are committed into their fields before the grid is committed.
				Commit();
				TreeModel.SCADAPropertyGridEditorModel.Commit();
			}
			return null;
		}

		public override bool Remove()
		{
			return false;
		}

		public override bool GetChecked()
		{
			IDomainFieldDefinition normalField = TreeModel.SCADAPropertyGridEditorModel.FieldDefinitionNamed("SCADANormalDemandAdjustmentsType") as IDomainFieldDefinition;
			IDomainFieldDefinition unitField = TreeModel.SCADAPropertyGridEditorModel.FieldDefinitionNamed("SCADAUnitDemandAdjustmentsType") as IDomainFieldDefinition;
			// Both fields must equal 1. For example, normal 1 and unit 0 reports unchecked.
			return ((int)normalField.GetValue(CalculationOptionsID) == 1 && (int)unitField.GetValue(CalculationOptionsID) == 1);
		}

		public override bool SetChecked(bool aboolChecked)
		{
			IDomainFieldDefinition normalField = TreeModel.SCADAPropertyGridEditorModel.FieldDefinitionNamed("SCADANormalDemandAdjustmentsType") as IDomainFieldDefinition;
			IDomainFieldDefinition unitField = TreeModel.SCADAPropertyGridEditorModel.FieldDefinitionNamed("SCADAUnitDemandAdjustmentsType") as IDomainFieldDefinition;

			if (aboolChecked)
			{
				normalField.SetValue(CalculationOptionsID, 1);
				unitField.SetValue(CalculationOptionsID, 1);
			}
			else
			{
				normalField.SetValue(CalculationOptionsID, 0);
				unitField.SetValue(CalculationOptionsID, 0);
			}
			// The grid is committed before Reset so both tables reload after the type change.
			TreeModel.SCADAPropertyGridEditorModel.Commit();
			Reset();
			return true;
		}

		public override void Highlight(bool onOff)
		{ }

		public override bool CanZoom()
		{
			return false;
		}

		public override void ZoomTo()
		{ }

		public override TreeNodeModelBaseEx[] GetChildren()
		{
			Children = new List<TreeNodeModelBaseEx>();
			IDomainFieldDefinition identifierDefinition = TableModel.FieldDefinitionNamed("SCADANormalDemandAdjustmentsCollection_Identifier") as IDomainFieldDefinition;
			IDomainFieldDefinition unitIdentifierDefinition = UnitDemandAdjustmentsTableModel.FieldDefinitionNamed("SCADAUnitDemandAdjustmentsCollection_Identifier") as IDomainFieldDefinition;
			for (int i = 0; i < TableModel.Count; i++)
			{
				// Each table is positioned on the row before its identifier is read.
				TableModel.Position = i;
				string identifierValue = (string)identifierDefinition.GetValue(i);
				// A null or empty identifier gets a new GUID string stored in that row, so each
				// child is built with a non-empty identifier.
				if (String.IsNullOrEmpty(identifierValue))
				{
					identifierDefinition.SetValue(i, Guid.NewGuid().ToString());
				}
				// The child gets its row index within the normal table, not an offset index.
				Children.Add(new DailyDemandAdjustmentTreeNodeModel((int)SCADAConnectNodeType.DailyDemandAdjustment, identifierDefinition.GetValue(i), i, Project, TreeModel, this));
			}
			for (int i = 0; i < UnitDemandAdjustmentsTableModel.Count; i++)
			{
				UnitDemandAdjustmentsTableModel.Position = i;
				string identifierValue = (string)unitIdentifierDefinition.GetValue(i);
				if (String.IsNullOrEmpty(identifierValue))
				{
					unitIdentifierDefinition.SetValue(i, Guid.NewGuid().ToString());
				}
				// The child gets its index within the unit table only, while the node type tells
				// which table it belongs to.
				Children.Add(new DailyDemandAdjustmentTreeNodeModel((int)SCADAConnectNodeType.DailyUnitDemandAdjustment, unitIdentifierDefinition.GetValue(i), i, Project, TreeModel, this));
			}
			return Children.ToArray();
		}

		public override bool InitiallyExpanded
		{
			get { return true; }
		}

		public override SCADAConnectNodeType SCADAConnectNodeType
		{
			get { return SCADAConnectNodeType.DailyDemandAdjustments; }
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
				return false;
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
				return false;
			}
		}
		public override bool HasChildren
		{
			get
			{
				IDomainFieldDefinition normalDemandCount = TreeModel.SCADAPropertyGridEditorModel.FieldDefinitionNamed("SCADANormalDemandAdjustmentsCollectionCount") as IDomainFieldDefinition;
				IDomainFieldDefinition unitDemandCount = TreeModel.SCADAPropertyGridEditorModel.FieldDefinitionNamed("SCADAUnitDemandAdjustmentsCollectionCount") as IDomainFieldDefinition;
				// Either stored count being above 0 is enough to show children.
				return (int)normalDemandCount.GetValue(CalculationOptionsID) > 0 || (int)unitDemandCount.GetValue(CalculationOptionsID) > 0;
			}
		}

		public override string Label
		{
			get
			{
				return TextManager.Current["DailyDemandsNodeLabel"];
			}
			set
			{ }
		}

		/// <summary>
		/// Has a private setter, so only Reset replaces it.
		/// </summary>
		public CollectionElementTableEditorModelBase UnitDemandAdjustmentsTableModel { get; private set; }

		protected override int EnabledImageIndex
		{
			get { return SCADAConnectImageIndex.DAILYDEMANDADJUSTMENT; }
		}

		protected override int DisabledImageIndex
		{
			get { return SCADAConnectImageIndex.DAILYDEMANDADJUSTMENTDISABLED; }
		}

		private CollectionDomainFieldDefinition DemandAdjustmentsCollectionFieldDefinition { get; set; }

		private CollectionDomainFieldDefinition UnitDemandAdjustmentsCollectionFieldDefinition { get; set; }

		private List<TreeNodeModelBaseEx> Children { get; set; }
	}
}
