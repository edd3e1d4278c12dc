using Syrofen.Support.Support;
/// <summary>
/// The default storage equation is 0, and no storage is 2, not 0.
/// </summary>
public enum SurfaceStorageTypeEnum
{
	DefaultStorageEquationType,
	SurfaceDepthAreaType,
	NoStorageType,
	SurfaceConstantAreaType,
	// Kinds of their own that the SWMM input builder (107) names.
	Inlet = 4, NotInlet = 5
}
