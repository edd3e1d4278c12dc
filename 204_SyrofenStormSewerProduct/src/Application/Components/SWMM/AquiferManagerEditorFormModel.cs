/*
 * Form model for the aquifer manager editor. It keeps the id of the element that opened the editor
 * and lazily builds one AquiferManagerListViewControlModel from the domain application model and
 * that id. That list model is created on the first read of its property and reused after that, and
 * Dispose releases it before disposing the base form model. SelectedElementId is read only when
 * the list model is first built, so changing it afterwards does not reach an existing list model.
 */
using System.Windows.Forms;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Support;
using Syrofen.StormSewerProduct.Support.Application;
using Syrofen.StormSewerProduct.EditorModel.Components.SWMM;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Windows.Forms.Reporting.Application;
using Syrofen.Framework.Adapting;


namespace Syrofen.StormSewerProduct.Application.Components.SWMM
{
    #region Class AquiferManagerEditorFormModel

    public class AquiferManagerEditorFormModel : SyrofenFormModel
    {
        #region Constructors

        public AquiferManagerEditorFormModel(IApplicationModel aapplicationmodel, int elementID)
            : base("AquiferManagerEditorFormModel", aapplicationmodel)
        {
            SelectedElementId = elementID;
        }

        #endregion  // Constructors

        #region Methods

        public override void Dispose()
        {
            // The field is tested instead of the property so that disposing a form whose list was
            // never shown does not build a list model only to dispose it.
            if (m_controlmodelAquiferListViewControl != null)
            {
                AquiferListViewControlModel.Dispose();
            }

            base.Dispose();
        }

        #endregion  // Methods

        #region Properties

        public AquiferManagerListViewControlModel AquiferListViewControlModel
        {
            get
            {
                if (m_controlmodelAquiferListViewControl == null)
                {
                    // Built once and cached, and the current SelectedElementId is handed on at
                    // that moment.
                    m_controlmodelAquiferListViewControl = new AquiferManagerListViewControlModel(DomainApplicationModel, SelectedElementId);
                }

                return m_controlmodelAquiferListViewControl;
            }
        }


        public int SelectedElementId { get; set; }

        #endregion  // Properties

        #region Fields

        private AquiferManagerListViewControlModel m_controlmodelAquiferListViewControl;

        #endregion  // Fields
    }

    #endregion  // Class AquiferManagerEditorFormModel
}
