/*
 * Serves the bounding hydraulic grade values HydraulicGradeLineIn and HydraulicGradeLineOut for
 * gravity conduits and nodes, outlet and outfall boundaries, and pressure pipe links as a
 * fallback. A single-step read translates the caller's step to a hydraulic step index and reads
 * the gravity output reader. Outfalls and outlet boundaries delegate to the basic hydraulic grade
 * broker, and pressure links to the IdahoPipeResults broker, each given the caller's untranslated
 * step. An over-time read fetches the whole series once and remaps it onto the uber reporting
 * steps, writing NaN where an uber step has no hydraulic step. The energy grade line broker asks
 * the connection for this table and indexes its series by uber step.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.StormSewer.Domain;
using System;

namespace Syrofen.Calculations.Zendadex.Domain
{
    /// <summary>
    /// ResultRecordDataBroker for accessing Bounding Hydraulic Grade Results from an IGravityOutputReaderWrapper.
    /// </summary>
    public class SewerBoundingHydraulicGradeResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
    {
        #region Constructors

        /// <summary>
        /// Binds this broker to the BoundingHydraulicGradeResults schema type on the given
        /// connection.
        /// </summary>
        public SewerBoundingHydraulicGradeResultsRecordDataBroker(GravityResultDataConnectionBase resultDataConnection)
            : base(resultDataConnection, ResultTableSchemaTypes.BoundingHydraulicGradeResults)
        {
        }
        #endregion

        /// <summary>
        /// Outfalls are resolved first, then the field name picks the in or out case. Within each
        /// case, conduits, gravity nodes, outlet boundaries and pressure links are tried in that
        /// order.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {

            IGravityOutputReaderWrapper anIntegratedOutputReader = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
			GravityOutputReaderBase anOutputReader = anIntegratedOutputReader.GetOutputReaderFor(scenarioID);
            if (anOutputReader.IsOpen())
            {
                // The translation runs before the outfall test even though the outfall path does
                // not use it. The cast requires a ZendadexResultDataConnection.
                int theRequestedHydraulicTimeStepIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetTranslatedHydraulicTimeStepIndex(scenarioID, timeStep);
                // Because this test comes before the field switch, an outfall returns its basic
                // hydraulic grade for any field name, including ones the switch would reject.
                if (IsBoundaryElementOutfall(elementID))
                {
                    IResultRecordDataBroker hgBroker = ResultDataConnection.ResultRecordDataBroker(ResultTableSchemaTypes.BasicHydraulicGradeResults);
                    return hgBroker.GetValue(elementID, scenarioID, BasicHydraulicGradeResultsField.FieldTypeNames.HydraulicGrade, timeStep);
                }

                switch (fieldTypeName)
                {
                    case BoundingHydraulicGradeResultsField.FieldTypeNames.HydraulicGradeLineIn:
                        {
                            if (anOutputReader.IsConduitValid(elementID))
                            {
                                // A step with no hydraulic counterpart gives NaN for conduits, and
                                // the same rule applies to nodes below.
                                if (theRequestedHydraulicTimeStepIndex == -1)
                                {
                                    return double.NaN;
                                }
                                // The requested field name is passed straight to the reader as the
                                // result key, so the reader's result names must match the field
                                // type names.
                                return anOutputReader.GetDoubleResult(theRequestedHydraulicTimeStepIndex, ElementResultType.Conduit, elementID, fieldTypeName);
                            }
                            else if (anOutputReader.IsGravityNodeValid(elementID))
                            {
                                if (theRequestedHydraulicTimeStepIndex == -1)
                                {
                                    return double.NaN;
                                }
                                // Nodes without a gravity pipe connection have no bounding RENDATIA and
                                // return NaN.
                                if (((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID))
                                {
                                    return anOutputReader.GetDoubleResult(theRequestedHydraulicTimeStepIndex, ElementResultType.GravityNode, elementID, fieldTypeName);
                                }
                                return double.NaN;
                            }
                            else if (anOutputReader.IsBoundaryValid(elementID) && StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.GravityOutlet)
                            {
                                // Outlet boundaries take the plain hydraulic grade from the basic
                                // broker, so in and out return the same value for them.
                                IResultRecordDataBroker basicHydraulicGradeBroker = ResultDataConnection.ResultRecordDataBroker(ResultTableSchemaTypes.BasicHydraulicGradeResults);
                                return basicHydraulicGradeBroker.GetValue(elementID, scenarioID, BasicHydraulicGradeResultsField.FieldTypeNames.HydraulicGrade, timeStep);
                            }
                            else
                            {
                                // Anything that is not a gravity element falls back to the
                                // pressure solver results. Only links there have start and stop
                                // RENDATIA, so pressure nodes return NaN.
                                PressureResultsReader pressureResultsReader = ((IPressureResultDataConnection)ResultDataConnection).OutputReader(scenarioID, elementID);

                                // With no pressure reader for this scenario and element, the
                                // result is NaN.
                                if (pressureResultsReader != null)
                                {
                                    // Pressure link IDs are looked up by the element ID's decimal
                                    // string form.
                                    if (pressureResultsReader.LinkIDExists(elementID.ToString()))
                                    {
                                        IResultRecordDataBroker idahoPipeResultsBroker = ResultDataConnection.ResultRecordDataBroker(ResultTableSchemaTypes.IdahoPipeResults);
                                        // RENDATIA in maps to the pressure pipe's start RENDATIA, and RENDATIA
                                        // out below maps to its stop RENDATIA.
                                        return (double)idahoPipeResultsBroker.GetValue(elementID, scenarioID, IdahoPipeResultsField.FieldTypeNames.PipeStartRendatia, timeStep);
                                    }

                                    return double.NaN;
                                }
                                
                                return double.NaN;
                            }
                        }
                    // Mirrors the HydraulicGradeLineIn case, except that pressure links map to
                    // PipeStopRendatia instead of PipeStartRendatia.
                    case BoundingHydraulicGradeResultsField.FieldTypeNames.HydraulicGradeLineOut:
                        {
                            if (anOutputReader.IsConduitValid(elementID))
                            {
                                if (theRequestedHydraulicTimeStepIndex == -1)
                                {
                                    return double.NaN;
                                }
                                return anOutputReader.GetDoubleResult(theRequestedHydraulicTimeStepIndex, ElementResultType.Conduit, elementID, fieldTypeName);
                            }
                            else if (anOutputReader.IsGravityNodeValid(elementID))
                            {
                                if (theRequestedHydraulicTimeStepIndex == -1)
                                {
                                    return double.NaN;
                                }
                                if (((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID))
                                {
                                    return anOutputReader.GetDoubleResult(theRequestedHydraulicTimeStepIndex, ElementResultType.GravityNode, elementID, fieldTypeName);
                                }
                                return double.NaN;
                            }
                            else if (anOutputReader.IsBoundaryValid(elementID) && StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.GravityOutlet)
                            {
                                IResultRecordDataBroker basicHydraulicGradeBroker = ResultDataConnection.ResultRecordDataBroker(ResultTableSchemaTypes.BasicHydraulicGradeResults);
                                return basicHydraulicGradeBroker.GetValue(elementID, scenarioID, BasicHydraulicGradeResultsField.FieldTypeNames.HydraulicGrade, timeStep);
                            }

                            else
                            {
                                PressureResultsReader pressureResultsReader = ((IPressureResultDataConnection)ResultDataConnection).OutputReader(scenarioID, elementID);

                                if (pressureResultsReader != null)
                                {
                                    if (pressureResultsReader.LinkIDExists(elementID.ToString()))
                                    {
                                        IResultRecordDataBroker idahoPipeResultsBroker = ResultDataConnection.ResultRecordDataBroker(ResultTableSchemaTypes.IdahoPipeResults);
                                        // The unboxing cast requires the IdahoPipeResults broker
                                        // to return a boxed double.
                                        return (double)idahoPipeResultsBroker.GetValue(elementID, scenarioID, IdahoPipeResultsField.FieldTypeNames.PipeStopRendatia, timeStep);
                                    }
                                    return double.NaN;
                                }

                                return double.NaN;
                            }
                        }
                    // Unknown field names give NaN for every element kind except outfalls, which
                    // are handled above.
                    default:
                        return double.NaN;
                }
            }
            return double.NaN;
        }

        /// <summary>
        /// The returned array is uber-step length for gravity elements. A pressure link can get
        /// per-hydraulic-step length when neither time step flag is set.
        /// </summary>
        public override System.Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            IGravityOutputReaderWrapper anIntegratedOutputReader = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
			GravityOutputReaderBase anOutputReader = anIntegratedOutputReader.GetOutputReaderFor(scenarioID);
            if (anOutputReader.IsOpen())
            {
                //Outfalls need to handle separately
                if (IsBoundaryElementOutfall(elementID))
                {
                    // Outfalls return the basic hydraulic grade series for any field name,
                    // matching GetValue.
                    IResultRecordDataBroker hgBroker = ResultDataConnection.ResultRecordDataBroker(ResultTableSchemaTypes.BasicHydraulicGradeResults);
                    return hgBroker.GetValuesOverTime(elementID, scenarioID, BasicHydraulicGradeResultsField.FieldTypeNames.HydraulicGrade);
                }

                if (fieldTypeName == BoundingHydraulicGradeResultsField.FieldTypeNames.HydraulicGradeLineIn ||
                  fieldTypeName == BoundingHydraulicGradeResultsField.FieldTypeNames.HydraulicGradeLineOut)
                {
                    // Non-EPS readers return a single-element array taken from GetValue at step 0.
                    if (!(anOutputReader is OutputReader.SewerGravityEPSOutputReader))
                    {
                        return new double[] { (double)GetValue(elementID, scenarioID, fieldTypeName, 0) };
                    }

                    //UberTimeSteps are what we report our results out to, includes hydrologic+grav hyd.
                    double[] uberTimeStepsInSeconds = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
                    int uberTimeStepsLength = uberTimeStepsInSeconds.Length;
                    // Sized to the uber step count, so each uber step gets one slot.
                    double[] hydraulicGradeLines = NewValuesOverTimeArray(uberTimeStepsLength);
                    int numHydraulicTimeSteps = ((Zendadex.OutputReader.SewerGravityEPSOutputHeaderReader)anOutputReader.Header).NumberOfHydraulicTimeSteps;

                    double[] theHydraulicGrade = null;
                    // Gravity nodes and conduits read their full series from the reader once and
                    // then remap it.
                    if (anOutputReader.IsGravityNodeValid(elementID) || anOutputReader.IsConduitValid(elementID))
                    {
                        if (anOutputReader.IsGravityNodeValid(elementID))
                        {
                            if (((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID))
                            {
                                theHydraulicGrade = anOutputReader.GetDoublesOverTime(ElementResultType.GravityNode, elementID, fieldTypeName);
                            }
                            else
                            {
                                // Nodes without a gravity pipe connection get a NaN array, as in
                                // GetValue.
                                return NaNDoubleArray(scenarioID);
                            }
                        }
                        else if (anOutputReader.IsConduitValid(elementID))
                        {
                            theHydraulicGrade = anOutputReader.GetDoublesOverTime(ElementResultType.Conduit, elementID, fieldTypeName);
                        }

                        // A null series from the reader gives a NaN array instead of an exception
                        // in the loop below.
                        if (theHydraulicGrade == null)
                        {
                            return NaNDoubleArray(scenarioID);
                        }

                        //Map it into the steady space
                        for (int uberTimeStepIndex = 0; uberTimeStepIndex < uberTimeStepsLength; ++uberTimeStepIndex)
                        {
                            //Translate the uberTimeStepIndex to the respective # of hydraulic timesteps (the trimmed one!) by reaching out to the OST.
                            int timeStep = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex(scenarioID, uberTimeStepIndex);
                            // A translation of -1 marks an uber step with no hydraulic step, and
                            // that slot is set to NaN.
                            if (timeStep == -1)
                            {
                                hydraulicGradeLines[uberTimeStepIndex] = double.NaN;
                                continue;
                            }

                            // The translated step indexes the raw series. For example, if uber
                            // step 7 maps to hydraulic step 3, theHydraulicGrade[3] is copied into
                            // slot 7.
                            hydraulicGradeLines[uberTimeStepIndex] = theHydraulicGrade[timeStep];
                        }
                        return hydraulicGradeLines;
                    }
                    else
                    {
                        // Outlet boundaries delegate their whole series to the basic hydraulic
                        // grade broker.
                        if (anOutputReader.IsBoundaryValid(elementID) && StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.GravityOutlet)
                        {
                            IResultRecordDataBroker basicHydraulicGradeBroker = ResultDataConnection.ResultRecordDataBroker(ResultTableSchemaTypes.BasicHydraulicGradeResults);
                            return basicHydraulicGradeBroker.GetValuesOverTime(elementID, scenarioID, BasicHydraulicGradeResultsField.FieldTypeNames.HydraulicGrade);
                        }

                        // Pressure links are filled per entry of the scenario's regular time
                        // steps, not the uber steps, and then remapped.
                        double[] timeStepsInSeconds = ((ZendadexResultDataConnection)ResultDataConnection).TimeStepsInSeconds(scenarioID);
                        int timeStepsLength = timeStepsInSeconds.Length;
                        PressureResultsReader pressureResultsReader = ((IPressureResultDataConnection)ResultDataConnection).OutputReader(scenarioID, elementID);
                        if (pressureResultsReader != null)
                        {
                            if (pressureResultsReader.LinkIDExists(elementID.ToString()))
                            {
                                double[] hydraulicGrades = NewValuesOverTimeArray(timeStepsLength);
                                for (int timeStepIndex = 0; timeStepIndex < timeStepsLength; ++timeStepIndex)
                                {
                                    // Each entry calls GetValue, which reaches the
                                    // IdahoPipeResults broker with this step index.
                                    hydraulicGrades[timeStepIndex] = (double)GetValue(elementID, scenarioID, fieldTypeName, timeStepIndex);
                                }

                                for (int uberTimeStepIndex = 0; uberTimeStepIndex < uberTimeStepsLength; ++uberTimeStepIndex)
                                {
                                    int timeStep = 0;
                                    // The hydrograph and hydrologic flags both select the
                                    // hydrologic mapping. Only the reporting-hydraulic flag
                                    // selects the hydraulic mapping.
                                    if (((ZendadexResultDataConnection)StormSewerResultDataConnection).UseHydrographTimeSteps ||
                                        ((ZendadexResultDataConnection)StormSewerResultDataConnection).UseHydrologicTimeSteps)
                                    {
                                        timeStep = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydrologicTimeStepIndexFromUberTimeStepIndex(scenarioID, uberTimeStepIndex);
                                    }
                                    else if (((ZendadexResultDataConnection)StormSewerResultDataConnection).UseReportingHydraulicTimeSteps)
                                    {
                                        timeStep = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex(scenarioID, uberTimeStepIndex);
                                    }
                                    else
                                    {
                                        // With no mapping flag set, the unmapped per-step array is
                                        // returned, and its length can differ from the uber step
                                        // count.
                                        return hydraulicGrades;
                                    }

                                    if (timeStep == -1)
                                    {
                                        hydraulicGradeLines[uberTimeStepIndex] = double.NaN;
                                        continue;
                                    }

                                    // The mapped index must fall inside hydraulicGrades, whose
                                    // length is the regular time step count.
                                    hydraulicGradeLines[uberTimeStepIndex] = hydraulicGrades[timeStep];
                                }
                            }
                            else
                            {
                                return NaNDoubleArray(scenarioID);
                            }

                            // Reached after the remap loop finishes, with NaN in every slot that
                            // had no mapped step.
                            return hydraulicGradeLines;
                        }
                        else
                        {
                            // No pressure reader for this scenario and element gives a NaN array.
                            return NaNDoubleArray(scenarioID);
                        }

                    }
                }
                else
                {
                    // Field names other than the two bounding hydraulic grade fields give a NaN
                    // array, except for outfalls handled earlier.
                    return NaNDoubleArray(scenarioID);
                }
            }
            // A closed reader gives a NaN array sized for the scenario.
            return NaNDoubleArray(scenarioID);
        }

        /// <summary>
        /// Adds no behavior and forwards straight to the base implementation.
        /// </summary>
        public override System.Array GetValuesOverHydrologicTime(int elementID, int scenarioID, string fieldTypeName)
        {
            return base.GetValuesOverHydrologicTime(elementID, scenarioID, fieldTypeName);
        }

        #region Helper Methods
        
        /// <summary>
        /// Same check as in the energy grade line broker: type ID 5 or GravityOutlet, with the
        /// BoundaryConditionType field equal to Outfall.
        /// </summary>
        private bool IsBoundaryElementOutfall(int nodeID)
        {
            //Sanity check to make sure it is indeed a boundary condition.
            int typeID = ResultDataConnection.DomainDataSet.DomainElementTypeID(nodeID);
            if (typeID == 5 || typeID == (int)DomainElementType.GravityOutlet)
            {
                IField nodeType = ResultDataConnection.DomainDataSet.DomainElementManager(typeID).DomainElementField("BoundaryConditionType", "BoundaryCondition");

                // The field value is unboxed as int and compared with the Outfall enum value, so
                // any other boundary condition type returns false.
                if ((int)nodeType.GetValue(nodeID) == (int)BoundaryConditionTypeEnum.Outfall)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion
    }
}
