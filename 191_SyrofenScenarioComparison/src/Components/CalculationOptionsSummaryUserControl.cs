/*
 * Shows the two current calculation options and, while the control model reports results, a result
 * group with four bound fields: time stamp, field count and the two result options. The
 * InitializeBindings override binds or clears the result controls and shows or hides their group
 * according to HasResults. RefreshControl reloads by passing the current model back through
 * LoadUserControl rather than refreshing bound values in place. Unlike the alternative summary,
 * this control subscribes to no format-change event.
 */
#region Using directives

using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.ScenarioComparison.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.ScenarioComparison.EditorModel;

#endregion

namespace Syrofen.ScenarioComparison.Components
{
		/// <summary>Shows a summary of the compared calculation options and of the comparison results.</summary>
		public class CalculationOptionsSummaryUserControl : Syrofen.Framework.Windows.Forms.Components.SyrofenUserControl
		{
				#region Fields

				/// <summary>
				/// Set by the first LoadUserControl call, including the reloads that RefreshControl
				/// triggers; never reset.
				/// </summary>
				bool m_boolIsLoaded = false;

				/// <summary> 
				/// Required designer variable.
				/// </summary>
				private System.ComponentModel.IContainer components = null;
				private System.Windows.Forms.GroupBox groupBoxSummary;
				private System.Windows.Forms.GroupBox groupBoxResult;
				private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl currentCalculationOptions1Control;
				private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl currentCalculationOptions2Control;
				private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl resultCalculationOptions1Control;
				private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl resultCalculationOptions2Control;
				private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl resultTimeStampControl;
				private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl resultFieldCountControl;

				#endregion

				#region Properties

				public bool IsLoaded
				{
						get { return m_boolIsLoaded; }
				}

				#endregion

				#region Constructors

				public CalculationOptionsSummaryUserControl()
				{
						// This call is required by the Windows.Forms Designer.
						InitializeComponent();
				}


				#endregion

				#region Events

				#endregion

				#region Event Handlers

				#endregion

				#region Virtual Methods

				#endregion

				#region Overridden Methods

				/// <summary>
				/// Only forwards to the base load and marks the control loaded. RefreshControl
				/// re-enters here with the model the control already holds.
				/// </summary>
				public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
				{
						base.LoadUserControl(amodelUserControl);
						m_boolIsLoaded = true;
				}

				/// <summary>
				/// Refreshes the GUI with the models current state.
				/// </summary>
				public void RefreshControl()
				{
						// Goes through the full load path with the same model, so whatever the
						// base load performs runs again rather than only the bound controls being
						// refreshed.
						this.LoadUserControl(this.UserControlModel);
				}

				/// <summary>
				/// Binds both current-options controls every time; the result controls are bound by
				/// field name only when HasResults is true.
				/// </summary>
				protected override void InitializeBindings()
				{
						base.InitializeBindings();

						currentCalculationOptions1Control.FieldDefinition = CalculationOptionsSummaryUserControlModel.CalculationOptionsSummaryEditorModel.BindingFieldDefinitionNamed("CurrentCalculationOptions1");
						currentCalculationOptions2Control.FieldDefinition = CalculationOptionsSummaryUserControlModel.CalculationOptionsSummaryEditorModel.BindingFieldDefinitionNamed("CurrentCalculationOptions2");

						if (CalculationOptionsSummaryUserControlModel.HasResults())
						{
								resultTimeStampControl.FieldDefinition = CalculationOptionsSummaryUserControlModel.CalculationOptionsSummaryEditorModel.BindingFieldDefinitionNamed("TimeStamp");

								resultFieldCountControl.FieldDefinition = CalculationOptionsSummaryUserControlModel.CalculationOptionsSummaryEditorModel.BindingFieldDefinitionNamed("ResultFieldCount");

								resultCalculationOptions2Control.FieldDefinition = CalculationOptionsSummaryUserControlModel.CalculationOptionsSummaryEditorModel.BindingFieldDefinitionNamed("ResultCalculationOptions2");

								resultCalculationOptions1Control.FieldDefinition = CalculationOptionsSummaryUserControlModel.CalculationOptionsSummaryEditorModel.BindingFieldDefinitionNamed("ResultCalculationOptions1");

								groupBoxResult.Show();
						}
						else
						{
								// Clears bindings left from an earlier load that had results,
								// before the group is hidden.
								resultTimeStampControl.FieldDefinition = null;
								resultFieldCountControl.FieldDefinition = null;
								resultCalculationOptions2Control.FieldDefinition = null;
								resultCalculationOptions1Control.FieldDefinition = null;

								groupBoxResult.Hide();
						}

				}

