/*
 * Form model for editing an element's notes field through an element editor model. Opening the
 * form starts an edit, Ok commits it, and Cancel rolls it back before the base form handling runs.
 */
using System.ComponentModel;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;


namespace Syrofen.Framework.Dialogs
{
	/// <summary>
	/// Summary description for NotesFieldEditorFormModel.
	/// </summary>
	public class NotesFieldEditorFormModel : SyrofenFormModel
	{
		#region Constructors
		public NotesFieldEditorFormModel(IApplicationModel aapplicationmodel, IElementEditorModel aeditormodel) 
			: base("NotesFieldEditorFormModel", aapplicationmodel)
		{
			m_editormodel = aeditormodel;
			// Commits anything pending first, so that Cancel later only rolls back changes made in
			// this form.
			ElementEditorModel.Commit();
			ElementEditorModel.BeginEdit();
		}
		#endregion

		public override void Ok()
		{
			ElementEditorModel.Commit();
			base.Ok ();
		}

		public override void Cancel()
		{
			ElementEditorModel.CancelEdit();
			base.Cancel ();
		}

		public IElementEditorModel ElementEditorModel
		{
			get {return m_editormodel;}
		}

		/// <summary>
		/// Defaults to "Notes" and can be changed to edit a different field.
		/// </summary>
		public virtual string NotesFieldName
		{
			get{return m_stringNotesFieldName;}
			set{m_stringNotesFieldName = value;}
		}

		#region Private fields
		IElementEditorModel m_editormodel;
		private string m_stringNotesFieldName = "Notes";
		#endregion
	}
}
