namespace Syrofen.Domain.WaterGEMS.Modeling
{
	/// <summary>
	/// The water model's collections that the GIS host plug-in's component commands (219) open. Each
	/// command hands its member to the core as the number of the core's command, so each value is the
	/// number of the command (146's CommandType, which this part cannot name) that opens the
	/// collection's window; keep them in step with CommandType.
	/// </summary>
	public enum DomainModelCollectionDescriptor
	{
		PumpCurveCollection = 7,                            // CommandType.PumpCurves
		ControlCollection = 59,                             // CommandType.LogicalControls
		UnitHydrographCollection = 67,                      // CommandType.UnitDemandLoad
		ValveHeadlossCurveCollection = 69,                  // CommandType.GpvHeadlossCurve
		ZoneCollection = 77,                                // CommandType.Zones
		ConstituentCollection = 78,                         // CommandType.Constituents
		PDDCurveCollection = 81,                            // CommandType.PressureDependantDemandCurves
		ValveCharacteristicCollection = 142,                // CommandType.ValveCharacteristics
		GeneralPerformanceCurveCollection = 203,            // CommandType.AirFlowCurve
		GeneralProjectGroupCollection = 206,                // CommandType.PipeBreakGroup
		MultiSpeciesWaterQualitySimulationCollection = 229, // CommandType.MSXSetup
		ScadaAlertCollection = 257,                         // CommandType.ScadaSignal
		AlertCollection = 258,                              // CommandType.UserDefinedAlerts
		PatternsCollection = 21710,                         // CommandType.EditPattern
	}
}
