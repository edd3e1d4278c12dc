/*
 * Orifice kinds: circular is 0 and area-based is 1.
 */
using Syrofen.Support.Support;
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public enum OrificeTypeEnum
	{
		CircularOrificeType,
		AreaOrificeType
	}
}
