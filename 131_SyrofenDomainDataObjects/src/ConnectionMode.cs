/*
 * Two modes a data connection can report: Default or SchemaEdit.
 */
namespace Syrofen.Domain.DataObjects
{
	public enum ConnectionMode { Default, SchemaEdit }
}
