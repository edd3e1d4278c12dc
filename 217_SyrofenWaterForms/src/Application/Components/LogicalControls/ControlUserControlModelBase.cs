/*
 * Shared base for the logical-controls list models. It keeps the assigned project and lazily
 * creates a filter toolbar through an abstract factory method. It also disposes that toolbar and
 * announces selection changes to the application. Subclasses decide how the toolbar is built.
 */
namespace Syrofen.Water.Forms.Application.Components.LogicalControls {
	#region Using Directives
	
	using Syrofen.Domain;
	using Syrofen.Framework.Application;
	#endregion
	public abstract class ControlUserControlModelBase : SyrofenUserControlModel {
		private IProject m_assignedProject;
		/// <summary>
		/// Created on first read of FilterToolbarControlModel and cleared by Dispose, so a later
		/// read builds a new one.
		/// </summary>
		private ControlFilterToolbarControlModel m_controlModelFilterToolbar = null;

		public ControlUserControlModelBase(string name, IApplicationModel aapplicationModel, IProject assignedProject)
			: base(name, aapplicationModel) {
			m_assignedProject = assignedProject;
		}

		#region ovverrides
		public override void Dispose() {
			if (m_controlModelFilterToolbar != null) {
				m_controlModelFilterToolbar.Dispose();
			}
			m_controlModelFilterToolbar = null;
			base.Dispose();
        }
        #endregion

		#region Protected methods
		protected abstract ControlFilterToolbarControlModel NewControlFilterToolbarControlModel();
        #endregion
		#region Public methods
		/// <summary>
		/// Call after a selection change so listeners on the application event channel see
		/// EditorSelectionChanged, sent with this model as the sender.
		/// </summary>
		public void	EndSelection() {
			 //Tell the ApplicationModel that a selection change has occurred.
			DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EditorSelectionChanged);
		}
		#endregion
		#region properties
		public IProject AssignedProject {
			get {
				return m_assignedProject;
			}
		}
		/// <summary>
		/// Null when the assigned project is not an IDomainProject.
		/// </summary>
		public IDomainProject AssignedDomainProject {
            get {
                return AssignedProject as IDomainProject;
            }
        }

        /// <summary>
        /// Requires the assigned project to be an IDomainProject; otherwise reading this throws
        /// NullReferenceException.
        /// </summary>
        public IDomainDataSet DomainDataSet{
            get{
                return AssignedDomainProject.DomainDataSet;
            }
        }


		public ControlFilterToolbarControlModel FilterToolbarControlModel {
			get {
				if (m_controlModelFilterToolbar == null) {
					m_controlModelFilterToolbar = this.NewControlFilterToolbarControlModel();
				}
				return m_controlModelFilterToolbar;
			}
		}
		#endregion properties
	}
}
