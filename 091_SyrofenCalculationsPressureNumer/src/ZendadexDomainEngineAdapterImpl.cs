/*
 * Connects a sewer-network domain model to the shared pressure numerical engine by overriding the
 * hooks of DomainEngineAdapterImplBase. It reports element counts and link index offsets so the
 * base class can size the engine arrays, then loads node and link IDs, elevations, topology,
 * inflow and sanitary loads, and decides which control rules are loaded, warned about or
 * validated. Pressure-network features this domain lacks, such as hydrants, valves, reservoirs,
 * surge and hydro tanks, fire flow, PDD, water quality and flushing, are turned off with zero
 * counts, empty results or false flags. Node and link indices are handed out in sequence through
 * ref counters, so the load order in each method must match the counts and offsets declared here.
 * Load methods return 0 on success, and a nonzero result ends the step that produced it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.Pressure;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public partial class ZendadexDomainEngineAdapterImpl : DomainEngineAdapterImplBase
	{
		#region Private Member Variables

		private HmIDToObjectHashtable m_upstreamPipeInfo;
		private Hashtable m_patternSetups;
		private int m_hydrographPatternID;

		#endregion
		#region Public Methods
        /// <summary>
        /// The body is empty, so the baseline velocities passed in are not stored or used by this
        /// adapter.
        /// </summary>
        public override void SetBaselineMaximumVelocities(IDictionary baselineMaximumVelocities)
        {
        }

        /// <summary>
        /// Returns null, not an empty array, so callers get no fire-flow node list;
        /// GetShouldLoadFireFlow also returns false for this domain.
        /// </summary>
        public override int[] GetFireFlowNodeIndices()
        {
            int[] indexArray = null;
            return indexArray;
        }
		#endregion
		#region Protected Properties

		/// <summary>
		/// Message key map ID the base class uses when a suction-side variable speed pump control
		/// node is not a tank.
		/// </summary>
		protected override int PressureEngineSuctionSideVSPControlNodeMustBeTankMessageKeyMapId
		{
			get { return MessageKeyMapIDs.PressureEngineSuctionSideVSPControlNodeMustBeTankMessageKeyMapID; }
		}

		/// <summary>
		/// Message key map ID the base class uses when a variable speed pump battery has a
		/// multipoint curve.
		/// </summary>
		protected override int PressureEngineVSPBMultipointCurveMessageKeyMapId
		{
			get { return MessageKeyMapIDs.PressureEngineVSPBMultipointCurveMessageKeyMapID; }
		}

		/// <summary>
		/// Stored control elements plus two extra control slots for each pump; for example, 10
		/// controls and 3 pumps give 10 + 3 * 2 = 16 slots.
		/// </summary>
		protected override int ControlCount
		{
			get { return m_engineInput.GetSupportElementCount(SupportElementTypes.IdahoControl) + PumpCount * 2; }
		}

		protected override int JunctionCount
		{
			get { return m_engineInput.GetDomainElementCount(DomainElementTypes.PressureJunction); }
		}

		/// <summary>
		/// A count of 0 here and in the other zero-count overrides tells the base class that this
		/// domain has none of that element kind, so no engine array slots are reserved for it.
		/// </summary>
		protected override int HydrantCount
		{
			get { return 0; }
		}

		protected override int HydrantWithLateralLossCount
		{
			get { return 0; }
		}

		protected override int TransitionCount
		{
			get { return m_engineInput.GetDomainElementCount(DomainElementTypes.JunctionChamber); }
		}

		protected override int ManholeCount
		{
			get { return m_engineInput.GetDomainElementCount(DomainElementTypes.Manhole); }
		}

		protected override int CatchBasinCount
		{
			get { return m_engineInput.GetDomainElementCount(DomainElementTypes.CatchBasin); }
		}

		protected override int OutfallCount
		{
			get { return m_engineInput.GetDomainElementCount(DomainElementTypes.Outfall); }
		}

		protected override int RatingCurveCount
		{
			get { return 0; }
		}

		protected override int SurgeTankJunctionCount
		{
			get { return 0; }
		}

		protected override int HydroTankJunctionCount
		{
			get { return 0; }
		}

		protected override int PeriodicHeadFlowJunctionCount
		{
			get { return 0; }
		}

		protected override int AirValveCount
		{
			get { return m_engineInput.GetDomainElementCount(DomainElementTypes.AirValve); }
		}

		protected override int CheckValveCount
		{
			get { return 0; }
		}

		protected override int OrificeCount
		{
			get { return 0; }
		}

		protected override int TurbineCount
		{
			get { return 0; }
		}

		protected override int ValveWithLinearAreaChangeCount
		{
			get { return 0; }
		}

		protected override int RuptureDiskCount
		{
			get { return 0; }
		}

		protected override int DischargeToAtmosphereCount
		{
			get { return 0; }
		}

		protected override int SavSrvCount
		{
			get { return 0; }
		}

		/// <summary>
		/// Wet wells are the only elements counted as engine tanks.
		/// </summary>
		protected override int TankCount
		{
			get { return m_engineInput.GetDomainElementCount(DomainElementTypes.WetWell); }
		}

		protected override int SurgeTankTankCount
		{
			get { return 0; }
		}

		protected override int HydroTankTankCount
		{
			get { return 0; }
		}

		protected override int PeriodicHeadFlowReservoirCount
		{
			get { return 0; }
		}

		protected int SurgeTankCount
		{
			get { return 0; }
		}

		protected int HydroTankCount
		{
			get { return 0; }
		}

		protected int PeriodicHeadFlowCount
		{
			get { return 0; }
		}

		protected override int PipeCount
		{
			get { return m_engineInput.GetDomainElementCount(DomainElementTypes.PressurePipe); }
		}

		protected override int LateralCount
		{
			get { return 0; }
		}

		protected override int ValveCount
		{
			get { return 0; }
		}

		protected override int ReservoirCount
		{
			get { return 0; }
		}

		protected override int IsolationValveCount
		{
			get { return 0; }
		}

		/// <summary>
		/// One hydrograph slot for each sanitary load hydrograph and each inflow load hydrograph.
		/// </summary>
		protected override int HydrographCount
		{
			get { return SanitaryLoadHydrographCount + InflowLoadHydrographCount; }
		}

		protected override int TopFillTankFakePipeCount
		{
			get { return 0; }
		}

		protected override int TopFillTankFakeJunctionCount
		{
			get { return 0; }
		}

		protected override int TopFillTankFakeTCVCount
		{
			get { return 0; }
		}

		protected override int TopFillTankFakePSVCount
		{
			get { return 0; }
		}

		/// <summary>
		/// Sized from pressure junctions only, although ZeroDemandDomainElementTypes also lists wet
		/// wells.
		/// </summary>
		protected override int ZeroDemandApproximateCount
		{
			get { return JunctionCount; }
		}

		/// <summary>
		/// Element types the base class checks for zero demand: pressure junctions and wet wells.
		/// </summary>
		protected override DomainElementType[] ZeroDemandDomainElementTypes
		{
			get
			{
				return new DomainElementType[] {DomainElementType.PressureJunctionElementManager, DomainElementType.WetWellElementManager};
			}
		}

		protected override int EngineLoadingFeedBackStepCount
		{
			get { return 25; }
		}

		/// <summary>
		/// Link layout begins with the valve, pump, pump battery pump, orifice, turbine and
		/// linear-area valve blocks, followed by the air valve fake PSVs, pipes, fake pipes and
		/// fake bypass pipes. With 4 pumps, 2 battery pumps, 3 fake PSVs, 100 pipes and 6 fake
		/// pipes, the fake PSVs start at 6, the pipes at 9, the fake pipes at 109 and the bypass
		/// pipes at 115. LoadLinkIDs fills the blocks in this same order.
		/// </summary>
		protected override int PipeIndexOffset
		{
			get { return AirValveFakePSVIndexOffset + AirValveFakePSVCount; }
		}

		/// <summary>
		/// Every term except PumpCount and PumpBatteryPumpCount is 0 in this adapter, so the fake
		/// PSVs come straight after the pump links.
		/// </summary>
		protected override int AirValveFakePSVIndexOffset
		{
			get
			{
				return
					ValveCount + PumpCount + PumpBatteryPumpCount + OrificeCount + TurbineCount + ValveWithLinearAreaChangeCount;
			}
		}

		protected override int AirValveFakePipeIndexOffset
		{
			get { return PipeIndexOffset + PipeCount; }
		}

		protected override int AirValveFakeBypassPipeIndexOffset
		{
			get { return AirValveFakePipeIndexOffset + AirValveFakePipeCount; }
		}

		/// <summary>
		/// No top-fill tank fake elements exist, so their offsets are 0, which matches their zero
		/// counts.
		/// </summary>
		protected override int TopFillTankFakePipeIndexOffset
		{
			get { return 0; }
		}

		protected override int TopFillTankFakePSVIndexOffset
		{
			get { return 0; }
		}

		protected override int TopFillTankFakeTCVIndexOffset
		{
			get { return 0; }
		}

		#endregion
		#region Protected Methods

		/// <summary>
		/// Installs an empty TopFillTankInfo so no top-fill tank fake elements are generated, in
		/// line with the zero top-fill counts.
		/// </summary>
		protected override void PreProcessTanks()
		{
			m_topFillTankInfo = new TopFillTankInfo();
		}

		/// <summary>
		/// Builds a HydrantInfo for zero hydrants, which agrees with HydrantCount.
		/// </summary>
		protected override void PreProcessHydrants()
		{
			m_hydrantInfo = new HydrantInfo(0);
		}

		/// <summary>
		/// Takes the native engine's global-variable pointer from Module1.tls_pGlobalVars and
		/// passes it to initreport together with wSBit, hSBit and junctionIsFixedFireFlowModel, all
		/// three set to 1. The pointer is used only inside the unsafe block.
		/// </summary>
		protected override void InitializeReport()
		{
			unsafe
            {
                GlobalVariables* pGlobalVars = Module1.tls_pGlobalVars;
                sbyte wSBit = 1;
                sbyte hSBit = 1;
                sbyte junctionIsFixedFireFlowModel = 1;
                Module1.initreport(pGlobalVars, wSBit, hSBit, junctionIsFixedFireFlowModel);
            }
        }

		/// <summary>
		/// Calculation-option field that holds the friction method.
		/// </summary>
		protected override string FrictionMethodFieldName
		{
			get { return "PressureFrictionMethod"; }
		}

		/// <summary>
		/// Calculation-option engine name. LoadLiquidProperties also passes it when it reads the
		/// liquid fields.
		/// </summary>
		protected override string CalcOptionEngineName
		{
			get { return "IxsalioProductEngine"; }
		}

		/// <summary>
		/// The time step is read from the hydrologic time-step field.
		/// </summary>
		protected override string TimeStepFieldName
		{
			get { return "EpsType_HydrologicTimeStep"; }
		}

		/// <summary>
		/// Constant-flow variable speed pump batteries are reported as unsupported for this domain.
		/// </summary>
		protected override bool SupportsConstantFlowVSPB
		{
			get
			{
                return false;
            }
		}

		/// <summary>
		/// Assigns engine node indices in a fixed sequence: junctions, air valves, air valve fake
		/// junctions, pump and pump-battery directed nodes, vspcn nodes, transitions, manholes,
		/// catch basins, outfalls, then wet wells. LoadNodePhysical walks the same sequence, so
		/// both methods must be changed together. The first loader that returns nonzero ends the
		/// method with that code.
		/// </summary>
		protected override int LoadNodeIDs()
		{
			HmIDCollection junctionIDs = null;
			HmIDCollection airValveIDs = null;
			HmIDCollection fakeJunctionIDs = null;
			HmIDCollection pumpIDs = null;
			HmIDCollection pumpBatteryIDs = null;
			HmIDCollection transitionIDs = null;
			HmIDCollection manholeIDs = null;
			HmIDCollection catchBasinIDs = null;
			HmIDCollection outfallIDs = null;
			HmIDCollection wetWellIDs = null;
			HmIDCollection vspcnIDs = null;
			IAlternativeRecordDataReader dataReader = null;
			IHmIDToObjectDictionary descendantLinkIDValues = null;

			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.RetrievingNodeIds"]);
			// Node counts are loaded before any IDs, because the ID loaders write into slots sized
			// from these counts.
			LoadNodeCounts();
			junctionIDs = m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.PressureJunctionElementManager);
			// Records a per-kind count under a text label. Fake junctions, pumps, pump batteries
			// and vspcn nodes are loaded below but are not recorded here.
			AddElementTypeCount("Junction Count", junctionIDs.Count);
			airValveIDs = m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.AirValveElementManager);
			AddElementTypeCount("Air Valve Count", airValveIDs.Count);
			fakeJunctionIDs = m_airValveInfo.GetFakeJunctionIDs();
			pumpIDs = m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.PumpElementManager);
			pumpBatteryIDs = m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.VariableSpeedPumpBatteryElementManager);
			transitionIDs = m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.JunctionChamberElementManager);
			AddElementTypeCount("Transition Count", transitionIDs.Count);
			manholeIDs = m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.ManholeElementManager);
			AddElementTypeCount("Manhole Count", manholeIDs.Count);
			catchBasinIDs = m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.CatchBasinElementManager);
			AddElementTypeCount("Catch Basin Count", catchBasinIDs.Count);
			outfallIDs = m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.OutfallElementManager);
			AddElementTypeCount("Outfall Count", outfallIDs.Count);
			wetWellIDs = m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.WetWellElementManager);
			AddElementTypeCount("Wet Well Count", wetWellIDs.Count);
			vspcnIDs = GetVspcnIDs();
			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.LoadingJunctionIds"]);

			// junctionIndex is passed by ref, so each loader continues where the previous one
			// stopped. With 50 junctions, 2 air valves and 4 fake junctions, the pump nodes start
			// at index 56.
			int junctionIndex = 0;
			int loadResult = 0;
			if ((loadResult = LoadJunctionIDs(junctionIDs, ref junctionIndex)) != 0) return loadResult;
			if ((loadResult = LoadJunctionIDs(airValveIDs, ref junctionIndex)) != 0) return loadResult;
			if ((loadResult = LoadJunctionIDs(fakeJunctionIDs, ref junctionIndex)) != 0) return loadResult;
			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.LoadingDirectedNodeIds"]);
			// A storm-sewer model's pump is a point node (139), which holds no HMITopologyDownstreamLinkID:
			// its downstream link is the pressure pipe it starts, read from the pipes' start nodes.
			dataReader = m_engineInput.GetDomainElementDataReader("HMIDataSetTopology", DomainElementTypes.PressurePipe,
				new string[] {DomainFieldNames.HMITopologyStartNodeID});
			// Maps each pipe's start node ID (the key) to that pipe's ID (the value). Pipes with
			// no start node are skipped, and if two pipes start at the same node, the pipe read
			// last replaces the earlier entry.
			descendantLinkIDValues = new HmIDToObjectHashtable();
			foreach (DictionaryEntry pipeStart in dataReader.GetValues(DomainFieldNames.HMITopologyStartNodeID))
				if (pipeStart.Value != null) descendantLinkIDValues[(int)pipeStart.Value] = pipeStart.Key;
			// Pumps and pump batteries take their downstream link from the map built above.
			if ((loadResult = LoadDirectedNodeSpecialNodeIDs(descendantLinkIDValues, pumpIDs, ref junctionIndex)) != 0)
				return loadResult;
			if ((loadResult = LoadDirectedNodeSpecialNodeIDs(descendantLinkIDValues, pumpBatteryIDs, ref junctionIndex)) != 0)
				return loadResult;
			// The remaining node kinds need no linked data and are numbered in order.
			if ((loadResult = LoadNodeIDsBasic(vspcnIDs, ref junctionIndex)) != 0) return loadResult;
			if ((loadResult = LoadNodeIDsBasic(transitionIDs, ref junctionIndex)) != 0) return loadResult;
			if ((loadResult = LoadNodeIDsBasic(manholeIDs, ref junctionIndex)) != 0) return loadResult;
			if ((loadResult = LoadNodeIDsBasic(catchBasinIDs, ref junctionIndex)) != 0) return loadResult;
			if ((loadResult = LoadNodeIDsBasic(outfallIDs, ref junctionIndex)) != 0) return loadResult;
			if ((loadResult = LoadNodeIDsBasic(wetWellIDs, ref junctionIndex)) != 0) return loadResult;

			dataReader.Dispose();

			return 0;
		}

		/// <summary>
		/// Assigns link indices in the same block order as the offset properties: standard pumps,
		/// variable speed pump battery links, air valve fake PSVs, pipes, fake pipes, then fake
		/// bypass pipes. linkIndex is shared through ref, so moving a block means changing the
		/// matching offset.
		/// </summary>
		protected override int LoadLinkIDs()
		{
			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.RetrievingLinkIds"]);
			LoadLinkCounts();

			HmIDCollection pipeIDs = m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.PressurePipeElementManager);
			HmIDCollection fakePipeIDs = m_airValveInfo.GetFakePipeIDs();
			HmIDCollection fakeBypassPipeIDs = m_airValveInfo.GetFakeBypassPipeIDs();
			HmIDCollection pumpIDs = m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.PumpElementManager);

			HmIDCollection touchScreenPumpBatteryIDs = m_engineInput.GetElementIDs(ModelingElementType.DomainElement,
				(int)DomainElementType.VariableSpeedPumpBatteryElementManager);
			HmIDCollection fakeAirValveBoundaryPSV = m_airValveInfo.GetFakePSVIDs();

			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.LoadingPumpIds"]);
			int linkIndex = 0;
			int loadResult = 0;
			if ((loadResult = LoadLinkIDsBasic(pumpIDs, ref linkIndex)) != 0) return loadResult;
			// The pump battery links follow the standard pumps so that together they fill the pump
			// and battery-pump block that comes before AirValveFakePSVIndexOffset.
			LoadVSPBLinkIDs(touchScreenPumpBatteryIDs, ref linkIndex);

			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.LoadingPipeIds"]);
			if ((loadResult = LoadLinkIDsBasic(fakeAirValveBoundaryPSV, ref linkIndex)) != 0) return loadResult;
			if ((loadResult = LoadLinkIDsBasic(pipeIDs, ref linkIndex)) != 0) return loadResult;
			if ((loadResult = LoadLinkIDsBasic(fakePipeIDs, ref linkIndex)) != 0) return loadResult;
			if ((loadResult = LoadLinkIDsBasic(fakeBypassPipeIDs, ref linkIndex)) != 0) return loadResult;

			return 0;
		}

		protected override int LoadNodePhysical()
		{
			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.RetrievingNodePhysicalProperties"]);
			// Junctions and air valves use their own elevation fields. Gravity-node invert
			// elevations serve transitions, manholes, catch basins and outfalls, and base
			// directed-node inverts serve pumps and pump batteries. Every value is read in the
			// elevation unit.
			IAlternativeRecordDataReader junctionDataReader = m_engineInput.GetDomainElementDataReader("Physical",
				DomainElementTypes.PressureJunction, new string[] {DomainFieldNames.Physical_PressureJunctionElevation});
			IHmIDToDoubleDictionary junctionElevationValues = (IHmIDToDoubleDictionary)
                junctionDataReader.GetValues(DomainFieldNames.Physical_PressureJunctionElevation, DomainUnitIndices.Elevation);
			IAlternativeRecordDataReader airValveDataReader = m_engineInput.GetDomainElementDataReader("Physical",
				DomainElementTypes.AirValve, new string[] {DomainFieldNames.Physical_AirValveElevation});
			IHmIDToDoubleDictionary airValveElevationValues = (IHmIDToDoubleDictionary)
                airValveDataReader.GetValues(DomainFieldNames.Physical_AirValveElevation, DomainUnitIndices.Elevation);

			IAlternativeRecordDataReader directedNodeDataReader = m_engineInput.GetDomainElementDataReader("Physical",
				DomainElementTypes.GravityNode, new string[] {DomainFieldNames.Physical_InvertElevation});
			IHmIDToDoubleDictionary directedNodeElevationValues = (IHmIDToDoubleDictionary)
				directedNodeDataReader.GetValues(DomainFieldNames.Physical_InvertElevation, DomainUnitIndices.Elevation);

			IAlternativeRecordDataReader directedBaseNodeDataReader = m_engineInput.GetDomainElementDataReader("Physical",
				DomainElementTypes.BaseDirectedNode,
				new string[] {DomainFieldNames.Physical_InvertElevation});
			IHmIDToDoubleDictionary directedBasedNodeElevationValues = (IHmIDToDoubleDictionary)
                directedBaseNodeDataReader.GetValues(DomainFieldNames.Physical_InvertElevation, DomainUnitIndices.Elevation);

			HmIDCollection junctionIDs = m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.PressureJunctionElementManager);
			HmIDCollection airValveIDs = m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.AirValveElementManager);
			HmIDCollection fakeAirValveFakeJunctionIDs = m_airValveInfo.GetFakeJunctionIDs();

			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.LoadingNodePhysicalProperties"]);
			// nodeToProcess follows the node index order from LoadNodeIDs. The air valve fake
			// junctions are given air valve elevations.
			int nodeToProcess = 0;
			LoadJunctionPhysical(junctionElevationValues, junctionIDs, ref nodeToProcess);
			LoadJunctionPhysical(airValveElevationValues, airValveIDs, ref nodeToProcess);
			LoadFakeAirValveJunctionPhysical(airValveElevationValues, ref nodeToProcess);

			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.LoadingDirectedNodePhysicalProperties"]);
			// The directed-node loaders do not receive nodeToProcess, so the counter is moved past
			// their slots by hand below.
			LoadDirectedNodePhysical(directedBasedNodeElevationValues, DomainElementType.PumpElementManager);
			LoadDirectedNodePhysical(directedBasedNodeElevationValues, DomainElementType.VariableSpeedPumpBatteryElementManager);

			// Skips two node slots for each valve, pump, pump battery and HAMMERDirectedNodeCount
			// element. For example, 56 nodes so far plus 3 pumps and 1 battery (with ValveCount 0)
			// moves the counter to 56 + 6 + 2 = 64.
			nodeToProcess += (ValveCount * 2) + (PumpCount * 2) + (PumpBatteryCount * 2) + HAMMERDirectedNodeCount * 2;

			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.LoadingSourceNodePhysicalProperties"]);
			// sourceNodeIndex is a second running index for the source-like node kinds. It starts
			// at 0 and is shared by the six loaders below, while nodeToProcess keeps counting
			// overall node slots.
			int sourceNodeIndex = 0;
			// vspcn nodes read junction elevations, and the other two inputs are passed as null.
			LoadVspcnPhysical(junctionElevationValues, null, null, ref nodeToProcess, ref sourceNodeIndex);
			LoadTransitionPhysical(ref nodeToProcess, ref sourceNodeIndex, directedNodeElevationValues);
			LoadManholePhysical(ref nodeToProcess, ref sourceNodeIndex, directedNodeElevationValues);
			LoadCatchBasinPhysical(ref nodeToProcess, ref sourceNodeIndex, directedNodeElevationValues);
			LoadOutfallPhysical(ref nodeToProcess, ref sourceNodeIndex, directedNodeElevationValues);
			// Wet wells get no elevation dictionary from this method.
			LoadWetWellPhysical(ref nodeToProcess, ref sourceNodeIndex);

            junctionDataReader.Dispose();
			airValveDataReader.Dispose();
			directedNodeDataReader.Dispose();
			directedBaseNodeDataReader.Dispose();

			// Clearing the references before AsynchronousLargeObjectHeapCollect lets the large ID
			// collections be reclaimed when it runs.
			junctionIDs = null;
			airValveIDs = null;
			AsynchronousLargeObjectHeapCollect();

			return 0;
        }

		/// <summary>
		/// Loads are read only when GetShouldLoadEPSTimeOptions is true. Otherwise the method
		/// returns success without loading any inflow or sanitary loads. Inflows are loaded before
		/// sanitary loads.
		/// </summary>
		protected override int LoadNodeDemands()
		{
			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.LoadingDemands"]);

			if (!GetShouldLoadEPSTimeOptions()) return 0;
			LoadInflows();
			LoadSanitaryLoads();

			return 0;
		}

		/// <summary>
		/// Each of these overrides returns 0, which reports success with nothing loaded for
		/// features this domain does not model.
		/// </summary>
		protected override int LoadCustomerDemands()
		{
			return 0;
		}

		protected override void CheckTankDemandsForEpanetCompatibilityWarning()
		{
		}

		protected override int LoadNodePDD()
		{
			return 0;
		}

		protected override int LoadNodeWaterQuality()
		{
			return 0;
		}

		protected override int LoadDirectedNodeWaterQuality()
		{
			return 0;
		}

		protected override int LoadNodeFireFlow()
		{
			return 0;
		}

		/// <summary>
		/// Pump elevations come from base directed-node invert elevations. linkToProcess and
		/// elevationIndex are shared by the standard pump and pump battery loaders so that battery
		/// data follows the pump data. The air valve fake PSVs keep a separate table index that
		/// starts at 0.
		/// </summary>
		protected override int LoadLinkPhysical()
		{
			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.RetrievingLinkPhysicalProperties"]);
			IAlternativeRecordDataReader dataReader = m_engineInput.GetDomainElementDataReader("Physical",
				DomainElementTypes.BaseDirectedNode, new string[] {DomainFieldNames.Physical_InvertElevation});
			IHmIDToDoubleDictionary elevationValues = (IHmIDToDoubleDictionary)
                dataReader.GetValues(DomainFieldNames.Physical_InvertElevation, DomainUnitIndices.Elevation);

			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.LoadingPumpPhysicalProperties"]);
			int linkToProcess = 0;
			int elevationIndex = 0;
			int airValveFakePSVTableIndex = 0;
			if (LoadStandardPumpPhysical(elevationValues, ref linkToProcess, ref elevationIndex) != 0)
				return LoadStandardPumpPhysical(elevationValues, ref linkToProcess, ref elevationIndex);
			if (LoadPumpBatteryPhysical(elevationValues, ref linkToProcess, ref elevationIndex) != 0)
				return LoadPumpBatteryPhysical(elevationValues, ref linkToProcess, ref elevationIndex);

			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.LoadingPipePhysicalProperties"]);
			if (LoadAirValveFakePSVPhysical(ref linkToProcess, ref airValveFakePSVTableIndex) != 0)
				return LoadAirValveFakePSVPhysical(ref linkToProcess, ref airValveFakePSVTableIndex);
			if (LoadPipePhysical() != 0) return LoadPipePhysical();
			if (LoadAirValveFakePipePhysical() != 0) return LoadAirValveFakePipePhysical();
			if (LoadAirValveFakeBypassPipePhysical() != 0) return LoadAirValveFakeBypassPipePhysical();

			dataReader.Dispose();

			return 0;
        }

		/// <summary>
		/// Builds link endpoints in the LoadLinkIDs order: pumps, pump batteries and fake lag
		/// pumps, then air valve fake PSVs, pipes, fake pipes and fake bypass pipes. Each fake
		/// block starts its table index at its own offset property.
		/// </summary>
		protected override int LoadLinkTopology()
		{
			IAlternativeRecordDataReader pipeDataReader = null;
			string[] fieldNames = null;
			IHmIDToObjectDictionary inletIDValues = null;
			IHmIDToObjectDictionary outletIDValues = null;
			HmIDCollection pipeIDs = null;

			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.LoadingPumpTopology"]);
			if (LoadDirectedNodeTopology(DomainElementType.PumpElementManager) != 0) return LoadDirectedNodeTopology(DomainElementType.PumpElementManager);
			if (LoadDirectedNodeTopology(DomainElementType.VariableSpeedPumpBatteryElementManager) != 0)
				return LoadDirectedNodeTopology(DomainElementType.VariableSpeedPumpBatteryElementManager);
			if (LoadFakeLagPumpTopology() != 0) return LoadFakeLagPumpTopology();

			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.LoadingPipeTopology"]);
			// PSV1 topology advances the index by ref, and PSV2 receives the advanced value, so
			// the second PSV of each pair is written after all first PSVs.
			int airValveFakePSVTableIndex = AirValveFakePSVIndexOffset;
			if (LoadAirValveFakePSV1Topology(ref airValveFakePSVTableIndex) != 0)
				return LoadAirValveFakePSV1Topology(ref airValveFakePSVTableIndex);
			if (LoadAirValveFakePSV2Topology(airValveFakePSVTableIndex) != 0)
				return LoadAirValveFakePSV2Topology(airValveFakePSVTableIndex);
			pipeIDs = m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.PressurePipeElementManager);
			fieldNames = new string[2];
			fieldNames[0] = DomainFieldNames.HMITopologyStartNodeID;
			fieldNames[1] = DomainFieldNames.HMITopologyStopNodeID;
			// Pipe inlets and outlets come from the topology start and stop node fields of each
			// pressure pipe.
			pipeDataReader = m_engineInput.GetDomainElementDataReader("HMIDataSetTopology", DomainElementTypes.PressurePipe,
				fieldNames);
			inletIDValues = (IHmIDToObjectDictionary) pipeDataReader.GetValues(DomainFieldNames.HMITopologyStartNodeID);
			outletIDValues = (IHmIDToObjectDictionary) pipeDataReader.GetValues(DomainFieldNames.HMITopologyStopNodeID);
			int pipeTopologyResult = LoadPipeTopology(pipeIDs, inletIDValues, outletIDValues);
			// The reader is disposed before the result is checked, so it is released even when
			// pipe topology fails.
			pipeDataReader.Dispose();
			if (pipeTopologyResult != 0)
				return pipeTopologyResult;
			inletIDValues = null;
			outletIDValues = null;
			AsynchronousLargeObjectHeapCollect();

			// Fake pipe P1 topology advances the index by ref, and P2 continues from where P1
			// ended, following the same pattern as the PSVs.
			int airValveFakePipeTableIndex = AirValveFakePipeIndexOffset;
			if (LoadAirValveFakeP1Topology(ref airValveFakePipeTableIndex) != 0)
				return LoadAirValveFakeP1Topology(ref airValveFakePipeTableIndex);
			if (LoadAirValveFakeP2Topology(airValveFakePipeTableIndex) != 0)
				return LoadAirValveFakeP2Topology(airValveFakePipeTableIndex);

			int airValveFakeBypassTableIndex = AirValveFakeBypassPipeIndexOffset;

			if (LoadAirValveFakeBypassPipeTopology(airValveFakeBypassTableIndex) != 0)
				return LoadAirValveFakeBypassPipeTopology(airValveFakeBypassTableIndex);


			return 0;
		}

		protected override int LoadIsolationValves()
		{
			return 0;
		}

		protected override void CheckFullTopology()
		{
			// Only the basic orphaned-node check is run for this domain.
			CheckForOrphanedNodesBasic();
		}

		protected override int LoadFlushing()
		{
			return 0;
		}

		protected override void LoadLiquidProperties()
		{
			// Reads viscosity, specific gravity and minimum possible pressure from the fields
			// named in the call, under this adapter's calculation-option engine name.
			LoadLiquidProperties(CalcOptionEngineName,
                DomainFieldNames.DarcyWeisbachType_KinematicViscosity,
                DomainFieldNames.EpaNetEngine_LiquidSpecificGravity,
				DomainFieldNames.EpaNetEngine_MinPossiblePressure);
		}

		protected override void LoadOutputSelectionSet()
		{
		}

		protected override int LoadReactionOptions()
		{
			return 0;
		}

		protected override int LoadTraceOptions()
		{
			return 0;
		}

		protected override int LoadRelativeClosurePattern(int patternId)
		{
			return 0;
		}

		protected override void CheckMotorEfficiencyCurve(int pumpDefinitionID)
		{
		}

		protected override void ValidateFixedHeadAndConstantFlowVSPMix()
		{
			// Raises one validation error against the active scenario when both a fixed-head and a
			// fixed-flow variable speed pump or battery have been loaded.
			if (m_loadedAFixedHeadVSPOrVSPB && m_loadedAFixedFlowVSPOrVSPB)
			{
				ValidationError(m_engineInput.ActiveScenario, MessageKeys.PressureEngineCannotModelFixedHeadAndFlowPumpsInSameScenario,
					MessageKeyMapIDs.MessageParametersDefaultMessageKeyMapID);
			}
		}

		protected override void ValidateTopFillTankConnections()
		{
		}

		/// <summary>
		/// Invalid tank control conditions are reported with the wet well message, because wet
		/// wells are the tanks here.
		/// </summary>
		protected override void TankConditionValidationError(int conditionID)
		{
			ValidationError(conditionID, MessageKeys.PressureEngineInvalidWetWellControlCondition,
				MessageKeyMapIDs.PressureEngineTanksMessageKeyMapID);
		}

		protected override int GetPDDSelectionSetID()
		{
			return 0;
		}

		protected override HmIDCollection GetPDDSelectionSetIDs()
		{
			// Returns an empty collection, not null, so callers can enumerate it safely.
			return new HmIDCollection();
		}

		protected override bool GetShouldLoadFlushing()
		{
			return false;
		}

		protected override bool GetShouldLoadPDD()
		{
			return false;
		}

		protected override bool GetShouldLoadFireFlow()
		{
			return false;
		}

		protected override bool GetShouldConsiderDirectedNodesInSystemPressureConstraint()
		{
			return false;
		}

		protected override bool GetShouldLoadNPSHCurve()
		{
			return false;
		}

		protected override void BeforeLoadingModelingElements()
		{
			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.PreLoadingPipeProperties"]);
			// The base preparation runs first, and pipe crowns are processed after it.
			base.BeforeLoadingModelingElements();
			PreProcessPipeCrowns();
			return;
		}

		protected override int LoadControls()
		{
			// Adds the pump operational data result to the base control result, so the return
			// value is 0 when both parts return 0.
			int errorFlaggedID = base.LoadControls();
			errorFlaggedID += LoadPumpOperationalData();
			return errorFlaggedID;
		}

		/// <summary>
		/// Two cases are rejected before the base rule applies: a non-element condition with an
		/// invalid action, and an element condition with both the condition and the action invalid.
		/// For example, an element condition with an invalid condition but a valid action goes on
		/// to the base rule.
		/// </summary>
		protected override bool SimpleControlShouldBeLoaded(bool isValidCondition, bool isValidAction, bool isElementCondition)
		{
			if (!isElementCondition && !isValidAction) return false;
			if (isElementCondition && !isValidCondition && !isValidAction) return false;
			return base.SimpleControlShouldBeLoaded(isValidCondition, isValidAction, isElementCondition);
		}

		/// <summary>
		/// After the same two rejections, a warning is given exactly when the base rule would not
		/// load the control, so a control that passes the filters is either loaded or warned about,
		/// never both.
		/// </summary>
		protected override bool SimpleControlShouldBeWarned(bool isValidCondition, bool isValidAction, bool isElementCondition)
		{
			if (!isElementCondition && !isValidAction) return false;
			if (isElementCondition && !isValidCondition && !isValidAction) return false;
			return !base.SimpleControlShouldBeLoaded(isValidCondition, isValidAction, isElementCondition);
		}

		/// <summary>
		/// Runs only while IsValidating is true. After the shared rejections, it returns true when
		/// the condition or the action is invalid. For example, an element condition with a valid
		/// condition and an invalid action is validated, but when both are invalid the control is
		/// rejected first.
		/// </summary>
		protected override bool SimpleControlShouldBeValidated(bool isValidCondition, bool isValidAction, bool isElementCondition)
		{
			if (!IsValidating) return false;
			if (!isElementCondition && !isValidAction) return false;
			if (isElementCondition && !isValidCondition && !isValidAction) return false;
			if (!isValidCondition || !isValidAction) return true;
			return false;
		}

		/// <summary>
		/// The logical-control version of the simple filter. Without an element condition, the
		/// control is dropped when both actions are invalid. With an element condition, it is
		/// dropped when the condition and both actions are invalid. Other combinations go to the
		/// base rule.
		/// </summary>
		protected override bool LogicalControlShouldBeLoaded(bool isValidCondition, bool isValidThenAction, bool isValidElseAction,
			bool isAtLeastOneElementCondition)
		{
			if (!isAtLeastOneElementCondition && !isValidThenAction && !isValidElseAction) return false;
			if (isAtLeastOneElementCondition && !isValidCondition && !isValidThenAction && !isValidElseAction) return false;
			return base.LogicalControlShouldBeLoaded(isValidCondition, isValidThenAction, isValidElseAction,
				isAtLeastOneElementCondition);
		}

		/// <summary>
		/// Uses the same two rejections, then warns exactly when the base loading rule returns
		/// false.
		/// </summary>
		protected override bool LogicalControlShouldBeWarned(bool isValidCondition, bool isValidThenAction, bool isValidElseAction,
			bool isAtLeastOneElementCondition)
		{
			if (!isAtLeastOneElementCondition && !isValidThenAction && !isValidElseAction) return false;
			if (isAtLeastOneElementCondition && !isValidCondition && !isValidThenAction && !isValidElseAction) return false;
			return !base.LogicalControlShouldBeLoaded(isValidCondition, isValidThenAction, isValidElseAction,
				isAtLeastOneElementCondition);
		}

		/// <summary>
		/// Returns true when validating and any one of the condition, then-action or else-action is
		/// invalid, after the shared rejections. For example, a valid condition and then-action
		/// with an invalid else-action is validated.
		/// </summary>
		protected override bool LogicalControlShouldBeValidated(bool isValidCondition, bool isValidThenAction, bool isValidElseAction,
			bool isAtLeastOneElementCondition)
		{
			if (!IsValidating) return false;
			if (!isAtLeastOneElementCondition && !isValidThenAction && !isValidElseAction) return false;
			if (isAtLeastOneElementCondition && !isValidCondition && !isValidThenAction && !isValidElseAction) return false;
			if (!isValidCondition || !isValidThenAction || !isValidElseAction) return true;
			return false;
		}

		/// <summary>
		/// Reads each pressure system node's inflow list through a cross-element field manager and
		/// passes the fields to LoadInflowCollection.
		/// </summary>
		private void LoadInflows()
		{
			IField elementIDField = null;
			IField isValidInflowTypeField = null;
			IUnitizedField inflowField = null;
			IField isValidHydrographIDField = null;
			IUnitizedField baseInflowField = null;
			IField inflowPatternField = null;

			ICrossElementFieldListManager inflowCollectionManager =
				m_engineInput.GetDomainCrossElementFieldListManager(DomainElementTypes.InfiltrationAndInflow,
                DomainElementTypes.PressureSystemNode,
                DomainFieldNames.InflowList);

			elementIDField = inflowCollectionManager.Field(DomainFieldNames.ElementID);
			isValidInflowTypeField = inflowCollectionManager.Field(DomainFieldNames.InflowType);
			inflowField =
				(IUnitizedField)inflowCollectionManager.Field(DomainFieldNames.FixedLoadType_FixedLoad);
			isValidHydrographIDField = inflowCollectionManager.Field(DomainFieldNames.HydrographLoadType_HydrographIndex);
			baseInflowField =
				(IUnitizedField)inflowCollectionManager.Field(DomainFieldNames.InflowPatternType_BaseInflow);
			inflowPatternField = inflowCollectionManager.Field(DomainFieldNames.InflowPatternType_InflowPattern);
			// The fixed inflow and base inflow fields are switched to the flow working unit before
			// the collection is read, so both values arrive in the same unit.
			inflowField.WorkingUnitIndex = DomainUnitIndices.Flow;
			baseInflowField.WorkingUnitIndex = DomainUnitIndices.Flow;

			LoadInflowCollection(elementIDField, isValidInflowTypeField, inflowField, isValidHydrographIDField,
				baseInflowField, inflowPatternField);
		}

		/// <summary>
		/// Reads each pressure system node's sanitary load list and passes the fields to
		/// LoadSanitaryLoadsCollection.
		/// </summary>
		private void LoadSanitaryLoads()
		{
			ICrossElementFieldListManager sanitaryLoadsManager =
				m_engineInput.GetDomainCrossElementFieldListManager(DomainElementTypes.SanitaryLoading,
                DomainElementTypes.PressureSystemNode,
                DomainFieldNames.SanitaryLoads);

			IField elementIDField = sanitaryLoadsManager.Field(DomainFieldNames.ElementID);
			IField isValidSanitaryLoadTypeField = sanitaryLoadsManager.Field(DomainFieldNames.LoadDefinition);
			IField sanitaryLoadIDField = sanitaryLoadsManager.Field(DomainFieldNames.SanitaryUnitLoadType_UnitSanitaryLoadId);
			IField sanitaryLoadingUnitField =
				sanitaryLoadsManager.Field(DomainFieldNames.SanitaryUnitLoadType_LoadingUnitNumber);
			IField hydrographIndexField = sanitaryLoadsManager.Field(DomainFieldNames.SanitaryHydrographType_HydrographIndex);
			IUnitizedField sanitaryBaseFlowField =
				(IUnitizedField)sanitaryLoadsManager.Field(DomainFieldNames.SanitaryPatternLoadType_SanitaryBaseFlow);
			IField patternIDField = sanitaryLoadsManager.Field(DomainFieldNames.SanitaryPatternLoadType_PatternID);
			// Only the sanitary base flow is unitized, and it is set to the flow unit before
			// loading.
			sanitaryBaseFlowField.WorkingUnitIndex = DomainUnitIndices.Flow;

			LoadSanitaryLoadsCollection(elementIDField, isValidSanitaryLoadTypeField, sanitaryLoadIDField,
				sanitaryLoadingUnitField, hydrographIndexField, sanitaryBaseFlowField, patternIDField);
		}

		#endregion
		#region Private Methods
        /// <summary>
        /// Restricts this adapter to the two license product IDs listed.
        /// </summary>
        private protected override int[] GetAllowedProductIDs()
        {
            return new int[] { (int)Syrofen.LicensingFacade.ProductId.Bentley_SewerCAD, (int)Syrofen.LicensingFacade.ProductId.Bentley_SewerGEMS };
        }
		#endregion
    }
}
