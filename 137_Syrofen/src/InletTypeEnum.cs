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
	PercentCapture,
        // Members that 076's input creators and validation name (another version); none plainly the same as a member above.
        NoInlet = 76000,
        RatingCurve = 76001,
        Catalog = 76002,
        InflowCaptureCurve = 76003
}
