/*
 * Answers pond-sizing queries by running the numerical engines and reading their results back in
 * fixed units: feet, square feet, cubic feet and cfs. The sizing calls build a one-element
 * collection for the pond maker or its pond, run the pond engine, copy result fields into arrays
 * and close the result connections again. The flow queries branch on the element's type, then read
 * either flow statistics or a flow series, integrating flow over time to get a volume. Every
 * method reaches the data set through the one project it holds. Several methods change time-step
 * translation flags or the stored pond dimension type for the duration of a call and put them back
 * in finally blocks.
 */
#region Directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Calculations.HandH.Library;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.StormSewer;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewerProduct.Application;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.StormSewer.Support.PondMaker;
using Syrofen.StormSewerProduct.Application.Scenarios;
using Syrofen.StormSewer.Application.PondMaker;

#endregion

namespace Syrofen.StormSewerProduct.Support.PondMaker
{
    /// <summary>
    /// Implements the pond maker's engine interface over the project's data set. Most public
    /// methods return true once they finish and report missing results by throwing
    /// PondMakerException. Every value handed back has had its working unit set just before the
    /// read, so callers get feet, square feet, cubic feet or cfs whatever the project's display
    /// units are.
    /// </summary>
    public class StormSewerProductEngineWrapperForPondMaker : IEngineWrapperForPondMaker
    {
        #region Constructors

        /// <summary>
        /// Stores the three collaborators. Project backs every data-set lookup through the
        /// DomainDataSet property. ApplicationModel supplies the owner window for progress forms
        /// and is passed to the batch run. ParentFormModel supplies the UI model that the batch run
        /// needs.
        /// </summary>
        public StormSewerProductEngineWrapperForPondMaker(IDomainProject project, StormSewerProductParentFormModel parentFormModel, IDomainApplicationModel applicationModel)
        {
            Project = project;
            ParentFormModel = parentFormModel;
            ApplicationModel = applicationModel;
        }

        #endregion //Constructors

        #region IEngineWrapperForPondMaker Members

        public bool ComputeModel(int[] scenarioIds)
        {
            // Turns each scenario id into its scenario element, in the caller's order, so the
            // batch run receives real modeling elements rather than ids.
            ModelingElementCollection scenarios = new ModelingElementCollection(scenarioIds.Length);

            for (int i = 0; i < scenarioIds.Length; i++)
            {
                scenarios.Add(DomainDataSet.ScenarioManager.Element(scenarioIds[i]));
            }

            // Builds a custom batch run and executes it over exactly the scenarios gathered above.
            // The result comes from the batch's ValidBatch flag read after the run.
            StormSewerProductBatchRunEditorFormModel batchRun = new StormSewerProductBatchRunEditorFormModel(ApplicationModel, BatchRunType.Custom, 0, (ParentFormModel.ParentFormUIModel as StormSewerProductParentFormUIModel), true);
            batchRun.ExecuteBatchRun(scenarios);

            bool errorsReported = batchRun.ValidBatch;

            bool success = !errorsReported;

            return success;
        }

