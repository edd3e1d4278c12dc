/*
 * Builds the control-conditions tab page from three lazily created child models: the condition
 * list view, a description summary and a condition editor. The summary and the editor are both
 * wired to the list view's editor model, and the tab page reuses the list view's filter toolbar.
 * Project events, selection and Ok are forwarded to the list view. OpenReport runs a report over
 * the same editor model.
 */
namespace Syrofen.Water.Forms.Application.Components.LogicalControls {
	#region Using Directives

	using Syrofen.Domain;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.Windows.Forms.Forms;

	using Syrofen.Support.Support;
	using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;
	using Syrofen.Water.Forms.Application.Components.LogicalControls;

	#endregion
	public class ControlConditionTabPageUserControlModel : ControlUserControlModelBase {
		#region Fields
		private ControlConditionListViewControlModel m_controlModelControlConditions = null;
		private LogicalControlsDescriptionSummaryUserControlModel m_controlModelDescriptionSummary = null;
		private ControlConditionEditorUserControlModel m_controlModelConditionEditor = null;
		#endregion
		#region Constructors
		public ControlConditionTabPageUserControlModel(IApplicationModel aapplicationModel, IProject assignedProject)
			: base("ControlConditionTabPageUserControlModel", aapplicationModel, assignedProject) {
		}
		/// <summary>
		/// Forwards to the list view model, creating it (and its editor model) on first use.
		/// </summary>
		public int SelectElementId(int id) {
			return ControlConditionListViewControlModel.SelectElementId(id);
		}
        #endregion
        #region Methods
		/// <summary>
		/// Disposes the summary so the next read of DescriptionSummaryControlModel builds a fresh
		/// one, wired again to the current editor model's fields.
		/// </summary>
		public void ResetDescriptionSummaryControlModel() {
			if (m_controlModelDescriptionSummary != null) {
				m_controlModelDescriptionSummary.Dispose();
			}
			m_controlModelDescriptionSummary = null;
		}
		public override void Dispose() {
			if (m_controlModelControlConditions != null) {
				// Reached only when the list view was created, so the getter here returns the
				// existing instance rather than building one.
				ControlConditionListViewControlModel.Dispose();
			}
			m_controlModelControlConditions = null;
			if (m_controlModelDescriptionSummary != null) {
				m_controlModelDescriptionSummary.Dispose();
			}
			m_controlModelDescriptionSummary = null;
			base.Dispose();
		}
		public override void Ok() {
			// Goes through the lazy property, so the list view model is created if it did not
			// exist yet; its own Ok then commits only an existing editor model.
			ControlConditionListViewControlModel.Ok();
			base.Ok();
		}
		public void OpenReport(object aformParent) {
			// The report form model is disposed by the using block. It is given the list view's
			// editor model, so the report covers the conditions currently loaded there.
			using (ControlConditionReportFormModel controlConditionReportFormModel = ((WaterEditorFormModelFactory)((Syrofen.Drawing.Control.Application.GraphicalApplicationModel)this.DomainApplicationModel).EditorFormModelFactory).NewControlConditionReportFormModel(this.ControlConditionListViewControlModel.ControlConditionEditorModel, this.AssignedProject as IDomainProject)) {
				// Shows progress while the report runs; it is not closed directly but by the
				// CloseAll call in finally.
				EyeCandyProgressForm eyeCandyProgressForm = new EyeCandyProgressForm(controlConditionReportFormModel.GenericReport, aformParent);
				try {
					// The report is opened only when RunReport returns true.
					if (controlConditionReportFormModel.GenericReport.RunReport()) {
						controlConditionReportFormModel.GenericReport.OpenReport();
					}
				}
				finally {
					// Closes every form the FormManager tracks, including the progress form, even
					// if running or opening the report throws.
					FormManager.Current.CloseAll();
				}
			}

		}
		#region Event Handlers
		public void HandleProjectOpened(ProjectEventArgs apea) {
			ControlConditionListViewControlModel.HandleProjectOpened(apea);
		}
		public void HandleProjectChanged(ProjectEventArgs apea) {
			ControlConditionListViewControlModel.HandleProjectChanged(apea);
		}
		public void HandleProjectClosed(ProjectEventArgs apea) {
			ControlConditionListViewControlModel.HandleProjectClosed(apea);
		}
        #endregion
		#endregion
		#region Properties
		public ControlConditionListViewControlModel ControlConditionListViewControlModel {
			get {
				if (m_controlModelControlConditions == null) {
					m_controlModelControlConditions = NewControlConditionListViewControlModel();
                }
				return m_controlModelControlConditions;
			}
		}
		public LogicalControlsDescriptionSummaryUserControlModel DescriptionSummaryControlModel {
			get {
				if (m_controlModelDescriptionSummary == null) {
					m_controlModelDescriptionSummary = NewLogicalControlsDescriptionSummaryUserControlModel();
				}
				return m_controlModelDescriptionSummary;
			}
		}
		public ControlConditionEditorUserControlModel ControlConditionEditorUserControlModel {
			get {
				if (m_controlModelConditionEditor == null) {
					// Receives the list view model itself, so the editor and the list share one
					// editor model and selection.
					m_controlModelConditionEditor = new ControlConditionEditorUserControlModel(DomainApplicationModel, ControlConditionListViewControlModel, AssignedProject as IDomainProject);
				}
				return m_controlModelConditionEditor;
			}
        }
        #endregion
		#region Protected methods
		protected override ControlFilterToolbarControlModel NewControlFilterToolbarControlModel() {
			// Returns the list view's toolbar instead of building one, so both models use one
			// toolbar bound to the list view's filter fields.
			return ControlConditionListViewControlModel.FilterToolbarControlModel;
		}
		private ControlConditionListViewControlModel NewControlConditionListViewControlModel() {
			return ((WaterEditorFormModelFactory)((Syrofen.Drawing.Control.Application.GraphicalApplicationModel)this.DomainApplicationModel).EditorFormModelFactory).NewControlConditionListViewControlModel(this.AssignedProject);
		}
		private LogicalControlsDescriptionSummaryUserControlModel NewLogicalControlsDescriptionSummaryUserControlModel() {
			// The summary is created with false, then given the define-description flag,
			// description and prefixed summary fields. It also gets the ControlDescription and the
			// editor model, all taken from the list view's condition editor model.
			LogicalControlsDescriptionSummaryUserControlModel result = ((WaterEditorFormModelFactory)((Syrofen.Drawing.Control.Application.GraphicalApplicationModel)this.DomainApplicationModel).EditorFormModelFactory).NewLogicalControlsDescriptionSummaryUserControlModel(false, this.AssignedProject);
			Syrofen.Framework.Adapting.IBindingFieldDefinition fieldDefinitionIdahoControlCondition = this.ControlConditionListViewControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("IdahoControlCondition_DefineDescription");
			Syrofen.Framework.Adapting.IBindingFieldDefinition fieldDefinitionIdahoControlConditionDescription = this.ControlConditionListViewControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("IdahoControlCondition_Description");
			Syrofen.Framework.Adapting.IBindingFieldDefinition fieldDefinitionControlConditionSummaryFieldPrefixed = this.ControlConditionListViewControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("ControlConditionSummaryFieldPrefixed");
			result.SetFieldDefinitions(fieldDefinitionIdahoControlCondition, fieldDefinitionIdahoControlConditionDescription, fieldDefinitionControlConditionSummaryFieldPrefixed, this.ControlConditionListViewControlModel.ControlConditionEditorModel.ControlDescription, this.ControlConditionListViewControlModel.ControlConditionEditorModel);
			return result;
		}
		#endregion
	}
}
