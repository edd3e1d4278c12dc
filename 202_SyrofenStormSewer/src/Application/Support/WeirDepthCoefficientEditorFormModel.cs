/*
 * Holds the element id a weir depth coefficient editor was opened for. The first read of
 * WeirDepthCoefficientControlModel lazily creates the matching list-view control model, and every
 * later read reuses it. The control model captures SelectedElementId at creation, so changing it
 * through the public setter afterwards leaves an existing control model on the old element.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Support;
using EditorModel=Syrofen.StormSewer.EditorModel;
using System.Windows.Forms;

namespace Syrofen.StormSewer.Application.Support
{
	public class WeirDepthCoefficientEditorFormModel : SyrofenFormModel
	{
        WeirDepthCoefficientListViewControlModel m_listViewControlModel;

		public WeirDepthCoefficientEditorFormModel(IApplicationModel aapplicationModel, int elementID) : base("WeirDepthCoefficientEditorFormModel", aapplicationModel)
		{
            SelectedElementId = elementID;
		}


        /// <summary>
        /// Releases the control model only if one was created, then nulls the field before base
        /// cleanup. Reading WeirDepthCoefficientControlModel after this constructs a fresh
        /// instance.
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
        public WeirDepthCoefficientListViewControlModel WeirDepthCoefficientControlModel
        {
            get
            {
                if (m_listViewControlModel == null)
                {
                    m_listViewControlModel = new WeirDepthCoefficientListViewControlModel(DomainApplicationModel, SelectedElementId);
                }
                return m_listViewControlModel;
            }
        }




        #region Properties

        public int SelectedElementId { get; set; }


        #endregion


    }
}
