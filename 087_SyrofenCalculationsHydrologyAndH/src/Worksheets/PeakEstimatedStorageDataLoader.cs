/*
 * Builds a peak-flow estimated-storage worksheet from the stored support-element data of the
 * element with this loader's ID, and checks it for input errors. ReadDataImpl fills the
 * worksheet's option flags first, then adds one entry per row of the estimated-storage table, then
 * fills the pond dimensions. It validates the result unless a validation pass is already running.
 * The hydrograph manager captured in the constructor is shared by row loading and row validation
 * to decide whether a referenced hydrograph exists. Validation problems are added as user
 * notifications, and the worksheet is returned either way.
 */
#region Using Directives

using System;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support;
using Syrofen.Calculations.HHSolver.Domain.Support.Worksheets;
using Syrofen.Calculations.HHSolver.Domain.Worksheets;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

#endregion

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Worksheets
{
	/// <summary>
	/// Loader for one estimated-storage worksheet. The same id is passed to the base as both
	/// identifier arguments, and the loader counts toward the Other calculation type.
	/// </summary>
	public class PeakEstimatedStorageDataLoader : HHDomainElementLoaderBase
	{
		#region Constructors

		public PeakEstimatedStorageDataLoader(int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
			: base(id, id, domainDataSet, engineInput, dataLoaderCache)
		{
            // The hydrograph manager is fetched once here and kept for the loader's life. LoadData
            // and ValidatePeakEstimatedStorage both call it, so it must be set before any read.
            HydrographManager = DomainDataSet.SupportElementManager((int)SupportElementType.HydrographManager);
		}

		#endregion

		#region Public Methods

        public override bool GetTableOutput()
        {
            // Always false for this worksheet type, whatever was loaded.
            return false;
        }

		public override CalculationType GetCalculationType()
		{
			return CalculationType.Other;
		}

		public override void IncrementCalculationCount(Syrofen.Calculations.HHSolver.Domain.ICalculationTypeConfiguration configuration)
		{
			// Each call adds one to the Other counter, which matches what GetCalculationType
			// reports.
			configuration.IncrementCountFor(CalculationType.Other);
		}

		#endregion Public Methods

		#region Protected Methods

		/// <summary>
		/// The worksheet must be fully filled (flags, table rows, pond dimensions) before Validate
		/// inspects it. The args are not used.
		/// </summary>
		protected override IHHElement ReadDataImpl(params object[] args)
		{
            PeakFlowEstimatedStorageWorksheet estimatedStorage = new PeakFlowEstimatedStorageWorksheet(ID);

            // Each option is read by field name from the PeakFlowEstimatedStorage support element
            // for this ID. The unboxing casts require the stored values to be booleans and throw
            // otherwise.
            estimatedStorage.UseLowerBoundary = (bool)GetSupportElementValue("PeakFlowEstimatedStorage", "PeakFlowEstimatedStorage_LowerBoundary", ID);
            estimatedStorage.UseLinearOutflow = (bool)GetSupportElementValue("PeakFlowEstimatedStorage", "PeakFlowEstimatedStorage_LinearOutflowEst", ID);
            estimatedStorage.UseCurvilinearOutflowEstimate = (bool)GetSupportElementValue("PeakFlowEstimatedStorage", "PeakFlowEstimatedStorage_CurvilinearOutflowEstimate", ID);
            // The stretch factor is requested with the unitless unit index rather than a length or
            // area unit.
            estimatedStorage.CurvilinearStretch = (double)GetSupportElementDoubleValue("PeakFlowEstimatedStorage", "PeakFlowEstimatedStorage_CurvilinearStretch", ID, UnitConversionManager.UnitIndex.UnitlessUnit);
            estimatedStorage.UseUpperBoundary = (bool)GetSupportElementValue("PeakFlowEstimatedStorage", "PeakFlowEstimatedStorage_UpperBoundary", ID);
            estimatedStorage.UseTotalInflowVolume = (bool)GetSupportElementValue("PeakFlowEstimatedStorage", "PeakFlowEstimatedStorage_TotalInflowVolume", ID);

            // The estimated-storage table comes back as a collection field list manager. Each row
            // index is handed to LoadData, which appends exactly one entry, so the worksheet's
            // collection keeps the table's row count and order.
            ICollectionFieldListManager cflm = (ICollectionFieldListManager)GetSupportElementValue("PeakFlowEstimatedStorage",
                "EstimatedStorageCollection", ID);

            for (int i = 0; i < cflm.Count; i++)
            {
                LoadData(cflm, i, estimatedStorage.PeakEstimatedStorageCollection);
            }

            // The cast to the concrete PondDimensions type lets LoadPondDimensions set its
            // properties. The worksheet's own PondDimensions object is filled in place.
            LoadPondDimensions((PondDimensions)estimatedStorage.PondDimensions);

			// Validation is skipped while IsValidating is set. ValidateImpl calls Validate itself
			// after reading, so the checks still run on that path.
			if (!IsValidating)
			{
				Validate(estimatedStorage);
			}

			return estimatedStorage;
		}

		/// <summary>
		/// Reads the worksheet through the base ReadData and then validates it. isComputing is not
		/// consulted, so the same checks run whether or not a computation follows.
		/// </summary>
		protected override void ValidateImpl(bool isComputing)
		{
			PeakFlowEstimatedStorageWorksheet estimatedStorage = (PeakFlowEstimatedStorageWorksheet)ReadData();
			Validate(estimatedStorage);
		}

		/// <summary>
		/// Table checks run before pond checks. Both only add notifications, so the order affects
		/// only the order of the messages.
		/// </summary>
		private void Validate(PeakFlowEstimatedStorageWorksheet estimatedStorage)
		{
			ValidateEstimatedStorage(estimatedStorage);
			ValidatePondDimensions(estimatedStorage.PondDimensions);
		}

		/// <summary>
		/// Every row is passed to ValidatePeakEstimatedStorage, and the loop also records whether
		/// any row is marked Use. An empty table raises TableNoItem. A non-empty table with no used
		/// row raises PeakFlowEstimateNoRowsInUse instead, so at most one of the two appears.
		/// Example: three rows, all with Use false, give one no-rows-in-use error and no per-row
		/// messages, because unused rows are not checked.
		/// </summary>
		private void ValidateEstimatedStorage(PeakFlowEstimatedStorageWorksheet estimatedStorage)
		{
            bool isAnyItemToBeUsed = false;
            for (int i = 0; i < estimatedStorage.PeakEstimatedStorageCollection.Count; i++)
            {
                if (estimatedStorage.PeakEstimatedStorageCollection[i].Use)
                {
                    isAnyItemToBeUsed = true;
                }

                ValidatePeakEstimatedStorage(estimatedStorage.PeakEstimatedStorageCollection[i]);
            }

            if (estimatedStorage.PeakEstimatedStorageCollection.Count == 0)
            {
                // The message arguments are the count 1 and the lower-cased localized table
                // caption, both unitless, with an empty caliber for each.
                AddUserNotification(116, NotificationLevel.Error, MessageKeys.TableNoItem.ToString(), displayID: ID, scenarioID: DomainDataSet.ScenarioManager.ActiveScenarioID,
                    args: new object[] { 1, TextManager.Current["EstimatedStorageCollection"].ToLower() },
                    arg_units: new Syrofen.Support.Units.Unit[] { Syrofen.Support.Units.Unit.None, Syrofen.Support.Units.Unit.None },
                    arg_caliber: new string[2]);
            }
            else if (!isAnyItemToBeUsed)
            {
                AddUserNotification(116, NotificationLevel.Error, MessageKeys.PeakFlowEstimateNoRowsInUse.ToString(), displayID: ID, scenarioID: DomainDataSet.ScenarioManager.ActiveScenarioID,
                    args: new object[] { 1 },
                    arg_units: new Syrofen.Support.Units.Unit[] { Syrofen.Support.Units.Unit.None },
                    arg_caliber: new string[1]);
            }
		}

        /// <summary>
        /// Rows not marked Use are ignored entirely. For a used row, a hydrograph ID of 0 is
        /// reported as unspecified, and a positive ID the hydrograph manager does not hold is
        /// reported as nonexistent; both are errors. A frequency of zero or less raises only a
        /// warning. A null header, which LoadData leaves for a negative hydrograph ID, skips both
        /// hydrograph checks.
        /// </summary>
        private void ValidatePeakEstimatedStorage(IPeakEstimatedStorage estimatedStorage)
        {
            if (estimatedStorage.Use)
            {
                if (estimatedStorage.HYGdata != null && estimatedStorage.HYGdata.ID == 0)
                {
                    AddUserNotification(116, NotificationLevel.Error, MessageKeys.PeakFlowNoHydrographSpecified.ToString(), displayID: ID, scenarioID: DomainDataSet.ScenarioManager.ActiveScenarioID);
                }

                if (estimatedStorage.HYGdata != null && estimatedStorage.HYGdata.ID > 0 && !HydrographManager.Exists(estimatedStorage.HYGdata.ID))
                {
                    AddUserNotification(116, NotificationLevel.Error, MessageKeys.PekFlowHydrographNoexists.ToString(), displayID: ID, scenarioID: DomainDataSet.ScenarioManager.ActiveScenarioID);
                }

                if (estimatedStorage.Frequency <= 0)
                {
                    AddUserNotification(116, NotificationLevel.Warning, MessageKeys.PeakFlowFrequency.ToString(), displayID: ID, scenarioID: DomainDataSet.ScenarioManager.ActiveScenarioID);
                }
            }
        }

		/// <summary>
		/// Only the fields that belong to the selected pond dimension mode are checked. Each
		/// failing check adds an error carrying the bad value, the limit, their units and a caliber
		/// name used for formatting. A mode not listed in the switch gets no checks at all.
		/// </summary>
		private void ValidatePondDimensions(IPondDimensions pondDimensions)
		{
            switch (pondDimensions.PondDimension)
            {
                case PondDimensionType.PondArea:
                    // Area must be strictly positive, while side slope may be zero but not
                    // negative. For example, TopSurfaceArea 0 fails and SideSlope 0 passes.
                    if (pondDimensions.TopSurfaceArea <= 0)
                    {
                        AddUserNotification(116, NotificationLevel.Error, MessageKeys.PondDimensionPondAreaInvalid.ToString(), displayID: ID, scenarioID: DomainDataSet.ScenarioManager.ActiveScenarioID,
                            args: new object[] { pondDimensions.TopSurfaceArea, 0d },
                            arg_units: new Syrofen.Support.Units.Unit[] { Syrofen.Support.Units.Unit.Acres, Syrofen.Support.Units.Unit.Acres },
                            arg_caliber: new string[] { "area_medium", "area_medium" });

                    }

                    if (pondDimensions.SideSlope < 0)
                    {
                        AddUserNotification(116, NotificationLevel.Error, MessageKeys.PondDimensionPondSideSlopeInvalid.ToString(), displayID: ID, scenarioID: DomainDataSet.ScenarioManager.ActiveScenarioID,
                            args: new object[] { pondDimensions.SideSlope, 0d },
                            arg_units: new Syrofen.Support.Units.Unit[] { Syrofen.Support.Units.Unit.FootPerFoot, Syrofen.Support.Units.Unit.FootPerFoot },
                            arg_caliber: new string[] { "slope", "slope" });
                    }
                    break;
                case PondDimensionType.PondDepth:
                    // Depth must be strictly positive; side slope and freeboard may be zero.
                    if (pondDimensions.PondDepth <= 0)
                    {
                        AddUserNotification(116, NotificationLevel.Error, MessageKeys.PondDimensionPondDepthInvalid.ToString(), displayID: ID, scenarioID: DomainDataSet.ScenarioManager.ActiveScenarioID,
                            args: new object[] { pondDimensions.PondDepth, 0d },
                            arg_units: new Syrofen.Support.Units.Unit[] { Syrofen.Support.Units.Unit.Feet, Syrofen.Support.Units.Unit.Feet },
                            arg_caliber: new string[] { "elevation", "elevation" });

                    }

                    if (pondDimensions.SideSlope < 0)
                    {
                        AddUserNotification(116, NotificationLevel.Error, MessageKeys.PondDimensionPondSideSlopeInvalid.ToString(), displayID: ID, scenarioID: DomainDataSet.ScenarioManager.ActiveScenarioID,
                            args: new object[] { pondDimensions.SideSlope, 0d },
                            arg_units: new Syrofen.Support.Units.Unit[] { Syrofen.Support.Units.Unit.FootPerFoot, Syrofen.Support.Units.Unit.FootPerFoot },
                            arg_caliber: new string[] { "slope", "slope" });
                    }

                    if (pondDimensions.FreeboardDepth < 0)
                    {
                        AddUserNotification(116, NotificationLevel.Error, MessageKeys.PondDimensionPondFreeboardDepthInvalid.ToString(), displayID: ID, scenarioID: DomainDataSet.ScenarioManager.ActiveScenarioID,
                            args: new object[] { pondDimensions.FreeboardDepth, 0d },
                            arg_units: new Syrofen.Support.Units.Unit[] { Syrofen.Support.Units.Unit.Feet, Syrofen.Support.Units.Unit.Feet },
                            arg_caliber: new string[] { "elevation", "elevation" });

                    }
                    break;
                case PondDimensionType.PipeDiamter:
                    // Diameter must be above zero and at least one barrel is required, which is
                    // why the reported limit for the barrel count is 1 rather than 0.
                    if (pondDimensions.PipeDiameter <= 0)
                    {
                        AddUserNotification(116, NotificationLevel.Error, MessageKeys.PondDimensionPipeDiameterInvalid.ToString(), displayID: ID, scenarioID: DomainDataSet.ScenarioManager.ActiveScenarioID,
                            args: new object[] { pondDimensions.PipeDiameter, 0d },
                            arg_units: new Syrofen.Support.Units.Unit[] { Syrofen.Support.Units.Unit.Feet, Syrofen.Support.Units.Unit.Feet },
                            arg_caliber: new string[] { "diameter", "diameter" });

                    }

                    if (pondDimensions.NumberOfBarrels <= 0)
                    {
                        AddUserNotification(116, NotificationLevel.Error, MessageKeys.PondDimensionPIpeNumberBarrelsInvalid.ToString(), displayID: ID, scenarioID: DomainDataSet.ScenarioManager.ActiveScenarioID,
                            args: new object[] { pondDimensions.NumberOfBarrels, 1 },
                            arg_units: new Syrofen.Support.Units.Unit[] { Syrofen.Support.Units.Unit.None, Syrofen.Support.Units.Unit.None },
                            arg_caliber: new string[2]);

                    }
                    break;
                case PondDimensionType.PipeLength:
                    // This mode checks length, barrel count and diameter increment, and each must
                    // be above zero.
                    if (pondDimensions.PipeLength <= 0)
                    {
                        AddUserNotification(116, NotificationLevel.Error, MessageKeys.PondDimensionPipeLengthInvalid.ToString(), displayID: ID, scenarioID: DomainDataSet.ScenarioManager.ActiveScenarioID,
                            args: new object[] { pondDimensions.PipeLength, 0d },
                            arg_units: new Syrofen.Support.Units.Unit[] { Syrofen.Support.Units.Unit.Feet, Syrofen.Support.Units.Unit.Feet },
                            arg_caliber: new string[] { "length", "length" });

                    }

                    if (pondDimensions.NumberOfBarrels <= 0)
                    {
                        AddUserNotification(116, NotificationLevel.Error, MessageKeys.PondDimensionPIpeNumberBarrelsInvalid.ToString(), displayID: ID, scenarioID: DomainDataSet.ScenarioManager.ActiveScenarioID,
                            args: new object[] { pondDimensions.NumberOfBarrels, 1 },
                            arg_units: new Syrofen.Support.Units.Unit[] { Syrofen.Support.Units.Unit.None, Syrofen.Support.Units.Unit.None },
                            arg_caliber: new string[2]);

                    }

                    if (pondDimensions.DiameterIncrement <= 0)
                    {
                        AddUserNotification(116, NotificationLevel.Error, MessageKeys.PondDimensionPipeDiameterIncrementInvalid.ToString(), displayID: ID, scenarioID: DomainDataSet.ScenarioManager.ActiveScenarioID,
                            args: new object[] { pondDimensions.DiameterIncrement, 0d },
                            arg_units: new Syrofen.Support.Units.Unit[] { Syrofen.Support.Units.Unit.Feet, Syrofen.Support.Units.Unit.Feet },
                            arg_caliber: new string[] { "diameter", "diameter" });

                    }
                    break;
            }
		}

		/// <summary>
		/// Every dimension is loaded regardless of the selected mode, each in its working unit:
		/// lengths and elevations in feet, area in square feet, and side slope as horizontal per
		/// vertical. The mode and barrel count are read as raw values and unboxed to the enum and
		/// int.
		/// </summary>
		private void LoadPondDimensions(PondDimensions pondDimensions)
		{
			pondDimensions.PondDimension = (PondDimensionType)GetSupportElementValue("PeakFlowEstimatedStorage", "PondDimension", ID);
			pondDimensions.FreeboardDepth = (double)GetSupportElementDoubleValue("PeakFlowEstimatedStorage", "PeakFlowEstimatedStorage_FreeboardDepth", ID, UnitConversionManager.UnitIndex.Feet);
			pondDimensions.PipeDiameter = (double)GetSupportElementDoubleValue("PeakFlowEstimatedStorage", "PeakFlowEstimatedStorage_PipeDiameter", ID, UnitConversionManager.UnitIndex.Feet);
			pondDimensions.PondDepth = (double)GetSupportElementDoubleValue("PeakFlowEstimatedStorage", "PeakFlowEstimatedStorage_PondDepth", ID, UnitConversionManager.UnitIndex.Feet);
			pondDimensions.PipeLength = (double)GetSupportElementDoubleValue("PeakFlowEstimatedStorage", "PeakFlowEstimatedStorage_PipeLength", ID, UnitConversionManager.UnitIndex.Feet);
			pondDimensions.TopSurfaceArea = (double)GetSupportElementDoubleValue("PeakFlowEstimatedStorage", "PeakFlowEstimatedStorage_TopSurfaceArea", ID, UnitConversionManager.UnitIndex.SquareFeet);
			pondDimensions.DiameterIncrement = (double)GetSupportElementDoubleValue("PeakFlowEstimatedStorage", "PeakFlowEstimatedStorage_DiameterIncrement", ID, UnitConversionManager.UnitIndex.Feet);
			pondDimensions.SideSlope = (double)GetSupportElementDoubleValue("PeakFlowEstimatedStorage", "PeakFlowEstimatedStorage_SideSlope", ID, UnitConversionManager.UnitIndex.HorizontalPerVertical);
			pondDimensions.TopPondElevation = (double)GetSupportElementDoubleValue("PeakFlowEstimatedStorage", "PeakFlowEstimatedStorage_TopPondElevation", ID, UnitConversionManager.UnitIndex.Feet);
			pondDimensions.NumberOfBarrels = (int)GetSupportElementValue("PeakFlowEstimatedStorage", "PeakFlowEstimatedStorage_NumberOfBarrels", ID);
		}

		/// <summary>
		/// Builds one collection entry from the given row index. The field objects are looked up
		/// again on each call. Their working units are set before reading so that frequency comes
		/// back in years and target in cubic feet.
		/// </summary>
		private void LoadData(ICollectionFieldListManager cflm, int index, IPeakEstimatedStorageCollection peakEstimatedStorageCollection)
		{
            IField use = cflm.Field("EstimatedStorageCollection_Use");
            ReferenceField hydrographField = new ReferenceField(cflm.Field("EstimatedStorageCollection_Hydrograph") as IEditField);
            
            IUnitizedField frequencyField = cflm.Field("EstimatedStorageCollection_Frequency") as IUnitizedField;
            IUnitizedField targetField = cflm.Field("EstimatedStorageCollection_Target") as IUnitizedField;

            frequencyField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;
            targetField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeet;

            // Unboxing requires the stored reference to be an int.
            int hydrographID = (int)hydrographField.GetValue(index);
            IDataHeader hydrograph = null;

            // A positive ID found in the manager gets a full header with label and tag. A positive
            // ID not found gets a bare header that keeps the ID, so validation can report it as
            // missing. ID 0 gets a bare header that validation reports as unspecified. A negative
            // ID matches no branch and leaves the header null.
            if (hydrographID > 0 && HydrographManager.Exists(hydrographID))
            {
                hydrograph = LoadHydrograph(hydrographID);
            }
            else if (hydrographID > 0 && !HydrographManager.Exists(hydrographID))
            {
                hydrograph = new DataHeader(DataType.FRMHYDTBL, (int)ModelingElementType.SupportElement, 113, ID, hydrographID);
            } else if (hydrographID == 0)
            {
                hydrograph = new DataHeader(DataType.FRMHYDTBL, (int)ModelingElementType.SupportElement, 113, ID, 0);
            }

            // The use flag is unboxed as bool, and the entry is appended with its header,
            // frequency in years and target in cubic feet.
            peakEstimatedStorageCollection.Add((bool)use.GetValue(index), hydrograph, 
                frequencyField.GetDoubleValue(index), targetField.GetDoubleValue(index));
		}

        /// <summary>
        /// Builds a full header for an existing hydrograph, owned by this worksheet's ID. The label
        /// comes from the engine input and the tag from the Hydrographs support element.
        /// </summary>
        private IDataHeader LoadHydrograph(int hydrographID)
        {
            string hydrographTag = (string)GetSupportElementValue("Hydrographs", "Hydrographs_Tag", hydrographID);

            // A null tag is replaced by an empty string so the header is never given null for it.
            hydrographTag = string.IsNullOrEmpty(hydrographTag) ? string.Empty : hydrographTag;
            return new DataHeader(DataType.FRMHYDTBL, (int)ModelingElementType.SupportElement, 
                113, ID, hydrographID, 
                (string)EngineInput.GetModelingElementFieldValue("Label",
                ModelingElementType.SupportElement, 113, hydrographID), hydrographTag);
        }

        /// <summary>
        /// Set in the constructor and only read afterwards, to test whether a hydrograph ID exists.
        /// </summary>
        private ISupportElementManager HydrographManager
        {
            get;
            set;
        }

		#endregion Protected Methods
	}
}
