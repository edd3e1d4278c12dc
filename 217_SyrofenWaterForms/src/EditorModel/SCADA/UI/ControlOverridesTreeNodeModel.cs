/*
 * Acts as the tree node that groups control overrides and owns the table model for the
 * ControlOverridesCollection field of the property grid model. Reset disposes the field's internal
 * editor model, takes a fresh table model from the field and applies the default sort. Commit
 * writes the table back into the field. Child row nodes are rebuilt from the table on each
 * GetChildren call and reach that table through ParentNode. The checked state maps to
 * ControlOverridesType on the calculation options, where 1 means on and 0 means off.
 */
using System;
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Collections.SCADA;
using Syrofen.Water.Forms.EditorModel.SCADA.UI;

namespace Syrofen.Water.Forms.EditorModel.SCADA.UI
{
	public class ControlOverridesTreeNodeModel : SCADAConnectSimulatorTreeNodeModelBase
	{
		public ControlOverridesTreeNodeModel(object identifier, IDomainProject project, SCADAConnectSimulatorTreeEditorModel treeModel, SCADAConnectSimulatorTreeNodeModelBase parent)
			: base((int)SCADAConnectNodeType.ControlOverrides, identifier, project, treeModel, parent)
		{
			// Reset runs right away because TableModel must exist before children are built or
			// Commit is called.
			ControlOverridesFieldDefinition = treeModel.SCADAPropertyGridEditorModel.FieldDefinitionNamed("ControlOverridesCollection") as CollectionDomainFieldDefinition; ;
			Reset();
		}

		public override void Commit()
		{
			// EndEdit flushes pending row edits before the table is assigned back to the field.
			// BeginEdit then puts the table back into edit mode for later changes.
			TableModel.EndEdit();
			ControlOverridesFieldDefinition.Value = TableModel;
			TableModel.BeginEdit();
		}

		public override void Reset()
		{
			// The internal editor model is disposed before Value is read again, so TableModel is
			// re-obtained from the field.
			ControlOverridesFieldDefinition.DisposeInternalEditorModel();
			TableModel = ControlOverridesFieldDefinition.Value as ControlOverridesCollectionTableModel;
			((ControlOverridesCollectionTableModel)TableModel).ApplyDefaultSort();
		}

		public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
		{
			return new CommandItem(Syrofen.Support.Library.StringLibrary.StripAmpersands(TextManager.Current["AddControlOverride"]),
			new SimpleCommand(
				delegate()
				{
					TreeModel.AddElement(this, (int)SCADAConnectNodeType.ControlOverride);
				}));
		}

		/// <summary>
		/// Adds no row itself: it turns overrides on if needed, then asks the tree model to start
		/// the selection of a control override. Returning null means this call creates no node.
		/// </summary>
		public override ITreeNodeModel Add(int nodeType)
		{
			if (!GetChecked())
			{
				SetChecked(true);
			}
			TreeModel.OnSelectControlOverrideRequested();
			return null;
		}

		public override bool Remove()
		{
			return false;
		}

		public override bool GetChecked()
		{
			// With no property grid model the node reports unchecked, and SetChecked below returns
			// false.
			if (TreeModel.SCADAPropertyGridEditorModel == null)
			{
				return false;
			}
			IDomainFieldDefinition fieldType = TreeModel.SCADAPropertyGridEditorModel.FieldDefinitionNamed("ControlOverridesType") as IDomainFieldDefinition;
			return (int)fieldType.GetValue(CalculationOptionsID) == 1;
		}

		public override bool SetChecked(bool aboolChecked)
		{
			if (TreeModel.SCADAPropertyGridEditorModel == null)
			{
				return false;
			}
			IDomainFieldDefinition fieldType = TreeModel.SCADAPropertyGridEditorModel.FieldDefinitionNamed("ControlOverridesType") as IDomainFieldDefinition;

			if (aboolChecked)
			{
				fieldType.SetValue(CalculationOptionsID, 1);
			}
			else
			{
				fieldType.SetValue(CalculationOptionsID, 0);
			}
			// The grid is committed before Reset so the reloaded table model reflects the type
			// change.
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
			// Children are rebuilt from scratch on every call.
			Children = new List<TreeNodeModelBaseEx>();
			IPositioningFieldDefinition dfdIdentifier = (TableModel.FieldDefinitionNamed("ControlOverridesCollection_Identifier") as IPositioningFieldDefinition);
			for (int index = 0; index < TableModel.Count; index++)
			{
				string identifierValue = (string)dfdIdentifier.GetValueAt(index);
				// A row with a null or empty identifier gets a new GUID string written into the
				// table first, so each child is built with a non-empty identifier.
				if (String.IsNullOrEmpty(identifierValue))
				{
					dfdIdentifier.SetValueAt(index, Guid.NewGuid().ToString());
				}
				// The loop index becomes the child's row index into this table.
				Children.Add(new ControlOverrideTreeNodeModel(dfdIdentifier.GetValueAt(index), index, Project, TreeModel, this));
			}
			return Children.ToArray();
		}

		public override bool InitiallyExpanded
		{
			get { return true; }
		}

		public override SCADAConnectNodeType SCADAConnectNodeType
		{
			get { return SCADAConnectNodeType.ControlOverrides; }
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
				if (TreeModel.SCADAPropertyGridEditorModel == null)
				{
					return false;
				}
				IDomainFieldDefinition dfdCount = TreeModel.SCADAPropertyGridEditorModel.FieldDefinitionNamed("ControlOverridesCollectionCount") as IDomainFieldDefinition;
				// Reads the stored collection count from the grid instead of the table model. A
				// count of 0 means the node shows no children.
				return (int)dfdCount.GetValue(CalculationOptionsID) > 0;
			}
		}

		public override string Label
		{
			get
			{
				return TextManager.Current["ControlOverridesNodeLabel"];
			}
			set
			{ }
		}

		protected override int EnabledImageIndex
		{
			get { return SCADAConnectImageIndex.DAILYDEMANDADJUSTMENT; }
		}

		protected override int DisabledImageIndex
		{
			get { return SCADAConnectImageIndex.DAILYDEMANDADJUSTMENTDISABLED; }
		}

		/// <summary>
		/// Set once in the constructor and used by Reset and Commit.
		/// </summary>
		private CollectionDomainFieldDefinition ControlOverridesFieldDefinition { get; set; }

		private List<TreeNodeModelBaseEx> Children { get; set; }
	}
}
