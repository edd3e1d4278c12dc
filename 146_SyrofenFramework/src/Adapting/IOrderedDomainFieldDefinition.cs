/*
 * Domain field definition that carries an order index.
 */
namespace Syrofen.Framework.Adapting
{
	public interface IOrderedDomainFieldDefinition : IDomainFieldDefinition
	{
		int OrderIndex { get;}
	}
}
