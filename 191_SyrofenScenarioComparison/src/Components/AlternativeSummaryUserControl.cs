/*
 * Shows two groups of field-bound controls for comparing alternatives: a summary group with the
 * two current alternatives, and a result group with six result fields that is bound and shown only
 * while the control model reports results. LoadUserControl passes the model to the base class,
 * then subscribes to the editor model's FormatChanged event and remembers that editor model.
 * Because it remembers the instance, a later load or DisposeEvents unsubscribes from the same
 * object it subscribed to. A format change runs RefreshControl, which refreshes only the controls
 * that currently have a field definition, so unbound result controls are skipped. Report
 * generators come straight from the control model.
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
		/// <summary>Shows a summary of the compared alternatives and of the comparison results.</summary>
		public class AlternativeSummaryUserControl : Syrofen.Framework.Windows.Forms.Components.SyrofenUserControl
		{
				#region Fields

				/// <summary>
				/// Set to true by the first LoadUserControl call, after the base load has finished;
				/// nothing in this class resets it.
				/// </summary>
				bool m_boolIsLoaded = false;

				/// <summary>
				/// Editor model whose FormatChanged event this control is subscribed to, or null
				/// before the first load. It is kept separately from the control model so that
				/// unsubscribing targets the instance that was actually subscribed, even if the
				/// control model later exposes a different editor model.
				/// </summary>
				private AlternativeSummaryEditorModel m_summaryEditorModelWatching;

				/// <summary> 
				/// Required designer variable.
				/// </summary>
				private System.ComponentModel.IContainer components = null;
				private System.Windows.Forms.GroupBox groupBoxSummary;
				private System.Windows.Forms.GroupBox groupBoxResult;
				private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl currentAlternative1Control;
				private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl currentAlternative2Control;
				private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl resultAlternative1Control;
				private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl resultAlternative2Control;
				private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl resultTimeStampControl;
				private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl resultComparisonControl;
				private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl resultFieldCountControl;
				private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl resultDomainElementCountControl;

				#endregion

				#region Properties

				public bool IsLoaded
				{
						get { return m_boolIsLoaded; }
				}

				#endregion

				#region Constructors

				public AlternativeSummaryUserControl()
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

				/// <summary>
				/// Delegates to the control model; this control adds nothing to the generator it
				/// returns.
				/// </summary>
				public Syrofen.Framework.Support.IReportGenerator GetReportGenerator()
				{
						return AlternativeSummaryUserControlModel.GetReportGenerator();
				}

				/// <summary>
				/// Also delegates to the control model, returning the diff-only report generator it
				/// supplies.
				/// </summary>
				public Syrofen.Framework.Support.IReportGenerator GetDiffOnlyReportGenerator()
				{
						return AlternativeSummaryUserControlModel.GetDiffOnlyReportGenerator();
				}

				#endregion

				#region Overridden Methods
				public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
				{
						// Unsubscribes from the editor model of any earlier load first, so
						// reloading never leaves two handlers attached and never refreshes twice
						// per format change.
						DisposeFormatChangedEventHandler();

						base.LoadUserControl(amodelUserControl);
						m_boolIsLoaded = true;

						// The handler is attached only after the base load has run. The later
						// removal matches it even though a new delegate is created, because
						// delegates compare equal by target and method.
						AlternativeSummaryUserControlModel.AlternativeSummaryEditorModel.FormatChanged += new FormatChangeHandler(AlternativeSummaryEditorModel_FormatChanged);
						// Recorded after subscribing, so the next load or DisposeEvents detaches
						// from exactly this instance.
						m_summaryEditorModelWatching = AlternativeSummaryUserControlModel.AlternativeSummaryEditorModel;
				}

				/// <summary>
				/// Refreshes the GUI with the models current state.
				/// </summary>
				public void RefreshControl()
				{
						this.RefreshBoundControls();
				}

				/// <summary>
				/// Extends the base event teardown with the format-change unsubscription, so the
				/// editor model stops holding a reference to this control through the handler.
				/// </summary>
				protected override void DisposeEvents()
				{
						base.DisposeEvents();

						DisposeFormatChangedEventHandler();
				}

				/// <summary>
				/// Binds the two current-alternative controls every time. The six result controls
				/// are bound by field name only when HasResults is true; otherwise their
				/// definitions are cleared and the group is hidden.
				/// </summary>
				protected override void InitializeBindings()
				{
						base.InitializeBindings();

						currentAlternative1Control.FieldDefinition = AlternativeSummaryUserControlModel.AlternativeSummaryEditorModel.BindingFieldDefinitionNamed("CurrentAlternative1");
						currentAlternative2Control.FieldDefinition = AlternativeSummaryUserControlModel.AlternativeSummaryEditorModel.BindingFieldDefinitionNamed("CurrentAlternative2");

						if (AlternativeSummaryUserControlModel.HasResults())
						{
								resultTimeStampControl.FieldDefinition = AlternativeSummaryUserControlModel.AlternativeSummaryEditorModel.BindingFieldDefinitionNamed("TimeStamp");

								resultFieldCountControl.FieldDefinition = AlternativeSummaryUserControlModel.AlternativeSummaryEditorModel.BindingFieldDefinitionNamed("ResultFieldCount");

								resultDomainElementCountControl.FieldDefinition = AlternativeSummaryUserControlModel.AlternativeSummaryEditorModel.BindingFieldDefinitionNamed("ResultDomainElementCount");

								resultComparisonControl.FieldDefinition = AlternativeSummaryUserControlModel.AlternativeSummaryEditorModel.BindingFieldDefinitionNamed("ResultComparisonTimeInSeconds");

								resultAlternative2Control.FieldDefinition = AlternativeSummaryUserControlModel.AlternativeSummaryEditorModel.BindingFieldDefinitionNamed("ResultAlternative2");

								resultAlternative1Control.FieldDefinition = AlternativeSummaryUserControlModel.AlternativeSummaryEditorModel.BindingFieldDefinitionNamed("ResultAlternative1");

								groupBoxResult.Show();
						}
						else
						{
								// Clearing matters when an earlier binding had results and this
								// one does not, because stale definitions would otherwise keep
								// being refreshed by RefreshBoundControls.
								resultTimeStampControl.FieldDefinition = null;
								resultFieldCountControl.FieldDefinition = null;
								resultDomainElementCountControl.FieldDefinition = null;
								resultComparisonControl.FieldDefinition = null;
								resultAlternative2Control.FieldDefinition = null;
								resultAlternative1Control.FieldDefinition = null;

								groupBoxResult.Hide();
						}
				}

				/// <summary>
				/// Runs the base refresh, then refreshes each field control. Unbound controls
				/// return early in RefreshFieldDefinitionControl, so the six result controls are
				/// skipped while no results exist.
				/// </summary>
				protected override void RefreshBoundControls()
				{
						base.RefreshBoundControls();

						this.RefreshFieldDefinitionControl(currentAlternative1Control);
						this.RefreshFieldDefinitionControl(currentAlternative2Control);

						this.RefreshFieldDefinitionControl(resultTimeStampControl);
						this.RefreshFieldDefinitionControl(resultFieldCountControl);
						this.RefreshFieldDefinitionControl(resultDomainElementCountControl);
						this.RefreshFieldDefinitionControl(resultComparisonControl);
						this.RefreshFieldDefinitionControl(resultAlternative1Control);
						this.RefreshFieldDefinitionControl(resultAlternative2Control);
				}

				#endregion

				#region Member Properties

				/// <summary>
				/// Typed view of the base UserControlModel; the cast throws InvalidCastException if
				/// a model of another type was loaded.
				/// </summary>
				protected AlternativeSummaryUserControlModel AlternativeSummaryUserControlModel
				{
						get { return (AlternativeSummaryUserControlModel)UserControlModel; }
				}

				#endregion

				#region Methods

				#endregion

				#region Helper Methods
				/// <summary>
				/// Simple helper method to dispose of the FormatChanged event handler.
				/// </summary>
				private void DisposeFormatChangedEventHandler()
				{
						// Null until the first LoadUserControl, so DisposeEvents before any load
						// does nothing here.
						if (m_summaryEditorModelWatching != null)
						{
								m_summaryEditorModelWatching.FormatChanged -= new FormatChangeHandler(AlternativeSummaryEditorModel_FormatChanged);
						}
				}
				#endregion

				#region Event Handlers added to programmatic classes

				/// <summary>
				/// Refreshes the GUI with the current state when the format has changed.  Note that this
				/// is an application event that may fire if the user changes the unit system or locale.
				/// </summary>
				/// <param name="aobject">Event sender.</param>
				/// <param name="afea">Event arguments.</param>
				private void AlternativeSummaryEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
				{
						// Refresh the control with the current alternative model.
						RefreshControl();
				}
				#endregion

				#region Sub-classes


				#endregion

				/// <summary>
				/// Simple method to refresh a field definition control
				/// that is used by the GUI, if it is bound.
				/// </summary>
				/// <param name="ctrl">Control bound to a field definition.</param>
				private void RefreshFieldDefinitionControl(FieldDefinitionControl ctrl)
				{
						// A null definition means the control was never bound or was cleared by
						// InitializeBindings because there are no results.
						if (ctrl.FieldDefinition == null)
						{
								return;
						}

						ctrl.RefreshControls();
				}


				/// <summary> 
				/// Clean up any resources being used.
				/// </summary>
				protected override void Dispose(bool disposing)
				{
						// Designer components are disposed only on explicit disposal, not from a
						// finalizer, while the base call below always runs.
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
						System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlternativeSummaryUserControl));
						this.groupBoxSummary = new System.Windows.Forms.GroupBox();
						this.currentAlternative1Control = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
						this.currentAlternative2Control = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
						this.groupBoxResult = new System.Windows.Forms.GroupBox();
						this.resultAlternative1Control = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
						this.resultAlternative2Control = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
						this.resultComparisonControl = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
						this.resultDomainElementCountControl = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
						this.resultFieldCountControl = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
						this.resultTimeStampControl = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
						this.groupBoxSummary.SuspendLayout();
						this.groupBoxResult.SuspendLayout();
						this.SuspendLayout();
						// 
						// groupBoxSummary
						// 
						this.groupBoxSummary.Controls.Add(this.currentAlternative1Control);
						this.groupBoxSummary.Controls.Add(this.currentAlternative2Control);
						resources.ApplyResources(this.groupBoxSummary, "groupBoxSummary");
						this.groupBoxSummary.Name = "groupBoxSummary";
						this.groupBoxSummary.TabStop = false;
						// 
						// currentAlternative1Control
						// 
						resources.ApplyResources(this.currentAlternative1Control, "currentAlternative1Control");
						this.currentAlternative1Control.ControlWidthPercent = 40;
						this.currentAlternative1Control.FieldDefinition = null;
						this.currentAlternative1Control.FieldDefinitionName = null;
						this.currentAlternative1Control.InputBackColor = System.Drawing.Color.Empty;
						this.currentAlternative1Control.LabelWidthPercent = 60;
						this.currentAlternative1Control.ManualSizing = true;
						this.currentAlternative1Control.Name = "currentAlternative1Control";
						this.currentAlternative1Control.ReadOnlyDelegate = null;
						this.currentAlternative1Control.StandardCheckBox = false;
						this.currentAlternative1Control.UnitWidth = 0;
						// 
						// currentAlternative2Control
						// 
						resources.ApplyResources(this.currentAlternative2Control, "currentAlternative2Control");
						this.currentAlternative2Control.ControlWidthPercent = 40;
						this.currentAlternative2Control.FieldDefinition = null;
						this.currentAlternative2Control.FieldDefinitionName = null;
						this.currentAlternative2Control.InputBackColor = System.Drawing.Color.Empty;
						this.currentAlternative2Control.LabelWidthPercent = 60;
						this.currentAlternative2Control.ManualSizing = true;
						this.currentAlternative2Control.Name = "currentAlternative2Control";
						this.currentAlternative2Control.ReadOnlyDelegate = null;
						this.currentAlternative2Control.StandardCheckBox = false;
						this.currentAlternative2Control.UnitWidth = 0;
						// 
						// groupBoxResult
						// 
						this.groupBoxResult.Controls.Add(this.resultAlternative1Control);
						this.groupBoxResult.Controls.Add(this.resultAlternative2Control);
						this.groupBoxResult.Controls.Add(this.resultComparisonControl);
						this.groupBoxResult.Controls.Add(this.resultDomainElementCountControl);
						this.groupBoxResult.Controls.Add(this.resultFieldCountControl);
						this.groupBoxResult.Controls.Add(this.resultTimeStampControl);
						resources.ApplyResources(this.groupBoxResult, "groupBoxResult");
						this.groupBoxResult.Name = "groupBoxResult";
						this.groupBoxResult.TabStop = false;
						// 
						// resultAlternative1Control
						// 
						resources.ApplyResources(this.resultAlternative1Control, "resultAlternative1Control");
						this.resultAlternative1Control.ControlWidthPercent = 40;
						this.resultAlternative1Control.FieldDefinition = null;
						this.resultAlternative1Control.FieldDefinitionName = null;
						this.resultAlternative1Control.InputBackColor = System.Drawing.Color.Empty;
						this.resultAlternative1Control.LabelWidthPercent = 60;
						this.resultAlternative1Control.ManualSizing = true;
						this.resultAlternative1Control.Name = "resultAlternative1Control";
						this.resultAlternative1Control.ReadOnlyDelegate = null;
						this.resultAlternative1Control.StandardCheckBox = false;
						this.resultAlternative1Control.UnitWidth = 0;
						// 
						// resultAlternative2Control
						// 
						resources.ApplyResources(this.resultAlternative2Control, "resultAlternative2Control");
						this.resultAlternative2Control.ControlWidthPercent = 40;
						this.resultAlternative2Control.FieldDefinition = null;
						this.resultAlternative2Control.FieldDefinitionName = null;
						this.resultAlternative2Control.InputBackColor = System.Drawing.Color.Empty;
						this.resultAlternative2Control.LabelWidthPercent = 60;
						this.resultAlternative2Control.ManualSizing = true;
						this.resultAlternative2Control.Name = "resultAlternative2Control";
						this.resultAlternative2Control.ReadOnlyDelegate = null;
						this.resultAlternative2Control.StandardCheckBox = false;
						this.resultAlternative2Control.UnitWidth = 0;
						// 
						// resultComparisonControl
						// 
						resources.ApplyResources(this.resultComparisonControl, "resultComparisonControl");
						this.resultComparisonControl.ControlWidthPercent = 40;
						this.resultComparisonControl.FieldDefinition = null;
						this.resultComparisonControl.FieldDefinitionName = null;
						this.resultComparisonControl.InputBackColor = System.Drawing.Color.Empty;
						this.resultComparisonControl.LabelWidthPercent = 60;
						this.resultComparisonControl.ManualSizing = true;
						this.resultComparisonControl.Name = "resultComparisonControl";
						this.resultComparisonControl.ReadOnlyDelegate = null;
						this.resultComparisonControl.StandardCheckBox = false;
						// 
						// resultDomainElementCountControl
						// 
						resources.ApplyResources(this.resultDomainElementCountControl, "resultDomainElementCountControl");
						this.resultDomainElementCountControl.ControlWidthPercent = 40;
						this.resultDomainElementCountControl.FieldDefinition = null;
						this.resultDomainElementCountControl.FieldDefinitionName = null;
						this.resultDomainElementCountControl.InputBackColor = System.Drawing.Color.Empty;
						this.resultDomainElementCountControl.LabelWidthPercent = 60;
						this.resultDomainElementCountControl.ManualSizing = true;
						this.resultDomainElementCountControl.Name = "resultDomainElementCountControl";
						this.resultDomainElementCountControl.ReadOnlyDelegate = null;
						this.resultDomainElementCountControl.StandardCheckBox = false;
						this.resultDomainElementCountControl.UnitWidth = 0;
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
						// AlternativeSummaryUserControl
						// 
						resources.ApplyResources(this, "$this");
						this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
						this.Controls.Add(this.groupBoxResult);
						this.Controls.Add(this.groupBoxSummary);
						this.Name = "AlternativeSummaryUserControl";
						this.groupBoxSummary.ResumeLayout(false);
						this.groupBoxResult.ResumeLayout(false);
						this.ResumeLayout(false);

				}
				#endregion
				#region Class Overrides
				#endregion
		}
}
