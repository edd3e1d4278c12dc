/*
 * Form model for the change-tracking lock password dialog. It lazily creates a password editor
 * model from the current project's domain data set and the unlocking flag given to the
 * constructor. Validate passes through to that model. Ok commits it and marks the project dirty,
 * but only if the editor model was created.
 */
using Syrofen.Framework.EditorModel;
using Syrofen.Domain;

namespace Syrofen.Framework.Application
{
    public class ChangeTrackingPasswordFormModel : SyrofenFormModel
    {
        #region fields
        private bool IsUnlocking { get; set; }

        private ChangeTrackingLockPasswordEditorModel _editorModel;
        #endregion

        #region ctor
        public ChangeTrackingPasswordFormModel(string name, IApplicationModel applicationModel, bool isUnlocking)
            : base(name, applicationModel)
        {
            IsUnlocking = isUnlocking;
        }
        #endregion

        #region public methods
        public override void Ok()
        {
            // Tests the field, so pressing Ok before the editor model exists neither commits nor
            // dirties the project.
            if (_editorModel != null)
            {
                ChangeTrackingLockEditorModel.Commit();
                ((ProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();
            }

            base.Ok();
        }

        public string Validate()
        {
            return ChangeTrackingLockEditorModel.Validate();
        }

        #endregion

        #region properties

        public ChangeTrackingLockPasswordEditorModel ChangeTrackingLockEditorModel
        {
            get
            {
                if (_editorModel == null)
                {
                    // The current project must be an IDomainProject, or the cast throws.
                    _editorModel = new ChangeTrackingLockPasswordEditorModel(((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet, IsUnlocking);
                }

                return _editorModel;
            }
        }

        public override void Dispose()
        {
            if (_editorModel != null) { _editorModel.Dispose(); }
            _editorModel = null;
            base.Dispose();
        }
        #endregion
    }
}
