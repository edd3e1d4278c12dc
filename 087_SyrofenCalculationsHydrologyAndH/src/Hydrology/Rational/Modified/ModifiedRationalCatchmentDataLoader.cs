/*
 * Loads a modified rational catchment for the solver. It extends the rational base with outflow
 * criteria, predeveloped data, a target flow and storage-estimation settings. ReadHeaders lists
 * which data sets the catchment produces, and that list depends on the outflow criteria and the Tc
 * input type. ReadDataImpl first lets the base build the catchment with its rainfall,
 * post-development Tc and C-area. It then adds either the predeveloped Tc and C-area or the
 * user-defined target and C adjustment. ValidateCriticalData loads the storm rainfall and checks
 * each part. It runs inside a normal read, or from ValidateImpl after a read done while
 * validating.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.Rational;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.Rational.Modified;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Rainfall;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydrology.Rational.Modified
{
    public class ModifiedRationalCatchmentDataLoader : RationalCatchmentDataLoaderBase
    {
        #region Constructors

        public ModifiedRationalCatchmentDataLoader(int ownerId, int id, IDataLoaderFactory dataReader, IDomainDataSet domainDataSet, INumericalEngineInput engineInput,
            IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, dataReader, domainDataSet, engineInput, dataLoaderCache) { }


        #endregion

        #region Methods

        /// <summary>
        /// The order of the headers is fixed: the catchment header first, then the PRE headers,
        /// then the POST headers. Their count is between two and five.
        /// </summary>
        public override IList<IDataHeader> ReadHeaders(params object[] args)
        {
            IList<IDataHeader> dataSetHeaders = new List<IDataHeader>();

            IDataHeader dataSetHeader = null;

            dataSetHeader = new DataHeader(DataType.FRMRATNETMOD, DataTypeCategory.NetworkElement, ElementType.Catchment,
              OwnerID, ID, Label, string.Empty);
            dataSetHeaders.Add(dataSetHeader);

            // The PRE runoff-coefficient and PRE Tc headers are added only for predeveloped
            // outflow criteria.
            if ((OutflowCriteriaType)this.GetDomainElementValue(ModelTypes.Catchment, AlternativeTypes.Hydrologic,
                "OutflowCriteria", ID) == OutflowCriteriaType.Predeveloped)
            {
                dataSetHeader = new DataHeader(DataType.FRMRNFC, DataTypeCategory.NetworkElement,
                    ElementType.Catchment, OwnerID, ID, Label, "PRE");
                dataSetHeaders.Add(dataSetHeader);

                dataSetHeader = new DataHeader(DataType.FRMTCCALC, DataTypeCategory.NetworkElement,
                    ElementType.Catchment, OwnerID, ID, Label, "PRE");
                dataSetHeaders.Add(dataSetHeader);
            }

            // The POST runoff-coefficient header is always present.
            dataSetHeader = new DataHeader(DataType.FRMRNFC, DataTypeCategory.NetworkElement,
                ElementType.Catchment, OwnerID, ID, Label, "POST");
            dataSetHeaders.Add(dataSetHeader);

            // A predeveloped catchment with advanced Tc yields five headers: catchment, PRE
            // runoff, PRE Tc, POST runoff and POST Tc. A user-defined outflow with user-entered Tc
            // yields two.
            if ((TCInputTypeEnum)this.GetDomainElementValue(ModelTypes.Catchment, AlternativeTypes.Hydrologic,
                              "TcComputeType", ID) == TCInputTypeEnum.Advanced)
            {
                dataSetHeader = new DataHeader(DataType.FRMTCCALC, DataTypeCategory.NetworkElement,
                    ElementType.Catchment, OwnerID, ID, Label, "POST");
                dataSetHeaders.Add(dataSetHeader);
            }


            return dataSetHeaders;
        }

        protected override IHHElement ReadDataImpl(params object[] args)
        {
            // The base read creates the object through NewCatchment, which returns a
            // ModifiedRationalCatchment, so this cast gets an object. The base has already loaded
            // the rainfall, Tc and C-area.
            ModifiedRationalCatchment catchment = base.ReadDataImpl() as ModifiedRationalCatchment;

            catchment.OutflowCriteria = (OutflowCriteriaType)this.GetDomainElementValue(ModelTypes.Catchment, AlternativeTypes.Hydrologic,
                "OutflowCriteria", ID);
            if (catchment.OutflowCriteria == OutflowCriteriaType.Predeveloped)
            {
                // The predeveloped Tc uses the same local storm rainfall that the base loaded,
                // cast to an intensity curve.
                LoadTimeOfConcentration(catchment.PreTimeOfConcentration, "PreTcDataList",
                catchment.LocalStormEvent.Rainfall as IIntensityRainfallCurve);

                LoadCAreaDataCollection(catchment, catchment.PreCArea, "PreCAreaCollection",
                    "PreCAreaCollection_Description", "PreCAreaCollection_Area",
                    "PreCAreaCollection_CCoefficient");
            }
            else
            {
                // In the non-predeveloped case, the target flow is read in cfs.
                catchment.Target = this.GetDomainElementDoubleValue(ModelTypes.Catchment, AlternativeTypes.Hydrologic,
                    "UserDefinedType_Target", ID, UnitConversionManager.UnitIndex.CubicFeetPerSecond);

                catchment.CAdjustment = this.GetDomainElementDoubleValue(ModelTypes.Catchment, AlternativeTypes.Hydrologic,
                "UserDefinedType_CAdjustment", ID, UnitConversionManager.UnitIndex.UnitlessUnit);

                // A stored adjustment of 0 is treated as 1, so the C values are left unchanged.
                // Any other value, including a negative one, is kept.
                if (catchment.CAdjustment == 0)
                {
                    catchment.CAdjustment = 1;
                }
            }

            catchment.MethodType = (StorageEstimationMethodType)this.GetDomainElementValue(ModelTypes.Catchment, AlternativeTypes.Hydrologic,
                "StorageEstimationMethod", ID);
            catchment.UserDefinedTD = (bool)this.GetDomainElementValue(ModelTypes.Catchment, AlternativeTypes.Hydrologic,
                "ModRatMethodType_UserDefinedTD", ID);
            // The critical duration is read in hours even when UserDefinedTD is false. It is
            // checked only when that flag is set.
            catchment.UserDefinedCriticalTD = this.GetDomainElementDoubleValue(ModelTypes.Catchment, AlternativeTypes.Hydrologic,
                "ModRatMethodType_UserDefinedCriticalTD", ID, UnitConversionManager.UnitIndex.Hours);

            // While IsValidating is set, ValidateImpl calls ValidateCriticalData after the read.
            // Skipping it here keeps the same checks from being added a second time.
            if (!IsValidating)
            {
                ValidateCriticalData(catchment);
            }

            return catchment;
        }

        protected override void ValidateImpl(bool isComputing)
        {
            // The read comes first so that ValidateCriticalData has a filled catchment to check.
            ICatchmentModifiedRational catchment = base.ReadData() as ICatchmentModifiedRational;
            ValidateCriticalData(catchment);

        }

        protected override ICatchment NewCatchment()
        {
            return new ModifiedRationalCatchment(OwnerID, ID);
        }

        protected override DataType GetCatchmentDataType()
        {
            return DataType.FRMRATNETMOD;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Collects all pre-calculation errors for the catchment. These cover the storm rainfall,
        /// either the predeveloped data or the target, the post-development C-area and Tc, and the
        /// critical duration.
        /// </summary>
        private void ValidateCriticalData(ICatchmentModifiedRational catchment)
        {
            var rainDataLoaer = new RainfallDataLoader(DomainDataSet, EngineInput);
            // The storm event ID comes from the rainfall-runoff system record and is trimmed
            // before it is used as a lookup key.
            var rainFallId = ((string)EngineInput.GetSystemRecordValue(SystemRecordType.RainfallRunoff,
                SystemStormEventID)).Trim();

            rainDataLoaer.LoadRainfall(rainFallId, false, true, ElementType.Catchment, ID, EngineInput.ActiveScenario,
                "NetworkStormEventNotSpecified");

            // Only the notifications are taken from this rainfall load; the loaded rainfall itself
            // is not used here.
            AddMessages(rainDataLoaer.UserNotifications);

            if (catchment.OutflowCriteria == OutflowCriteriaType.Predeveloped)
            {
                var preCArea = catchment.PreCArea;
                AddMessages(preCArea.Validate(Syrofen.Support.Support.TextManager.Current["PreCAreaCollection"], ElementType.Catchment, ID,
                    EngineInput.ActiveScenario));
                

                var preTcs = catchment.PreTimeOfConcentration;
                AddMessages(preTcs.Validate(ElementType.Catchment, ID, EngineInput.ActiveScenario));
            }
            else

            {
                // Only a negative target is an error. A target of 0 cfs passes.
                if (catchment.Target < 0)
                {
                    AddUserNotification(ElementType.Catchment,
                    NotificationLevel.Error,
                    "CatchmentModRatTargetInvalid",
                    "PreCalculationSource",
                    ID,
                    DomainDataSet.ScenarioManager.ActiveScenarioID,
                    new object[] { 
                                        catchment.Target,
                                        0d
                                        },
                    new Unit[] {
                                            Unit.CFS, 
                                            Unit.CFS
                                            },
                    new string[] {
                                        "flow", 
                                        "flow"
                                        },
                    -1);
                }
            }

            // The post-development C-area and Tc are validated for both outflow criteria.
            AddMessages(catchment.CArea.Validate(Syrofen.Support.Support.TextManager.Current["CAreaCollection"], ElementType.Catchment, ID,
                EngineInput.ActiveScenario));
            AddMessages(catchment.TimeOfConcentration.Validate(ElementType.Catchment, ID, EngineInput.ActiveScenario));


            // For example, a critical duration of 0 h is an error only when UserDefinedTD is true.
            // With the flag off, any value passes.
            if (catchment.UserDefinedTD && (catchment.UserDefinedCriticalTD <= 0))
            {
                AddUserNotification(ElementType.Catchment,
                NotificationLevel.Error,
                "CatchmentModRatUserDefinedTDInvalid",
                "PreCalculationSource",
                ID,
                DomainDataSet.ScenarioManager.ActiveScenarioID,
                new object[] { 
                                        catchment.UserDefinedCriticalTD,
                                        0d
                                        },
                new Unit[] {
                                            Unit.Hours, 
                                            Unit.Hours
                                            },
                new string[] {
                                        "time_extended", 
                                        "time_extended"
                                        },
                    -1);
            }
        }

        /// <summary>
        /// Copies each notification, in order, into this loader's own notification list.
        /// </summary>
        private void AddMessages(IList<IUserNotification> notifications)
        {
            for(int i = 0; i < notifications.Count; i++)
            {
                AddUserNotification(notifications[i]);
            }
        }

        #endregion
    }
}
