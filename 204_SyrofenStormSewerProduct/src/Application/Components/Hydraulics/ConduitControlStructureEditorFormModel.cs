/*
 * Backs the conduit control structure editor form. It builds one list-view control model the first
 * time ConduitControlStructureControlModel is read and keeps it for the form's lifetime. Dispose
 * releases that model before the base form model. The form model also carries a settable selected
 * element id and passes through the owner window from the user interface.
 */
using Syrofen.Framework.Application;

namespace Syrofen.StormSewerProduct.Application.Components.Hydraulics
{
    public class ConduitControlStructureEditorFormModel : SyrofenFormModel
    {
        #region Private Fields
        ConduitControlStructureListViewControlModel m_controlModelConduitControlStructure;
        #endregion

        #region Constructors
        public ConduitControlStructureEditorFormModel(IApplicationModel aapplicationModel, int elementID = -1)
            : base("ConduitControlStructureEditorFormModel",aapplicationModel)
        {
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// The child model is disposed and the field cleared before the base is disposed, so a
        /// later read of the property builds a fresh model instead of returning a disposed one.
        /// </summary>
        public override void Dispose()
        {
            if ( m_controlModelConduitControlStructure != null )
                m_controlModelConduitControlStructure.Dispose();
            m_controlModelConduitControlStructure = null;

            base.Dispose();
        }
        #endregion

        #region Properties
        public ConduitControlStructureListViewControlModel ConduitControlStructureControlModel
        {
            get
            {
                // The list-view model is created with the domain application model, not with the
                // plain application model given to the constructor.
                if ( m_controlModelConduitControlStructure == null )
                    m_controlModelConduitControlStructure = new ConduitControlStructureListViewControlModel(DomainApplicationModel);

                return m_controlModelConduitControlStructure;
            }
        }

        public int SelectedElementId { get; set; }

        public object OwnerWindow
        {
            get
            {
                return ApplicationModel.UserInterface.OwnerWindow;
            }
        }
        #endregion
    }
}
