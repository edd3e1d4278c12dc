/*
 * Converts a pond's elevation-volume table into a stepwise elevation-area table. The overriding
 * Calculate reads the elevation, volume and void-space columns in feet, cubic feet and unitless
 * percent. It passes them to the array Calculate, which turns each pair of consecutive rows into
 * one flat-area segment described by two points. It then rebuilds Notifications with warnings when
 * the volume type is ParkingLot or the first volume is not zero. The element and scenario IDs are
 * kept only to tag those notifications.
 */
using System;
using System.Collections.Generic;

using DMdomainmanager = Syrofen.Domain.ICollectionFieldListManager;
using DMstormsewertype = VolumeTypeEnum;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Support.User;

namespace Syrofen.Hydraulics.Volume
{
    /// <summary>
    /// Used for importing the legacy elevation-volume relationship and converting it to
    /// a stage-area relationship for the precrecored transform.
    /// </summary>
    public class PondElevationVolumeTranslator : PondVolumeCalculator
    {
        #region Constructors

        /// <summary>
        /// The base constructor records the volume type that ValidateCurve reads back through
        /// VolumeType; the base void-space array stays unset because void spaces here come per row
        /// from the list.
        /// </summary>
        public PondElevationVolumeTranslator(DMstormsewertype volumetype, int elementID, int scenarioID)
            : base(volumetype)
        {
            this._ElementID = elementID;
            this._ScenarioID = scenarioID;
        }

        #endregion

        /// <summary>
        /// Calculates the areas
        /// </summary>
        public void Calculate(double[] elevations, double[] volumes, double[] voidSpaces, out double[] newElevations, out double[] areas)
        {
            // Each of the count-1 intervals produces two points, so n rows give 2n-2 outputs (3
            // rows give 4). Math.Max turns zero or one row into empty arrays instead of a negative
            // length.
            int count = volumes.Length;
            int parameterCount = Math.Max(0, (2 * count) - 2);
            areas = new double[parameterCount];
            newElevations = new double[parameterCount];

            int j = 0;
            int k = 1;

            for (int i = 1; i < count; i++)
            {
                double volume1 = volumes[i - 1];
                double volume2 = volumes[i];

                // The upper row's void space scales that interval's volume increment.
                double voidSpace = voidSpaces[i];

                double volume = (volume2 - volume1) * voidSpace;

                double elevation1 = elevations[i - 1];
                double elevation2 = elevations[i];
                double height = elevation2 - elevation1;

                // Area is volume divided by height, converted from square feet to acres. For
                // example, volumes 0 and 43560, void space 1 and elevations 100 and 101 give 43560
                // square feet, or 1 acre. Equal elevations make height zero, so the division gives
                // infinity or NaN rather than throwing.
                double area = CalculateAreaInAcres(volume, height);


                // The even index j holds the segment's lower elevation and the odd index k holds
                // its upper end.
                newElevations[j] = elevation1;
                // Eliminate last sloped point.
                if (i == count - 1)
                {
                    newElevations[k] = elevation2;
                }
                // Add some slope so that the last sloped segment does not use.
                else
                {
                    // Every interval but the last ends 0.00001 below the next segment's start, so
                    // elevations stay strictly increasing where the area steps. For example, rows
                    // at 100, 101 and 102 give 100, 100.99999, 101 and 102.
                    newElevations[k] = elevation2 - 0.00001;
                }

                // Giving both ends the same area makes each segment flat, so the area steps
                // between segments.
                areas[j] = area;
                areas[k] = area;

                j += 2;
                k += 2;
            }
        }

