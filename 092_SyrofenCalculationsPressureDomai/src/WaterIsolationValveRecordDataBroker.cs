/*
 * Gives isolation valve results by reading the results of the pipe the valve sits on, found
 * through the valve's reference link field. Grades are interpolated linearly from the pipe's head
 * node grade toward its tail node grade by the valve's distance along the pipe. Pressure is that
 * grade less a ground elevation interpolated the same way, times a pressure-per-foot factor. Flow
 * is the pipe's flow without its sign, and velocity is flow in cubic feet per second over the
 * pipe's area. Steps with zero pipe flow give NaN grade and pressure, and the minimum and maximum
 * of grade and pressure come from scanning every isolation valve.
 */
namespace Syrofen.Calculations.Pressure.Domain {
    using System;
    using System.Collections;
	using Syrofen.Calculations.Pressure.ResultsReader;
	using Syrofen.Domain;
	using Syrofen.Domain.ModelingObjects.Water;
	using Syrofen.Support.Support;
	using Syrofen.Support.Units;

	public sealed partial class WaterIsolationValveRecordDataBroker : WaterResultRecordDataBrokerBase {
		public WaterIsolationValveRecordDataBroker(IResultDataConnection resultDataConnection)
									: base(resultDataConnection, "IdahoIsolationValveResults") {}
    
		/// <summary>
		/// The link is resolved before the reader is fetched. A valve with no link, a missing
		/// reader or a link absent from the results all get NaNDoubleArray for the scenario, as
		/// does an unmatched field.
		/// </summary>
		public sealed override System.Array GetValuesOverTime(int elementID,
                                                              int scenarioID,
                                                              string fieldTypeName) {
			int linkID = GetReferencedLinkID(elementID, scenarioID);
            PressureResultsReader reader = WaterDataConnection.OutputReader(scenarioID, elementID);
			
            if(reader != null && linkID != -1) {
				if(reader.LinkIDExists(linkID.ToString())) {
					if(fieldTypeName.Equals(WaterResultFields.IdahoIsolationValveResults_IsoValveRENDATIA)) {
						return GetIsoRendatiaOverTime(linkID, elementID, scenarioID, reader);
					}else if(fieldTypeName.Equals(WaterResultFields.IdahoIsolationValveResults_IsoValvePressure)) {
						return GetIsoPressureOverTime(linkID, elementID, scenarioID, reader);
					} else if(fieldTypeName.Equals(WaterResultFields.IdahoIsolationValveResults_IsoValveFlow)) {
						// Only the size of the flow is kept, so −12 and 12 both read 12.
						double[] flows = reader.GetFlowsForAllTimeSteps(linkID.ToString());
						for(int i=0; i<flows.Length; ++i) {
							flows[i] = Math.Abs(flows[i]); 
						}
						return flows;
					} else if(fieldTypeName.Equals(WaterResultFields.IdahoIsolationValveResults_IsoValveVelocity)) {
						// Unlike the flow field, velocity keeps the flow's sign. The reader's
						// flows are treated as gallons per minute: about 448.8 gpm is 1 cfs, which
						// in a 12-inch pipe (area π/4 ≈ 0.785 ft²) gives about 1.27 ft/s.
						double[] flows = reader.GetFlowsForAllTimeSteps(linkID.ToString());
						double[] velocities = new double[flows.Length];
						// The area is the same at every step, so it is read once before the loop.
						double valveAreaInSquareFeet = GetValveAreaInSquareFeet(elementID, scenarioID);
						for(int i=0; i<flows.Length; ++i) {
							double flowInCubicFeetPerSecond =
								Unit.CFS.ConvertFrom(flows[i], Unit.GallonsPerMinute);
							velocities[i] = flowInCubicFeetPerSecond/valveAreaInSquareFeet;
						}
						return velocities;
					}
					return NaNDoubleArray(scenarioID);
				}
			}
			return NaNDoubleArray(scenarioID);
		}

