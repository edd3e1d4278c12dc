/*
 * Binds a form to one named field of an element editor model and maps the form's Begin, Ok and
 * Cancel onto that editor's edit transaction. Begin commits pending edits before opening a new
 * one, Ok commits, and Cancel rolls back.
 */
using System.ComponentModel;

using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.Application
{
	public class TextFieldEditorFormModel : SyrofenFormModel
	{
		// Constructors
		public TextFieldEditorFormModel( string name, IApplicationModel applicationModel, string fieldName, IElementEditorModel editorModel )
			: base( name, applicationModel )
		{
			ElementEditorModel = editorModel;
			FieldName = fieldName;
		}

		#region IEditableObject Members

		public override void Begin()
		{
			ElementEditorModel.Commit();
			ElementEditorModel.BeginEdit();
			base.Begin();
		}
		
		public override void Ok()
		{
			ElementEditorModel.Commit();
			base.Ok();
		}

		public override void Cancel()
		{
			ElementEditorModel.CancelEdit();
			// Reopens an edit right after rolling back, so the editor is back in edit mode for the
			// next change.
			ElementEditorModel.BeginEdit();
			base.Cancel ();
		}
		#endregion

		#region Properties

		public IBindingFieldDefinition FieldDefinition
		{
			get
			{
				// Returns null when the named field is missing or is not a binding field
				// definition, because of the as cast.
				return ElementEditorModel.FieldDefinitionNamed( FieldName ) as IBindingFieldDefinition; 
			}
		}

		#endregion

		#region Data

		private IElementEditorModel ElementEditorModel
		{
			get;
			set;
		}

		private string FieldName
		{
			get;
			set;
		}

		#endregion
	}
}
