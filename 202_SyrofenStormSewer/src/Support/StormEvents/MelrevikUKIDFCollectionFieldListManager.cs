/*
 * Builds an intensity-duration-frequency table from the UKStandardType_R and UKStandardType_M560
 * inputs of a storm event group. IsValid and ComputeStandardUK read the same three group fields in
 * the same way and share one check that both inputs are positive. ComputeStandardUK then makes
 * sure storm events exist, replaces every duration row with a fixed list of 22 minute values, and
 * fills each event's column with intensities from WallingfordMethodRainfallCalculator. The
 * base-class flags DeletingRange and IsLoading bracket the bulk row changes and are reset in
 * finally blocks even when a step throws.
 */
using System;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer.Support.Components.Rainfall;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.StormEvents
{
    /// <summary>
    /// Extends the IDFCollectionFieldListManager to add support for the generation of the Melrevik-UK Storm Event List.
    /// </summary>
    public class MelrevikUKIDFCollectionFieldListManager : IDFCollectionFieldListManager
    {
        /// <summary>
        /// Initializes a new instance of the MelrevikUKIDFCollectionFieldListManager class.
        /// </summary>
        public MelrevikUKIDFCollectionFieldListManager(IDFStormEventTreeNodeType stormEventGroupType, string name, IDomainDataSet domainDataSet, 
			Framework.Manager.NumericPresentationManager npm, int stormEventGroupID, Syrofen.Support.User.IMessageHandler messageHandler, IUndoableActionManager undoManager)
            : base(stormEventGroupType, name, domainDataSet, npm, stormEventGroupID, messageHandler, undoManager)
        {
        }

        /// <summary>
        /// Validates standard UK.
        /// </summary>
        /// <returns>If the Melrevik-UK Storm Event List can be generated.</returns>
        public bool IsValid(int stormEventGroupID)
        {
            ISupportElementManager stormEventGroupManager = DomainDataSet.SupportElementManager((int) SupportElementType.StormEventGroup);

            IField standardUKLocationField = stormEventGroupManager.SupportElementField("UKStandardLocation");
            IUnitizedField rChoiceField = stormEventGroupManager.SupportElementField("UKStandardType_R") as IUnitizedField;
            IUnitizedField m560ChoiceField = stormEventGroupManager.SupportElementField("UKStandardType_M560") as IUnitizedField;

            // The location value is unboxed straight to int, so it must be stored as a boxed int
            // or the cast throws.
            int standardUKLocation = (int)standardUKLocationField.GetValue(stormEventGroupID);
            bool isUKStandardLocationLondon = standardUKLocation == 0;
            // Each working unit is set before its read, so r comes back unitless and m560 in
            // millimetres.
            rChoiceField.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.UnitlessUnit;
            double r = rChoiceField.GetDoubleValue(stormEventGroupID);
            m560ChoiceField.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Millimeters;
            double m560 = m560ChoiceField.GetDoubleValue(stormEventGroupID);

            return IsStandardUKEquationValid(r, m560, stormEventGroupID);
        }

        /// <summary>
        /// Computes standard UK.
        /// </summary>
        public void ComputeStandardUK(int stormEventGroupID)
        {
            ISupportElementManager stormEventGroupManager = DomainDataSet.SupportElementManager((int) SupportElementType.StormEventGroup);

            IField standardUKLocationField = stormEventGroupManager.SupportElementField("UKStandardLocation");
            IUnitizedField rChoiceField = stormEventGroupManager.SupportElementField("UKStandardType_R") as IUnitizedField;
            IUnitizedField m560ChoiceField = stormEventGroupManager.SupportElementField("UKStandardType_M560") as IUnitizedField;

            int standardUKLocation = (int)standardUKLocationField.GetValue(stormEventGroupID);
            // Location code 0 sets the London flag, which is passed on to the intensity equation.
            bool isUKStandardLocationLondon = standardUKLocation == 0;
            rChoiceField.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.UnitlessUnit;
            double r = rChoiceField.GetDoubleValue(stormEventGroupID);
            m560ChoiceField.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Millimeters;
            double m560 = m560ChoiceField.GetDoubleValue(stormEventGroupID);

            if (IsStandardUKEquationValid(r, m560, stormEventGroupID))
            {
                // These twelve default return periods, in years, are used when the group has no
                // stored storm events.
                double[] arrayReturnEvents = new double[]
				{
					1.0d, 2.0d, 3.0d, 4.0d, 5.0d, 
					10.0d, 20.0d, 25.0d, 30.0d, 50.0d, 
					75.0d, 100.0d
				};
                // Durations in minutes, from 2 to 10080; each becomes one table row, in this
                // order.
                double[] arrayDurations = new double[]
				{
					2.0d, 5.0d, 10.0d, 15.0d, 30.0d, 60.0d, 120.0d, 
					180.0d, 240.0d, 360.0d, 480.0d, 600.0d, 720.0d, 
					960.0d, 1440.0d, 2160.0d, 2880.0d, 4320.0d, 5760.0d, 
					7200d, 8640.0d, 10080.0d
				};
                // The group's storm events are kept as a collection manager held in the
                // StormEventsCollection field's value for this group id.
                IEditField stormEventGroups = stormEventGroupManager.SupportElementField("StormEventsCollection") as IEditField;
                ICollectionFieldListManager storm = stormEventGroups.GetValue(stormEventGroupID) as ICollectionFieldListManager;

                // Manage storm events

                IEditField returnEvents = storm.Field("StormEventsCollection_ReturnEvent") as IEditField;
                (returnEvents as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;
                IEditField stormType = storm.Field("StormEventType") as IEditField;
                IEditField returnEventGuids = storm.Field("StormEventsCollection_StormIdentifier") as IEditField;

                // Events are seeded and the table reloaded only when the manager holds exactly one
                // field; with more fields this step is skipped.
                if (Fields.Count == 1)
                {
                    if (storm.Count == 0)
                    {
                        for (int intIndex = 0; intIndex < arrayReturnEvents.Length; intIndex++)
                        {
                            // Each seeded event gets type None, a fresh Guid as its identifier and
                            // one default return period, so twelve events are added.
                            int newEvent = storm.Add();
                            stormType.SetValue(newEvent, (int)Syrofen.Domain.LibraryObjects.StormEventType.None);
                            returnEventGuids.SetValue(newEvent, Guid.NewGuid());
                            returnEvents.SetValue(newEvent, arrayReturnEvents[intIndex]);
                        }
                        // The changed collection is written back to the group so the new events
                        // stay with it.
                        stormEventGroups.SetValue(stormEventGroupID, storm);
                    }
                    // The reload runs whether or not events were just added, so the table reflects
                    // the group's current events before rows are rebuilt.
                    Load(stormEventGroupID);
                }
                if (storm.Count > 0)
                {
                    // Use existing return periods if the storm events are defined, otherwise use default list
                    arrayReturnEvents = new double[storm.Count];
                    // Stored return periods replace the defaults, giving one column per stored
                    // event; the loop index is used as the row id.
                    for (int rp = 0; rp < storm.Count; rp++)
                    {
                        double stormEventReturnPeriod = (double)returnEvents.GetValue(rp);
                        arrayReturnEvents[rp] = stormEventReturnPeriod;
                    }
                }
                // End storm events
                // Populate table with new values
                // Clear existing durations
                DeletingRange = true;
                try
                {
                    // Always removing row 0 until Count reaches zero clears the table without
                    // indexing past the shrinking end.
                    while (Count > 0)
                    {
                        RemoveDuration(0);
                    }
                }
                finally
                {
                    DeletingRange = false;
                }
                // Add new durations
                try
                {
                    // The flag is set inside try so that the finally block resets it even if
                    // adding a duration throws.
                    IsLoading = true;
                    for (int intIndex = 0; intIndex < arrayDurations.Length; intIndex++)
                    {
                        // All 22 durations are added in minutes, so row durationIndex lines up
                        // with arrayDurations[durationIndex] in the loop below.
                        AddDuration(arrayDurations[intIndex], Syrofen.Support.Units.UnitConversionManager.UnitIndex.Minutes);
                    }
                }
                finally
                {
                    IsLoading = false;
                }

                FieldCollection tableFieldCollection = Columns();
                // Step through events
                for (int eventIndex = 0; eventIndex < arrayReturnEvents.Length; eventIndex++)
                {
                    double returnEventYears = arrayReturnEvents[eventIndex];
                    // Step through durations
                    for (int durationIndex = 0; durationIndex < arrayDurations.Length; durationIndex++)
                    {
                        // Convert minutes to hours
                        double durationHours = arrayDurations[durationIndex] / 60.0d;
                        // Example: event 0 of the default list (1 year) and row 1 (5 minutes) give
                        // durationHours 5 / 60 ≈ 0.0833, which is passed with m560, r and the
                        // London flag.
                        double equationIntensity = WallingfordMethodRainfallCalculator.ComputeIntensity(
                            durationHours, returnEventYears, m560, r, isUKStandardLocationLondon);

                        Syrofen.Support.Units.Unit fromUnit = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt(Syrofen.Support.Units.UnitConversionManager.UnitIndex.MilliMetersPerHour);
                        Syrofen.Support.Units.Unit toUnit = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt(Syrofen.Support.Units.UnitConversionManager.UnitIndex.CubicFeetPerSecond);
                        // The equation's result is taken as millimetres per hour and converted
                        // into the CubicFeetPerSecond unit before storage.
                        double convertedIntensity = toUnit.ConvertFrom(equationIntensity, fromUnit);

                        // Column eventIndex of the table receives the intensities for return event
                        // eventIndex, one value per duration row.
                        IEditField field = tableFieldCollection[eventIndex] as IEditField;
                        field.SetValue(durationIndex,convertedIntensity);
                    }
                }
            }
        }

        private bool IsStandardUKEquationValid(double r, double m560, int stormEventGroupID)
        {
            // Both inputs must be strictly positive; zero, a negative value or NaN fails because
            // each comparison returns false.
            return r > 0 && m560 > 0;
        }

    }
}
