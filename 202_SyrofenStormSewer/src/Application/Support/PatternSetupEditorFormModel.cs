/*
 * Form model for the pattern setup editor. It keeps the selected element id and the parent form UI
 * model, lazily builds a PatternSetupListViewControlModel from them, and exposes that control
 * model's editor model. Ok commits pending edits through the editor model before the base Ok runs.
 * The control model is cached after it is first created, and it is disposed with the form only if
 * it was created.
 */
using System;

using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;

using Syrofen.StormSewer.EditorModel.Support;

namespace Syrofen.StormSewer.Application.Support
{
    public class PatternSetupEditorFormModel : SyrofenFormModel
    {
        #region Members

        private PatternSetupListViewControlModel m_controlmodelPatternSetup;
        private IParentFormUIModel m_parentFormUIModel;

        #endregion

        #region Construction

        public PatternSetupEditorFormModel(IApplicationModel aapplicationmodel, IParentFormUIModel parentFormUIModel, int elementID)
            : base("PatternSetupEditorFormModel", aapplicationmodel)
        {
            m_parentFormUIModel = parentFormUIModel;
            SelectedElementId = elementID;
        }

        #endregion

		#region Methods

		/// <summary>
		/// Commit runs first so edits are stored before the base OK handling. Reading
		/// PatternSetupEditorModel here also creates the control model if it does not exist yet.
		/// </summary>
		public override void Ok()
		{
			PatternSetupEditorModel.Commit();
			base.Ok();
		}

		#endregion

        #region IDisposable  Members

        public override void Dispose()
        {
            // Checking the field instead of the property keeps Dispose from creating a control
            // model only to dispose it.
            if (m_controlmodelPatternSetup != null)
            {
                PatternSetupListViewControlModel.Dispose();
            }

            base.Dispose();
        }

        #endregion

        #region Properties

        public override string HelpId
		{
            get
            {
			    return StandardHelpIDs.PatternLoadSetup;
            }
		}

		public PatternSetupListViewControlModel PatternSetupListViewControlModel
        {
            get
            {
                if (m_controlmodelPatternSetup == null)
                {
                    // SelectedElementId and the parent UI model are read only here, at first
                    // creation, so later changes to SelectedElementId are not passed on.
                    m_controlmodelPatternSetup = new PatternSetupListViewControlModel(DomainApplicationModel, ParentFormUIModel, SelectedElementId);
                }

                return m_controlmodelPatternSetup;
            }
        }

        public PatternSetupListViewEditorModel PatternSetupEditorModel
        {
            get
            {
                return PatternSetupListViewControlModel.PatternSetupListViewEditorModel;
            }
        }

        public int SelectedElementId { get; set; }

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
