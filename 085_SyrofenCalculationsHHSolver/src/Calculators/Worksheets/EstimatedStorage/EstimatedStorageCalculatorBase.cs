/*
 * Estimates detention-pond storage volumes for every enabled storm on an estimated-storage
 * worksheet and turns them into pond estimates and hydrographs. Calculate reads each storm's
 * inflow hydrograph and lets the subclass load the outflow side. It converts the time fields and
 * calls CalcPondStorage, which builds an outflow curve (flat, linear, curvilinear or overlay) and
 * finds where it crosses the inflow on the rising and falling limbs. It then closes a polygon
 * between the crossings and takes its area as the storage. The crossing search is repeated almost
 * word for word in four builder methods, which share crossing indexes, slopes and points with
 * CalcPondStorage through ref parameters. Lists and arrays are 1-based, with index 0 as a
 * placeholder, and the engine's hydrograph table in Engine.Current is updated as a side effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Output.Worksheets.EstimatedStorage;
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Worksheets;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Calculators.Worksheets.EstimatedStorage
{
    /// <summary>
    /// Abstract members supply the worksheet-specific pieces: the estimate lists, the per-storm
    /// settings, the estimate type, the output object and its finishing. This base runs the shared
    /// storm loop and all of the geometry. PondEst, the hydrograph arrays and the polygon arrays
    /// are indexed from 1, and index 0 is left out of the loops.
    /// </summary>
    public abstract class EstimatedStorageCalculatorBase : HHCalculatorBase
    {
        /// <summary>
        /// EstimateType value that sends CalcPondStorage to CalculateOverlayHydrograph and makes
        /// Calculate issue a single estimate ID per storm instead of five.
        /// </summary>
        private const int OverlayEstimateType = 2;

        public EstimatedStorageCalculatorBase()
        {
        }
        
        //Main function for estimated storage calculations
        //This function is shared by PeakFlowEstimatedStorage & ReservoirModification worksheet formulas,
        //however they each have their own specific roles
        public override IHHOutputElement Calculate(object uid, IDataHeader dataHeader, IHHElement element, params object[] args)
        {
            // args[0] must be a CalcDataType. The same object is mutated and reused for every
            // storm in the loop below; it is not copied per storm.
            CalcDataType oData = (CalcDataType)args[0];

            // temp_ptr holds the engine hydrograph-table count taken after the storm's inflow
            // hydrograph was added, so each estimate hydrograph added later can point its
            // InflowHYG back at that entry.
            int temp_ptr, CompareFlag;
            
            // Only sizes the starting Txy array; ReadFormXyTable takes Txy by ref and can replace
            // it with a table of the real size.
            int maxHYGpts = 1;
            double[, ,] Txy = new double[3, maxHYGpts + 1, 4];

            // Counts enabled storms and also serves as the index of the PondEstimate added for the
            // current storm.
            int NumEsts = 0;
            // Reset by CalcPondStorage for each storm and set when the maximum outflow is zero or
            // less; a true value skips the estimate hydrographs for that storm.
            bool TotalVolumeFlag = false;
            
            // The subclass creates the output object; each storm adds hydrographs to it, and
            // StoreResults fills it after the loop.
            EstimatedStorageOutputBase output = NewEstimatedStorageOutput(dataHeader.GetKey(), dataHeader.ID);

            // PondEstimatesList[NumEsts] is read right after each Add. That only reaches the
            // element just added when the list starts with exactly one entry, so
            // InitializePondEstimates has to return a single placeholder.
            IList<PondEstimate> PondEstimatesList = InitializePondEstimates();            
            
            IList<PondStorageType> PondEst = InitializePondEst();            
            // nPondEst is the highest 1-based estimate index, because PondEst[0] is not an
            // estimate. The non-overlay path below writes IDs into PondEst[1] to PondEst[5], so
            // that path needs at least six entries.
            int nPondEst = PondEst.Count - 1;            
            // element must implement IPeakFlowEstimatedStorageWorksheet; with the as-cast, any
            // other type leaves storageOptions null, and it is dereferenced below.
            IPeakFlowEstimatedStorageWorksheet storageOptions = element as IPeakFlowEstimatedStorageWorksheet;

            // Runs once for all storms. The same PondEst entries are rewritten by each storm's
            // CalcPondStorage and cloned into that storm's PondEstimate afterwards.
            LoadPondEst(PondEst, storageOptions);


            // PondParameters names the form whose XY table is read. It starts from the worksheet's
            // own header.
            ReadOnlyType PondParameters = ReadOnlyType.New();
            PondParameters.fType = dataHeader.FormType;
            PondParameters.fID = dataHeader.Label;
            PondParameters.fTag = dataHeader.Sublabel;
            PondParameters.OwnerID = dataHeader.OwnerID;
            PondParameters.ID = dataHeader.ID;
            PondParameters.Tag = dataHeader.Tag;
                        
            for (int i = 0; i < storageOptions.PeakEstimatedStorageCollection.Count; i++)
            {
                // Reset on every pass because a ReservoirModification storm overwrites these
                // fields below and ReadFormXyTable gets PondParameters by ref; without the reset,
                // one storm's header would carry into the next.
                PondParameters.fType = dataHeader.FormType;
                PondParameters.fID = dataHeader.Label;
                PondParameters.fTag = dataHeader.Sublabel;
                PondParameters.OwnerID = dataHeader.OwnerID;
                PondParameters.ID = dataHeader.ID;
                PondParameters.Tag = dataHeader.Tag;
                
                // Each storm entry carries its own inflow hydrograph header (HYGdata), a Use
                // switch and a frequency.
                IPeakEstimatedStorage peakEstimatedStorage = storageOptions.PeakEstimatedStorageCollection[i];

                // Disabled storms are skipped without taking a NumEsts index.
                if (peakEstimatedStorage.Use)
                {
                    // For a ReservoirModification worksheet the XY table comes from the storm's
                    // hydrograph form instead of the worksheet header.
                    if (dataHeader.FormType == DataType.ReservoirModification)
                    {
                        PondParameters.fType = peakEstimatedStorage.HYGdata.FormType;
                        PondParameters.fID = peakEstimatedStorage.HYGdata.Label;
                        PondParameters.fTag = peakEstimatedStorage.HYGdata.Sublabel;
                        PondParameters.OwnerID = peakEstimatedStorage.HYGdata.OwnerID;
                        PondParameters.ID = peakEstimatedStorage.HYGdata.ID;
                        PondParameters.Tag = peakEstimatedStorage.HYGdata.Tag;
                    }


                    // Incremented before the Add, so it equals the index of the new entry in the
                    // placeholder-led list.
                    NumEsts++;

                    // Add a new PondEstimate object to the results
                    PondEstimatesList.Add(new PondEstimate());

                    //other data
                    oData.Qstretch = storageOptions.CurvilinearStretch;

                    //get data from database using the PondParameters (Reservoir Modification)
                    oData.FormHYG = peakEstimatedStorage.HYGdata;
                    // Fills Txy for this storm's hydrograph. oData.nHYGpts has to be current after
                    // this call, because it sizes h1time and h1q just below.
                    TableLibrary.ReadFormXyTable(ref Txy, PondParameters.ToHeader(), ref PondParameters, oData);

                    // nHYGpts + 2 slots: indexes 1 to nHYGpts hold the points, index 0 is unused
                    // and one slot is spare. For example, 24 points give arrays of length 26.
                    double[] h1time = new double[oData.nHYGpts + 1 + 1];
                    double[] h1q = new double[oData.nHYGpts + 1 + 1];

                    // One-element placeholders. LoadSettings and the estimate builders replace
                    // them through ref before they hold data.
                    double[] h2time = new double[1];
                    double[] h2q = new double[1];

                    // SetHygTIMEandQ fills h1time and h1q from Txy. GetHYGvolume reads h1q, so the
                    // two calls must stay in this order.
                    HydrographLibrary.SetHygTIMEandQ(h1time, h1q, oData, Txy);
                    HydrographLibrary.GetHYGvolume(h1q, oData);

                    //Copied from the HYG.AddInputHydToHYGtable, in order to reuse it with no regressions
                    IDataHeader HYG2 = oData.FormHYG.Clone();

                    // All three options are off for this table entry, and they are reset the same
                    // way before each estimate hydrograph is added.
                    bool useAESfltGraph = false;
                    bool useTableQ = false;
                    bool useTableW = false;
                    // The cloned header stays registered as the loaded form while
                    // AddInputHydToHYGtable adds h1q to the engine table, and it is removed again
                    // after the pointer update below.
                    Engine.Current.AddLoadedForm(HYG2);
                    HydrographLibrary.AddInputHydToHYGtable(oData, h1q, useAESfltGraph, useTableQ, useTableW, HYG2);

                    //Below line was part of the AddInputHydToHYGtable function
                    Engine.Current.HYGpointer[Engine.Current.HYGpointer[0].nArrayElements].InflowHYG = Engine.Current.HYGpointer[0].nArrayElements + 1;
                    Engine.Current.RemoveLoadedForm();
                    
                    //Back to calculating pond data
                    //EstimateType.isOverlay == true, requires PeakFlowEstimatedStorageWorksheet for QStretch
                    oData.Qstretch = storageOptions.CurvilinearStretch;

                    // OldData is a separate copy that is passed to LoadSettings as o2Data and then
                    // used as H2, the outflow side, in CalcPondStorage. Qstretch is assigned again
                    // explicitly after the Clone.
                    CalcDataType OldData = oData.Clone();
                    OldData.Qstretch = oData.Qstretch;

                    // A false return marks the engine data invalid and ends the whole calculation
                    // with null, so storms already processed produce no output.
                    if (!LoadSettings(element, dataHeader, oData, ref Txy, ref PondParameters, peakEstimatedStorage, ref h2time, ref h2q, OldData))
                    {
                        Engine.Current.DataOK = -1;
                        Engine.Current.IsDataOK = false;
                        return null;
                    }


                    // Variables used in Storage Calculation
                    //left cross
                    int y_cross = 0, x_cross = 0;
                    // These receive the curvilinear curve from CalcPondStorage: flows, point
                    // count, start, step, end and peak time. They keep these starting values when
                    // no curvilinear estimate is computed.
                    double[] x3_cross_objArray = new double[1];
                    
                    int x3_cross = 0;
                    double T_x3_Peak = 0;

                    double x3tstart = 0, x3tstep = 0, x3tend = 0;
                    //The above variables are passed byReference to CalcPondStorage.
                    //EstimateType.isOverlay == true, requires converting the Hydrographs to seconds


                    // Convert Hydrograph data from hours to seconds
                    ConvertHYGdata(oData, Unit.Hours, Unit.Seconds);                    
                    // ConvertHYGdata changes only tHYGstart, tHYGstep, tHYGend and HYGpeaktime;
                    // the h1time, h1q, h2time and h2q arrays are not touched.
                    ConvertHYGdata(OldData, Unit.Hours, Unit.Seconds);


                    // Runs the storage geometry for this storm. It writes volume, first flow, peak
                    // outflow and time range into PondEst[1..nPondEst], may set TotalVolumeFlag,
                    // and hands back the curvilinear curve and the crossing flags through the ref
                    // arguments.
                    CalcPondStorage(EstimateType, nPondEst, PondEst, ref TotalVolumeFlag, ref h1time, ref h1q, ref h2time,
                        ref h2q, oData, OldData, ref y_cross, ref x_cross,
                        ref x3_cross_objArray, ref x3_cross, ref x3tstart,
                        ref x3tstep, ref x3tend, ref T_x3_Peak);

                    // Convert Hydrograph data from seconds to hours
                    ConvertHYGdata(oData, Unit.Seconds, Unit.Hours);
                    // The mirrored conversion puts the time fields back into the units they had
                    // before CalcPondStorage, ahead of copying them into the results and estimate
                    // hydrographs.
                    ConvertHYGdata(OldData, Unit.Seconds, Unit.Hours);

                    // A placeholder at index 0 keeps the cloned estimates at the same 1-based
                    // indexes as PondEst.
                    PondEstimatesList[NumEsts].PondEst.Add(new PondStorageType());

                    for (int i1 = 1; i1 <= nPondEst; i1++)
                    {
                        // Clones keep this storm's results, because PondEst itself is rewritten by
                        // the next storm.
                        PondEstimatesList[NumEsts].PondEst.Add(PondEst[i1].Clone());
                    }

                    PondEstimatesList[NumEsts].HYGdata = oData.FormHYG.Clone();
                    PondEstimatesList[NumEsts].Storm = peakEstimatedStorage.Frequency.ToString();
                    // PeakInflow and PeakOutflow come from oData, the inflow side.
                    PondEstimatesList[NumEsts].PeakInflow = oData.HYGpeak;
                    PondEstimatesList[NumEsts].PeakOutflow = oData.HYGmaxOutflow;


                    int[] storm_ids = null;

                    // IDs are drawn after the PondEst clones above. The stored copies therefore
                    // keep the IDs PondEst held before this point, while the hydrographs added
                    // below use the new ones.
                    if (EstimateType == OverlayEstimateType)
                    {
                        PondEst[1].ID = UniqueIdentifierLibrary.NextID();
                        storm_ids = new int[] { PondEst[1].ID };
                    }
                    else
                    {
                        // Five IDs are drawn but only the first four go into storm_ids, so
                        // PondEst[5]'s ID is not listed with the inflow hydrograph.
                        PondEst[1].ID = UniqueIdentifierLibrary.NextID();
                        PondEst[2].ID = UniqueIdentifierLibrary.NextID();
                        PondEst[3].ID = UniqueIdentifierLibrary.NextID();
                        PondEst[4].ID = UniqueIdentifierLibrary.NextID();
                        PondEst[5].ID = UniqueIdentifierLibrary.NextID();

                        storm_ids = new int[4];
                        storm_ids[0] = PondEst[1].ID;
                        storm_ids[1] = PondEst[2].ID;
                        storm_ids[2] = PondEst[3].ID;
                        storm_ids[3] = PondEst[4].ID;

                        
                    }

                    if (EstimateType == OverlayEstimateType)
                    {
                        // Overlay mode reuses the overlay form's ID as both the hydrograph's ID
                        // and its data ID.
                        output.AddHydrograph(oData.FormHYGoverlay.ID, storm_ids, PondParameters.fID, PondParameters.fTag,
                                             PeakEstimateType.NotDefined, oData, oData.FormHYGoverlay.ID, h1q);
                    }
                    else
                    {
                        // Other modes draw one fresh ID and use it for both.
                        int ts_id = UniqueIdentifierLibrary.NextID();
                        output.AddHydrograph(ts_id, storm_ids, PondParameters.fID, PondParameters.fTag,
                                             PeakEstimateType.NotDefined, oData, ts_id, h1q);
                    }


                    // On the total-volume path every estimate already holds the whole inflow
                    // volume, and no estimate hydrographs are built for this storm.
                    if (!TotalVolumeFlag)
                    {
                        // Taken once, before any estimate hydrograph is added, so every estimate
                        // of this storm links to the same entry.
                        temp_ptr = Engine.Current.HYGpointer[0].nArrayElements;

                        for (CompareFlag = 1; CompareFlag <= nPondEst; CompareFlag++)
                        {
                            // Inactive estimates produce no hydrograph. CompareFlag is both the
                            // 1-based PondEst index and, through the case labels, the
                            // PeakEstimateType of that index.
                            if (PondEst[CompareFlag].Active == 1)
                            {
                                switch (CompareFlag)
                                {
                                    case (int)PeakEstimateType.MinimumEstimate: //ESTIMATE 1
                                        // The minimum hydrograph is rebuilt only when the
                                        // worksheet's estimate type matches the minimum type;
                                        // otherwise this case changes nothing.
                                        if (EstimateType == (int)PeakEstimateType.MinimumEstimate)
                                        {
                                            OldData.FormHYGoverlay = new DataHeader(DataType.HydrographData, 0, 0, string.Empty, string.Empty);
                                            OldData.FormHYGoverlay.Label = "Minimum Est";
                                            OldData.FormHYGoverlay.Sublabel = GetTagfromFrquency(peakEstimatedStorage.Frequency);
                                            // Two points, at TimeFrom and TimeTo, one step apart,
                                            // both carrying PeakQout, which gives a flat line. For
                                            // example, TimeFrom 2, TimeTo 6 and PeakQout 3 give
                                            // (2,3) and (6,3).
                                            OldData.nHYGpts = 2;
                                            OldData.tHYGstart = PondEst[CompareFlag].TimeFrom;
                                            OldData.tHYGstep = PondEst[CompareFlag].TimeTo - PondEst[CompareFlag].TimeFrom;
                                            OldData.tHYGend = PondEst[CompareFlag].TimeTo;
                                            OldData.HYGpeaktime = PondEst[CompareFlag].TimeTo;
                                            OldData.HYGpeak = PondEst[CompareFlag].PeakQout;

                                            // Resized to nHYGpts + 2 = 4 so that indexes 1 and 2
                                            // hold the points, in the same 1-based layout as h1q.
                                            Array.Resize(ref h2q, OldData.nHYGpts + 1 + 1);
                                            h2q[1] = OldData.HYGpeak;
                                            h2q[2] = OldData.HYGpeak;
                                        }
                                        break;
                                    case (int)PeakEstimateType.LinearEstimate: //ESTIMATE 2
                                        OldData.FormHYGoverlay = new DataHeader(DataType.HydrographData, 0, 0, string.Empty, string.Empty);
                                        OldData.FormHYGoverlay.Label = "Linear estimate";
                                        OldData.FormHYGoverlay.Sublabel = GetTagfromFrquency(peakEstimatedStorage.Frequency);
                                        // A straight rise from FirstFlow at TimeFrom to PeakQout
                                        // at TimeTo.
                                        OldData.nHYGpts = 2;
                                        OldData.tHYGstart = PondEst[CompareFlag].TimeFrom;
                                        OldData.tHYGstep = PondEst[CompareFlag].TimeTo - PondEst[CompareFlag].TimeFrom;
                                        OldData.tHYGend = PondEst[CompareFlag].TimeTo;
                                        OldData.HYGpeaktime = PondEst[CompareFlag].TimeTo;
                                        OldData.HYGpeak = PondEst[CompareFlag].PeakQout;
                                        Array.Resize(ref h2q, OldData.nHYGpts + 1 + 1);
                                        h2q[1] = PondEst[CompareFlag].FirstFlow;
                                        h2q[2] = PondEst[CompareFlag].PeakQout;
                                        break;
                                    case (int)PeakEstimateType.Curvilinear: //ESTIMATE 3
                                        OldData.FormHYGoverlay = new DataHeader(DataType.HydrographData, 0, 0, string.Empty, string.Empty);
                                        OldData.FormHYGoverlay.Label = "Curvilinear Est";
                                        OldData.FormHYGoverlay.Sublabel = GetTagfromFrquency(peakEstimatedStorage.Frequency);
                                        // The curve handed back by CalcPondStorage has not been
                                        // through the back-conversion of OldData. Its time fields
                                        // are copied into OldData here and then converted.
                                        OldData.nHYGpts = x3_cross;
                                        OldData.tHYGstart = x3tstart;
                                        OldData.tHYGstep = x3tstep;
                                        OldData.tHYGend = x3tend;
                                        ConvertHYGdata(OldData, Unit.Seconds, Unit.Hours);
                                        // T_x3_Peak is not an OldData field, so it is converted
                                        // and rounded on its own.
                                        OldData.HYGpeaktime = Math.Round(Unit.Seconds.ConvertFrom(T_x3_Peak, Unit.Hours), 0, MidpointRounding.AwayFromZero);
                                        OldData.HYGpeak = PondEst[CompareFlag].PeakQout;
                                        Array.Resize(ref h2q, OldData.nHYGpts + 1 + 1);
                                        // Copies points 1 to x3_cross. For example, x3_cross 9
                                        // copies nine flows into h2q[1..9].
                                        for (int i4 = 1; i4 <= OldData.nHYGpts; i4++)
                                        {
                                            h2q[i4] = x3_cross_objArray[i4];
                                        }
                                        break;
                                    case (int)PeakEstimateType.MaximumEstimate: //ESTIMATE 4
                                        OldData.FormHYGoverlay = new DataHeader(DataType.HydrographData, 0, 0, string.Empty, string.Empty);
                                        OldData.FormHYGoverlay.Label = "Maximum Est";
                                        OldData.FormHYGoverlay.Sublabel = GetTagfromFrquency(peakEstimatedStorage.Frequency);
                                        // Both points sit at TimeTo with step 0. The flow rises
                                        // from the first inflow value h1q[1] to PeakQout, which
                                        // gives a vertical line at TimeTo.
                                        OldData.nHYGpts = 2;
                                        OldData.tHYGstart = PondEst[CompareFlag].TimeTo;
                                        OldData.tHYGstep = 0.0;
                                        OldData.tHYGend = PondEst[CompareFlag].TimeTo;
                                        OldData.HYGpeaktime = PondEst[CompareFlag].TimeTo;
                                        OldData.HYGpeak = PondEst[CompareFlag].PeakQout;
                                        Array.Resize(ref h2q, OldData.nHYGpts + 1 + 1);
                                        h2q[1] = h1q[1];
                                        h2q[2] = OldData.HYGpeak;
                                        break;
                                }

                                // Only estimate indexes below BasinElevDischarge become
                                // hydrographs. Higher indexes keep their PondEst values but are
                                // added neither to the engine table nor to the output.
                                if (CompareFlag < (int)PeakEstimateType.BasinElevDischarge)
                                {
                                    // The estimate curve is registered under a cloned header while
                                    // AddInputHydToHYGtable adds it to the engine table. The
                                    // newest entry's InflowHYG is then pointed at temp_ptr.
                                    IDataHeader HYG3 = OldData.FormHYGoverlay.Clone();

                                    useAESfltGraph = false;
                                    useTableQ = false;
                                    useTableW = false;
                                    Engine.Current.AddLoadedForm(HYG3);
                                    HydrographLibrary.AddInputHydToHYGtable(OldData, h2q, useAESfltGraph, useTableQ, useTableW, HYG3);
                                    Engine.Current.RemoveLoadedForm();
                                    Engine.Current.HYGpointer[Engine.Current.HYGpointer[0].nArrayElements].InflowHYG = temp_ptr;

                                    // The estimate's own ID from the ID step above serves as both
                                    // hydrograph ID and data ID, and CompareFlag is cast back to
                                    // its PeakEstimateType.
                                    output.AddHydrograph(PondEst[CompareFlag].ID , OldData.FormHYGoverlay.Label,
                                                     OldData.FormHYGoverlay.Sublabel, (PeakEstimateType)CompareFlag, 
                                                     OldData, PondEst[CompareFlag].ID, h2q);                                    
                                }
                            }
                        }
                    }
                }
            }

            //output
            FinalizeOutput(element, output);

            //Here I should be saving everything
            output.StoreResults(nPondEst, PondEstimatesList, storageOptions.CurvilinearStretch, NumEsts);




            //Summary 
            if (storageOptions.PondDimensions.PondDimension != PondDimensionType.None)
            {
                // Runs only when pond dimensions are set. A clone of the header is retyped as an
                // estimated-storages worksheet, which needs the clone to be an HHElementBase for
                // the cast.
                IDataHeader summaryDataHeader = dataHeader.Clone();
                ((HHElementBase)(object)summaryDataHeader).SetFormType(DataType.EstimatedStoragesWorksheet);
                
                //Factory Object
                ICalculatorFactory calcFactory = CalculatorFactory.NewCalculatorFactory(CalculationType.Pump);
                // The factory picks the concrete calculator from the retyped header.
                IHHCalculator calc = calcFactory.NewCalculator(summaryDataHeader);
                // The finished output goes to it as args[0]; its return value is discarded.
                calc.Calculate(summaryDataHeader.GetKey(), dataHeader, storageOptions, output);
            }
            
            // Returns the same output object whether or not the summary calculator ran.
            return output;
        }
        
        /// <summary>
        /// Called once after all storms and before StoreResults, so the subclass can complete the
        /// output.
        /// </summary>
        protected abstract void FinalizeOutput(IHHElement element, EstimatedStorageOutputBase output);
        
        /// <summary>
        /// Applies unit1.ConvertFrom(value, unit2) to tHYGstart, tHYGstep, tHYGend and HYGpeaktime
        /// only. When unit1 is Seconds, each result is rounded to a whole number with midpoints
        /// away from zero, so 2.5 becomes 3; other units are left unrounded. Calculate calls it in
        /// mirrored pairs around CalcPondStorage, which its comments label hours-to-seconds and
        /// seconds-to-hours.
        /// </summary>
        private void ConvertHYGdata(CalcDataType oData, Unit unit1, Unit unit2)
        {
            bool isSeconds = unit1 == Unit.Seconds;            

            if (isSeconds)
            {
                oData.tHYGstart = Math.Round(unit1.ConvertFrom(oData.tHYGstart, unit2), 0, MidpointRounding.AwayFromZero);
                oData.tHYGstep = Math.Round(unit1.ConvertFrom(oData.tHYGstep, unit2), 0, MidpointRounding.AwayFromZero);
                oData.tHYGend = Math.Round(unit1.ConvertFrom(oData.tHYGend, unit2), 0, MidpointRounding.AwayFromZero);
                oData.HYGpeaktime = Math.Round(unit1.ConvertFrom(oData.HYGpeaktime, unit2), 0, MidpointRounding.AwayFromZero);
            }
            else
            {
                oData.tHYGstart = unit1.ConvertFrom(oData.tHYGstart, unit2);
                oData.tHYGstep = unit1.ConvertFrom(oData.tHYGstep, unit2);
                oData.tHYGend = unit1.ConvertFrom(oData.tHYGend, unit2);
                oData.HYGpeaktime = unit1.ConvertFrom(oData.HYGpeaktime, unit2);
            }
        }


        /// <summary>
        /// Builds the frequency label. Strings longer than six characters come back as they are.
        /// Shorter ones go through PadLeft(6 - length), which pads to that total width: "10" gets
        /// PadLeft(4) and two leading spaces, "5" gets four, and "100" gets PadLeft(3), its own
        /// length, so it comes back unchanged.
        /// </summary>
        private string GetTagfromFrquency(double frequency)
        {
            int strlen = frequency.ToString().Length;
            if (strlen > 6)
            {
                return frequency.ToString();
            }
            else
            {
                return frequency.ToString().PadLeft(6 - strlen);
            }
        }

        #region database_specifics

        /// <summary>
        /// Per-storm hook that runs after the inflow is read. It gets Txy, PondParameters, h2time
        /// and h2q by ref, plus OldData as o2Data. Returning false makes Calculate mark the engine
        /// data invalid and return null.
        /// </summary>
        protected abstract bool LoadSettings(IHHElement element, IDataHeader dataHeader, CalcDataType oData, ref double[, ,] Txy, ref ReadOnlyType ReadData, IPeakEstimatedStorage estimatedStorage, ref double[] h2time, ref double[] h2q, CalcDataType o2Data);
        
        /// <summary>
        /// The returned list's index 0 is not an estimate; Count - 1 becomes nPondEst.
        /// </summary>
        protected abstract IList<PondStorageType> InitializePondEst();
        protected abstract void LoadPondEst(IList<PondStorageType> PondEst, IPeakFlowEstimatedStorageWorksheet worksheet);
        /// <summary>
        /// Compared with OverlayEstimateType and with PeakEstimateType.MinimumEstimate to choose
        /// the storage path.
        /// </summary>
        protected abstract int EstimateType { get; }
        protected abstract EstimatedStorageOutputBase NewEstimatedStorageOutput(object uid, int id);
        /// <summary>
        /// Must hold exactly one leading entry so that index NumEsts reaches the PondEstimate added
        /// for each storm.
        /// </summary>
        protected abstract IList<PondEstimate> InitializePondEstimates();

        #endregion database_specifics


        //The following code constructs and analyzes a hydrograph representing the outflow
        //boundary conditon for the next iteration

        /// <summary>
        /// Calculates the pond storage estimates
        /// </summary>
        private void CalcPondStorage(int EstType, int nEstTypes, IList<PondStorageType> PondEst,
            ref bool TotalVolumeFlag, ref double[] h1time, ref double[] h1q, ref double[] h2time, ref double[] h2q,
            CalcDataType H1, CalcDataType H2, ref int lt_flag, ref int rt_flag, ref double[] h3q, ref int hQ3pts,
            ref double hQ3start, ref double hQ3step, ref double hQ3end, ref double CurvilinearPeakTime)
        {
            // Declared up front because many of these are passed by ref to the estimate builders.
            // The builders use them as shared scratch and as return values: segment indexes, line
            // slopes and intercepts, and crossing points.
            double delx;
            int ctr;
            double area;
            int ctr2;
            double[] delx2 = null;
            int CROSS = 0;
            int Cross2 = 0;
            int Cross = 0;
            int i2;
            double xT1;
            double xT2;
            double xT3;
            double xT4;
            int IDepart;
            int ICross;
            int Idepart2;
            int ICross2;
            double TmpOutflow = 0;
            double t_chk = 0;
            double StretchPrcnt = 0;
            double Y_xSec = 0;
            double xt = 0;
            double b2 = 0;
            double m2 = 0;
            double b1 = 0;
            double m1 = 0;
            int xo = 0;
            int Xi = 0;
            int RiseLoop = 0;
            int depart2 = 0;
            int Depart = 0;

            double x_Cross_L = 0; //formerly called x1_cross
            double y_Cross_L = 0; //formerly called y1_cross
            double x_Cross_R = 0; //formerly called x2_cross
            double y_Cross_R = 0; //formerly called y2_cross

            // Cleared first so that a true from the previous storm cannot skip this storm's
            // hydrographs.
            TotalVolumeFlag = false;


            xT4 = 0.0;
            xT3 = 0.0;
            xT2 = 0.0;
            xT1 = 0.0;

            // When the outflow side peaks above the inflow, a fatal message is logged and the
            // method returns. PondEst is left as the previous storm or LoadPondEst left it.
            if (H2.HYGpeak > H1.HYGpeak)
            {
                Engine.Current.DataReader.Messages.AddFatalErrorMessage(FatalErrorMessageKeys.PONDEST_USES_MAX_INFLOW,
                                                           Engine.Current.CurrentHeader.Clone());
                return;
            }


            // L holds polygon times and R polygon flows. Both are 1-based and grow one slot at a
            // time with Array.Resize.
            double[] L = new double[3];
            double[] R = new double[3];

            switch (EstType)
            {
                case OverlayEstimateType:
                    // Overlay crossings are found between the inflow and the outflow hydrograph as
                    // supplied, with PeakEstType 0.
                    CalculateOverlayHydrograph(h1time, h1q, h2time, h2q, H1, H2, ref lt_flag, ref rt_flag,
                        0, ref Cross2, ref Cross, ref t_chk, ref Y_xSec, ref xt,
                        ref b2, ref m2, ref b1, ref m1, ref xo, ref Xi, ref RiseLoop,
                        ref depart2, ref Depart, ref x_Cross_L, ref y_Cross_L, ref x_Cross_R, ref y_Cross_R);
                    break;
                default:
                    // Every other type starts from the linear outflow. Its crossing points, Depart
                    // and Cross become the baseline restored for each estimate in the loop below.
                    ConstructLinearOutflowHYG(H1, H2, ref h1time, ref h1q, ref h2time, ref h2q, ref x_Cross_L, ref y_Cross_L, ref x_Cross_R,
                        ref y_Cross_R, ref TotalVolumeFlag, ref Depart, ref Cross);

                    if (TotalVolumeFlag)
                    {
                        // Outflow of zero or less: every estimate gets the whole inflow volume
                        // over the whole hydrograph. For example, start 0, step 0.5 and 49 points
                        // give a right time of 0 + 48 × 0.5 = 24 before conversion. The method
                        // then returns without building polygons.
                        area = H1.Vh;
                        x_Cross_L = H1.tHYGstart;
                        x_Cross_R = H1.tHYGstart + (H1.nHYGpts - 1) * H1.tHYGstep;
                        H2.HYGpeak = H1.HYGmaxOutflow;
                        H2.HYGpeaktime = 0;
                        for (ctr = 1; ctr <= nEstTypes; ctr++)
                        {
                            PondEst[ctr].VolEst = area;
                            PondEst[ctr].PeakQout = H1.HYGmaxOutflow;
                            PondEst[ctr].TimeFrom = Math.Round(Unit.Seconds.ConvertFrom(x_Cross_L, Unit.Hours), 0, MidpointRounding.AwayFromZero);
                            PondEst[ctr].TimeTo = Math.Round(Unit.Seconds.ConvertFrom(x_Cross_R, Unit.Hours), 0, MidpointRounding.AwayFromZero);
                        }
                        return;
                    }
                    break;
            }

            // Snapshot of the baseline crossing state, restored at the top of each pass so that
            // one estimate's search does not feed the next.
            xT4 = x_Cross_L;
            xT3 = x_Cross_R;
            xT2 = y_Cross_R;
            xT1 = y_Cross_L;
            IDepart = Depart;
            ICross = Cross;
            Idepart2 = depart2;
            ICross2 = Cross2;

            for (ctr2 = 1; ctr2 <= nEstTypes; ctr2++)
            {
                x_Cross_L = xT4;
                x_Cross_R = xT3;
                y_Cross_R = xT2;
                y_Cross_L = xT1;
                Depart = IDepart;
                Cross = ICross;
                depart2 = Idepart2;
                Cross2 = ICross2;

                // Per-estimate curves are built only when the estimate type is the minimum type.
                // For other types every index reuses the baseline crossings, and the linear index
                // has no case here, so it always keeps the baseline.
                if (EstType == (int)PeakEstimateType.MinimumEstimate && PondEst[ctr2].Active == 1)
                {
                    switch (ctr2)
                    {
                        case (int)PeakEstimateType.MinimumEstimate: //ESTIMATE 1
                            // Flat line at the maximum outflow; the crossings and h2time/h2q it
                            // leaves form the polygon's return leg.
                            CalculateLowerBoundaryStorageEstimate(h1time, h1q, ref h2time, ref h2q, H1, H2,
                                ref lt_flag, ref rt_flag, ctr2, ref Cross2, ref Cross, ref t_chk, ref Y_xSec,
                                ref xt, ref b2, ref m2, ref b1, ref m1, ref xo, ref Xi, ref RiseLoop,
                                ref depart2, ref Depart, ref x_Cross_L, ref y_Cross_L, ref x_Cross_R, ref y_Cross_R);
                            break;
                        case (int)PeakEstimateType.Curvilinear:
                            // Reshapes the outflow into a curve and also hands back its points
                            // through h3q and the hQ3 values.
                            CalculateCurvilinearStorageEstimate(h1time, ref h1q, ref h2time, ref h2q, H1, H2,
                                ref lt_flag, ref rt_flag, ref h3q, ref hQ3pts, ref hQ3start,
                                ref hQ3step, ref hQ3end, ref CurvilinearPeakTime, ref CROSS, ref StretchPrcnt,
                                ctr2, ref Cross2, ref Cross, ref t_chk, ref Y_xSec, ref xt, ref b2, ref m2, ref b1, ref m1, ref xo,
                                ref Xi, ref RiseLoop, ref depart2, ref Depart, ref x_Cross_L, ref y_Cross_L, ref x_Cross_R, ref y_Cross_R);
                            break;
                        case (int)PeakEstimateType.MaximumEstimate:
                            // The restored right crossing and Cross are passed by value, so the
                            // upper-boundary method can put them back after its own search. Only
                            // the left crossing, the departure indexes, Cross2 and the flags it
                            // finds survive.
                            CalculateUpperBoundaryStorageEstimate(h1time, h1q, ref h2time,
                                ref h2q, H1, H2, ref lt_flag, ref rt_flag, ref TmpOutflow, Cross, y_Cross_R, x_Cross_R, ctr2,
                                ref Cross2, ref Cross, ref t_chk, ref Y_xSec, ref xt, ref b2, ref m2, ref b1, ref m1, ref xo, ref Xi, ref RiseLoop,
                                ref depart2, ref Depart, ref x_Cross_L, ref y_Cross_L, ref x_Cross_R, ref y_Cross_R);
                            break;
                        case (int)PeakEstimateType.BasinElevDischarge: 
                            // Basin elevation-discharge takes the whole inflow volume between the
                            // first and last inflow points. It returns from the method here, so
                            // estimate indexes after this one are not computed in this call.
                            x_Cross_L = H1.tHYGstart;
                            y_Cross_L = h1q[1];
                            x_Cross_R = H1.tHYGend;
                            y_Cross_R = h1q[H1.nHYGpts];
                            PondEst[ctr2].VolEst = H1.Vh;
                            PondEst[ctr2].FirstFlow = y_Cross_L;
                            PondEst[ctr2].PeakQout = y_Cross_R;
                            PondEst[ctr2].TimeFrom = Math.Round(Unit.Seconds.ConvertFrom(x_Cross_L, Unit.Hours), 0, MidpointRounding.AwayFromZero);
                            PondEst[ctr2].TimeTo = Math.Round(Unit.Seconds.ConvertFrom(x_Cross_R, Unit.Hours), 0, MidpointRounding.AwayFromZero);
                            return;
                    }
                }

                i2 = 1;

                // The polygon starts at the left crossing, with time in L and flow in R.
                L[i2] = x_Cross_L;
                R[i2] = y_Cross_L;

                // Adds the inflow points strictly between Depart and Cross, which follows the
                // inflow curve up to the right crossing. For example, Depart 3 and Cross 8 add
                // points 4 to 7.
                for (ctr = Depart + 1; ctr <= Cross - 1; ctr++)
                {
                    i2++;
                    Array.Resize(ref L, i2 + 1);
                    Array.Resize(ref R, i2 + 1);
                    L[i2] = h1time[ctr];
                    R[i2] = h1q[ctr];
                }

                // The right crossing is appended only when it differs from the last added point in
                // both time and flow by more than 0.00001. A point that matches in either
                // coordinate counts as already present.
                if (Math.Abs(L[i2] - x_Cross_R) > 0.00001 & Math.Abs(R[i2] - y_Cross_R) > 0.00001)
                {
                    i2++;
                    Array.Resize(ref L, i2 + 1);
                    Array.Resize(ref R, i2 + 1);
                    L[i2] = x_Cross_R;
                    R[i2] = y_Cross_R;
                }


                switch (ctr2)
                {
                    case (int)PeakEstimateType.MinimumEstimate:
                    case (int)PeakEstimateType.Curvilinear:

                        // Minimum and curvilinear come back along the outflow curve, walking h2
                        // from Cross2 - 1 down to depart2 + 1. The ring therefore runs forward
                        // along the inflow and back along the outflow.
                        for (ctr = Cross2 - 1; ctr >= depart2 + 1; ctr += -1)
                        {
                            i2++;
                            Array.Resize(ref L, i2 + 1);
                            Array.Resize(ref R, i2 + 1);
                            L[i2] = h2time[ctr];
                            R[i2] = h2q[ctr];
                        }
                        break;
                    case (int)PeakEstimateType.MaximumEstimate:
                        // Maximum closes with a corner at the right crossing's time and the left
                        // crossing's flow, which gives a flat bottom at y_Cross_L.
                        i2++;
                        Array.Resize(ref L, i2 + 1);
                        Array.Resize(ref R, i2 + 1);
                        L[i2] = x_Cross_R;
                        R[i2] = y_Cross_L;
                        break;
                }

                // Repeating the left crossing closes the ring, and the area sum below depends on
                // that. It also makes i2 at least 2.
                i2++;
                Array.Resize(ref L, i2 + 1);
                Array.Resize(ref R, i2 + 1);
                L[i2] = x_Cross_L;
                R[i2] = y_Cross_L;



                // Sized i2 + 3 so that indexes up to i2 fit.
                delx2 = new double[i2 + 2 + 1];

                //calculate the 2nd moment of area about the y axis
                //Cross sectional area
                delx2[2] = L[2] - L[1];
                // delx2[k] works out to L[k] + L[k-1] - 2·L[1]. Because the ring is closed, the
                // flow differences sum to zero and the L[1] part cancels, leaving delx = Σ (L[k] +
                // L[k-1])(R[k] - R[k-1]), twice the signed area. For example, the ring
                // (0,0),(2,4),(2,0),(0,0) gives 8 - 16 + 0 = -8, and |-8/2| = 4 is the triangle's
                // area.
                delx = delx2[2] * (R[2] - R[1]);

                //for general point 3 to i2, to include i2 in the calculation we must go to i2+1
                for (ctr = 3; ctr <= i2; ctr++)
                {
                    // Each step adds the two time spans either side of L[ctr-1], so delx2[ctr] =
                    // delx2[ctr-1] + L[ctr] - L[ctr-2].
                    delx2[ctr] = delx2[ctr - 1] + (L[ctr - 1] - L[ctr - 2]) + (L[ctr] - L[ctr - 1]);
                    delx += delx2[ctr] * (R[ctr] - R[ctr - 1]);
                }

                // Inactive estimates build the ring but store nothing.
                if (PondEst[ctr2].Active == 1)
                {
                    // The absolute value removes the dependence on the ring's direction. The 3600
                    // factor is the same one ConstructLinearOutflowHYG applies to its flow-time
                    // areas.
                    area = Math.Abs(delx / 2) * 3600;
                    PondEst[ctr2].VolEst = area;
                    PondEst[ctr2].FirstFlow = y_Cross_L;
                    PondEst[ctr2].PeakQout = y_Cross_R;
                    PondEst[ctr2].TimeFrom = Math.Round(Unit.Seconds.ConvertFrom(x_Cross_L, Unit.Hours), 0, MidpointRounding.AwayFromZero);
                    PondEst[ctr2].TimeTo = Math.Round(Unit.Seconds.ConvertFrom(x_Cross_R, Unit.Hours), 0, MidpointRounding.AwayFromZero);
                }
            }
        }

        /// <summary>
        /// Maximum estimate: it sets H1.HYGmaxOutflow to 0 for the duration, so
        /// ConstructHorizontalOutflowHYG draws a zero-flow line, then runs the rising-limb and
        /// falling-limb searches. Before returning it restores the maximum outflow and overwrites
        /// the right crossing and Cross with the values passed in. h2time and h2q are left holding
        /// the zero line for the caller.
        /// </summary>
        private void CalculateUpperBoundaryStorageEstimate(double[] h1time, double[] h1q, ref double[] h2time,
            ref double[] h2q, CalcDataType H1, CalcDataType H2, ref int lt_flag, ref int rt_flag, ref double TmpOutflow,
            int CROSSorg, double YRorg, double XRorg, int PeakEstType,
            ref int Cross2, ref int Cross, ref double t_chk, ref double Y_xSec, ref double xt, ref double b2, ref double m2,
            ref double b1, ref double m1, ref int xo, ref int Xi, ref int RiseLoop, ref int depart2, ref int Depart, ref double x_Cross_L,
            ref double y_Cross_L, ref double x_Cross_R, ref double y_Cross_R)
        {
            //EstimateType: PondEst[4], Maximum

            int compSW;
            //Storage Object
            TmpOutflow = H1.HYGmaxOutflow;
            // Restored at the end; H1 is Calculate's oData, whose HYGmaxOutflow is later stored as
            // the storm's peak outflow.
            H1.HYGmaxOutflow = 0.0;
            ConstructHorizontalOutflowHYG(H1, H2, h1time, ref h2time, ref h2q);
            lt_flag = 0;
            rt_flag = 0;

            //calculate HYG1 and HYG2 curves intersection point
            //Both loops should be capable to identify whether or not the lines cross each other
            //During the first loop the right crossing point gets calculated.
            //If the 2 lines don't cross: right crossing point is assigned to the outflow of the routed hydograph
            //for one of the timesteps.
            //Once the right crossing point has been established, then the left crossing point is calculated.
            Depart = 0;
            depart2 = 0;

            //Important function of this loop is to determine flags lt_flag, rt_flag
            //because the lines are shifted on either y axis or x axis

            RiseLoop = -1;
            // Rising-limb search. Each inflow segment Xi up to the peak is paired with each
            // outflow segment xo, both are extended to lines y = m·t + b, and they meet at t = (b2
            // - b1)/(m1 - m2). For example, inflow (1,2)-(2,6) has m1 4 and b1 -2, a flat outflow
            // at 4 has m2 0 and b2 4, so xt = 6/4 = 1.5 at flow 4.
            while (RiseLoop == -1)
            {
                RiseLoop = 0;

                for (Xi = Depart + 1; Xi <= H1.HYGpeakcount - 1; Xi++)
                {
                    for (xo = depart2 + 1; xo <= H2.nHYGpts - 2; xo++)
                    {
                        //which P1, P2 where is P1,P2
                        m1 = (h1q[Xi + 1] - h1q[Xi]) / (h1time[Xi + 1] - h1time[Xi]);
                        b1 = h1q[Xi] - m1 * h1time[Xi];
                        m2 = (h2q[xo + 1] - h2q[xo]) / (h2time[xo + 1] - h2time[xo]);
                        b2 = h2q[xo] - m2 * h2time[xo];
                        // Slopes within 0.00001 of each other set xt to -1, which fails the range
                        // test below whenever the segment times are not negative.
                        if (Math.Abs(m1 - m2) >= 0.00001)
                        {
                            xt = (b2 - b1) / (m1 - m2);
                            Y_xSec = (m1 * xt) + b1;
                        }
                        else
                        {
                            xt = -1;
                        }
                        // A hit must lie inside both segments' time spans, not just on their
                        // extended lines.
                        if (xt >= h1time[Xi] & xt >= h2time[xo] & xt <= h1time[Xi + 1] & xt <= h2time[xo + 1])
                        {
                            //Still during the first loop, if you see a crossing, it tells us that they do cross
                            //instead, lack of seeing a crossing indicates that they don't cross.
                            Depart = Xi;
                            depart2 = xo;
                            x_Cross_L = xt;
                            y_Cross_L = Y_xSec;
                            // Pushing both loop indexes past their limits ends both for loops
                            // after the first hit, which acts as a double break.
                            Xi = H1.nHYGpts + 1;
                            xo = H2.nHYGpts + 1;
                        }
                    }
                }



                compSW = Depart;

                // No rising-limb crossing: lt_flag is raised when the first flows differ by more
                // than 0.001, and the scan restarts from index 1. The left crossing becomes the
                // inflow's first point unless the inflow starts at least 0.001 after the outflow,
                // in which case the outflow's first point is used.
                if (compSW == 0)
                {
                    if (Math.Abs(h1q[1] - h2q[1]) > 0.001) { lt_flag = 1; }
                    
                    //Crossing isn't found, hence lt_flag is 1.
                    Depart = 1;
                    depart2 = 1;
                    t_chk = h1time[1] - h2time[1];
                    if (t_chk < 0.001)
                    {
                        x_Cross_L = h1time[1];
                        y_Cross_L = h1q[1];
                    }
                    else
                    {
                        x_Cross_L = h2time[1];
                        y_Cross_L = h2q[1];
                    }
                }

                // Second scan, with xo starting at depart2 rather than depart2 + 1. Any crossing
                // past Depart sets RiseLoop back to -1, so the while repeats and the first scan
                // moves the left crossing to a later intersection.
                for (Xi = Depart + 1; Xi <= H1.HYGpeakcount - 1; Xi++)
                {

                    for (xo = depart2; xo <= H2.nHYGpts - 2; xo++)
                    {
                        //which P1, P2 where is P1,P2
                        m1 = (h1q[Xi + 1] - h1q[Xi]) / (h1time[Xi + 1] - h1time[Xi]);
                        b1 = h1q[Xi] - m1 * h1time[Xi];
                        m2 = (h2q[xo + 1] - h2q[xo]) / (h2time[xo + 1] - h2time[xo]);
                        b2 = h2q[xo] - m2 * h2time[xo];
                        if (Math.Abs(m1 - m2) >= 0.00001)
                        {
                            xt = (b2 - b1) / (m1 - m2);
                            Y_xSec = (m1 * xt) + b1;
                        }
                        else
                        {
                            xt = -1;
                        }
                        if (xt >= h1time[Xi] & xt >= h2time[xo] & xt <= h1time[Xi + 1] & xt <= h2time[xo + 1])
                        {
                            //Still during the first loop, if you see a crossing, it tells us that they do cross
                            //instead, lack of seeing a crossing indicates that they don't cross.                            
                            RiseLoop = -1;
                        }
                    }
                }
            }

            Cross = 0;
            Cross2 = 0;

            // Falling-limb search from the inflow peak index. The first intersection at or after
            // H1.HYGpeaktime becomes the right crossing, and Cross and Cross2 are set to the end
            // indexes of the crossing segments.
            for (Xi = H1.HYGpeakcount; Xi <= H1.nHYGpts - 1; Xi++)
            {
                for (xo = depart2; xo <= H2.nHYGpts - 1; xo++)
                {
                    //which P1, P2 where is P1,P2
                    m1 = (h1q[Xi + 1] - h1q[Xi]) / (h1time[Xi + 1] - h1time[Xi]);
                    b1 = h1q[Xi] - m1 * h1time[Xi];
                    m2 = (h2q[xo + 1] - h2q[xo]) / (h2time[xo + 1] - h2time[xo]);
                    b2 = h2q[xo] - m2 * h2time[xo];
                    if (Math.Abs(m1 - m2) >= 0.00001)
                    {
                        xt = (b2 - b1) / (m1 - m2);
                        Y_xSec = (m1 * xt) + b1;
                    }
                    else
                    {
                        xt = -1;
                    }
                    if (xt >= H1.HYGpeaktime & xt >= h1time[Xi] & xt >= h2time[xo] & xt <= h1time[Xi + 1] & xt <= h2time[xo + 1])
                    {
                        Cross = Xi + 1;
                        Cross2 = xo + 1;
                        x_Cross_R = xt;
                        y_Cross_R = Y_xSec;
                        Xi = H1.nHYGpts + 1; //break the for loop
                        xo = H2.nHYGpts + 1; //break the for loop
                    }
                }
            }

            //Don't understand the following code exactly, 
            //My guess is: if they don't cross, then assign the HYG values 200 and h2time(x0cross) to the right  
            compSW = Cross;

            // No falling-limb crossing: rt_flag is raised except for the maximum estimate, the
            // crossing indexes move to the last points, and the right crossing is the last point
            // of whichever hydrograph ends more than 0.001 later, falling back to the outflow's.
            if (compSW == 0)
            {
                if (PeakEstType != (int)PeakEstimateType.MaximumEstimate) { rt_flag = 1; }
                Cross = H1.nHYGpts;
                Cross2 = H2.nHYGpts;
                t_chk = h1time[H1.nHYGpts] - h2time[H2.nHYGpts];
                if (t_chk > 0.001)
                {
                    x_Cross_R = h1time[H1.nHYGpts];
                    y_Cross_R = h1q[H1.nHYGpts];
                }
                else
                {
                    x_Cross_R = h2time[H2.nHYGpts];
                    y_Cross_R = h2q[H2.nHYGpts];
                }
            }

            // Whatever this search found on the right is replaced by the caller's values.
            x_Cross_R = XRorg;
            y_Cross_R = YRorg;
            Cross = CROSSorg;
            H1.HYGmaxOutflow = TmpOutflow;
        }

        /// <summary>
        /// Curvilinear estimate: it first finds crossings against a flat line at the maximum
        /// outflow and uses their span to shape a curve in ConstructThirdOrderOutflowHYG. It then
        /// repeats both searches against that curve and copies the curve out through h3q and the
        /// hQ3 values. hN is the caller's variable reused as the copy counter, so it ends at hQ3pts
        /// + 1.
        /// </summary>
        private void CalculateCurvilinearStorageEstimate(double[] h1time, ref double[] h1q, ref double[] h2time,
            ref double[] h2q, CalcDataType H1, CalcDataType H2, ref int lt_flag, ref int rt_flag, ref double[] h3q, ref int hQ3pts,
            ref double hQ3start, ref double hQ3step, ref double hQ3end, ref double CurvilinearPeakTime,
            ref int hN, ref double StretchPrcnt, int PeakEstType,
            ref int Cross2, ref int Cross, ref double t_chk, ref double Y_xSec, ref double xt, ref double b2, ref double m2,
            ref double b1, ref double m1, ref int xo, ref int Xi, ref int RiseLoop, ref int depart2, ref int Depart, ref double x_Cross_L,
            ref double y_Cross_L, ref double x_Cross_R, ref double y_Cross_R)
        {
            //EstimateType: PondEst[3], Curvilinear
            //Storage Object
            int compSW;

            // The flat line only serves to find the span that the curve is built over.
            ConstructHorizontalOutflowHYG(H1, H2, h1time, ref h2time, ref h2q);
            lt_flag = 0;
            rt_flag = 0;

            //calculate HYG1 (original hydrograph) and HYG2 (horizontal line) curves intersection point
            //Both loops should be capable to identify whether or not the lines cross each other            
            //for the first loop the right crossing point gets calculated.
            //if the 2 lines don't cross: right crossing point is assigned to the outflow of the routed hydrograph for one of the timesteps.
            //once the right crossing point has been established, then the left crossing point is calculated.
            Depart = 0;
            depart2 = 0;

            RiseLoop = -1;
            // Same rising-limb search as in the other builders; Depart and depart2 end at the
            // segments holding the left crossing.
            while (RiseLoop == -1)
            {
                RiseLoop = 0;

                for (Xi = Depart + 1; Xi <= H1.HYGpeakcount - 1; Xi++)
                {
                    for (xo = depart2 + 1; xo <= H2.nHYGpts - 2; xo++)
                    {
                        //which P1, P2 where is P1,P2
                        m1 = (h1q[Xi + 1] - h1q[Xi]) / (h1time[Xi + 1] - h1time[Xi]);
                        b1 = h1q[Xi] - m1 * h1time[Xi];
                        m2 = (h2q[xo + 1] - h2q[xo]) / (h2time[xo + 1] - h2time[xo]);
                        b2 = h2q[xo] - m2 * h2time[xo];
                        if (Math.Abs(m1 - m2) >= 0.00001)
                        {
                            xt = (b2 - b1) / (m1 - m2);
                            Y_xSec = (m1 * xt) + b1;
                        }
                        else
                        {
                            xt = -1;
                        }
                        if (xt >= h1time[Xi] & xt >= h2time[xo] & xt <= h1time[Xi + 1] & xt <= h2time[xo + 1])
                        {
                            //Still during the first loop, if you see a crossing, it tells us that they do cross
                            //instead, lack of seeing a crossing indicates that they don't cross.                            
                            Depart = Xi;
                            depart2 = xo;
                            x_Cross_L = xt;
                            y_Cross_L = Y_xSec;
                            Xi = H1.nHYGpts + 1;
                            xo = H2.nHYGpts + 1;
                        }
                    }
                }

                compSW = Depart;

                if (compSW == 0)
                {
                    if (Math.Abs(h1q[1] - h2q[1]) > 0.001) { lt_flag = 1; }

                    //Crossing isn't found, hence lt_flag is 1.
                    Depart = 1;
                    depart2 = 1;
                    t_chk = h1time[1] - h2time[1];
                    if (t_chk < 0.001)
                    {
                        x_Cross_L = h1time[1];
                        y_Cross_L = h1q[1];
                    }
                    else
                    {
                        x_Cross_L = h2time[1];
                        y_Cross_L = h2q[1];
                    }
                }

                for (Xi = Depart + 1; Xi <= H1.HYGpeakcount - 1; Xi++)
                {
                    for (xo = depart2; xo <= H2.nHYGpts - 2; xo++)
                    {
                        //which P1, P2 where is P1,P2
                        m1 = (h1q[Xi + 1] - h1q[Xi]) / (h1time[Xi + 1] - h1time[Xi]);
                        b1 = h1q[Xi] - m1 * h1time[Xi];
                        m2 = (h2q[xo + 1] - h2q[xo]) / (h2time[xo + 1] - h2time[xo]);
                        b2 = h2q[xo] - m2 * h2time[xo];
                        if (Math.Abs(m1 - m2) >= 0.00001)
                        {
                            xt = (b2 - b1) / (m1 - m2);
                            Y_xSec = (m1 * xt) + b1;
                        }
                        else
                        {
                            xt = -1;
                        }
                        if (xt >= h1time[Xi] & xt >= h2time[xo] & xt <= h1time[Xi + 1] & xt <= h2time[xo + 1])
                        {
                            //Still during the first loop, if you see a crossing, it tells us that they do cross
                            //instead, lack of seeing a crossing indicates that they don't cross.                            
                            RiseLoop = -1;
                        }
                    }
                }
            }

            Cross = 0;
            Cross2 = 0;

            // Same falling-limb search; the right crossing must be at or after the inflow's peak
            // time.
            for (Xi = H1.HYGpeakcount; Xi <= H1.nHYGpts - 1; Xi++)
            {
                for (xo = depart2; xo <= H2.nHYGpts - 1; xo++)
                {
                    //which P1, P2 where is P1,P2
                    m1 = (h1q[Xi + 1] - h1q[Xi]) / (h1time[Xi + 1] - h1time[Xi]);
                    b1 = h1q[Xi] - m1 * h1time[Xi];
                    m2 = (h2q[xo + 1] - h2q[xo]) / (h2time[xo + 1] - h2time[xo]);
                    b2 = h2q[xo] - m2 * h2time[xo];
                    if (Math.Abs(m1 - m2) >= 0.00001)
                    {
                        xt = (b2 - b1) / (m1 - m2);
                        Y_xSec = (m1 * xt) + b1;
                    }
                    else
                    {
                        xt = -1;
                    }
                    if (xt >= H1.HYGpeaktime & xt >= h1time[Xi] & xt >= h2time[xo] & xt <= h1time[Xi + 1] & xt <= h2time[xo + 1])
                    {
                        Cross = Xi + 1;
                        Cross2 = xo + 1;
                        x_Cross_R = xt;
                        y_Cross_R = Y_xSec;
                        Xi = H1.nHYGpts + 1; //break the for loop
                        xo =H2.nHYGpts + 1;
                    }
                }
            }

            //Don't understand the following code exactly, 
            //My guess is: if they don't cross, then assign the HYG values 200 and h2time(x0cross) to the right
            compSW = Cross;

            // Same no-crossing fallback as in the other builders, picking the later-ending
            // hydrograph's last point.
            if (compSW == 0)
            {
                if (PeakEstType != (int)PeakEstimateType.MaximumEstimate) { rt_flag = 1; }


                Cross = H1.nHYGpts;
                Cross2 = H2.nHYGpts;
                t_chk = h1time[H1.nHYGpts] - h2time[H2.nHYGpts];
                if (t_chk > 0.001)
                {
                    x_Cross_R = h1time[H1.nHYGpts];
                    y_Cross_R = h1q[H1.nHYGpts];
                }
                else
                {
                    x_Cross_R = h2time[H2.nHYGpts];
                    y_Cross_R = h2q[H2.nHYGpts];
                }
            }

            // Qstretch is a percentage, so 25 becomes 0.25.
            StretchPrcnt = H1.Qstretch / 100; // STRETCH PRCNT VARIABLE =CURVESTRE


            // H2's fields go in by ref, so the builder resets H2.tHYGstart, tHYGstep and nHYGpts.
            // H2.tHYGend is not among them and keeps the value copied from H1 by
            // ConstructHorizontalOutflowHYG.
            ConstructThirdOrderOutflowHYG(ref H1.HYGmaxOutflow, ref StretchPrcnt, ref H1.tHYGstart, ref H2.tHYGstart, ref H1.tHYGstep, ref H2.tHYGstep,
                        ref H1.tHYGend, ref H1.nHYGpts, ref H2.nHYGpts, ref h1q, ref h2time, ref h2q
                        , ref x_Cross_L, ref x_Cross_R, ref CurvilinearPeakTime);

            //begin recalculate intersection points
            lt_flag = 0;
            rt_flag = 0;

            // calculate HYG1 and HYG3 curves intersection point
            //Both loops should be capable to identify whether or not the lines cross each other
            //for the first loop the right crossing point gets calculated.
            //if the 2 lines don't cross: right crossing point is assigned to the outflow of the routed hydrograph for one of the timesteps.
            //once the right crossing point has been established, then the left crossing point is calculated.
            Depart = 0;
            depart2 = 0;



            //Important function of this loop is to determine flags lt_flag, rt_flag
            //because the lines are shifted on either y axis or x axis

            RiseLoop = -1;
            // The searches run again against the curve, and these are the crossings
            // CalcPondStorage uses for the curvilinear polygon.
            while (RiseLoop == -1)
            {
                RiseLoop = 0;

                for (Xi = Depart + 1; Xi <= H1.HYGpeakcount - 1; Xi++)
                {
                    for (xo = depart2 + 1; xo <= H2.nHYGpts - 2; xo++)
                    {
                        //which P1, P2 where is P1,P2
                        m1 = (h1q[Xi + 1] - h1q[Xi]) / (h1time[Xi + 1] - h1time[Xi]);
                        b1 = h1q[Xi] - m1 * h1time[Xi];
                        m2 = (h2q[xo + 1] - h2q[xo]) / (h2time[xo + 1] - h2time[xo]);
                        b2 = h2q[xo] - m2 * h2time[xo];
                        if (Math.Abs(m1 - m2) >= 0.00001)
                        {
                            xt = (b2 - b1) / (m1 - m2);
                            Y_xSec = (m1 * xt) + b1;
                        }
                        else
                        {
                            xt = -1;
                        }
                        if (xt >= h1time[Xi] & xt >= h2time[xo] & xt <= h1time[Xi + 1] & xt <= h2time[xo + 1])
                        {
                            //Still during the first loop, if you see a crossing, it tells us that they do cross
                            //instead, lack of seeing a crossing indicates that they don't cross.                            
                            Depart = Xi;
                            depart2 = xo;
                            x_Cross_L = xt;
                            y_Cross_L = Y_xSec;
                            Xi = H1.nHYGpts + 1;
                            xo = H2.nHYGpts + 1;
                        }
                    }
                }

                compSW = Depart;

                if (compSW == 0)
                {
                    if (Math.Abs(h1q[1] - h2q[1]) > 0.001) { lt_flag = 1; }

                    //Crossing isn't found, hence lt_flag is 1.
                    Depart = 1;
                    depart2 = 1;
                    t_chk = h1time[1] - h2time[1];
                    if (t_chk < 0.001)
                    {
                        x_Cross_L = h1time[1];
                        y_Cross_L = h1q[1];
                    }
                    else
                    {
                        x_Cross_L = h2time[1];
                        y_Cross_L = h2q[1];
                    }
                }

                for (Xi = Depart + 1; Xi <= H1.HYGpeakcount - 1; Xi++)
                {
                    for (xo = depart2; xo <= H2.nHYGpts - 2; xo++)
                    {
                        //which P1, P2 where is P1,P2
                        m1 = (h1q[Xi + 1] - h1q[Xi]) / (h1time[Xi + 1] - h1time[Xi]);
                        b1 = h1q[Xi] - m1 * h1time[Xi];
                        m2 = (h2q[xo + 1] - h2q[xo]) / (h2time[xo + 1] - h2time[xo]);
                        b2 = h2q[xo] - m2 * h2time[xo];
                        if (Math.Abs(m1 - m2) >= 0.00001)
                        {
                            xt = (b2 - b1) / (m1 - m2);
                            Y_xSec = (m1 * xt) + b1;
                        }
                        else
                        {
                            xt = -1;
                        }
                        if (xt >= h1time[Xi] & xt >= h2time[xo] & xt <= h1time[Xi + 1] & xt <= h2time[xo + 1])
                        {
                            //Still during the first loop, if you see a crossing, it tells us that they do cross
                            //instead, lack of seeing a crossing indicates that they don't cross.                            
                            RiseLoop = -1;
                        }
                    }
                }
            }




            Cross = 0;
            Cross2 = 0;

            // The falling-limb search against the curve; Cross2 indexes into the curve, and the
            // polygon's return leg walks back from it.
            for (Xi = H1.HYGpeakcount; Xi <= H1.nHYGpts - 1; Xi++)
            {
                for (xo = depart2; xo <= H2.nHYGpts - 1; xo++)
                {
                    //which P1, P2 where is P1,P2
                    m1 = (h1q[Xi + 1] - h1q[Xi]) / (h1time[Xi + 1] - h1time[Xi]);
                    b1 = h1q[Xi] - m1 * h1time[Xi];
                    m2 = (h2q[xo + 1] - h2q[xo]) / (h2time[xo + 1] - h2time[xo]);
                    b2 = h2q[xo] - m2 * h2time[xo];
                    if (Math.Abs(m1 - m2) >= 0.00001)
                    {
                        xt = (b2 - b1) / (m1 - m2);
                        Y_xSec = (m1 * xt) + b1;
                    }
                    else
                    {
                        xt = -1;
                    }
                    if (xt >= H1.HYGpeaktime & xt >= h1time[Xi] & xt >= h2time[xo] & xt <= h1time[Xi + 1] & xt <= h2time[xo + 1])
                    {
                        Cross = Xi + 1;
                        Cross2 = xo + 1;
                        x_Cross_R = xt;
                        y_Cross_R = Y_xSec;
                        Xi = H1.nHYGpts + 1;
                        xo = H2.nHYGpts + 1;
                    }
                }
            }


            compSW = Cross;

            // The fallback flags and end points now refer to the curve instead of the flat line.
            if (compSW == 0)
            {
                if (PeakEstType != (int)PeakEstimateType.MaximumEstimate) { rt_flag = 1; }
                Cross = H1.nHYGpts;
                Cross2 = H2.nHYGpts;
                t_chk = h1time[H1.nHYGpts] - h2time[H2.nHYGpts];
                if (t_chk > 0.001)
                {
                    x_Cross_R = h1time[H1.nHYGpts];
                    y_Cross_R = h1q[H1.nHYGpts];
                }
                else
                {
                    x_Cross_R = h2time[H2.nHYGpts];
                    y_Cross_R = h2q[H2.nHYGpts];
                }
            }


            // Exports the final curve for Calculate to turn into the curvilinear hydrograph;
            // hQ3end equals H1.tHYGend because tHYGend was not reset.
            hQ3pts = H2.nHYGpts;
            hQ3start = H2.tHYGstart;
            hQ3step = H2.tHYGstep;
            hQ3end = H2.tHYGend;

            // Sized hQ3pts + 3 to match the 1-based layout; only indexes 1 to hQ3pts are filled.
            h3q = new double[hQ3pts + 3];

            for (hN = 1; hN <= hQ3pts; hN++)
            {
                h3q[hN] = h2q[hN];
            }
        }

        /// <summary>
        /// Calculates the lower boundary storage estimate
        /// </summary>
        private void CalculateLowerBoundaryStorageEstimate(double[] h1time, double[] h1q, ref double[] h2time,
            ref double[] h2q, CalcDataType H1, CalcDataType H2,
            ref int lt_flag, ref int rt_flag
            , int PeakEstType, ref int Cross2, ref int Cross, ref double t_chk, ref double Y_xSec, ref double xt, ref double b2, ref double m2,
            ref double b1, ref double m1, ref int xo, ref int Xi, ref int RiseLoop, ref int depart2, ref int Depart, ref double x_Cross_L,
            ref double y_Cross_L, ref double x_Cross_R, ref double y_Cross_R)
        {



            // Minimum estimate: crossings of the inflow with a flat line at the maximum outflow,
            // found with the same rising-limb and falling-limb searches as the other builders.
            // h2time and h2q keep the flat line for the polygon's return leg.
            int compSW;
            
            
            ConstructHorizontalOutflowHYG(H1, H2, h1time, ref h2time, ref h2q);
            lt_flag = 0;
            rt_flag = 0;

            //calculate HYG1 and HYG2 curves intersection point
            //Both loops should be capable to identify whether or not the lines cross each other
            //for the first loop the right crossing point gets calculated.
            //if the 2 lines don't cross: right crossing point is assigned to the outflow of the routed hydrograph for one of the timesteps.
            //once the right crossing point has been established, then the left crossing point is calculated.
            Depart = 0;
            depart2 = 0;


            //Important function of this loop is to determine flags lt_flag, rt_flag
            //because the lines are shifted on either y axis or x axis

            RiseLoop = -1;
            // The while repeats until the second scan finds no crossing after Depart.
            while (RiseLoop == -1)
            {
                RiseLoop = 0;

                for (Xi = Depart + 1; Xi <= H1.HYGpeakcount - 1; Xi++)
                {
                    for (xo = depart2 + 1; xo <= H2.nHYGpts - 2; xo++)
                    {
                        //which P1, P2 where is P1,P2
                        m1 = (h1q[Xi + 1] - h1q[Xi]) / (h1time[Xi + 1] - h1time[Xi]);
                        b1 = h1q[Xi] - m1 * h1time[Xi];
                        m2 = (h2q[xo + 1] - h2q[xo]) / (h2time[xo + 1] - h2time[xo]);
                        b2 = h2q[xo] - m2 * h2time[xo];
                        if (Math.Abs(m1 - m2) >= 0.00001)
                        {
                            xt = (b2 - b1) / (m1 - m2);
                            Y_xSec = (m1 * xt) + b1;
                        }
                        else
                        {
                            xt = -1;
                        }
                        if (xt >= h1time[Xi] & xt >= h2time[xo] & xt <= h1time[Xi + 1] & xt <= h2time[xo + 1])
                        {
                            //Still during the first loop, if you see a crossing, it tells us that they do cross
                            //instead, lack of seeing a crossing indicates that they don't cross.                            
                            Depart = Xi;
                            depart2 = xo;
                            x_Cross_L = xt;
                            y_Cross_L = Y_xSec;
                            Xi = H1.nHYGpts + 1;
                            xo = H2.nHYGpts + 1;
                        }
                    }
                }

                compSW = Depart;

                if (compSW == 0)
                {
                    if (Math.Abs(h1q[1] - h2q[1]) > 0.001) { lt_flag = 1; }

                    //Crossing isn't found, hence lt_flag is 1.
                    Depart = 1;
                    depart2 = 1;
                    t_chk = h1time[1] - h2time[1];
                    if (t_chk < 0.001)
                    {
                        x_Cross_L = h1time[1];
                        y_Cross_L = h1q[1];
                    }
                    else
                    {
                        x_Cross_L = h2time[1];
                        y_Cross_L = h2q[1];
                    }
                }

                for (Xi = Depart + 1; Xi <= H1.HYGpeakcount - 1; Xi++)
                {
                    for (xo = depart2; xo <= H2.nHYGpts - 2; xo++)
                    {
                        //which P1, P2 where is P1,P2
                        m1 = (h1q[Xi + 1] - h1q[Xi]) / (h1time[Xi + 1] - h1time[Xi]);
                        b1 = h1q[Xi] - m1 * h1time[Xi];
                        m2 = (h2q[xo + 1] - h2q[xo]) / (h2time[xo + 1] - h2time[xo]);
                        b2 = h2q[xo] - m2 * h2time[xo];
                        if (Math.Abs(m1 - m2) >= 0.00001)
                        {
                            xt = (b2 - b1) / (m1 - m2);
                            Y_xSec = (m1 * xt) + b1;
                        }
                        else
                        {
                            xt = -1;
                        }
                        if (xt >= h1time[Xi] & xt >= h2time[xo] & xt <= h1time[Xi + 1] & xt <= h2time[xo + 1])
                        {
                            //Still during the first loop, if you see a crossing, it tells us that they do cross
                            //instead, lack of seeing a crossing indicates that they don't cross.                            
                            RiseLoop = -1;
                        }
                    }
                }
            }




            Cross = 0;
            Cross2 = 0;

            // Only crossings at or after H1.HYGpeaktime count as the right crossing.
            for (Xi = H1.HYGpeakcount; Xi <= H1.nHYGpts - 1; Xi++)
            {
                for (xo = depart2; xo <= H2.nHYGpts - 1; xo++)
                {
                    //which P1, P2 where is P1,P2
                    m1 = (h1q[Xi + 1] - h1q[Xi]) / (h1time[Xi + 1] - h1time[Xi]);
                    b1 = h1q[Xi] - m1 * h1time[Xi];
                    m2 = (h2q[xo + 1] - h2q[xo]) / (h2time[xo + 1] - h2time[xo]);
                    b2 = h2q[xo] - m2 * h2time[xo];
                    if (Math.Abs(m1 - m2) >= 0.00001)
                    {
                        xt = (b2 - b1) / (m1 - m2);
                        Y_xSec = (m1 * xt) + b1;
                    }
                    else
                    {
                        xt = -1;
                    }
                    if (xt >= H1.HYGpeaktime & xt >= h1time[Xi] & xt >= h2time[xo] & xt <= h1time[Xi + 1] & xt <= h2time[xo + 1])
                    {
                        Cross = Xi + 1;
                        Cross2 = xo + 1;
                        x_Cross_R = xt;
                        y_Cross_R = Y_xSec;
                        Xi = H1.nHYGpts + 1;
                        xo = H2.nHYGpts + 1;
                    }
                }
            }


            compSW = Cross;

            // rt_flag is raised here unless PeakEstType is the maximum type.
            if (compSW == 0)
            {
                if (PeakEstType != (int)PeakEstimateType.MaximumEstimate) { rt_flag = 1; }


                Cross = H1.nHYGpts;
                Cross2 = H2.nHYGpts;
                t_chk = h1time[H1.nHYGpts] - h2time[H2.nHYGpts];
                if (t_chk > 0.001)
                {
                    x_Cross_R = h1time[H1.nHYGpts];
                    y_Cross_R = h1q[H1.nHYGpts];
                }
                else
                {
                    x_Cross_R = h2time[H2.nHYGpts];
                    y_Cross_R = h2q[H2.nHYGpts];
                }
            }
        }

        /// <summary>
        /// Construct the Linear Outflow HYG data arrays
        /// </summary>
        private void ConstructLinearOutflowHYG(CalcDataType H1, CalcDataType H2, ref double[] h1time, ref double[] h1q, ref double[] h2time, ref double[] h2q,
            ref double x_Cross_L, ref double y_Cross_L, ref double x_Cross_R, ref double y_Cross_R, ref bool TotalVolumeFlag, ref int Depart, ref int Cross)
        {
            //this creates estimate 2               

            double ENDtime = 0;
            // Builds the linear outflow in three parts. A straight line runs from a departure
            // point on the rising inflow to the maximum outflow, reached where the falling inflow
            // drops below it. The line holds there, then falls in a straight recession sized so
            // that the volume left over from the inflow volume H1.Vh fits under it. It also sets
            // the crossings, Depart and Cross for CalcPondStorage.
            double ENDslope;
            double ENDarea;
            double AREAtri;
            double AREArect;
            int EndPointCounter;
            double t_chk;
            int ctr;
            int ctr2;
            double SLOPE = 0;
            double Y_ESTIMATE;
            double Y_scratch;
            double PeakOutFlow;

            // Outflow at or within 0.001 of the inflow peak: nothing is built, and
            // TotalVolumeFlag, Cross and Depart keep their incoming values.
            if (H1.HYGmaxOutflow >= H1.HYGpeak - 0.001)
            {
                return;
            }

            // Outflow of zero or less tells CalcPondStorage to assign the whole inflow volume
            // instead.
            if (H1.HYGmaxOutflow <= 0)
            {
                TotalVolumeFlag = true;
                return;
            }

            Cross = 0;
            Depart = 0;

            Cross = 0;
            // Cross is the first index from the peak onward whose inflow is below the outflow cap,
            // or the last point if none is.
            for (ctr = H1.HYGpeakcount; ctr <= H1.nHYGpts; ctr++)
            {
                if( h1q[ctr]<H1.HYGmaxOutflow & Cross==0) { Cross = ctr; };
            }
            if( Cross==0){ Cross = H1.nHYGpts; }

            // t_chk is the fraction of the segment from Cross - 1 to Cross where the inflow falls
            // to the cap. For example, flows 8 then 4 with a cap of 6 give (8 - 6)/(8 - 4) = 0.5.
            t_chk = (h1q[Cross - 1] - H1.HYGmaxOutflow) / (h1q[Cross - 1] - h1q[Cross]);
            int ctr3 = 0;
            bool NewDepCross = true;
            // Departure search, capped at nHYGpts + 1 passes. A candidate is the first index where
            // one step along its line to the cap stays below the next inflow value. It is kept
            // only if the line stays at or below the inflow at every point up to Cross - 1;
            // otherwise scanning goes on past it.
            while (NewDepCross & ctr3 < H1.nHYGpts + 1)
            {
                ctr3++;

                for (ctr = 1; ctr < Cross - 1; ctr++)
                {
                    // The rise per step from this inflow point to the cap at index position Cross
                    // - 1 + t_chk. For example, flow 2 at index 3 with cap 6, Cross 8 and t_chk
                    // 0.5 gives (6 - 2)/(7.5 - 3) ≈ 0.889.
                    SLOPE = (H1.HYGmaxOutflow - h1q[ctr]) / ((Cross - 1 + t_chk) - ctr);
                    Y_scratch = h1q[ctr] + 1 * SLOPE;
                    if (Y_scratch < h1q[ctr + 1] & h1q[ctr] >= 0)
                    {
                        Depart = ctr;
                        // Setting ctr past Cross ends the for loop if the candidate is accepted. A
                        // rejected candidate resets ctr to Depart, so the loop resumes at the next
                        // index.
                        ctr = Cross + 1; //break from loop
                        NewDepCross = false;
                        for (ctr2 = Depart + 1; ctr2 <= Cross - 1; ctr2++)
                        {
                            Y_ESTIMATE = h1q[Depart] + (ctr2 - Depart) * SLOPE;
                            if (Y_ESTIMATE > h1q[ctr2])
                            {
                                NewDepCross = true;
                                ctr = Depart; //"break" from loop.
                            }
                        }

                    }
                }
            }

            // With no accepted departure, the line starts one point before Cross.
            if (Depart <= 0) { Depart = Cross - 1; }

            PeakOutFlow = 0;
            H2.nHYGpts = 0;
            // Line samples sit on the inflow's time grid from Depart to Cross. For example, flow 2
            // with SLOPE 0.889 gives 2, 2.889, 3.778 and so on, each clipped to the inflow peak
            // and the cap.
            for (ctr = Depart; ctr <= Cross; ctr++)
            {
                // Grown to nHYGpts + 2 before the increment, so the next 1-based index fits.
                Array.Resize(ref h2time, H2.nHYGpts + 2);
                Array.Resize(ref h2q, H2.nHYGpts + 2);

                H2.nHYGpts++;

                h2q[H2.nHYGpts] = h1q[Depart] + SLOPE * (ctr - Depart);

                if (h2q[H2.nHYGpts] > H1.HYGpeak) { h2q[H2.nHYGpts] = H1.HYGpeak; }

                if (h2q[H2.nHYGpts] > H1.HYGmaxOutflow) { h2q[H2.nHYGpts] = H1.HYGmaxOutflow; }

                // ENDtime ends as the time of the Cross sample, where the recession starts.
                ENDtime = H1.tHYGstart + (ctr - 1) * H1.tHYGstep;
                h2time[H2.nHYGpts] = ENDtime;

                // PeakOutFlow holds a time, not a flow: that of the first sample reaching the cap.
                // Its value of 0 doubles as "not found yet".
                if (PeakOutFlow == 0 & h2q[H2.nHYGpts] >= H1.HYGmaxOutflow) { PeakOutFlow = h2time[H2.nHYGpts]; }
            }

            // The left crossing is the departure inflow point itself, not an interpolated point.
            y_Cross_L = h1q[Depart];
            x_Cross_L = h1time[Depart];
            y_Cross_R = H1.HYGmaxOutflow;
            // The right crossing is interpolated in time with t_chk. For example, h1time[Cross -
            // 1] of 7, step 1 and t_chk 0.5 give 7.5 at the cap flow.
            x_Cross_R = h1time[Cross - 1] + t_chk * H1.tHYGstep;

            // Equal last two samples mean the line has flattened at the cap, so one extra step of
            // that flow is counted.
            if (H2.nHYGpts > 1 & h2q[H2.nHYGpts] == h2q[H2.nHYGpts - 1])
            {
                AREAtri = H1.tHYGstep * h2q[H2.nHYGpts] * 3600;
            }
            else
            {
                AREAtri = 0;
            }

            // Volume under the rising line from the left crossing to PeakOutFlow: a triangle of
            // height cap - y_Cross_L plus a rectangle of height y_Cross_L over the same duration.
            AREArect = AREAtri + 0.5 * (PeakOutFlow - x_Cross_L) * (H1.HYGmaxOutflow - y_Cross_L) * 3600;
            AREArect = AREArect + (PeakOutFlow - x_Cross_L) * y_Cross_L * 3600;
            // The remaining volume becomes the base of a recession triangle whose height is the
            // cap: 2 × V / cap / 3600. For example, 36000 with cap 10 gives 2, and a slope of
            // -10/2 = -5 per time unit.
            ENDarea = H1.Vh - AREArect;

            ENDarea = 2 * ENDarea / H1.HYGmaxOutflow / 3600;


            if (ENDarea > 0)
            {
                ENDslope = -H1.HYGmaxOutflow / ENDarea;
            }
            else
            {
                // With no volume left, the huge negative slope takes the first recession sample
                // straight to 0.
                ENDarea = 0;
                ENDslope = -9999999;
            }

            EndPointCounter = 0;
            // Room for indexes up to 2100; the recession stops at that limit even if the flow has
            // not reached zero.
            Array.Resize(ref h2time, 2101);
            Array.Resize(ref h2q, 2101);
            // Each sample starts again from the cap and drops by slope × step × count, with time
            // counted on from ENDtime and the flow clamped at 0. The loop ends once a sample is at
            // or below 0.00001.
            while (h2q[H2.nHYGpts] > 0.00001 & H2.nHYGpts < 2100)
            {
                H2.nHYGpts++;
                EndPointCounter++;
                h2q[H2.nHYGpts] = H1.HYGmaxOutflow + ENDslope * (H1.tHYGstep * EndPointCounter);
                if (h2q[H2.nHYGpts] < 0) { h2q[H2.nHYGpts] = 0; }
                h2time[H2.nHYGpts] = ENDtime + H1.tHYGstep * EndPointCounter;
            }

            // Trimmed to the used length; at the limit all 2101 slots remain.
            if (H2.nHYGpts < 2100)
            {
                Array.Resize(ref h2time, H2.nHYGpts + 1);
                Array.Resize(ref h2q, H2.nHYGpts + 1);
            }

            // H2's start, peak and peak time are set here, but its tHYGstep and tHYGend are not.
            H2.tHYGstart = h2time[1];
            H2.HYGpeak = H1.HYGmaxOutflow;
            H2.HYGpeaktime = PeakOutFlow;
        }

        /// <summary>
        /// Replaces h2time and h2q with new arrays that copy the inflow's time grid and hold
        /// H1.HYGmaxOutflow at every point, and copies H1's point count and time fields into H2.
        /// The + 3 sizing keeps the searches' xo + 1 in range.
        /// </summary>
        private void ConstructHorizontalOutflowHYG(CalcDataType H1, CalcDataType H2, double[] h1time, ref double[] h2time, ref double[] h2q)
        {
            int ctr;
            //create a couple more points in the HYG to use
            H2.nHYGpts = H1.nHYGpts;
            H2.tHYGstart = H1.tHYGstart;
            H2.tHYGstep = H1.tHYGstep;
            H2.tHYGend = H1.tHYGend;

            h2time = new double[H2.nHYGpts + 3];
            h2q = new double[H2.nHYGpts + 3];

            for (ctr = 1; ctr <= H2.nHYGpts; ctr++)
            {
                h2time[ctr] = h1time[ctr];
                h2q[ctr] = H1.HYGmaxOutflow;
            }
        }

        /// <summary>
        /// Builds the curvilinear outflow in four stages. A lead-in at the first inflow flow is
        /// followed by inflow flows shifted later in time up to the right crossing, then a plateau
        /// at the maximum outflow. A backward pass makes the flows non-decreasing, and an optional
        /// stretch lowers every point under the plateau.
        /// </summary>
        private void ConstructThirdOrderOutflowHYG(ref double HYGmaxOutflow, ref double StretchPrcnt, ref double tHYGstart1, ref double tHYGstart2,
            ref double tHYGstep1, ref double tHYGstep2, ref double tHYGend1, ref int nHYGpts1, 
            ref int nHYGpts2, ref double[] h1q, ref double[] h2time, ref double[] h2q,
            ref double x_Cross_L, ref double x_Cross_R, ref double CurvilinearPeakTime)
        {


            int k;


            int StretchLoop;


            double AREAleft;
            int StepCounter;

            int HYG3CT;
            double RegenHYG3;
            double TmpPeakTime;
            double delxTIME;

            // The span between the two crossings found against the flat line.
            delxTIME = x_Cross_R - x_Cross_L;

            //Initialize arrays
            h2time = new double[nHYGpts1 + 6];
            h2q = new double[nHYGpts1 + 6];

            tHYGstep2 = tHYGstep1;
            // Convert.ToInt32 rounds to the nearest integer with ties to even, so 2.5 steps give 2
            // + 1 = 3 lead-in points. For example, start 0, step 1 and crossings at 2 and 5 give
            // delxTIME 3, StepCounter 4 and TmpPeakTime 3, with the lead-in at -1, 0, 1 and 2.
            StepCounter = Convert.ToInt32((delxTIME / tHYGstep2)) + 1;
            TmpPeakTime = tHYGstart1 + delxTIME;
            // The lead-in's last point falls one step before TmpPeakTime.
            tHYGstart2 = TmpPeakTime - Convert.ToDouble(StepCounter) * tHYGstep2;

            nHYGpts2 = 0;


            //"Artificially extend the curvilinear array for the first point in time without peak
            for (k = 1; k <= StepCounter; k++)
            {
                //Move the array forward and fill in the first part of the curvilinear line
                nHYGpts2++;
                h2time[nHYGpts2] = tHYGstart2 + (k - 1) * tHYGstep2;
                h2q[nHYGpts2] = h1q[1];
            }


            //Fill the rest of the array
            CurvilinearPeakTime = x_Cross_R;

            //This string of calculations fills the array up to the right crossing point.
            //If the peak outflow hasn't been reached yet we advance the x-axis; once
            //it is reached we fill it, and let it remain at the peak for 2 steps.
            for (k = 1; k <= nHYGpts1; k++)
            {
                // Stops once the last written time reaches the right crossing. Continuing the
                // example, times 3 and 4 take h1q[1] and h1q[2]; at 5 this point and the one
                // before go to the plateau.
                if (h2time[nHYGpts2] >= x_Cross_R)
                {
                    break; //exit the loop
                }

                nHYGpts2++;
                h2time[nHYGpts2] = TmpPeakTime + (k - 1) * tHYGstep2;

                // Points before the right crossing, within a 0.001 tolerance, take the inflow flow
                // h1q[k]. Later points and the one before them go to the plateau, and the peak
                // time moves to the previous point's time if that is earlier, which is 4 in the
                // example.
                if (h2time[nHYGpts2] < x_Cross_R - 0.001)
                {
                    h2q[nHYGpts2] = h1q[k];
                }
                else
                {
                    h2q[nHYGpts2 - 1] = HYGmaxOutflow;
                    h2q[nHYGpts2] = HYGmaxOutflow; //Modify array

                    //Capture peak time

                    if (h2time[nHYGpts2 - 1] < CurvilinearPeakTime)
                    {
                        CurvilinearPeakTime = h2time[nHYGpts2 - 1];
                    }
                }
            }

            // Forces the last written point to the plateau, whether the loop left through the
            // break or after nHYGpts1 points.
            h2q[nHYGpts2] = HYGmaxOutflow;

            // Two plateau points one step apart follow, at 6 and 7 in the example, giving nine
            // points in all.
            for (HYG3CT = 1; HYG3CT <= 2; HYG3CT++)
            {
                nHYGpts2++;
                h2time[nHYGpts2] = h2time[nHYGpts2 - 1] + tHYGstep2;
                h2q[nHYGpts2] = HYGmaxOutflow;
            }


            RegenHYG3 = h2time[nHYGpts2];

            // The backward pass keeps the curve non-decreasing: any point above its successor is
            // set 0.01 below it, with a floor of 0. For example, 5, 7, 6, 10 becomes 5, 5.99, 6,
            // 10.
            for (k = nHYGpts2 - 1; k >= 1; k--)
            {
                if (h2q[k] > h2q[k + 1])
                {
                    h2q[k] = h2q[k + 1] - 0.01;
                    if (h2q[k] < 0) { h2q[k] = 0; }
                }
            }

            // The stretch touches only points more than 0.01 below the plateau. Each is lowered by
            // StretchPrcnt × plateau, floored at 0, capped by the inflow one index earlier and
            // capped by the plateau. For example, 0.25 with plateau 10 lowers 8 to 5.5; a negative
            // stretch raises points up to those caps.
            if (Math.Abs(StretchPrcnt) > 0.001)
            {
                for (k = 1; k <= nHYGpts2; k++)
                {
                    //testing here - this is "transplanted entirely from the AES code
                    if (h2q[k] < HYGmaxOutflow - 0.01) // 566
                    //"we test here to leave the line as a long horizontal piece, anything equal to HYGmaxOutflow remains that way
                    {
                        //"manipulate the points closer in time to the right prior to the peak

                        AREAleft = StretchPrcnt * HYGmaxOutflow;
                        h2q[k] = h2q[k] - AREAleft;

                        if (h2q[k] < 0)
                        {
                            h2q[k] = 0;
                        }

                        if (k > 1)
                        {
                            // The cap comes from the inflow one index earlier, with h1q[1] used
                            // for the first point.
                            StretchLoop = k - 1;
                        }
                        else
                        {
                            StretchLoop = 1;
                        }

                        if (h2q[k] > h1q[StretchLoop]) //00567
                        {
                            h2q[k] = h1q[StretchLoop];
                        }

                        if (h2q[k] > HYGmaxOutflow)
                        {
                            h2q[k] = HYGmaxOutflow;
                        }
                    } // if (h2q[k] < HYGmaxOutflow - 0.01) // 566
                }
            }
        }

        /// <summary>
        /// Overlay crossings are found on copies of both time arrays converted with
        /// Unit.Seconds.ConvertFrom(..., Unit.Hours) and rounded to whole numbers; Math.Round
        /// without a mode rounds midpoints to even. Found crossings are converted back with
        /// Unit.Hours.ConvertFrom(..., Unit.Seconds). h2time and h2q are only read, never replaced.
        /// </summary>
        private void CalculateOverlayHydrograph(double[] h1time, double[] h1q, double[] h2time, double[] h2q, CalcDataType H1, CalcDataType H2,
            ref int lt_flag, ref int rt_flag, int PeakEstType, ref int Cross2, ref int Cross, ref double t_chk, ref double Y_xSec, ref double xt, ref double b2, ref double m2,
            ref double b1, ref double m1, ref int xo, ref int Xi, ref int RiseLoop, ref int depart2, ref int Depart, ref double x_Cross_L,
            ref double y_Cross_L, ref double x_Cross_R, ref double y_Cross_R)
        {
            //x_cross is stored as Seconds, however we use this function with Hours too
            //we should convert it to Hours for our needs
            int compSW;


            //converting to hours
            double[] h1time_hrs = new double[h1time.Length];
            // Copies from index 1 because index 0 is unused. The loops below then overwrite each
            // copied element with its converted, rounded value.
            System.Array.Copy(h1time, 1, h1time_hrs, 1, h1time.Length - 1); //time of index 0 is no needed.
            double[] h2time_hrs = new double[h2time.Length];
            System.Array.Copy(h2time, 1, h2time_hrs, 1, h2time.Length - 1);
            double temp_index;

            for (temp_index = 1; temp_index <= h1time.Length - 1; temp_index++ )
            {
                h1time_hrs[(int)temp_index] = Math.Round(Unit.Seconds.ConvertFrom(h1time[(int)temp_index], Unit.Hours), 0);
            }

            for (temp_index = 1; temp_index <= h2time.Length - 1; temp_index++)
            {
                h2time_hrs[(int)temp_index] = Math.Round(Unit.Seconds.ConvertFrom(h2time[(int)temp_index], Unit.Hours), 0);
            }
            //converting to hours


            lt_flag = 0;
            rt_flag = 0;

            //calculate HYG1 and HYG2 curves intersection point
            //Both loops should be capable to identify whether or not the lines cross each other
            //for the first loop the right crossing point gets calculated.
            //if the 2 lines don't cross: right crossing point is assigned to the outflow of the routed hydrograph for one of the timesteps.
            //once the right crossing point has been established, then the left crossing point is calculated.
            Depart = 0;
            depart2 = 0;



            //Important function of this loop is to determine flags lt_flag, rt_flag
            //because the lines are shifted on either y axis or x axis

            RiseLoop = -1;



            //x_Cross in method parameters is stored as seconds for some reason, which is bad.
            double x_Cross_hrs = Unit.Seconds.ConvertFrom(H1.HYGpeaktime, Unit.Hours);



            // Same rising-limb search as in the other builders, run on the converted time copies.
            while (RiseLoop == -1)
            {
                RiseLoop = 0;

                for (Xi = Depart + 1; Xi <= H1.HYGpeakcount - 1; Xi++)
                {
                    for (xo = depart2 + 1; xo <= H2.nHYGpts - 2; xo++)
                    {
                        //which P1, P2 where is P1,P2
                        m1 = (h1q[Xi + 1] - h1q[Xi]) / (h1time_hrs[Xi + 1] - h1time_hrs[Xi]);
                        b1 = h1q[Xi] - m1 * h1time_hrs[Xi];
                        m2 = (h2q[xo + 1] - h2q[xo]) / (h2time_hrs[xo + 1] - h2time_hrs[xo]);
                        b2 = h2q[xo] - m2 * h2time_hrs[xo];
                        if (Math.Abs(m1 - m2) >= 0.00001)
                        {
                            xt = (b2 - b1) / (m1 - m2);
                            Y_xSec = (m1 * xt) + b1;
                        }
                        else
                        {
                            xt = -1;
                        }
                        if (xt >= h1time_hrs[Xi] && xt >= h2time_hrs[xo] && xt <= h1time_hrs[Xi + 1] && xt <= h2time_hrs[xo + 1])
                        {
                            //Still during the first loop, if you see a crossing, it tells us that they do cross
                            //instead, lack of seeing a crossing indicates that they don't cross.                            
                            Depart = Xi;
                            depart2 = xo;
                            x_Cross_L = xt;
                            y_Cross_L = Y_xSec;
                            Xi = H1.nHYGpts + 1;
                            xo = H2.nHYGpts + 1;
                        }
                    }
                }

                compSW = Depart;

                if (compSW == 0)
                {
                    if (Math.Abs(h1q[1] - h2q[1]) > 0.001) { lt_flag = 1; }

                    //Crossing isn't found, hence lt_flag is 1.
                    Depart = 1;
                    depart2 = 1;
                    // This fallback takes the left crossing from the converted copies, and it is
                    // converted back with the rest at the end.
                    t_chk = h1time_hrs[1] - h2time_hrs[1];
                    if (t_chk < 0.001)
                    {
                        x_Cross_L = h1time_hrs[1];
                        y_Cross_L = h1q[1];
                    }
                    else
                    {
                        x_Cross_L = h2time_hrs[1];
                        y_Cross_L = h2q[1];
                    }
                }

                for (Xi = Depart + 1; Xi <= H1.HYGpeakcount - 1; Xi++)
                {

                    for (xo = depart2; xo <= H2.nHYGpts - 2; xo++)
                    {
                        //which P1, P2 where is P1,P2
                        m1 = (h1q[Xi + 1] - h1q[Xi]) / (h1time_hrs[Xi + 1] - h1time_hrs[Xi]);
                        b1 = h1q[Xi] - m1 * h1time_hrs[Xi];
                        m2 = (h2q[xo + 1] - h2q[xo]) / (h2time_hrs[xo + 1] - h2time_hrs[xo]);
                        b2 = h2q[xo] - m2 * h2time_hrs[xo];
                        if (Math.Abs(m1 - m2) >= 0.00001)
                        {
                            xt = (b2 - b1) / (m1 - m2);
                            Y_xSec = (m1 * xt) + b1;
                        }
                        else
                        {
                            xt = -1;
                        }
                        if (xt >= h1time_hrs[Xi] & xt >= h2time_hrs[xo] & xt <= h1time_hrs[Xi + 1] & xt <= h2time_hrs[xo + 1])
                        {
                            //Still during the first loop, if you see a crossing, it tells us that they do cross
                            //instead, lack of seeing a crossing indicates that they don't cross.                            
                            RiseLoop = -1;
                        }
                    }
                }
            }

            Cross = 0;
            Cross2 = 0;

            // Right-limb search on the converted copies. The peak-time bound uses H1.HYGpeaktime
            // converted the same way but not rounded.
            for (Xi = H1.HYGpeakcount; Xi <= H1.nHYGpts - 1; Xi++)
            {
                for (xo = depart2; xo <= H2.nHYGpts - 1; xo++)
                {
                    //which P1, P2 where is P1,P2
                    m1 = (h1q[Xi + 1] - h1q[Xi]) / (h1time_hrs[Xi + 1] - h1time_hrs[Xi]);
                    b1 = h1q[Xi] - m1 * h1time_hrs[Xi];
                    m2 = (h2q[xo + 1] - h2q[xo]) / (h2time_hrs[xo + 1] - h2time_hrs[xo]);
                    b2 = h2q[xo] - m2 * h2time_hrs[xo];
                    if (Math.Abs(m1 - m2) >= 0.00001)
                    {
                        xt = (b2 - b1) / (m1 - m2);
                        Y_xSec = (m1 * xt) + b1;
                    }
                    else
                    {
                        xt = -1;
                    }
                    if (xt >= x_Cross_hrs & xt >= h1time_hrs[Xi] & xt >= h2time_hrs[xo] & xt <= h1time_hrs[Xi + 1] & xt <= h2time_hrs[xo + 1])
                    {
                        Cross = Xi + 1;
                        Cross2 = xo + 1;
                        x_Cross_R = xt;
                        y_Cross_R = Y_xSec;
                        Xi = H1.nHYGpts + 1; //break the for loop
                        xo = H2.nHYGpts + 1; //break the for loop
                    }
                }
            }

            //Don't understand the following code exactly, 
            //My guess is: if they don't cross, then assign the HYG values 200 and h2time(x0cross) to the right  
            compSW = Cross;

            if (compSW == 0)
            {
                if (PeakEstType != (int)PeakEstimateType.MaximumEstimate) { rt_flag = 1; }
                Cross = H1.nHYGpts;
                Cross2 = H2.nHYGpts;
                t_chk = h1time_hrs[H1.nHYGpts] - h2time_hrs[H2.nHYGpts];
                if (t_chk > 0.001)
                {
                    // The no-crossing fallback reads the original h1time and h2time rather than
                    // the copies, and the conversion in the else branch below does not apply to
                    // it.
                    x_Cross_R = h1time[H1.nHYGpts];
                    y_Cross_R = h1q[H1.nHYGpts];
                }
                else
                {
                    x_Cross_R = h2time[H2.nHYGpts];
                    y_Cross_R = h2q[H2.nHYGpts];
                }
            }
            else
            {
                x_Cross_R = Unit.Hours.ConvertFrom(x_Cross_R, Unit.Seconds);
            }

            // x_Cross_L is converted in every case, including when it came from the copies' first
            // points.
            x_Cross_L = Unit.Hours.ConvertFrom(x_Cross_L, Unit.Seconds);
        }
    }
}