        /// <summary>
        /// Produces the pond's stage-area points in feet and square feet as bottom, freeboard
        /// ("middle") and top, after a fresh estimation run. When the freeboard elevation equals
        /// the top elevation, only two points come back. Result connections are closed before
        /// returning.
        /// </summary>
        public bool ComputePondDimensionsForElevationTypes(int pondMakerId, out double[] elevationFeet, out double[] areaSquareFeet)
        {
            // Runs the estimation first; it throws if the pond maker produced no results, so every
            // field read below has a run to read from.
            ComputeEstimatedVolumeAndPondDimensions(pondMakerId);

            //porting pondmakerengine's GetElevationsAndAreas()

            IResultNonTimeVariantField elevationResultField =
                (IResultNonTimeVariantField)DomainDataSet.FieldManager.ResultField("PeakFlowEstimatedStorageResults_FreeboardElevation", "PondPackNumericalEngine", "PeakFlowEstimatedStorageResults");
            IResultNonTimeVariantField areaResultField =
                (IResultNonTimeVariantField)DomainDataSet.FieldManager.ResultField("PeakFlowEstimatedStorageResults_FreeboardSurfaceArea", "PondPackNumericalEngine", "PeakFlowEstimatedStorageResults");

            IResultNonTimeVariantField topElevationResultField =
                (IResultNonTimeVariantField)DomainDataSet.FieldManager.ResultField("PeakFlowEstimatedStorageResults_TopPondElevation", "PondPackNumericalEngine", "PeakFlowEstimatedStorageResults");
            IResultNonTimeVariantField topAreaResultField =
                (IResultNonTimeVariantField)DomainDataSet.FieldManager.ResultField("PeakFlowEstimatedStorageResults_TopSurfaceArea", "PondPackNumericalEngine", "PeakFlowEstimatedStorageResults");

            IResultNonTimeVariantField botElevationResultField =
                (IResultNonTimeVariantField)DomainDataSet.FieldManager.ResultField("PeakFlowEstimatedStorageResults_BottomElevation", "PondPackNumericalEngine", "PeakFlowEstimatedStorageResults");
            IResultNonTimeVariantField botAreaResultField =
                (IResultNonTimeVariantField)DomainDataSet.FieldManager.ResultField("PeakFlowEstimatedStorageResults_BottomSurfaceArea", "PondPackNumericalEngine", "PeakFlowEstimatedStorageResults");

            ((IUnitizedField)elevationResultField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            ((IUnitizedField)areaResultField).WorkingUnitIndex = UnitConversionManager.UnitIndex.SquareFeet;

            ((IUnitizedField)topElevationResultField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            ((IUnitizedField)topAreaResultField).WorkingUnitIndex = UnitConversionManager.UnitIndex.SquareFeet;

            ((IUnitizedField)botElevationResultField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            ((IUnitizedField)botAreaResultField).WorkingUnitIndex = UnitConversionManager.UnitIndex.SquareFeet;

            List<double> elevations = new List<double>();
            List<double> areas = new List<double>();

            //Bottom, middle, top
            elevations.Add((double)botElevationResultField.GetValue(pondMakerId, pondMakerId));//botElevation
            areas.Add((double)botAreaResultField.GetValue(pondMakerId, pondMakerId));//botelevation

            elevations.Add((double)elevationResultField.GetValue(pondMakerId, pondMakerId));//middle
            areas.Add((double)areaResultField.GetValue(pondMakerId, pondMakerId));//middle

            elevations.Add((double)topElevationResultField.GetValue(pondMakerId, pondMakerId));//top
            areas.Add((double)topAreaResultField.GetValue(pondMakerId, pondMakerId));//top

            // Drops a repeated elevation with its area. Example: bottom 100 ft, freeboard 105 ft,
            // top 105 ft gives elevations [100, 105] and the matching two areas. The test is exact
            // double equality, so values that differ by any amount are all kept.
            if (elevations[1] == elevations[2])
            {
                elevations.RemoveAt(1);
                areas.RemoveAt(1);
            }

            //these values are passed back as arrays, arrays are simply constructed in pondMaker and not referenced
            //so feel free to use any collections to construct the values
            elevationFeet = elevations.ToArray();
            areaSquareFeet = areas.ToArray();

            //cleanup
            var engine = DomainDataSet.NumericalEngine("PondPackNumericalEngine");
            // Closes only the pond maker's connection on the pond engine; other connections opened
            // by the run stay as they are until the next CloseResults.
            engine.ResultDataConnection.Close(pondMakerId);


            return true;
        }

        /// <summary>
        /// Returns one pipe dimension in feet after a fresh estimation run: a diameter or a length,
        /// chosen by the pond maker's stored dimension type.
        /// </summary>
        public bool ComputePondDimensionsForPipeTypes(int pondMakerId, out double estimatedLengthOrDiamterFeet)
        {
            ComputeEstimatedVolumeAndPondDimensions(pondMakerId);

            //porting pondmakerengine's GetDimensions()
            ISupportElementManager pondMakerManager = DomainDataSet.SupportElementManager((int)SupportElementType.PondMaker);
            estimatedLengthOrDiamterFeet = (double)GetPipeDimensionResults(pondMakerId, pondMakerManager);

            // CloseResults closes the pond's connection and every connection the engine still
            // reports as active. The value has already been read into the out parameter at this
            // point.
            CloseResults(pondMakerId);

            return true;
        }

        /// <summary>
        /// Runs the pond engine for the pond under the given scenario and returns its
        /// elevation-volume table in feet and cubic feet, sorted by volume. The top elevation is
        /// the largest elevation in the table. Connections and open forms are closed even if the
        /// run throws.
        /// </summary>
        public bool ComputePondElevationVolumeCurve(int pondMakerId, int pondId, int scenarioId, out double pondTopElevationFeet, out double[] elevationsFeet, out double[] volumeCubicFeet)
        {
            // Clears the pond's connection and all active connections first, so the run starts
            // with no result connections left open.
            CloseResults(pondMakerId);

            ISupportElementManager pondMakerManager = DomainDataSet.SupportElementManager((int)SupportElementType.PondMaker);
            IField labelField = pondMakerManager.ModelingElementField("Label");
            // The element carries the pond's id but is owned by the pond maker manager and
            // labelled with the pond maker's label. Because of that, the volume table below is
            // read under pondId.
            IHHModelingElement pondMakerElement = new HHModelingElement(pondId, (int)SupportElementType.PondMaker, pondMakerManager, (string)labelField.GetValue(pondMakerId), string.Empty, DataType.POND);
            pondMakerElement.Tag = "PNDMKR";

            pondMakerElement.UseScenarioID = true;
            // Pins the run to the requested scenario rather than the current one.
            pondMakerElement.ScenarioID = scenarioId;


            ModelingElementCollection collection = new ModelingElementCollection();
            collection.Add(pondMakerElement);

            IHHNumericalEngine numericalEngine = (IHHNumericalEngine)DomainDataSet.NumericalEngine("PondPackNumericalEngine");
            NumericalEngineProgressAdapter numericalEngineProgressAdapter = new NumericalEngineProgressAdapter(numericalEngine);
            EyeCandyProgressForm progressForm = null;
            // No progress form is created while unit tests are running.
            if (!Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning())
            {
                progressForm = new EyeCandyProgressForm(numericalEngineProgressAdapter, ApplicationModel.UserInterface.OwnerWindow);
            }
            try
            {
                numericalEngine.Run(collection);

                // The table is a collection field read under pondId for both element and scenario.
                // Its rows are then read by index through the two column fields.
                IResultNonTimeVariantField elevationVolumeResults = (IResultNonTimeVariantField)DomainDataSet.FieldManager.ResultField("VolumeResultsTable", "PondPackNumericalEngine", "VolumeResults");
                ICollectionFieldListManager reporting
                    = (ICollectionFieldListManager)elevationVolumeResults.GetValue(pondId, pondId);

                IUnitizedField elevationField = (IUnitizedField)reporting.Field("VolumeResultsTable_Elevation");
                IUnitizedField volumeField = (IUnitizedField)reporting.Field("VolumeResultsTable_VolumeSum");

                elevationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                volumeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeet;

                elevationsFeet = new double[reporting.Count];
                volumeCubicFeet = new double[reporting.Count];


                // Starts at negative infinity so any real elevation replaces it. An empty table
                // leaves the top at negative infinity and both arrays empty.
                pondTopElevationFeet = double.NegativeInfinity;
                for (int i = 0; i < reporting.Count; i++)
                {
                    elevationsFeet[i] = elevationField.GetDoubleValue(i);
                    volumeCubicFeet[i] = volumeField.GetDoubleValue(i);
                    pondTopElevationFeet = Math.Max(pondTopElevationFeet, elevationsFeet[i]);
                }

            }
            finally
            {
                // Closes every element run here, and then the pond id explicitly, before CloseAll
                // dismisses any open forms, including the progress form.
                foreach (IModelingElement element in collection)
                {
                    numericalEngine.ResultDataConnection.Close(element.Id);
                }
                numericalEngine.ResultDataConnection.Close(pondId);

                FormManager.Current.CloseAll();
            }

            // Sorts volumes ascending and carries each elevation along with its volume. Example:
            // volumes [300, 100, 200] with elevations [12, 10, 11] become [100, 200, 300] and [10,
            // 11, 12].
            Array.Sort(volumeCubicFeet, elevationsFeet);
            return true;
        }

        /// <summary>
        /// Design query: passes getDesignResults as true, so ponds report inflow and catchments
        /// report their flow statistics and runoff volume.
        /// </summary>
        public bool GetDesignPeakFlowAndVolumeResultFromElement(int scenarioId, int elementId, out double peakFlowCfs, out double volumeCubicFeet)
        {
            return GetPeakFlowAndVolumeResultFromElement(scenarioId, elementId, true, out peakFlowCfs, out volumeCubicFeet);
        }

        /// <summary>
        /// Returns one estimated storage volume per row of the estimates collection, in cubic feet,
        /// taken from the column for the chosen method. The estimation run is done with the stored
        /// dimension type switched to the elevation type.
        /// </summary>
        public bool GetEstimatedPondVolume(int pondMakerId, PondMakerEstimatedStorageMethodEnum estimatedStorageMethod,out double[] volumesCubicFeet)
        {
            volumesCubicFeet = new double[] { };

            ISupportElementManager pondMakerManager = DomainDataSet.SupportElementManager((int)SupportElementType.PondMaker);

            IEditField pondMakerRoutingMethodField =
                pondMakerManager.SupportElementField("PondMaker_PondDimension") as IEditField;

            // Saves the user's stored dimension type before overwriting it, so the finally block
            // can put it back.
            PondMakerPondDimensionType pondDimensionType = (PondMakerPondDimensionType)pondMakerRoutingMethodField.GetValue(pondMakerId);
            pondMakerRoutingMethodField.SetValue(pondMakerId, PondMakerPondDimensionType.ElevationType);

            try
            {
                ComputeEstimatedVolumeAndPondDimensions(pondMakerId);
            }
            finally
            {
                // Runs even when the estimation throws, so the pond maker never keeps the forced
                // elevation type.
                pondMakerRoutingMethodField.SetValue(pondMakerId, pondDimensionType);

            }

            IResultNonTimeVariantField estimatedStorageResults =
             (IResultNonTimeVariantField)DomainDataSet.FieldManager.ResultField("DetentionStorageEstimatesCollection", "PondPackNumericalEngine", "PeakFlowEstimatedStorageResults");

            ICollectionFieldListManager estimatedVolumeCollection
                = (ICollectionFieldListManager)estimatedStorageResults.GetValue(pondMakerId, pondMakerId);

            // Picks one column of the collection for the chosen method. The helper has already set
            // that column to cubic feet.
            IUnitizedField volumeResultField = GetVolumeResultFieldForEstimatedMethod(estimatedVolumeCollection, estimatedStorageMethod);

                           
            volumesCubicFeet = new double[estimatedVolumeCollection.Count];
            for (int i = 0; i < estimatedVolumeCollection.Count; i++)
            {
                volumesCubicFeet[i] = volumeResultField.GetDoubleValue(i);
            }

            var engine = DomainDataSet.NumericalEngine("PondPackNumericalEngine");
            // Closes only the pond maker's connection; connections for the pond itself stay open
            // until the next CloseResults.
            engine.ResultDataConnection.Close(pondMakerId);


            return true;
        }

        /// <summary>
        /// Reads one rating curve of an outlet structure's composite results as paired elevations
        /// in feet and flows in cfs. It opens the connection if needed and always closes it
        /// afterwards. It throws when the structure has no results, and returns empty arrays when
        /// the composite collection holds no rows.
        /// </summary>
        public bool GetOutletStructureRatingCurve(int pondMakerId, int outletStructureId, int ratingCurveIndex, out double[] elevationsFeet, out double[] flowsCFS)
        {
            INumericalEngine faunDepEngine = DomainDataSet.NumericalEngine("PondPackNumericalEngine");
            // Opens the connection only if it is not already active. The finally block closes it
            // in either case, including one the caller had open.
            if (!faunDepEngine.ResultDataConnection.IsActive(outletStructureId))
            {
                faunDepEngine.ResultDataConnection.Open(outletStructureId);
            }
            try
            {
                if (faunDepEngine.ResultDataConnection.HasResults(outletStructureId))
                {
                    IResultTimeVariantField compositeStructureRatingCurveResultField =
                   (DomainDataSet.FieldManager.ResultField("CompositeStructureRatingCurve", "PondPackNumericalEngine", "CompositeOutletStructureResults") as IResultTimeVariantField);

                    // Reads the time-variant composite result at the fixed time argument shown.
                    // The value is checked as a collection before it is used.
                    object collection = compositeStructureRatingCurveResultField.GetValue(outletStructureId, outletStructureId, 45);

                    if (collection is ICollectionFieldListManager)
                    {
                        ICollectionFieldListManager compositeCollection = (ICollectionFieldListManager)collection;

                        if (compositeCollection.Count > 0)
                        {
                            IField outletStructureRatingCurveField = compositeCollection.Field("OutletStructureRatingCurve");

                            ICollectionFieldListManager ratingCurveCollection
                                = (ICollectionFieldListManager)outletStructureRatingCurveField.GetValue(ratingCurveIndex);

                            IUnitizedField elevationField = (IUnitizedField)ratingCurveCollection.Field("OutletStructureRatingCurve_PondWaterSurfaceElevation");
                            IUnitizedField flowField = (IUnitizedField)ratingCurveCollection.Field("OutletStructureRatingCurve_Q");

                            elevationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                            flowField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CFS;

                            elevationsFeet = new double[ratingCurveCollection.Count];
                            flowsCFS = new double[ratingCurveCollection.Count];

                            for (int i = 0; i < ratingCurveCollection.Count; i++)
                            {
                                elevationsFeet[i] = elevationField.GetDoubleValue(i);
                                flowsCFS[i] = flowField.GetDoubleValue(i);
                            }

                            // Returns from inside the try. The finally block still closes the
                            // connection, which happens after both arrays are filled.
                            return true;
                        }
                    }
                }
                else
                {
                        throw new PondMakerException(Syrofen.StormSewer.PondMakerExceptionEnum.OutletStructureResultsDoNotExist);
                }

            }
            finally
            {
                faunDepEngine.ResultDataConnection.Close(outletStructureId);
            }

            // Reached when the composite value is not a collection or has no rows. Both outputs
            // are then empty arrays and the method still returns true.
            elevationsFeet = new double[] { };
            flowsCFS = new double[] { };
            return true;
        }

        /// <summary>
        /// Every hydrograph id gives NaN for both outputs and a false return; no result is read.
        /// </summary>
        public bool GetPeakFlowAndVolumeFromHydrograph(int hydrographId, out double peakFlowCfs, out double volumeCubicFeet)
        {
            peakFlowCfs = double.NaN;
            volumeCubicFeet = double.NaN;
            return false;
        }

        /// <summary>
        /// Gives routing results for a sized pond in one scenario. Peak outflow and its volume come
        /// from the pond's outflow series, and the maximum water surface and storage come from the
        /// pond's time series. Freeboard is the top of pond minus the maximum water surface.
        /// Example: top 110 ft and maximum water surface 107.5 ft give 2.5 ft.
        /// </summary>
        public bool GetRoutingResults(int pondMakerId, int scenarioId, int pondId, out double peakFlowCFS, out double peakVolumeCubicFeet,
                                      out double maxWaterElevationFeet, out double freeboardFeet, out double maxStorageCubicFet)
        {
            INumericalEngine ppkEngine = DomainDataSet.NumericalEngine("PondPackNumericalEngine");
            // Closes the pond, pond maker and scenario connections on the pond engine before
            // reading, so none of them is still open from an earlier sizing run.
            ppkEngine.ResultDataConnection.Close(pondId);
            ppkEngine.ResultDataConnection.Close(pondMakerId);
            ppkEngine.ResultDataConnection.Close(scenarioId);

            // Passes getDesignResults as false, so for a pond this reads total flow out rather
            // than total flow in.
            GetPeakOutflowFlowAndVolumeResultFromElement(scenarioId, pondId, out peakFlowCFS, out peakVolumeCubicFeet);

            IDomainElementManager pondManager = DomainDataSet.DomainElementManager((int)DomainElementType.PondElementManager);

            double topOfPond = CalculateTopOfPond(pondMakerId, pondId, scenarioId);
            maxWaterElevationFeet = GetMaxWaterSurfaceElevation(pondId, scenarioId, pondManager);
            freeboardFeet = topOfPond - maxWaterElevationFeet;

            maxStorageCubicFet = GetMaxPondVolume(pondId, scenarioId, pondManager);

            //close the result datas we just opened
            string mainEngineName = DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName();
            INumericalEngine ppk = DomainDataSet.NumericalEngine(mainEngineName);
            // Closes the scenario connection that the reads above opened on the main engine.
            ppk.ResultDataConnection.Close(scenarioId);
            return true;
        }

        /// <summary>
        /// Target query. getDesignResults becomes false only for a catchment under the
        /// target-scenario source, and the call passes its negation. A catchment in that case
        /// therefore sends true. Every other case sends false, so a pond reports its outflow and a
        /// catchment reads its target results.
        /// </summary>
        public bool GetTargetPeakFlowAndVolumeResultFromElement(int scenarioId, int elementId, PondMakerTargetSourceEnum targetSource, out double peakFlowCfs, out double volumeCubicFeet)
        {
            bool getDesignResults = true;
            if (targetSource == PondMakerTargetSourceEnum.TargetScenario)
            {
                int elementTypeID = DomainDataSet.DomainElementTypeID(elementId);

                if (elementTypeID == (int)DomainElementType.CatchmentElementManager)
                {
                    getDesignResults = false;
                }
            }

            return GetPeakFlowAndVolumeResultFromElement(scenarioId, elementId, !getDesignResults, out peakFlowCfs, out volumeCubicFeet);
        }

        /// <summary>
        /// Fills peak flow in cfs and volume in cubic feet for one element in one scenario by
        /// dispatching on the element's type. Types with no case, and the pond maker, composite
        /// outlet and storm scenario types, leave both outputs at zero. It always returns true;
        /// missing results surface as PondMakerException from the helpers.
        /// </summary>
        private bool GetPeakFlowAndVolumeResultFromElement(int scenarioId, int elementId, bool getDesignResults, out double peakFlowCfs, out double volumeCubicFeet)
        {
            peakFlowCfs = 0;
            volumeCubicFeet = 0;

            string mainEngineName = DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName();
            INumericalEngine masterEngine = DomainDataSet.NumericalEngine(mainEngineName);

            bool oldUseHydrologicTimeSteps = false;
            bool oldUseReportingTimeSteps = false;
            // Stays empty unless the main engine is composite. When it is composite, it holds the
            // active engine's name, which the flow helpers use to fetch time steps.
            string activeEngineName = string.Empty;

            //if we're dealing with a composite engine we need to handle the result connection a little differently
            if (masterEngine is ICompositeNumericalEngine)
            {
                INumericalEngine activeEngine = ((ICompositeNumericalEngine)masterEngine).GetActiveNumericalEngine(scenarioId);
                activeEngineName = activeEngine.NumericalEngineTypeName;
                // Saves both translation flags and turns them off for the reads. The finally block
                // restores the saved values, so the connection ends the call as it started.
                if (activeEngine.ResultDataConnection is ITranslatingTimeStepsResultDataConnection)
                {
                    oldUseHydrologicTimeSteps = ((ITranslatingTimeStepsResultDataConnection)(activeEngine.ResultDataConnection)).UseHydrologicTimeSteps;
                    oldUseReportingTimeSteps = ((ITranslatingTimeStepsResultDataConnection)(activeEngine.ResultDataConnection)).UseReportingHydraulicTimeSteps;

                    ((ITranslatingTimeStepsResultDataConnection)(activeEngine.ResultDataConnection)).UseHydrologicTimeSteps = false;
                    ((ITranslatingTimeStepsResultDataConnection)(activeEngine.ResultDataConnection)).UseReportingHydraulicTimeSteps = false;
                }
            }
            try
            {

                DomainElementType elementType = (DomainElementType)DomainDataSet.DomainElementTypeID(elementId);
                IDomainElementManager elementManager = DomainDataSet.DomainElementManager((int)elementType);

                switch (elementType)
                {
                    case DomainElementType.PondMaker:
                    case DomainElementType.PondCompositeOutlet:
                    case DomainElementType.PondMakerSimplified:
                    case DomainElementType.StormScenario:
                        break;

                    case DomainElementType.OutfallElementManager:
                        {
                            // Outfalls are measured by their total outflow series.
                            GetOutfallResultsFromFlow(activeEngineName, elementManager, elementId, scenarioId, out peakFlowCfs, out volumeCubicFeet);
                            break;
                        }

                    case DomainElementType.PondElementManager:
                        {
                            GetPondResultsFromFlow(activeEngineName, elementManager, elementId, scenarioId, getDesignResults, out peakFlowCfs, out volumeCubicFeet);
                            break;
                        }
                    case DomainElementType.CatchmentElementManager:
                        // Both branches read the same two catchment result fields.
                        if (getDesignResults)
                        {
                            GetCatchmentDesignResults(elementManager, elementId, scenarioId, out peakFlowCfs, out volumeCubicFeet);
                        }
                        else
                        {
                            GetCatchmentTargetResults(elementManager, elementId, scenarioId, out peakFlowCfs, out volumeCubicFeet);
                        }
                        break;
                    case DomainElementType.StormInlet:
                    case DomainElementType.CatchBasinElementManager:
                    case DomainElementType.PondOutletStructureElementManager:
                    case DomainElementType.ManholeElementManager:
                    case DomainElementType.JunctionChamberElementManager:
                        {
                            // Inlets, catch basins, outlet structures, manholes and junction
                            // chambers are all measured by their total inflow series.
                            GetJunctionResults(elementManager, elementId, scenarioId, out peakFlowCfs, out volumeCubicFeet);
                            break;
                        }
                    default:
                        {
                            break;
                        }

                }
            }
            finally
            {
                if (masterEngine is ICompositeNumericalEngine)
                {
                    // Asks the composite engine again for the scenario's active engine, so the
                    // flags are restored on the same connection that was changed.
                    INumericalEngine activeEngine = ((ICompositeNumericalEngine)masterEngine).GetActiveNumericalEngine(scenarioId);
                    if (activeEngine.ResultDataConnection is ITranslatingTimeStepsResultDataConnection)
                    {
                        ((ITranslatingTimeStepsResultDataConnection)(activeEngine.ResultDataConnection)).UseHydrologicTimeSteps = oldUseHydrologicTimeSteps;
                        ((ITranslatingTimeStepsResultDataConnection)(activeEngine.ResultDataConnection)).UseReportingHydraulicTimeSteps = oldUseReportingTimeSteps;
                    }
                }
                // Closes the scenario on the main engine after every query, whichever branch ran.
                masterEngine.ResultDataConnection.Close(scenarioId);

            }
            return true;
        }

        /// <summary>
        /// Integrates the element's total inflow series over the main engine's time steps to get a
        /// volume. Flow in cfs times seconds gives cubic feet. The peak is the largest flow value.
        /// </summary>
        private void GetJunctionResults(IDomainElementManager elementManager, int elementId, int scenarioId, out double peakFlowCfs, out double volumeCubicFeet)
        {
            IResultTimeVariantField totalFlowInResultField = (IResultTimeVariantField)elementManager.ResultField("FlowInResults_TotalFlowIn", "FlowInResults");
            ((IUnitizedField)totalFlowInResultField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CFS;

            double[] flowValuesInCFS = (double[])totalFlowInResultField.GetValuesOverTime(elementId, scenarioId);


            string mainEngineName = elementManager.DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName();
            INumericalEngine masterEngine = elementManager.DomainDataSet.NumericalEngine(mainEngineName);
            double[] timeSteps = masterEngine.ResultDataConnection.TimeStepsInSeconds(scenarioId);

            // NaN flows become zero before integration, so a gap counts as no flow instead of
            // turning the whole volume into NaN.
            StripNaNValues(timeSteps, flowValuesInCFS);

            volumeCubicFeet = MathLibrary.ComputeAreaUnderCurve(timeSteps, flowValuesInCFS);
            // The sort runs after the volume is computed because sorting in place breaks the
            // pairing between each flow and its time step. After sorting, the last element is the
            // peak.
            Array.Sort(flowValuesInCFS);

            peakFlowCfs = flowValuesInCFS[flowValuesInCFS.Length - 1];
            
            if (double.IsNaN(peakFlowCfs) || double.IsNaN(volumeCubicFeet))
            {
                string elementName = (string)elementManager.ModelingElementField("Label").GetValue(elementId);
                throw new PondMakerException(Syrofen.StormSewer.PondMakerExceptionEnum.ResultsDoNotExist, elementName);
            }
        }

        /// <summary>
        /// Replaces each NaN flow with zero in place. The array keeps its length and stays aligned
        /// with its time steps. Example: [1, NaN, 3] becomes [1, 0, 3].
        /// </summary>
        private void StripNaNValues(double[] timeSteps, double[] flowInCFS)
        {
            for (int i = 0; i < flowInCFS.Length; i++)
            {
                if (double.IsNaN(flowInCFS[i]))
                {
                    flowInCFS[i] = 0;
                }
            }
        }
        /// <summary>
        /// Reads the catchment's maximum flow statistic in cfs and its runoff volume in cubic feet
        /// as single values. It throws with the element's label if either value is NaN.
        /// </summary>
        private void GetCatchmentDesignResults(IDomainElementManager elementManager, int elementId, int scenarioId, out double designFlowCfs, out double designVolumeCubicFeet)
        {
            IResultNonTimeVariantField flowStatisticsField = (IResultNonTimeVariantField)elementManager.ResultField("FlowStatisticsResults_MaxFlow", "FlowStatisticsResults");
            ((IUnitizedField)flowStatisticsField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CFS;
            designFlowCfs = (double)flowStatisticsField.GetValue(elementId, scenarioId);

            IResultNonTimeVariantField standardCatchmentResults = (IResultNonTimeVariantField)elementManager.ResultField("StandardCatchmentResults_RunoffVolume", "StandardCatchmentResults");
            ((IUnitizedField)standardCatchmentResults).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeet;
            designVolumeCubicFeet = (double)standardCatchmentResults.GetValue(elementId, scenarioId);

            if (double.IsNaN(designFlowCfs) || double.IsNaN(designVolumeCubicFeet))
            {
                string elementName = (string)elementManager.ModelingElementField("Label").GetValue(elementId);
                throw new PondMakerException(Syrofen.StormSewer.PondMakerExceptionEnum.ResultsDoNotExist, elementName);
            }
        }

        /// <summary>
        /// Target results for a catchment come from the same two fields as design results.
        /// </summary>
        private void GetCatchmentTargetResults(IDomainElementManager elementManager, int elementId, int scenarioId, out double targetFlowCfs, out double targetVolumeCubicFeet)
        {
            GetCatchmentDesignResults(elementManager, elementId, scenarioId, out targetFlowCfs, out targetVolumeCubicFeet);
        }

        /// <summary>
        /// Measures an outfall by its total outflow series.
        /// </summary>
        private void GetOutfallResultsFromFlow(string activeEngineTypeName, IDomainElementManager elementManager, int elementId, int scenarioId, out double peakFlowCfs, out double volumeCubicFeet)
        {
            IResultTimeVariantField totalFlowOutResultField = (IResultTimeVariantField)elementManager.ResultField("FlowOutResults_TotalFlowOut", "FlowOutResults");
            GetResultsFromFlow(activeEngineTypeName, elementManager, elementId, scenarioId, totalFlowOutResultField, out peakFlowCfs, out volumeCubicFeet);
        }

        /// <summary>
        /// Picks the pond's series: total inflow for design queries, total outflow otherwise.
        /// </summary>
        private void GetPondResultsFromFlow(string activeEngineTypeName, IDomainElementManager elementManager, int elementId, int scenarioId, bool getDesignResults, out double peakFlowCfs, out double volumeCubicFeet)
        {
            IResultTimeVariantField flowResultField;
            if (getDesignResults)
            {
                flowResultField = (IResultTimeVariantField)elementManager.ResultField("FlowInResults_TotalFlowIn", "FlowInResults");
            }
            else
            {
                flowResultField = (IResultTimeVariantField)elementManager.ResultField("FlowOutResults_TotalFlowOut", "FlowOutResults");
            }
            GetResultsFromFlow(activeEngineTypeName, elementManager, elementId, scenarioId, flowResultField, out peakFlowCfs, out volumeCubicFeet);
        }

        /// <summary>
        /// Sets the series to cfs, takes the largest value as the peak and integrates over the
        /// active engine's time steps to get cubic feet. It throws with the element's label when
        /// there are fewer than two time steps, since no interval exists to integrate over.
        /// </summary>
        private void GetResultsFromFlow(string activeEngineTypeName, IDomainElementManager elementManager, int elementId, int scenarioId, IResultTimeVariantField flowField, out double peakFlowCfs, out double volumeCubicFeet)
        {
            peakFlowCfs = double.NaN;
            volumeCubicFeet = double.NaN;
            ((IUnitizedField)flowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CFS;
            double[] flowValues = (double[])flowField.GetValuesOverTime(elementId, scenarioId);

            //get peak flow out
            peakFlowCfs = double.NegativeInfinity;
            for (int i = 0; i < flowValues.Length; i++)
            {
                peakFlowCfs = Math.Max(peakFlowCfs, flowValues[i]);
            }

            //get volume
            double[] timeStepsInSeconds = DomainDataSet.NumericalEngine(activeEngineTypeName).ResultDataConnection.TimeStepsInSeconds(scenarioId);
            if(timeStepsInSeconds.Length <= 1)
            {
                string elementName = (string)elementManager.ModelingElementField("Label").GetValue(elementId);
                throw new PondMakerException(Syrofen.StormSewer.PondMakerExceptionEnum.ResultsDoNotExist, elementName);
            }

            // Zeroes NaN flows only after the peak has been taken, and only for the integration
            // step.
            StripNaNValues(timeStepsInSeconds, flowValues);
            volumeCubicFeet = MathLibrary.ComputeAreaUnderCurve(timeStepsInSeconds, flowValues);
        }

        /// <summary>
        /// Clears open connections, runs the pond engine once on a single auto-size element for the
        /// pond maker and dismisses the progress form. It throws if the pond maker has no results
        /// afterwards. Every sizing method runs this before reading any estimated-storage field.
        /// </summary>
        private void ComputeEstimatedVolumeAndPondDimensions(int pondMakerId)
        {
            CloseResults(pondMakerId);

            ISupportElementManager pondMakerManager = DomainDataSet.SupportElementManager((int)SupportElementType.PondMaker);
            IField labelField = pondMakerManager.ModelingElementField("Label");
            // Unlike the curve run, this element uses the pond maker id itself, so its results are
            // read back under pondMakerId. Its kind is the pond auto-size worksheet, which the H&H loader factory (087) gives
            // the pond maker loader and the solver (085) the estimated storage calculator, whose summary runs the pond dimension
            // calculator (not PRE_5_0_CALC_ACCESSORS_DONTUSE, which neither handles).
            IHHModelingElement pondMakerElement = new HHModelingElement(pondMakerId, (int)SupportElementType.PondMaker, pondMakerManager, (string)labelField.GetValue(pondMakerId), string.Empty, DataType.POND_AUTO_SIZE_SUBMENU);

            ModelingElementCollection collection = new ModelingElementCollection();
            collection.Add(pondMakerElement);

            IHHNumericalEngine numericalEngine = (IHHNumericalEngine)DomainDataSet.NumericalEngine("PondPackNumericalEngine");
            NumericalEngineProgressAdapter numericalEngineProgressAdapter = new NumericalEngineProgressAdapter(numericalEngine);
            EyeCandyProgressForm progressForm = null;
            if (!Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning())
            {
                progressForm = new EyeCandyProgressForm(numericalEngineProgressAdapter, ApplicationModel.UserInterface.OwnerWindow);
            }       
            try
            {
                numericalEngine.Run(collection);
            }
            finally
            {
                // Runs whether or not the engine throws, so the progress form never stays open.
                FormManager.Current.CloseAll();
            }

            // The check uses the pond maker id because the element above was built with that id.
            if (!numericalEngine.ResultDataConnection.HasResults(pondMakerId))
            {
                throw new PondMakerException(Syrofen.StormSewer.PondMakerExceptionEnum.PondMakerResultsDoNotExist);
            }
        }

        /// <summary>
        /// Maps each estimated storage method to its column in the estimates collection and sets
        /// that column to cubic feet. A method value with no case returns null.
        /// </summary>
        private IUnitizedField GetVolumeResultFieldForEstimatedMethod(ICollectionFieldListManager collection, PondMakerEstimatedStorageMethodEnum storageMethod)
        { 
            IUnitizedField volumeResultField = null;

            switch (storageMethod)
            {
                case PondMakerEstimatedStorageMethodEnum.LinearOutflow:
                    volumeResultField = (IUnitizedField)collection.Field("DetentionStorageEstimatesCollection_Linear");
                    break;
                case PondMakerEstimatedStorageMethodEnum.LowerBoundary:
                    volumeResultField = (IUnitizedField)collection.Field("DetentionStorageEstimatesCollection_Lower");
                    break;
                case PondMakerEstimatedStorageMethodEnum.UpperBoundary:
                    volumeResultField = (IUnitizedField)collection.Field("DetentionStorageEstimatesCollection_Upper");
                    break;
                case PondMakerEstimatedStorageMethodEnum.TotalInflowVolume:
                    volumeResultField = (IUnitizedField)collection.Field("DetentionStorageEstimatesCollection_Total");
                    break;
                case PondMakerEstimatedStorageMethodEnum.CurvilinearOutflowEstimate:
                    volumeResultField = (IUnitizedField)collection.Field("DetentionStorageEstimatesCollection_Curvilinear");
                    break;
            }

            if (volumeResultField != null)
            {
                volumeResultField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeet;
            }

            return volumeResultField;
        }

        private void GetPeakOutflowFlowAndVolumeResultFromElement(int scenarioId, int elementId, out double peakFlowCfs, out double volumeCubicFeet)
        {
            GetPeakFlowAndVolumeResultFromElement(scenarioId, elementId, false, out peakFlowCfs, out volumeCubicFeet);
        }

        /// <summary>
        /// Takes the top of pond from the headwater range library for the pond maker and discards
        /// the high-water elevation it also returns.
        /// </summary>
        private double CalculateTopOfPond(int pondMakerId, int pondId, int scenarioId)
        {
            double highWaterElevation, topOfPondElevation;
            PpkDynamicHeadwaterTailwaterRangeLibrary.GetHeadwaterRangeFromPondMakerPond(DomainDataSet, pondMakerId, out highWaterElevation, out topOfPondElevation);
            return topOfPondElevation;
        }

        /// <summary>
        /// Returns the largest non-NaN hydraulic grade in feet from the pond's time series.
        /// Translation flags on the composite engine's active connection are turned off during the
        /// read and restored in finally.
        /// </summary>
        private double GetMaxWaterSurfaceElevation(int pondId, int scenarioId, IDomainElementManager pondManager)
        {
            IResultTimeVariantField waterSurfaceElevationField = (IResultTimeVariantField)pondManager.ResultField("BasicHydraulicGradeResults_HydraulicGrade", "IxsalioProductEngine", "BasicHydraulicGradeResults");
            ((IUnitizedField)waterSurfaceElevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            ICompositeNumericalEngine masterEngine = DomainDataSet.NumericalEngine("IxsalioProductEngine") as ICompositeNumericalEngine;
            INumericalEngine activeEngine = masterEngine.GetActiveNumericalEngine(scenarioId);
            bool useHydrologicTimeSteps = false;
            bool usereportingTimeSteps = false;
            try
            {
                if (activeEngine.ResultDataConnection is ITranslatingTimeStepsResultDataConnection)
                {
                    useHydrologicTimeSteps = ((ITranslatingTimeStepsResultDataConnection)(activeEngine.ResultDataConnection)).UseHydrologicTimeSteps;
                    usereportingTimeSteps = ((ITranslatingTimeStepsResultDataConnection)(activeEngine.ResultDataConnection)).UseReportingHydraulicTimeSteps;

                    ((ITranslatingTimeStepsResultDataConnection)(activeEngine.ResultDataConnection)).UseHydrologicTimeSteps = false;
                    ((ITranslatingTimeStepsResultDataConnection)(activeEngine.ResultDataConnection)).UseReportingHydraulicTimeSteps = false;
                }

                // NaNs are dropped rather than zeroed, because a zero placeholder could outrank
                // real elevations and become the maximum.
                double[] waterSurfaceElevationValues = FilterNaNs((double[])waterSurfaceElevationField.GetValuesOverTime(pondId, scenarioId));
                return MathLibrary.Max(waterSurfaceElevationValues);
            }
            finally
            {
                if (activeEngine.ResultDataConnection is ITranslatingTimeStepsResultDataConnection)
                {
                    ((ITranslatingTimeStepsResultDataConnection)(activeEngine.ResultDataConnection)).UseHydrologicTimeSteps = useHydrologicTimeSteps;
                    ((ITranslatingTimeStepsResultDataConnection)(activeEngine.ResultDataConnection)).UseReportingHydraulicTimeSteps = usereportingTimeSteps;
                }
            }
        }

        /// <summary>
        /// Returns the largest non-NaN pond volume in cubic feet from the pond's time series. The
        /// translation flags are switched off for the read and restored in finally.
        /// </summary>
        private double GetMaxPondVolume(int pondId, int scenarioId, IDomainElementManager pondManager)
        {
            IResultTimeVariantField pondVolumeField = (IResultTimeVariantField)pondManager.ResultField("BasicVolumeResults_Volume", "IxsalioProductEngine", "BasicVolumeResults");
            ((IUnitizedField)pondVolumeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeet;
            ICompositeNumericalEngine masterEngine = DomainDataSet.NumericalEngine("IxsalioProductEngine") as ICompositeNumericalEngine;
            INumericalEngine activeEngine = masterEngine.GetActiveNumericalEngine(scenarioId);
            bool useHydrologicTimeSteps = false;
            bool usereportingTimeSteps = false;
            try
            {
                if (activeEngine.ResultDataConnection is ITranslatingTimeStepsResultDataConnection)
                {
                    useHydrologicTimeSteps = ((ITranslatingTimeStepsResultDataConnection)(activeEngine.ResultDataConnection)).UseHydrologicTimeSteps;
                    usereportingTimeSteps = ((ITranslatingTimeStepsResultDataConnection)(activeEngine.ResultDataConnection)).UseReportingHydraulicTimeSteps;

                    ((ITranslatingTimeStepsResultDataConnection)(activeEngine.ResultDataConnection)).UseHydrologicTimeSteps = false;
                    ((ITranslatingTimeStepsResultDataConnection)(activeEngine.ResultDataConnection)).UseReportingHydraulicTimeSteps = false;
                }

                double[] pondVolumeValues = FilterNaNs((double[])pondVolumeField.GetValuesOverTime(pondId, scenarioId));
                return MathLibrary.Max(pondVolumeValues);
            }
            finally
            {
                if (activeEngine.ResultDataConnection is ITranslatingTimeStepsResultDataConnection)
                {
                    ((ITranslatingTimeStepsResultDataConnection)(activeEngine.ResultDataConnection)).UseHydrologicTimeSteps = useHydrologicTimeSteps;
                    ((ITranslatingTimeStepsResultDataConnection)(activeEngine.ResultDataConnection)).UseReportingHydraulicTimeSteps = usereportingTimeSteps;
                }
            }
        }

        /// <summary>
        /// Returns a new array of the non-NaN values in their original order. Example: [3, NaN, 5]
        /// gives [3, 5]. An all-NaN input gives an empty array.
        /// </summary>
        private double[] FilterNaNs(double[] values)
        {
            DoubleCollection validValues = new DoubleCollection(values.Length);
            for (int i = 0; i < values.Length; i++)
            {
                if (!double.IsNaN(values[i]))
                {
                    validValues.Add(values[i]);
                }
            }
            return validValues.ToArray();
        }

        /// <summary>
        /// Closes the pond's connection, found through the pond maker's pond id field, and then
        /// every connection id the pond engine reports as active.
        /// </summary>
        private void CloseResults(int pondMakerID)
        {
            ISupportElementManager pondMakerManager = DomainDataSet.SupportElementManager((int)SupportElementType.PondMaker);
            IField pondIDField = pondMakerManager.SupportElementField("PondMaker_PondID");
            int pondID = (int)pondIDField.GetValue(pondMakerID);

            INumericalEngine faunDepEngine = DomainDataSet.NumericalEngine("PondPackNumericalEngine");
            faunDepEngine.ResultDataConnection.Close(pondID);


            HmIDCollection activeResultConnections = faunDepEngine.ResultDataConnection.ResultConnectionIDs();
            for (int i = 0; i < activeResultConnections.Count; i++)
            {
                faunDepEngine.ResultDataConnection.Close(activeResultConnections[i]);
            }
        }

        /// <summary>
        /// A diameter-type pond maker reads the estimated diameter; any other dimension type reads
        /// the estimated length. Both come back in feet, keyed by the pond maker id.
        /// </summary>
        private double GetPipeDimensionResults(int pondMakerId, ISupportElementManager pondMakerManager)
        {
            IField pondDimensionField = pondMakerManager.SupportElementField("PondMaker_PondDimension");
            PondMakerPondDimensionType pondDimension = (PondMakerPondDimensionType)pondDimensionField.GetValue(pondMakerId);

            IResultNonTimeVariantField resultFieldDimension = null;
            if (pondDimension == PondMakerPondDimensionType.kCalculatePipeDiameter)
            {
                resultFieldDimension = (IResultNonTimeVariantField)DomainDataSet.FieldManager.ResultField("PeakFlowEstimatedStorageResults_EstimatedDiameter", "PondPackNumericalEngine", "PeakFlowEstimatedStorageResults");
            }
            else
            {
                resultFieldDimension = (IResultNonTimeVariantField)DomainDataSet.FieldManager.ResultField("PeakFlowEstimatedStorageResults_EstimatedLength", "PondPackNumericalEngine", "PeakFlowEstimatedStorageResults");
            }
            ((IUnitizedField)resultFieldDimension).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            return (double)resultFieldDimension.GetValue(pondMakerId, pondMakerId);
        }
        #endregion

        #region Private Properties

        private IDomainProject Project
        {
            get;
            set;
        }

        private StormSewerProductParentFormModel ParentFormModel
        {
            get;
            set;
        }
        private IDomainApplicationModel ApplicationModel
        {
            get;
            set;
        }
        /// <summary>
        /// Reads Project.DomainDataSet on every access rather than caching it.
        /// </summary>
        private IDomainDataSet DomainDataSet
        {
            get
            {
                return Project.DomainDataSet;
            }
        }
        #endregion //Private Properties
    }
}
