/*
 * Builds a rational-method peak-flow worksheet for this loader's ID by delegating to shared
 * loaders, in order: time of concentration, then the C and area table, then the storm list with a
 * C adjustment for each storm. Only the C and area table is validated, and every message it
 * returns goes into the fatal error list. Storm loading forwards the rainfall loader's
 * notifications into this loader's own notifications.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Worksheets;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Common.Hydrology;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Rainfall;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Common.TimeOfConcentration;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;

using Syrofen.Support.User;

#endregion

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Worksheets
{
	public class RationalMethodQPeakDataLoader : HHDomainElementLoaderBase
	{
		#region Private Constants

		private const double CMINIMUM = 0.00;
		private const double CMAXIMUM = 1.00;

		#endregion

		#region Constructors

		public RationalMethodQPeakDataLoader(int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
			: base(id, id, domainDataSet, engineInput, dataLoaderCache)
		{

		}

		#endregion

		#region Public Methods

		public override IList<IDataHeader> ReadHeaders(params object[] args)
		{
			// Adds nothing to the base behaviour; the headers come straight from the base
			// implementation.
			return base.ReadHeaders(args);
		}

		public override CalculationType GetCalculationType()
		{
			return CalculationType.Other;
		}

		public override void IncrementCalculationCount(ICalculationTypeConfiguration configuration)
		{
			configuration.IncrementCountFor(CalculationType.Other);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// The three collections are filled before the C and area check runs. That check is skipped
		/// while a validation pass is in progress, because ValidateImpl runs it itself. args is not
		/// used.
		/// </summary>
		protected override IHHElement ReadDataImpl(params object[] args)
		{
			IWorksheetRationalMethodQPeak rationalMethodQPeak = new RationalMethodQPeakWorksheet(ID);
			
			LoadTcData(rationalMethodQPeak.TimeOfConcentration);
			LoadCAreaData(rationalMethodQPeak.CAreaCollection);
			LoadStorms(rationalMethodQPeak.Storms);

			if (!IsValidating)
			{
				ValidateCriticalData(rationalMethodQPeak);
			}

			return rationalMethodQPeak;
		}

		protected override void ValidateImpl(bool isComputing)
		{
			IWorksheetRationalMethodQPeak rationalMethodQPeak = ReadData() as IWorksheetRationalMethodQPeak;
			ValidateCriticalData(rationalMethodQPeak);
		}

		private void ValidateCriticalData(IWorksheetRationalMethodQPeak rationalMethodQPeak)
		{
			ValidateCArea(rationalMethodQPeak.CAreaCollection);
		}

		private void ValidateCArea(ICAreaDataCollection cAreaCollection)
		{
            // The collection validates itself and uses the lower-cased localized table caption in
            // its messages.
            IList<IUserNotification> errorMessages = cAreaCollection.Validate(TextManager.Current["QPeakCAreaCollection"].ToLower(),
                120, ID, DomainDataSet.ScenarioManager.ActiveScenarioID);

            for (int i = 0; i < errorMessages.Count; i++)
			{
				// Every returned notification is added to FatalErrorMessages, whatever its level.
				FatalErrorMessages.Add(errorMessages[i]);
			}
		}

		#region Loading Methods

		private void LoadCAreaData(ICAreaDataCollection cAreaCollection)
		{
			ICollectionFieldListManager areaCollection = EngineInput.GetSupportElementValue("RationalMethodQPeak", 
				"QPeakCAreaCollection", ID) as ICollectionFieldListManager;

			CAreaDataLoader areaLoader = new CAreaDataLoader(DomainDataSet, EngineInput);
			areaLoader.LoadCArea(cAreaCollection, areaCollection,
				"QPeakCAreaCollection_Description", "QPeakCAreaCollection_Area", "QPeakCAreaCollection_CCoefficient");
		}

		private void LoadTcData(ITimeOfConcentrationCollection timeOfConcentration)
		{
			ICollectionFieldListManager tcCollection = EngineInput.GetSupportElementValue("RationalMethodQPeak",
				"QPeakTcDataList", ID) as ICollectionFieldListManager;

            TimeOfConcentrationDataLoader tOCLoader = new TimeOfConcentrationDataLoader(DomainDataSet, EngineInput);
            tOCLoader.LoadTimeOfConcentration(timeOfConcentration, ID, tcCollection, null);
		}

		private void LoadStorms(IRationalMethodQPeakStormCollection storms)
		{
			RainfallDataLoader rainfallLoader = new RainfallDataLoader(DomainDataSet, EngineInput);
			ICollectionFieldListManager stormList = EngineInput.GetSupportElementValue("RationalMethodQPeak", "QPeakStormCollection", ID) as ICollectionFieldListManager;

			IField stormIDField = stormList.Field("QPeakStormCollection_StormEventID");
			IUnitizedField cAdjustmentField = stormList.Field("QPeakStormCollection_CAdjustment") as IUnitizedField;

			for (int i = 0; i < stormList.Count; i++)
			{
				string storm_id = (string)stormIDField.GetValue(i);

				// Rows with an empty storm ID are skipped without any message.
				if (!string.IsNullOrEmpty(storm_id))
				{
					// A non-empty ID that is not a valid GUID makes the Guid constructor throw,
					// which also stops loading of all later rows.
					new Guid(storm_id); // throws an error if guid isn't parsable

					IIDFRainfallTimeSeries rainfallSeries = null;
					rainfallSeries = rainfallLoader.LoadRainfall(storm_id, true, true, 120, ID, DomainDataSet.ScenarioManager.ActiveScenarioID, "RationalQPeakStormNoSpecifiedOrNoExist") as IIDFRainfallTimeSeries;

					// The rainfall loader's notifications are forwarded even when no series was
					// loaded.
					if (rainfallLoader.UserNotifications.Count > 0)
					{
						for (int n = 0; n < rainfallLoader.UserNotifications.Count; n++)
						{
							AddUserNotification(rainfallLoader.UserNotifications[n]);
						}
					}

					// A storm whose rainfall could not be loaded is left out. Its C adjustment is
					// read only when the series is added, so each stored pair comes from one
					// loadable row.
					if (rainfallSeries != null)
					{
						double cAdjustment = (double)cAdjustmentField.GetDoubleValue(i);
						storms.Add(rainfallSeries, cAdjustment);
					}
				}
			}
		}

		#endregion

		#endregion
	}
}