		/// <summary>
		/// Summarises the field over all valves. The reader is fetched with element ID 0, since no
		/// single valve is in view.
		/// </summary>
		protected sealed override double[] GetMinAndMax(int scenarioID,
														HmIDCollection domainElementTypeIDs,
														string fieldTypeName,
														StatisticType[] statTypes) {
            PressureResultsReader reader = WaterDataConnection.OutputReader(scenarioID, 0);
            if(reader != null) {
                if(fieldTypeName.Equals(
                    WaterResultFields.IdahoIsolationValveResults_IsoValveRENDATIA)) {
                        // RENDATIA and pressure need per-valve interpolation, so they use their own
                        // summaries. Flow and velocity use the base class's summary.
                        return GetMinAndMaxRendatia(reader, scenarioID, statTypes);
                    }

                if(fieldTypeName.Equals(
                    WaterResultFields.IdahoIsolationValveResults_IsoValvePressure)) {
                        return GetMinAndMaxPressure(reader, scenarioID, statTypes);
                    }

                if(fieldTypeName.Equals(
                    WaterResultFields.IdahoIsolationValveResults_IsoValveFlow)) {
                        return base.GetMinAndMax(scenarioID,
                                                 domainElementTypeIDs,
                                                 fieldTypeName,
                                                 statTypes);
                    }

                if(fieldTypeName.Equals(
                    WaterResultFields.IdahoIsolationValveResults_IsoValveVelocity)) {
                        return base.GetMinAndMax(scenarioID,
                                                 domainElementTypeIDs,
                                                 fieldTypeName,
                                                 statTypes);
                    }
                // A field outside the four gets one NaN per statistic asked for, as does a
                // scenario with no reader below.
                int size = statTypes.Length;
                double[] nanArray = new double[size];
                for(int i=0; i<size; ++i) {
                    nanArray[i] = Double.NaN;
                }
                return nanArray;

            }
            int arraySize = statTypes.Length;
            double[] nan = new double[arraySize];
            for(int i=0; i<arraySize; ++i) {
                nan[i] = Double.NaN;
            }
            return nan;
		}

		/// <summary>
		/// Interpolates the RENDATIA along the pipe linearly from the start node, using the valve's
		/// distance. With no flow, the grade inside the pipe is taken as undefined, so the result
		/// is NaN.
		/// </summary>
		private double GetIsoRendatia(int linkID, int valveID, int scenarioID, int timeStepInSeconds,
																	PressureResultsReader reader) {
			if(reader.GetFlow(linkID.ToString(), timeStepInSeconds) != 0) {
				string startPoint = reader.GetHeadNodeID(linkID.ToString());
				string endPoint = reader.GetTailNodeID(linkID.ToString());
				// A pipe missing either end node has no grades to interpolate between, so the
				// result is NaN.
				if(startPoint != null && endPoint != null) {
					double linkLength = reader.GetLinkLength(linkID.ToString());
					double startRendatia = reader.GetHydraulicGrade(startPoint, timeStepInSeconds);
					// This is the RENDATIA drop per unit length. For example, a start of 100, an end of
					// 90 and a length of 200 give 0.05, so a point 40 along reads 98.
					double rendatia = (startRendatia - reader.GetHydraulicGrade(endPoint,timeStepInSeconds))/linkLength;
					double distanceFromEndPoint = GetDistanceFromEndPoint(valveID, scenarioID);
					return (startRendatia - (distanceFromEndPoint*rendatia));
				} else {
					return Double.NaN;
				}
			} else {
				return Double.NaN;
			}
		}

		private double[] GetIsoRendatiaOverTime(int linkID, int valveID, int scenarioID,
											PressureResultsReader reader) {
			// The NaN fill is the result when an end node is missing, and it stays for every
			// zero-flow step. The series is as long as the flow series, and grades are read at the
			// same indexes.
			string startPoint = reader.GetHeadNodeID(linkID.ToString());
			string endPoint = reader.GetTailNodeID(linkID.ToString());
			double[] flows = reader.GetFlowsForAllTimeSteps(linkID.ToString());
			int size = flows.Length;
			double[] hgls = new double[size];
			for(int i=0; i<size; ++i) {
				hgls[i] = Double.NaN;
			}

            if(startPoint != null && endPoint != null) {
                double[] startHgls = reader.GetHydraulicGradesForAllTimeSteps(startPoint);
                double[] endHgls = reader.GetHydraulicGradesForAllTimeSteps(endPoint);
                double distanceFromEndPoint = GetDistanceFromEndPoint(valveID, scenarioID);
                double linkLength = reader.GetLinkLength(linkID.ToString());

                for(int i=0; i<size; ++i) {
                    if(flows[i] != 0) {
                        double startRendatia = startHgls[i];
                        // Example: a start of 120, an end of 110, a length of 500 and a valve 250
                        // along give 120 − 10/500 × 250 = 115.
                        hgls[i] = startRendatia - (startRendatia - endHgls[i])/linkLength*distanceFromEndPoint;
                    } else {
                        hgls[i] = Double.NaN;
                    }
                }
                return hgls;
            }
            return hgls;
        }

