/// <summary>
/// Summary description for VolumeTypeEnum.
/// </summary>
public enum VolumeTypeEnum
{
	/// <summary>
	/// Enumerated value "ElevationAreaType".
	/// </summary>
	ElevationAreaType = 0,
	/// <summary>
	/// Enumerated value "ElevationVolumeType".
	/// </summary>
	ElevationVolumeType = 1,
	/// <summary>
	/// Enumerated value "PipeVolumeType".
	/// </summary>
	PipeVolumeType = 2,
	/// <summary>
	/// Enumerated value "VolumeFunctionType".
	/// </summary>
	VolumeFunctionType = 3,
}