        /// <summary>
        /// Perform the calculation for a pond.
        /// </summary>
        public override void Calculate(DMstormsewertype volumetype, DMdomainmanager volumelist, out double[] elevations, out double[] areas, out double[] volumes)
        {
            // The working unit is set before reading so GetDoubleValue returns feet, which
            // CalculateAreaInAcres assumes along with cubic feet.
            Domain.IUnitizedField original_pondelevationfield = (Domain.IUnitizedField)volumelist.Field("ElevationVolumeListItem_PondElevation");
            original_pondelevationfield.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            Domain.IUnitizedField original_pondvolumefield = (Domain.IUnitizedField)volumelist.Field("ElevationVolumeListItem_PondVolume");
            original_pondvolumefield.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeet;

            Domain.IUnitizedField void_space_field = (Domain.IUnitizedField)volumelist.Field("ElevationVolumeListItem_VoidSpace");
            void_space_field.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessPercent;

            // The volumes output holds the raw values read from the list, without the void-space
            // adjustment applied to the areas.
            int count = volumelist.Count;
            double[] originalElevations = new double[count];
            double[] originalVoidSpaces = new double[count];
            volumes = new double[count];


            for (int i = 0; i < count; i++)
            {
                originalElevations[i] = original_pondelevationfield.GetDoubleValue(i);
                volumes[i] = original_pondvolumefield.GetDoubleValue(i);
                originalVoidSpaces[i] = void_space_field.GetDoubleValue(i);
            }

            // The elevations and areas outputs come from the array overload; validation afterwards
            // checks the original rows, not the converted ones.
            this.Calculate(originalElevations, volumes, originalVoidSpaces, out elevations, out areas);

            // validate
            this.ValidateCurve(originalElevations, volumes, originalVoidSpaces);
        }

        #region Validation

        /// <summary>
        /// The list is replaced on every call, so Notifications reflects only the latest Calculate.
        /// </summary>
        private void ValidateCurve(double[] originalElevations, double[] volumes, double[] voidSpaces)
        {
            _Notifications = new List<IUserNotification>();

            // message if transform switches from landuse method to library method
            if (VolumeType == DMstormsewertype.ParkingLot)
                _Notifications.Add(GetUserNotification(_ElementID, _ScenarioID, MessageKeys.PreComputedElevAreaMsg.ToString(), NotificationLevel.Warning));

            // see if first volume is non-zero
            if (volumes.Length > 1 && Math.Abs(volumes[0] - 0.0) > 0.001)
                _Notifications.Add(GetUserNotification(_ElementID, _ScenarioID, MessageKeys.PreComputedElevAreaZeroMsg.ToString(), NotificationLevel.Warning));

        }

        /// <summary>
        /// Each warning is tagged with the scenario element type, the "SwmmValidationSource" source
        /// and the pond's element and scenario IDs.
        /// </summary>
        private IUserNotification GetUserNotification(int elementID, int scenarioID, string messageKey, NotificationLevel level)
        {
            return new CalculationUserNotification(
                (int)ModelingElementType.Scenario,
                level,
                messageKey,
                "SwmmValidationSource",
                elementID,
                "",
                scenarioID);
        }

        #endregion

        // reduce volume due to the void spaces hence adjusting the area
        private double CalculateAreaInAcres(double volumeInCubicFeet, double heightInFeet)
        {
            return Unit.Acres.ConvertFrom(volumeInCubicFeet / heightInFeet, Unit.SquareFeet);
        }

        #region Member Variables

        private double m_doubleArea1;
        private double m_doubleElevation1;
        private double m_doubleElevation2;
        private double m_doubleVolume1;
        private double m_doubleVolume2;

        private int _ElementID;
        private int _ScenarioID;
        private List<IUserNotification> _Notifications;

        #endregion

        #region Message Pump

        private double Area1
        {
            get { return m_doubleArea1; }
            set { m_doubleArea1 = value; }
        }

        private double Elevation1
        {
            get { return m_doubleElevation1; }
            set { m_doubleElevation1 = value; }
        }

        private double Elevation2
        {
            get { return m_doubleElevation2; }
            set { m_doubleElevation2 = value; }
        }

        private double Volume1
        {
            get { return m_doubleVolume1; }
            set { m_doubleVolume1 = value; }
        }

        private double Volume2
        {
            get { return m_doubleVolume2; }
            set { m_doubleVolume2 = value; }
        }

        private double Volume
        {
            get { return Volume2 - Volume1; }
        }

        /// <summary>
        /// Returns an empty list before any Calculate. Since each Calculate swaps in a new list, a
        /// reference taken earlier will not see later warnings.
        /// </summary>
        public List<IUserNotification> Notifications
        {
            get
            {
                if (_Notifications == null)
                    _Notifications = new List<IUserNotification>();

                return _Notifications;
            }
        }

        #endregion
    }
}
