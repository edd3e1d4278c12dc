/*
 * Returns water quality series for a node or link from a scenario's results. A field name
 * containing "MSX" selects a species by the text after its last underscore. That species'
 * concentration is read from the MSX results reader by node or link index. Otherwise the pressure
 * reader's node quality or link average quality series is returned, but only if the field name
 * matches the analysis type recorded in the reader. Missing readers, unknown elements, unknown
 * species and mismatched analysis types give the NaN array; an unrecognised non-MSX field name
 * throws IndexOutOfRangeException.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Calculations.Pressure.MSXResultsReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;

namespace Syrofen.Calculations.Pressure.Domain
{
    /// <summary>
    /// Retriever stuff
    /// </summary>
    // ***********************************************************************
    public sealed class WaterQualityResultsRecordDataBroker : WaterResultRecordDataBrokerBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="resultDataConnection">The result data connection.</param>
        // ***********************************************************************
        public WaterQualityResultsRecordDataBroker(IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "IdahoWaterQualityResults")
        {
        }

        // ***********************************************************************
        public sealed override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            PressureResultsReader reader = WaterDataConnection.OutputReader(scenarioID, elementID);
            if (reader == null)
            {
                return NaNDoubleArray(scenarioID);
            }

            double[] fieldValuesOverTime;
            if ((reader.NodeIDExists(elementID.ToString())) || (reader.LinkIDExists(elementID.ToString())))
            {
                // --------------------------  MSX WQ ---------------------------
                if (fieldTypeName.Contains("MSX"))
                {
                    // The connection is cast to IMSXResultDataConnection; a connection that does
                    // not implement it makes this cast throw InvalidCastException.
                    MSXAnalysisResultsFileReader msxReader = ((IMSXResultDataConnection)WaterDataConnection).MSXOutputReader(scenarioID);
                    if (msxReader != null)
                    {
                        // Takes the text after the last underscore as the species name, so "X_Cl"
                        // gives "Cl"; with no underscore LastIndexOf returns -1 and the whole name
                        // is used.
                        int dotPosition = fieldTypeName.LastIndexOf('_');
                        string varName = fieldTypeName.Substring(dotPosition + 1);
                        int speciesIndex = msxReader.GetSpeciedIndexFor(varName);
                        // A negative index means the MSX reader does not know the species, and the
                        // NaN array is returned below.
                        if (speciesIndex >= 0)
                        {
                            // An ID that exists as a link is read by link index; only IDs absent
                            // from the links are read by node index.
                            if (!reader.LinkIDExists(elementID.ToString()))
                            {
                                int nodeIndex = reader.NodeIndexFor(elementID.ToString());
                                return msxReader.GetNodeConcentrationOverTime(speciesIndex, nodeIndex);
                            }
                            else
                            {
                                int linkIndex = reader.LinkIndexFor(elementID.ToString());
                                return msxReader.GetLinkConcentrationOverTime(speciesIndex, linkIndex);
                            }
                        }
                    }
                    return NaNDoubleArray(scenarioID);
                }
                // -------------------------------------------------------------

                if (!reader.LinkIDExists(elementID.ToString()))
                {
                    fieldValuesOverTime = reader.GetWaterQualitiesForAllTimeSteps(elementID.ToString());
                }
                else
                {
                    fieldValuesOverTime = reader.GetAverageWaterQualitiesForAllTimeSteps(elementID.ToString());
                }
            

                if (fieldTypeName.Equals("IdahoWaterQualityResults_CalculatedAge"))
                {
                    // Each calculated field is returned only when the reader's analysis type
                    // matches it (age, trace or chemical); a mismatch yields NaNs.
                    if (reader.WaterQualityOptions == (int)PressureEngineQualityAnalysisType.QualityAnalysisAge)
                        return fieldValuesOverTime;
                    else
                        return NaNDoubleArray(scenarioID);
                }
                else if (fieldTypeName.Equals("IdahoWaterQualityResults_CalculatedTrace"))
                {
                    if (reader.WaterQualityOptions == (int)PressureEngineQualityAnalysisType.QualityAnalysisTrace)
                        return fieldValuesOverTime;
                    else
                        return NaNDoubleArray(scenarioID);
                }
                else if (fieldTypeName.Equals("IdahoWaterQualityResults_CalculatedConcentration"))
                {
                    if (reader.WaterQualityOptions == (int)PressureEngineQualityAnalysisType.QualityAnalysisChemical)
                        return fieldValuesOverTime;
                    else
                        return NaNDoubleArray(scenarioID);
                }
                else
                {
                    throw new IndexOutOfRangeException();
                }
            }

            return NaNDoubleArray(scenarioID);
        }
    }
}
