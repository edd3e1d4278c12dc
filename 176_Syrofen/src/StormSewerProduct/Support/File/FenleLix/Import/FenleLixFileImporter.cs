/*
 * Imports a FenleLix SWS file into a project's domain data set. ImportFile reads the file and
 * turns its pipes into lists of manholes, outfalls, conduits and catchments. It then creates those
 * elements through the element importers and finally writes calculation options and a new storm
 * event group into the active scenario. A single validation manager, built for the active
 * scenario, is shared by the file reader and every element importer, and its notifications are
 * exposed after the import. ImportFile must run before the other methods, because they read the
 * data set, file and processed data that it stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.FenleLix.Domain.SWS;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Application;
using Syrofen.Support.Units;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.StormSewer.Library.StormEvents;
using Syrofen.StormSewerProduct.Support.File.FenleLix.Data;

namespace Syrofen.StormSewerProduct.Support.File.FenleLix.Import
{
    public class FenleLixFileImporter
    {
        /// <summary>
        /// Support element type ID used for every storm event group lookup in this class.
        /// </summary>
        private const int StormEventGroupSupportElementType = 105;
        /// <summary>
        /// Value written to the new group's StormEventGroupType field.
        /// </summary>
        private const int UKStandardEventGroupType = 100;

        private IDomainDataSet _DataSet;
        private FenleLixSWSFile _CurrentFile;
        private FenleLixDomainData _DomainData;
        private FenleLixImportValidationManager _ValidationManager;
        private IProgressIndicator _ProgressIndicator;
        private IDomainProject _currentProject;

        public FenleLixFileImporter(IProgressIndicator progressIndicator)
        {
            _ProgressIndicator = progressIndicator;
        }

        public FenleLixFileImporter()
            : this(new NullProgressIndicator())
        {
        }

        /// <summary>
        /// Returns true when every step finishes. Any failure is rethrown to the caller rather than
        /// reported as false. Elements are created before the calculation options and storm data
        /// are written.
        /// </summary>
        public bool ImportFile(string filePath, IDomainProject project)
        {
            bool successfulImport = true;
            try
            {
                this._currentProject = project;
                _DataSet = _currentProject.DomainDataSet;
                // The validation manager must exist before GenerateDomainData, because the file
                // reader is constructed with it.
                this._ValidationManager = new FenleLixImportValidationManager(this._DataSet, this._DataSet.ScenarioManager.ActiveScenarioID);
                GenerateDomainData(filePath);

                ExportNodes();
                ExportPipes();
                ExportCatchments();
                ExportCalcOptions();
            }
            catch (Syrofen.FenleLix.Maps.SWSToBentley.FenleLixImportInvalidFileFormat invalidFormat)
            {
                successfulImport = false;
                throw invalidFormat;
            }
            catch (Exception ex)
            {
                successfulImport = false;
                throw ex;
            }
            return successfulImport;
        }

        private void GenerateDomainData(string filePath)
        {
            _ProgressIndicator.AddTask("Reading file: " + filePath);
            _ProgressIndicator.IncrementTask();
            _ProgressIndicator.BeginTask(1);
            
            FenleLixFileReader ml = new FenleLixFileReader(this._ValidationManager);
            this._CurrentFile = ml.ReadFile(filePath);

            FenleLixPipeProcessor pipeProcessor = new FenleLixPipeProcessor(this._CurrentFile);
            // The pipe processor builds the manhole, outfall, conduit and catchment lists from the
            // parsed file and its pipes, and every later export step reads from this result.
            this._DomainData = pipeProcessor.ProcessPipes(this._CurrentFile.Pipes.Cast<FenleLixPipe>().ToList());
            _ProgressIndicator.EndTask();
        }



        private void ExportNodes()
        {
            // Manholes and outfalls use the same progress indicator and validation manager as
            // every other importer.
            FenleLixManholeImporter manholeCreator = new FenleLixManholeImporter(_DataSet, _ProgressIndicator, _ValidationManager);
            manholeCreator.ImportDomainElements(_DomainData.Manholes);
            FenleLixOutfallImporter outfallCreator = new FenleLixOutfallImporter(_DataSet, _ProgressIndicator, _ValidationManager);
            outfallCreator.ImportDomainElements(_DomainData.Outfalls);
        }

        private void ExportPipes()
        {
            FenleLixConduitImporter conduitCreator = new FenleLixConduitImporter(_DataSet, _ProgressIndicator, _ValidationManager);
            conduitCreator.ImportDomainElements(_DomainData.Conduits);
        }

        private void ExportCatchments()
        {
            FenleLixCatchmentImporter catchmentCreator = new FenleLixCatchmentImporter(_DataSet, _ProgressIndicator, _ValidationManager);
            catchmentCreator.ImportDomainElements(_DomainData.Catchments);
        }

        private void ExportCalcOptions()
        {
            SetEngineType();
            SetRoughnessMethod();
            SetStormData();
        }

        private void SetEngineType()
        {
            // The engine is looked up by name in the data set type and stored by its numeric ID.
            int defaultEngine = _DataSet.DomainDataSetType().NumericalEngineType("GVFEngine").Id;
            SetCalcOptionsValue("HmiActiveSubNumericalEngine", defaultEngine);
        }

        private void SetRoughnessMethod()
        {
            // Both friction settings come from the file as enum values and are written as ints.
            SetCalcOptionsValue("HmFrictionMethod", (int)_CurrentFile.GravityFrictionMethod);
            SetCalcOptionsValue("DarcyFrictionFactorMethod", (int)_CurrentFile.FrictionFactorMethod);
        }

        private void SetStormData()
        {
            // The group must exist before its event collection is initialised, and the collection
            // must be filled before a return period can be matched to one of its rows.
            int stormEventGroupID = SetStormEventGroupData();
            InitStormEventsCollection(stormEventGroupID);
            AssignGlobalStormEvent(stormEventGroupID);
        }

        private void InitStormEventsCollection(int stormEventGroupID)
        {
            // Reads the collection held in the new group's StormEventsCollection field and passes
            // it by ref to the library, which initialises the group's storm events.
            IIDFCollectionFieldListManager rowCollection = (_DataSet.SupportElementManager(StormEventGroupSupportElementType).SupportElementField("StormEventsCollection") as IEditField)
                    .GetValue(stormEventGroupID) as IIDFCollectionFieldListManager;
            StormEventLibrary.InitializeUKStormEventGroup(_currentProject, stormEventGroupID, false, false, null, ref rowCollection);
        }

        private int SetStormEventGroupData()
        {
            // Creates the group and fills its type, R, M560 and location fields from the file's
            // calculation options, then returns the new group's ID.
            ISupportElementManager stormManager = _DataSet.SupportElementManager(StormEventGroupSupportElementType);
            int stormGroupID = stormManager.Add();
            IEditField typeField = stormManager.SupportElementField("StormEventGroupType") as IEditField;
            typeField.SetValue(stormGroupID, UKStandardEventGroupType);

            IEditField rField = _DataSet.SupportElementManager(StormEventGroupSupportElementType).SupportElementField("UKStandardType_R") as IEditField;
            double rValue = (double)_CurrentFile.CalcOptions.GetCalcOptionValue(FenleLixCalcOptionType.RatioR);
            (rField as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;
            rField.SetValue(stormGroupID, rValue);

            IEditField mField = _DataSet.SupportElementManager(StormEventGroupSupportElementType).SupportElementField("UKStandardType_M560") as IEditField;
            (mField as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
            double mValue = (double)_CurrentFile.CalcOptions.GetCalcOptionValue(FenleLixCalcOptionType.M560);
            mField.SetValue(stormGroupID, mValue);

            int region = (int)_CurrentFile.CalcOptions.GetCalcOptionValue(FenleLixCalcOptionType.Region);
            IEditField locField = _DataSet.SupportElementManager(StormEventGroupSupportElementType).SupportElementField("UKStandardLocation") as IEditField;
            // The file's region is stored one lower, so a region of 1 becomes location 0.
            locField.SetValue(stormGroupID, region - 1);
            return stormGroupID;
        }

        /// <summary>
        /// Returns the first row whose return event equals returnPeriodYears, measured in years, or
        /// -1 when no row matches. The filter uses EqualTo, so 30.0 finds a row only if that row
        /// holds exactly 30 years.
        /// </summary>
        private int GetRowForReturnPeriod(int stormEventGroupID, double returnPeriodYears)
        {
            int selectedRow = -1;
            ICollectionFieldListManager rowCollection = (_DataSet.SupportElementManager(StormEventGroupSupportElementType)
                .SupportElementField("StormEventsCollection") as IEditField)
                .GetValue(stormEventGroupID) as ICollectionFieldListManager;
            IUnitizedField field = rowCollection.Field("StormEventsCollection_ReturnEvent") as IUnitizedField;
            // The working unit is set to years before filtering, so the comparison value is read
            // in years.
            field.WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;
            FilterContextCollection filter = new FilterContextCollection();
            filter.Add(field, ComparisonOperator.EqualTo, returnPeriodYears);
            HmIDCollection matchingRows = ((ISelectableManager)rowCollection).SelectElementIDs(new SortContextCollection(), filter) as HmIDCollection;
            if(matchingRows.Count > 0)
            {
                selectedRow = matchingRows[0];
            }
            return selectedRow;
        }

        private void AssignGlobalStormEvent(int stormEventGroupID)
        {
            double returnPeriod = (double)_CurrentFile.CalcOptions.GetCalcOptionValue(FenleLixCalcOptionType.Return_Period);
            int row = GetRowForReturnPeriod(stormEventGroupID, returnPeriod);
            // When no row matches, the global storm event is left unset.
            if (row < 0)
            {
                return;
            }
            ICollectionFieldListManager rowCollection = (_DataSet.SupportElementManager(StormEventGroupSupportElementType)
                .SupportElementField("StormEventsCollection") as IEditField)
                .GetValue(stormEventGroupID) as ICollectionFieldListManager;
            object stormGuid = (rowCollection.Field("StormEventsCollection_StormIdentifier") as IEditField).GetValue(row);
            // Only a string identifier is used; any other value leaves the alternative unchanged.
            if (stormGuid != null && stormGuid is String)
            {
                String stormGuidString = stormGuid as String;
                // The identifier goes to the SystemStormEventID system record of the active
                // scenario's RainfallRunoff alternative.
                IScenario scenario = _DataSet.ScenarioManager.Element(_DataSet.ScenarioManager.ActiveScenarioID) as IScenario;
                IAlternativeManager runoffManager = _DataSet.AlternativeManager("RainfallRunoff");
                int runoffAltID = scenario.AlternativeID("RainfallRunoff");
                (runoffManager.SystemRecordField("SystemStormEventID") as IEditField).SetValue(runoffAltID, stormGuidString);

                IEditField returnPeriodField = rowCollection.Field("StormEventsCollection_ReturnEvent") as IEditField;
                (returnPeriodField as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;
                // Writes the file's return period back onto the matched row, in years.
                returnPeriodField.SetValue(row, returnPeriod);
            }
        }

        private void SetCalcOptionsValue(string fieldName, object val)
        {
            GetCalcOptionsField(fieldName).SetValue(CalcOptionsID, val);
        }

        private IEditField GetCalcOptionsField(string fieldName)
        {
            // Calculation options always come from the IxsalioProductEngine options of the active
            // scenario.
            return _DataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField(fieldName) as IEditField;
        }

        /// <summary>
        /// -1 marks the ID as not yet looked up. CalcOptionsID fills it from the active scenario on
        /// first access and keeps it after that.
        /// </summary>
        Int32 _CalcOptionsID = -1;

        private Int32 CalcOptionsID
        {
            get
            {
                if (_CalcOptionsID == -1)
                {
                    IScenario scenario = _DataSet.ScenarioManager.Element(_DataSet.ScenarioManager.ActiveScenarioID) as IScenario;
                    _CalcOptionsID = scenario.CalculationOptionsID("IxsalioProductEngine");
                }
                return _CalcOptionsID;
            }
        }

        /// <summary>
        /// Reads the validation manager created by ImportFile, so it is only usable after
        /// ImportFile has been called.
        /// </summary>
        public IEnumerable<IUserNotification> NotificationsGenerated
        {
            get { return this._ValidationManager.Notifications; }
        }
    }
}