		/// <summary>
		/// Returns the HmiTopologyReferenceNodeLinkID values for the scenario's chosen alternative
		/// as a dictionary from the field manager.
		/// </summary>
		private IDictionary GetReferencedLinks(int scenarioID) {
			IScenario resultScenario = ResultDataConnection.DomainDataSet.ScenarioManager.
												Element(scenarioID) as IScenario;
			int resultScenarioAlternativeId = resultScenario.AlternativeID(2);
			return WaterDataConnection.DomainDataSet.FieldManager.
							AlternativeField(
                                "HmiTopologyReferenceNodeLinkID",
                                    2,
                                    71,
                                    resultScenarioAlternativeId).
										GetValues();
		}

		private IDictionary GetLengths(int scenarioID) {
			ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
			// Reads the unified pipe length result for every pipe as a dictionary; the scenario
			// does not select the result field.
			string resultPrefix = WaterResultFields.IdahoPipeLengthResults_PipeUnifiedLength;
			return WaterDataConnection.DomainDataSet.FieldManager.ResultField(resultPrefix, 
											"EpaNetEngine", 
											WaterResultFields.IdahoPipeLengthResults).
													GetValues();
		}

		/// <summary>
		/// The same linear interpolation as the grade methods, from a start and a stop value. 50
		/// and 40 on a pipe of 100 with the valve 25 along give 47.5, and zero flow gives NaN.
		/// </summary>
		private double SolveIntermediateValue(double startVal, double stopVal,
												double valveDistance, double pipeLength,
												double flow) {
			if(flow != 0) {
				return (startVal - (((startVal - stopVal)/pipeLength)*valveDistance));
			}
			return Double.NaN;
		}

        private static double LARGE_INITIAL_VALUE = 1e24;

