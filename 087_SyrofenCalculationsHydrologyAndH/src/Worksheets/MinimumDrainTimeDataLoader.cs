/*
 * Loads a minimum-drain-time worksheet and validates it. The worksheet holds an elevation, a
 * start/increment/end time range, one pond reference and one outlet-structure reference.
 * ReadDataImpl builds the worksheet from support-element fields and resolves a label for each
 * reference that EngineInput recognises. ReadHeaders returns a header for each valid reference,
 * followed by the headers of the loader that DataReader supplies for it. Validation checks the
 * time range and then each reference in turn, handing a valid reference to its own loader and
 * merging that loader's fatal and warning messages into this one's.
 */
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Worksheets;
using Syrofen.Calculations.HHSolver.Domain.Library;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Worksheets
{
    /// <summary>
    /// Needs the IDataLoaderFactory from the constructor, because both header reading and
    /// validation delegate to per-reference loaders obtained from it.
    /// </summary>
    public class MinimumDrainTimeDataLoader : HHDomainElementLoaderBase
    {
        /// <summary>
        /// Passed as the element type ID whenever the pond's label is looked up or its DataHeader
        /// is built.
        /// </summary>
        private const int PondElementTypeID = 7;
        /// <summary>
        /// Passed as the element type ID whenever the outlet structure's label is looked up or its
        /// DataHeader is built.
        /// </summary>
        private const int OutletStructureElementTypeID = 2;

        #region Constructors

        /// <summary>
        /// The id is passed to the base constructor twice.
        /// </summary>
        public MinimumDrainTimeDataLoader(int id, IDomainDataSet domainDataSet, IDataLoaderFactory dataReader, INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
            : base(id, id, domainDataSet, engineInput, dataLoaderCache)
        {
            DataReader = dataReader;
        }
                
        #endregion

        public override CalculationType GetCalculationType()
        {
            return CalculationType.Other;
        }

        public override void IncrementCalculationCount(ICalculationTypeConfiguration configuration)
        {
            configuration.IncrementCountFor(CalculationType.Other);
            // On top of the Other count, a worksheet also adds one to nPond.
            configuration.nPond++;
        }

        #region Public Methods

        /// <summary>
        /// Each valid reference is added as its own header, then its loader is asked to ReadData
        /// and its headers are appended. With both references valid, the list is: pond header, the
        /// pond loader's headers, outlet header, the outlet loader's headers. With neither valid,
        /// the list is empty.
        /// </summary>
        public override IList<IDataHeader> ReadHeaders(params object[] args)
        {
            List<IDataHeader> retVal = new List<IDataHeader>();

            int pondId = GetSupportElementReferencedID("MinDrainTime", "MinDrainTime_PondID", ID);
            string pondLabel = string.Empty;

            // The label is fetched only for a positive ID that EngineInput accepts; otherwise the
            // header carries an empty label.
            if (pondId > 0 && EngineInput.IsValidElementID(ModelingElementType.DomainElement, pondId))
            {
                pondLabel = (string)EngineInput.GetModelingElementFieldValue("Label", ModelingElementType.DomainElement, PondElementTypeID, pondId);
            }

            int outStructId = GetSupportElementReferencedID("MinDrainTime", "MinDrainTime_OutletStructureID", ID);
            string outStructLabel = string.Empty;

            if (outStructId > 0 && EngineInput.IsValidElementID(ModelingElementType.SupportElement, outStructId))
            {
                outStructLabel = (string)EngineInput.GetModelingElementFieldValue("Label", ModelingElementType.SupportElement, OutletStructureElementTypeID, outStructId);
            }

            IDataHeader pondHeader = new DataHeader(DataType.FRMNODEPOND, (int)ModelingElementType.DomainElement, PondElementTypeID, ID, pondId, pondLabel, string.Empty);
            IDataHeader outStructHeader = new DataHeader(DataType.FRMOUTLETS, (int)ModelingElementType.SupportElement, OutletStructureElementTypeID, ID, outStructId, outStructLabel, string.Empty);

            //we dont want to create a header for a pond that doesn't exist
            if (pondId != 0 && EngineInput.IsValidElementID(ModelingElementType.DomainElement, pondId))
            {
                retVal.Add(pondHeader);
                IHHDataLoader dataLoader = DataReader.GetDataLoader(pondHeader);
                // ReadData is called on the delegated loader before its ReadHeaders.
                dataLoader.ReadData();
                retVal.AddRange(dataLoader.ReadHeaders());
            }

            //we dont want to create a header for an outletstructure that doesn't exist
            if (outStructId != 0 && EngineInput.IsValidElementID(ModelingElementType.SupportElement, outStructId))
            {
                retVal.Add(outStructHeader);
                IHHDataLoader dataLoader = DataReader.GetDataLoader(outStructHeader);
                dataLoader.ReadData();
                retVal.AddRange(dataLoader.ReadHeaders());
            }

            return retVal;
        }
       

        #endregion

        #region Internal Methods

        /// <summary>
        /// Elevation is read with the Feet unit index, and the three times with the Hours unit
        /// index. The references become DataHeaders carrying this worksheet's ID and the referenced
        /// ID, and are labelled only when valid.
        /// </summary>
        protected override IHHElement ReadDataImpl(params object[] args)
        {
            MinimumDrainTimeWorksheet worksheet = (MinimumDrainTimeWorksheet)HHElementFactory.NewMinimumDrainTime(ID);
            
            worksheet.Elevation = GetSupportElementDoubleValue("MinDrainTime", "MinDrainTime_Elevation", ID, UnitConversionManager.UnitIndex.Feet);
            worksheet.StartTime = GetSupportElementDoubleValue("MinDrainTime", "MinDrainTime_StartTime", ID, UnitConversionManager.UnitIndex.Hours);
            worksheet.Increment = GetSupportElementDoubleValue("MinDrainTime", "MinDrainTime_Increment", ID, UnitConversionManager.UnitIndex.Hours);
            worksheet.EndTime = GetSupportElementDoubleValue("MinDrainTime", "MinDrainTime_EndTime", ID, UnitConversionManager.UnitIndex.Hours);

            int pondId = GetSupportElementReferencedID("MinDrainTime", "MinDrainTime_PondID", ID);
            int outStructId = GetSupportElementReferencedID("MinDrainTime", "MinDrainTime_OutletStructureID", ID);
            
            worksheet.Pond = new DataHeader(DataType.FRMNODEPOND, (int)ModelingElementType.DomainElement, PondElementTypeID, ID, pondId);
            worksheet.OutletStructure = new DataHeader(DataType.FRMOUTLETS, (int)ModelingElementType.SupportElement, OutletStructureElementTypeID, ID, outStructId);

            // Same positive-and-valid test as in ReadHeaders, so an unset (0) or unknown reference
            // keeps its default label.
            if (worksheet.Pond.ID > 0 && EngineInput.IsValidElementID(ModelingElementType.DomainElement, worksheet.Pond.ID))
            {
                worksheet.Pond.Label = (string)EngineInput.GetModelingElementFieldValue("Label", ModelingElementType.DomainElement, PondElementTypeID, worksheet.Pond.ID);
            }

            if (worksheet.OutletStructure.ID > 0 && EngineInput.IsValidElementID(ModelingElementType.SupportElement, worksheet.OutletStructure.ID))
            {
                worksheet.OutletStructure.Label = (string)EngineInput.GetModelingElementFieldValue("Label", ModelingElementType.SupportElement, OutletStructureElementTypeID, worksheet.OutletStructure.ID);
            }

            // The worksheet takes this loader's own Label.
            worksheet.Label = Label;

            // ValidateImpl reads the worksheet and then validates it itself. Skipping the checks
            // here while IsValidating is set keeps the same notifications from being added twice
            // in that pass.
            if (!IsValidating)
            {
                ValidateCriticalInput(worksheet);
            }

            return worksheet;
        }

        protected override void ValidateImpl(bool isComputing)
        {
            MinimumDrainTimeWorksheet worksheet = ReadData() as MinimumDrainTimeWorksheet;
            ValidateCriticalInput(worksheet);
        }


        /// <summary>
        /// The time range is checked first. Each reference then produces exactly one outcome: a
        /// "not specified" error for ID 0, a "not present" error for an ID EngineInput rejects, or
        /// otherwise delegation to that element's loader.
        /// </summary>
        private void ValidateCriticalInput(MinimumDrainTimeWorksheet minDrainTime)
        {
            //validate start, increment and end times
            foreach (IUserNotification userNote in ValidationLibrary.ValidateTimes(
                 NotificationSource.MinimumDrainTime, ID, DomainDataSet.ScenarioManager.ActiveScenarioID, minDrainTime.StartTime, minDrainTime.Increment, minDrainTime.EndTime))
            {
                AddUserNotification(userNote);
            }

            if (minDrainTime.Pond.ID == 0)
            {
                AddUserNotification(NotificationSource.MinimumDrainTime, NotificationLevel.Error, MessageKeys.MinimumDrainTimePondNotSpecified.ToString(), "PreCalculationSource", ID, DomainDataSet.ScenarioManager.ActiveScenarioID);
            }
            else if (!EngineInput.IsValidElementID(ModelingElementType.DomainElement, minDrainTime.Pond.ID))
            {
                AddUserNotification(NotificationSource.MinimumDrainTime, NotificationLevel.Error, MessageKeys.MinimumDrainTimePondNotPresent.ToString(), "PreCalculationSource", ID, DomainDataSet.ScenarioManager.ActiveScenarioID);
            }
            else
            {
                IHHDataLoader loader = DataReader.GetDataLoader(minDrainTime.Pond);
                // The delegated loader is asked to validate with !IsValidating. Its messages are
                // then copied in, which requires this loader's FatalErrorMessages and
                // WarningMessages to really be List instances, or the cast throws.
                loader.Validate(!IsValidating);

                ((List<IUserNotification>)FatalErrorMessages).AddRange(loader.FatalErrorMessages);
                ((List<IUserNotification>)WarningMessages).AddRange(loader.WarningMessages);
            }

            // The outlet structure follows the same three-way check as the pond, reporting under
            // the outlet-structure message keys.
            if (minDrainTime.OutletStructure.ID == 0)
            {
                AddUserNotification(NotificationSource.MinimumDrainTime, NotificationLevel.Error, MessageKeys.MinimumDrainTimeOutletStructureNotSpecified.ToString(), "PreCalculationSource", ID, DomainDataSet.ScenarioManager.ActiveScenarioID);
            }
            else if (!EngineInput.IsValidElementID(ModelingElementType.SupportElement, minDrainTime.OutletStructure.ID))
            {
                AddUserNotification(NotificationSource.MinimumDrainTime, NotificationLevel.Error, MessageKeys.MinimumDrainTimeOutletStructureNotPresent.ToString(), "PreCalculationSource", ID, DomainDataSet.ScenarioManager.ActiveScenarioID);
            }
            else
            {
                IHHDataLoader loader = DataReader.GetDataLoader(minDrainTime.OutletStructure);
                loader.Validate(!IsValidating);

                ((List<IUserNotification>)FatalErrorMessages).AddRange(loader.FatalErrorMessages);
                ((List<IUserNotification>)WarningMessages).AddRange(loader.WarningMessages);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set only in the constructor and used to obtain loaders for the pond and outlet
        /// structure.
        /// </summary>
        private IDataLoaderFactory DataReader { get; set; }

        #endregion
    }
}
