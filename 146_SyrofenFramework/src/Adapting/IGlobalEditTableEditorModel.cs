/*
 * Table model that applies a set-values operation to a selectable field and creates a global edit
 * model for a field definition.
 */
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	public interface IGlobalEditTableEditorModel
	{
		void SetValues(ISelectableField field, SetValuesOperation operation, object newValue);
		GlobalEditEditorModel NewGlobalEditEditorModel(IFieldDefinition fieldDefinition);
	}
}
