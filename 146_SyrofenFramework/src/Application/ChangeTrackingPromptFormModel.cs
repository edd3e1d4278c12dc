/*
 * Form model for the change-tracking prompt. It lazily creates a prompt editor model from the user
 * options and the reset flag given to the constructor. Ok commits that model only if it was
 * created, and Dispose releases it.
 */
using Syrofen.Framework.EditorModel;

namespace Syrofen.Framework.Application
{
    public class ChangeTrackingPromptFormModel : SyrofenFormModel
    {
        #region fields
        private ChangeTrackingPromptEditorModel _editorModel;
        private bool resetShowPrompt;
        #endregion

        #region ctor
        public ChangeTrackingPromptFormModel(IApplicationModel applicationModel, bool resetShowPrompt)
            : base("ChangeTrackingPromptFormModel", applicationModel)
        { 
            this.resetShowPrompt = resetShowPrompt;
        }
        #endregion

        #region public methods
        public override void Ok()
        {
            // Checks the field, so Ok does not create an editor model just to commit it.
            if (_editorModel != null)
            {
                ChangeTrackingPromptEditorModel.Commit();
            }

            base.Ok();
        } 

        public override void Dispose()
        {
            if (_editorModel != null) { _editorModel.Dispose(); }
            _editorModel = null;
            base.Dispose();
        }

        #endregion

        #region Properties

        public override string HelpId { get { return "81640"; } }

        public ChangeTrackingPromptEditorModel ChangeTrackingPromptEditorModel
        {
            get
            {
                if (_editorModel == null)
                {
                    _editorModel = new ChangeTrackingPromptEditorModel(DomainApplicationModel.UserOptions, resetShowPrompt);
                }

                return _editorModel;
            }
        }
        #endregion
    }
}