		// The pipe that the valve sits on (its reference link), or -1 when it has none.
		private int GetReferencedLinkID(int elementID, int scenarioID)
		{
			object linkID = ResultDataConnection.DomainDataSet.FieldManager.DomainElementField("HMITopologyReferenceNodeLinkID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.PressureIsolationValveElementManager).GetValue(elementID);
			// A null, DBNull or zero link value all mean no link and map to -1, which
			// GetValuesOverTime and GetMinAndMaxOverValves test before using the ID.
			return linkID == null || linkID == DBNull.Value || Convert.ToInt32(linkID) == 0 ? -1 : Convert.ToInt32(linkID);
		}

		// The valve's distance along its pipe from the pipe's start node, in feet.
		private double GetDistanceFromEndPoint(int valveID, int scenarioID)
		{
			IUnitizedField distanceField = (IUnitizedField)ResultDataConnection.DomainDataSet.FieldManager.DomainElementField("HMIGeometryReferenceNodeDistanceFromEndPoint", (int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementType.PressureIsolationValveElementManager);
			// The unit is set before reading, so the distance comes back in feet.
			distanceField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			return distanceField.GetDoubleValue(valveID);
		}

		// The valve is as wide as its pipe (the results give pipe diameters in inches).
		private double GetValveAreaInSquareFeet(int elementID, int scenarioID)
		{
			PressureResultsReader reader = WaterDataConnection.OutputReader(scenarioID, elementID);
			// Dividing by 12 turns inches into feet: an 8-inch pipe gives 0.667 ft and an area of
			// about 0.349 ft².
			double diameterInFeet = reader.GetLinkDiameter(GetReferencedLinkID(elementID, scenarioID).ToString()) / 12.0;
			return Math.PI * diameterInFeet * diameterInFeet / 4.0;
		}

		// The pressure at the valve: its hydraulic grade over the ground, the ground interpolated
		// between the pipe's end nodes as the grade is.
		private double[] GetIsoPressureOverTime(int linkID, int valveID, int scenarioID, PressureResultsReader reader)
		{
			// The grade array is reused and overwritten with pressures. If an end node is missing,
			// the NaN grades are returned as they are.
			double[] grades = GetIsoRendatiaOverTime(linkID, valveID, scenarioID, reader);
			string startNode = reader.GetHeadNodeID(linkID.ToString());
			string stopNode = reader.GetTailNodeID(linkID.ToString());
			if (startNode == null || stopNode == null)
				return grades;
			// The reader gives node IDs as strings, which are parsed here to look up the nodes'
			// elevations.
			double startElevation = GetNodeElevation(int.Parse(startNode), scenarioID);
			double stopElevation = GetNodeElevation(int.Parse(stopNode), scenarioID);
			// Example: ground of 30 and 20 at the ends of a 100 ft pipe, with the valve 40 along,
			// gives 26, so a grade of 126 reads 100 times the factor.
			double elevation = startElevation - (startElevation - stopElevation) / reader.GetLinkLength(linkID.ToString()) * GetDistanceFromEndPoint(valveID, scenarioID);
			// The same factor as the hydro tank pressure, scaled by the reader's specific gravity.
			// NaN grades stay NaN through the loop.
			double psiPerFoot = reader.LiquidSpecificGravity * 0.43352750395833334;
			for (int i = 0; i < grades.Length; i++)
				grades[i] = (grades[i] - elevation) * psiPerFoot;
			return grades;
		}

		private double GetNodeElevation(int nodeID, int scenarioID)
		{
			IDomainDataSet dataSet = ResultDataConnection.DomainDataSet;
			int physicalAlternativeID = ((IScenario)dataSet.ScenarioManager.Element(scenarioID)).AlternativeID((int)AlternativeType.PhysicalAlternative);
			// The field's element type is taken from the node itself, so the elevation of any node
			// type can be read.
			IUnitizedField elevationField = (IUnitizedField)dataSet.FieldManager.AlternativeField("Physical_NodeElevation", (int)AlternativeType.PhysicalAlternative, dataSet.DomainElementTypeID(nodeID), physicalAlternativeID);
			elevationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			return elevationField.GetDoubleValue(nodeID);
		}

		private double[] GetMinAndMaxRendatia(PressureResultsReader reader, int scenarioID, StatisticType[] statTypes)
		{
			// The anonymous method captures reader and scenarioID, so GetMinAndMaxOverValves only
			// supplies the link and valve IDs. The pressure version below differs only in the
			// series it calls.
			return GetMinAndMaxOverValves(scenarioID, statTypes, delegate(int linkID, int valveID) { return GetIsoRendatiaOverTime(linkID, valveID, scenarioID, reader); }, reader);
		}

		private double[] GetMinAndMaxPressure(PressureResultsReader reader, int scenarioID, StatisticType[] statTypes)
		{
			return GetMinAndMaxOverValves(scenarioID, statTypes, delegate(int linkID, int valveID) { return GetIsoPressureOverTime(linkID, valveID, scenarioID, reader); }, reader);
		}

		// The least and greatest value of every isolation valve over every time step, in the order
		// of the statistics asked for (NaN for any other statistic).
		private double[] GetMinAndMaxOverValves(int scenarioID, StatisticType[] statTypes, Func<int, int, double[]> valuesOverTime, PressureResultsReader reader)
		{
			// Min and max start as NaN and take the first real value they meet, so NaN steps never
			// count and a scenario with no usable value leaves both NaN. Valves without a link, or
			// whose link is not in the results, are skipped.
			double min = double.NaN, max = double.NaN;
			HmIDCollection valveIDs = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.PressureIsolationValveElementManager).ElementIDs();
			foreach (int valveID in valveIDs)
			{
				int linkID = GetReferencedLinkID(valveID, scenarioID);
				if (linkID == -1 || !reader.LinkIDExists(linkID.ToString()))
					continue;
				foreach (double value in valuesOverTime(linkID, valveID))
				{
					if (double.IsNaN(value))
						continue;
					if (double.IsNaN(min) || value < min) min = value;
					if (double.IsNaN(max) || value > max) max = value;
				}
			}
			double[] values = new double[statTypes.Length];
			for (int i = 0; i < statTypes.Length; i++)
				values[i] = statTypes[i] == StatisticType.Minimum ? min : statTypes[i] == StatisticType.Maximum ? max : double.NaN;
			return values;
		}
	}
}
