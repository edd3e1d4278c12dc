/*
 * Shows one row of the control-overrides collection as a tree node, reading and writing that row's
 * fields through the parent node's table model at CollectionRowID. The checked state is the row's
 * OverrideEnabled field. Setting it reloads the parent's table, positions it on the row, writes
 * the value and commits. The node label combines the controlled element's label, the display text
 * of the override value, and the start time and date in the current culture's short patterns.
 * Zooming works only when the controlled element id is positive and still exists in the project's
 * data set.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Collections.SCADA;
using System;
using System.Globalization;
using Syrofen.Water.Forms.EditorModel.SCADA.UI;

namespace Syrofen.Water.Forms.EditorModel.SCADA.UI
{
	public class ControlOverrideTreeNodeModel : SCADAConnectSimulatorRowTreeNodeModelBase
	{
		public ControlOverrideTreeNodeModel(object identifier, int index, IDomainProject project, SCADAConnectSimulatorTreeEditorModel treeModel, SCADAConnectSimulatorTreeNodeModelBase parent)
			: base((int)SCADAConnectNodeType.ControlOverride, identifier, index, project, treeModel, parent)
		{}

		/// <summary>
		/// The stored OverrideEnabled value is unboxed straight to bool, so the field must hold a
		/// boolean for every row.
		/// </summary>
		public override bool GetChecked()
		{
			IPositioningFieldDefinition dfdControlOverrideEnabled = ParentNode.TableModel.FieldDefinitionNamed("ControlOverridesCollection_OverrideEnabled") as IPositioningFieldDefinition;
			return (bool)dfdControlOverrideEnabled.GetValueAt(CollectionRowID);
		}

		public override bool SetChecked(bool aboolChecked)
		{
			// Reset reloads the parent's table model before the write, so the write and the
			// following Commit work on the current model rather than one replaced since this node
			// was built.
			ParentNode.Reset();
			ParentNode.TableModel.Position = CollectionRowID;
			IPositioningFieldDefinition dfdControlOverrideEnabled = ParentNode.TableModel.FieldDefinitionNamed("ControlOverridesCollection_OverrideEnabled") as IPositioningFieldDefinition;

			dfdControlOverrideEnabled.SetValueAt(CollectionRowID, aboolChecked);
			Commit();
			return true;
		}

		public override void Highlight(bool onOff)
		{ }

		public override bool CanZoom()
		{
			IPositioningFieldDefinition dfdControlledElement = ParentNode.TableModel.FieldDefinitionNamed("ControlOverridesCollection_ControlledElement") as IPositioningFieldDefinition;
			int controlledElementID = (int)dfdControlledElement.GetValueAt(CollectionRowID);
			// An id of zero or less, or one no longer in the data set, gives false. For example, 0
			// returns false without querying Exists.
			if (controlledElementID > 0 && Project.DomainDataSet.Exists(controlledElementID))
			{
				return true;
			}
			return false;
		}

		public override void ZoomTo()
		{
			IPositioningFieldDefinition dfdControlledElement = ParentNode.TableModel.FieldDefinitionNamed("ControlOverridesCollection_ControlledElement") as IPositioningFieldDefinition;
			int controlledElementID = (int)dfdControlledElement.GetValueAt(CollectionRowID);
			// Looks up the element's type from its id and centers on it at the current zoom. It
			// does no existence check of its own, so callers should check CanZoom first.
			TreeModel.FeatureManager.CenterOn(Project, Project.DomainDataSet.DomainElementTypeID(controlledElementID), controlledElementID, TreeModel.FeatureManager.GetCurrentZoom());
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

		public override SCADAConnectNodeType SCADAConnectNodeType
		{
			get { return SCADAConnectNodeType.ControlOverride; }
		}

		public override string Label
		{
			get
			{
				return GetControlOverrideNodeLabel();
			}
			// The setter ignores assignments, because the label is always rebuilt from the row
			// data and AllowLabelEdit is false.
			set
			{ }
		}

		public override string ElementLabel
		{
			get
			{
				IPositioningFieldDefinition dfdControlledElement = ParentNode.TableModel.FieldDefinitionNamed("ControlOverridesCollection_ControlledElement") as IPositioningFieldDefinition;
				// Uses the same deleted-element fallback as the node label, so a missing element
				// still gets text instead of an error.
				return GetControlledElementLabel((int)dfdControlledElement.GetValueAt(CollectionRowID));
			}
		}

		protected override int EnabledImageIndex
		{
			get { return SCADAConnectImageIndex.CONTROLOVERRIDE; }
		}

		protected override int DisabledImageIndex
		{
			get { return SCADAConnectImageIndex.CONTROLOVERRIDEDISABLED; }
		}

		/// <summary>
		/// Reads all four field definitions from the parent's table model and takes each value at
		/// this node's row.
		/// </summary>
		private string GetControlOverrideNodeLabel()
		{
			IPositioningFieldDefinition dfdControlledElement = ParentNode.TableModel.FieldDefinitionNamed("ControlOverridesCollection_ControlledElement") as IPositioningFieldDefinition;
			IPositioningFieldDefinition dfdValue = ParentNode.TableModel.FieldDefinitionNamed("ControlOverridesCollection_Value") as IPositioningFieldDefinition;
			IPositioningFieldDefinition dfdStartTime = ParentNode.TableModel.FieldDefinitionNamed("ControlOverridesCollection_StartTime") as IPositioningFieldDefinition;
			IPositioningFieldDefinition dfdStartDate = ParentNode.TableModel.FieldDefinitionNamed("ControlOverridesCollection_StartDate") as IPositioningFieldDefinition;

			int controlledElementID = (int)dfdControlledElement.GetValueAt(CollectionRowID);
			string controlledElementLabel = GetControlledElementLabel(controlledElementID);
			string valueLabel = GetStatus(dfdValue);
			DateTime startTime = (DateTime)dfdStartTime.GetValueAt(CollectionRowID);
			DateTime startDate = (DateTime)dfdStartDate.GetValueAt(CollectionRowID);

			// Passes the four values to the localized "scada_overrides_label" template in order:
			// element, value, time, then date.
			return TextManager.Current["scada_overrides_label", controlledElementLabel, valueLabel, 
				startTime.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern),
				startDate.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern)];
		}

		/// <summary>
		/// For an integer value, returns the Key of the first choice whose Value equals it. For
		/// example, value 2 with choices (Open,1) and (Closed,2) gives "Closed". An integer with no
		/// matching choice gives an empty string, and a non-integer value is returned through
		/// ToString.
		/// </summary>
		private string GetStatus(IPositioningFieldDefinition dfdValue)
		{
			IChoiceFieldDefinition dfdChoice = (IChoiceFieldDefinition)dfdValue;
			System.Collections.IList choices = dfdChoice.GetChoicesAt(CollectionRowID);
			object test = dfdValue.GetValueAt(CollectionRowID);
			if (test is int)
			{
				int value = Convert.ToInt32(test);
				for (int i = 0; i < choices.Count; i++)
				{
					DictionaryEntryEx choice = choices[i] as DictionaryEntryEx;
					if ((int)choice.Value == value)
					{
						return choice.Key.ToString();
					}
				}
			}
			else
			{
				return test.ToString();
			}
			return string.Empty;
		}

		public string GetControlledElementLabel(int id)
		{
			// Starts from the localized "elementDeleted" text and replaces it only when the id is
			// positive and present in the data set.
			string controlledElementLabel = TextManager.Current["elementDeleted"];
			if (id > 0 && Project.DomainDataSet.Exists(id))
			{
				controlledElementLabel = GetDomainElementLabel(id);
			}
			return controlledElementLabel;
		}
	}
}
