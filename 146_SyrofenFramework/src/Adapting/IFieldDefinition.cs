/*
 * Base field description, labelled and named, with a data type, category, default value, extra
 * edit commands and notes.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Adapting
{
	public interface IFieldDefinition : ILabeled, INamable
	{
		FieldDataType FieldDataType {get;}
		string Category {get;}
		object DefaultValue {get;}
		CommandItemCollection ExtraEditCommands {get;}
		string Notes {get;}
	}
}
