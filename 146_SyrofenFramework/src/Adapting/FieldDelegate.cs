/*
 * Callback signature that resolves a field name to an IField.
 */
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	public delegate IField FieldDelegate ( string afieldName );
}
