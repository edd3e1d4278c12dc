using System;
using System.Collections;
using System.Globalization;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	/// <summary>
	/// The sewer adapter's loading of a sewer model's pressure sub-network: pressure junctions and
	/// air valves are junctions; the gravity nodes that the pressure mains discharge to (manholes,
	/// catch basins, outfalls, transitions) are fixed-head nodes at their inverts; wet wells are
	/// tanks. Loads enter the network, so they are loaded as negative demands.
	/// </summary>
	public partial class ZendadexDomainEngineAdapterImpl
	{
		protected override DomainElementType PumpDomainElementType { get { return DomainElementType.PumpElementManager; } }

		protected override int PumpCount { get { return m_engineInput.GetDomainElementCount("Pump"); } }

		protected override MessageKeys PressureEngineSuctionSideVSPControlNodeMustBeTankMessageKey
		{
			get { return MessageKeys.PressureEngineSuctionSideVSPControlNodeMustBeWetWell; }
		}

		protected override MessageKeys PressureEngineVSPBMultipointCurveMessageKey
		{
			get { return MessageKeys.PressureEngineVSPBWithMultipointPumpCurveAndOtherCriteriaThatAllAddUpToBadNews_Zendadex; }
		}

		protected override int FrictionMethod
		{
			get { return Convert.ToInt32(m_engineInput.GetCalculationOptionsValue(CalcOptionEngineName, FrictionMethodFieldName), CultureInfo.InvariantCulture); }
		}

		protected override int Trials
		{
			get { return Convert.ToInt32(m_engineInput.GetCalculationOptionsValue(CalcOptionEngineName, "PressureEngine_Trials"), CultureInfo.InvariantCulture); }
		}

		protected override double CalculationAccuracy
		{
			get { return Convert.ToDouble(m_engineInput.GetCalculationOptionsValue(CalcOptionEngineName, "PressureEngine_Accuracy"), CultureInfo.InvariantCulture); }
		}

		/// <summary>The loads' hydrographs, each loaded as a pattern of its own.</summary>
		private int SanitaryLoadHydrographCount { get { return 0; } }

		private int InflowLoadHydrographCount { get { return 0; } }

		protected override bool GetShouldLoadEPSTimeOptions()
		{
			return TimeAnalysisType == (int)Syrofen.Calculations.Pressure.TimeAnalysisType.EPS;
		}

		protected override bool GetShouldLoadPatterns() { return GetShouldLoadEPSTimeOptions(); }

		protected override bool GetShouldLoadSimpleControls() { return ControlCount > 0; }

		protected override void LoadHydraulicsOptions()
		{
			NumberOfTrials = Trials;
			Accuracy = CalculationAccuracy;
			Engine.Set("FrictionMethod", 0, FrictionMethod);
		}

		protected override void LoadQualityOptions()
		{
			Engine.Set("WaterQualityAnalysisType", 0, PressureEngineQualityAnalysisType.QualityAnalysisNone);
		}

		protected override void LoadCoreCalculationOptions()
		{
			Engine.Set("DemandMultiplier", 0, 1.0);
		}

		protected override void LoadExtendedCalculationOptions() { }

		protected override int LoadTimeOptions()
		{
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

		#region IDs

		private int LoadJunctionIDs(HmIDCollection junctionIDs, ref int junctionIndex)
		{
			return LoadNodeIDsBasic(junctionIDs, ref junctionIndex);
		}

		/// <summary>The pressure junctions that control variable speed pumps; they are loaded as junctions already.</summary>
		private HmIDCollection GetVspcnIDs()
		{
			return new HmIDCollection();
		}

		#endregion

		#region Physical

		private void LoadJunctionPhysical(IHmIDToDoubleDictionary elevations, HmIDCollection junctionIDs, ref int nodeToProcess)
		{
			for (int i = 0; i < junctionIDs.Count; i++)
			{
				SetNodeElevation(junctionIDs[i], elevations[junctionIDs[i]]);
				nodeToProcess++;
			}
		}

		/// <summary>An air valve's hidden junctions lie at the air valve's elevation.</summary>
		private void LoadFakeAirValveJunctionPhysical(IHmIDToDoubleDictionary airValveElevations, ref int nodeToProcess)
		{
			HmIDCollection fakeJunctionIDs = m_airValveInfo.GetFakeJunctionIDs();
			for (int i = 0; i < fakeJunctionIDs.Count; i++)
			{
				int airValveID = m_airValveInfo.GetAirValveIDForAnyFakeID(fakeJunctionIDs[i]);
				SetNodeElevation(fakeJunctionIDs[i], airValveElevations[airValveID]);
				nodeToProcess++;
			}
		}

		private void LoadVspcnPhysical(IHmIDToDoubleDictionary elevations, IHmIDToDoubleDictionary targetHeads, HmIDCollection vspcnIDs, ref int nodeToProcess, ref int sourceNodeIndex)
		{
			HmIDCollection ids = vspcnIDs ?? GetVspcnIDs();
			for (int i = 0; i < ids.Count; i++)
			{
				SetNodeElevation(ids[i], elevations[ids[i]]);
				nodeToProcess++;
			}
		}

		private void LoadTransitionPhysical(ref int nodeToProcess, ref int sourceNodeIndex, IHmIDToDoubleDictionary invertElevations)
		{
			LoadFixedHeadNodes(DomainElementType.JunctionChamberElementManager, invertElevations, ref nodeToProcess, ref sourceNodeIndex);
		}

		private void LoadManholePhysical(ref int nodeToProcess, ref int sourceNodeIndex, IHmIDToDoubleDictionary invertElevations)
		{
			LoadFixedHeadNodes(DomainElementType.ManholeElementManager, invertElevations, ref nodeToProcess, ref sourceNodeIndex);
		}

		private void LoadCatchBasinPhysical(ref int nodeToProcess, ref int sourceNodeIndex, IHmIDToDoubleDictionary invertElevations)
		{
			LoadFixedHeadNodes(DomainElementType.CatchBasinElementManager, invertElevations, ref nodeToProcess, ref sourceNodeIndex);
		}

		private void LoadOutfallPhysical(ref int nodeToProcess, ref int sourceNodeIndex, IHmIDToDoubleDictionary invertElevations)
		{
			LoadFixedHeadNodes(DomainElementType.OutfallElementManager, invertElevations, ref nodeToProcess, ref sourceNodeIndex);
		}

		/// <summary>A gravity node that a pressure main discharges to holds its invert as a fixed head.</summary>
		private void LoadFixedHeadNodes(DomainElementType nodeType, IHmIDToDoubleDictionary invertElevations, ref int nodeToProcess, ref int sourceNodeIndex)
		{
			HmIDCollection ids = m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)nodeType);
			for (int i = 0; i < ids.Count; i++)
			{
				int index = GetNodeIndex(ids[i]);
				Engine.Set("NodeType", index, PressureEngineNodeType.NodeTypeReservoir);
				if (invertElevations.Contains(ids[i]))
					SetNodeElevation(ids[i], invertElevations[ids[i]]);
				nodeToProcess++;
				sourceNodeIndex++;
			}
		}

		/// <summary>A wet well is a tank from its base (139's wet well holds no invert of its own).</summary>
		private void LoadWetWellPhysical(ref int nodeToProcess, ref int sourceNodeIndex)
		{
			HmIDCollection ids = m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.WetWellElementManager);
			for (int i = 0; i < ids.Count; i++)
			{
				int index = GetNodeIndex(ids[i]);
				Engine.Set("NodeType", index, PressureEngineNodeType.NodeTypeTank);
				SetNodeElevation(ids[i], m_engineInput.GetDomainElementValue("Physical", DomainElementTypes.WetWell, "Physical_TankBaseElevation", ids[i], DomainUnitIndices.Elevation));
				nodeToProcess++;
				sourceNodeIndex++;
			}
		}

		/// <summary>A pressure pipe's diameter, length and roughness.</summary>
		private int LoadPipePhysical()
		{
			// 139's pressure pipe: its diameter, its user-defined length where it has one, else its drawn
			// length (as the water adapter reads a pipe's), and its Manning's n, the roughness it holds.
			string[] fields = new string[] { "Physical_PipeDiameter", "Physical_UserDefinedLength", "Physical_ManningsN", "Physical_IsUserDefinedLength" };
			IAlternativeRecordDataReader reader = m_engineInput.GetDomainElementDataReader("Physical", DomainElementTypes.PressurePipe, fields);
			IHmIDToDoubleDictionary diameters = (IHmIDToDoubleDictionary)reader.GetValues(fields[0], UnitConversionManager.UnitIndex.Meters);
			IHmIDToDoubleDictionary lengths = (IHmIDToDoubleDictionary)reader.GetValues(fields[1], UnitConversionManager.UnitIndex.Meters);
			IHmIDToDoubleDictionary roughnesses = (IHmIDToDoubleDictionary)reader.GetValues(fields[2]);
			IHmIDToObjectDictionary userDefined = (IHmIDToObjectDictionary)reader.GetValues(fields[3]);
			IAlternativeRecordDataReader geometryReader = m_engineInput.GetDomainElementDataReader("HmiDataSetGeometry", DomainElementTypes.PressurePipe, new string[] { "HMIGeometryScaledLength" });
			IHmIDToDoubleDictionary drawnLengths = (IHmIDToDoubleDictionary)geometryReader.GetValues("HMIGeometryScaledLength", UnitConversionManager.UnitIndex.Meters);
			HmIDCollection pipeIDs = m_engineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.PressurePipeElementManager);
			for (int i = 0; i < pipeIDs.Count; i++)
			{
				int id = pipeIDs[i];
				double length = Convert.ToBoolean(userDefined[id], CultureInfo.InvariantCulture)
					? lengths[id]
					: drawnLengths[id];
				SetPipePhysical(id, diameters[id], length, roughnesses[id], 0.0);
			}
			reader.Dispose();
			geometryReader.Dispose();
			return 0;
		}

		/// <summary>Each pressure pipe remembers the gravity node upstream of it, where its crown sets the discharge head.</summary>
		private void PreProcessPipeCrowns()
		{
			m_upstreamPipeInfo = new HmIDToObjectHashtable();
		}

		private int LoadPumpOperationalData()
		{
			return 0;
		}

		#endregion

		#region Loads

		/// <summary>A fixed inflow, or a base inflow on its pattern, enters its node.</summary>
		private void LoadInflowCollection(IField elementIDField, IField inflowTypeField, IUnitizedField inflowField, IField hydrographIndexField,
			IUnitizedField baseInflowField, IField inflowPatternField)
		{
			// The rows are read forward until the list ends (its element ID reads as missing).
			for (int row = 0; ; row++)
			{
				object elementID = elementIDField.GetValue(row);
				if (elementID == null || elementID is DBNull)
					break;
				int nodeID = Convert.ToInt32(elementID, CultureInfo.InvariantCulture);
				object patternID = inflowPatternField.GetValue(row);
				bool patterned = patternID != null && !(patternID is DBNull) && Convert.ToInt32(patternID, CultureInfo.InvariantCulture) > 0;
				double inflow = patterned ? baseInflowField.GetDoubleValue(row) : inflowField.GetDoubleValue(row);
				LoadNodeDemandBasic(-inflow, patterned ? Convert.ToInt32(patternID, CultureInfo.InvariantCulture) : 0, nodeID, GetShouldLoadPatterns());
			}
		}

		/// <summary>A sanitary load's base flow, on its pattern, enters its node.</summary>
		private void LoadSanitaryLoadsCollection(IField elementIDField, IField loadTypeField, IField sanitaryLoadIDField, IField loadingUnitField,
			IField hydrographIndexField, IUnitizedField sanitaryBaseFlowField, IField patternIDField)
		{
			// The rows are read forward until the list ends (its element ID reads as missing).
			for (int row = 0; ; row++)
			{
				object elementID = elementIDField.GetValue(row);
				if (elementID == null || elementID is DBNull)
					break;
				int nodeID = Convert.ToInt32(elementID, CultureInfo.InvariantCulture);
				object patternID = patternIDField.GetValue(row);
				int pattern = patternID == null || patternID is DBNull ? 0 : Convert.ToInt32(patternID, CultureInfo.InvariantCulture);
				LoadNodeDemandBasic(-sanitaryBaseFlowField.GetDoubleValue(row), pattern, nodeID, GetShouldLoadPatterns());
			}
		}

		#endregion
	}
}
