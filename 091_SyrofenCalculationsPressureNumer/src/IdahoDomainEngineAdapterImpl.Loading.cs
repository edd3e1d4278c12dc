/*
 * Loads a water model into the numerical pressure engine: calculation options, node and link IDs,
 * physical properties of nodes, pipes and valves, demands, isolation valves, and the hidden nodes
 * and links that stand in for composite elements. The option getters read the scenario's
 * calculation-options record by field name and convert with invariant culture. The Load overrides
 * push values into Engine by field name and index. Pre-processing builds per-run info objects and
 * caches pipe readers and topology dictionaries, which the ID and physical loaders read later, so
 * it has to run first. LoadNodeIDs assigns node indexes in a fixed group order, and the physical
 * loaders look those indexes up by element ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using MessageKeys = Syrofen.Support.User.MessageKeys;
using TextManager = Syrofen.Support.Support.TextManager;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	/// <summary>
	/// The water adapter's loading of a water model (the types and fields of the water schema):
	/// its options, node and link IDs, physical properties, demands and the hidden elements of its
	/// composite elements. Lengths are loaded in metres and flows in cubic metres per day.
	/// </summary>
	public partial class IdahoDomainEngineAdapterImpl
	{
		/// <summary>
		/// Node types loaded as plain junctions ahead of every other node group; hydrants take the
		/// same path as junctions.
		/// </summary>
		private static readonly DomainElementType[] s_junctionNodeTypes = new DomainElementType[]
		{
			DomainElementType.IdahoJunctionElementManager, DomainElementType.IdahoHydrantElementManager
		};

		/// <summary>
		/// Element types that sit between two links. LoadNodeIDs and LoadNodePhysical both walk
		/// this array in order, so its order is the order in which these types are loaded.
		/// </summary>
		private static readonly DomainElementType[] s_directedNodeTypes = new DomainElementType[]
		{
			DomainElementType.StandardPumpElementManager, DomainElementType.VariableSpeedPumpBatteryElementManager,
			DomainElementType.PRVElementManager, DomainElementType.PBVElementManager, DomainElementType.PSVElementManager,
			DomainElementType.FCVElementManager, DomainElementType.TCVElementManager, DomainElementType.GPVElementManager,
			DomainElementType.OrificeBetweenTwoPipes, DomainElementType.TurbineElementManager, DomainElementType.ValveWithLinearAreaChange
		};

		#region Options

		/// <summary>
		/// Exposes the base class's map id as the user-layer message key by a plain enum cast.
		/// </summary>
		protected override MessageKeys PressureEngineSuctionSideVSPControlNodeMustBeTankMessageKey
		{
			get { return (MessageKeys)PressureEngineSuctionSideVSPControlNodeMustBeTankMessageKeyMapId; }
		}

		protected override MessageKeys PressureEngineVSPBMultipointCurveMessageKey
		{
			get { return (MessageKeys)PressureEngineVSPBMultipointCurveMessageKeyMapId; }
		}

		/// <summary>
		/// Read from the calculation-options record on each access, not cached. RoughnessFieldName
		/// switches on the same value, so the engine's friction method and the pipe roughness field
		/// that is read stay in step.
		/// </summary>
		protected override int FrictionMethod
		{
			get { return Convert.ToInt32(m_engineInput.GetCalculationOptionsValue(CalcOptionEngineName, FrictionMethodFieldName), CultureInfo.InvariantCulture); }
		}

		protected override int Trials
		{
			get { return Convert.ToInt32(m_engineInput.GetCalculationOptionsValue(CalcOptionEngineName, "Trials"), CultureInfo.InvariantCulture); }
		}

		/// <summary>
		/// Read under the field name "Accuracy" with invariant culture, so a string value must use
		/// a dot as its decimal separator, e.g. "0.001".
		/// </summary>
		protected override double CalculationAccuracy
		{
			get { return Convert.ToDouble(m_engineInput.GetCalculationOptionsValue(CalcOptionEngineName, "Accuracy"), CultureInfo.InvariantCulture); }
		}

		/// <summary>
		/// Shared reader for the boolean options. Convert.ToBoolean takes a bool or the text
		/// "True"/"False" in any case, and a null value reads as false.
		/// </summary>
		private bool GetCalculationOptionFlag(string fieldName)
		{
			return Convert.ToBoolean(m_engineInput.GetCalculationOptionsValue(CalcOptionEngineName, fieldName), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Simple controls are loaded only when the model has at least one control.
		/// </summary>
		protected override bool GetShouldLoadSimpleControls() { return ControlCount > 0; }

		/// <summary>
		/// Patterns only matter over time, so pattern loading follows the extended-period flag.
		/// </summary>
		protected override bool GetShouldLoadPatterns() { return GetShouldLoadEPSTimeOptions(); }

		protected override bool GetShouldLoadPDD() { return GetCalculationOptionFlag("EpaNetEngine_UsePressureDependentDemand"); }

		/// <summary>
		/// Fire flow, flushing and directed-node pressure constraints are switched off for this
		/// adapter; each of these getters returns false.
		/// </summary>
		protected override bool GetShouldLoadFireFlow() { return false; }

		protected override bool GetShouldLoadFlushing() { return false; }

		protected override bool GetShouldConsiderDirectedNodesInSystemPressureConstraint() { return false; }

		/// <summary>
		/// Returns 0 when pressure dependent demand is off, so the selection-set field is read only
		/// when it is used.
		/// </summary>
		protected override int GetPDDSelectionSetID()
		{
			return GetShouldLoadPDD() ? Convert.ToInt32(m_engineInput.GetCalculationOptionsValue(CalcOptionEngineName, "EpaNetEngine_PressureDependentDemandSelectionSet"), CultureInfo.InvariantCulture) : 0;
		}

		private int GetFireFlowSelectionSetID() { return SystemRecordID("FireFlow", "SystemFireFlowNodesSelectionSet"); }

		private int GetFireFlowPipeSetSelectionSetID() { return SystemRecordID("FireFlow", "FireFlow_PipeSetSelectionSet"); }

		private int GetFireFlowAuxiliarySelectionSetID() { return SystemRecordID("FireFlow", "FireFlow_AuxiliaryResultsSelectionSet"); }

		private int GetOutputSelectionSetID() { return SystemRecordID("Output", "Output_SelectionSet"); }

		/// <summary>
		/// Reads one field of a system record of the named alternative type. A null or DBNull value
		/// maps to 0, so an unset field gives the same 0 that GetPDDSelectionSetID returns when PDD
		/// is off.
		/// </summary>
		private int SystemRecordID(string alternativeTypeName, string fieldName)
		{
			object value = m_engineInput.GetSystemRecordValue(alternativeTypeName, fieldName);
			return value == null || value is DBNull ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
		}

		private int CurrentFlushingAreaID { get { return m_currentFlushingAreaID; } }

		/// <summary>
		/// A null list and an empty list are treated alike: neither is applied.
		/// </summary>
		private bool GetShouldLoadNormalDemandAdjustments() { return m_normalDemandAdjustments != null && m_normalDemandAdjustments.Count > 0; }

		private bool GetShouldLoadUnitDemandAdjustments() { return m_unitDemandAdjustments != null && m_unitDemandAdjustments.Count > 0; }

		/// <summary>
		/// Trials and accuracy go through the base class properties, while the friction method is
		/// set on the engine directly; every global option in this region is set at index 0.
		/// </summary>
		protected override void LoadHydraulicsOptions()
		{
			NumberOfTrials = Trials;
			Accuracy = CalculationAccuracy;
			Engine.Set("FrictionMethod", 0, FrictionMethod);
		}

		protected override void LoadQualityOptions()
		{
			// Water quality analysis is always set to none here, which is why the water-quality
			// loaders below return 0 without reading anything.
			Engine.Set("WaterQualityAnalysisType", 0, PressureEngineQualityAnalysisType.QualityAnalysisNone);
		}

		protected override void LoadCoreCalculationOptions()
		{
			// The global demand multiplier is fixed at 1.0, so loaded demands change only through
			// the per-node DemandAdjustment values.
			Engine.Set("DemandMultiplier", 0, 1.0);
		}

		protected override void LoadExtendedCalculationOptions()
		{
			Engine.Set("UsePressureDependentDemand", 0, GetShouldLoadPDD());
		}

		/// <summary>
		/// A steady run gets zero duration, and its time steps are left unset. In an
		/// extended-period run, duration and hydraulic step are read in seconds and the report and
		/// pattern steps copy the hydraulic step. For example, a 24 h run with a 1 h step gives
		/// 86400 s duration and 3600 s for all three steps. Returns 0 on both paths.
		/// </summary>
		protected override int LoadTimeOptions()
		{
			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.LoadingTimeOptions"]);
			if (!GetShouldLoadEPSTimeOptions())
			{
				SimulationDuration = 0;
				return 0;
			}
			SimulationDuration = m_engineInput.GetEngineTimeValueInSeconds(CalcOptionEngineName, "EpsType_Duration");
			HydraulicTimeStep = m_engineInput.GetEngineTimeValueInSeconds(CalcOptionEngineName, TimeStepFieldName);
			ReportTimeStep = HydraulicTimeStep;
			PatternTimeStep = HydraulicTimeStep;
			return 0;
		}

		/// <summary>
		/// Bulk and wall reaction orders are fixed at first order; no reaction field is read from
		/// the model.
		/// </summary>
		protected override int LoadReactionOptions()
		{
			GlobalBulkOrder = 1.0;
			GlobalWallOrder = 1.0;
			return 0;
		}

		protected override int LoadTraceOptions() { return 0; }

		/// <summary>
		/// The output selection set's node and link IDs go to the engine as two whole collections
		/// at index 0.
		/// </summary>
		protected override void LoadOutputSelectionSet()
		{
			HmIDCollection nodeIDs = GetOutputSelectionSetNodeIDs();
			HmIDCollection linkIDs = GetOutputSelectionSetLinkIDs();
			Engine.Set("OutputNodes", 0, nodeIDs);
			Engine.Set("OutputLinks", 0, linkIDs);
		}

		protected override void InitializeReport()
		{
			// The unsafe block is needed because the native report setup takes the module's
			// global-variables pointer.
			unsafe
			{
				Module1.initreport(Module1.tls_pGlobalVars, 1, 1, 0);
			}
		}

		#endregion

		#region Pre-processing

		/// <summary>
		/// Builds the tank range table that LoadTankPhysical reads. Each tank's minimum and maximum
		/// are stored as absolute elevations (base plus level) alongside the base: base 100 m,
		/// minimum level 2 m and maximum level 10 m store 102, 110 and 100. A fresh TopFillTankInfo
		/// is also made here, and LoadNodeIDs takes its hidden junctions from it.
		/// </summary>
		protected override void PreProcessTanks()
		{
			m_topFillTankInfo = new TopFillTankInfo();
			m_tankRangeInfo = new TankRangeInfo(TankCount);
			// The fields are taken below by array position (base, minimum, maximum), so this order
			// matters.
			string[] fields = new string[] { "Physical_TankBaseElevation", "Physical_TankMinimumLevel", "Physical_TankMaximumLevel" };
			IAlternativeRecordDataReader reader = m_engineInput.GetDomainElementDataReader("Physical", "IdahoTank", fields);
			IHmIDToDoubleDictionary bases = (IHmIDToDoubleDictionary)reader.GetValues(fields[0], UnitConversionManager.UnitIndex.Meters);
			IHmIDToDoubleDictionary minimums = (IHmIDToDoubleDictionary)reader.GetValues(fields[1], UnitConversionManager.UnitIndex.Meters);
			IHmIDToDoubleDictionary maximums = (IHmIDToDoubleDictionary)reader.GetValues(fields[2], UnitConversionManager.UnitIndex.Meters);
			HmIDCollection tankIDs = m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.IdahoTankElementManager);
			for (int i = 0; i < tankIDs.Count; i++)
			{
				int id = tankIDs[i];
				// Every tank ID is looked up directly in all three dictionaries, so each tank
				// needs a value in each of them.
				m_tankRangeInfo.AddTankRangeInfo(id, bases[id] + minimums[id], bases[id] + maximums[id], bases[id]);
			}
			reader.Dispose();
		}

		protected override void PreProcessHydrants()
		{
			// Sized by the hydrant count; the hidden-lateral loaders read their IDs from this
			// object.
			m_hydrantInfo = new HydrantInfo(HydrantCount);
		}

		private void PreProcessReservoirs()
		{
			// Caches each reservoir's head pattern ID for LoadReservoirPhysical, which treats a
			// missing cache as no patterns.
			IAlternativeRecordDataReader reader = m_engineInput.GetDomainElementDataReader("Physical", "IdahoReservoir", new string[] { "Physical_RendatiaPattern" });
			m_rendatiaPatternDic = (IHmIDToObjectDictionary)reader.GetValues("Physical_RendatiaPattern");
			reader.Dispose();
		}

		/// <summary>The pipes of the scenario and their physical properties, read once for the link loaders.</summary>
		private void PreProcessPipes(int calculationType)
		{
			// The pipe IDs, the open pipe reader and both end-node dictionaries are kept in fields
			// for the link loaders. The pipe reader stays open until DisposePipesDataReader.
			m_pipeIDs = m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.IdahoPipeElementManager);
			m_pipesDataReader = m_engineInput.GetDomainElementDataReader("Physical", "IdahoPipe", PipePhysicalFieldNames);
			string[] topologyFields = new string[] { "HMITopologyStartNodeID", "HMITopologyStopNodeID" };
			IAlternativeRecordDataReader topology = m_engineInput.GetDomainElementDataReader("HMIDataSetTopology", "IdahoPipe", topologyFields);
			m_startNodeDic = (IHmIDToObjectDictionary)topology.GetValues(topologyFields[0]);
			m_stopNodeDic = (IHmIDToObjectDictionary)topology.GetValues(topologyFields[1]);
			topology.Dispose();
		}

		/// <summary>
		/// The roughness fields of all three friction methods are listed, so whichever one
		/// RoughnessFieldName picks can be read from the same reader.
		/// </summary>
		private static readonly string[] PipePhysicalFieldNames = new string[]
		{
			"Physical_PipeDiameter", "Physical_IsUserDefinedLength", "Physical_UserDefinedLength", "Physical_HazenWilliamsC",
			"Physical_DarcyWeisbachE", "Physical_PipeMannings", "Physical_CalculatedMinorLossCoefficient"
		};

		private void PreProcessDishargeToAtmospheres()
		{
			// Sized by the discharge-to-atmosphere count; its hidden reservoirs and GPVs are used
			// by LoadNodeIDs and the rating-curve loaders.
			m_dischargeToAtmosphereInfo = new DischargeToAtmosphereInfo(DischargeToAtmosphereCount);
		}

		private void PreProcessSurgeTanks()
		{
			m_surgeTankInfo = new SurgeTankInfo();
		}

		private void PreProcessHydroTanks()
		{
			m_hydroTankInfo = new HydroTankInfo();
		}

		private void PreProcessCheckValves()
		{
			// Registers every check valve ID up front; LoadCheckValveFakePipePhysical reads them
			// back through GetCheckValveIDs(false).
			m_checkValveInfo = new CheckValveInfo();
			HmIDCollection ids = m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.CheckValve);
			for (int i = 0; i < ids.Count; i++)
				m_checkValveInfo.AddCheckValve(ids[i]);
		}

		private void PreProcessPeriodicHeadFlow()
		{
			m_periodicHeadFlowInfo = new PeriodicHeadFlowInfo();
		}

		private void PreProcessFlushing()
		{
			m_flushingInfo = new FlushingInfo();
		}

		#endregion

		#region IDs

		/// <summary>
		/// Assigns engine node indexes by loading groups in a fixed order, with indexOffset passed
		/// by ref through every call in that order. The groups are junctions, hidden junctions,
		/// directed-node special nodes, reservoirs, hidden reservoirs and tanks. A nonzero result
		/// from any directed node type ends the method and is returned unchanged.
		/// </summary>
		protected override int LoadNodeIDs()
		{
			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.RetrievingNodeIds"]);
			LoadNodeCounts();
			// Tracks the patterns referenced while loading; the dictionary is sized by
			// PatternCount.
			m_patternsInUse = Syrofen.Support.Library.DictionaryLibrary.NewHmIDToObjectDictionary(PatternCount);
			int indexOffset = 0;

			// Junction-type nodes first, then the special nodes of the directed nodes and the hidden
			// junctions, then the fixed-head nodes (reservoirs) and tanks.
			foreach (DomainElementType type in s_junctionNodeTypes)
				LoadNodeIDsBasic(m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)type), ref indexOffset);
			// The hidden junctions of air valves and top-fill tanks come right after the real
			// junctions.
			LoadNodeIDsBasic(m_airValveInfo.GetFakeJunctionIDs(), ref indexOffset);
			LoadNodeIDsBasic(m_topFillTankInfo.GetFakeJunctionIDs(), ref indexOffset);

			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.LoadingDirectedNodeIds"]);
			IAlternativeRecordDataReader reader = m_engineInput.GetDomainElementDataReader("HMIDataSetTopology", "BaseDirectedNode", new string[] { "HMITopologyDownstreamLinkID" });
			// Downstream link ID of each directed node, passed to the loader of every directed
			// type below.
			IHmIDToObjectDictionary downstreamLinkIDs = (IHmIDToObjectDictionary)reader.GetValues("HMITopologyDownstreamLinkID");
			foreach (DomainElementType type in s_directedNodeTypes)
			{
				int result = LoadDirectedNodeSpecialNodeIDs(downstreamLinkIDs, m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)type), ref indexOffset);
				// Stops at the first failing type, so the later types, reservoirs and tanks get no
				// IDs in that case.
				if (result != 0)
					return result;
			}
			reader.Dispose();

			// Reservoirs, the hidden reservoirs of discharges to atmosphere, and then tanks close
			// the node list.
			LoadNodeIDsBasic(m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.IdahoReservoirElementManager), ref indexOffset);
			LoadNodeIDsBasic(m_dischargeToAtmosphereInfo.GetFakeReservoirIDs(), ref indexOffset);
			LoadNodeIDsBasic(m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.IdahoTankElementManager), ref indexOffset);
			return 0;
		}

		private void LoadLinkCountsForPipes()
		{
			// Reads the pipe IDs only if PreProcessPipes has not already done so, so m_pipeIDs is
			// filled once whichever runs first.
			if (m_pipeIDs == null)
				m_pipeIDs = m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.IdahoPipeElementManager);
		}

		#endregion

		#region Physical

		/// <summary>
		/// Sets elevations in two passes: every BaseIdahoNode from one reader, then each directed
		/// type from a second reader. Reservoirs then reuse the first elevation dictionary, and
		/// tanks take their base from m_tankRangeInfo. PreProcessTanks and LoadNodeIDs therefore
		/// have to run before this method.
		/// </summary>
		protected override int LoadNodePhysical()
		{
			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.RetrievingNodePhysicalProperties"]);
			IAlternativeRecordDataReader reader = m_engineInput.GetDomainElementDataReader("Physical", "BaseIdahoNode", new string[] { "Physical_NodeElevation" });
			IHmIDToDoubleDictionary elevations = (IHmIDToDoubleDictionary)reader.GetValues("Physical_NodeElevation", UnitConversionManager.UnitIndex.Meters);
			// Walks the dictionary through its non-generic IDictionary view, so keys must unbox to
			// int and values to double for the casts below.
			IDictionaryEnumerator nodes = ((IDictionary)elevations).GetEnumerator();
			while (nodes.MoveNext())
				SetNodeElevation((int)nodes.Key, (double)nodes.Value);
			reader.Dispose();

			IAlternativeRecordDataReader directedReader = m_engineInput.GetDomainElementDataReader("Physical", "BaseDirectedNode", new string[] { "Physical_NodeElevation" });
			IHmIDToDoubleDictionary directedElevations = (IHmIDToDoubleDictionary)directedReader.GetValues("Physical_NodeElevation", UnitConversionManager.UnitIndex.Meters);
			foreach (DomainElementType type in s_directedNodeTypes)
				LoadDirectedNodePhysical(directedElevations, type);
			directedReader.Dispose();

			UpdateEngineLoadFeedback(TextManager.Current["hcp.info.LoadingTankPhysicalProperties"]);
			LoadReservoirPhysical(elevations);
			LoadTankPhysical();
			return 0;
		}

		/// <summary>A reservoir's head is its elevation, varied by its head pattern.</summary>
		private void LoadReservoirPhysical(IHmIDToDoubleDictionary elevations)
		{
			// Each reservoir is marked as a reservoir node. A head pattern index is set only when
			// patterns load, the reservoir has a non-null pattern ID and LoadPatternIndex resolves
			// it; otherwise no head pattern is set.
			HmIDCollection ids = m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.IdahoReservoirElementManager);
			for (int i = 0; i < ids.Count; i++)
			{
				int index = GetNodeIndex(ids[i]);
				Engine.Set("NodeType", index, PressureEngineNodeType.NodeTypeReservoir);
				int patternIndex = 0;
				object patternID = m_rendatiaPatternDic == null ? null : m_rendatiaPatternDic[ids[i]];
				if (GetShouldLoadPatterns() && patternID != null && !(patternID is DBNull) && LoadPatternIndex(Convert.ToInt32(patternID, CultureInfo.InvariantCulture), ref patternIndex))
					Engine.Set("HeadPatternIndex", index, patternIndex);
			}
		}

		/// <summary>A tank's levels above its base, its initial level and its section.</summary>
		private void LoadTankPhysical()
		{
			// Levels are sent relative to the base, undoing the absolute values stored in
			// PreProcessTanks: with base 100 and stored 102 and 110, the engine gets minimum 2 and
			// maximum 10. Initial level and diameter are read per tank, in metres.
			HmIDCollection ids = m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.IdahoTankElementManager);
			for (int i = 0; i < ids.Count; i++)
			{
				int id = ids[i];
				int index = GetNodeIndex(id);
				double baseElevation = m_tankRangeInfo.GetElevation(id);
				Engine.Set("NodeType", index, PressureEngineNodeType.NodeTypeTank);
				Engine.Set("Elevation", index, baseElevation);
				TankMinimumLevel(index, m_tankRangeInfo.GetMinimumRENDATIA(id) - baseElevation);
				TankMaximumLevel(index, m_tankRangeInfo.GetMaximumRENDATIA(id) - baseElevation);
				InitialTankLevel(index, m_engineInput.GetDomainElementValue("InitialSettings", "IdahoTank", "InitialSettings_TankInitialLevel", id, UnitConversionManager.UnitIndex.Meters));
				TankDiameter(index, m_engineInput.GetDomainElementValue("Physical", "IdahoTank", "CircularTankSectionType_TankDiameter", id, UnitConversionManager.UnitIndex.Meters));
			}
		}

		/// <summary>
		/// A pipe's length is its user-defined length where it has one, else its drawn length; its
		/// roughness follows the friction method.
		/// </summary>
		private int LoadPipePhysical()
		{
			// All pipe fields come from the reader opened in PreProcessPipes, so that method must
			// have run and its reader must still be open.
			IHmIDToDoubleDictionary diameters = (IHmIDToDoubleDictionary)m_pipesDataReader.GetValues("Physical_PipeDiameter", UnitConversionManager.UnitIndex.Meters);
			IHmIDToObjectDictionary userDefined = (IHmIDToObjectDictionary)m_pipesDataReader.GetValues("Physical_IsUserDefinedLength");
			IHmIDToDoubleDictionary userLengths = (IHmIDToDoubleDictionary)m_pipesDataReader.GetValues("Physical_UserDefinedLength", UnitConversionManager.UnitIndex.Meters);
			// Roughness and minor loss are read without a unit index, unlike diameter and user
			// length.
			IHmIDToDoubleDictionary roughnesses = (IHmIDToDoubleDictionary)m_pipesDataReader.GetValues(RoughnessFieldName);
			IHmIDToDoubleDictionary minorLosses = (IHmIDToDoubleDictionary)m_pipesDataReader.GetValues("Physical_CalculatedMinorLossCoefficient");
			for (int i = 0; i < m_pipeIDs.Count; i++)
			{
				int id = m_pipeIDs[i];
				// A true user-defined flag takes the stored user length. Otherwise the scaled
				// geometry length is read per pipe, e.g. a false flag with a scaled length of
				// 120.5 gives 120.5.
				double length = Convert.ToBoolean(userDefined[id], CultureInfo.InvariantCulture)
					? userLengths[id]
					: Convert.ToDouble(m_engineInput.GetModelingElementFieldValue("HMIGeometryScaledLength", ModelingElementType.DomainElement, (int)DomainElementType.IdahoPipeElementManager, id), CultureInfo.InvariantCulture);
				SetPipePhysical(id, diameters[id], length, roughnesses[id], minorLosses[id]);
			}
			return 0;
		}

		private string RoughnessFieldName
		{
			get
			{
				// Darcy-Weisbach and Manning map to their own fields. Any other friction method
				// value falls to the Hazen-Williams C field.
				switch ((Syrofen.Calculations.Pressure.FrictionMethod)FrictionMethod)
				{
					case Syrofen.Calculations.Pressure.FrictionMethod.DarcyWeisbach: return "Physical_DarcyWeisbachE";
					case Syrofen.Calculations.Pressure.FrictionMethod.Mannings: return "Physical_PipeMannings";
					default: return "Physical_HazenWilliamsC";
				}
			}
		}

		private void DisposePipesDataReader()
		{
			// Does nothing when no pipe reader was opened.
			if (m_pipesDataReader != null)
				m_pipesDataReader.Dispose();
		}

		/// <summary>A pressure valve's type, setting (pressure or grade) and initial status.</summary>
		private int LoadPressureValvePhysical(IHmIDToDoubleDictionary nodeElevations, DomainElementType valveType, string valveTypeName, ref int indexOffset, ref int currentValveLabel)
		{
			// PRV and PSV map directly, and any other type passed here is loaded as a PBV.
			// Pressure valves get no initial setting read.
			PressureEngineLinkType linkType = valveType == DomainElementType.PRVElementManager ? PressureEngineLinkType.LinkTypePRV
				: valveType == DomainElementType.PSVElementManager ? PressureEngineLinkType.LinkTypePSV : PressureEngineLinkType.LinkTypePBV;
			return LoadValvePhysical(valveType, linkType, null, ref indexOffset, ref currentValveLabel);
		}

		private int LoadFlowValvePhysical(IHmIDToDoubleDictionary nodeElevations, ref int indexOffset, ref int currentValveLabel)
		{
			// FCVs and TCVs are the only valve loaders here that name an initial setting field;
			// the others pass null.
			return LoadValvePhysical(DomainElementType.FCVElementManager, PressureEngineLinkType.LinkTypeFCV, "InitialSettings_FlowSetting", ref indexOffset, ref currentValveLabel);
		}

		private int LoadThrottleValvePhysical(IHmIDToDoubleDictionary nodeElevations, ref int indexOffset, ref int currentValveLabel)
		{
			return LoadValvePhysical(DomainElementType.TCVElementManager, PressureEngineLinkType.LinkTypeTCV, "InitialSettings_HeadlossCoefficient", ref indexOffset, ref currentValveLabel);
		}

		private int LoadGeneralPurposeValvePhysical(IHmIDToDoubleDictionary nodeElevations, ref int indexOffset, ref int currentValveLabel)
		{
			return LoadValvePhysical(DomainElementType.GPVElementManager, PressureEngineLinkType.LinkTypeGPV, null, ref indexOffset, ref currentValveLabel);
		}

		/// <summary>Orifices, turbines and linear-area valves act as throttling valves in the pressure run.</summary>
		private int LoadOrificePhysical(IHmIDToDoubleDictionary nodeElevations, ref int indexOffset, ref int currentValveLabel)
		{
			return LoadValvePhysical(DomainElementType.OrificeBetweenTwoPipes, PressureEngineLinkType.LinkTypeTCV, null, ref indexOffset, ref currentValveLabel);
		}

		private int LoadTurbinePhysical(IHmIDToDoubleDictionary nodeElevations, ref int indexOffset, ref int currentValveLabel)
		{
			return LoadValvePhysical(DomainElementType.TurbineElementManager, PressureEngineLinkType.LinkTypeTCV, null, ref indexOffset, ref currentValveLabel);
		}

		private int LoadValveWithLinearAreaChangePhysical(IHmIDToDoubleDictionary nodeElevations, ref int indexOffset, ref int currentValveLabel)
		{
			return LoadValvePhysical(DomainElementType.ValveWithLinearAreaChange, PressureEngineLinkType.LinkTypeTCV, null, ref indexOffset, ref currentValveLabel);
		}

		/// <summary>Each valve of the type: its engine type, and its initial setting where the type has one.</summary>
		private int LoadValvePhysical(DomainElementType valveType, PressureEngineLinkType linkType, string settingFieldName, ref int indexOffset, ref int currentValveLabel)
		{
			// For each valve, this looks up its link index, raises both counters by one, sets the
			// link type and, when a setting field is named, reads and sets the initial setting.
			// The type name is fetched only when valves exist and is used as the record type of
			// the setting read. For three FCVs, indexOffset and currentValveLabel each rise by 3.
			// Returns 0.
			HmIDCollection ids = m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)valveType);
			string typeName = ids.Count > 0 ? m_engineInput.DomainDataSet.DomainElementManager((int)valveType).DomainElementType().Name : null;
			for (int i = 0; i < ids.Count; i++)
			{
				int index = GetLinkIndex(ids[i]);
				indexOffset++;
				currentValveLabel++;
				Engine.Set("LinkType", index, linkType);
				if (settingFieldName != null)
					InitialSetting(index, Convert.ToDouble(m_engineInput.GetDomainElementValue("InitialSettings", typeName, settingFieldName, ids[i]), CultureInfo.InvariantCulture));
			}
			return 0;
		}

		/// <summary>A discharge to atmosphere with a rating curve discharges through a hidden GPV into a hidden reservoir.</summary>
		private int LoadRatingCurveFakeGPVPhysical(IHmIDToDoubleDictionary nodeElevations, ref int indexOffset, ref int currentValveLabel)
		{
			// Hidden GPVs count toward indexOffset and the valve label exactly like real valves,
			// one each.
			HmIDCollection ids = m_dischargeToAtmosphereInfo.GetFakeGPVIDs();
			for (int i = 0; i < ids.Count; i++)
			{
				Engine.Set("LinkType", GetLinkIndex(ids[i]), PressureEngineLinkType.LinkTypeGPV);
				indexOffset++;
				currentValveLabel++;
			}
			return 0;
		}

		private int LoadRatingCurveFakeTopology()
		{
			// Each hidden GPV runs from its discharge node to that node's hidden reservoir; the
			// first nonzero LoadLinkEnds result is returned.
			HmIDCollection ids = m_dischargeToAtmosphereInfo.GetFakeGPVIDs();
			for (int i = 0; i < ids.Count; i++)
			{
				int nodeID = m_dischargeToAtmosphereInfo.GetDischargeToAtmosphereIDForFakeGPVID(ids[i]);
				int result = LoadLinkEnds(ids[i], nodeID, m_dischargeToAtmosphereInfo.GetFakeReservoirNodeIDForDischargeToAtmosphereNodeID(nodeID));
				if (result != 0)
					return result;
			}
			return 0;
		}

		/// <summary>The hidden lateral of a hydrant with lateral loss runs from the hydrant to its hidden outlet node.</summary>
		private int LoadHydrantFakeLateralPhysical()
		{
			return LoadFakePipePhysical(m_hydrantInfo.GetFakeLateralIDs());
		}

		private int LoadHydrantFakeLateralTopology()
		{
			// Connects each hidden lateral from its hydrant to that hydrant's hidden node, and
			// stops at the first failure.
			HmIDCollection ids = m_hydrantInfo.GetFakeLateralIDs();
			for (int i = 0; i < ids.Count; i++)
			{
				int hydrantID = m_hydrantInfo.GetHydrantIDForFakeLateralID(ids[i]);
				int result = LoadLinkEnds(ids[i], hydrantID, m_hydrantInfo.GetFakeHydrantNodeIDForHydrantNodeID(hydrantID));
				if (result != 0)
					return result;
			}
			return 0;
		}

		private int LoadCheckValveFakePipePhysical()
		{
			// Check valves become check-valve pipes on their own link indexes; no other property
			// is set here.
			HmIDCollection ids = m_checkValveInfo.GetCheckValveIDs(false);
			for (int i = 0; i < ids.Count; i++)
				Engine.Set("LinkType", GetLinkIndex(ids[i]), PressureEngineLinkType.LinkTypeCVPipe);
			return 0;
		}

		/// <summary>
		/// A top-fill tank fills through its inlet pipe into N1, a PSV from N1 to N2 that holds the
		/// inlet's head, a TCV from N2 to N3 that throttles with the level, and a hidden pipe from
		/// N3 into the tank.
		/// </summary>
		private int LoadTopFillTankFakePSVPhysical(ref int indexOffset, ref int currentValveLabel)
		{
			return LoadFakeLinkTypes(m_topFillTankInfo.GetFakePSVIDs(), PressureEngineLinkType.LinkTypePSV, ref indexOffset, ref currentValveLabel);
		}

		private int LoadTopFillTankFakeTCVPhysical(ref int indexOffset, ref int currentValveLabel)
		{
			return LoadFakeLinkTypes(m_topFillTankInfo.GetFakeTCVIDs(), PressureEngineLinkType.LinkTypeTCV, ref indexOffset, ref currentValveLabel);
		}

		/// <summary>
		/// Shared by the hidden PSV and TCV loaders. It counts like LoadValvePhysical but reads no
		/// setting.
		/// </summary>
		private int LoadFakeLinkTypes(HmIDCollection ids, PressureEngineLinkType linkType, ref int indexOffset, ref int currentValveLabel)
		{
			for (int i = 0; i < ids.Count; i++)
			{
				Engine.Set("LinkType", GetLinkIndex(ids[i]), linkType);
				indexOffset++;
				currentValveLabel++;
			}
			return 0;
		}

		private int LoadTopFillTankFakePipePhysical() { return LoadFakePipePhysical(m_topFillTankInfo.GetFakePipeIDs()); }

		private int LoadTopFillTankFakePSVTopology()
		{
			HmIDCollection ids = m_topFillTankInfo.GetFakePSVIDs();
			for (int i = 0; i < ids.Count; i++)
			{
				// The end nodes are found through the tank, so the PSV, TCV and pipe of one tank
				// form the chain N1 to N2 to N3 to the tank.
				int tankID = m_topFillTankInfo.GetTankIDForFakePSVID(ids[i]);
				int result = LoadLinkEnds(ids[i], m_topFillTankInfo.GetFakeNodeN1IDForTankID(tankID), m_topFillTankInfo.GetFakeNodeN2IDForTankID(tankID));
				if (result != 0)
					return result;
			}
			return 0;
		}

		private int LoadTopFillTankFakeTCVTopology()
		{
			HmIDCollection ids = m_topFillTankInfo.GetFakeTCVIDs();
			for (int i = 0; i < ids.Count; i++)
			{
				int tankID = m_topFillTankInfo.GetTankIDForFakeTCVID(ids[i]);
				int result = LoadLinkEnds(ids[i], m_topFillTankInfo.GetFakeNodeN2IDForTankID(tankID), m_topFillTankInfo.GetFakeNodeN3IDForTankID(tankID));
				if (result != 0)
					return result;
			}
			return 0;
		}

		private int LoadTopFillTankFakePipeTopology(int indexOffset)
		{
			HmIDCollection ids = m_topFillTankInfo.GetFakePipeIDs();
			for (int i = 0; i < ids.Count; i++)
			{
				int tankID = m_topFillTankInfo.GetTankIDForFakePipeID(ids[i]);
				// The hidden pipe ends on the real tank ID, which closes the chain.
				int result = LoadLinkEnds(ids[i], m_topFillTankInfo.GetFakeNodeN3IDForTankID(tankID), tankID);
				if (result != 0)
					return result;
			}
			return 0;
		}

		#endregion

		#region Demands

		/// <summary>Each row of the demand collection adds its base flow, on its pattern, to its node.</summary>
		private void LoadDemandCollection(IField nodeIDsField, IUnitizedField baseDemandField, IField patternIDsField)
		{
			// The rows are read forward until the list ends (its element ID reads as missing).
			for (int row = 0; ; row++)
			{
				object elementID = nodeIDsField.GetValue(row);
				// A null or DBNull ID ends the list, so no row after the first gap is read.
				if (elementID == null || elementID is DBNull)
					break;
				int nodeID = Convert.ToInt32(elementID, CultureInfo.InvariantCulture);
				object patternID = patternIDsField.GetValue(row);
				double demand = baseDemandField.GetDoubleValue(row);
				// A missing pattern ID becomes 0 through PatternIDOf, and the pattern flag is
				// passed on so that patterns are skipped in a steady run.
				LoadNodeDemandBasic(demand, PatternIDOf(patternID), nodeID, GetShouldLoadPatterns());
			}
		}

		/// <summary>Each unit demand row adds the unit load's flow times its loading units to its node.</summary>
		private void LoadUnitDemandCollection(IField nodeIDsField, IUnitizedField unitDemandsField, IField unitDemandPatternsField, IField unitDemandLoadsField)
		{
			// The rows are read forward until the list ends (its element ID reads as missing).
			for (int row = 0; ; row++)
			{
				object elementID = nodeIDsField.GetValue(row);
				if (elementID == null || elementID is DBNull)
					break;
				int nodeID = Convert.ToInt32(elementID, CultureInfo.InvariantCulture);
				// Only the row's unit demand flow and its pattern are read here.
				double demand = unitDemandsField.GetDoubleValue(row);
				LoadNodeDemandBasic(demand, PatternIDOf(unitDemandPatternsField.GetValue(row)), nodeID, GetShouldLoadPatterns());
			}
		}

		private static int PatternIDOf(object patternID)
		{
			// Null and DBNull both map to 0.
			return patternID == null || patternID is DBNull ? 0 : Convert.ToInt32(patternID, CultureInfo.InvariantCulture);
		}

		/// <summary>Demand adjustments scale the loaded base demands of their nodes.</summary>
		private void LoadNormalDemandAdjustments() { ApplyDemandAdjustments(m_normalDemandAdjustments); }

		private void LoadUnitDemandAdjustments() { ApplyDemandAdjustments(m_unitDemandAdjustments); }

		private void ApplyDemandAdjustments(SortedList adjustments)
		{
			// Each key is converted to int and used as the engine index, and its value is passed
			// unchanged. A SortedList enumerates in key order, so the adjustments are set in
			// ascending index order.
			foreach (DictionaryEntry entry in adjustments)
				Engine.Set("DemandAdjustment", Convert.ToInt32(entry.Key, CultureInfo.InvariantCulture), entry.Value);
		}

		protected override int LoadCustomerDemands()
		{
			// Customers take their demands through the laterals that join them to the network.
			if (!GetShouldLoadCustomerDemands() || m_engineInput.GetDomainElementCount("CustomerNode") == 0)
				return 0;
			BuildCustomerToLateralMap();
			return 0;
		}

		protected override void CheckTankDemandsForEpanetCompatibilityWarning() { }

		protected override int LoadNodePDD()
		{
			if (!GetShouldLoadPDD())
				return 0;
			// With PDD on, only the number of selection-set nodes is sent to the native module.
			HmIDCollection ids = GetPDDSelectionSetIDs();
			ENsetPddNodescount(ids.Count);
			return 0;
		}

		private static int ENsetPddNodescount(int count) { return Module1.ENsetPddNodescount(count); }

		protected override int LoadNodeWaterQuality() { return 0; }

		protected override int LoadDirectedNodeWaterQuality() { return 0; }

		protected override int LoadNodeFireFlow() { return 0; }

		#endregion

		#region Isolation valves, flushing, patterns

		/// <summary>Each isolation valve is kept with the pipe it sits on.</summary>
		protected override int LoadIsolationValves()
		{
			// Groups isolation valves by pipe. A valve whose pipe ID is 0 or less is skipped, and
			// the first valve on a pipe creates that pipe's list. Two valves on pipe 7 give
			// PipeIsoValveDic[7] holding both, in the order of IsolationValveIDs.
			HmIDCollection ids = IsolationValveIDs;
			for (int i = 0; i < ids.Count; i++)
			{
				int pipeID = GetPipeIDFromIsolationValve(ids[i]);
				if (pipeID <= 0)
					continue;
				List<int> valves;
				if (!PipeIsoValveDic.TryGetValue(pipeID, out valves))
					PipeIsoValveDic[pipeID] = valves = new List<int>();
				valves.Add(ids[i]);
			}
			return 0;
		}

		/// <summary>The pipe that an isolation valve sits on.</summary>
		protected int GetPipeIDFromIsolationValve(int isolationValveID)
		{
			// A null or DBNull reference maps to 0, which LoadIsolationValves skips.
			object pipeID = ReferenceNodeLinkDic[isolationValveID];
			return pipeID == null || pipeID is DBNull ? 0 : Convert.ToInt32(pipeID, CultureInfo.InvariantCulture);
		}

		protected override int LoadFlushing() { return 0; }

		protected override int LoadRelativeClosurePattern(int patternId)
		{
			int patternIndex = 0;
			// A pattern that LoadPatternIndex cannot resolve gives index 0.
			return LoadPatternIndex(patternId, ref patternIndex) ? patternIndex : 0;
		}

		protected override void CheckMotorEfficiencyCurve(int pumpDefinitionID) { }

		#endregion

		#region Validation overloads

		/// <summary>Overloads whose message map id is the message key's own value.</summary>
		protected void ValidationError(int ownerElementID, MessageKeys errorMessageKey)
		{
			// Each overload here passes the enum's integer value as the map id and forwards to the
			// full method.
			ValidationError(ownerElementID, errorMessageKey, (int)errorMessageKey);
		}

		protected void ValidationError(int ownerElementID, MessageKeys errorMessageKey, string messageParameter)
		{
			ValidationError(ownerElementID, errorMessageKey, (int)errorMessageKey, messageParameter);
		}

		protected void ValidationWarning(int ownerElementID, MessageKeys warningMessageKey)
		{
			ValidationWarning(ownerElementID, warningMessageKey, (int)warningMessageKey);
		}

		protected void ValidationWarning(int ownerElementID, MessageKeys warningMessageKey, object[] parameters, Unit[] units, string[] formatters)
		{
			ValidationWarning(ownerElementID, warningMessageKey, (int)warningMessageKey, parameters, units, formatters);
		}

		protected int ValidateReferencedElement(object referencedElement, ModelingElementType referencedElementType, int ownerElementID,
			MessageKeys invalidMessageKey, MessageKeys undefinedMessageKey, bool allowUndefined)
		{
			// Both map ids are taken from their own message keys.
			return ValidateReferencedElement(referencedElement, referencedElementType, ownerElementID,
				invalidMessageKey, (int)invalidMessageKey, undefinedMessageKey, (int)undefinedMessageKey, allowUndefined);
		}

		protected int ValidateReferencedElement(object referencedElement, ModelingElementType referencedElementType, int ownerElementID,
			MessageKeys invalidMessageKey, MessageKeys undefinedMessageKey)
		{
			// A reference that is not defined is not allowed by default.
			return ValidateReferencedElement(referencedElement, referencedElementType, ownerElementID, invalidMessageKey, undefinedMessageKey, false);
		}

		#endregion
	}
}
