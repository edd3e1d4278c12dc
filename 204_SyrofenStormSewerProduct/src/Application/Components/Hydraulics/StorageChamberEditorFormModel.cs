/*
 * Backs the storage chamber editor form by owning one storage chamber list-view control model,
 * created on the first read of StorageChamberControlModel and reused afterwards. Dispose releases
 * that model, clears the field and then disposes the base form model. OwnerWindow passes through
 * the window from the application's user interface.
 */
using Syrofen.Framework.Application;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.StormSewerProduct.Support;
using Syrofen.StormSewerProduct.EditorModel.Components.Hydraulics;

namespace Syrofen.StormSewerProduct.Application.Components.Hydraulics
{
    public class StorageChamberEditorFormModel : SyrofenFormModel
    {
        #region Private Fields
        StorageChamberListViewControlModel m_controlModelStorageChamber;
        #endregion

        #region Constructors
        public StorageChamberEditorFormModel(IApplicationModel aapplicationModel)
            : base("StorageChamberEditorFormModel", aapplicationModel)
        {
        }
        #endregion

        #region Public Methods

        public override void Dispose()
        {
            if ( m_controlModelStorageChamber != null )
                m_controlModelStorageChamber.Dispose();
            m_controlModelStorageChamber = null;

            base.Dispose();
        }
        #endregion

        #region Properties
        public StorageChamberListViewControlModel StorageChamberControlModel
        {
            get
            {
                // Created lazily with the domain application model; after Dispose has cleared the
                // field, a new read builds a fresh instance.
                if ( m_controlModelStorageChamber == null )
                    m_controlModelStorageChamber = new StorageChamberListViewControlModel(DomainApplicationModel);

                return m_controlModelStorageChamber;
            }
        }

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
