/*
 * Shows up to five filter fields whose definitions come from a ControlFilterToolbarControlModel
 * held by the base class as UserControlModel. InitializeBindings binds the fields to that model
 * according to its toolbar type, and RefreshBoundControls redraws the visible ones. A committed
 * combo choice in any field, or a call to SetConditionFilter or SetActionFilter, raises
 * FilterExecuted so the subscriber can refilter its list from the model values. The refresh flag
 * sent with the event is true only through FullRefresh or when a caller of the two setters asks
 * for it.
 */
using System.Windows.Forms;
using System.Drawing.Design;

using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;
using Syrofen.Water.Forms.Application.Components.LogicalControls;
using Syrofen.Water.Forms.Support.Components.LogicalControls;

namespace Syrofen.Water.Forms.UserControls.Components.LogicalControls
{
	public partial class ControlFilterToolbarControl : SyrofenUserControl
	{
		#region Constructor
		public ControlFilterToolbarControl()
		{
			InitializeComponent();
		}
		#endregion 

		#region ISyrofenContent interface

		/// <summary>
		/// Asks the list to refilter with the current filter values and forces a full refresh.
		/// </summary>
		public void FullRefresh()
		{
			// Passing true asks subscribers for a full refresh, while combo commits always pass
			// false.
			OnFilterExecuted(true);
		}

		public override void RefreshUserControl()
		{
			RefreshBoundControls();
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Sets the filters per the set ID and condition (trigger) element ID passed
		/// </summary>
		public void SetConditionFilter(int elementID, int controlSetID, bool refresh)
		{
			// Both values are written to the model before the event is raised so subscribers read
			// the new filters; the action filter and other filters keep their current values.
			ControlFilterToolbarControlModel.ControlSetsFilter.Value = controlSetID;
			ControlFilterToolbarControlModel.ConditionElementFilter.Value = elementID;

			OnFilterExecuted(refresh);
		}
		/// <summary>
		/// Sets the filters per the set ID and action element ID passed
		/// </summary>
		public void SetActionFilter(int elementID, int controlSetID, bool refresh)
		{
			// Mirrors SetConditionFilter but sets the action element, leaving any condition
			// element filter as it was.
			ControlFilterToolbarControlModel.ControlSetsFilter.Value = controlSetID;
			ControlFilterToolbarControlModel.ActionElementFilter.Value = elementID;
			OnFilterExecuted(refresh);
		}

		#endregion

		#region Update and Initialize from Catalog
		protected override void InitializeBindings()
		{
			fieldDefinitionControlType.FieldDefinition = ControlFilterToolbarControlModel.TypeFilter;
			fieldDefinitionControlControlSets.FieldDefinition = ControlFilterToolbarControlModel.ControlSetsFilter;

			// The type field is hidden when the model supplies no type filter, which also stops
			// RefreshBoundControls from refreshing it.
			fieldDefinitionControlType.Visible = (fieldDefinitionControlType.FieldDefinition != null);

			// Field2 changes meaning with the toolbar type: it holds the condition filter for
			// Controls and Conditions but the action filter for Actions; priority and Field4 are
			// bound only for Controls and hidden for the other two.
			switch (ControlFilterToolbarControlModel.ControlToolbarType)
			{
				case ControlToolbarType.Controls:
					fieldDefinitionControlField2.FieldDefinition = ControlFilterToolbarControlModel.ConditionElementFilter;
					fieldDefinitionControlPriority.FieldDefinition = ControlFilterToolbarControlModel.PriorityFilter;
					fieldDefinitionControlField4.FieldDefinition = ControlFilterToolbarControlModel.ActionElementFilter;
					break;
				case ControlToolbarType.Conditions:
					fieldDefinitionControlField2.FieldDefinition = ControlFilterToolbarControlModel.ConditionElementFilter;
					fieldDefinitionControlPriority.Visible = false;
					fieldDefinitionControlField4.Visible = false;
					break;
				case ControlToolbarType.Actions:
					fieldDefinitionControlField2.FieldDefinition = ControlFilterToolbarControlModel.ActionElementFilter;
					fieldDefinitionControlPriority.Visible = false;
					fieldDefinitionControlField4.Visible = false;
					break;
			}
		}

		protected override void RefreshBoundControls()
		{

			// Only fields left visible by InitializeBindings are refreshed; the control sets field
			// and Field2 are bound for every listed toolbar type and are refreshed
			// unconditionally.
			if (fieldDefinitionControlType.Visible)
			{
				fieldDefinitionControlType.RefreshControls();
			}

			fieldDefinitionControlControlSets.RefreshControls();
			fieldDefinitionControlField2.RefreshControls();

			if (fieldDefinitionControlPriority.Visible)
			{
				fieldDefinitionControlPriority.RefreshControls();
			}

			if (fieldDefinitionControlField4.Visible)
			{
				fieldDefinitionControlField4.RefreshControls();
			}
		}
		#endregion

		#region Minor Events
		public event FilterExecutedDelegate FilterExecuted;
		public event ControlsFilteredDelegate ControlsFiltered;

		public delegate void FilterExecutedDelegate(FilterExecutedEventArgs e);

		private void OnFilterExecuted(bool refresh)
		{
			// With no subscriber attached, the filter change is not reported anywhere.
			if (FilterExecuted != null)
			{
				FilterExecuted(new FilterExecutedEventArgs(refresh));
			}
		}

		private void OnControlsFiltered(int filterCount, int totalCount)
		{
			if (ControlsFiltered != null)
			{
				ControlsFiltered(new ControlsFilteredEventArgs(ControlFilterToolbarControlModel.ControlToolbarType, filterCount, totalCount, true));
			}
		}

		private ControlFilterToolbarControlModel ControlFilterToolbarControlModel
		{
			// The cast throws InvalidCastException if the base class holds a model of another
			// type.
			get { return (ControlFilterToolbarControlModel)UserControlModel; }
		}
		#endregion

		private void fieldDefinitionControlControlSets_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
		{
			// Each combo commit passes false, so subscribers refilter without a full refresh.
			OnFilterExecuted(false);
		}

		private void fieldDefinitionControlType_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
		{
			OnFilterExecuted(false);
		}

		private void fieldDefinitionControlField2_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
		{
			OnFilterExecuted(false);
		}

		private void fieldDefinitionControlPriority_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
		{
			OnFilterExecuted(false);
		}

		private void fieldDefinitionControlField4_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
		{
			OnFilterExecuted(false);
		}
	}
}
