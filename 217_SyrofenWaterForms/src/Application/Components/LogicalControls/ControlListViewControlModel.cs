/*
 * Exposes the list of logical controls to the UI. It builds its list view editor model on first
 * use and forwards project open, change and close events to it. Ok commits only an existing editor
 * model. Its filter toolbar binds all five filters of the editor model.
 */
namespace Syrofen.Water.Forms.Application.Components.LogicalControls {
	#region Using Directives

	using Syrofen.Framework.Application;
	using Syrofen.Water.Forms.Support.Components.LogicalControls;
	using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;

	#endregion
	public class ControlListViewControlModel : ControlUserControlModelBase {
		#region Fields
		private ControlListViewEditorModel m_listViewLogicalControls = null;
		#endregion
		#region Constructors
		public ControlListViewControlModel(IApplicationModel aapplicationModel, IProject assignedProject)
			: base("ControlListViewControlModel", aapplicationModel, assignedProject) {
		}
		#endregion
		#region Methods
		public void HandleProjectOpened(ProjectEventArgs apea) {
			ControlListViewEditorModel.HandleProjectOpened(apea);
		}
		public void HandleProjectChanged(ProjectEventArgs apea) {
			ControlListViewEditorModel.HandleProjectChanged(apea);
		}
		public void HandleProjectClosed(ProjectEventArgs apea) {
			ControlListViewEditorModel.HandleProjectClosed(apea);
		}
		public override void Dispose() {
			// This condition reads the property, which creates an editor model when none exists
			// yet.
			if (ControlListViewEditorModel != null) {
				ControlListViewEditorModel.Dispose();
			}
			m_listViewLogicalControls = null;
			base.Dispose();
		}
		public override void Ok() {
			// The field is tested rather than the property, so an unused list is not created just
			// to commit.
			if (m_listViewLogicalControls != null) {
                ControlListViewEditorModel.Commit();
			}
			base.Ok();
		}
        #endregion
		#region Properties
		public ControlListViewEditorModel ControlListViewEditorModel {
			get {
				if (m_listViewLogicalControls == null) {
					m_listViewLogicalControls = NewControlListViewEditorModel();
                }
				return m_listViewLogicalControls;
			}
		}
		/// <summary>
		/// True both before the editor model is first created and after Dispose.
		/// </summary>
		public bool IsDisposed {
			get {
				return m_listViewLogicalControls == null;
			}
		}
        #endregion
		#region Protected methods
		/// <summary>
		/// Unlike the conditions toolbar, every filter slot is filled, including priority and
		/// action element.
		/// </summary>
		protected override ControlFilterToolbarControlModel NewControlFilterToolbarControlModel() {
			return new ControlFilterToolbarControlModel(DomainApplicationModel, ControlToolbarType.Controls, 
				ControlListViewEditorModel.BindingFieldDefinitionNamed("ControlSetsFilter"), 
				ControlListViewEditorModel.BindingFieldDefinitionNamed("ControlTypeFilter"), 
				ControlListViewEditorModel.BindingFieldDefinitionNamed("PriorityTypeFilter"), 
				ControlListViewEditorModel.BindingFieldDefinitionNamed("ConditionElementFilter"), 
				ControlListViewEditorModel.BindingFieldDefinitionNamed("ActionElementFilter"));
		}
		private ControlListViewEditorModel NewControlListViewEditorModel() {
            // Requires a DomainApplicationModel whose EditorModelFactory is a
            // WaterEditorModelFactory, or the casts throw.
            return (ControlListViewEditorModel)((WaterEditorModelFactory)((DomainApplicationModel)DomainApplicationModel).EditorModelFactory).NewControlListViewEditorModel(AssignedProject as IDomainProject);
		}
        #endregion
	}
}
