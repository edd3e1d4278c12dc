/*
 * Field definition addressed by row position instead of element id, with a read-only check, get,
 * set and validation for each position.
 */
namespace Syrofen.Framework.Adapting
{
	public interface IPositioningFieldDefinition : IFieldDefinitionEx
	{
		bool GetReadOnlyAt ( int aiPosition );
		object GetValueAt ( int aiPosition );
		void SetValueAt ( int aiPosition, object aobject );
		string ValidateAt ( int aiPosition, object aobject );
	}
}
