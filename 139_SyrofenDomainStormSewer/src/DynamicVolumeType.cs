namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// The volume kinds a storm-sewer pond's Physical VolumeType field holds, as the H&amp;H pond loaders
	/// and the pond route calculator (090) and the pond maker (204) read it. The first values are the
	/// product's own (137's VolumeTypeEnum, as 097's and 101's readers take them) and match
	/// VolumeType's, which the pond loader casts the same stored value to; names that callers use
	/// for the same kind share its value.
	/// </summary>
	public enum DynamicVolumeType
	{
		None = -1,
		ElevationArea = 0,
		ElevationAreaPair = ElevationArea,
		ElevationAreaMethod = ElevationArea,
		ElevationVolume = 1,
		StageStorage = ElevationVolume,
		PipeVolume = 2,
		Function = 12,
		StageStorageTable = ElevationVolume,
		Prismoidal = 14,
		Conic = 15,
		Grid = 16,
		StorageIndication = 20,
		RigidVolume,
		FlexibleVolume,
		RatingCurve,
		Contour,
		AnnularCylinder,
		FullyFrusta,
		StackedFrusta,
		VolumeFunctionMethod = 3,
		VolumeFunctionMethod2,
		IrrFromCurveNumber,
		IrrFromExpression,
		IrrFromModifiedRational,
		IrrFromRational,
		// Irregular pond volumes taken from a surface (204's pond maker).
		IrrFromSurface = 20401, IrrFromArea = 20402,
		// Members the storm manhole reader (100) names: a headwater range from the library, a rated weir tailwater.
		HDHWRange = 100201, TailwaterHD_Rated_Weir = 100202
	}
}
