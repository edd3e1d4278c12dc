/*
 * Field definition that carries a command, typed only as object.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Adapting
{
	public interface ICommandFieldDefinition : IFieldDefinition
	{
		object Command {get;}
	}
}
