/*
 * Form model for editing the dimensionless unit hydrographs of one element. It stores the element
 * id it is given and creates one list-view control model for that id on first request. It disposes
 * that control model along with itself.
 */
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Application.Components.Hydrology
{
    public class DimensionlessUnitHydrographEditorFormModel : SyrofenFormModel
    {
        public DimensionlessUnitHydrographEditorFormModel(IApplicationModel aapplicationModel, int elementID) :
            base("DimensionlessUnitHydrographEditorFormModel", aapplicationModel)
        {
            SelectedElementId = elementID;
        }

        public override void Dispose()
        {
            if (m_controlModel != null)
            {
                m_controlModel.Dispose();
            }

            // Clearing the field means a later ListViewControlModel access builds a fresh control
            // model.
            m_controlModel = null;

            base.Dispose();
        }

        public DimensionlessUnitHydrographListViewControlModel ListViewControlModel
        {
            get
            {
                // The control model is built once, with the id current at that moment; changing
                // SelectedElementId afterwards does not rebuild it.
                if (m_controlModel == null)
                {
                    m_controlModel = 
                        new DimensionlessUnitHydrographListViewControlModel(string.Empty, DomainApplicationModel,
                                                        SelectedElementId);
                }
                return m_controlModel;
            }
        }

        public int SelectedElementId { get; set; }

        private DimensionlessUnitHydrographListViewControlModel m_controlModel;
    }
}
