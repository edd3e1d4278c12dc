namespace Syrofen.Water.Forms.Library
{
	/// <summary>
	/// Names of the observed-boundary fields of the water schema that the SCADA element library
	/// (WaterScadaElementLibrary) looks up: each member's name is the field's name, which the
	/// callers take with ToString().
	/// </summary>
	public enum DomainFieldEnum
	{
		BoundaryTankAttributeType,
		BoundaryTankType_BoundaryTankLevel,
		BoundaryTankType_BoundaryTankHydraulicGrade,
		BoundaryPumpAttributeType,
		BoundaryPumpStatus,
		BoundaryPumpType_BoundaryPumpSetting,
		BoundaryPressureValveAttributeType,
		BoundaryPressureValveStatus,
		BoundaryPressureValveType_BoundaryPressureSetting,
		BoundaryTcvAttributeType,
		BoundaryTcvStatus,
		BoundaryTcvType_BoundaryHeadlossSetting,
		BoundaryFcvAttributeType,
		BoundaryFcvStatus,
		BoundaryFcvType_BoundaryFlowSetting,
		BoundaryGpvStatus,
		BoundaryPipeStatus
	}
}
