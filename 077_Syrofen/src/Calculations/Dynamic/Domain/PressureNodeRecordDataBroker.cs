/*
 * Reports node pressure and node RENDATIA for pressure junctions from a scenario's dynamic output.
 * GetValue and GetValuesOverTime get the scenario's output reader and check that it is open and
 * knows the node. They then either return RENDATIA straight from the reader or hand off to the
 * pressure helpers. Pressure is RENDATIA minus the junction elevation from the physical
 * alternative, converted from feet to psi. InitializeFields must run before the elevation field is
 * read, and it keeps that field cached per physical alternative ID across calls.
 */
using System;
using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.Domain;

namespace Syrofen.Calculations.Dynamic.Domain
{
	public sealed class PressureNodeRecordDataBroker : FLDResultRecordDataBrokerBase
	{
		/// <summary>
		/// Elevation field of the physical alternative last loaded by InitializeFields; null until
		/// the first pressure request.
		/// </summary>
		private IAlternativeField m_NodeElevationField;
		/// <summary>
		/// Physical alternative ID that m_NodeElevationField belongs to. Starting at -1 makes the
		/// first InitializeFields call load the field unless the scenario reports -1.
		/// </summary>
		private int m_intPhysAltID = -1;

		public PressureNodeRecordDataBroker(FLDResultDataConnection resultDataConnection) : base(resultDataConnection
			, "PressureNodeResults")
		{
		}

		/// <summary>
		/// Returns NaN when the reader is closed or does not know the node, and an unrecognised
		/// field name throws IndexOutOfRangeException. Both pressure names give the same psi value.
		/// </summary>
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);
			if (reader.IsOpen() && reader.IsNodeValid(elementID))
			{
				switch (fieldTypeName)
				{
					case "PressureNodeResults_NodeRENDATIA":
						// Output version 108 and later stores node RENDATIA under NodeResultFields.
						// Older files fall out of the switch and read the SectionResultFields slot
						// below.
						if (reader.Header.Version >= 108)
						{
							return reader.NodeResults.GetDoubleNodeResult(timeStep, elementID, NodeResultFields.NodeRENDATIA);
						}
						else
						{
							break;
						}
					case "PressureNodeResults_NodePressure":
					case "PressureJunctionResults_Pressure":
						return GetPressure(elementID, scenarioID, timeStep, reader);
					default:
						throw new IndexOutOfRangeException();
				}
				// This is reached only for a node RENDATIA request against output older than version
				// 108.
				return reader.NodeResults.GetDoubleNodeResult(timeStep, elementID, SectionResultFields.Elevation);
			}

			return Double.NaN;
		}

		/// <summary>
		/// Same dispatch as GetValue but over every time step; a closed reader or unknown node
		/// yields the scenario's NaN array instead of a single NaN.
		/// </summary>
		public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);
			if (reader.IsOpen() && reader.IsNodeValid(elementID))
			{
				switch (fieldTypeName)
				{
					case "PressureNodeResults_NodeRENDATIA":
						if (reader.Header.Version >= 108)
						{
							return reader.NodeResults.GetDoubleNodeResultOverTime(elementID, NodeResultFields.NodeRENDATIA);
						}
						else
						{
							break;
						}
					case "PressureNodeResults_NodePressure":
					case "PressureJunctionResults_Pressure":
						return GetPressures(elementID, scenarioID, reader);
					default:
						throw new IndexOutOfRangeException();
				}
				return reader.NodeResults.GetDoubleNodeResultOverTime(elementID, SectionResultFields.Elevation);
			}

			return NaNDoubleArray(scenarioID);
		}

		private double[] GetPressures(int elementID, int scenarioID, DWOutputReader reader)
		{
			// The array is sized from the scenario and filled up to rendatia.Length. Any extra slots
			// keep their initial values.
			var pressures = EmptyDoubleArray(scenarioID); //units: lb/in2
			double[] rendatia;
			if (reader.Header.Version >= 108)
			{
				rendatia = reader.NodeResults.GetDoubleNodeResultOverTime(elementID, NodeResultFields.NodeRENDATIA);
			}
			else
			{
				rendatia = reader.NodeResults.GetDoubleNodeResultOverTime(elementID, SectionResultFields.Elevation);
			}

			// The scenario decides which physical alternative supplies the junction elevation.
			IScenario scen = (IScenario)FLDResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
			
			InitializeFields(scen);

			var elevation = (double)m_NodeElevationField.GetValue(elementID); //units: feet
			
			double pressureHeadInFt = 0;
			// Example: RENDATIA 110 ft over an elevation of 100 ft gives 10 ft of head, and 10 *
			// 62.4 / 144 is about 4.33 psi. A RENDATIA below the elevation gives a negative
			// pressure.
			for (int i = 0; i < rendatia.Length; i++)
			{
				//Pressure in feet of water
				pressureHeadInFt = rendatia[i] - elevation;
				//Pressure in psi
				pressures[i] = pressureHeadInFt * 62.4/144.0; // psi = lb/in2
			}

			return pressures;
		}

		/// <summary>
		/// Head in feet above the junction elevation for one time step, reading RENDATIA from the
		/// field that matches the output version.
		/// </summary>
		private double GetPressureHead(int elementID, int scenarioID, int timeIndex, DWOutputReader reader)
		{
			IScenario scen = (IScenario)FLDResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);

			InitializeFields(scen);

			var elevation = (double)m_NodeElevationField.GetValue(elementID);
			double rendatia = double.NaN;
			if (reader.Header.Version >= 108)
			{
				rendatia = reader.NodeResults.GetDoubleNodeResult(timeIndex, elementID, NodeResultFields.NodeRENDATIA);
			}
			else
			{
				rendatia = reader.NodeResults.GetDoubleNodeResult(timeIndex, elementID, SectionResultFields.Elevation);
			}

			var pressureHead = rendatia - elevation;
			return pressureHead;
		}

		private double GetPressure(int elementID, int scenarioID, int timeIndex, DWOutputReader reader)
		{
			double pressureHead = GetPressureHead(elementID, scenarioID, timeIndex, reader); //units: feet
			double result = pressureHead * 62.4; //units: lb/ft2
			return result / 144.0; // psi = lb/in2
		}

		void InitializeFields(IScenario scen)
		{
			int physAltID = scen.AlternativeID((int)AlternativeType.PhysicalAlternative);
			// The elevation field is reloaded only when the scenario's physical alternative
			// differs from the cached one, so repeated calls for one alternative reuse it.
			if(physAltID != m_intPhysAltID)
			{
				m_intPhysAltID = physAltID;
				m_NodeElevationField = (IAlternativeField)FLDResultDataConnection.DomainDataSet.FieldManager.AlternativeField("Physical_PressureJunctionElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PressureJunctionElementManager, m_intPhysAltID);
			}
		}
	}
}
