/*
 * Models one curve-number sub-area: a base CN, an area, and a connected and an unconnected
 * impervious percentage. ComputeWeightedCN raises the base CN toward 98 according to those
 * percentages. Validate checks the same four values against fixed ranges and returns error
 * notifications. It adds a warning when the combined impervious percentage passes 30.01. Clone
 * copies every value, Description included, into a new object.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain.Common.Hydrology
{
    public class ScsCn : IScsCn
    {
        /// <summary>
        /// Values at or below 0.001 make ComputeWeightedCN treat a percentage as absent. This
        /// threshold is used for the connected percentage as well as the unconnected one.
        /// </summary>
        private const double MINIMUMUC = 0.001;
        private const double MINIMUMC = 0.001;
        /// <summary>
        /// Cap on connected plus unconnected impervious percent. Exceeding it produces only a
        /// warning, not an error.
        /// </summary>
        private const double MAXIMUMPimp = 30.01;
        private const double MINIMUMCN = 0;
        private const double MAXIMUMCN = 100;
        private const double MAXIMUMPERCENT = 100;
        private const double MINIMUM = 0;

        /// <summary>
        /// The third argument is the connected percentage and the fourth the unconnected one.
        /// Description starts as an empty string rather than null.
        /// </summary>
        public ScsCn(double cn, double area, double c, double uc)
        {
            this.Description = string.Empty;
            this.CN = cn;
            this.Area = area;
            this.PercentConnected = c;
            this.PercentUnconnected = uc;
        }

        /// <summary>
        /// Returns a new ScsCn, so changing the copy's properties leaves this instance untouched.
        /// </summary>
        public IScsCn Clone()
        {
            IScsCn scsDataPoint = new ScsCn(CN, Area, PercentConnected, PercentUnconnected);
            scsDataPoint.Description = Description;

            return scsDataPoint;
        }

        /// <summary>
        /// The CN is broken down into two groups, impervious and pervious and then weights them.
        /// These groups are connected or unconnected.  Unconnected impervious areas act as less impervious
        /// since the water is not being channeled.
        /// </summary>
        /// <returns>CN</returns>
        public double ComputeWeightedCN()
        {
            //Get the total impervious
            double percentImp = PercentConnected + PercentUnconnected;
            double cn = 0;

            //UC case 
            if (PercentUnconnected > MINIMUMUC)
            {
                // ucRatio is the unconnected share of the impervious total, and it cuts the rise
                // toward 98 by up to half. For example, CN 60 with 10 connected and 10 unconnected
                // gives percentImp 20 and ucRatio 0.5, so cn = 60 + 0.2 × 38 × 0.75 = 65.7.
                double ucRatio = PercentUnconnected / percentImp;
                cn = CN + (percentImp / MAXIMUMPERCENT) * (98 - CN) * (1 - Constants.Half * ucRatio);
            }
            else
            {
                //C case
                if (PercentConnected > MINIMUMUC)
                {
                    // All impervious area here is connected, so the full rise applies. For
                    // example, CN 60 with 20 connected gives 60 + 0.2 × 38 = 67.6.
                    cn = CN + (percentImp / MAXIMUMPERCENT) * (98 - CN);
                }
                else
                {
                    //OnlyCN case
                    cn = CN;
                }
            }

            // The unconnected test runs first, so any unconnected amount selects that formula even
            // when the connected percentage is zero. In that case ucRatio is 1 and the rise is
            // halved.
            return cn;
        }

        /// <summary>
        /// Every check runs independently, so one sub-area can yield several notifications. The
        /// returned list is empty when all values pass.
        /// </summary>
        public IList<IUserNotification> Validate(int elementTypeID, int elementID, int scenarioID)
        {
            IList<IUserNotification> userNotifications = new List<IUserNotification>();
            // The accepted CN range excludes 0 and includes 100.
            if (CN <= MINIMUMCN || CN > MAXIMUMCN)
            {
                userNotifications.Add(NewUserNotification(elementTypeID, "ScsCNVolumeCNInvalid", elementID, scenarioID));
            }

            if (Area <= MINIMUM)
            {
                userNotifications.Add(NewUserNotification(elementTypeID, "ScsCNVolumeAreaInvalid", elementID, scenarioID, new object[] { MINIMUM }, new Unit[] { Unit.Acres }, new string[] { "area_medium" }));
            }

            if (PercentConnected < MINIMUM || PercentConnected > MAXIMUMPERCENT)
            {
                userNotifications.Add(NewUserNotification(elementTypeID, "ScsCNVolumeCInvalid", elementID, scenarioID,
                                                          new object[] { MINIMUM, MAXIMUMPERCENT }, new Unit[] { Unit.PercentPercent, Unit.PercentPercent },
                                                          new string[] { "percent", "percent" }));
            }

            if (PercentUnconnected < MINIMUM || PercentUnconnected > MAXIMUMPERCENT)
            {
                userNotifications.Add(NewUserNotification(elementTypeID, "ScsCNVolumeUCInvalid", elementID, scenarioID,
                                                          new object[] { MINIMUM, MAXIMUMPERCENT }, new Unit[] { Unit.PercentPercent, Unit.PercentPercent },
                                                          new string[] { "percent", "percent" }));
            }

            // This is a warning-level notification. The message takes the two percentages, their
            // localized labels lowercased, and the 30.01 limit, each paired with a unit and a
            // formatter entry.
            if (PercentUnconnected + PercentConnected > MAXIMUMPimp)
            {
                string unconnected = TextManager.Current["SubareaCollection_PercentUnconnectedImperviousArea", new string[0]].ToLower();
                string connected = TextManager.Current["SubareaCollection_PercentConnectedImperviousArea", new string[0]].ToLower();
                userNotifications.Add(NewWarningUserNotification(elementTypeID, "CatchmentCNUCPlusCExceedsMaximum", elementID, scenarioID,
                                                          new object[] { PercentConnected, unconnected, PercentUnconnected, connected, MAXIMUMPimp}, new Unit[] { Unit.PercentPercent, Unit.None, Unit.PercentPercent, Unit.None, Unit.PercentPercent },
                                                          new string[] { "percent", null, "percent", null, "percent"}));
            }
            return userNotifications;
        }

        public string Description { get; set; }
        public double CN { get; set; }
        public double Area { get; set; }
        public double PercentConnected { get; set; }
        public double PercentUnconnected { get; set; }

        #region Private
        /// <summary>
        /// Overload for error messages that need no values; it passes empty parameter, unit and
        /// formatter arrays.
        /// </summary>
        private IUserNotification NewUserNotification(int elementTypeID, string messageKey, int elementID, int scenarioID)
        {
            return NewUserNotification(elementTypeID, messageKey, elementID, scenarioID, new object[] { }, new Unit[] { }, new string[] { });
        }

        /// <summary>
        /// Same as the error builder below but at Warning level. Both tag the source
        /// "PreCalculationSource" and pass an empty string argument.
        /// </summary>
        private IUserNotification NewWarningUserNotification(int elementTypeID, string messageKey, int elementID, int scenarioID, object[] parameters, Unit[] units, string[] formatters)
        {
            return new CalculationUserNotification(elementTypeID, NotificationLevel.Warning, messageKey, "PreCalculationSource", elementID, string.Empty, scenarioID, parameters, units, formatters);
        }

        private IUserNotification NewUserNotification(int elementTypeID, string messageKey, int elementID, int scenarioID, object[] parameters, Unit[] units, string[] formatters)
        {
            return new CalculationUserNotification(elementTypeID, NotificationLevel.Error, messageKey, "PreCalculationSource", elementID, string.Empty, scenarioID, parameters, units, formatters);
        }
        #endregion
    }
}
