/*
 * Callback signature that returns the choice list for a field at an id or position.
 */
using System.Collections;

namespace Syrofen.Framework.Adapting
{
	public delegate IList ChoicesDelegate (IFieldDefinition aifd, int aintIdOrPosition);
}
