/*
 * Gives integer codes to kinds of alternative, grouped by a name prefix. The groups reuse the same
 * small codes: 1 through 3 appear under every prefix, 4 under all but pnd, and 14 under most. Each
 * group's own kinds sit in a separate higher range, in the 300s, 200s or 100s.
 */
namespace Syrofen.Domain.DataExchange.Gems
{
	public enum hmiAlternativeType : int
	{
		//Dynamics
		dynLoadingAlternative					= 313,
		/// <summary>
		/// C# lets several names share one value, so after a cast 309 cannot be told apart from
		/// pndBoundaryConditionAlternative. Enum.ToString or Enum.GetName may return either name.
		/// </summary>
		dynBoundaryConditionAlternative			= 309,
		dynUserDataAlternative					= 14,
		dynPhysicalAlternative					= 4,
		dynTopologyAlternative					= 3,
		dynActiveElementAlternative				= 2,
		dynGeometryAlternative					= 1,

		//Ponds
		pndRationalRunoffAlternative			= 312,
		pndRainfallAlternative					= 311,
		pndPondRoutingAlternative				= 310,
		pndBoundaryConditionAlternative			= 309,
		pndReachRoutingAlternative				= 308,
		pndVolumeAlternative					= 307,
		pndScsSbuhRunoffAlternative				= 306,
		pndUserDataAlternative					= 305,
		pndInfiltrationAlternative				= 304,
		pndTopologyAlternative					= 3,
		pndActiveElementAlternative				= 2,
		pndGeometryAlternative					= 1,

		//Storm Sewers
		stmResults								= 15,
		/// <summary>
		/// User data takes 14 here, as under the swr, wtr and hmi prefixes, which also share 15 for
		/// results and 12 for capital cost. Of these groups, 13 for energy cost is used only by wtr
		/// and hmi.
		/// </summary>
		stmUserDataAlternative					= 14,
		stmCapitalCostAlternative				= 12,
		stmSystemFlowAlternative				= 209,
		stmCatchmentAlternative					= 208,
		stmDesignConstraintAlternative			= 207,
		stmBoundaryConditionsAlternative		= 206,
		stmStructureHeadlossesAlternative		= 205,
		stmPhysicalAlternative					= 4,
		stmTopologyAlternative					= 3,
		stmActiveElementAlternative				= 2,
		stmGeometryAlternative					= 1,

		//Sanitary Sewers
		swrResults								= 15,
		swrUserDataAlternative					= 14,
		swrCapitalCostAlternative				= 12,
		swrDesignConstraintAlternative			= 110,
		swrBoundaryConditionsAlternative		= 109,
		swrStructureHeadlossesAlternative		= 108,
		swrKnownFlowAlternative					= 108,
		swrInfiltrationAndInflowAlternative		= 107,
		swrSanitaryLoadingAlternative			= 106,
		swrControlAlternative					= 7,
		swrInitialSettingAlternative			= 6,
		swrPhysicalAlternative					= 4,
		swrTopologyAlternative					= 3,
		swrActiveElementAlternative				= 2,
		swrGeometryAlternative					= 1,

		//Water Distribution
		wtrResults								= 15,
		wtrUserDataAlternative					= 14,
		wtrEnergyCostAlternative				= 13,
		wtrCapitalCostAlternative				= 12,
		wtrFireFlowAlternative					= 11,
		wtrTraceAnalysisAlternative				= 10,
		wtrConstituentAnalysisAlternative		= 9,
		wtrAgeAnalysisAlternative				= 8,
		wtrControlAlternative					= 7,
		wtrInitialSettingAlternative			= 6,
		wtrDemandAlternative					= 5,
		wtrPhysicalAlternative					= 4,
		wtrTopologyAlternative					= 3,
		wtrActiveElementAlternative				= 2,
		wtrGeometryAlternative					= 1,

		//HAMMER
		hmiResults								= 15,
		hmiUserDataAlternative					= 14,
		hmiEnergyCostAlternative				= 13,
		hmiCapitalCostAlternative				= 12,
		hmiControlAlternative					= 7,
		hmiInitialSettingAlternative			= 6,
		hmiPhysicalAlternative					= 4,
		hmiTopologyAlternative					= 3,
		hmiActiveElementAlternative				= 2,
		/// <summary>
		/// The 0 just below, hmiAllAlternatives, is the value an unset field or
		/// default(hmiAlternativeType) holds.
		/// </summary>
		hmiGeometryAlternative					= 1,

		//Agnostic
		hmiAllAlternatives						= 0
	}
}
