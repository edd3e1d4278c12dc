/*
 * Serves node pressure and pressure head over time, and their scenario-wide extremes. For a real
 * air valve node in a dual PSV loading, the pressure series takes the larger of the real node's
 * and its phantom node's value at each step. The phantom ID is the element ID plus
 * PhantomNodeOffset. Pressure head subtracts the node's elevation, read by GetElevation, which
 * subclasses can override. Extremes come from the reader's overall minimum and maximum pressure,
 * and head extremes divide these by specific gravity times a fixed factor. Unsupported fields give
 * NaN for extremes but throw for time series.
 */
using System;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;

namespace Syrofen.Calculations.Pressure.Domain
{
    public class WaterPressureNodeRecordDataBroker : WaterResultRecordDataBrokerBase
    {
        private const int PhantomNodeOffset = 1821655765;

        /// <summary>
        /// Lets a subclass register under another result record name and engine name. The
        /// one-argument constructor uses "IdahoPressureNodeResults".
        /// </summary>
        public WaterPressureNodeRecordDataBroker(IResultDataConnection resultDataConnection, string resultBrokerName, string engineName)
            : base ( resultDataConnection, resultBrokerName, engineName )
        {
        }
        public WaterPressureNodeRecordDataBroker(IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "IdahoPressureNodeResults")
        {
        }

        /// <summary>
        /// Not sealed, so a subclass can replace the series logic as well as GetElevation.
        /// </summary>
        public override Array GetValuesOverTime(
                int elementID,
                    int scenarioID, string fieldTypeName)
        {
            PressureResultsReader reader = 
                WaterDataConnection.OutputReader(scenarioID, elementID);

            if (reader != null)
            {
                if (reader.NodeIDExists(elementID.ToString()))
                {
                    if (fieldTypeName.Equals("IdahoPressureNodeResults_NodePressure"))
                    {
                        if (ResultDataConnectionLibrary.IsElementRealAirValveNodeInDualPSVLoading(reader, elementID))
                        {
                            // Example: real {40, 35} and phantom {38, 37} give {40, 37}. The
                            // output length follows the real node's series.
                            double[] pressures1 = reader.GetPressuresForAllTimeSteps(elementID.ToString());
                            double[] pressures2 = reader.GetPressuresForAllTimeSteps((elementID + PhantomNodeOffset).ToString());
                            
                            double[] result = new double[pressures1.Length];
                            for (int i = 0; i < result.Length; i++)
                            {
                                result[i] = Math.Max(pressures1[i], pressures2[i]);
                            }
                            return result;
                        }
                        else return reader.GetPressuresForAllTimeSteps(elementID.ToString());
                    }
                    else if (fieldTypeName.Equals("IdahoPressureNodeResults_NodePressureHead"))
                    {
                        // Elevation is read once, before branching, and subtracted from every
                        // step.
                        double elevation = GetElevation(elementID, scenarioID);
                        if (ResultDataConnectionLibrary.IsElementRealAirValveNodeInDualPSVLoading(reader, elementID))
                        {
                            double[] pressureHead1 =
                                reader.GetPressuresForAllTimeSteps(elementID.ToString());
                            double[] pressureHead2 =
                                reader.GetPressuresForAllTimeSteps((elementID + PhantomNodeOffset).ToString());
                            
                            double[] result = new double[pressureHead1.Length];
                            for (int i = 0; i < pressureHead1.Length; i++)
                            {
                                result[i] = Math.Max(pressureHead1[i], pressureHead2[i]) - elevation;
                            }
                            return result;
                        }
                        else
                        {
                            // For other nodes, each step is hydraulic grade minus elevation; for
                            // example, grade 110 and elevation 10 give 100.
                            double[] pressureHead = reader.GetHydraulicGradesForAllTimeSteps(elementID.ToString());
                            for (int i = 0; i < pressureHead.Length; i++)
                            {
                                pressureHead[i] = pressureHead[i] - elevation;
                            }
                            return pressureHead;
                        }
                    }
                    else throw new IndexOutOfRangeException();
                }
            }

            return ( NaNDoubleArray(scenarioID) );
        }

