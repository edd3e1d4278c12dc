using Syrofen.Support.Support;
/// <summary>
/// Values follow declared order from 0, so MaximumCapacityType is the default.
/// </summary>
public enum InletTypeEnum
{
	MaximumCapacityType,
	HydrologicRatingCurveType,
	FullCaptureType,
	HEC22CatalogInletType,
	PercentCapture
}
