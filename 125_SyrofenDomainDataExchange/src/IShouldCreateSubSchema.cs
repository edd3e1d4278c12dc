/*
 * Answers whether a sub-schema with the given attribute dictionary should be created.
 */
using System.Collections;

namespace Syrofen.Domain.DataExchange
{
	public interface IShouldCreateSubSchema
	{
		bool ShouldCreateSubSchema(IDictionary subSchemaAttributes);
	}
}
