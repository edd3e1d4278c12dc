/*
 * Internal value access by id, with a makeLocal flag when a value is set.
 */
namespace Syrofen.Framework.Adapting
{
	internal interface IFieldDefinitionInternal
	{
		object GetValueInternal(int aiId);
		void SetValueInternal(int aiId, bool makeLocal, object aobject);
	}
}
