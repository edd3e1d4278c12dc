/*
 * Pairs one external-reference editor model with the parent references form model and acts on the
 * record at the editor model's current position. Viewing passes that record's file proxy to the
 * parent. Updating overwrites the record's file proxy and description, and first adds a record if
 * the editor model is empty. Dispose releases the owned editor model after the base form model.
 */
using Syrofen.Framework.EditorModel;
using Syrofen.ProjectWiseFacade;

namespace Syrofen.Framework.Application
{
	/// <summary>
	/// EditExternalReferenceFormModel
	/// </summary>
	public class EditExternalReferenceFormModel : SyrofenFormModel
	{
		/// <summary>
		/// Parent form model, used here only to display the reference held by the current record.
		/// </summary>
		ExternalReferencesFormModel m_parentFormModel;
		/// <summary>
		/// Owned by this form model: Dispose disposes it and clears it.
		/// </summary>
		EditExternalReferenceEditorModel m_editExternalReferenceEditorModel;

		public EditExternalReferenceFormModel(IApplicationModel model, ExternalReferencesFormModel parentFormModel, 
                                              EditExternalReferenceEditorModel editExternalReferenceEditorModel)
			: base("EditExternalReferenceFormModel", model)
		{
			m_parentFormModel = parentFormModel;
			m_editExternalReferenceEditorModel = editExternalReferenceEditorModel;
		}

		public EditExternalReferenceEditorModel EditExternalReferenceEditorModel
		{
			get { return m_editExternalReferenceEditorModel; }
		}

		// ----------------------------------------------------------------------------------------
		public void ViewCurrentExternalReference()
		{
            // The record at the editor model's current position is read; when there is none,
            // nothing is shown.
            Manager.EditExternalReferenceData data = EditExternalReferenceEditorModel.GetObjectAt(EditExternalReferenceEditorModel.Position);
            if (data != null)
            {
                ParentFormModel.ViewExternalReference(data.FileProxy);
            }
        }

        /// <summary>update data with changes made in a form.</summary>
        /// <param name="fileProxy">file proxy</param>
        /// <param name="description">description</param>
        public void UpdateEditExternalReferenceEditorModel(IFileProxy fileProxy, string description)
        {
            // With no records there is nothing at Position to write into, so one is added first
            // and the assignments below always have a target.
            if (EditExternalReferenceEditorModel.Count == 0)
            {
                EditExternalReferenceEditorModel.AddNew();
            }
            int position = EditExternalReferenceEditorModel.Position;
            Manager.EditExternalReferenceData data = EditExternalReferenceEditorModel.GetObjectAt(position);
            // Only the record at the current position changes; other records keep their values.
            data.FileProxy = fileProxy;
            data.Description = description;
        }

		// ----------------------------------------------------------------------------------------
		public override void Dispose()
		{
			// The base form model is released before the editor model, and the field is nulled so
			// a second Dispose call skips it.
			base.Dispose();

			if (m_editExternalReferenceEditorModel != null)
			{
				m_editExternalReferenceEditorModel.Dispose();
				m_editExternalReferenceEditorModel = null;
			}
		}
		// ----------------------------------------------------------------------------------------
		ExternalReferencesFormModel ParentFormModel
		{
			get { return m_parentFormModel; }
		}
		// ----------------------------------------------------------------------------------------
	}
}
