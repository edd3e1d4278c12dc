/*
 * Buildup normalizer: by area is 0 and by curb is 1.
 */
using Syrofen.Support.Support;
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public enum BldupNormalizerEnum
	{
		AreaNormalizerType,
		CurbNormalizerType
	}
}
