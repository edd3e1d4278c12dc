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
	// Storage kinds of their own that the dynamic-wave storage results (076) read: the two storage
	// equations and the storm chamber.
	StorageEquationType1 = 120,
	StorageEquationType2 = 121,
	StormChamberDefinition = 122,
	// The parking-lot storage kind whose elevation-volume table the pond translator (103) warns of.
	ParkingLot = 182,
	// The volume kind the wet-well export (107) gives the translator it builds for delta volumes.
	Delta = 183,
        // Members that 076's input creators and validation name.
        Functional = 76000,
        FunctionalExprVariables = 76001,
        PipeShapeElevation = 76002,
        Tabular = 76003,
        AreaElevation = 76004,
        Tabulated = 76005,
        VariableCoefficient = 76006,
        StorageChamberVolume = 76007,
        VariableVolume = 76008,
        VariableCoefficientV = 76009,
        Pipe = 76010,
        NotYetDefined = 76011,
        StorageChamber = 76012,
        // Kinds 202's pond and pressure pipe profile adapters name.
        StartingPondInvert = 20201, Surface = 20202, SurfaceArea = 20203, StorageCapacity = 20204, ModifiedPuls = 20205, Outlet = 20206,
        // Kinds the SWMM input builder (107) names.
        SIPondVolume = 10701,
        // Kinds 090's culvert headwater and tailwater range library names that give no range (but the default volumetric one).
        DefaultVolumetric = 90001, PondSchematic = 90002, Hydrograph = 90003, ExpansionSchematicHydrograph = 90004, Custom = 90005,
        // A conical volume function and the PPK storage, whose top and bottom 101's surface-structure broker reads.
        ConicalFunction = 101001, PPK = 101002,
        // The pond volume kinds 097's sewer readers name.
        Simple_FrustumConic = 97001, Simple_Prismoid = 97002, Tabular_Prismoid = 97003,
        // The rectangular 3D and station-based pond kinds 077's statistics broker fills to.
        Rectangular3D = 77001, AmericanStation = 77002
}
