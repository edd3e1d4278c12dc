/*
 * Runs the batched SWMM external calculation and loads its results back into the engine. Calculate
 * asks the external loader to compute and receives a DataSet of tables. Each table named as a
 * hydrograph is converted to a time series, and its timing and volume are derived into a
 * CalcDataType. When network computation is on, its ordinates are stored in the shared hydrograph
 * tables. A rainfall table matching the series ID is turned into a cumulative curve and stored as
 * storm output. LID results from the whole DataSet are then added to the calculation table.
 */
using System;
using System.Data;
using System.Linq;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Hydrology;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using SyrofenSupport = Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Support.Units;
using Syrofen.Calculations.HHSolver.Output;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.EPA
{
	/// <summary>
	/// Summary description for EpaSwmmExternalCalculator.
	/// </summary>
	public class EpaSwmmExternalCalculator : HHCalculatorBase
	{
        public EpaSwmmExternalCalculator()
            : base()
        {
            ;
        }

        #region Methods: Interface Implementation
        public override void Calculate(params object[] args)
        {
            IDataHeader dataHeader = new DataHeader(DataType.EpaSwmmExternalCalculator, 0, 0, string.Empty, string.Empty);
            // Nothing runs unless the data reader supports this external calculator type.
            if (Engine.Current.DataReader.SupportsExternalCalculatorType(dataHeader.FormType))
            {
                IEpaSwmmExternalDataLoader loader = Engine.Current.DataReader.GetDataLoader(dataHeader, new object[0]) as IEpaSwmmExternalDataLoader;
                DataSet debugDataSet = loader.Calculate();

                // A null or table-less result ends the call without touching any engine tables.
                if (debugDataSet != null && debugDataSet.Tables.Count > 0)
                {
                    // One CalcDataType is reused for every table; the fields below are overwritten
                    // per hydrograph before each store.
                    CalcDataType calcData = CalcDataType.New();
                    calcData.tHYGstep = Engine.Current.EngineConfiguration.CalculationSettings.OutputIncrement;
                    calcData.DurStorm = Engine.Current.EngineConfiguration.CalculationSettings.SimulationDuration;

                    double tHYGstepHours = Unit.Hours.ConvertFrom(calcData.tHYGstep, Unit.Seconds);
                    double tHYGendHours = Unit.Hours.ConvertFrom(calcData.tHYGend, Unit.Seconds);

                    for (int i = 0; i < debugDataSet.Tables.Count; i++)
                    {
                        // Progress is reported per table, including tables that are not
                        // hydrographs.
                        Engine.Current.UpdateStatus(Engine.Current.ShouldUpdateStatus(i), i, debugDataSet.Tables.Count);

                        if (debugDataSet.Tables[i].TableName.StartsWith("Hydrograph_") ||
                            debugDataSet.Tables[i].TableName.StartsWith("NodeHydrograph_"))
                        {
                            ITimeSeries timeSeries = DataTableToTimeSeries(debugDataSet.Tables[i]);
                            DataType dataType = Engine.Current.CurrentHeader.FormType;

                            // Node hydrographs are relabelled as HydrographResult, and the
                            // HYGpointer entry indexed by the series OwnerID gets its offset reset
                            // to 0.
                            if (debugDataSet.Tables[i].TableName.StartsWith("NodeHydrograph_"))
                            {
                                dataType = DataType.HydrographResult; //this is required by rest of the code
                                Engine.Current.HYGpointer[timeSeries.OwnerID].fOffset = 0;
                            }

                            IDataHeader header = new DataHeader(dataType, timeSeries.ID, timeSeries.ID, timeSeries.Label, Engine.Current.ppk.StormTag);
                            // Paired with RemoveLoadedForm in the finally block, so the loaded
                            // form is removed even if conversion or storage throws.
                            Engine.Current.AddLoadedForm(header);

                            try
                            {
                                double[] timeArray;
                                double[] flowArray;
                                timeSeries.ToArray(out timeArray, out flowArray);

                                // Flows are shifted to start at index 1, leaving ordinates[0] at
                                // zero; this one-longer array is what GetHYGvolume and
                                // AddArraytoTable receive.
                                double[] ordinates = new double[flowArray.Length + 1];
                                Array.Copy(flowArray, 0, ordinates, 1, flowArray.Length);

                                calcData.nHYGpts = flowArray.Length;

                                // Times arrive in hours and are stored as whole seconds, which
                                // needs at least two rows. Example: times 0.5 h and 0.75 h with 5
                                // points give start 1800 s, step 900 s and end 1800 + 4 × 900 =
                                // 5400 s.
                                calcData.tHYGstart = Math.Round(Syrofen.Support.Units.Unit.Seconds.ConvertFrom(timeArray[0], Syrofen.Support.Units.Unit.Hours), 0, MidpointRounding.AwayFromZero);
                                calcData.tHYGstep = Math.Round(Syrofen.Support.Units.Unit.Seconds.ConvertFrom(timeArray[1] - timeArray[0], Syrofen.Support.Units.Unit.Hours), 0, MidpointRounding.AwayFromZero);
                                calcData.tHYGend = Math.Round(calcData.tHYGstart + (calcData.nHYGpts - 1) * calcData.tHYGstep, 0, MidpointRounding.AwayFromZero);

                                HydrographLibrary.GetHYGvolume(ordinates, calcData);
                                string Label = timeSeries.Label;
                                if (string.IsNullOrEmpty(Label))
                                {
                                    Label = String.Empty;
                                }
                                // The output header carries the series ID and label as an
                                // ExternalHydrograph.
                                calcData.FormHYGout = new DataHeader(DataType.ExternalHydrograph, timeSeries.ID, timeSeries.ID, Label, Engine.Current.ppk.StormTag);

                                // With network computation off, the hydrograph is neither added to
                                // HYGpointer nor to the ordinate table.
                                if(Engine.Current.ComputeNetwork )
                                {
                                    Engine.Current.HygTableData.AddHYGpointer(timeSeries.OwnerID, false, false, false, calcData);
                                    Engine.Current.HygTableData.AddArraytoTable(timeSeries.OwnerID, calcData, ordinates);
                                }
                            }
                            finally
                            {
                                Engine.Current.RemoveLoadedForm();
                            }
                            // The DataTableCollection name indexer returns null for a missing
                            // table, so rainfall is stored only when a table named after this
                            // series ID exists.
                            if (debugDataSet.Tables["RainfallCurve_" + timeSeries.ID] != null)
                            {
                                // The header is cloned so that changing the form type to
                                // RainfallCurve leaves the hydrograph header untouched.
                                IDataHeader rainfallHeader = header.Clone();
                                ((DataHeader)rainfallHeader).SetFormType(DataType.RainfallCurve);
                                StoreRainfall(rainfallHeader, ToRainfallCurve(debugDataSet.Tables["RainfallCurve_" + timeSeries.ID]));
                            }
                        }
                    }
                    Engine.Current.CalcTableData.AddLIDResultsToCalcTable(debugDataSet, true);
                }
            }
         }
        #endregion Methods: Interface Implementation

        #region Utility Methods
        /// <summary>
        /// Builds a fixed-step rainfall curve in hours and metres from the table's ElementID and
        /// storm start, increment and end extended properties. It then fills the curve with every
        /// row's Time and TimeDepthCurve_Depth values. Missing properties or values of another type
        /// make the casts throw.
        /// </summary>
        private IRainfallCurve ToRainfallCurve(DataTable dataTable)
        {
            int elementID = (int)dataTable.ExtendedProperties["ElementID"];
            double startTime = (double)dataTable.ExtendedProperties["StormEvent_StartTime"];
            double increment = (double)dataTable.ExtendedProperties["StormEvent_Increment"];
            double endTime = (double)dataTable.ExtendedProperties["StormEvent_EndTime"];
            IFixedStepRainfallCurve rainfallCurve = new Syrofen.Calculations.HHSolver.Domain.Rainfall.FixedStepRainfallCurve(UnitConversionManager.UnitIndex.Hours, UnitConversionManager.UnitIndex.Meters, elementID, "", new Guid(), StormEventGroupTypeEnum.User, StormEventDepthTypeEnum.FixedStepMeterPerHour, double.NaN, startTime, increment, endTime);

            double[] xArray = new double[dataTable.Rows.Count];
            double[] yArray = new double[dataTable.Rows.Count];
            for (int j = 0; j < dataTable.Rows.Count; j++)
            {
                double x = (double)dataTable.Rows[j]["Time"];                
                double y = (double)dataTable.Rows[j]["TimeDepthCurve_Depth"];
                
                xArray[j] = x;
                yArray[j] = y;
            }
            rainfallCurve.AddRange(xArray, yArray);
            return rainfallCurve;                
        }

        /// <summary>
        /// Creates a time series from the HYGnum and ElementID extended properties and loads every
        /// row's Time and HydrographResults_Flow pair in row order.
        /// </summary>
        private ITimeSeries DataTableToTimeSeries(DataTable dataTable)
        {
            int elementID = (int)dataTable.ExtendedProperties["ElementID"];
            int hygNum = (int)dataTable.ExtendedProperties["HYGnum"];
            ITimeSeries timeSeries = new Domain.TimeSeries(hygNum, elementID);

            double[] xArray = new double[dataTable.Rows.Count];
            double[] yArray = new double[dataTable.Rows.Count];
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                double x = (double)dataTable.Rows[i]["Time"];
                double y = (double)dataTable.Rows[i]["HydrographResults_Flow"];

                xArray[i] = x;
                yArray[i] = y;
            }

            timeSeries.AddRange(xArray, yArray);
            return timeSeries;

        }

        /// <summary>
        /// Fetches the storm-event rainfall output for the header and stores the per-step depths
        /// after conversion to a cumulative curve.
        /// </summary>
        private void StoreRainfall(IDataHeader header, IRainfallCurve rainfallCurve)
        {
            IRainfallOutput op = Engine.Current.GetOutput(OutputSectionType.StormEvents, header) as IRainfallOutput;

            //used for EPA Runoff.  Note: rain for each timestep is given instead of cumulative at each timestep
            //so we change back to cumulative rain
            IFixedStepRainfallCurve cumulativeRawRainfallCurve = Domain.Library.Rainfall.RainfallCurveLibrary.TranslateCurveToCumulative(rainfallCurve as IFixedStepRainfallCurve);
            
            //explicitly convert first point to NaN because Net2 does not accept zero as the first point and
            //by copying, our first point is now NaN
            if (double.IsNaN(rainfallCurve[0].Y))
            {
                // This reads the raw curve's first point, so the curve must hold at least one
                // point.
                cumulativeRawRainfallCurve[0] = new Syrofen.Support.NumericalMethods.Point(0, double.NaN);   
            }
            
            op.StoreRainfall(true, cumulativeRawRainfallCurve);
        }

        #endregion Utility Methods
    }
}
