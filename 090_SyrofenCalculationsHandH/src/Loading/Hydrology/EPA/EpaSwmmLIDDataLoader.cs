/*
 * Builds an LID element for the solver from values held in the storm-sewer loader cache, and
 * checks those values when the loader is validating. ReadDataImpl copies the control ID,
 * overland-flow top width, underdrain target, replicate count, area, percentages and
 * pervious-outflow flag out of the cache, forcing the replicate count to 1 when the unit fills its
 * whole catchment. ValidateImpl reads the element again through ReadData and files notifications
 * in FatalErrorMessages or WarningMessages. A missing control ID ends checking at once, while
 * every other problem found is collected before it returns. Private helpers look up whether the
 * underdrain target is active and which runoff method a catchment uses, both read from the domain
 * data set.
 */
#region Using Directives

using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Domain.LibraryObjects;
using UnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex;

#endregion

namespace Syrofen.Calculations.HandH.Loading.Hydrology.EPA
{
    // The storm-sewer enumeration (139), not 137's root-namespace copy of the same name.
    using RunoffMethodTypeEnum = Syrofen.Domain.StormSewer.RunoffMethodTypeEnum;
    public class EpaSwmmLIDDataLoader : HHDomainElementLoaderBase
    {
        #region Constructors

        public EpaSwmmLIDDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
        {
        }

        #endregion

        #region Class Public/Internal Methods

        /// <summary>
        /// The count is keyed by GetCalculationType, so changing the returned type also changes
        /// which count this element adds to.
        /// </summary>
        public override void IncrementCalculationCount(ICalculationTypeConfiguration configuration)
        {
            configuration.IncrementCountFor(GetCalculationType());
        }

        #endregion

        #region IHHElementLoader Members

        public override CalculationType GetCalculationType()
        {
            return CalculationType.LID;
        }

        #endregion

        #region HHDomainElementLoaderBase Members

        /// <summary>
        /// Each value is read from the cache by this element's ID: widths in feet, area in square
        /// feet, percentages in PercentPercent units.
        /// </summary>
        protected override IHHElement ReadDataImpl(params object[] args)
        {
            LIDElement lIDData = new LIDElement(this.OwnerID, this.ID);
            lIDData.Label = this.Label;

            lIDData.LIDControlID = StormSewerDataLoaderCache.LIDControlID(this.ID);
            lIDData.TopWidthOverlandFlow = StormSewerDataLoaderCache.TopWidthOverlandFlow(this.ID, UnitIndex.Feet);
            lIDData.LIDUnderdrainOutflowElementID = StormSewerDataLoaderCache.LIDUnderdrainOutflowElementID(this.ID);
            lIDData.OccupiesFullCatchment = StormSewerDataLoaderCache.OccupiesFullSubcatchment(this.ID);
            // A unit that fills the whole catchment always counts as one unit. For example, a
            // cached count of 4 with OccupiesFullCatchment true still gives 1.
            if (lIDData.OccupiesFullCatchment)
            {
                lIDData.NumberOfReplicateUnits = 1;                
            }
            else
            {
                lIDData.NumberOfReplicateUnits = StormSewerDataLoaderCache.LIDControlNumber(this.ID);                
            }
            // The area is read even for full-catchment units; validation checks it only when the
            // unit does not fill the catchment.
            lIDData.LIDControlArea = StormSewerDataLoaderCache.LIDControlArea(this.ID, UnitIndex.SquareFeet);
            lIDData.PercentImperviousTreated = StormSewerDataLoaderCache.PercentImperviousTreated(this.ID, UnitIndex.PercentPercent);
            lIDData.PercentInitiallySaturated = StormSewerDataLoaderCache.PercentInitiallySaturated(this.ID, UnitIndex.PercentPercent);
            lIDData.SendOutflowToPerviousArea = StormSewerDataLoaderCache.SendOutflowToPerviousArea(this.ID);
           
            return lIDData;
        }

