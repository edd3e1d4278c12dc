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
	Inlet = 4, NotInlet = 5,
        // Members that 076's input creators and validation name. Infinite is the default
        // storage equation: the kind with no curve or fields of its own that the solver writes as infinite storage.
        ConstantArea = 76000,
        SurfaceDepthAreaCurve = 76001,
        Constant = 76002,
        Volume = 76003,
        Infinite = DefaultStorageEquationType,
        Polyline = 76005,
        Graph = 76006,
        DepthArea = 76007
}
