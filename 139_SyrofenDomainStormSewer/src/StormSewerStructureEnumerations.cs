namespace Syrofen.Domain.StormSewer
{
	// Enumerated values of the storm-sewer fields that the dynamic products' elements (137) read
	// and set: a conduit's RoughnessType, a manhole's or catch basin's GravityStructureType and a
	// wet well's TankSection. The values are the positions of the fields' enumerated members.

	public enum RoughnessTypeEnum
	{
		Single_RoughnessType,
		RoughnessDepth_RoughnessType,
		RoughnessFlow_RoughnessType,
		HorizontalSegment_RoughnessType,
		BankChannel_RoughnessType,
		// Kinds of their own that the SWMM input builder (107) names.
		Manning = 5, DarcyWeisbach = 6, HazenWilliams = 7
	}

	public enum GravityStructureType
	{
		Circular,
		Box,
		NoStructureType,
		UserDefinedType
	}

	public enum TankSectionType
	{
		CircularTankSectionType,
		NonCircularTankSectionType,
		VariableAreaTankSectionType,
		DepthAreaTankSectionType,
		VolumeFunctionTankSectionType,
		// The constant-area equation kind that the dynamic-wave wet-well storage (076) reads; placed away from the others.
		Constant = 121,
		// The volume function in SI units that the wet-well export (107) writes; placed away from the others.
		VolumeFunctionSI = 182
	}
}
