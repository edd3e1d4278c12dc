/*
 * Catalog pipe roughness kinds, from a single n value at 0 to bank channel at 4.
 */
using Syrofen.Support.Support;
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public enum CatalogPipe_RoughnessTypeEnum
	{
		CatalogPipe_SingleNType,
		CatalogPipe_NdepthType,
		CatalogPipe_NflowType,
		CatalogPipe_HorizontalSegmentType,
		CatalogPipe_BankChannelType
	}
}
