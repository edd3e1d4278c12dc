/*
 * Date/time field definition that gives its display format and a custom format string.
 */
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	public interface IDateTimeFieldDefinition : IFieldDefinition
	{
		DateTimeFormat Format { get; }
		string CustomFormat { get; }
	}
}
