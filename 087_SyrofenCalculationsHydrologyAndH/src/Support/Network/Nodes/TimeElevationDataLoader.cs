/*
 * Builds the time-elevation table for an outfall boundary condition from the Outfall element's
 * curve, applying a time shift, and validates it. The loader returns no headers and reports the
 * Unassigned calculation type for itself and for the count it increments. ReadDataImpl fills the
 * table with times in seconds and elevations in feet, then validates the table unless IsValidating
 * is set. ValidateImpl reads the data and validates it. Validation rejects a negative shift, an
 * empty curve and times that are not ascending. It also checks that the sorted times start at or
 * before zero and reach the total simulation time.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Network.Nodes;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using UnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Network.Nodes
{
	public class TimeElevationDataLoader : HHDomainElementLoaderBase
	{
		const int MINIMUMROW = 1;
		const int NOTIFICATIONELEMENTTYPE = 5;

		public TimeElevationDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput,
			IDataLoaderCache dataLoaderCache)
			: base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
		{
		}

		public override IList<IDataHeader> ReadHeaders(params object[] args)
		{
			return new List<IDataHeader>();
		}

		public override CalculationType GetCalculationType()
		{
			return CalculationType.Unassigned;
		}

		public override void IncrementCalculationCount(ICalculationTypeConfiguration configuration)
		{
			configuration.IncrementCountFor(CalculationType.Unassigned);
		}

		protected override IHHElement ReadDataImpl(params object[] args)
		{
			TimeElevationTable timeElevationTable = new TimeElevationTable(OwnerID, ID);

			ICollectionFieldListManager timeElevationCurveListManager
				= (ICollectionFieldListManager)GetDomainElementValue("Outfall", "BoundaryCondition", "TimeElevationCurve", ID);

			double shift = GetDomainElementDoubleValue("Outfall", "BoundaryCondition", "TimeElevationType_Shift", ID, UnitIndex.Seconds);
			timeElevationTable.Shift = shift;

			IUnitizedField timeCollectionField
				= timeElevationCurveListManager.Field("TimeElevationCurve_TideTime") as IUnitizedField;
			IUnitizedField elevationCollectionField
				= timeElevationCurveListManager.Field("TimeElevationCurve_TideElevation") as IUnitizedField;

			// Setting the working units makes GetDoubleValue below return seconds and feet,
			// whatever units the user entered.
			timeCollectionField.WorkingUnitIndex = UnitIndex.Seconds;
			elevationCollectionField.WorkingUnitIndex = UnitIndex.Feet;

			for (int i = 0; i < timeElevationCurveListManager.Count; i++)
			{
				double time = timeCollectionField.GetDoubleValue(i);
				double elevation = elevationCollectionField.GetDoubleValue(i);

				// Times are rounded to whole seconds, with midpoints rounded away from zero: 12.5
				// s becomes 13 and -0.5 s becomes -1.
				timeElevationTable.TimeElevation.Add(Math.Round(time, 0, MidpointRounding.AwayFromZero), elevation);
			}

			// ValidateImpl validates the table it reads itself, so the check here runs only
			// outside validation.
			if (!IsValidating)
				ValidateTimeElevationTable(timeElevationTable);

			return timeElevationTable;
		}

		protected override void ValidateImpl(bool isComputing)
		{
			TimeElevationTable elevationTable = (TimeElevationTable)ReadData();
			ValidateTimeElevationTable(elevationTable);
		}

		void ValidateTimeElevationTable(TimeElevationTable table)
		{
			// The order and range checks below work on the raw curve rows, not on the rounded
			// table.
			ICollectionFieldListManager timeElevationCurveListManager
				= (ICollectionFieldListManager)GetDomainElementValue("Outfall", "BoundaryCondition", "TimeElevationCurve", ID);

			// The notification carries the shift and the 0 s bound, both formatted as
			// "time_extended".
			if (table.Shift < 0)
				AddUserNotification(NOTIFICATIONELEMENTTYPE, NotificationLevel.Error,
					"OutfallTimeElevationShiftInvalid",
					PreCalculationSource,
					ID,
					DomainDataSet.ScenarioManager.ActiveScenarioID,
					new object[] { table.Shift, 0.0 },
					new Unit[] { Unit.Seconds, Unit.Seconds },
					new string[] { "time_extended", "time_extended" },
					-1);

			// MINIMUMROW (1) is reported as the smallest number of rows needed.
			if (table.TimeElevation.Count == 0)
				AddUserNotification(NOTIFICATIONELEMENTTYPE, NotificationLevel.Error,
					"TableNoItem",
					PreCalculationSource,
					ID,
					DomainDataSet.ScenarioManager.ActiveScenarioID,
					new object[] { MINIMUMROW, TextManager.Current["TimeElevationCurve"].ToLowerInvariant() },
					new Unit[] { Unit.None, Unit.None },
					new string[2],
					-1);

			if (!CollectionValidationLibrary.ValidateSortedFieldCounterFieldCollectionOrder(timeElevationCurveListManager,
				timeElevationCurveListManager.Field("TimeElevationCurve_TideTime"), null))
				AddUserNotification(NOTIFICATIONELEMENTTYPE, NotificationLevel.Error,
					"OutfallTimeElevationOrderInvalid",
					PreCalculationSource,
					ID,
					DomainDataSet.ScenarioManager.ActiveScenarioID,
					new object[] { TextManager.Current["TimeElevationCurve"].ToLowerInvariant(), TextManager.Current["TimeElevationCurve_TideTime"].ToLowerInvariant() },
					new Unit[] { Unit.None, Unit.None },
					new string[2],
					-1);

			IUnitizedField timeCollectionField
				= timeElevationCurveListManager.Field("TimeElevationCurve_TideTime") as IUnitizedField;
			timeCollectionField.WorkingUnitIndex = UnitIndex.Seconds;

			// Sorting the row IDs by time gives the earliest and latest entries even when the rows
			// were entered out of order.
			SortContextCollection sortAscending = new SortContextCollection();
			sortAscending.Add(timeCollectionField, SortOrder.Ascending);
			var timeRowIDCollection = (HmIDCollection)((ISelectableManager)timeElevationCurveListManager).SelectElementIDs(sortAscending, new FilterContextCollection());

			// An empty curve was already reported above, so the range checks are skipped.
			if (timeRowIDCollection.Count > 0)
			{
				// The curve must start at or before time zero; for example, a first time of 60 s
				// is flagged.
				if (timeCollectionField.GetDoubleValue(timeRowIDCollection[0]) > 0)
					AddUserNotification(NOTIFICATIONELEMENTTYPE, NotificationLevel.Error,
						"OutfallTimeElevationTimeOutofLowerRange",
						PreCalculationSource,
						ID,
						DomainDataSet.ScenarioManager.ActiveScenarioID);

				// The last time must cover the whole simulation; for example, a curve ending at
				// 3600 s with a 7200 s simulation is flagged.
				double totalSimulationTime = (double)EngineInput.GetCalculationOptionsValue("PondPackNumericalEngine", "PondPackNumericalEngine_TotalSimulationTime", UnitIndex.Seconds);
				if (timeCollectionField.GetDoubleValue(timeRowIDCollection[timeRowIDCollection.Count - 1]) < totalSimulationTime)
					AddUserNotification(NOTIFICATIONELEMENTTYPE, NotificationLevel.Error,
						"OutfallTimeElevationTimeOutofUpperRange",
						PreCalculationSource,
						ID,
						DomainDataSet.ScenarioManager.ActiveScenarioID,
						new object[] { totalSimulationTime },
						new Unit[] { Unit.Seconds },
						new string[] { "time_extended" },
						-1);
			}
		}
	}
}
