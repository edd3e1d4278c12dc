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
        // Members that 076's input creators and validation name.
        NoInlet = 76000,
        RatingCurve = 76001,
        Catalog = 76002,
        InflowCaptureCurve = 76003,
        // A structure used as a manhole, whose inlet the InRoads drainage export (163) reports as unsupported.
        UsageManhole = 16301,
    // The catch basin gutter and custom inlet kinds 108's inlet result brokers test for.
    CatchBasinGutter = 108001, CustomInlet = 108002,
    // The pavement inlet 077's catch basin broker reports full efficiency for.
    Pavement = 77001
}
