/*
 * Element editor model for a property grid, offering a filtered list of field definitions and a
 * way to switch to another element id.
 */
using System.Collections;

namespace Syrofen.Framework.Adapting
{
	public interface IPropertyGridEditorModel : IElementEditorModel
	{
		IList FilteredFieldDefinitions();
		void UpdateElementID ( int id );
	}
}
