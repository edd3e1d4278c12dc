/*
 * Notes-editor form model that passes both models straight to its base and reports one fixed
 * string as the notes field name.
 */
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Dialogs;

namespace Syrofen.Water.Forms.Application.SCADA
{
	public class ControlOverridesNotesFormModel : NotesFieldEditorFormModel
	{
		public ControlOverridesNotesFormModel(IApplicationModel aapplicationmodel, IElementEditorModel aeditormodel) : base(aapplicationmodel, aeditormodel)
		{
		}
		
		public override string NotesFieldName
		{
			get
			{
				return "ControlOverridesCollection_Label";
			}
			// Assigned values are discarded, so reads always return the constant above.
			set
			{
			}
		}
	}
}
