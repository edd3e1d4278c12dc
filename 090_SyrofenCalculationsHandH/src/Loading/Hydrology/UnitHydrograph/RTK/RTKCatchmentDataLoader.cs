/*
 * Builds an RTK unit-hydrograph catchment from project domain data by overriding the hooks of
 * UnitHydrographCatchmentDataLoaderBase. It creates an RTKCatchment, takes its area in acres from
 * a derived unified-area result, picks its storm event from the local or system rainfall setting,
 * and attaches an RTK set of three R, T and K values read from a support element. Sets are kept in
 * an RTKCatchmentCache supplied at construction, so catchments that reference the same set ID
 * reuse one instance. Hooks for Tc, infiltration, impervious data, calculation increment and SCS
 * options are left empty, and their header getters return null. Validation reloads the catchment
 * and checks the set, the area, and the point counts that the set's first non-zero T implies over
 * the simulation duration.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using Syrofen.Calculations.HandH.Loading.Support.Hydrology.RTK;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydrology;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph.RTK;
using Syrofen.Calculations.HHSolver.Domain.Library.Rainfall;
using Syrofen.Calculations.HHSolver.Domain.Support.Hydrology.RTK;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydrology.UnitHydrograph;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Rainfall;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Calculations.HandH.Support;
using System.Linq;

#endregion

namespace Syrofen.Calculations.HandH.Loading.Hydrology.UnitHydrograph.RTK
{
    // The storm-sewer enumerations (139), not 137's root-namespace copies of the same names.
    using UnitHydrographMethodTypeEnum = Syrofen.Domain.StormSewer.UnitHydrographMethodTypeEnum;
    /// <summary>
    /// Loads data for a Unit Hydrograph catchment using the RTK space-time distribution method for runoff volume.
    /// </summary>
    public class RTKCatchmentDataLoader : UnitHydrographCatchmentDataLoaderBase
    {
        #region Private/Protected Members

        /// <summary>
        /// Multiplier applied to the set's first non-zero T to get the step checked in
        /// ValidateOrdinateCount; for example, T = 0.5 h gives 0.1 h. It is also the divisor in the
        /// suggested value reported when that check fails.
        /// </summary>
        private static double TWENTY_PERCENT = 0.2;

        #region RTK Cache

        /// <summary>
        /// Shared store of built RTK sets keyed by set ID, filled and read in GetRTKSet.
        /// </summary>
        private RTKCatchmentCache RTKCatchmentCache
        {
            get;
            set;
        }

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RTKCatchmentDataLoader"/> class.
        /// </summary>
        /// <param name="ownerId">The owner id.</param>
        /// <param name="id">The subject catchment id.</param>
        /// <param name="dataReader">The project data reader.</param>
        /// <param name="domainDataSet">The domain data set.</param>
        /// <param name="engineInput">The engine input.</param>
        public RTKCatchmentDataLoader(int ownerId, int id, IDataLoaderFactory dataReader, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, RTKCatchmentCache rtkCache, IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, dataReader, domainDataSet, engineInput, dataLoaderCache)
        {
            // Kept for GetRTKSet, which checks this cache before reading set fields from the
            // domain.
            RTKCatchmentCache = rtkCache;
        }

        #endregion

        #region Overridden Members

        protected override IHHElement ReadDataImpl(params object[] args)
        {
            // The base result is narrowed with "as", so an element that is not a
            // UnitHydrographCatchmentBase comes back as null.
            return base.ReadDataImpl(args) as UnitHydrographCatchmentBase;
        }

        protected override ICatchment NewCatchment()
        {
            return new RTKCatchment(ID);
        }

        protected override DataType GetCatchmentDataType()
        {
            return DataType.FRMHYDRTK;
        }

        protected override void LoadRainfall(CatchmentBase catchment)
        {
            // The local-rainfall flag is copied to the catchment first and may be cleared below if
            // no local storm event is assigned.
            bool useLocalRainfall = (bool)this.GetDomainElementValue("Catchment", ModelingElementSubType.RainfallRunoff,
                                                                     CatchmentFieldKeys.RainfallRunoff_UseLocalRainfall, OwnerID);
            catchment.IsLocalRainfall = useLocalRainfall;

            RainfallDataLoader rainfallDataLoader = new RainfallDataLoader(DomainDataSet, EngineInput);
            string stormEventGuid = string.Empty;
            IDataHeader header = new DataHeader(DataType.FRMRNFTBL3, 0, 0, string.Empty, string.Empty);
            if (useLocalRainfall)
            {
                stormEventGuid = (string)this.GetDomainElementValue("Catchment", ModelingElementSubType.RainfallRunoff,
                                                                    CatchmentFieldKeys.RainfallRunoff_StormEventID, OwnerID);

                // A catchment marked for local rainfall but with no storm event ID is switched to
                // system rainfall, a warning is raised, and the system storm event ID is used
                // instead.
                if (String.IsNullOrEmpty(stormEventGuid))
                {
                    catchment.IsLocalRainfall = false;
                    AddUserNotification((int)RunoffNetworkType.RTKCatchment, NotificationLevel.Warning, "CatchmentLocalRainfallDisabled", FeatureSourceIds.PreCalculationSource, ID, EngineInput.ActiveScenario);

                    stormEventGuid = (string)EngineInput.GetSystemRecordValue(ModelingElementSubType.RainfallRunoff, RainfallRunoffRecordFieldKeys.SystemStormEventID);
                }
            }
            else
            {
                stormEventGuid = (string)EngineInput.GetSystemRecordValue(ModelingElementSubType.RainfallRunoff, RainfallRunoffRecordFieldKeys.SystemStormEventID);
            }

            // The Guid constructor throws on a null or malformed string. The catch maps any such
            // value to Guid.Empty, so loading continues with an empty storm event key.
            try
            {
                header.StormEventGuid = new Guid(stormEventGuid);
            }
            catch
            {
                header.StormEventGuid = Guid.Empty;
            }

            header.Tag = RunoffNetworkType.Catchment;

            // The storm event loader is chosen by the FRMRNFTBL3 header carrying the resolved
            // GUID; a result that is not an IStormEvent leaves LocalStormEvent null.
            IHHDataLoader dataLoader = DataReader.GetDataLoader(header);
            catchment.LocalStormEvent = dataLoader.ReadData() as IStormEvent;
        }

        protected override void LoadUnitHydrographMethodType(UnitHydrographCatchmentBase catchment)
        {
            // Fixed to RTK whatever the domain stores, because this loader only builds RTK
            // catchments.
            catchment.UnitHydrographMethod = UnitHydrographMethodTypeEnum.RTK;
        }

        protected override void LoadCatchmentData(ICatchment catchment)
        {
            // The base loads the shared catchment data first; the set is attached afterwards. The
            // cast holds because NewCatchment creates an RTKCatchment.
            base.LoadCatchmentData(catchment);
            (catchment as RTKCatchment).RTKSet = GetRTKSet();
        }

        protected override void ValidateImpl(bool isComputing)
        {
            // Validation works on a freshly read element, so the set, area and storm event it
            // checks are the values that loading produces.
            RTKCatchment element = ReadData() as RTKCatchment;
            ValidateCriticalData(element);
        }

        protected override void ReadBaseFlow(UnitHydrographCatchmentAdvancedOptions options)
        {
            // Baseflow is set only when the inflow list loads; otherwise
            // options.BaseflowHydrograph is left unchanged.
            IInflowListHydrograph inflowHydrograph = new InflowListHydrograph(ID, DomainDataSet);

            if (inflowHydrograph.Load())
            {
                ITimeSeries inflows = inflowHydrograph.ComputeInflowHydrograph();
                // Start, step and end come from the inflow times: times 0, 0.25, 0.5, 0.75 give
                // start 0, step 0.25 and end 0.75. Index 1 is read, so at least two inflow points
                // are relied on.
                IHydrograph hydrograph = new Hydrograph(OwnerID, ID, inflows[0].Time, inflows[1].Time - inflows[0].Time, inflows[inflows.Count - 1].Time);

                double[] ordinates, time;
                inflows.ToArray(out ordinates, out time);

                hydrograph.Series.AddRange(ordinates, time);
                options.BaseflowHydrograph = hydrograph;
            }
        }

        /// <summary>
        /// Left empty, so no Tc is loaded for this catchment type.
        /// </summary>
        protected override void LoadTc(UnitHydrographCatchmentBase catchment)
        {
        }

        /// <summary>
        /// Left empty, so no infiltration data is loaded here.
        /// </summary>
        protected override void LoadInfiltration(UnitHydrographCatchmentBase catchment)
        {
        }

        protected override void GetAreaDefinitionType(UnitHydrographCatchmentBase catchment)
        {
        }

        protected override void ReadImperviousData(UnitHydrographCatchmentAdvancedOptions options)
        {
        }

        protected override void ReadCalculationIncrement(UnitHydrographCatchmentAdvancedOptions options)
        {
        }

        protected override void ReadScsAdvancedOptions(UnitHydrographCatchmentAdvancedOptions options)
        {
        }

        /// <summary>
        /// No header is supplied for this data, and GetInfiltrationHeader and GetTcHeader below
        /// likewise return null.
        /// </summary>
        protected override IDataHeader GetDimensionlessUnitHydrographHeader()
        {
            return null;
        }

        protected override IDataHeader GetInfiltrationHeader(UnitHydrographCatchmentBase catchment)
        {
            return null;
        }

        protected override IDataHeader GetTcHeader(UnitHydrographCatchmentBase catchment)
        {
            return null;
        }

        protected override void LoadArea(UnitHydrographCatchmentBase catchment)
        {
            // Setting the working unit to acres before GetValue makes the returned area come back
            // in acres, which matches the Unit.Acres used in the ValidateArea message.
            IResultNonTimeVariantField field = DomainDataSet.FieldManager.ResultField("GravityDerivedPolygonResults_UnifiedArea", "GravityDerivedEngine", "GravityDerivedPolygonResults") as IResultNonTimeVariantField;
            ((IUnitizedField)field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Acres;

            // The whole unified area is stored as PerviousArea, and ValidateArea checks only this
            // value.
            catchment.PerviousArea = (double)field.GetValue(ID, EngineInput.ActiveScenario);
        }

        protected override void ValidateCriticalData(UnitHydrographCatchmentBase element)
        {
            // The three branches below are exclusive. A positive set ID that is not a valid
            // support element reports a nonexistent set. A null set or ID 0 reports a missing set.
            // Otherwise the set's own Validate runs, and on failure its notifications are
            // appended.
            RTKCatchment catchment = element as RTKCatchment;

            //Ensure a valid rtk exists
            if (catchment.RTKSet != null && catchment.RTKSet.ID > 0 && !EngineInput.IsValidElementID(ModelingElementType.SupportElement, catchment.RTKSet.ID))
            {
                FatalErrorMessages.Add(new CalculationUserNotification((int)RunoffNetworkType.RTKCatchment, NotificationLevel.Error, MessageKeys.UHMethodNonExistantElementLabel.ToString(), FeatureSourceIds.HydrologyValidationSource, ID, string.Empty, EngineInput.ActiveScenario, new object[] { }, new Unit[] { }, new string[] { }));
            }

            //Ensure that set has been assigned.
            else if (catchment.RTKSet == null || catchment.RTKSet != null && catchment.RTKSet.ID == 0)
            {
                FatalErrorMessages.Add(new CalculationUserNotification((int)RunoffNetworkType.RTKCatchment, NotificationLevel.Error, MessageKeys.UHMethodMissingLabel.ToString(), FeatureSourceIds.HydrologyValidationSource, ID, string.Empty, EngineInput.ActiveScenario, new object[] { Label }, new Unit[] { Unit.None }, new string[] { null }));
            }

            //Ensure the rtk set has valid contents.
            else if (!catchment.RTKSet.Validate(EngineInput.ActiveScenario))
            {
                ((List<IUserNotification>)FatalErrorMessages).AddRange(catchment.RTKSet.UserNotifications);
            }

            // Area is checked whatever the outcome of the set checks.
            ValidateArea(element);

            //Ensure validate rainfall exists and get step value.
            if (catchment.LocalStormEvent.Rainfall != null && catchment.RTKSet != null)
            {
                // The step-based count needs a cumulative fixed-step curve, so the storm rainfall
                // is translated before its start and unit are read.
                IFixedStepRainfallCurve rainfall = RainfallCurveLibrary.TranslateCurveToCumulative(catchment.LocalStormEvent.Rainfall as IFixedStepRainfallCurve);

                ICalculationOptionsManager opManager = DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
                int optionsId = EngineInput.GetActiveCalculationOptionsID("IxsalioProductEngine");

                Unit xUnit = UnitConversionManager.Current.UnitAt(rainfall.XUnitIndex);
                // All three times are rounded to whole seconds with MidpointRounding.AwayFromZero,
                // so 0.5 s becomes 1 s rather than 0.
                double minT = Math.Round(Unit.Seconds.ConvertFrom(rainfall.Start, xUnit), 0, MidpointRounding.AwayFromZero);
                // The row step is the set's first non-zero T; for example, 0.5 h gives 1800 s.
                // With a rainfall start of 0 and a 24 h simulation, the count spans 0 to 86400 s
                // at 1800 s steps.
                double stepT = Math.Round(Unit.Seconds.ConvertFrom(catchment.RTKSet.GetFirstNonZeroT(), Unit.Hours), 0, MidpointRounding.AwayFromZero);
                double maxT = Math.Round(Unit.Seconds.ConvertFrom(SimulationDurationLibrary.GetSimulationDuration(opManager, optionsId), Unit.Hours), 0, MidpointRounding.AwayFromZero);

                int count = MathLibrary.GetRowCount(minT, stepT, maxT);

                ValidateRainfall(rainfall.ID, count, catchment.RTKSet);
            }
        }

        protected override void ValidateAdvancedOptions(UnitHydrographCatchmentBase catchment)
        {
        }

        protected override void ValidateArea(UnitHydrographCatchmentBase element)
        {
            RTKCatchment rtkCatchment = element as RTKCatchment;

            // Zero or a negative area is fatal, and the message shows the area in acres.
            if (rtkCatchment.PerviousArea <= 0)
            {
                IUserNotification un = new CalculationUserNotification((int)RunoffNetworkType.RTKCatchment, NotificationLevel.Error, MessageKeys.UHTotalAreaZero.ToString(), FeatureSourceIds.HydrologyValidationSource, ID, string.Empty, EngineInput.ActiveScenario, new object[] { rtkCatchment.PerviousArea }, new Unit[] { Unit.Acres }, new string[] { "area_medium" });
                FatalErrorMessages.Add(un);
            }
        }

        protected override IList<IDataHeader> GetLIDElementHeaders(int catchmentID)
        {
            return null;
        }

        #endregion

        #region Rainfall Validation

        private void ValidateRainfall(int id, int count, IRealTimeKinematicData rtk)
        {
            // Above 40000 rainfall rows, validation stops by throwing EngineFatalErrorException
            // instead of adding a fatal message, so the ordinate check is not reached.
            if (count > 40000)
            {
                IUserNotification un = new CalculationUserNotification(105, NotificationLevel.Error, "StormDataExceedsMaximumPointsAllowed", FeatureSourceIds.HydrologyValidationSource, id, string.Empty, EngineInput.ActiveScenario, new object[] { count, 40000 }, new Unit[] { Unit.None, Unit.None }, new string[] { string.Empty, string.Empty });
                throw new EngineFatalErrorException(un);
            }
            else
            {
                ValidateOrdinateCount(id, rtk);
            }
        }

        private void ValidateOrdinateCount(int id, IRealTimeKinematicData rtk)
        {
            ICalculationOptionsManager opManager = DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
            int optionsId = EngineInput.GetActiveCalculationOptionsID("IxsalioProductEngine");

            // The step here is 20% of the first non-zero T; for example, 0.5 h gives 0.1 h, which
            // is 360 s after conversion and rounding.
            double start = TWENTY_PERCENT * rtk.GetFirstNonZeroT();

            double minT = Math.Round(Unit.Seconds.ConvertFrom(start, Unit.Hours), 0, MidpointRounding.AwayFromZero);
            double maxT = Math.Round(Unit.Seconds.ConvertFrom(SimulationDurationLibrary.GetSimulationDuration(opManager, optionsId), Unit.Hours), 0, MidpointRounding.AwayFromZero);
            // The count runs from 0 to the simulation duration at that 20% step; for example, 360
            // s over 86400 s.
            int count = MathLibrary.GetRowCount(0, minT, maxT);

            // Above 32000 rows, a fatal message is added and processing goes on, unlike the throw
            // in ValidateRainfall.
            if (count > 32000)
            {
                // The reported value divides the rounded duration in seconds by 0.2 and by 32000;
                // for example, 86400 s gives 86400 / 0.2 / 32000 = 13.5, which rounds away from
                // zero to 14.
                double leadingDigit = Math.Round((maxT / TWENTY_PERCENT) / 32000d, 0, MidpointRounding.AwayFromZero);

                IUserNotification un = new CalculationUserNotification(17, NotificationLevel.Error, "RTKTValueTooSmallAlt", FeatureSourceIds.HydrologyValidationSource, rtk.ID, string.Empty, EngineInput.ActiveScenario, new object[] { rtk.GetFirstNonZeroT(), start, count, 32000, leadingDigit }, new Unit[] { Unit.Hours, Unit.Hours, Unit.None, Unit.None, Unit.Seconds }, new string[] { "time_extended", "time_extended", null, null, "time_extended" });
                FatalErrorMessages.Add(un);
            }
        }

        #endregion

        #region IRealTimeKinematicData Set

        private IRealTimeKinematicData GetRTKSet()
        {
            // The set ID comes from the catchment's hydrologic record and may be 0 or invalid. In
            // that case the parameter readers return zeros and a set is still built, leaving
            // ValidateCriticalData to report the missing or nonexistent set.
            int setID = GetDomainElementReferencedID("Catchment", ModelingElementSubType.Hydrologic, 
                CatchmentFieldKeys.RTKUnitHydrographType_RTKSetID, ID);

            //neighbor may have already loaded this UHM
            RealTimeKinematicData rtk = RTKCatchmentCache.GetRTK(setID);
            // On a cache miss, the R, T and K arrays are combined by position: index 0 holds the
            // rapid inflow fields, index 1 the moderate infiltration fields and index 2 the slow
            // infiltration fields.
            if (rtk == null)
            {
                double[] paramR = GetParamR(setID);

                double[] paramT = GetParamT(setID);

                double[] paramK = GetParamK(setID);

                rtk = new RealTimeKinematicData(setID, paramR[0], paramT[0], paramK[0], paramR[1], paramT[1], paramK[1], paramR[2], paramT[2], paramK[2]);

                //set label
                rtk.Label = (string)this.LabelField.GetValue(setID);

                //add set and catchment param to cache
                RTKCatchmentCache.AddRTKSet(setID, rtk);
            }

            // The result is read back from the cache, so callers receive whatever the cache holds
            // for this ID rather than the local instance.
            return RTKCatchmentCache.GetRTK(setID);
        }

        private double[] GetParamR(int rtkID)
        {
            // Always yields three values in rapid, moderate, slow order, with R read in inches per
            // hour. All three are 0 unless the ID is positive and names a valid support element.
            DoubleCollection prArray = new DoubleCollection(3);

            if (rtkID > 0 && EngineInput.IsValidElementID(ModelingElementType.SupportElement, rtkID))
            {
                prArray.Add(GetSupportElementDoubleValue("RTKSet", RTKSetFieldKeys.RTKSet_RapidInflowR, rtkID, UnitConversionManager.UnitIndex.InfiltrationRateInchesPerHour));
                prArray.Add(GetSupportElementDoubleValue("RTKSet", RTKSetFieldKeys.RTKSet_ModInfiltrationR, rtkID, UnitConversionManager.UnitIndex.InfiltrationRateInchesPerHour));
                prArray.Add(GetSupportElementDoubleValue("RTKSet", RTKSetFieldKeys.RTKSet_SlowInfiltrationR, rtkID, UnitConversionManager.UnitIndex.InfiltrationRateInchesPerHour));
            }
            else
            {
                prArray.Add(0);
                prArray.Add(0);
                prArray.Add(0);
            }

            return prArray.ToArray();
        }

        private double[] GetParamT(int rtkID)
        {
            // Same shape as GetParamR, but T is read in hours, the unit that the T-based checks
            // above convert to seconds.
            DoubleCollection ptArray = new DoubleCollection(3);

            if (rtkID > 0 && EngineInput.IsValidElementID(ModelingElementType.SupportElement, rtkID))
            {
                ptArray.Add(GetSupportElementDoubleValue("RTKSet", RTKSetFieldKeys.RTKSet_RapidInflowT, rtkID, UnitConversionManager.UnitIndex.Hours));
                ptArray.Add(GetSupportElementDoubleValue("RTKSet", RTKSetFieldKeys.RTKSet_ModInfiltrationT, rtkID, UnitConversionManager.UnitIndex.Hours));
                ptArray.Add(GetSupportElementDoubleValue("RTKSet", RTKSetFieldKeys.RTKSet_SlowInfiltrationT, rtkID, UnitConversionManager.UnitIndex.Hours));
            }
            else
            {
                ptArray.Add(0);
                ptArray.Add(0);
                ptArray.Add(0);
            }

            return ptArray.ToArray();
        }

        private double[] GetParamK(int rtkID)
        {
            // Same shape as GetParamR, with K also read in inches per hour and zeros for an ID
            // that is not positive or not a valid support element.
            DoubleCollection pkArray = new DoubleCollection(3);

            if (rtkID > 0 && EngineInput.IsValidElementID(ModelingElementType.SupportElement, rtkID))
            {
                pkArray.Add(GetSupportElementDoubleValue("RTKSet", RTKSetFieldKeys.RTKSet_RapidInflowK, rtkID, UnitConversionManager.UnitIndex.InfiltrationRateInchesPerHour));
                pkArray.Add(GetSupportElementDoubleValue("RTKSet", RTKSetFieldKeys.RTKSet_ModInfiltrationK, rtkID, UnitConversionManager.UnitIndex.InfiltrationRateInchesPerHour));
                pkArray.Add(GetSupportElementDoubleValue("RTKSet", RTKSetFieldKeys.RTKSet_SlowInfiltrationK, rtkID, UnitConversionManager.UnitIndex.InfiltrationRateInchesPerHour));
            }
            else
            {
                pkArray.Add(0);
                pkArray.Add(0);
                pkArray.Add(0);
            }

            return pkArray.ToArray();
        }

        #endregion
    }
}
