/*
 * Form model for the extreme flow factor setup editor. It keeps the selected element id and the
 * parent form UI model given at construction. On first access it builds an
 * ExtremeFlowFactorSetupListViewControlModel from them and caches it, and the list view editor
 * model is reached through that control model. SelectedElementId and the parent UI model must
 * therefore be set before the control model is first read, because later changes to
 * SelectedElementId do not reach a control model that already exists. Dispose releases the control
 * model only if it was created.
 */
using System;

using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;

using Syrofen.StormSewer.EditorModel.Support.ExtremeFlowFactors;

namespace Syrofen.StormSewer.Application.Support
{
    public class ExtremeFlowFactorSetupEditorFormModel : SyrofenFormModel
    {
        #region Members

        private ExtremeFlowFactorSetupListViewControlModel m_controlmodelEffSetup;
        private IParentFormUIModel m_parentFormUIModel;
        #endregion

        #region Construction

        public ExtremeFlowFactorSetupEditorFormModel(IApplicationModel aapplicationmodel, IParentFormUIModel parentFormUIModel, int elementID)
            : base("ExtremeFlowFactorSetupEditorFormModel", aapplicationmodel)
        {
            SelectedElementId = elementID;
            m_parentFormUIModel = parentFormUIModel;
        }


        #endregion

        #region IDisposable  Members

        /// <summary>
        /// The null check comes before the property is used, so disposing a form whose control
        /// model was never read does not create one just to dispose it.
        /// </summary>
        public override void Dispose()
        {
            if (m_controlmodelEffSetup != null)
            {
                ExtremeFlowFactorSetupListViewControlModel.Dispose();
            }

            base.Dispose();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read only when the control model is first built, so assigning it after that first read
        /// has no effect on the list view.
        /// </summary>
        public int SelectedElementId { get; set; }

		public override string HelpId
		{
			get
			{
				return "40001";
			}
		}
		
		/// <summary>
		/// Each read goes through the lazy control model property, so reading this property first
		/// also creates and caches the control model.
		/// </summary>
		public ExtremeFlowFactorSetupListViewEditorModel ExtremeFlowFactorSetupEditorModel
        {
            get
            {
                return ExtremeFlowFactorSetupListViewControlModel.ExtremeFlowFactorSetupListViewEditorModel;
            }
        }

        public ExtremeFlowFactorSetupListViewControlModel ExtremeFlowFactorSetupListViewControlModel
        {
            get
            {
                if (m_controlmodelEffSetup == null)
                {
                    // The element id and parent UI model are copied into the control model once,
                    // here; the cached instance is returned on every later read.
                    m_controlmodelEffSetup = new ExtremeFlowFactorSetupListViewControlModel(DomainApplicationModel,
                        ParentFormUIModel, SelectedElementId);
                }

                return m_controlmodelEffSetup;
            }
        }

        private IParentFormUIModel ParentFormUIModel
        {
            get
            {
                return m_parentFormUIModel;
            }
        }

        #endregion
    }
}
