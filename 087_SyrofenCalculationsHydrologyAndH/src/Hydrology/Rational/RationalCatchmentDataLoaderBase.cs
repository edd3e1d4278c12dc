/*
 * Shared base for rational-method catchment loaders. Derived classes supply the catchment object
 * through NewCatchment and the data type through GetCatchmentDataType. ReadDataImpl loads the
 * storm rainfall first. It then loads the time of concentration, either from the advanced Tc table
 * or as one user-defined value, and last the C-area table. Each step is handed to a dedicated
 * helper loader that fills the catchment in place.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydrology;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.Rational;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Common.Hydrology;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Common.TimeOfConcentration;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Rainfall;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydrology.Rational
{
    public abstract class RationalCatchmentDataLoaderBase : CatchmentDataLoaderBase
    {
        /// <summary>
        /// This key selects the storm event entry in the rainfall-runoff system record.
        /// </summary>
        protected const string SystemStormEventID = "SystemStormEventID";

        #region Constructors

        public RationalCatchmentDataLoaderBase(int ownerId, int id, IDataLoaderFactory dataReader, IDomainDataSet domainDataSet, INumericalEngineInput engineInput,
            IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, dataReader, domainDataSet, engineInput, dataLoaderCache) { }

        #endregion

        #region Methods

        protected abstract DataType GetCatchmentDataType();

        public override CalculationType GetCalculationType()
        {
            return CalculationType.Hydrograph;
        }

        public override void IncrementCalculationCount(ICalculationTypeConfiguration configuration)
        {
            // Both the nSCSuh counter and the hydrograph count are raised once per catchment.
            configuration.nSCSuh++;
            configuration.IncrementCountFor(CalculationType.Hydrograph);
        }

        /// <summary>
        /// By default there is one header, carrying the type that the derived class reports.
        /// </summary>
        public override IList<IDataHeader> ReadHeaders(params object[] args)
        {
            IList<IDataHeader> dataSetHeaders = new List<IDataHeader>();
            dataSetHeaders.Add(new DataHeader(GetCatchmentDataType(), DataTypeCategory.NetworkElement, ElementType.Catchment,
                OwnerID, ID, Label, string.Empty));

            return dataSetHeaders;
        }

        protected override IHHElement ReadDataImpl(params object[] args)
        {
            // NewCatchment must return a RationalCatchmentBase. Any other type gives null here
            // through the "as" cast.
            RationalCatchmentBase catchment = NewCatchment() as RationalCatchmentBase;

            // Rainfall is loaded first because the advanced Tc load below reads
            // LocalStormEvent.Rainfall.
            this.LoadRainfall(catchment);

            if ((TCInputTypeEnum)this.GetDomainElementValue(ModelTypes.Catchment, AlternativeTypes.Hydrologic,
                "TcComputeType", ID) == TCInputTypeEnum.Advanced)
            {
                // If the storm's rainfall is not an IIntensityRainfallCurve, the "as" cast passes
                // null to the Tc loader.
                LoadTimeOfConcentration(catchment.TimeOfConcentration, "TcDataList",
                    catchment.LocalStormEvent.Rainfall as IIntensityRainfallCurve);
            }
            else
            {
                // Any Tc input type other than Advanced takes the single user-entered value.
                LoadUserDefinedTc(catchment);
            }
                

            this.LoadCAreaDataCollection(catchment, catchment.CArea, "CAreaCollection",
                "CAreaCollection_Description", "CAreaCollection_Area",
                "CAreaCollection_CCoefficient");

            return catchment;
        }

        protected virtual void LoadUserDefinedTc(RationalCatchmentBase catchment)
        {
            // The user-entered Tc is read in hours and stored as one UserDefined method in the
            // catchment's Tc collection.
            var tc = this.GetDomainElementDoubleValue(ModelTypes.Catchment, AlternativeTypes.Hydrologic, "Hydrologic_TimeOfConcentration",
                ID, Syrofen.Support.Units.UnitConversionManager.UnitIndex.Hours);

            var userDefined = catchment.TimeOfConcentration.AddTcMethod(TcMethodTypeEnum.UserDefined) as IUserDefinedTcMethod;
            userDefined.Tc = tc;
        }

        protected virtual void LoadTimeOfConcentration(ITimeOfConcentrationCollection tOfC, string fieldName, IIntensityRainfallCurve rainfallCurve)
        {
            var tcList = this.GetDomainElementValue(ModelTypes.Catchment, AlternativeTypes.Hydrologic,
                fieldName, this.ID) as ICollectionFieldListManager;

            var dataLoader = new TimeOfConcentrationDataLoader(DomainDataSet, this.EngineInput);
            dataLoader.LoadTimeOfConcentration(tOfC, ID, tcList, rainfallCurve);
        }

        protected virtual bool LoadCAreaDataCollection(RationalCatchmentBase catchment, ICAreaDataCollection cArea,
            string fieldName, string descFieldName, string areaFieldName, string cFieldName)
        {
            var dataloader = new CAreaDataLoader(DomainDataSet, this.EngineInput);

            var cList = this.GetDomainElementValue(ModelTypes.Catchment, AlternativeTypes.Hydrologic,
                fieldName, this.ID) as ICollectionFieldListManager;

            dataloader.LoadCArea(cArea, cList, descFieldName, areaFieldName, cFieldName);

            // This method returns true in every case; it does not report whether the load
            // succeeded.
            return true;
        }
        #endregion

        #region RainfallDelete

        protected override void LoadRainfall(CatchmentBase catchment)
        {
            var dataLoader = new RainfallDataLoader(DomainDataSet, EngineInput);

            string rainfallID = (string)EngineInput.GetSystemRecordValue(
                SystemRecordType.RainfallRunoff, SystemStormEventID);

            // The OUTERR header tagged with RunoffNetworkType.Rational is used to pick the
            // rainfall loader from the factory.
            var dataSetHeader = new DataHeader(DataType.OUTERR, 0, 0, string.Empty, string.Empty);
            dataSetHeader.Tag = RunoffNetworkType.Rational;
            var loader = DataReader.GetDataLoader(dataSetHeader);

            catchment.IsLocalRainfall = true; // to match legacy behavior.
            // The storm event comes from that loader, read with the current IsValidating flag.
            catchment.LocalStormEvent = loader.ReadData(IsValidating) as IStormEvent;
        }

        #endregion
    }
}
