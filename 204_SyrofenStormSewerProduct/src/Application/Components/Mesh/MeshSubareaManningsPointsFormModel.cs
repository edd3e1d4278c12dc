/*
 * Backs the form that edits the Manning's points of one mesh roughness subarea. It keeps the
 * subarea passed to the constructor and builds a table model over that subarea's PointsManager on
 * first access. The table model is disposed together with the form model. Lock and Unlock send
 * Disable and Enable notifications on the application event channel around an apply.
 */
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Mapping.Support;

using Syrofen.StormSewerProduct.EditorModel.Components.Mesh;
using Syrofen.StormSewerProduct.Support.Network;

namespace Syrofen.StormSewerProduct.Application.Components.Mesh
{
    public class MeshSubareaManningsPointsFormModel : SyrofenFormModel
    {

        /// <summary>
        /// Creates a form model.
        /// </summary>
        /// <param name="applicationmodel">The application model.</param> 
        public MeshSubareaManningsPointsFormModel(IApplicationModel applicationmodel,
            MeshRoughnessSubArea parentElement)
            : base("MeshSubareaManningsPointsFormModel", applicationmodel)
        {
            m_currentParentElement = parentElement;
        }

        public override void Dispose()
        {
            base.Dispose();

            // The table model exists only if MeshSubAreaPointsTableModel was read; it is disposed
            // and cleared, so a later read would build a fresh one.
            if (m_TableModel != null)
            {
                m_TableModel.Dispose();
                m_TableModel = null;
            }
        }

        #region Public methods

        /// <summary>
        /// Use this method to delay UI change while the apply method is being performed.
        /// </summary>
        public void Lock()
        {
            // Pairs with Unlock, which sends the matching Enable notification with this form model
            // as the sender.
            this.DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.Disable);
        }

        /// <summary>
        /// Use this method to commit the changes.
        /// </summary>
        public void Unlock()
        {
            this.DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.Enable);
        }

        public object OwnerWindow
        {
            get
            {
                return ApplicationModel.UserInterface.OwnerWindow;
            }
        }

        public MeshSubareasManningsPointsTableModel MeshSubAreaPointsTableModel
        {
            get
            {
                if (m_TableModel == null)
                {
                    // Binds the table to the points manager of the subarea given at construction,
                    // together with the current project's numeric presentation manager.
                    m_TableModel = new MeshSubareasManningsPointsTableModel(SubAreaParentElement.PointsManager, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager);
                }
                return m_TableModel;
            }
        }

        public MeshRoughnessSubArea SubAreaParentElement
        {
            get
            {
                return m_currentParentElement;
            }
        }

        #endregion

        #region Private Fields
        private MeshSubareasManningsPointsTableModel m_TableModel;
        private MeshRoughnessSubArea m_currentParentElement;


        #endregion
    }
}