        /// <summary>
        /// Runs its checks only when IsValidating is true; otherwise it returns without reading
        /// anything.
        /// </summary>
        protected override void ValidateImpl(bool isComputing)
        {
            if (this.IsValidating == false)
            {
                return;
            }

            LIDElement lIDData = (LIDElement)ReadData();

            // One variable is reused by every check, and each check builds a fresh notification
            // before adding it.
            IUserNotification exceptionUserNotification = null;

            // A control ID of zero or less is fatal and ends validation, because the control type
            // lookup that follows needs a valid ID.
            if (lIDData.LIDControlID <= 0)
            {
                exceptionUserNotification = new CalculationUserNotification(
                      701
                    , NotificationLevel.Error
                    , MessageKeys.ParamMismatch.ToString()
                    , "HydrologyValidationSource"
                    , this.ID
                    , 36105.ToString()
                    , this.DomainDataSet.ScenarioManager.ActiveScenarioID
                    , new[] { TextManager.Current["Hydrologic_LIDControlID"] });
                this.FatalErrorMessages.Add(exceptionUserNotification);

                return;
            }

            // The InfiltrationTrench default is overwritten at once by the stored type of the
            // referenced control.
            LIDControlType lidControlType = LIDControlType.InfiltrationTrench;
            Syrofen.Support.Support.IField field = DomainDataSet.SupportElementManager((int)SupportElementType.LIDControl).SupportElementField("LIDControlType");
            lidControlType = (LIDControlType)field.GetValue(lIDData.LIDControlID);

            // Bio-retention cells, porous pavement and rain barrels are reported only for a
            // negative width, so zero passes. Every other type is reported for any width of zero
            // or less. For example, width 0 with RainBarrel gives no message, while width 0 with
            // InfiltrationTrench gives WidthForInfiltrationBasedLID. Both cases go to
            // WarningMessages even though the level is Error.
            if (lIDData.TopWidthOverlandFlow <= 0)
            {
                // Reset here so that a zero width on the first three types is not reported again
                // through the null check below.
                exceptionUserNotification = null;
                if (lidControlType == LIDControlType.BioRetentionCell
                    || lidControlType == LIDControlType.PorousPavement
                    || lidControlType == LIDControlType.RainBarrel)
                {
                    if (lIDData.TopWidthOverlandFlow < 0)
                    {
                        exceptionUserNotification = new CalculationUserNotification(
                              701
                            , NotificationLevel.Error
                            , MessageKeys.InvalidValue.ToString()
                            , "HydrologyValidationSource"
                            , this.ID
                            , 36105.ToString()
                            , this.DomainDataSet.ScenarioManager.ActiveScenarioID
                            , new[] { TextManager.Current["Hydrologic_TopWidthOverlandFlow"] });
                    }
                }
                else // infiltration trench, rain garden, vegetative swale
                {
                    exceptionUserNotification = new CalculationUserNotification(
                          701
                        , NotificationLevel.Error
                        , MessageKeys.WidthForInfiltrationBasedLID.ToString()
                        , "HydrologyValidationSource"
                        , this.ID
                        , 36105.ToString()
                        , this.DomainDataSet.ScenarioManager.ActiveScenarioID
                        , new[] { TextManager.Current["Hydrologic_TopWidthOverlandFlow"] });
                }

                if (exceptionUserNotification != null)
                {
                    this.WarningMessages.Add(exceptionUserNotification);
                }
            }

            // Count and area are checked only for partial units; a full-catchment unit has its
            // count forced to 1 and its area not checked.
            if (lIDData.OccupiesFullCatchment == false)
            {
                if (lIDData.NumberOfReplicateUnits <= 0)
                {
                    exceptionUserNotification = new CalculationUserNotification(
                          701
                        , NotificationLevel.Error
                        , MessageKeys.ZeroValueUnexpected.ToString()
                        , "HydrologyValidationSource"
                        , this.ID
                        , 36105.ToString()
                        , this.DomainDataSet.ScenarioManager.ActiveScenarioID
                        , new[] { TextManager.Current["Hydrologic_LIDControlNumber"] });
                    this.WarningMessages.Add(exceptionUserNotification);
                }
                if (lIDData.LIDControlArea <= 0)
                {
                    exceptionUserNotification = new CalculationUserNotification(
                          701
                        , NotificationLevel.Error
                        , MessageKeys.ZeroValueUnexpected.ToString()
                        , "HydrologyValidationSource"
                        , this.ID
                        , 36105.ToString()
                        , this.DomainDataSet.ScenarioManager.ActiveScenarioID
                        , new[] { TextManager.Current["Hydrologic_LIDControlArea"] });
                    this.WarningMessages.Add(exceptionUserNotification);
                }
            }
            // Valid range is 0 to 100 inclusive; 100 passes and 100.5 adds a warning, and the same
            // bounds apply to the saturation check below.
            if (lIDData.PercentImperviousTreated < 0.0 || lIDData.PercentImperviousTreated > 100.0)
            {
                exceptionUserNotification = new CalculationUserNotification(
                          701
                        , NotificationLevel.Error
                        , MessageKeys.ValueSetToZero.ToString()
                        , "HydrologyValidationSource"
                        , this.ID
                        , 36105.ToString()
                        , this.DomainDataSet.ScenarioManager.ActiveScenarioID
                        , new[] { TextManager.Current["Hydrologic_PercentImpArea"] });
                this.WarningMessages.Add(exceptionUserNotification);
            }
            if (lIDData.PercentInitiallySaturated < 0.0 || lIDData.PercentInitiallySaturated > 100.0)
            {
                exceptionUserNotification = new CalculationUserNotification(
                          701
                        , NotificationLevel.Error
                        , MessageKeys.ValueSetToZero.ToString()
                        , "HydrologyValidationSource"
                        , this.ID
                        , 36105.ToString()
                        , this.DomainDataSet.ScenarioManager.ActiveScenarioID
                        , new[] { TextManager.Current["Hydrologic_PercentInitiallySaturated"] });
                this.WarningMessages.Add(exceptionUserNotification);
            }

            // OwnerID is treated as the owning catchment; its runoff method is compared with the
            // underdrain target's and is used in the pervious-outflow check at the end.
            var parentCatchmentRunoffType = GetRunoffMethodOfCatchment(lIDData.OwnerID);
            // Without an underdrain target, only types outside trench, barrel, garden and swale
            // are warned about, for example BioRetentionCell or PorousPavement.
            if (lIDData.LIDUnderdrainOutflowElementID <= 0)
            {
                if (lidControlType != LIDControlType.InfiltrationTrench
                    && lidControlType != LIDControlType.RainBarrel
                    && lidControlType != LIDControlType.RainGarden
                    && lidControlType != LIDControlType.VegetativeSwale)
                {
                    exceptionUserNotification = new CalculationUserNotification(
                          701
                        , NotificationLevel.Warning
                        , MessageKeys.InvalidConnectivity.ToString()
                        , "HydrologyValidationSource"
                        , this.ID
                        , 36105.ToString()
                        , this.DomainDataSet.ScenarioManager.ActiveScenarioID
                        , new[] { TextManager.Current["Hydrologic_LIDUnderdrainOutflowElementID"] });
                    this.WarningMessages.Add(exceptionUserNotification);
                }
            }
            else
            {
                // A target that does not exist or is inactive is fatal, but checking goes on so
                // that further messages can also be collected.
                if (!IsUnderdrainTargetIDActive(lIDData.LIDUnderdrainOutflowElementID))
                {
                    exceptionUserNotification = new CalculationUserNotification(
                          701
                        , NotificationLevel.Error
                        , MessageKeys.ParamMismatch.ToString()
                        , "HydrologyValidationSource"
                        , this.ID
                        , 36105.ToString()
                        , this.DomainDataSet.ScenarioManager.ActiveScenarioID
                        , new[] { TextManager.Current["Hydrologic_LIDUnderdrainOutflowElementID"] });
                    this.FatalErrorMessages.Add(exceptionUserNotification);
                }

                // The runoff-method checks below apply only when the target's element type ID is 6
                // and the LID has a positive owner; the target ID is then read as a catchment.
                int typeID = DomainDataSet.DomainElementTypeID(lIDData.LIDUnderdrainOutflowElementID);
                if (typeID == 6)
                {
                    if (lIDData.OwnerID > 0)
                    {
                        var underdrainOwnerCatchmentRunoffType = GetRunoffMethodOfCatchment(lIDData.LIDUnderdrainOutflowElementID);
                        // The unsupported-method check comes first, so a target using another
                        // method gets only that message. For example, a parent using SWMM_EPA with
                        // an Overland target passes the first test and fails the second with a
                        // mismatch.
                        if (IsSupportedRunoffMethod(underdrainOwnerCatchmentRunoffType) == false)
                        {
                            exceptionUserNotification = new CalculationUserNotification(
                                  701
                                , NotificationLevel.Error
                                , MessageKeys.UnsupportedUnderdrainTarget.ToString()
                                , "HydrologyValidationSource"
                                , this.ID
                                , 36105.ToString()
                                , this.DomainDataSet.ScenarioManager.ActiveScenarioID
                                , new[] { TextManager.Current["Hydrologic_LIDUnderdrainOutflowElementID"] });
                            this.FatalErrorMessages.Add(exceptionUserNotification);
                        }
                        else if (underdrainOwnerCatchmentRunoffType != parentCatchmentRunoffType)
                        {
                            exceptionUserNotification = new CalculationUserNotification(
                                  701
                                , NotificationLevel.Error
                                , MessageKeys.MismatchStandaloneConnectedOwnerCatchmentRunoffMethods.ToString()
                                , "HydrologyValidationSource"
                                , this.ID
                                , 36105.ToString()
                                , this.DomainDataSet.ScenarioManager.ActiveScenarioID
                                , new[] { TextManager.Current["Hydrologic_LIDUnderdrainOutflowElementID"] });
                            this.FatalErrorMessages.Add(exceptionUserNotification);
                        }
                    }
                }
            }

            // Warns when outflow is not sent to the pervious area under any parent method other
            // than SWMM_EPA. For example, Overland with the flag false warns, while SWMM_EPA with
            // the flag false does not.
            if (lIDData.SendOutflowToPerviousArea == false && parentCatchmentRunoffType != RunoffMethodTypeEnum.SWMM_EPA)
            {
                exceptionUserNotification = new CalculationUserNotification(
                          701
                        , NotificationLevel.Warning
                        , MessageKeys.LIDOutflowToPerviousAreaIssue.ToString()
                        , "HydrologyValidationSource"
                        , this.ID
                        , 36105.ToString()
                        , this.DomainDataSet.ScenarioManager.ActiveScenarioID
                        , new[] { TextManager.Current["Hydrologic_LIDUnderdrainOutflowElementID"] });
                this.WarningMessages.Add(exceptionUserNotification);
            }
        }

