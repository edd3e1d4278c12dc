#region Using Directives

using System.Collections.Generic;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Worksheets;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Common.Hydrology;
using Syrofen.Calculations.Support;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

#endregion

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Worksheets
{
	/// <summary>
	/// Loads the curve-number runoff volume worksheet: the CN area table and the frequency/depth
	/// storm rows, then checks them.
	/// </summary>
	public class ScsCnVolumeDataLoader : HHDomainElementLoaderBase
	{
		#region Constructors

		public ScsCnVolumeDataLoader(int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
			:
			base(id, id, domainDataSet, engineInput, dataLoaderCache)
		{
		}

		#endregion

		#region Public Methods

		public override CalculationType GetCalculationType()
		{
			return CalculationType.Other;
		}

		public override void IncrementCalculationCount(ICalculationTypeConfiguration configuration)
		{
			configuration.IncrementCountFor(CalculationType.Other);
		}

		#endregion

		#region Protected Methods

		protected override IHHElement ReadDataImpl(params object[] args)
		{
			IWorksheetScsCNVolume worksheet = new ScsCnVolumeWorksheet(ID);

			LoadCNAreaData(worksheet);
			LoadCnVolumeStorms(worksheet);

			if (!IsValidating)
			{
				ValidateCriticalInput(worksheet);
			}

			return worksheet;
		}

		/// <summary>
		/// Calls ReadDataImpl directly rather than ReadData, so any handling that ReadData adds on
		/// top is skipped here.
		/// </summary>
		protected override void ValidateImpl(bool isComputing)
		{
			ValidateCriticalInput((IWorksheetScsCNVolume)ReadDataImpl());
		}

        private void ValidateCriticalInput(IWorksheetScsCNVolume worksheet)
        {
            // An empty storm table and a table with no storm in use give the same message. The
            // second check requires Count > 0, so an empty table is reported only once.
            if (worksheet.FrequencyDepthCollection.Count == 0)
            {
                AddUserNotification(107, NotificationLevel.Critical, MessageKeys.ScsCNVolumeNoStorms, displayID: ID, scenarioID: DomainDataSet.ScenarioManager.ActiveScenarioID);
            }

            // Check to make sure that at least one storm event is used.
            bool isAnyStormInUse = false;
            for (int i = 0; i < worksheet.FrequencyDepthCollection.Count; i++)
            {
                IFrequencyDepth freqDepth = worksheet.FrequencyDepthCollection[i];
                if (freqDepth.Use)
                {
                    isAnyStormInUse = true;
                }

                // Every row is checked, including rows not in use. The frequency and depth
                // messages pass ID as the scenario ID, unlike the no-storms message above, which
                // uses the active scenario.
                if (freqDepth.Frequency <= 0)
                {
                    AddUserNotification(107, NotificationLevel.Critical, MessageKeys.ScsCNStormFrequencyInvalid, displayID: ID, scenarioID: ID,
                        args: new object[] { freqDepth.Frequency, 0d },
                        arg_units: new Syrofen.Support.Units.Unit[] { Syrofen.Support.Units.Unit.Years, Syrofen.Support.Units.Unit.Years },
                        arg_caliber: new string[] { "time_long", "time_long" });

                }

                if (freqDepth.Depth <= 0)
                {
                    AddUserNotification(107, NotificationLevel.Critical, MessageKeys.ScsCNStormDepthInvalid, displayID: ID, scenarioID: ID,
                        args: new object[] { freqDepth.Depth, 0d },
                        arg_units: new Syrofen.Support.Units.Unit[] { Syrofen.Support.Units.Unit.Inches, Syrofen.Support.Units.Unit.Inches },
                        arg_caliber: new string[] { "depth", "depth" });

                }
            }

            if (!isAnyStormInUse && worksheet.FrequencyDepthCollection.Count > 0)
            {
                AddUserNotification(107, NotificationLevel.Critical, MessageKeys.ScsCNVolumeNoStorms, displayID: ID, scenarioID: ID);
            }

            // Validate COllections
            IList<IUserNotification> errorMessages = worksheet.ScsCnCollection.Validate(107, DomainDataSet.ScenarioManager.ActiveScenarioID);

            for (int i = 0; i < errorMessages.Count; i++)
            {
                FatalErrorMessages.Add(errorMessages[i]);
            }
        }
        

		#region Load Methods

		private void LoadCnVolumeStorms(IWorksheetScsCNVolume worksheet)
		{
			ICollectionFieldListManager cnVolumeStorms = EngineInput.GetSupportElementValue("SCSCNVolume", "CNVolumeStorms", ID) as ICollectionFieldListManager;
			IField useField = cnVolumeStorms.Field("CNVolumeStorms_Use");
			IUnitizedField frequency = cnVolumeStorms.Field("CNVolumeStorms_Frequency") as IUnitizedField;
			IUnitizedField precip = cnVolumeStorms.Field("CNVolumeStorms_P") as IUnitizedField;

			// Working units must be set before the values are read: frequency comes back in
			// small-time units and precipitation in depth units, while the messages above label
			// frequency in years and depth in inches.
			frequency.WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;
			precip.WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;

			for (int i = 0; i < cnVolumeStorms.Count; i++)
			{
				bool use = (bool)useField.GetValue(i);
				double frequencyValue = (double)frequency.GetDoubleValue(i);
				double depthValue = (double)precip.GetDoubleValue(i);

				worksheet.FrequencyDepthCollection.Add(use, frequencyValue, depthValue);
			}
		}

        private void LoadCNAreaData(IWorksheetScsCNVolume worksheet)
        {
            ICollectionFieldListManager areaTable = EngineInput.GetSupportElementValue("SCSCNVolume", "CNAreaTable", ID) as ICollectionFieldListManager;

            CnAreaDataLoader scsLoader = new CnAreaDataLoader(DomainDataSet, EngineInput);
            scsLoader.LoadCnArea(worksheet.ScsCnCollection, areaTable,
                "CNAreaTable_Description", "CNAreaTable_CN", "CNAreaTable_Area", "CNAreaTable_C", "CNAreaTable_UC");
        }

		#endregion
		#endregion
	}
}
