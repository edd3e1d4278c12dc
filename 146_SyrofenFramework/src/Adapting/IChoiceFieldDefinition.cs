/*
 * Field that offers choices, either as one list or per position. It names the members used for
 * display and for value, and exposes a PickOnly flag.
 */
using System.Collections;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	public interface IChoiceFieldDefinition : IFieldDefinition
	{
		string ChoiceDisplayMember {get;}
		IList Choices {get;}
		string ChoiceValueMember {get;}		
		IList GetChoicesAt ( int aiPosition );
		bool PickOnly { get;}		
	}

}
