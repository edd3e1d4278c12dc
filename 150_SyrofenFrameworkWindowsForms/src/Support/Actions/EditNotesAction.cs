/*
 * Opens a modal editor for one notes field of an element. It builds a NotesFieldEditorFormModel
 * from the application model and the editor model, sets the field to edit, and shows the form as a
 * dialog over the application's owner window.
 */
using Syrofen.Framework.Dialogs;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.Framework.Windows.Forms.Support.Actions
{
  public class EditNotesAction : ActionBase<bool, IQueryApplicationState>
  {
    public EditNotesAction(IQueryApplicationState queryApplicationState,
      IElementEditorModel editorModel, string fieldName)
      : base("EditNotesAction", queryApplicationState)
    {
      // Both values are kept only so that a fresh form model can be built each time the action
      // executes.
      EditorModel = editorModel;
      FieldName = fieldName;
    }

    #region ActionBase Members

    /// <summary>
    /// Returns true in every case, because the dialog's outcome is never read.
    /// </summary>
    protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
    {
      var appModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();

      NotesFieldEditorFormModel notesEditorFormModel = new NotesFieldEditorFormModel(appModel, EditorModel);
      notesEditorFormModel.NotesFieldName = FieldName;
      NotesFieldEditorForm notesFrm = new NotesFieldEditorForm(notesEditorFormModel);
      FormLibrary.ShowDialog(notesFrm, appModel.UserInterface.OwnerWindow, true);

      return true;
    }
    #endregion

    #region Properties

    private IElementEditorModel EditorModel { get; set; }
    private string FieldName { get; set; }
    #endregion
  }
}
