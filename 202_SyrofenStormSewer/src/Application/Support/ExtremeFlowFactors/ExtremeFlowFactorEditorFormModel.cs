/*
 * Form model that owns one lazily built list-view control model for the element id given at
 * construction, and exposes that control model's element editor model through a second property.
 * The id is stored before any control model exists, so the first read of the control-model
 * property passes it to the new instance. Changing SelectedElementId after that does not affect a
 * control model that already exists. Dispose releases the control model, if one was created,
 * before the base cleanup.
 */
using Syrofen.StormSewer.Application.Support.ExtremeFlowFactors;
using Syrofen.StormSewer.EditorModel.Support.ExtremeFlowFactors;
using Syrofen.Framework.Application;


namespace Syrofen.StormSewer.Application.Support.ExtremeFlowFactors
{
    /// <summary>
    /// form model for extreme flow factor
    /// </summary>
    public class ExtremeFlowFactorEditorFormModel : SyrofenFormModel
    {
        #region Member Variables
        /// <summary>
        /// Null until the control-model property is first read, and set back to null by Dispose.
        /// </summary>
        ExtremeFlowFactorListViewControlModel m_controlmodelEff;
        #endregion


        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aapplicationmodel"></param>
        /// <param name="elementID"></param>
        public ExtremeFlowFactorEditorFormModel(IApplicationModel aapplicationmodel, int elementID)
            : base("ExtremeFlowFactorEditorFormModel", aapplicationmodel)
        {
            SelectedElementId = elementID;
        }
        #endregion	// Constructors


        #region Cleanup
        /// <summary>
        /// cleanup
        /// </summary>
        public override void Dispose()
        {
            // The null check skips disposal when the control model was never requested. Clearing
            // the field means a later property read would build a fresh instance.
            if (m_controlmodelEff != null) { m_controlmodelEff.Dispose(); }
            m_controlmodelEff = null;
            base.Dispose();
        }
        #endregion


        public int SelectedElementId { get; set; }

        #region HelpID
        /// <summary>
        /// Get the help id.
        /// </summary>
        public override string HelpId
        {
            // A fixed id string, the same for every instance of this form model.
            get { return "40000";}
        }
        #endregion // HelpID


        /// <summary>
        /// control model
        /// </summary>
        public ExtremeFlowFactorListViewControlModel ExtremeFlowFactorListViewControlModel
        {
            get 
            {
                if (m_controlmodelEff == null)
                {
                    m_controlmodelEff = new ExtremeFlowFactorListViewControlModel(base.DomainApplicationModel, SelectedElementId);
                }
                return m_controlmodelEff;
            }
        }

        /// <summary>
        /// editor
        /// </summary>
        public ExtremeFlowFactorListViewEditorModel ExtremeFlowFactorEditorModel
        {
            get
            {
                // Reads through the lazily creating property rather than the field, so the control
                // model is built here if it does not exist yet.
                return ExtremeFlowFactorListViewControlModel.ExtremeFlowFactorElementEditorModel;
            }
        }

    }
}