				#endregion

				#region Member Properties

				/// <summary>
				/// Typed view of the base UserControlModel; the cast throws InvalidCastException if
				/// a different model type was loaded.
				/// </summary>
				protected CalculationOptionsSummaryUserControlModel CalculationOptionsSummaryUserControlModel
				{
						get { return (CalculationOptionsSummaryUserControlModel)this.UserControlModel; }
				}

				#endregion

				#region Methods

				#endregion

				#region Sub-classes


				#endregion

				/// <summary> 
				/// Clean up any resources being used.
				/// </summary>
				protected override void Dispose(bool disposing)
				{
						// Designer components are disposed only on explicit disposal, while the
						// base call always runs.
						if (disposing)
						{
								if (components != null)
								{
										components.Dispose();
								}
						}
						base.Dispose(disposing);
				}
				#region Component Designer generated code
				/// <summary> 
				/// Required method for Designer support - do not modify 
				/// the contents of this method with the code editor.
				/// </summary>
				private void InitializeComponent()
				{
						System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalculationOptionsSummaryUserControl));
						this.groupBoxSummary = new System.Windows.Forms.GroupBox();
						this.currentCalculationOptions1Control = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
						this.currentCalculationOptions2Control = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
						this.groupBoxResult = new System.Windows.Forms.GroupBox();
						this.resultCalculationOptions1Control = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
						this.resultCalculationOptions2Control = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
						this.resultFieldCountControl = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
						this.resultTimeStampControl = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
						this.groupBoxSummary.SuspendLayout();
						this.groupBoxResult.SuspendLayout();
						this.SuspendLayout();
						// 
						// groupBoxSummary
						// 
						this.groupBoxSummary.Controls.Add(this.currentCalculationOptions1Control);
						this.groupBoxSummary.Controls.Add(this.currentCalculationOptions2Control);
						resources.ApplyResources(this.groupBoxSummary, "groupBoxSummary");
						this.groupBoxSummary.Name = "groupBoxSummary";
						this.groupBoxSummary.TabStop = false;
						// 
						// currentCalculationOptions1Control
						// 
						resources.ApplyResources(this.currentCalculationOptions1Control, "currentCalculationOptions1Control");
						this.currentCalculationOptions1Control.ControlWidthPercent = 40;
						this.currentCalculationOptions1Control.FieldDefinition = null;
						this.currentCalculationOptions1Control.FieldDefinitionName = null;
						this.currentCalculationOptions1Control.InputBackColor = System.Drawing.Color.Empty;
						this.currentCalculationOptions1Control.LabelWidthPercent = 60;
						this.currentCalculationOptions1Control.ManualSizing = true;
						this.currentCalculationOptions1Control.Name = "currentCalculationOptions1Control";
						this.currentCalculationOptions1Control.ReadOnlyDelegate = null;
						this.currentCalculationOptions1Control.StandardCheckBox = false;
						this.currentCalculationOptions1Control.UnitWidth = 0;
						// 
						// currentCalculationOptions2Control
						// 
						resources.ApplyResources(this.currentCalculationOptions2Control, "currentCalculationOptions2Control");
						this.currentCalculationOptions2Control.ControlWidthPercent = 40;
						this.currentCalculationOptions2Control.FieldDefinition = null;
						this.currentCalculationOptions2Control.FieldDefinitionName = null;
						this.currentCalculationOptions2Control.InputBackColor = System.Drawing.Color.Empty;
						this.currentCalculationOptions2Control.LabelWidthPercent = 60;
						this.currentCalculationOptions2Control.ManualSizing = true;
						this.currentCalculationOptions2Control.Name = "currentCalculationOptions2Control";
						this.currentCalculationOptions2Control.ReadOnlyDelegate = null;
						this.currentCalculationOptions2Control.StandardCheckBox = false;
						this.currentCalculationOptions2Control.UnitWidth = 0;
						// 
						// groupBoxResult
						// 
						this.groupBoxResult.Controls.Add(this.resultCalculationOptions1Control);
						this.groupBoxResult.Controls.Add(this.resultCalculationOptions2Control);
						this.groupBoxResult.Controls.Add(this.resultFieldCountControl);
						this.groupBoxResult.Controls.Add(this.resultTimeStampControl);
						resources.ApplyResources(this.groupBoxResult, "groupBoxResult");
						this.groupBoxResult.Name = "groupBoxResult";
						this.groupBoxResult.TabStop = false;
						// 
						// resultCalculationOptions1Control
						// 
						resources.ApplyResources(this.resultCalculationOptions1Control, "resultCalculationOptions1Control");
						this.resultCalculationOptions1Control.ControlWidthPercent = 40;
						this.resultCalculationOptions1Control.FieldDefinition = null;
						this.resultCalculationOptions1Control.FieldDefinitionName = null;
						this.resultCalculationOptions1Control.InputBackColor = System.Drawing.Color.Empty;
						this.resultCalculationOptions1Control.LabelWidthPercent = 60;
						this.resultCalculationOptions1Control.ManualSizing = true;
						this.resultCalculationOptions1Control.Name = "resultCalculationOptions1Control";
						this.resultCalculationOptions1Control.ReadOnlyDelegate = null;
						this.resultCalculationOptions1Control.StandardCheckBox = false;
						this.resultCalculationOptions1Control.UnitWidth = 0;
						// 
						// resultCalculationOptions2Control
						// 
						resources.ApplyResources(this.resultCalculationOptions2Control, "resultCalculationOptions2Control");
						this.resultCalculationOptions2Control.ControlWidthPercent = 40;
						this.resultCalculationOptions2Control.FieldDefinition = null;
						this.resultCalculationOptions2Control.FieldDefinitionName = null;
						this.resultCalculationOptions2Control.InputBackColor = System.Drawing.Color.Empty;
						this.resultCalculationOptions2Control.LabelWidthPercent = 60;
						this.resultCalculationOptions2Control.ManualSizing = true;
						this.resultCalculationOptions2Control.Name = "resultCalculationOptions2Control";
						this.resultCalculationOptions2Control.ReadOnlyDelegate = null;
						this.resultCalculationOptions2Control.StandardCheckBox = false;
						this.resultCalculationOptions2Control.UnitWidth = 0;
						// 
						// resultFieldCountControl
						// 
						resources.ApplyResources(this.resultFieldCountControl, "resultFieldCountControl");
						this.resultFieldCountControl.ControlWidthPercent = 40;
						this.resultFieldCountControl.FieldDefinition = null;
						this.resultFieldCountControl.FieldDefinitionName = null;
						this.resultFieldCountControl.InputBackColor = System.Drawing.Color.Empty;
						this.resultFieldCountControl.LabelWidthPercent = 60;
						this.resultFieldCountControl.ManualSizing = true;
						this.resultFieldCountControl.Name = "resultFieldCountControl";
						this.resultFieldCountControl.ReadOnlyDelegate = null;
						this.resultFieldCountControl.StandardCheckBox = false;
						this.resultFieldCountControl.UnitWidth = 0;
						// 
						// resultTimeStampControl
						// 
						resources.ApplyResources(this.resultTimeStampControl, "resultTimeStampControl");
						this.resultTimeStampControl.ControlWidthPercent = 40;
						this.resultTimeStampControl.FieldDefinition = null;
						this.resultTimeStampControl.FieldDefinitionName = null;
						this.resultTimeStampControl.InputBackColor = System.Drawing.Color.Empty;
						this.resultTimeStampControl.LabelWidthPercent = 60;
						this.resultTimeStampControl.ManualSizing = true;
						this.resultTimeStampControl.Name = "resultTimeStampControl";
						this.resultTimeStampControl.ReadOnlyDelegate = null;
						this.resultTimeStampControl.StandardCheckBox = false;
						this.resultTimeStampControl.UnitWidth = 0;
						// 
						// CalculationOptionsSummaryUserControl
						// 
						resources.ApplyResources(this, "$this");
						this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
						this.Controls.Add(this.groupBoxResult);
						this.Controls.Add(this.groupBoxSummary);
						this.Name = "CalculationOptionsSummaryUserControl";
						this.groupBoxSummary.ResumeLayout(false);
						this.groupBoxResult.ResumeLayout(false);
						this.ResumeLayout(false);

				}
				#endregion
				#region Class Overrides
				#endregion
		}
}
