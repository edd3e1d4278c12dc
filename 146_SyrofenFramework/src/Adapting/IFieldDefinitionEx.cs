/*
 * Field definition that can present itself as a choice field definition.
 */
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	public interface IFieldDefinitionEx : IFieldDefinition
	{
		IChoiceFieldDefinition AsChoiceFieldDefinition();
	}
}
