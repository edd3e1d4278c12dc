namespace Syrofen.LicensingFacade
{
	/// <summary>
	/// Values are explicit and neither contiguous nor in listing order, so sorting by value differs
	/// from this order. No member is 0, so default(ProductId) matches no name.
	/// </summary>
	public enum ProductId
	{
		MicroStation						= 1000,

		Bentley_WaterSAFE					= 1250,
		Bentley_WaterGEMS					= 1249,
		Bentley_WaterCAD					= 1248,
		Bentley_SUE							= 2335,
		Bentley_StormCAD					= 1246,
		Bentley_Skelebrator					= 1245,
		Bentley_SewerGEMS					= 1244,
		Bentley_SewerCAD					= 1243,
		Bentley_Scheduler					= 1860,
		Bentley_SCADAConnect				= 1239,
		Bentley_Redline						= 1146,
		Bentley_PondPack					= 1233,
		Bentley_PipeAssetPlanner			= 1895,
		Bentley_OpenSiteDesigner			= 2758,
		Bentley_CNCCBIMOpenRoads			= 2697,
		Bentley_OpenRoadsDesigner			= 2515,
		Bentley_OpenRailDesigner			= 2641,

		

		Bentley_HEC_Pack					= 1224,
		Bentley_HAMMER						= 1225,
		Bentley_GISConnect					= 1223,
		Bentley_GasAnalysis					= 1861,
		Bentley_FlowMaster					= 1222,
		Bentley_Designer					= 1212,
		Bentley_CulvertMaster				= 1210,
		Bentley_CivilStorm					= 1207,
		Bentley_Calibrator					= 1211,

		// Products the SUDA description's effective-product switch (204) accepts that no value above stands for
		// (another version's; the CivilStorm, SewerGEMS, SewerCAD and StormCAD ids of that switch are the ones above);
		// numbered away from the licence ids so that they match no other member and no other label of that switch.
		Suda								= 20401,
		CivilStormEvoke						= 20402,
		SewerGemsAdvanced					= 20403,
		SewerCadStandalone					= 20404,
		// StormCAD editions whose lateral tool 204's layout controller offers property connections first (another version's).
		StormCADJunctionCenter				= 20405,
		StormCADSubscription				= 20406,
		// Editions 204's compute and validate actions tell apart (which solvers an edition runs) that no value above stands for;
		// numbered away from the licence ids.
		StormSewerDW = 20490,
		StormSewerDW_PW = 20491,
		StormSewerDW_CAD = 20492,
		StormSewerDW_CAD_PW = 20493,
		StormSewerDW_NWBuilder = 20494,
		StormSewerDW_LoadBuilder = 20495,
		Sewer8 = 20496,
		Storm8 = 20497,
		StormGems = 20498,
		WaterOpsOpertator = 20499,
		WaterPrimerOperator = 20500,
		WaterPrimerSUDA = 20501,
		WaterObserver = 20502,
		WaterFacilitator = 20503,
		WaterConductor = 20504,
		WaterPressureOperator = 20505,
		// Products 104's licence size check (LicenseLibrary) names that no value above stands for (another version's
		// StormCAD V8i and the culvert CAD editions; its StormCAD, SewerCAD, CulvertMaster and FlowMaster ids are the
		// ones above); numbered away from the licence ids.
		ProductIdentifierStormCADV8i = 98001,
		ProductIdentifierCUPMCADImp = 98002,
		ProductIdentifierCUPMCADMetric = 98003,
		ProductIdentifierCUPMCADEnglish = 98004,

	}
}