        /// <summary>
        /// The existence check comes first, so IDs missing from the data set return false before
        /// any element manager is looked up by their type.
        /// </summary>
        private bool IsUnderdrainTargetIDActive(int underdrainTargetElementID)
        {
            bool doesBaseIDExist = DomainDataSet.Exists(underdrainTargetElementID);

            if (doesBaseIDExist == false)
            {
                return false;
            }

            // The manager is chosen by the target's own element type, so any element type that has
            // the "HMIActiveTopologyIsActive" field can be checked.
            IDomainElementManager domainElementManager = this.DomainDataSet.DomainElementManager(this.DomainDataSet.DomainElementTypeID(underdrainTargetElementID));
            IField field = domainElementManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
            return (bool)field.GetValue(underdrainTargetElementID);
        }

        /// <summary>
        /// Works for any element whose type manager has the "RunoffMethodType" field in the
        /// "Hydrologic" group; the stored value is unboxed straight to the enumeration.
        /// </summary>
        private RunoffMethodTypeEnum GetRunoffMethodOfCatchment(int catchmentID)
        {
            IDomainElementManager domainElementManager = this.DomainDataSet.DomainElementManager(this.DomainDataSet.DomainElementTypeID(catchmentID));
            IField field = domainElementManager.DomainElementField("RunoffMethodType", "Hydrologic");
            return (RunoffMethodTypeEnum)field.GetValue(catchmentID);
        }

        /// <summary>
        /// Only these two methods are accepted for a catchment that receives an underdrain; every
        /// other value counts as unsupported.
        /// </summary>
        private bool IsSupportedRunoffMethod(RunoffMethodTypeEnum runoffMethod)
        {
            return (runoffMethod == RunoffMethodTypeEnum.Overland
                || runoffMethod == RunoffMethodTypeEnum.SWMM_EPA);
        }

        #endregion

        #region Class Property Declarations

        /// <summary>
        /// Precondition: the cache given to the constructor must implement
        /// IStormSewerDataLoaderCache, since the `as` cast gives null otherwise and ReadDataImpl
        /// then fails at its first cache call.
        /// </summary>
        private IStormSewerDataLoaderCache StormSewerDataLoaderCache
        {
            get
            {
                return this.DataLoaderCache as IStormSewerDataLoaderCache;
            }
        }
        #endregion
    }
}
