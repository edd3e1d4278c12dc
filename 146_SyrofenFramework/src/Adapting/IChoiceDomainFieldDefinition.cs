/*
 * Choice field that can also give the display label and the matching choice for a value.
 */
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	public interface IChoiceDomainFieldDefinition : IChoiceFieldDefinition
	{
		string DisplayLabelFor ( object value );
		object ChoiceFor ( object value );
	}
}
