/*
 * Runs an external EPA SWMM LID calculation through a loader taken from the engine's data reader,
 * then feeds the results back into the engine's calculation and hydrograph tables. The loader gets
 * a callback that builds inflow hydrographs from the shared HYGpointer array and hydrograph table.
 * If the requested slot has no points, the callback falls back to a catchment's own entry. The
 * returned tables go to the calc table. Each table named "Hydrograph_" plus an element ID becomes
 * a 1-based flow array whose times, peak and volume replace that element's pointer entry and table
 * data.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydrology;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Support.Library;
using System;
using System.Data;


namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.EPA
{
    public class EpaSwmmLIDExternalCalculator : HHCalculatorBase
    {

        public EpaSwmmLIDExternalCalculator()
        {

        }


        /// <summary>
        /// Exactly two int arguments (node ID, owner ID) select one node and mark a non-initial
        /// update. Any other shape leaves both IDs at zero and treats the run as the initial
        /// update.
        /// </summary>
        public override void Calculate(params object[] args)
        {

            int nodeID = 0;
            int ownerID = 0;
            bool initialUpdate = true;

            if (args != null && args.Length == 2)
            {
                nodeID = (int)args[0];
                ownerID = (int)args[1];
                initialUpdate = false;
                
            }

            // The header carries only the LID external type and the two IDs, and it is used both
            // to check support and to fetch the loader.
            IDataHeader hdr = new DataHeader( DataType.EPASWMM_EXT_LID, 0, 0, nodeID, ownerID, string.Empty, string.Empty );
            if (Engine.Current.DataReader.SupportsExternalCalculatorType(hdr.FormType))
            {

                IEpaSwmmExternalDataLoader extDataLoader = Engine.Current.DataReader.GetDataLoader(hdr) as IEpaSwmmExternalDataLoader;

                // The loader calls this with an owner ID, an element ID and a hydrograph number,
                // and gets null when no usable data is found.
                extDataLoader.HydrographDelegate = (ownerElementID, elementID, HYGnum) =>
                {

                    IHydrograph hyg = null;
                    // make sure the catchment Hydrograph exists 
                    int catchmentIndex = Array.FindIndex(Engine.Current.HYGpointer, h => h.OwnerID == ownerElementID && h.ID == elementID);
                    // A match at index 0 or no match (-1) gives a null hydrograph.
                    if (catchmentIndex > 0)
                    {
                        double[] hygData = new double[0];
                        Engine.Current.HygTableData.ReadHYGfromHYGpointer(HYGnum, ref hygData);
                        HygTableType hyg0 = Engine.Current.HYGpointer[HYGnum];
                        // When the requested slot is empty, both data and metadata are reread from
                        // the catchment's entry so they come from the same slot.
                        if (hyg0.nPts == 0)
                        {
                            Engine.Current.HygTableData.ReadHYGfromHYGpointer(catchmentIndex, ref hygData);
                            hyg0 = Engine.Current.HYGpointer[catchmentIndex];
                        }

                        if (hyg0.nPts > 0)
                        {
                            hyg = new Hydrograph(ownerElementID, elementID, hyg0.tStart, hyg0.tStep, hyg0.tEnd);
                            // hygData is 1-based, so point i sits at index i: with tStart 0 and
                            // tStep 5, point 3 is at time 10.
                            for (int i = 1; i <= hyg0.nPts; i++)
                            {
                                double t = hyg0.tStart + (i - 1) * hyg0.tStep;
                                hyg.Series.Add(t, hygData[i]);
                            }
                        }
                    }

                    return hyg;
                };

                DataSet results = extDataLoader.Calculate();
                // A null result or a result with no tables writes nothing.
                if (results != null && results.Tables.Count > 0)
                {
                    // add the results to the database
                    Engine.Current.CalcTableData.AddLIDResultsToCalcTable(results, initialUpdate);

                    // also read the hydrographs and add them to the hyg table and the hyg pointer.
                    for (int t = 0; t < results.Tables.Count; t++)
                    {
                        DataTable hydrographResults = results.Tables[t];
                        if (hydrographResults.TableName.StartsWith("Hydrograph_"))
                        {
                            int elementID = (int)hydrographResults.ExtendedProperties["ElementID"];
                            int hydgnum = (int)hydrographResults.ExtendedProperties["HYGnum"];
                            // The name must match the element ID in the extended properties. At
                            // least two rows are needed because the step comes from the first two
                            // times.
                            if (hydrographResults.TableName == ("Hydrograph_" + elementID.ToString()) && hydrographResults.Rows.Count > 1)
                            {
                                // The entry must have both owner ID and ID equal to the element
                                // ID.
                                int nodeIndex = Array.FindIndex(Engine.Current.HYGpointer, h => h.OwnerID == elementID && h.ID == elementID);
                                if (nodeIndex > 0)
                                {
                                    HygTableType hygPointer = Engine.Current.HYGpointer[nodeIndex];

                                    // One extra slot keeps the array 1-based like the data read in
                                    // the callback, and index 0 stays zero.
                                    double[] hygData = new double[hydrographResults.Rows.Count + 1];

                                    // Start and end are seeded with extremes so the loop finds the
                                    // smallest and largest times in any row order. Rows at times
                                    // 0, 5 and 10 give start 0, step 5, end 10 and 3 points.
                                    hygPointer.tStart = double.MaxValue;
                                    hygPointer.tEnd = double.MinValue;
                                    hygPointer.tStep = (double)hydrographResults.Rows[1]["Time"] - (double)hydrographResults.Rows[0]["Time"];
                                    hygPointer.nPts = hydrographResults.Rows.Count;
                                    for (int i = 1; i <= hygPointer.nPts; i++)
                                    {
                                        hygData[i] = (double)hydrographResults.Rows[i - 1]["HydrographResults_Flow"];
                                        if ((double)hydrographResults.Rows[i - 1]["Time"] < hygPointer.tStart)
                                        {
                                            hygPointer.tStart = (double)hydrographResults.Rows[i - 1]["Time"];
                                        }
                                        if ((double)hydrographResults.Rows[i - 1]["Time"] > hygPointer.tEnd)
                                        {
                                            hygPointer.tEnd = (double)hydrographResults.Rows[i - 1]["Time"];
                                        }
                                    }

                                    CalcDataType calcData = CalcDataType.New();

                                    calcData.tHYGstart = hygPointer.tStart;
                                    calcData.tHYGstep = hygPointer.tStep;
                                    calcData.tHYGend = hygPointer.tEnd;
                                    calcData.nHYGpts = hygPointer.nPts;
                                    calcData.Qp = MathLibrary.Max(hygData);
                                    // Fills calcData with volume and peak values. The peak and its
                                    // time then overwrite Qp and go into the pointer entry.
                                    HydrographLibrary.GetHYGvolume(hygData, calcData);
                                    calcData.Qp = calcData.HYGpeak;
                                    hygPointer.QpH = calcData.HYGpeak;
                                    hygPointer.TpH = calcData.HYGpeaktime;

                                    // The updated entry replaces the shared array element at
                                    // nodeIndex.
                                    Engine.Current.HYGpointer[nodeIndex] = hygPointer;

                                    hygPointer.fOffset = 0;

                                    Engine.Current.HygTableData.AddArraytoTable(nodeIndex, calcData, hygData);

                                }
                            }
                        }
                    }
                }
            }
        }

    }
}
