/*
 * Adds minimum and maximum pressure fields to the shared pattern editor, binding each to a named
 * field of the pattern editor model and refreshing both ahead of the base controls. Once the tree
 * view finishes synchronizing, it turns refresh back on and selects the first root node.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Water.Forms.Forms.Components.Patterns;

namespace Syrofen.Water.Forms.Forms.Components.Patterns
{
	public partial class GasPatternEditorForm : PatternEditorForm
	{
		public GasPatternEditorForm( SyrofenFormModel formModel ) : base( formModel )
		{
			InitializeComponent();
		}

		protected override void InitializeBindings()
		{
			base.InitializeBindings();
			ElementEditorModelBase patternEditorModel = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel;
			// InitializeComponent leaves both pressure controls with a null FieldDefinition, so
			// they stay unbound until this runs.
			fieldDefinitionControlMinPressure.FieldDefinition = patternEditorModel.BindingFieldDefinitionNamed( "IdahoPattern_MinPressure" );
			fieldDefinitionControlMaxPressure.FieldDefinition = patternEditorModel.BindingFieldDefinitionNamed( "IdahoPattern_MaxPressure" );
		}

		protected override void RefreshBoundControls( object aoSender, EventArgs aea )
		{
			// While ShouldRefresh is false, neither the pressure controls nor the base controls
			// refresh.
			if( !ShouldRefresh )
			{
				return;
			}
			fieldDefinitionControlMinPressure.RefreshControls();
			fieldDefinitionControlMaxPressure.RefreshControls();
			base.RefreshBoundControls( aoSender, aea );
		}

		private void patternTreeViewUserControl_SynchronizationCompleted( object sender, EventArgs e )
		{
			ShouldRefresh = true;
			AllowRefreshGraph = false;
			UpdateToolbarStatus();
			// Takes element [0] of the root list, so at least one root node must exist; an empty
			// list throws here.
			PatternEditorFormModel.PatternTreeViewUserControlModel.PatternTreeViewEditorModel.SelectedNodeModel = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternTreeViewEditorModel.GetRootTreeNodeModels()[0];
		}
	}
}
