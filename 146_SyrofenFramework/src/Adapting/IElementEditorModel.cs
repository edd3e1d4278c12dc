/*
 * Editor model whose fields are described by a list of field definitions that can be looked up by
 * name.
 */
using System.Collections;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Adapting
{
	public interface IElementEditorModel : IEditorModel
	{
		IFieldDefinition FieldDefinitionNamed ( string astringName );
		IList FieldDefinitions {get;}	
	}
}
