/*
 * Builds the SCS unit hydrograph catchment for the storm-sewer domain by overriding single steps
 * of the base catchment loader. The catchment area comes from the gravity-derived polygon results,
 * or, for a generic unit hydrograph, from the area under its curve. Time of concentration comes
 * from subarea Tc data or from one user value, and a generic unit hydrograph gets its curve header
 * instead. Infiltration falls back to initial-loss methods when the base leaves none. The SCS
 * curve number is either a composite of polygon subareas or a single cached value. Baseflow comes
 * from the catchment's inflow list, and several base steps are turned into no-ops or return null.
 * Most branches choose by method types read by ID from CatchmentDataLoaderCache.
 */
using System;
using System.Collections.Generic;

using Syrofen.Calculations.HandH.Loading.Support.Common.TimeOfConcentration;
using Syrofen.Calculations.HandH.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Common.Hydrology;
using Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration;
using Syrofen.Calculations.HHSolver.Domain.Hydrology;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.Infiltration;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph.SCS;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydrology.UnitHydrograph.SCS;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Common.Hydrology;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Common.TimeOfConcentration;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HandH.Loading.Hydrology.UnitHydrograph.SCS
{
    // The storm-sewer enumerations (139), not 137's root-namespace copies of the same names.
    using LossMethodTypeEnum = Syrofen.Domain.StormSewer.LossMethodTypeEnum;
    using TcMethodTypeEnum = Syrofen.Domain.StormSewer.TcMethodTypeEnum;
    using UnitHydrographMethodTypeEnum = Syrofen.Domain.StormSewer.UnitHydrographMethodTypeEnum;
    /// <summary>
    /// Storm-sewer catchment loader whose overrides replace single loading steps of the SCS
    /// catchment loader it derives from; the factory passed in as dataReader reads the generic unit
    /// hydrograph curve.
    /// </summary>
    public class StormSewerScsUnitHydrographCatchmentDataLoader : 
        HydrologyAndHydraulics.Loading.Hydrology.UnitHydrograph.SCS.ScsUnitHydrographCatchmentDataLoader
    {
        public StormSewerScsUnitHydrographCatchmentDataLoader(int ownerId,
                                            int id,
                                            IDataLoaderFactory dataReader,
                                            IDomainDataSet domainDataSet,
                                            INumericalEngineInput engineInput,
                                            IDataLoaderCache dataLoaderCache)
            : base(ownerId,
                   id,
                   dataReader,
                   domainDataSet,
                   engineInput,
            dataLoaderCache)
        {
        }

        protected override IHHElement ReadDataImpl(params object[] args)
        {

            // The base does the whole read; the as cast yields null if the base returns some other
            // element type.
            UnitHydrographCatchmentBase catchment = base.ReadDataImpl(args) as UnitHydrographCatchmentBase;
            return catchment;
        }

        protected override void GetAreaDefinitionType(UnitHydrographCatchmentBase catchment)
        {

            // NewScsCnInfiltrationMethod reads the same cached value to choose between polygon
            // subareas and a single CN.
            AreaDefinitionTypeEnum areaDefinitionType = CatchmentDataLoaderCache.AreaDefinitionType(ID);
            catchment.AreaDefinitionType = areaDefinitionType;
        }

        protected override void LoadArea(UnitHydrographCatchmentBase catchment)
        {

            //Get the composite area from gravity derived polygons
            catchment.PerviousArea = (double)EngineInput.GetResultFieldValue("GravityDerivedPolygonResults",
                                                                             "GravityDerivedEngine",
                                                                             "Catchment",
                                                                             "GravityDerivedPolygonResults_UnifiedArea",
                                                                             ID,
                                                                             UnitConversionManager.UnitIndex.Acres);

            // The gravity-derived area read above stands unless the method is Generic; in that
            // case the curve decides the area and the value just read is replaced.
            UnitHydrographMethodTypeEnum methodType = CatchmentDataLoaderCache.UnitHydrographMethodType(ID);
            if (methodType == UnitHydrographMethodTypeEnum.Generic)
            {

                //Get GUH curve.
                IDataHeader guhHeader = LoadGenericUnitHydrographHeader();

                //Read data.
                IHHDataLoader dataLoader = DataReader.GetDataLoader(guhHeader);
                // The current IsValidating flag is passed as the only argument, which is the form
                // the generic unit hydrograph loader accepts as its validation flag.
                GenericUnitHydrograph guh = dataLoader.ReadData(IsValidating) as GenericUnitHydrograph;
                double[] timeIncrements = new double[guh.GenericUnitHydrographTable.Count];
                double[] flows = new double[guh.GenericUnitHydrographTable.Count];

                // The table is split into parallel time and flow arrays, index for index, for the
                // area integration below.
                for (int i = 0; i < guh.GenericUnitHydrographTable.Count; i++)
                {
                    timeIncrements[i] = Unit.Seconds.ConvertFrom(guh.GenericUnitHydrographTable[i].X, Unit.Hours);
                    flows[i] = guh.GenericUnitHydrographTable[i].Y;
                }

                if (timeIncrements.Length != 0 && flows.Length != 0)
                {
                    // The area under the flow-time curve, scaled by constant factors, replaces the
                    // pervious area, so the curve alone sets the catchment area.
                    catchment.PerviousArea = MathLibrary.ComputeAreaUnderCurve(timeIncrements, flows)
                            / 43560 * 12;
                }
                else
                {
                    // An empty curve leaves nothing to integrate, so the area becomes zero and a
                    // warning is raised; unlike the runoff-coefficient warning, this one is not
                    // gated by IsValidating.
                    catchment.PerviousArea = 0;
                    AddUserNotification(6,
                                        NotificationLevel.Warning,
                                        "GUHCurveDeterminesArea",
                                        "HydrologyValidationSource",
                                        ID,
                                        DomainDataSet.ScenarioManager.ActiveScenarioID);
                }
            }
        }

        protected override void LoadInfiltration(UnitHydrographCatchmentBase catchment)
        {

            // The base runs first, and the fallback below fills InfiltrationMethod only when the
            // base left it null.
            base.LoadInfiltration(catchment);
            
            // PondPack old initial / constant.
            if (catchment.InfiltrationMethod == null)
            {
      
                // The loss type chooses the method. RunoffCoefficient, and any type not listed,
                // leaves the method null; only RunoffCoefficient warns, and only when not
                // validating.
                switch (CatchmentDataLoaderCache.LossMethodType(ID))
                {
                    case LossMethodTypeEnum.InitialConstant:
                        catchment.InfiltrationMethod = NewInitialLossAndConstantRate();
                        break;
                    case LossMethodTypeEnum.InitialPercent:
                        catchment.InfiltrationMethod = NewInitialLossAndConstantFraction();
                        break;
                    case LossMethodTypeEnum.RunoffCoefficient:
                        if (!IsValidating)
                        {
                            AddUserNotification(6,
                                                NotificationLevel.Warning,
                                                "RunoffCoefficientLossMethodNotSupported",
                                                "PreCalculationSource",
                                                ID,
                                                EngineInput.ActiveScenario);
                        }
                        break;
                }
            }
        }

        protected override IDataHeader GetInfiltrationHeader(UnitHydrographCatchmentBase catchment)
        {

            return null;
        }

        protected override void LoadTc(UnitHydrographCatchmentBase catchment)
        {
            // Tc is built only for non-generic methods; a generic unit hydrograph instead gets its
            // curve header, and its TimeOfConcentration is not set here.
            UnitHydrographMethodTypeEnum unitHydrographMethodType = CatchmentDataLoaderCache.UnitHydrographMethodType(ID);

            if (unitHydrographMethodType != UnitHydrographMethodTypeEnum.Generic)
            {
                TimeOfConcentrationDataLoader timeOfConcentrationDataLoader = 
                    new TimeOfConcentrationDataLoader(DomainDataSet, EngineInput);

                ICollectionFieldListManager cflm =
                    GetDomainElementValue("Catchment",
                                          "Hydrologic",
                                          "TcDataList",
                                          OwnerID) as ICollectionFieldListManager;

                // A fresh collection replaces any earlier one; if the input type is neither
                // Advanced nor UserDefined, it stays empty.
                catchment.TimeOfConcentration = new TimeOfConcentrationCollection();

                TCInputTypeEnum tcInputType = CatchmentDataLoaderCache.TcComputeType(ID);

                // Both branches store UserDefined as the catchment's input type, and Advanced is
                // reduced to one user-defined Tc equal to the subareas' composite.
                if (tcInputType == TCInputTypeEnum.Advanced)
                {
                    catchment.TcInputType = TCInputTypeEnum.UserDefined;

                    //Create TC object
                    IUserDefinedTcMethod userDefinedTcMethod = (IUserDefinedTcMethod)catchment.TimeOfConcentration.AddTcMethod(TcMethodTypeEnum.UserDefined);

                    //Load in subareas into a temporary holder and compute composite
                    ITimeOfConcentrationCollection tocCollection = new TimeOfConcentrationCollection();

                    // Subareas load into the separate collection so that only their composite
                    // reaches the catchment; the rainfall goes in through an as cast, so it is
                    // null when it is not an intensity curve.
                    timeOfConcentrationDataLoader.LoadTimeOfConcentration(tocCollection,
                                                                          OwnerID,
                                                                          cflm,
                                                                          catchment.LocalStormEvent.Rainfall as IIntensityRainfallCurve);

                    String engineName = DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName();
                    // The minimum Tc is taken from the main engine's calculation options, in
                    // hours, the unit of the Tc methods' times.
                    double minimumTc = (double)EngineInput.GetCalculationOptionsValue(engineName, "PondPackNumericalEngine_MiniumumTc", UnitConversionManager.UnitIndex.Hours);

                    // Compute takes the minimum Tc, and its result is then read from CompositeTc.
                    tocCollection.Compute(minimumTc);

                    userDefinedTcMethod.Tc = tocCollection.CompositeTc;

                    // A NaN composite falls back to the minimum: with a minimum of 0.1 hours, the
                    // Tc becomes 0.1.
                    if (Double.IsNaN(userDefinedTcMethod.Tc))
                    {
                        userDefinedTcMethod.Tc = minimumTc;
                    }
                }
                //One tc for whole catchment
                else if (tcInputType == TCInputTypeEnum.UserDefined)
                {
                    catchment.TcInputType = TCInputTypeEnum.UserDefined;

                    // The single whole-catchment Tc comes from the cache, in hours like the
                    // composite branch.
                    double timeOfConcentration = CatchmentDataLoaderCache.TimeOfConcentration(ID, UnitConversionManager.UnitIndex.Hours);

                    IUserDefinedTcMethod userDefinedTcMethod = (IUserDefinedTcMethod)catchment.TimeOfConcentration.AddTcMethod(TcMethodTypeEnum.UserDefined);
                     
                    userDefinedTcMethod.Tc = timeOfConcentration;     
                }
            }

            else if (unitHydrographMethodType == UnitHydrographMethodTypeEnum.Generic)
            {
                ((ScsUnitHydrographCatchment)catchment).GenericUnitHydrograph = LoadGenericUnitHydrographHeader();
            }
        }

        protected override IDataHeader GetTcHeader(UnitHydrographCatchmentBase catchment)
        {

            return null;
        }

        /// <summary>
        /// ReadImperviousData and ReadCalculationIncrement are no-ops, so the options keep whatever
        /// values they already had for these.
        /// </summary>
        protected override void ReadImperviousData(UnitHydrographCatchmentAdvancedOptions options)
        {
            return;
        }

        protected override void ReadCalculationIncrement(UnitHydrographCatchmentAdvancedOptions options)
        {
            return;
        }

        protected override void ReadBaseFlow(UnitHydrographCatchmentAdvancedOptions options)
        {
            // Baseflow is set only when the inflow list loads; otherwise
            // options.BaseflowHydrograph is left as it was.
            IInflowListHydrograph inflowListHydrograph = new InflowListHydrograph(ID, DomainDataSet);
            if (inflowListHydrograph.Load())
            {
                var inflowTimeSeries = inflowListHydrograph.ComputeInflowHydrograph();
                // Start, step and end come from the computed series: times 0, 0.25, 0.5 up to 6
                // give start 0, step 0.25 (from the first two points) and end 6.
                IHydrograph inflowHydrograph = new Hydrograph(OwnerID, 
                                                              ID,
                                                              inflowTimeSeries[0].Time,
                                                              inflowTimeSeries[1].Time - inflowTimeSeries[0].Time,
                                                              inflowTimeSeries[inflowTimeSeries.Count - 1].Time);

                double[] timesReadIn;
                double[] flowsReadIn;
                // The whole series is then copied into the new hydrograph's own series.
                inflowTimeSeries.ToArray(out timesReadIn,
                                      out flowsReadIn);
                inflowHydrograph.Series.AddRange(timesReadIn,
                                                 flowsReadIn);

                options.BaseflowHydrograph = inflowHydrograph;
            }
        }

        protected override IInfiltrationMethod NewScsCnInfiltrationMethod()
        {

            HHSolver.Domain.Hydrology.Infiltration.ScsCnInfiltrationMethod scsCnInfiltrationMethod = new HHSolver.Domain.Hydrology.Infiltration.ScsCnInfiltrationMethod(false);

            CnAreaDataLoader cnAreaDataLoader = new CnAreaDataLoader(DomainDataSet, EngineInput);

            IScsCnCollection scsCnCollection =
                new ScsCnCollection(OwnerID);

            // Polygon catchments build a composite CN from their subareas; every other area type
            // uses one cached CN.
            AreaDefinitionTypeEnum areaDefinitionType = CatchmentDataLoaderCache.AreaDefinitionType(ID);

            if (areaDefinitionType == AreaDefinitionTypeEnum.Polygon)
            {
                ICollectionFieldListManager scsPolygonCurveCFLM =
                    GetDomainElementValue("Catchment",
                                          "Hydrologic",
                                          "SubareaCollection",
                                          OwnerID)
                    as ICollectionFieldListManager;

                //Get Area Field
                IUnitizedField areaResultField =
                    DomainDataSet.FieldManager.ResultField("GravityDerivedPolygonResults_UnifiedArea",
                                                           "GravityDerivedEngine",
                                                           "GravityDerivedPolygonResults")
                    as IUnitizedField;

                areaResultField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Acres;

                // The composite area is read by catchment ID, in acres because of the working unit
                // set just above.
                double compositeArea = areaResultField.GetDoubleValue(ID);

                IEditField areaField = scsPolygonCurveCFLM.Field("SubareaCollection_Area") as IEditField;

                ((IUnitizedField)areaField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Acres;

                IUnitizedField percentField =
                    scsPolygonCurveCFLM.Field("SubareaCollection_PercentOfTotalArea") as IUnitizedField;
                // UnitlessPercent (a percent in hundredths) makes the percent a fraction. For example, with a
                // composite of 10 acres, 0.25 gives 2.5 acres.
                percentField.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessPercent;

                // Rows with zero percent, collected in ascending index order for removal after the
                // CN load.
                HmIDCollection subareaIdsToRemove = new HmIDCollection();

                for (int i = 0; i < scsPolygonCurveCFLM.Count; i++)
                {
                    double percent = percentField.GetDoubleValue(i);

                    // Get the area based on stored composite area and check against composite area stored in engine.
                    areaField.SetValue(i, compositeArea * percent);
                    // Each row's area field is overwritten with composite times fraction before
                    // LoadCnArea reads it; zero-percent rows get area 0 and are also queued for
                    // removal.
                    if (percent == 0) 
                    {
                        subareaIdsToRemove.Add(i);
                    }
                }

                // LoadCnArea reads the area column just written, so its subarea areas come from
                // the percentages rather than from the stored areas.
                cnAreaDataLoader.LoadCnArea(scsCnCollection,
                                            scsPolygonCurveCFLM,
                                            "SubareaCollection_CoverDescription",
                                            "SubareaCollection_ScsCN",
                                            "SubareaCollection_Area",
                                            "SubareaCollection_PercentConnectedImperviousArea",
                                            "SubareaCollection_PercentUnconnectedImperviousArea");
                // Reversing gives descending order, so each RemoveAt leaves the lower indices
                // still waiting intact: zero rows 1 and 3 are removed as 3, then 1.
                subareaIdsToRemove.ReverseInPlace();
                
                for (int i = 0; i < subareaIdsToRemove.Count; i++)
                {
                    scsCnCollection.RemoveAt(subareaIdsToRemove[i]);
                }

                // Manually exclude the '% Connected Imp.' and '% Unconnected Imp.'
                scsCnCollection.Compute(true);
                // The composite becomes CNp, and the subarea collection is kept on the method with
                // it.
                scsCnInfiltrationMethod.CNp = scsCnCollection.CompositeCN;
                scsCnInfiltrationMethod.ScsCollection = scsCnCollection;
            }
            else
            {
                double cn = CatchmentDataLoaderCache.CN(ID);

                // A NaN cached CN becomes 0.
                if (Double.IsNaN(cn))
                {
                    cn = 0;
                }

                scsCnInfiltrationMethod.CNp = cn;
            }

            return scsCnInfiltrationMethod;
        }

        protected override IDataHeader LoadGenericUnitHydrographHeader()
        {

            IDataHeader header = null;

            UnitHydrographMethodTypeEnum methodType = CatchmentDataLoaderCache.UnitHydrographMethodType(ID);
            // A header exists only for the Generic method, and other methods get null; LoadArea
            // and LoadTc both call this only in their Generic branches.
            if (methodType == UnitHydrographMethodTypeEnum.Generic)
            {
                header = new DataHeader(DataType.FRMHYDGUH,
                                    3,
                                    6,
                                    ID,
                                    ID,
                                    Label,
                                    string.Empty);
            }
            return header;
        }

        
        protected override void ValidateTc(UnitHydrographCatchmentBase catchment)
        {

            // The method type is read from the catchment here, not from the cache as in LoadTc;
            // generic catchments skip Tc validation entirely.
            UnitHydrographMethodTypeEnum methodType = catchment.UnitHydrographMethod;
            if (methodType != UnitHydrographMethodTypeEnum.Generic)
            {
                TCInputTypeEnum tcInputType = CatchmentDataLoaderCache.TcComputeType(ID);
                // Advanced validates the raw TcDataList rows through the validator, while other
                // input types validate the Tc collection already built. Both add their errors to
                // FatalErrorMessages.
                if (tcInputType == TCInputTypeEnum.Advanced)
                {
                    TimeOfConcentrationValidater timeOfConcentrationValidater = new TimeOfConcentrationValidater(DomainDataSet);
                    IList<IUserNotification> errors = timeOfConcentrationValidater.Validate(ID, "TcDataList");
                    ((List<IUserNotification>)FatalErrorMessages).AddRange(errors);
                }
                else
                {
                    ((List<IUserNotification>)FatalErrorMessages).AddRange(catchment.TimeOfConcentration.Validate(6,
                                                                                        ID,
                                                                                        EngineInput.ActiveScenario));
                }
            }
        }
        protected override IList<IDataHeader> GetLIDElementHeaders(int catchmentID)
        {
            return null;
        }

        private IInfiltrationMethod NewInitialLossAndConstantFraction()
        {

            // This class holds the parameters for the method about to be returned.
            InitialAndFractionInfiltrationMethod method = new InitialAndFractionInfiltrationMethod();

            // Initial loss is read in inches; the loss fraction is read as UnitlessPercent, so a
            // stored 30 percent arrives as 0.3.
            method.InitialLoss = GetDomainElementDoubleValue("Catchment",
                                                             "Hydrologic",
                                                             "InitialLoss", 
                                                             ID, 
                                                             UnitConversionManager.UnitIndex.Inches);

            method.LossFraction = GetDomainElementDoubleValue("Catchment",
                                                            "Hydrologic",
                                                            "ConstantLossFraction", 
                                                            ID,
                                                            UnitConversionManager.UnitIndex.UnitlessPercent);

            return method;
        }

        private IInfiltrationMethod NewInitialLossAndConstantRate()
        {

            InitialAndRateInfiltrationMethod method = new InitialAndRateInfiltrationMethod();

            // Initial loss is read in inches and the constant loss rate in inches per hour.
            method.InitialLoss = GetDomainElementDoubleValue("Catchment",
                                                             "Hydrologic",
                                                             "InitialLoss",
                                                             ID,
                                                             UnitConversionManager.UnitIndex.Inches);

            method.LossRate = GetDomainElementDoubleValue("Catchment",
                                                                 "Hydrologic",
                                                                 "ConstantLossRate", 
                                                                 ID,
                                                                 UnitConversionManager.UnitIndex.InchesPerHour);

            return method;
        }
    }
}