        protected override double[] GetMinAndMax(
            int scenarioID,
            Syrofen.Support.Support.HmIDCollection domainElementTypeIDs,
                 string fieldTypeName, StatisticType[] statTypes)
        {
            // Asks for the reader with element ID 0; the extremes come from the reader as a whole,
            // not from one node.
            PressureResultsReader reader = this.WaterDataConnection.OutputReader(scenarioID, 0);

            if (reader != null)    // Results present.
            {
                if (fieldTypeName.Equals("IdahoPressureNodeResults_NodePressure"))
                {
                    return GetMinAndMaxPressure(reader, statTypes);
                }
                else if (fieldTypeName.Equals("IdahoPressureNodeResults_NodePressureHead"))
                {
                    return GetMinAndMaxPressureHead(reader,scenarioID, statTypes);
                }
                else
                {
                    // Unmatched fields return all-NaN, one slot per requested statistic. Unlike
                    // the pipe broker, there is no fallback to the base implementation.
                    double[] NaNs = new double[statTypes.Length];

                    for (int i = 0; i < statTypes.Length; i++)
                    {
                        NaNs[i] = double.NaN;
                    }

                    return NaNs;
                }
            }
            else
            {
                double[] NaNs = new double[statTypes.Length];

                for (int i = 0; i < statTypes.Length; i++)
                {
                    NaNs[i] = double.NaN;
                }

                return NaNs;
            }
        }

        /// <summary>
        /// Returns an array parallel to statTypes. Minimum and Maximum slots get the reader's
        /// overall pressure extremes, and any other statistic type keeps 0.
        /// </summary>
        private double[] GetMinAndMaxPressure(PressureResultsReader reader, StatisticType[] statTypes)
        {
            double[] values = new double[statTypes.Length];
            
            double max;
            double min;
            reader.GetMinAndMaxPressures(out min, out max);

            for (int i = 0; i < statTypes.Length; i++)
            {
                StatisticType statType = statTypes[i];
                if (statType == StatisticType.Minimum)
                {
                    values[i] = min;
                }
                else if (statType == StatisticType.Maximum)
                {
                    values[i] = max;
                }
            }
            return values;
        }

        private double[] GetMinAndMaxPressureHead(PressureResultsReader reader, int scenarioID, StatisticType[] statTypes)
        {
            // Converts every slot with GetHeadFromPressure, including a 0 left for an unsupported
            // statistic, which stays 0. Example: SG 1 and pressure 43.35 give a head of about 100.
            double[] values = GetMinAndMaxPressure(reader, statTypes);
            
            double specificGravity = reader.LiquidSpecificGravity;

            for (int i = 0; i < values.Length; i++)
            {
                values[i] = this.GetHeadFromPressure(values[i], specificGravity);
            }
            return values;
        }

        private double GetHeadFromPressure(double pressure, double specificGravity)
        {
            // A specific gravity of 0 divides by zero and yields infinity or NaN.
            return pressure / (specificGravity * 0.43352750395833334);
        }

        // The node's elevation (its physical alternative in the scenario), in feet as the results are.
        protected virtual double GetElevation(int elementID, int scenarioID)
        {
            // Looks up the scenario's physical alternative ID, then the Physical_NodeElevation
            // field for that alternative and the element's domain type. It sets the field's
            // working unit to feet before reading the element's value.
            IDomainDataSet dataSet = ResultDataConnection.DomainDataSet;
            int physicalAlternativeID = ((IScenario)dataSet.ScenarioManager.Element(scenarioID)).AlternativeID((int)AlternativeType.PhysicalAlternative);
            IUnitizedField elevationField = (IUnitizedField)dataSet.FieldManager.AlternativeField("Physical_NodeElevation", (int)AlternativeType.PhysicalAlternative, dataSet.DomainElementTypeID(elementID), physicalAlternativeID);
            elevationField.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;
            return elevationField.GetDoubleValue(elementID);
        }
    }
}
