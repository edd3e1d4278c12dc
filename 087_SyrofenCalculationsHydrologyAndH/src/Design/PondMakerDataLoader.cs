/*
 * Builds the peak flow estimated storage worksheet for one PondMaker support element and reports
 * input errors on it. ReadDataImpl sets the one storage method flag that the element chooses, then
 * walks the element's worksheet collection. For each row, LoadData switches the engine input to
 * that row's design scenario, loads the storm event's rainfall and adds a storage entry, and the
 * prior active scenario is put back afterwards. The pond dimensions are read next, and Validate
 * checks both the entry list and the dimension inputs that the selected dimension type needs.
 * Element reads, notifications and the active scenario all go through the base-class state and
 * EngineInput.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Worksheets;
using Syrofen.Calculations.HHSolver.Domain.Worksheets;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Rainfall;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Design
{
	/// <summary>
	/// Data Loader for retrieving PondMaker data.
	/// </summary>
	public class PondMakerDataLoader : HHDomainElementLoaderBase
	{
		#region Constructors

		/// <summary>
		/// The single id is passed as both the owner id and the element id.
		/// </summary>
		public PondMakerDataLoader(int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
			: base(id, id, domainDataSet, engineInput, dataLoaderCache)
		{
		}

		#endregion 

		#region Overrides of DomainElementLoaderBase

		public override bool GetTableOutput()
		{
			return false;
		}

		public override CalculationType GetCalculationType()
		{
			return CalculationType.Other;
		}

		public override void IncrementCalculationCount(ICalculationTypeConfiguration configuration)
		{
			configuration.IncrementCountFor(this.GetCalculationType());
		}

		protected override IHHElement ReadDataImpl(params object[] args)
		{

			// All five method flags are cleared first, so at most one is true after the switch
			// below; an enum value outside the listed cases leaves them all false.
			var peakFlowEstimatedStorageWorksheet = new PeakFlowEstimatedStorageWorksheet(this.ID);

			peakFlowEstimatedStorageWorksheet.UseLowerBoundary = false;
			peakFlowEstimatedStorageWorksheet.UseLinearOutflow = false;
			peakFlowEstimatedStorageWorksheet.UseCurvilinearOutflowEstimate = false;
			peakFlowEstimatedStorageWorksheet.UseUpperBoundary = false;
			peakFlowEstimatedStorageWorksheet.UseTotalInflowVolume = false;

			// The stored value is cast straight to the enum, so its integer codes must match
			// PondMakerEstimatedStorageMethodEnum.
			var estimatedMethod = (PondMakerEstimatedStorageMethodEnum)GetSupportElementValue("PondMaker",
																					 "PondMaker_EstimatedStorageMethod",
																					 this.ID);
			switch (estimatedMethod)
			{
				case PondMakerEstimatedStorageMethodEnum.LowerBoundary:
					peakFlowEstimatedStorageWorksheet.UseLowerBoundary = true;
					break;
				case PondMakerEstimatedStorageMethodEnum.LinearOutflow:
					peakFlowEstimatedStorageWorksheet.UseLinearOutflow = true;
					break;
				case PondMakerEstimatedStorageMethodEnum.CurvilinearOutflowEstimate:
					peakFlowEstimatedStorageWorksheet.UseCurvilinearOutflowEstimate = true;
					// Only the curvilinear method reads a stretch factor, taken as a unitless
					// value; for the other methods CurvilinearStretch keeps whatever the worksheet
					// constructor gave it.
					peakFlowEstimatedStorageWorksheet.CurvilinearStretch = GetSupportElementDoubleValue("PondMaker", "CurvilinearType_CurvilinearStretch", this.ID, UnitConversionManager.UnitIndex.UnitlessUnit);
					break;
				case PondMakerEstimatedStorageMethodEnum.UpperBoundary:
					peakFlowEstimatedStorageWorksheet.UseUpperBoundary = true;
					break;
				case PondMakerEstimatedStorageMethodEnum.TotalInflowVolume:
					peakFlowEstimatedStorageWorksheet.UseTotalInflowVolume = true;
					break;
			}

			//load PondMakerWorksheetCollection
			var cflm = (ICollectionFieldListManager)GetSupportElementValue("PondMaker",
											 "PondMakerWorksheetCollection",
											 this.ID);

			// One rainfall loader is shared by every row, so each row's storm event lookup goes
			// through the same loader and data set.
			var rainfallLoader = new RainfallDataLoader(DomainDataSet, EngineInput);

			// LoadData switches the active scenario once per row, so the scenario in effect before
			// the loop is saved here.
			var tempScenarioId = EngineInput.ActiveScenario;

			// The row order in the collection sets the order of entries in
			// PeakEstimatedStorageCollection.
			try
			{
				for (int index = 0; index < cflm.Count; ++index)
				{
					LoadData(rainfallLoader, cflm, index, peakFlowEstimatedStorageWorksheet.PeakEstimatedStorageCollection);
				}
			}
			finally
			{
				// Runs even if a row throws, so the engine input returns to the scenario saved
				// before the loop and later code works in the caller's scenario rather than the
				// last row's.
				EngineInput.SetActiveScenario(tempScenarioId, null);
			}

			// LoadPondDimensions fills the worksheet's own dimensions object in place, through the
			// concrete PondDimensions type.
			LoadPondDimensions((Syrofen.Calculations.HHSolver.Domain.Support.Worksheets.PondDimensions)peakFlowEstimatedStorageWorksheet.PondDimensions);

			// While IsValidating is set, this step is skipped, which leaves ValidateImpl to raise
			// the notifications once through its own Validate call.
			if (!this.IsValidating)
			{
				Validate(peakFlowEstimatedStorageWorksheet);
			}

			return peakFlowEstimatedStorageWorksheet;
		}

		protected override void ValidateImpl(bool isComputing)
		{
			// The direct cast assumes that ReadData returns a PeakFlowEstimatedStorageWorksheet
			// and throws for any other element type.
			var peakFlowEstimatedStorageWorksheet = (PeakFlowEstimatedStorageWorksheet)ReadData();
			//Anytime validate is performed the user should know that the data is bad.
			Validate(peakFlowEstimatedStorageWorksheet);

		}

		private void Validate(PeakFlowEstimatedStorageWorksheet estimatedStorage)
		{
			// Storage entries are checked before dimensions, so their notifications are added
			// first.
			ValidateEstimatedStorage(estimatedStorage);
			ValidatePondDimensions(estimatedStorage.PondDimensions);
		}

		/// <summary>
		/// Every entry is passed to ValidatePeakEstimatedStorage. Afterwards, an empty list gives
		/// the TableNoItem error, and a list whose entries all have Use cleared gives the no rows
		/// in use error. The two are exclusive, so at most one of them is raised.
		/// </summary>
		private void ValidateEstimatedStorage(PeakFlowEstimatedStorageWorksheet estimatedStorage)
		{
			var inUse = false;

			for (int i = 0; i < estimatedStorage.PeakEstimatedStorageCollection.Count; ++i)
			{
				if (estimatedStorage.PeakEstimatedStorageCollection[i].Use)
				{
					inUse = true;
				}
				ValidatePeakEstimatedStorage(estimatedStorage.PeakEstimatedStorageCollection[i]);
			}
			
			if(estimatedStorage.PeakEstimatedStorageCollection.Count == 0)
			{
				// The arguments are the number 1 and the lower-cased localized collection name,
				// both unitless and with no unit-type keys.
				AddUserNotification(121, //PeakFlowEstimatedStorageWorksheet
									NotificationLevel.Error,
									"TableNoItem",
									"PreCalculationSource",
									this.ID,
									DomainDataSet.ScenarioManager.ActiveScenarioID,
									new object[] { 1, TextManager.Current["EstimatedStorageCollection"].ToLower() },
									new Unit[] { Unit.None, Unit.None },
									new string[2]);
			}
			else if (!inUse)
			{
				AddUserNotification(121, //PeakFlowEstimatedStorageWorksheet
									NotificationLevel.Error,
									"PeakFlowEstimateNoRowsInUse",
									"PreCalculationSource",
									this.ID,
									DomainDataSet.ScenarioManager.ActiveScenarioID,
									new object[] { 1}, 
									new Unit[] { Unit.None },
									new string[1]);
			}
		}

		private void ValidatePeakEstimatedStorage(IPeakEstimatedStorage estimatedStorage)
		{
		}

		/// <summary>
		/// Each PondDimension value selects a different set of inputs to check. PondDepth needs a
		/// positive top area and a non-negative side slope. PondArea needs a positive depth, a
		/// non-negative slope and a non-negative freeboard. PipeLength needs a positive diameter
		/// and at least one barrel. PipeDiamter needs a positive length, at least one barrel and a
		/// positive diameter increment. Any other value passes without checks.
		/// </summary>
		private void ValidatePondDimensions(IPondDimensions pondDimensions)
		{
			switch (pondDimensions.PondDimension)
			{
					
				case Calculations.HHSolver.Domain.PondDimensionType.PondDepth:
					if (pondDimensions.TopSurfaceArea <= 0)
					{
						// Each notification passes the offending value and its bound, with the
						// units and unit-type keys used to display both.
						AddUserNotification(121, //PeakFlowEstimatedStorageWorksheet
											NotificationLevel.Error,
											"PondDimensionPondAreaInvalid",
											"PreCalculationSource",
											this.ID,
											DomainDataSet.ScenarioManager.ActiveScenarioID,
											new object[] { pondDimensions.TopSurfaceArea, 0.0 },
											new Unit[] { Unit.Acres, Unit.Acres },
											new string[] { "area_medium", "area_medium" });
					}

					if (pondDimensions.SideSlope < 0)
					{
						AddUserNotification(121, //PeakFlowEstimatedStorageWorksheet
											NotificationLevel.Error,
											"PondDimensionPondSideSlopeInvalid",
											"PreCalculationSource",
											this.ID,
											DomainDataSet.ScenarioManager.ActiveScenarioID,
											new object[] { pondDimensions.SideSlope, 0.0 },
											new Unit[] { Unit.FootPerFoot, Unit.FootPerFoot },
											new string[] { "slope", "slope" });
					}
					break;

				case Calculations.HHSolver.Domain.PondDimensionType.PondArea:
					if (pondDimensions.PondDepth <= 0)
					{
						AddUserNotification(121, //PeakFlowEstimatedStorageWorksheet
											NotificationLevel.Error,
											"PondDimensionPondDepthInvalid",
											"PreCalculationSource",
											this.ID,
											DomainDataSet.ScenarioManager.ActiveScenarioID,
											new object[] { pondDimensions.PondDepth, 0.0 },
											new Unit[] { Unit.Feet, Unit.Feet },
											new string[] { "elevation", "elevation" });
					}

					if (pondDimensions.SideSlope < 0)
					{
						AddUserNotification(121, //PeakFlowEstimatedStorageWorksheet
											NotificationLevel.Error,
											"PondDimensionPondSideSlopeInvalid",
											"PreCalculationSource",
											this.ID,
											DomainDataSet.ScenarioManager.ActiveScenarioID,
											new object[] { pondDimensions.SideSlope, 0.0 },
											new Unit[] { Unit.FootPerFoot, Unit.FootPerFoot },
											new string[] { "slope", "slope" });
					}

					if (pondDimensions.FreeboardDepth < 0)
					{
						AddUserNotification(121, //PeakFlowEstimatedStorageWorksheet
											NotificationLevel.Error,
											"PondDimensionPondFreeboardDepthInvalid",
											"PreCalculationSource",
											this.ID,
											DomainDataSet.ScenarioManager.ActiveScenarioID,
											new object[] { pondDimensions.FreeboardDepth, 0.0 },
											new Unit[] { Unit.Feet, Unit.Feet },
											new string[] { "elevation", "elevation" });
					}
					break;

				case Calculations.HHSolver.Domain.PondDimensionType.PipeLength:
					if (pondDimensions.PipeDiameter <= 0)
					{
						AddUserNotification(121, //PeakFlowEstimatedStorageWorksheet
											NotificationLevel.Error,
											"PondDimensionPipeDiameterInvalid",
											"PreCalculationSource",
											this.ID,
											DomainDataSet.ScenarioManager.ActiveScenarioID,
											new object[] { pondDimensions.PipeDiameter, 0.0 },
											new Unit[] { Unit.Feet, Unit.Feet },
											new string[] { "diameter", "diameter" });
					}

					if (pondDimensions.NumberOfBarrels <= 0)
					{
						// The bound shown for barrels is 1, because zero or fewer is rejected.
						AddUserNotification(121, //PeakFlowEstimatedStorageWorksheet
											NotificationLevel.Error,
											"PondDimensionPIpeNumberBarrelsInvalid",
											"PreCalculationSource",
											this.ID,
											DomainDataSet.ScenarioManager.ActiveScenarioID,
											new object[] { pondDimensions.NumberOfBarrels, 1 },
											new Unit[] { Unit.None, Unit.None },
											new string[2]);
					}
					break;

				case Calculations.HHSolver.Domain.PondDimensionType.PipeDiamter:
					if (pondDimensions.PipeLength <= 0)
					{
						AddUserNotification(121, //PeakFlowEstimatedStorageWorksheet
											NotificationLevel.Error,
											"PondDimensionPipeLengthInvalid",
											"PreCalculationSource",
											this.ID,
											DomainDataSet.ScenarioManager.ActiveScenarioID,
											new object[] { pondDimensions.PipeLength, 0.0 },
											new Unit[] { Unit.Feet, Unit.Feet },
											new string[] { "length", "length" });
					}

					if (pondDimensions.NumberOfBarrels <= 0)
					{
						AddUserNotification(121, //PeakFlowEstimatedStorageWorksheet
											NotificationLevel.Error,
											"PondDimensionPIpeNumberBarrelsInvalid",
											"PreCalculationSource",
											this.ID,
											DomainDataSet.ScenarioManager.ActiveScenarioID,
											new object[] { pondDimensions.NumberOfBarrels, 1 },
											new Unit[] { Unit.None, Unit.None },
											new string[2]);
					}

					if (pondDimensions.DiameterIncrement <= 0)
					{
						AddUserNotification(121, //PeakFlowEstimatedStorageWorksheet
											NotificationLevel.Error,
											"PondDimensionPipeDiameterIncrementInvalid",
											"PreCalculationSource",
											this.ID,
											DomainDataSet.ScenarioManager.ActiveScenarioID,
											new object[] { pondDimensions.DiameterIncrement, 0.0 },
											new Unit[] { Unit.Feet, Unit.Feet },
											new string[] { "diameter", "diameter" });
					}
					break;
				default:
					break;
			}

			
		}

		/// <summary>
		/// Reads every dimension field whatever the selected dimension type is, each in its working
		/// unit: lengths in feet, top area in square feet and side slope as horizontal per
		/// vertical. NumberOfBarrels is cast straight to int.
		/// </summary>
		private void LoadPondDimensions(Syrofen.Calculations.HHSolver.Domain.Support.Worksheets.PondDimensions pondDimensions)
		{
			pondDimensions.PondDimension = (Syrofen.Calculations.HHSolver.Domain.PondDimensionType)GetSupportElementValue("PondMaker", "PondMaker_PondDimension", this.ID);
			pondDimensions.FreeboardDepth = GetSupportElementDoubleValue("PondMaker", "PondMaker_FreeboardDepth", this.ID, UnitConversionManager.UnitIndex.Feet);
			pondDimensions.PipeDiameter = GetSupportElementDoubleValue("PondMaker", "PipeLengthType_PipeDiameter", this.ID, UnitConversionManager.UnitIndex.Feet);
			pondDimensions.PondDepth = GetSupportElementDoubleValue("PondMaker", "PondAreaType_PondDepth", this.ID, UnitConversionManager.UnitIndex.Feet);
			pondDimensions.PipeLength = GetSupportElementDoubleValue("PondMaker", "PipeDiameterType_PipeLength", this.ID, UnitConversionManager.UnitIndex.Feet);
			pondDimensions.TopSurfaceArea = GetSupportElementDoubleValue("PondMaker", "PondDepthType_TopSurfaceArea", this.ID, UnitConversionManager.UnitIndex.SquareFeet);
			pondDimensions.DiameterIncrement = GetSupportElementDoubleValue("PondMaker", "PipeDiameterType_DiameterIncrement", this.ID, UnitConversionManager.UnitIndex.Feet);
			pondDimensions.SideSlope = GetSupportElementDoubleValue("PondMaker", "PondMaker_SideSlope", this.ID, UnitConversionManager.UnitIndex.HorizontalPerVertical);
			pondDimensions.TopPondElevation = GetSupportElementDoubleValue("PondMaker", "PondMaker_TopPondElevation", this.ID, UnitConversionManager.UnitIndex.Feet);
			pondDimensions.NumberOfBarrels = (int)GetSupportElementValue("PondMaker", "PondMaker_NumberOfBarrels", this.ID);
		}

		/// <summary>
		/// Adds one storage entry for the row at index in the worksheet collection. It leaves the
		/// engine input's active scenario set to the row's design scenario, so the caller must
		/// restore it.
		/// </summary>
		private void LoadData(RainfallDataLoader rainfallDataLoader, ICollectionFieldListManager cflm, int index, IPeakEstimatedStorageCollection peakEstimatedStorageCollection)
		{
			//get the PondMaker pond ID
			var id = GetSupportElementReferencedID("PondMaker",
													"PondMaker_PondID",
													this.ID);

			// The design scenario column holds a reference to a scenario id, read through
			// ReferenceField.
			var f = new ReferenceField(cflm.Field("PondMakerWorksheetCollection_DesignScenarioID"));

			var e = cflm.Field("PondMakerWorksheetCollection_TargetPeakOutflow") as IUnitizedField;

			//get the scenario
			var s = (int)f.GetValue(index);

			// Switching the scenario first makes the system storm event read below come from the
			// row's design scenario.
			EngineInput.SetActiveScenario(s, null);

			//get the rainfall data
			var stormEventId = (string)EngineInput.GetSystemRecordValue("RainfallRunoff",
																		"SystemStormEventID");

			var rainfall = rainfallDataLoader.LoadRainfall(stormEventId);
			// The header ties the entry's hydrograph table to scenario s and to the pond
			// referenced by the PondMaker element, labelled with the rainfall return period.
			var header = new DataHeader(DataType.FRMHYDTBL2, 2, 2, s, id, this.Label, rainfall.ReturnPeriod.ToString());

			// Entries are always added with Use set to true, along with the return period and the
			// row's target peak outflow.
			peakEstimatedStorageCollection.Add(true, header, rainfall.ReturnPeriod, e.GetDoubleValue(index));
		}
		#endregion
	}
}
