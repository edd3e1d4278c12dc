/*
 * Property grid model that can rebuild its field definitions and return a custom filtered list of
 * them.
 */
using System.Collections;

namespace Syrofen.Framework.Adapting
{
	public interface ICustomizablePropertyGridEditorModel : IPropertyGridEditorModel
	{
		void ReinitializeFieldDefinitions();
		IList CustomFilteredFieldDefinitions();
	}

}
