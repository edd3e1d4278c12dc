/*
 * Form model for editing LID controls. It keeps a selected element id, creates a
 * LIDControlListViewControlModel for that id the first time it is asked for one, exposes that
 * model's element editor model, and disposes it along with itself.
 */
using Syrofen.Framework.Application;
using Syrofen.Support.User;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewer.Application.Support.SWMM
{
    public class LIDControlEditorFormModel : SyrofenFormModel
    {
        #region Fields (1) 

        private LIDControlListViewControlModel m_lidControlListViewControlModel;

        #endregion Fields 

        #region Constructors (1) 

        public LIDControlEditorFormModel(IApplicationModel aapplicationmodel, int elementID) : base("LIDControlEditorFormModel", aapplicationmodel)
        {
            SelectedElementId = elementID;
        }

        #endregion Constructors 

        #region Properties (4) 

        public LIDControlListViewControlModel LIDControlListViewControlModel
        {
            get
            {
                // The model is built with the id current at first access, so setting
                // SelectedElementId later does not affect a model already created.
                if (m_lidControlListViewControlModel == null)
                {
                    m_lidControlListViewControlModel = new LIDControlListViewControlModel(ApplicationModel, SelectedElementId);
                }
                return m_lidControlListViewControlModel;
            }
        }

        public int SelectedElementId { get; set; }

        public Syrofen.StormSewer.EditorModel.Support.SWMM.LIDControlElementEditorModel LIDControlElementEditorModel
        {
            get
            {
                // Reading this property also creates the list view control model if none exists
                // yet.
                return LIDControlListViewControlModel.LIDControlElementListViewEditorModel;
            }
        }

        public override string HelpId
        {
            get
            {
                return "70009";
            }
        }

        #endregion Properties 

        #region Methods (1) 

        public override void Dispose()
        {
            // If the model was never accessed there is nothing to dispose; clearing the field
            // means a second Dispose call finds null.
            if (m_lidControlListViewControlModel != null)
            {
                m_lidControlListViewControlModel.Dispose();
            }
            m_lidControlListViewControlModel = null;
            base.Dispose();
        }

        #endregion Methods 
    }
}
