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
		BankChannel_RoughnessType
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
		VolumeFunctionTankSectionType
	}
}
