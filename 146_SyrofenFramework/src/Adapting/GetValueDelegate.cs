/*
 * Callback signature that reads a field definition's value at an id or position.
 */
namespace Syrofen.Framework.Adapting
{
	public delegate object GetValueDelegate ( IFieldDefinition aifd, int aintIdOrPosition );
}
