/*
 * Feeds a pressure-network engine with counts, IDs, physical properties and topology for this
 * water domain, and validates the model along the way. Each link kind gets a contiguous block in
 * the engine's link arrays: the count getters feed a chain of offset properties, and the load
 * methods walk the link kinds in a fixed sequence with a shared running index.
 * BeforeLoadingModelingElements preprocesses element groups first, and
 * AfterLoadingModelingElements releases the pipe reader and pipe ID list, so anything that reads
 * PipeCount must run before that. Lateral topology, isolation valves and selection sets are read
 * lazily and cached in fields.
 */
using System.Collections.Generic;
using ArrayList = System.Collections.ArrayList;
using SortedList = System.Collections.SortedList;
using HmiNetwork = Syrofen.Network.HmiNetwork;
using HmiIdahoNetwork = Syrofen.Network.HmiIdahoNetwork;
using IdahoNetworkBuilder = Syrofen.NetworkBuilder.Water.IdahoNetworkBuilder;
using TextManager = Syrofen.Support.Support.TextManager;
using HmiWaterIsolatedElementSearch = Syrofen.Network.Algorithm.HmiWaterIsolatedElementSearch;
using HmIDCollection = Syrofen.Support.Support.HmIDCollection;
using DirectedNode = Syrofen.Calculations.Support.DirectedNode;
using UnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex;
using ModelingElementType = Syrofen.Domain.ModelingElementType;
using DomainElementType = Syrofen.Domain.DomainElementType;
using MessageKeys = Syrofen.Support.User.MessageKeys;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	using Support = Syrofen.Support;

	public partial class IdahoDomainEngineAdapterImpl : DomainEngineAdapterImplBase
	{

		#region Methods: Overridden from DomainEngineAdapterImplBase

		/// <summary>
		/// Returns a fixed message-key map ID that the base class uses to look up this validation
		/// message for this domain.
		/// </summary>
		protected override int PressureEngineSuctionSideVSPControlNodeMustBeTankMessageKeyMapId
		{
		  get
		  {
			return 41711;
		  }
		}

		/// <summary>
		/// Returns a fixed message-key map ID that the base class uses for the multipoint-curve
		/// message for variable-speed pump batteries.
		/// </summary>
		protected override int PressureEngineVSPBMultipointCurveMessageKeyMapId
		{
		  get
		  {
			return 41815;
		  }
		}

		#endregion

		#region Methods: Overridden from DomainEngineAdapterImplBase

		#region Counts

		/// <summary>
		/// Count getters keep no value of their own: each read calls GetDomainElementCount again
		/// with the domain element type name, so the string must match the registered type name
		/// exactly.
		/// </summary>
		protected override int JunctionCount 
		{ 
			get { return m_engineInput.GetDomainElementCount("IdahoJunction"); }
		}

		protected override int HydrantCount 
		{ 
			get { return m_engineInput.GetDomainElementCount("IdahoHydrant"); }
		}

		/// <summary>
		/// Hydrant lateral-loss count also sizes the block between HydrantIndexOffset and
		/// CheckValveIndexOffset, so both must come from the same m_hydrantInfo state.
		/// </summary>
		protected override int HydrantWithLateralLossCount
		{ 
			get { return m_hydrantInfo.GetHydrantWithLateralLossCount(); }
		}

		/// <summary>
		/// This domain has no transitions, manholes, catch basins or outfalls, so these four
		/// getters report zero and the base class sizes no slots for them.
		/// </summary>
		protected override int TransitionCount 
		{ 
			get { return 0; }
		}

		protected override int ManholeCount 
		{ 
			get { return 0; }
		}

		protected override int CatchBasinCount 
		{ 
			get { return 0; }
		}

		protected override int OutfallCount 
		{ 
			get { return 0; }
		}

		/// <summary>
		/// One rating curve per discharge-to-atmosphere fake GPV block; this count separates
		/// RatingCurveIndexOffset from AirValveFakePSVIndexOffset.
		/// </summary>
		protected override int RatingCurveCount 
		{
			get { return m_dischargeToAtmosphereInfo.GetRatingCurveCount(); }
		}

		/// <summary>
		/// Surge tanks are split by the boolean flag: true here gives the junction-style count, and
		/// false in SurgeTankTankCount gives the tank-style count; the no-argument SurgeTankCount
		/// reports the overall figure.
		/// </summary>
		protected override int SurgeTankJunctionCount 
		{ 
			get { return m_surgeTankInfo.GetSurgeTankCount(true); }
		}

		/// <summary>
		/// Hydropneumatic tanks follow the same split as surge tanks: true for the junction-style
		/// count, false for HydroTankTankCount.
		/// </summary>
		protected override int HydroTankJunctionCount 
		{ 
			get { return m_hydroTankInfo.GetHydroTankCount(true); }
		}

		/// <summary>
		/// For periodic head-flow elements the flag works the other way round: false gives the
		/// junction count and true (in PeriodicHeadFlowReservoirCount) gives the reservoir count.
		/// </summary>
		protected override int PeriodicHeadFlowJunctionCount 
		{ 
			get { return m_periodicHeadFlowInfo.GetPeriodicHeadFlowCount(false); }
		}

		protected override int AirValveCount 
		{ 
			get { return m_engineInput.GetDomainElementCount("AirValve"); }
		}

		protected override int CheckValveCount 
		{ 
			get { return m_engineInput.GetDomainElementCount("CheckValve"); }
		}

		protected override int OrificeCount 
		{ 
			get { return m_engineInput.GetDomainElementCount("OrificeBetweenTwoPipes"); }
		}

		protected override int TurbineCount 
		{ 
			get { return m_engineInput.GetDomainElementCount("Turbine"); }
		}

		protected override int ValveWithLinearAreaChangeCount 
		{ 
			get { return m_engineInput.GetDomainElementCount("ValveWithLinearAreaChange"); }
		}

		protected override int RuptureDiskCount 
		{ 
			get { return m_engineInput.GetDomainElementCount("RuptureDisk"); }
		}

		protected override int DischargeToAtmosphereCount 
		{ 
			get { return m_engineInput.GetDomainElementCount("DischargeToAtmosphere"); }
		}

		protected override int SavSrvCount 
		{ 
			get { return m_engineInput.GetDomainElementCount("SavSrv"); }
		}

		protected override int TankCount 
		{ 
			get { return m_engineInput.GetDomainElementCount("IdahoTank"); }
		}

		protected override int SurgeTankTankCount 
		{ 
			get { return m_surgeTankInfo.GetSurgeTankCount(false); }
		}

		protected override int HydroTankTankCount 
		{ 
			get { return m_hydroTankInfo.GetHydroTankCount(false); }
		}

		protected override int PeriodicHeadFlowReservoirCount 
		{
			get { return m_periodicHeadFlowInfo.GetPeriodicHeadFlowCount(true); }
		}

		/// <summary>
		/// Unlike the overridden counts, these three totals are not split by node role;
		/// SurgeTankCount is one of the terms of ZeroDemandApproximateCount.
		/// </summary>
		protected int SurgeTankCount 
		{ 
			get { return m_surgeTankInfo.GetSurgeTankCount(); }
		}

		protected int HydroTankCount 
		{ 
			get { return m_hydroTankInfo.HydroTankCount; }
		}

		protected int PeriodicHeadFlowCount 
		{
			get { return m_periodicHeadFlowInfo.GetPeriodicHeadFlowCount(); }
		}

		/// <summary>
		/// m_pipeIDs is set to null in AfterLoadingModelingElements, so PipeCount,
		/// HydrantIndexOffset and every offset chained after it can only be read while loading is
		/// still in progress.
		/// </summary>
		protected override int PipeCount 
		{ 
			get { return m_pipeIDs.Count; }
		}

		protected override int LateralCount 
		{ 
			get { return m_engineInput.GetDomainElementCount("LateralLink"); }
		}

		/// <summary>
		/// Sums the six control valve kinds. For example, 2 PRVs, 1 FCV and no others give 3.
		/// LoadLinkIDs places the same six kinds directly after the pumps, so this sum is the width
		/// of the valve block inside RatingCurveIndexOffset.
		/// </summary>
		protected override int ValveCount
		{
			get
			{
				return m_engineInput.GetDomainElementCount("TCV") + 
					m_engineInput.GetDomainElementCount("FCV") + 
					m_engineInput.GetDomainElementCount("GPV") + 
					m_engineInput.GetDomainElementCount("PRV") + 
					m_engineInput.GetDomainElementCount("PSV") + 
					m_engineInput.GetDomainElementCount("PBV");
			}
		}

		/// <summary>
		/// Per-kind valve counts; each is one term of ValveCount and reads the engine input again
		/// on every access.
		/// </summary>
		protected int PRVCount
		{
			get { return m_engineInput.GetDomainElementCount("PRV"); }
		}

		protected int PSVCount
		{
			get { return m_engineInput.GetDomainElementCount("PSV"); }
		}

		protected int PBVCount
		{
			get { return m_engineInput.GetDomainElementCount("PBV"); }
		}

		protected int FCVCount
		{
			get { return m_engineInput.GetDomainElementCount("FCV"); }
		}

		protected int TCVCount
		{
			get { return m_engineInput.GetDomainElementCount("TCV"); }
		}

		protected int GPVCount
		{
			get { return m_engineInput.GetDomainElementCount("GPV"); }
		}

		protected override int ReservoirCount 
		{ 
			get { return m_engineInput.GetDomainElementCount("IdahoReservoir"); }
		}

		protected override int IsolationValveCount
		{ 
			get { return m_engineInput.GetDomainElementCount("PressureIsolationValve"); }
		}

		/// <summary>
		/// Hydrographs are not modelled in this domain, so the count is fixed at zero.
		/// </summary>
		protected override int HydrographCount
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// The four top-fill-tank fake counts come from m_topFillTankInfo and size the fake PSV,
		/// TCV, junction and pipe blocks used by the offsets below.
		/// </summary>
		protected override int TopFillTankFakePipeCount
		{
			get
			{
				return m_topFillTankInfo.GetFakePipeCount();
			}
		}

		protected override int TopFillTankFakeJunctionCount
		{
			get
			{
				return m_topFillTankInfo.GetFakeJunctionCount();
			}
		}

		protected override int TopFillTankFakeTCVCount
		{
			get
			{
				return m_topFillTankInfo.GetFakeTCVCount();
			}
		}

		protected override int TopFillTankFakePSVCount
		{
			get
			{
				return m_topFillTankInfo.GetFakePSVCount();
			}
		}

		/// <summary>
		/// Sum used as an approximate sizing figure for zero-demand handling: for example 10
		/// junctions, 2 hydrants, 1 tank and 1 surge tank give 14.
		/// </summary>
		protected override int ZeroDemandApproximateCount 
		{
			get
			{
				return JunctionCount + HydrantCount + TankCount + SurgeTankCount;
			}
		}

		/// <summary>
		/// A new array is built on each read, so callers may change it freely. It lists the same
		/// four node types that IsValidDemandNode accepts.
		/// </summary>
		protected override Domain.DomainElementType[] ZeroDemandDomainElementTypes
		{
			get
			{
				return new Domain.DomainElementType[]{Domain.DomainElementType.IdahoJunctionElementManager, Domain.DomainElementType.IdahoHydrantElementManager, Domain.DomainElementType.DischargeToAtmosphere, Domain.DomainElementType.IdahoTankElementManager};
			}
		}

		#endregion

		#region Counting

		#region Loading

		/// <summary>
		/// Validation adds one more progress step to the loading feedback, so the total is one
		/// higher when IsValidating is set.
		/// </summary>
		protected override int EngineLoadingFeedBackStepCount
		{
			get
			{
				return this.IsValidating ? 41 : 40;
			}
		}

		#endregion

		#region Offsets

		/// <summary>
		/// Calculates the array location of the first rating curve fake gpv. This location has
		/// all the pumps first and the rating curve gpvs next.
		/// </summary>
		protected int RatingCurveIndexOffset
		{
			// The pump and valve-like counts are added here in any order, because only their total
			// matters. Example: 3 valves, 2 pumps, 1 battery pump, 0 orifices, 1 turbine and 0
			// linear-area valves put the first rating-curve fake GPV at index 7.
			get
			{
				return ValveCount + PumpCount + PumpBatteryPumpCount + OrificeCount + TurbineCount + ValveWithLinearAreaChangeCount;
			}
		}

		protected override int AirValveFakePSVIndexOffset 
		{ 
			// Air valve fake PSVs follow the rating-curve GPVs: with the example above and 2
			// rating curves, the first fake PSV sits at index 9.
			get
			{
				return RatingCurveIndexOffset + RatingCurveCount;
			}
		}

		protected override int PipeIndexOffset
		{
			// Pipes start right after the last top-fill-tank fake TCV. This ends the valve-like
			// chain: rating-curve GPVs, air valve PSVs, top-fill PSVs, then top-fill TCVs.
			get
			{
				return TopFillTankFakeTCVIndexOffset + TopFillTankFakeTCVCount;
			}
		}

		protected int HydrantIndexOffset 
		{
			// Hydrant fake laterals follow the pipe block. This reads PipeCount, so it depends on
			// m_pipeIDs still being set.
			get
			{
				return PipeIndexOffset + PipeCount;
			}
		}

		protected int CheckValveIndexOffset
		{
			// Check valve slots follow only the hydrants that have lateral loss, not all hydrants.
			// For example, a pipe offset of 20, 50 pipes and 4 such hydrants put the first check
			// valve at 74.
			get
			{
				return HydrantIndexOffset + m_hydrantInfo.GetHydrantWithLateralLossCount();
			}
		}

		/// <summary>
		/// Calculates the array location of the first air valve with downstream fake pipe. 
		/// This location has the check valves first and the AirValveFakePipes next.
		/// </summary>
		protected override int AirValveFakePipeIndexOffset
		{
			// Air valve fake pipes come after every check valve, which extends the chain started
			// at PipeIndexOffset.
			get
			{
				return CheckValveIndexOffset + CheckValveCount;
			}
		}

		/// <summary>
		/// Calculates the array location of the first air valve fake bypass pipe.
		/// This location has the AirValveFakePipes first and the bypass pipes next.
		/// </summary>
		protected override int AirValveFakeBypassPipeIndexOffset 
		{ 
			// Bypass pipes follow the air valve fake pipes. LoadLinkTopology passes this offset
			// directly to LoadAirValveFakeBypassPipeTopology.
			get
			{
				return AirValveFakePipeIndexOffset + AirValveFakePipeCount;
			}
		}

		protected override int TopFillTankFakePipeIndexOffset
		{
			// Top-fill-tank fake pipes are the last block in the pipe-side chain.
			get
			{
				return AirValveFakeBypassPipeIndexOffset + AirValveFakeBypassPipeCount;
			}
		}

		protected override int TopFillTankFakePSVIndexOffset
		{
			// Top-fill fake PSVs sit directly after the air valve fake PSVs, inside the valve-like
			// part of the arrays ahead of the pipes.
			get
			{
				return AirValveFakePSVIndexOffset + AirValveFakePSVCount;
			}
		}

		protected override int TopFillTankFakeTCVIndexOffset
		{
			get
			{
				return TopFillTankFakePSVIndexOffset + TopFillTankFakePSVCount;
			}
		}

		#endregion

		#endregion

		#endregion

		#region Methods: Overridden from DomainEngineAdapterImplBase.PressureSolverAdapter

		protected override string FrictionMethodFieldName
		{
			get
			{
				// Name of the calculation-options field that holds the friction method, read by
				// the base pressure-solver code.
				return "FrictionMethod";
			}
		}

		protected override bool SupportsConstantFlowVSPB
		{
			get
			{
				// Declares that constant-flow variable-speed pump batteries are allowed;
				// ValidateFixedHeadAndConstantFlowVSPMix still rejects mixing them with fixed-head
				// pumps.
				return true;
			}
		}

		#endregion
		
		#region Methods: Overridden from BaseDomainFieldValuesManagerAdapter

    /// <summary>
    /// Retrieves the selection set and element IDs for all the link objects.
    /// </summary>
		protected override int LoadLinkIDs()
		{
			// Link counts are loaded before any ID collection is gathered, so the count-based
			// offsets are available while IDs are placed.
			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.RetrievingLinkIds"]);
			LoadLinkCounts();
			
			HmIDCollection pumpIDs = m_engineInput.GetElementIDs(Domain.ModelingElementType.DomainElement, (int)Domain.DomainElementType.StandardPumpElementManager);
			HmIDCollection vspbIDs = m_engineInput.GetElementIDs(Domain.ModelingElementType.DomainElement, (int)Domain.DomainElementType.VariableSpeedPumpBatteryElementManager);
			HmIDCollection tcvIDs = m_engineInput.GetElementIDs(Domain.ModelingElementType.DomainElement, (int)Domain.DomainElementType.TCVElementManager);
			HmIDCollection fcvIDs = m_engineInput.GetElementIDs(Domain.ModelingElementType.DomainElement, (int)Domain.DomainElementType.FCVElementManager);
			HmIDCollection prvIDs = m_engineInput.GetElementIDs(Domain.ModelingElementType.DomainElement, (int)Domain.DomainElementType.PRVElementManager);
			HmIDCollection psvIDs = m_engineInput.GetElementIDs(Domain.ModelingElementType.DomainElement, (int)Domain.DomainElementType.PSVElementManager);
			HmIDCollection pbvIDs = m_engineInput.GetElementIDs(Domain.ModelingElementType.DomainElement, (int)Domain.DomainElementType.PBVElementManager);
			HmIDCollection gpvIDs = m_engineInput.GetElementIDs(Domain.ModelingElementType.DomainElement, (int)Domain.DomainElementType.GPVElementManager);
			HmIDCollection orificeIDs = m_engineInput.GetElementIDs(Domain.ModelingElementType.DomainElement, (int)Domain.DomainElementType.OrificeBetweenTwoPipes);
			HmIDCollection turbineIDs = m_engineInput.GetElementIDs(Domain.ModelingElementType.DomainElement, (int)Domain.DomainElementType.TurbineElementManager);
			HmIDCollection valveWithLinearAreaChangeIDs = m_engineInput.GetElementIDs(Domain.ModelingElementType.DomainElement, (int)Domain.DomainElementType.ValveWithLinearAreaChange);
			// The fake GPV, fake PSV and fake pipe collections come from the helper info objects,
			// not from the engine input, because they stand for engine-side links generated for
			// those elements.
			HmIDCollection fakeGPVIDs = m_dischargeToAtmosphereInfo.GetFakeGPVIDs();
			HmIDCollection fakePSVIDs = m_airValveInfo.GetFakePSVIDs();
			HmIDCollection topFillTankFakePSVIDs = m_topFillTankInfo.GetFakePSVIDs();
			HmIDCollection topFillTankFakeTCVIDs = m_topFillTankInfo.GetFakeTCVIDs();
			// Taken from the cached m_pipeIDs, so this method must run before
			// AfterLoadingModelingElements clears it.
			HmIDCollection pipeIDs = m_pipeIDs; 
			HmIDCollection fakeLateralIDs = m_hydrantInfo.GetFakeLateralIDs();
			HmIDCollection lateralLinkIDs = m_engineInput.GetElementIDs(Domain.ModelingElementType.DomainElement, (int)Domain.DomainElementType.LateralLinkElementManager);
			HmIDCollection fakeP1P2ValveIDs = m_airValveInfo.GetFakePipeIDs();
			HmIDCollection fakeBypassPipeIDs = m_airValveInfo.GetFakeBypassPipeIDs();
			HmIDCollection topFillTankFakePipeIDs = m_topFillTankInfo.GetFakePipeIDs();

			// indexOffset is passed by ref through every LoadLinkIDsBasic call, so each collection
			// continues where the previous one stopped. That makes the call order below the array
			// layout.
			int indexOffset = 0;
			int loadResult = 0;
			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.LoadingPumpIds"]);
			// A nonzero status from any step is returned at once and later link kinds are not
			// loaded; zero means the step succeeded.
			if ((loadResult = LoadLinkIDsBasic(pumpIDs, ref indexOffset)) != 0)
				return loadResult;

			// VSPB links go directly after the standard pumps and share the same running index.
			LoadVSPBLinkIDs(vspbIDs, ref indexOffset);
			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.LoadingValveIds"]);

			//
			// Valves
			//
			if ((loadResult = LoadLinkIDsBasic(prvIDs, ref indexOffset)) != 0)
				return loadResult;

			if ((loadResult = LoadLinkIDsBasic(pbvIDs, ref indexOffset)) != 0)
				return loadResult;

			if ((loadResult = LoadLinkIDsBasic(psvIDs, ref indexOffset)) != 0)
				return loadResult;

			if ((loadResult = LoadLinkIDsBasic(fcvIDs, ref indexOffset)) != 0)
				return loadResult;

			if ((loadResult = LoadLinkIDsBasic(tcvIDs, ref indexOffset)) != 0)
				return loadResult;

			if ((loadResult = LoadLinkIDsBasic(gpvIDs, ref indexOffset)) != 0)
				return loadResult;

			if ((loadResult = LoadLinkIDsBasic(orificeIDs, ref indexOffset)) != 0)
				return loadResult;

			if ((loadResult = LoadLinkIDsBasic(turbineIDs, ref indexOffset)) != 0)
				return loadResult;

			if ((loadResult = LoadLinkIDsBasic(valveWithLinearAreaChangeIDs, ref indexOffset)) != 0)
				return loadResult;

			// The rating-curve GPVs, air valve PSVs and top-fill PSVs/TCVs follow, in the order
			// the offset properties chain them.
			if ((loadResult = LoadLinkIDsBasic(fakeGPVIDs, ref indexOffset)) != 0)
				return loadResult;

			if ((loadResult = LoadLinkIDsBasic(fakePSVIDs, ref indexOffset)) != 0)
				return loadResult;

			if ((loadResult = LoadLinkIDsBasic(topFillTankFakePSVIDs, ref indexOffset)) != 0)
				return loadResult;

			if ((loadResult = LoadLinkIDsBasic(topFillTankFakeTCVIDs, ref indexOffset)) != 0)
				return loadResult;

			//
			// Pipes
			//

			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.LoadingPipeIds"]);
			// The pipe-side blocks begin here: real pipes first, then hydrant fake laterals,
			// lateral links, air valve fake pipes, bypass pipes and top-fill fake pipes.
			if ((loadResult = LoadLinkIDsBasic(pipeIDs, ref indexOffset)) != 0)
				return loadResult;

			if ((loadResult = LoadLinkIDsBasic(fakeLateralIDs, ref indexOffset)) != 0)
				return loadResult;

			if ((loadResult = LoadLinkIDsBasic(lateralLinkIDs, ref indexOffset)) != 0)
				return loadResult;

			if ((loadResult = LoadLinkIDsBasic(fakeP1P2ValveIDs, ref indexOffset)) != 0)
				return loadResult;

			if ((loadResult = LoadLinkIDsBasic(fakeBypassPipeIDs, ref indexOffset)) != 0)
				return loadResult;

			if ((loadResult = LoadLinkIDsBasic(topFillTankFakePipeIDs, ref indexOffset)) != 0)
				return loadResult;

			// Reached only when every collection loaded with status zero.
			return 0;
		}
		
    /// <summary>
    /// Loads the normal demands and the unit demands.
    /// </summary>    
		protected override int LoadNodeDemands()
		{
			// Normal demands are loaded before unit demands. The method always returns zero, so
			// any failure inside these loaders is not reported through this status.
			LoadNormalDemands();
			LoadUnitDemands();
			return 0;
		}
		
    /// <summary>
    /// Loads the link physical properties for the current engine input.
    /// </summary>
		protected override int LoadLinkPhysical()
		{
			// Physical properties are visited in the same link order as LoadLinkIDs, so each
			// loader's element lands at the index its ID was given.
			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.RetrievingLinkPhysicalProperties"]);
			
			// Node elevations are read once, in meters and keyed by node ID, and shared by every
			// pump and valve loader that needs upstream or downstream elevations.
			string[] fieldNames = new string[]{"Physical_NodeElevation"};
			Domain.IAlternativeRecordDataReader modelingObjectDataReader = m_engineInput.GetDomainElementDataReader("Physical", "BaseDirectedNode", fieldNames);
			Support.Support.IHmIDToDoubleDictionary  nodeIDToElevationDictionary = (Support.Support.IHmIDToDoubleDictionary )
				modelingObjectDataReader.GetValues("Physical_NodeElevation", Support.Units.UnitConversionManager.UnitIndex.Meters);
			
			// indexOffset runs across all pump and valve loaders. Pumps and valves keep separate
			// label counters, so valve labels start from zero regardless of how many pumps were
			// loaded.
			int indexOffset = 0;
			int currentLabel = 0;
			int currentValveLabel = 0;
			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.LoadingPumpPhysicalProperties"]);
			// Each loader is tested in turn; when one reports nonzero, the method returns through
			// that loader's branch and the loaders after it do not run.
			if (LoadStandardPumpPhysical(nodeIDToElevationDictionary, ref indexOffset, ref currentLabel) != 0)
				return LoadStandardPumpPhysical(nodeIDToElevationDictionary, ref indexOffset, ref currentLabel);

			if (LoadPumpBatteryPhysical(nodeIDToElevationDictionary, ref indexOffset, ref currentLabel) != 0)
				return LoadPumpBatteryPhysical(nodeIDToElevationDictionary, ref indexOffset, ref currentLabel);

			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.LoadingValvePhysicalProperties"]);
			if (LoadPressureValvePhysical(nodeIDToElevationDictionary, Domain.DomainElementType.PRVElementManager, "PRV", ref indexOffset, ref currentValveLabel) != 0)
				return LoadPressureValvePhysical(nodeIDToElevationDictionary, Domain.DomainElementType.PRVElementManager, "PRV", ref indexOffset, ref currentValveLabel);

			if (LoadPressureValvePhysical(nodeIDToElevationDictionary, Domain.DomainElementType.PBVElementManager, "PBV", ref indexOffset, ref currentValveLabel) != 0)
				return LoadPressureValvePhysical(nodeIDToElevationDictionary, Domain.DomainElementType.PBVElementManager, "PBV", ref indexOffset, ref currentValveLabel);

			if (LoadPressureValvePhysical(nodeIDToElevationDictionary, Domain.DomainElementType.PSVElementManager, "PSV", ref indexOffset, ref currentValveLabel) != 0)
				return LoadPressureValvePhysical(nodeIDToElevationDictionary, Domain.DomainElementType.PSVElementManager, "PSV", ref indexOffset, ref currentValveLabel);

			if (LoadFlowValvePhysical(nodeIDToElevationDictionary, ref indexOffset, ref currentValveLabel) != 0)
				return LoadFlowValvePhysical(nodeIDToElevationDictionary, ref indexOffset, ref currentValveLabel);

			if (LoadThrottleValvePhysical(nodeIDToElevationDictionary, ref indexOffset, ref currentValveLabel) != 0)
				return LoadThrottleValvePhysical(nodeIDToElevationDictionary, ref indexOffset, ref currentValveLabel);

			if (LoadGeneralPurposeValvePhysical(nodeIDToElevationDictionary, ref indexOffset, ref currentValveLabel) != 0)
				return LoadGeneralPurposeValvePhysical(nodeIDToElevationDictionary, ref indexOffset, ref currentValveLabel);

			if (LoadOrificePhysical(nodeIDToElevationDictionary, ref indexOffset, ref currentValveLabel) != 0)
				return LoadOrificePhysical(nodeIDToElevationDictionary, ref indexOffset, ref currentValveLabel);

			if (LoadTurbinePhysical(nodeIDToElevationDictionary, ref indexOffset, ref currentValveLabel) != 0)
				return LoadTurbinePhysical(nodeIDToElevationDictionary, ref indexOffset, ref currentValveLabel);

			if (LoadValveWithLinearAreaChangePhysical(nodeIDToElevationDictionary, ref indexOffset, ref currentValveLabel) != 0)
				return LoadValveWithLinearAreaChangePhysical(nodeIDToElevationDictionary, ref indexOffset, ref currentValveLabel);

			if (LoadRatingCurveFakeGPVPhysical(nodeIDToElevationDictionary, ref indexOffset, ref currentValveLabel) != 0)
				return LoadRatingCurveFakeGPVPhysical(nodeIDToElevationDictionary, ref indexOffset, ref currentValveLabel);

			// The air valve and top-fill-tank fake valves are called without the elevation
			// dictionary and still advance the shared index and valve label.
			if (LoadAirValveFakePSVPhysical(ref indexOffset, ref currentValveLabel) != 0)
				return LoadAirValveFakePSVPhysical(ref indexOffset, ref currentValveLabel);

			if (LoadTopFillTankFakePSVPhysical(ref indexOffset, ref currentValveLabel) != 0)
				return LoadTopFillTankFakePSVPhysical(ref indexOffset, ref currentValveLabel);

			if (LoadTopFillTankFakeTCVPhysical(ref indexOffset, ref currentValveLabel) != 0)
				return LoadTopFillTankFakeTCVPhysical(ref indexOffset, ref currentValveLabel);
			
			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.LoadingPipePhysicalProperties"]);
			// Pipe-side loaders take no ref index, so they position themselves without the running
			// offset used above.
			if (LoadPipePhysical() != 0)
				return LoadPipePhysical();

			if (LoadHydrantFakeLateralPhysical() != 0)
				return LoadHydrantFakeLateralPhysical();

			if (LoadCheckValveFakePipePhysical() != 0)
				return LoadCheckValveFakePipePhysical();

			if (LoadAirValveFakePipePhysical() != 0)
				return LoadAirValveFakePipePhysical();

			if (LoadAirValveFakeBypassPipePhysical() != 0)
				return LoadAirValveFakeBypassPipePhysical();

			if (LoadTopFillTankFakePipePhysical() != 0)
				return LoadTopFillTankFakePipePhysical();

			// The elevation reader and the pipes data reader are disposed only after every loader
			// has returned zero.
			modelingObjectDataReader.Dispose();
			DisposePipesDataReader();
			return 0;
		}

		protected override int LoadLinkTopology()
		{
			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.LoadingPumpTopology"]);
			// Topology follows the same kind order as the ID and physical loaders. The one
			// addition is the fake lag pumps, inserted after the standard pumps and VSPBs.
			if (LoadDirectedNodeTopology(Domain.DomainElementType.StandardPumpElementManager) != 0)
				return LoadDirectedNodeTopology(Domain.DomainElementType.StandardPumpElementManager);

			if (LoadDirectedNodeTopology(Domain.DomainElementType.VariableSpeedPumpBatteryElementManager) != 0) 
				return LoadDirectedNodeTopology(Domain.DomainElementType.VariableSpeedPumpBatteryElementManager);

			if (LoadFakeLagPumpTopology() != 0)
				return LoadFakeLagPumpTopology();
			
			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.LoadingValveTopology"]);
			if (LoadDirectedNodeTopology(Domain.DomainElementType.PRVElementManager) != 0)
				return LoadDirectedNodeTopology(Domain.DomainElementType.PRVElementManager);

			if (LoadDirectedNodeTopology(Domain.DomainElementType.PBVElementManager) != 0) 
				return LoadDirectedNodeTopology(Domain.DomainElementType.PBVElementManager);

			if (LoadDirectedNodeTopology(Domain.DomainElementType.PSVElementManager) != 0) 
				return LoadDirectedNodeTopology(Domain.DomainElementType.PSVElementManager);

			if (LoadDirectedNodeTopology(Domain.DomainElementType.FCVElementManager) != 0) 
				return LoadDirectedNodeTopology(Domain.DomainElementType.FCVElementManager);

			if (LoadDirectedNodeTopology(Domain.DomainElementType.TCVElementManager) != 0) 
				return LoadDirectedNodeTopology(Domain.DomainElementType.TCVElementManager);

			if (LoadDirectedNodeTopology(Domain.DomainElementType.GPVElementManager) != 0) 
				return LoadDirectedNodeTopology(Domain.DomainElementType.GPVElementManager);

			if (LoadDirectedNodeTopology(Domain.DomainElementType.OrificeBetweenTwoPipes) != 0) 
				return LoadDirectedNodeTopology(Domain.DomainElementType.OrificeBetweenTwoPipes);

			if (LoadDirectedNodeTopology(Domain.DomainElementType.TurbineElementManager) != 0) 
				return LoadDirectedNodeTopology(Domain.DomainElementType.TurbineElementManager);

			if (LoadDirectedNodeTopology(Domain.DomainElementType.ValveWithLinearAreaChange) != 0) 
				return LoadDirectedNodeTopology(Domain.DomainElementType.ValveWithLinearAreaChange);

			// Rating-curve fake GPV topology is loaded before the air valve fake PSVs, which
			// matches RatingCurveIndexOffset coming before AirValveFakePSVIndexOffset.
			if (LoadRatingCurveFakeTopology() != 0)
				return LoadRatingCurveFakeTopology();

			// The offset is copied to a local so that PSV1 can advance it by ref. PSV2 then starts
			// where PSV1 finished, and the property value itself is left unchanged.
			int airValveFakePSVIndexOffset = AirValveFakePSVIndexOffset;
			if (LoadAirValveFakePSV1Topology(ref airValveFakePSVIndexOffset) != 0)
				return LoadAirValveFakePSV1Topology(ref airValveFakePSVIndexOffset);
            
			if (LoadAirValveFakePSV2Topology(airValveFakePSVIndexOffset) != 0)
				return LoadAirValveFakePSV2Topology(airValveFakePSVIndexOffset);
            
			if (LoadTopFillTankFakePSVTopology() != 0)
				return LoadTopFillTankFakePSVTopology();

			if (LoadTopFillTankFakeTCVTopology() != 0)
				return LoadTopFillTankFakeTCVTopology();

			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.LoadingPipeTopology"]);
			HmIDCollection pipeIDs = m_pipeIDs;
			// Pipe topology uses the start and stop node dictionaries exposed by StartNodeDic and
			// StopNodeDic.
			if (LoadPipeTopology(pipeIDs, StartNodeDic, StopNodeDic) != 0) 
				return LoadPipeTopology(pipeIDs, StartNodeDic, StopNodeDic);
            
			// A large-object-heap collection is requested after pipe topology, which is typically
			// the largest topology block.
			AsynchronousLargeObjectHeapCollect();
            
			if (LoadHydrantFakeLateralTopology() != 0) 
				return LoadHydrantFakeLateralTopology();

			// Lateral Backlink Topology
			if (LoadDirectedNodeTopology(Domain.DomainElementType.LateralLinkElementManager) != 0) 
				return LoadDirectedNodeTopology(Domain.DomainElementType.LateralLinkElementManager);
            
			// Same pattern as the fake PSVs: P1 advances the local offset, and P2 is placed from
			// where P1 stopped.
			int airValveFakePipeIndexOffset = AirValveFakePipeIndexOffset;
			if (LoadAirValveFakeP1Topology(ref airValveFakePipeIndexOffset) != 0) 
				return LoadAirValveFakeP1Topology(ref airValveFakePipeIndexOffset);
            
			if (LoadAirValveFakeP2Topology(airValveFakePipeIndexOffset) != 0)
				return LoadAirValveFakeP2Topology(airValveFakePipeIndexOffset);
            
			// Bypass and top-fill fake pipes are placed from their offset properties, not from a
			// running index.
			if (LoadAirValveFakeBypassPipeTopology(AirValveFakeBypassPipeIndexOffset) != 0)
				return LoadAirValveFakeBypassPipeTopology(AirValveFakeBypassPipeIndexOffset);
            
			if (LoadTopFillTankFakePipeTopology(TopFillTankFakePipeIndexOffset) != 0)
				return LoadTopFillTankFakePipeTopology(TopFillTankFakePipeIndexOffset);

			return 0;
		}

		/// <summary>
		/// Builds a DirectedNode for each check valve with a wye, then loads all of their special
		/// node IDs. An empty input adds nothing and returns zero.
		/// </summary>
		protected int LoadCheckValveWithWyeSpecialNodeIDs(HmIDCollection checkValveWithWyeIDs, ref int indexOffset)
		{
			if(checkValveWithWyeIDs.Count > 0)
			{
				HmIDCollection specialIDs = null;
				// specialIDs holds two node IDs per check valve, in input order.
				GetDirectedNodeSpecialIDs(checkValveWithWyeIDs, ref specialIDs);
				// The loop is one-based so that i*2-2 and i*2-1 pick each valve's pair: valve 1
				// uses entries 0 and 1, and valve 3 uses entries 4 and 5.
				for(int i = 1; i <= checkValveWithWyeIDs.Count; i++)
				{
					int id = checkValveWithWyeIDs[i - 1];
					int pipeWithWyeID = m_checkValveInfo.GetPipeWithWye(id);
					DirectedNode newDirectedNode =
						new DirectedNode(
						id, specialIDs[(i * (2)) - (2)], specialIDs[(i * (2)) - (1)], pipeWithWyeID);
					
					// Keyed by check valve ID; the pipe with the wye is stored with the node pair.
					m_directedNodes.Add(id, newDirectedNode);
				}
				
				// All special nodes are registered in one call, which advances the shared node
				// indexOffset by ref.
				int retVal = LoadNodeIDsBasic(specialIDs, ref indexOffset);
				if (retVal != 0)
					return retVal;
			}	
			
			return 0;
		}

		#endregion

		/// <summary>
		/// Builds a tracing network and reports isolated nodes and links as well as elements
		/// that cannot flow from their start node to their stop node.
		/// </summary>
		protected override void CheckFullTopology()
		{
			// These three start as empty collections, so the reporting loops below still have
			// something to walk if building the network or the search throws.
			Syrofen.Support.Support.HmIDCollection ctoEdge = new Syrofen.Support.Support.HmIDCollection();
			Syrofen.Support.Support.HmIDCollection isolatedPipes = new Syrofen.Support.Support.HmIDCollection();
			Syrofen.Support.Support.HmIDCollection isolatedNodes = new Syrofen.Support.Support.HmIDCollection();
			Syrofen.NetworkBuilder.Water.IdahoNetworkBuilder networkBuilder = null;
			HmiIdahoNetwork hmiNetwork = null;
			Syrofen.Network.Algorithm.HmiWaterIsolatedElementSearch sAlg = null;
			// Tells the catch blocks whether the failure happened while the tracing network was
			// still being built.
			bool buildingNetwork = true;
			
			try
			{
				UpdateEngineLoadFeedback(TextManager.Current["hcp.info.BuildingTracingNetwork"]);
				networkBuilder = new IdahoNetworkBuilder(m_domainDataSet);
				hmiNetwork = networkBuilder.CreateTracingNetwork();
				// Edges without an end node are taken from the builder before the isolation search
				// runs. They are reported as elements that cannot flow from start node to stop
				// node.
				ctoEdge = networkBuilder.EdgesWithoutEndNode;
        
				UpdateEngineLoadFeedback(TextManager.Current["hcp.info.SearchingForIsolatedElements"]);
				buildingNetwork = false;
				sAlg = new Syrofen.Network.Algorithm.HmiWaterIsolatedElementSearch(hmiNetwork);
				sAlg.Run();

				isolatedNodes = sAlg.IsolatedNodes;
				isolatedPipes = sAlg.IsolatedPipes;
			}
			catch (System.OutOfMemoryException)
			{
				if (buildingNetwork)
					UpdateEngineLoadFeedback(TextManager.Current["hcp.info.BuildingTracingNetwork"]);

				ValidationError(m_engineInput.GetActiveAlternativeID("HMIDataSetTopology"), MessageKeys.PressureEngineTopologicalValidationOutOfMemory);
			}
			catch (System.Exception)
			{
				if (buildingNetwork)
					UpdateEngineLoadFeedback(TextManager.Current["hcp.info.BuildingTracingNetwork"]);
				
				ValidationError(m_engineInput.GetActiveAlternativeID("HMIDataSetTopology"), MessageKeys.PressureEngineFailedTopologicalValidation);
			}

			try
			{
				// Reports edges without an end node one by one. After the 101st, a scenario-level
				// summary is added and the method returns, so no isolated nodes or pipes are
				// reported in that case.
				if (ctoEdge != null)
				{
					int edgeErrorCount = 0;
					for (int edgeCount = 0; edgeCount < ctoEdge.Count; ++edgeCount)
					{   	
						++edgeErrorCount;
						ValidationError(ctoEdge[edgeCount], MessageKeys.IdahoPressureEngineElementCannotFlowFromStartNodeToStopNode);
						if (edgeErrorCount > 100)
						{
							ValidationError(m_engineInput.ActiveScenario, MessageKeys.IdahoPressureEngineMore100ElementsCannotFlowFromStartNodeToStopNode);
							return;
						}
					}
				}

				// Isolated nodes and pipes share one counter. For example, 80 nodes and 30 pipes
				// give all 80 node errors, then 21 pipe errors, and the summary comes when the
				// counter reaches 101.
				int errorCount = 0; 
				for (int nodeCount = 0; nodeCount < isolatedNodes.Count; ++nodeCount)
				{
					++errorCount;
					ValidationError(isolatedNodes[nodeCount], MessageKeys.PressureEngineIsolatedNode);
					if (errorCount > 100)
					{
						ValidationError(m_engineInput.ActiveScenario, MessageKeys.PressureEngineMoreThan100DisconnectedElements);
						return;
					}
				}
				for (int linkCount = 0; linkCount < isolatedPipes.Count; ++linkCount)
				{
					++errorCount;
					ValidationError(isolatedPipes[linkCount], MessageKeys.PressureEngineIsolatedPipe);
					if (errorCount > 100)
					{
						ValidationError(m_engineInput.ActiveScenario, MessageKeys.PressureEngineMoreThan100DisconnectedElements);
						return;
					}
				}
			}
			finally
			{
				// Releasing the network is wrapped on its own, so a null network or a release
				// failure does not hide the validation results. The references are then dropped
				// and the large object heap is compacted.
				try { hmiNetwork.ReleaseNetworkObjects(); }
				catch(System.Exception) {}
				networkBuilder = null; 
				hmiNetwork = null;
				sAlg = null;

				AsynchronousLargeObjectHeapCollect();
			}
		}

		#region Hydraulics

		protected override void LoadLiquidProperties()
		{
			// Liquid viscosity, specific gravity and minimum pressure are read under the same
			// engine name that CalcOptionEngineName returns.
			LoadLiquidProperties("EpaNetEngine", "EpaNetEngine_LiquidKinematicViscosity", "EpaNetEngine_LiquidSpecificGravity", "EpaNetEngine_MinPossiblePressure");
		}

		#endregion

		#region Methods: Element Loading Helpers
    
		/// <summary>
		/// Any exception while reading the flushing boundary valves is swallowed and null is
		/// returned, so callers must handle a null collection.
		/// </summary>
		protected Domain.ICollectionFieldListManager GetFlushingBoundaryValvesCollection()
		{
			Domain.ICollectionFieldListManager boundaryValveListManager = null;
			try
			{
				boundaryValveListManager = (Domain.ICollectionFieldListManager)m_engineInput.GetSystemRecordValue("Flushing", "FlushingBoundaryValves");
			}
			catch(System.Exception)
			{}
			
			return boundaryValveListManager;
		}
		
		#endregion

		#region Initializing the Output ResultSet
    
		/// <summary>
		/// Nothing is prepared for fire-flow or flushing runs.
		/// </summary>
		protected unsafe void InitializeOutputResultSet()
		{
			if (GetShouldLoadFireFlow() || GetShouldLoadFlushing())
				return;

			WtrcNE.StandardAuxiliaryOutputManager* auxMgr = Module1.GetStandardAuxiliaryOutput(Module1.GetResultOutputManager());
			// The auxiliary output is reset first. It is then enabled only if any of its flags,
			// offset, size, index or count is still positive after the reset.
			Module1.ResetAuxiliaryBase((WtrcNE.AuxiliaryOutputManagerBase*)auxMgr);
			if (Module1.GetAuxiliaryBaseFlags((WtrcNE.AuxiliaryOutputManagerBase*)auxMgr) > 0 ||
				Module1.GetAuxiliaryBaseOffset((WtrcNE.AuxiliaryOutputManagerBase*)auxMgr) > 0 ||
				Module1.GetAuxiliaryBaseSize((WtrcNE.AuxiliaryOutputManagerBase*)auxMgr) > 0 || 
				Module1.GetAuxiliaryBaseIndex((WtrcNE.AuxiliaryOutputManagerBase*)auxMgr) > 0 ||
				Module1.GetAuxiliaryBaseCount((WtrcNE.AuxiliaryOutputManagerBase*)auxMgr) > 0)
			{
				Module1.SetAuxiliaryBaseEnabled((WtrcNE.AuxiliaryOutputManagerBase*)auxMgr, true);
			}
		}
		
		#endregion

		#region Validation

		protected override void ValidateFixedHeadAndConstantFlowVSPMix()
		{
			// Raised once per scenario, when at least one fixed-head and at least one fixed-flow
			// variable-speed pump or battery have both been loaded.
			if (m_loadedAFixedHeadVSPOrVSPB && m_loadedAFixedFlowVSPOrVSPB)
				//Error: FixedFlowVSP is not allowed in a system that also contains FixedHeadVSP or a FixedHeadVSPB
				ValidationError(m_engineInput.ActiveScenario, MessageKeys.PressureEngineCannotModelFixedHeadAndFlowPumpsInSameScenario);
		}

		protected override void ValidateTopFillTankConnections()
		{
			// Each failing tank gets one error per check, so a tank that fails both checks is
			// reported twice.
			List<int> failedConnections = m_topFillTankInfo.GetTankIDsThatFailMinimumPipesConnected();
			for (int i = 0; i < failedConnections.Count; i++)
			{
				ValidationError(failedConnections[i], MessageKeys.PressureEngineTopFillTankNotEnoughPipesConnected);
			}

			failedConnections = m_topFillTankInfo.GetTankIDsWhoseInletPipeIsNotConnectedToTheTank();
			for (int i = 0; i < failedConnections.Count; i++)
			{
				ValidationError(failedConnections[i], MessageKeys.PressureEngineTopFillTankSpecifiedInletPipeIsNotConnectedToTank);
			}
		}

		protected override void TankConditionValidationError(int conditionID)
		{
			// The error is attached to the control condition's ID, not to the tank.
			ValidationError(conditionID, MessageKeys.PressureEngineInvalidTankControlCondition);
		}

    protected override Support.Support.HmIDCollection GetPDDSelectionSetIDs()
    {
      // The result is cached after the first call, including the empty result, so later changes to
      // the PDD selection set are not picked up.
      if (m_pddSelectionSetIDs != null)
        return m_pddSelectionSetIDs;

      int pddSelectionSetID = GetPDDSelectionSetID();

      // A selection set ID of zero yields an empty collection here; the fire-flow getters instead
      // treat zero as "all elements".
      if (pddSelectionSetID == 0)
      {
        m_pddSelectionSetIDs = new Support.Support.HmIDCollection();
      }
      else
      {
        // Capacity is sized for every junction and hydrant. Junction IDs are added first, then
        // hydrant IDs.
        m_pddSelectionSetIDs = new Support.Support.HmIDCollection(JunctionCount + HydrantCount);
        m_pddSelectionSetIDs.AddRange(m_engineInput.GetSelectionSetIDs(pddSelectionSetID, (int)DomainElementType.IdahoJunctionElementManager));
        m_pddSelectionSetIDs.AddRange(m_engineInput.GetSelectionSetIDs(pddSelectionSetID, (int)DomainElementType.IdahoHydrantElementManager));
      }

      return m_pddSelectionSetIDs;
    }

    protected Support.Support.HmIDCollection GetFireFlowSelectionSetIDs()
    {
      Support.Support.HmIDCollection idCol = new Syrofen.Support.Support.HmIDCollection();
      // Built fresh on each call. With no selection set (ID zero) every junction and hydrant is
      // used; otherwise only those in the set.
      int selSetID = GetFireFlowSelectionSetID();

      if (selSetID == 0)
      {
        idCol.AddRange(m_engineInput.GetElementIDs(Domain.ModelingElementType.DomainElement, (int)Domain.DomainElementType.IdahoJunctionElementManager));
        idCol.AddRange(m_engineInput.GetElementIDs(Domain.ModelingElementType.DomainElement, (int)Domain.DomainElementType.IdahoHydrantElementManager));
      }
      else
      {
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.IdahoJunctionElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.IdahoHydrantElementManager));
      }

      return idCol;
    }

    protected Support.Support.HmIDCollection GetFireFlowPipeSetSelectionSetIDs()
    {
      Support.Support.HmIDCollection idCol = new Syrofen.Support.Support.HmIDCollection();
      // With no pipe selection set, every pipe in the model is included.
      int selSetID = GetFireFlowPipeSetSelectionSetID();
      if (selSetID == 0)
      {
        idCol.AddRange(m_engineInput.GetElementIDs(Domain.ModelingElementType.DomainElement, (int)Domain.DomainElementType.IdahoPipeElementManager));
      }
      else
      {
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.IdahoPipeElementManager));
      }

      return idCol;
    }

    protected Support.Support.HmIDCollection GetFireFlowAuxiliarySelectionSetNodeIDs()
    {
      Support.Support.HmIDCollection idCol = new Syrofen.Support.Support.HmIDCollection();
      // Unlike the fire-flow node set, a zero ID gives an empty list. Otherwise the set is
      // filtered over ten node kinds, each added as its own group in the order listed.
      int selSetID = GetFireFlowAuxiliarySelectionSetID();
      if (selSetID != 0)
      {
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.IdahoJunctionElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.IdahoHydrantElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.IdahoTankElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.IdahoReservoirElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.DischargeToAtmosphere));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.SurgeTank));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.AirValveElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.PeriodicHeadFlow));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.HydropneumaticTankElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.ConventionalTank));
      }

      return idCol;
    }
    
    protected Support.Support.HmIDCollection GetFireFlowAuxiliarySelectionSetLinkIDs()
    {
      Support.Support.HmIDCollection idCol = new Syrofen.Support.Support.HmIDCollection();
      // Covers thirteen link kinds, pipes first; a zero selection set ID returns an empty
      // collection.
      int selSetID = GetFireFlowAuxiliarySelectionSetID();
      if (selSetID != 0)
      {
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.IdahoPipeElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.StandardPumpElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.VariableSpeedPumpBatteryElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.PRVElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.PSVElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.PBVElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.FCVElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.TCVElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.GPVElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.LateralLinkElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.TurbineElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.OrificeBetweenTwoPipes));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.ValveWithLinearAreaChange));
      }

      return idCol;
    }

    protected Support.Support.HmIDCollection GetOutputSelectionSetNodeIDs()
    {
      Support.Support.HmIDCollection idCol = new Syrofen.Support.Support.HmIDCollection();
      // Uses the same ten node kinds as the auxiliary fire-flow set, but reads the output
      // selection set.
      int selSetID = GetOutputSelectionSetID();
      if (selSetID != 0)
      {
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.IdahoJunctionElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.IdahoHydrantElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.IdahoTankElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.IdahoReservoirElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.DischargeToAtmosphere));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.SurgeTank));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.AirValveElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.PeriodicHeadFlow));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.HydropneumaticTankElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.ConventionalTank));
      }

      return idCol;
    }

    protected Support.Support.HmIDCollection GetOutputSelectionSetLinkIDs()
    {
      Support.Support.HmIDCollection idCol = new Syrofen.Support.Support.HmIDCollection();
      // Uses the same thirteen link kinds as the auxiliary link set, applied to the output
      // selection set; zero gives an empty list.
      int selSetID = GetOutputSelectionSetID();
      if (selSetID != 0)
      {
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.IdahoPipeElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.StandardPumpElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.VariableSpeedPumpBatteryElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.PRVElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.PSVElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.PBVElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.FCVElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.TCVElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.GPVElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.LateralLinkElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.TurbineElementManager));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.OrificeBetweenTwoPipes));
        idCol.AddRange(m_engineInput.GetSelectionSetIDs(selSetID, (int)Domain.DomainElementType.ValveWithLinearAreaChange));
      }

      return idCol;
    }

		#region Methods: Must be implemented in derived class

		/// <summary>
		/// Called on startup.  Initializes the NormalDemand fake loads for use by Extended Period Simulation.
		/// Derived classes should load these from any source that includes scheduled demand adjustments.
		/// (e.g. SCADA)
		/// </summary>
		protected virtual void LoadSCADANormalDemandAdjustments()
		{
		}

		/// <summary>
		/// Called on startup.  Initializes the UnitDemand fake loads for use by Extended Period Simulation.
		/// Derived classes should load these from any source that includes scheduled demand adjustments.
		/// (e.g. SCADA)
		/// </summary>
		protected virtual void LoadSCADAUnitDemandAdjustments()
		{
		}

		#endregion

		#region Methods: Should be overriden in derived class

		/// <summary>
		/// Determines whether to load the demands defined for the CustomerNodes.
		/// </summary>
		/// <returns><c>true</c> if demands are to be loaded; otherwise <c>false</c>.</returns>
		protected bool GetShouldLoadCustomerDemands()
		{
			// Customer demands are loaded whenever the model defines a CustomerNode element type,
			// whatever the element count.
			return m_engineInput.DomainElementTypeExists("CustomerNode");
		}
 
		protected override bool GetShouldLoadEPSTimeOptions()
		{
			// The choice depends on the calculation type. Extended-period style types return true,
			// and the two GGA types return false.
			switch (this.CalculationType)
			{
				case (int)Hydraulics.Integration.WaterCalculationType.ExtendedPeriod:
				case (int)Hydraulics.Integration.WaterCalculationType.SchedulingStudy:
				case (int)Hydraulics.Integration.WaterCalculationType.Extended40:
                case (int)Hydraulics.Integration.WaterCalculationType.DirectEpanetPassThrough:
				case (int)Hydraulics.Integration.WaterCalculationType.Combo:
					return true;
				case (int)Hydraulics.Integration.WaterCalculationType.GGASingle:
				case (int)Hydraulics.Integration.WaterCalculationType.GGAContinuous:
					return false;
				case (int)Hydraulics.Integration.WaterCalculationType.WaterConstituency:
					// For constituent runs the time analysis type decides. It is compared against
					// the GGA type values, where continuous means true and single means false; any
					// other value raises a validation error naming the field and returns false.
					int timeAnalysisType = this.TimeAnalysisType;
					switch (timeAnalysisType)
					{
						case (int)Hydraulics.Integration.WaterCalculationType.GGASingle:
							return false;
						case (int)Hydraulics.Integration.WaterCalculationType.GGAContinuous:
							return true;
						default:
							ValidationError(m_engineInput.ActiveScenario, Support.User.MessageKeys.PressureEngineInvalidFieldValue, "TimeAnalysisType");
							return false;
					}
				default:
					// An unknown calculation type raises a validation error on the active scenario
					// and disables EPS time options.
					ValidationError(m_engineInput.ActiveScenario, Support.User.MessageKeys.PressureEngineInvalidFieldValue, "CalculationType");
					return false;
			}
		}

		#region Methods: Calculation Option Loading Control

		#region Methods: Output Control on Startup

		/// <summary>
		/// Determines whether the NPSH curve for centrifugal pumps should be loaded.
		/// </summary>
		/// <returns><c>true</c> if the NPSH curve parameter options settings should be loaded; otherwise <c>false</c>.</returns>
		protected override bool GetShouldLoadNPSHCurve()
		{
      // The NPSH curve options are always loaded for this domain.
      return true;
		}
		#endregion

    #region Methods: Hydraulic Adjustment Control

    /// <summary>
    /// Derived classes may override this to load SCADA normal demand adjustments.
    /// </summary>
    /// <returns>True if the data should be loaded.</returns>
    protected virtual bool GetShouldLoadSCADANormalDemandAdjustments()
    {
      // While this returns false, LoadNormalDemands never calls LoadSCADANormalDemandAdjustments.
      return false;
    }
    
    /// <summary>
    /// Derived classes may override this to load SCADA unit demand adjustments.
    /// </summary>
    /// <returns>True if the data should be loaded.</returns>
    protected virtual bool GetShouldLoadSCADAUnitDemandAdjustments()
    {
      // While this returns false, LoadUnitDemands never calls LoadSCADAUnitDemandAdjustments.
      return false;
    }
		#endregion

		#endregion

	  #region Methods: Element Associations Loading Control

    /// <summary>
    /// Determines whether the given domain element type can carry demands.
    /// </summary>
    protected bool IsValidDemandNode(int domainElementType)
    {
      // Only junctions, hydrants, tanks and discharge-to-atmosphere elements can carry demands,
      // the same four types as ZeroDemandDomainElementTypes.
      return ((int)DomainElementType.IdahoJunctionElementManager == domainElementType || (int)DomainElementType.IdahoHydrantElementManager == domainElementType ||
              (int)DomainElementType.IdahoTankElementManager == domainElementType || (int)DomainElementType.DischargeToAtmosphere == domainElementType);
    }
    #endregion

    #endregion
		#endregion

    #region Methods: Overriden from BaseDomainFieldValuesManagerAdapter

    /// <summary>
    /// Method to handle operations that must occur before the true loading of modeling elements begins.
    /// </summary>
    protected override void BeforeLoadingModelingElements()
    {
      UpdateEngineLoadFeedback(TextManager.Current["hcp.info.PreLoadingPipeProperties"]);

      // Base preprocessing runs before the domain-specific passes. Flushing is preprocessed last,
      // after pipes, tanks and check valves.
      base.BeforeLoadingModelingElements();

      PreProcessReservoirs();
      PreProcessPipes(CalculationType);
      PreProcessDishargeToAtmospheres();
      PreProcessSurgeTanks();
      PreProcessHydroTanks();
      PreProcessCheckValves();
      PreProcessPeriodicHeadFlow();

			PreProcessFlushing();
    }

    /// <summary>
    /// Method to handle operations that must occur after all modeling elements have been loaded.
    /// </summary>
    protected override void AfterLoadingModelingElements()
    {
      // The output result set is prepared before the base finishing step. The pipe reader and pipe
      // IDs are then dropped, after which PipeCount and the pipe-based offsets can no longer be
      // read.
      InitializeOutputResultSet();

			base.AfterLoadingModelingElements();

			m_pipesDataReader = null;
			m_pipeIDs = null; 

			AsynchronousLargeObjectHeapCollect();
    }
    #endregion
    
		#region Properties : Actual Engine Requirements
		
		/// <summary>
		/// The pipe start and stop node maps are passed to LoadPipeTopology.
		/// </summary>
		protected Support.Support.IHmIDToObjectDictionary StartNodeDic { get {return m_startNodeDic;} }
        
		protected Support.Support.IHmIDToObjectDictionary StopNodeDic { get {return m_stopNodeDic;} }

		protected IDictionary<int, List<int>> PipeIsoValveDic
		{
			get
			{
				// Created on first read with an initial capacity of 20; maps a pipe ID to the
				// isolation valve IDs on that pipe.
				if (m_pipeToIsoValves == null)
					m_pipeToIsoValves = new Dictionary<int, List<int>>(20);
				return m_pipeToIsoValves;
			}
		}
        
		#endregion
    
		#region Methods
		#region Methods: Core

		#region Properties

		protected override string CalcOptionEngineName
		{
			// Engine name whose calculation-option fields are read; LoadLiquidProperties uses the
			// same prefix.
			get { return "EpaNetEngine"; }
		}

		protected override string TimeStepFieldName
		{
			get
			{
				return "EpsType_HydraulicTimeStep";
			}
		}

		#endregion

		#region Methods: Helper
    
		/// <summary>
		/// retrieve all the valid product IDs for a pressure calc in Water
		/// </summary>
		/// <returns></returns>
		private protected override int[] GetAllowedProductIDs()
		{
			// A new three-element array of fixed product IDs is returned on each call.
			return new int[3]{1248, 1249, 1225};
		}

		#endregion  
    
		#endregion

		#region Methods: Loading

		#region Methods: Physical - Overridden from DomainEngineAdapterImplBase

		private void LoadNormalDemands()
		{
			// Base demands are read as per-node collections of base flow and pattern.
			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.RetrievingDemands"]);
			Domain.ICrossElementFieldListManager loadDemands = m_engineInput.GetDomainCrossElementFieldListManager(
				"Demand", "IdahoDemandNode", "DemandCollection");
			Support.Support.IField nodeIDsField = loadDemands.Field("ElementID");
            
			Domain.IUnitizedField baseDemandField = (Domain.IUnitizedField)loadDemands.Field("DemandCollection_BaseFlow");
			Support.Support.IField patternIDsField = loadDemands.Field("DemandCollection_DemandPattern");
            
			// The working unit is set to cubic meters per day before the field is read, so
			// LoadDemandCollection receives flows in that unit.
			baseDemandField.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.CubicMetersPerDay;
            
			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.LoadingDemands"]);
			// Standard adjustments are loaded before SCADA adjustments, and both are loaded before
			// the demand collection that may use them.
			if (GetShouldLoadNormalDemandAdjustments())
				LoadNormalDemandAdjustments();

			if (GetShouldLoadSCADANormalDemandAdjustments())
				LoadSCADANormalDemandAdjustments();

			LoadDemandCollection(nodeIDsField, baseDemandField, patternIDsField);
			AsynchronousLargeObjectHeapCollect();
		}

		private void LoadUnitDemands()
		{
			// Mirrors LoadNormalDemands but adds the unit demand load ID field for each row.
			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.RetrievingUnitDemands"]);
			Domain.ICrossElementFieldListManager loadUnitDemands = m_engineInput.GetDomainCrossElementFieldListManager(
				"Demand", "IdahoDemandNode", 
				"UnitDemandLoadCollection");
			
			Support.Support.IField nodeIDsField = loadUnitDemands.Field("ElementID");
			Domain.IUnitizedField unitDemandsField = (Domain.IUnitizedField)loadUnitDemands.Field("UnitDemandLoadCollection_UnitDemandBaseFlow");
			Support.Support.IField unitDemandPatternsField = loadUnitDemands.Field("UnitDemandLoadCollection_UnitDemandPatternID");
			Support.Support.IField unitDemandLoadsField = loadUnitDemands.Field("UnitDemandLoadCollection_UnitDemandLoadID"); 
            
			// Unit demand base flows are also converted to cubic meters per day before loading.
			unitDemandsField.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.CubicMetersPerDay;

			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.LoadingUnitDemands"]);
			if (GetShouldLoadUnitDemandAdjustments())
				LoadUnitDemandAdjustments();

			if (GetShouldLoadSCADAUnitDemandAdjustments())
				LoadSCADAUnitDemandAdjustments();
            
			LoadUnitDemandCollection(nodeIDsField, unitDemandsField, unitDemandPatternsField, unitDemandLoadsField);

			AsynchronousLargeObjectHeapCollect();
		}

    /// <summary>
    /// FlushingData has properties that reference FlushingAreas and FlushingAreaGroups.
    /// NodeGroup and PipeGroup types are stored in these collections.
    /// NodeGroupFlushingNodes and PipeGroupFlushingPipes include these collections.
    /// </summary>
    /// <param name="loadPipeSetCollection"></param>
    /// <param name="pipeIDs"></param>
    /// <param name="nodeIDs"></param>
	  private void GetFlushingElementsOfInterestCollections(bool loadPipeSetCollection, HmIDCollection pipeIDs, HmIDCollection nodeIDs)
	  {
      // Flushing Of Interest node groups and pipe group collections
      string collectionName;
      // With loadPipeSetCollection true, the area-of-interest collection is read and pipes,
      // junctions and hydrants are kept. Otherwise the nodes-of-interest collection is read and
      // pipes are ignored.
      string elementIDFieldName;

      if (loadPipeSetCollection) 
      {
        collectionName = "FlushingAreaOfInterestCollection";
        elementIDFieldName = "FlushingAreaOfInterestCollection_ElementID";
      }
      else
      {
        collectionName = "FlushingNodesOfInterestCollection";
        elementIDFieldName = "FlushingNodesOfInterestCollection_ElementID";
      }

      Domain.ICollectionFieldListManager collectionManager = (Domain.ICollectionFieldListManager)m_engineInput.GetSystemRecordValue(
         "Flushing", collectionName);

      Support.Support.IField elementIDField = collectionManager.Field(elementIDFieldName);

      if (collectionManager.Count > 0)
      {
        for (int i = 0; i < collectionManager.Count; ++i)
        {
          int discoveredElementID = 0;
          // Entries are validated only when a flushing area is current; otherwise
          // discoveredElementID stays zero and the entry is skipped.
          if (CurrentFlushingAreaID > 0)
            discoveredElementID = ValidateReferencedElement(
              elementIDField.GetValue(i),
              ModelingElementType.SelectionSet,
              CurrentFlushingAreaID,
              MessageKeys.PressureEngineFlushingDeletedOrInactiveElementOfInterest,
              MessageKeys.PressureEngineFlushingUndefinedElementOfInterest);

          if (discoveredElementID > 0)
          {
            DomainElementType domainElementType = (DomainElementType)m_engineInput.GetDomainElementTypeID(discoveredElementID);
            // Any element type other than pipe, junction or hydrant is dropped without a message.
            switch (domainElementType)
            {
              case DomainElementType.IdahoPipeElementManager:
                if (loadPipeSetCollection)
                  pipeIDs.Add(discoveredElementID);
                break;
              case DomainElementType.IdahoJunctionElementManager:
              case DomainElementType.IdahoHydrantElementManager:
                nodeIDs.Add(discoveredElementID);
                break;
            }
          }
        }
      }
      else
      {
        // An empty collection is an error only for the area-of-interest case, and only when a
        // flushing area is current.
        if (loadPipeSetCollection)
        {
          if (CurrentFlushingAreaID > 0)
            ValidationError(CurrentFlushingAreaID, MessageKeys.PressureEngineFlushingEmptyAreaOfInterest);
        }
      }
	  }

		private unsafe void CreateDistributionValidationWarning(int customerID, double startNodeFactor, DomainElementType nodeType, int nodeID, int pipeID)
		{
			// When validating, a warning is issued with four values: the start node factor shown
			// as a percent, the localized node type name, and the node and pipe labels. Otherwise
			// the engine's input error list is compacted.
			if (IsValidating)
			{
				object[] objValues = new object[]{startNodeFactor, 
																						TextManager.Current[nodeType.ToString()],
																						GetElementLabel(nodeID),
																						GetElementLabel(pipeID)};

				Syrofen.Support.Units.Unit[] displayUnits = new Support.Units.Unit[]
				{Syrofen.Support.Units.Unit.UnitlessPercent, Syrofen.Support.Units.Unit.None, Syrofen.Support.Units.Unit.None, Syrofen.Support.Units.Unit.None};
			
				string[] databaseUnits = new string[]  {"percent", "none", "none", "none"};

				ValidationWarning(customerID, MessageKeys.LateralFactorShouldBeAccountedForByNode, objValues, displayUnits, databaseUnits);
			}
			else
				Module1.CompactInputErrors(Module1.GetInputErrorsManager());
		}

		private Support.Support.IHmIDToObjectDictionary BuildCustomerToLateralMap()
		{
			// Built once and cached. The map is keyed by customer node ID with the supplying
			// lateral ID as value. Laterals are checked by stop node first, then by start node.
			if (m_customerLateralDic == null)
			{ 
				int nodeCount = m_engineInput.GetDomainElementCount("CustomerNode");
				m_customerLateralDic = Support.Library.DictionaryLibrary.NewHmIDToObjectDictionary(nodeCount);

				Support.Support.IHmIDToObjectDictionary hydtList = null;

				// Stop-node pass: a tap node or junction at the stop end is accepted. A customer
				// node there is warned about and the lateral is recorded in hydtList; any other
				// type is an error.
				Support.Support.IHmIDToObjectDictionaryEnumerator lateralToCustomerEnum = LateralStopNodeIds.GetEnumerator(); 
				hydtList = Support.Library.DictionaryLibrary.NewHmIDToObjectDictionary(LateralCount);
				while (lateralToCustomerEnum.MoveNext())
				{
					int lateralID = lateralToCustomerEnum.Int32Key;

					int customerLinkDemandNodeID = ValidateReferencedElement(
						lateralToCustomerEnum.Value, ModelingElementType.DomainElement, lateralID, 
						MessageKeys.IdahoLateralLinkTopologyStopNodeElementNotFound,
						MessageKeys.IdahoLateralLinkTopologyStopNodeElementNotFoundXY, false); 

					// A zero result means the referenced stop node could not be resolved, and the
					// lateral is skipped in this pass.
					if (customerLinkDemandNodeID != 0)
					{
						DomainElementType type = (DomainElementType)m_engineInput.GetElementType(customerLinkDemandNodeID);
						switch (type)
						{
							case Domain.DomainElementType.TapNodeElementManager:
							case Domain.DomainElementType.IdahoJunctionElementManager:
								break;

							case Domain.DomainElementType.CustomerNodeElementManager:
								ValidationWarning(lateralID, MessageKeys.LateralLinkStopNodeIsJunction);
                
								// track for general lateral facility validation in the start node pass
								if (!hydtList.Contains(lateralID))
									hydtList.Add(lateralID, null);
								break;

							default:
								ValidationError(lateralID, MessageKeys.PressureEngineLateralConnectedToInvalidNodeType);
								break;
						}
					}
				}
              
				// Start-node pass: a customer node at the start end is mapped to this lateral. A
				// second lateral to the same customer only warns, and the first mapping is kept.
				Support.Support.IHmIDToObjectDictionaryEnumerator customerToLateralEnum =  LateralStartNodeIds.GetEnumerator(); 
				while (customerToLateralEnum.MoveNext())
				{
					int lateralID = customerToLateralEnum.Int32Key;
					int customerLinkDemandNodeID = ValidateReferencedElement(
						customerToLateralEnum.Value, ModelingElementType.DomainElement, lateralID, 
						MessageKeys.IdahoLateralLinkTopologyStopNodeElementNotFound,
						MessageKeys.IdahoLateralLinkTopologyStopNodeElementNotFoundXY, false); 

					if (customerLinkDemandNodeID != 0)
					{
						DomainElementType type = (DomainElementType)m_engineInput.GetElementType(customerLinkDemandNodeID);
						switch (type)
						{
							case Domain.DomainElementType.CustomerNodeElementManager:
								if (m_customerLateralDic.Contains(customerLinkDemandNodeID))
									ValidationWarning(customerLinkDemandNodeID, MessageKeys.IdahoLateralLinkDuplicateSupply);
								else
									m_customerLateralDic.Add(customerLinkDemandNodeID, lateralID); 
								break;
                
							// A junction or tap node at the start end gets a warning, unless the
							// lateral was already recorded in hydtList during the stop-node pass.
							// For example, a lateral from junction J2 to customer C2 is warned
							// about once and leaves C2 unmapped.
							case Domain.DomainElementType.TapNodeElementManager:
								if(!hydtList.Contains(lateralID))
									ValidationWarning(lateralID, MessageKeys.PressureEngineLateralWithJunctionAsStartNode);
								break;
                
							case Domain.DomainElementType.IdahoJunctionElementManager:
                if(!hydtList.Contains(lateralID))
                  ValidationWarning(lateralID, MessageKeys.PressureEngineLateralWithJunctionAsStartNode);
								break;
                
							default:
								ValidationError(lateralID, MessageKeys.PressureEngineLateralConnectedToInvalidNodeType);
								break;
						}
					}
				}
			}
      
			return m_customerLateralDic;
		}

		private void LoadLateralTopology()
		{
      // Both fields come from the topology alternative, so the alternative name is repeated, one
      // per field.
      string[] alternativeNames = new string[]{"HMIDataSetTopology", "HMIDataSetTopology"};
      string[] fieldNames = new string[]{"HMITopologyStartNodeID", "HMITopologyStopNodeID"};

		  Domain.IFieldCollectionDataReader lateralTopologyReader = 
        m_engineInput.GetDomainElementDataReader("HMIBaseLink_TopologyQuery", "LateralLink", alternativeNames, fieldNames);
            
			// Both caches are filled together, so reading either LateralStartNodeIds or
			// LateralStopNodeIds loads both.
			m_lateralStartNodeIds =
				(Support.Support.IHmIDToObjectDictionary)lateralTopologyReader.GetValues("HMITopologyStartNodeID");
			m_lateralStopNodeIds =
				(Support.Support.IHmIDToObjectDictionary)lateralTopologyReader.GetValues("HMITopologyStopNodeID");
		}

		private Support.Support.IHmIDToObjectDictionary ReferenceNodeLinkDic
		{
			get
			{
				// Read once from the isolation valve topology, and the reader is disposed
				// immediately after its values are taken.
				if (m_referenceNodeLinkDic == null)
				{
          string[] fieldNames = new string[] { "HMITopologyReferenceNodeLinkID" };
					Domain.IAlternativeRecordDataReader valveReader = m_engineInput.GetDomainElementDataReader(
            "HMIDataSetTopology", "PressureIsolationValve", fieldNames);
            
					m_referenceNodeLinkDic = (Support.Support.IHmIDToObjectDictionary)valveReader.GetValues("HMITopologyReferenceNodeLinkID");

					valveReader.Dispose();
				}
				
				return m_referenceNodeLinkDic; 
			}
		}

		private Support.Support.HmIDCollection IsolationValveIDs
		{
			get
			{
        // Filled on first read with every pressure isolation valve in the model, and reused
        // afterwards.
        if (m_isolationValveIDs == null)
        {
          m_isolationValveIDs = new Support.Support.HmIDCollection();
          m_isolationValveIDs.AddRange(m_engineInput.GetElementIDs(Domain.ModelingElementType.DomainElement, (int)Domain.DomainElementType.PressureIsolationValveElementManager));
        }

        return m_isolationValveIDs;
			}
		}

		private Support.Support.IHmIDToObjectDictionary LateralStartNodeIds
		{
			get 
			{
				// Any null cache triggers LoadLateralTopology, which fills start and stop node IDs
				// together.
				if(m_lateralStartNodeIds == null)
				{
					LoadLateralTopology();
				}
				return m_lateralStartNodeIds;
			}
		}

		private Support.Support.IHmIDToObjectDictionary LateralStopNodeIds
		{
			get 
			{
				if(m_lateralStopNodeIds == null)
				{
					LoadLateralTopology();
				}
				return m_lateralStopNodeIds;
			}
		}

		private Support.Support.IHmIDToObjectDictionary InitialStatusDic 
		{ 
			get { return m_initialStatusDic; }
		}
        
		#endregion

		#endregion

		#region Fields

		protected SortedList m_normalDemandAdjustments;
		protected SortedList m_unitDemandAdjustments;

		/// <summary>
		/// The pipes reader and pipe ID list live only during loading; AfterLoadingModelingElements
		/// sets both to null.
		/// </summary>
		private Domain.IFieldCollectionDataReader m_pipesDataReader;
		private Support.Support.HmIDCollection m_pipeIDs;
		private SortedList m_roughnessAdjustments;

		/// <summary>
		/// Per-kind helper objects built during preprocessing. The count getters and fake-link
		/// loaders read them.
		/// </summary>
		private SurgeTankInfo m_surgeTankInfo;
		private HydroTankInfo m_hydroTankInfo;
		private CheckValveInfo m_checkValveInfo;
		private PeriodicHeadFlowInfo m_periodicHeadFlowInfo;
		private DischargeToAtmosphereInfo m_dischargeToAtmosphereInfo;

		private Support.Support.IHmIDToObjectDictionary m_rendatiaPatternDic;
		private Support.Support.IHmIDToObjectDictionary m_startNodeDic;
		private Support.Support.IHmIDToObjectDictionary m_stopNodeDic;
		private Support.Support.IHmIDToObjectDictionary m_referenceNodeLinkDic;
		private Support.Support.IHmIDToObjectDictionary m_initialStatusDic;
		private Support.Support.HmIDCollection m_isolationValveIDs;
		/// <summary>
		/// Lazily created by PipeIsoValveDic.
		/// </summary>
		private IDictionary<int, List<int>> m_pipeToIsoValves; // key pipeID

		/// <summary>
		/// Lazily filled by LoadLateralTopology and consumed by BuildCustomerToLateralMap.
		/// </summary>
		private Support.Support.IHmIDToObjectDictionary m_lateralStartNodeIds;
		private Support.Support.IHmIDToObjectDictionary m_lateralStopNodeIds;
		/// <summary>
		/// Cached result of BuildCustomerToLateralMap: customer node ID mapped to lateral ID.
		/// </summary>
		private Support.Support.IHmIDToObjectDictionary m_customerLateralDic;

		private int m_currentFlushingAreaID;
		private int m_calculationType;

		#endregion
		#endregion

	}
}
