/*
 * The one call every data transformation answers: a context and a source value go in, and the
 * converted value comes out.
 */
namespace Syrofen.Domain.DataExchange
{
	public interface IDataTransformation
	{
		object TransformValue(DataTransformationContext context, object sourceValue);
	}
}
