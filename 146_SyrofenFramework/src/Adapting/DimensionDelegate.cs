/*
 * Callback signature that returns the unit Dimension for an id or position.
 */
using Syrofen.Support.Units;
namespace Syrofen.Framework.Adapting
{
	public delegate Dimension DimensionDelegate ( int aintIdOrPosition );
}
