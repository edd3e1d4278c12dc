/*
 * Editor form model for one vortex valve element. The constructor stores the element id, and the
 * first read of VortexValveListViewControlModel builds the list-view control model from that id,
 * then keeps it until Dispose. The id is read only at that first access, so setting
 * SelectedElementId later does not retarget a control model that already exists.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Support;
using EditorModel=Syrofen.StormSewer.EditorModel;
using System.Windows.Forms;

namespace Syrofen.StormSewer.Application.Support
{
	public class VortexValveEditorFormModel : SyrofenFormModel
	{
        VortexValveListViewControlModel m_listViewControlModel;

		public VortexValveEditorFormModel(IApplicationModel aapplicationModel, int elementID) : base("VortexValveEditorFormModel", aapplicationModel)
		{
            SelectedElementId = elementID;
		}


        /// <summary>
        /// Disposes the cached control model before the base form model and clears the field, so
        /// reading the property after Dispose builds a new one.
        /// </summary>
        public override void Dispose()
        {
            if (m_listViewControlModel != null)
            {
                m_listViewControlModel.Dispose();
            }

            m_listViewControlModel = null;

            base.Dispose();
        }

        /// <summary>
        /// Gets the ISynchronizableListViewUserControlModel.
        /// </summary>
        /// <value>Type-tailored ISynchronizableListViewUserControlModel.</value>
        public VortexValveListViewControlModel VortexValveListViewControlModel
        {
            get
            {
                if (m_listViewControlModel == null)
                {
                    m_listViewControlModel = new VortexValveListViewControlModel(DomainApplicationModel, SelectedElementId);
                }
                return m_listViewControlModel;
            }
        }




        #region Properties

        public int SelectedElementId { get; set; }


        #endregion


    }
}
