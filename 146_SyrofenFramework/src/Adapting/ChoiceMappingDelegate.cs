/*
 * Callback signature that maps a field definition and an id or position to a ChoiceMapping.
 */
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Adapting
{
	public delegate ChoiceMapping ChoiceMappingDelegate ( IFieldDefinition aifd, int aintIdOrPosition );
}
