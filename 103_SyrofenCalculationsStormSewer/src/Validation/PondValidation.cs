/*
 * Checks pond input and records problems as user notifications through the ElementValidationBase
 * helpers and the UserNotifications list. ValidateElevations compares an initial elevation against
 * the bottom and top elevations passed in. ValidateVoidSpace reads the void space settings of a
 * pond from the data set and rejects values outside the range above 0 up to 100 percent. When its
 * isValidating flag is false, the void space check throws after recording the notification.
 */
#region Namespaces
using System;
using System.Collections;
using System.Globalization;

// Local

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
#endregion

namespace Syrofen.Calculations.StormSewer.Validation
{
    public class PondValidation : ElementValidationBase
    {
        private IDomainField m_invertElevField;
        public PondValidation(int scenarioId, IDomainElementManager domainElementManager, IList userNotificationList)
            : base(scenarioId, userNotificationList, domainElementManager)
        {
        }

        /// <summary>
        /// At most one message is produced, because the top check runs only when the initial
        /// elevation is not below the bottom. Both bounds are inclusive. Example: with bottom 100
        /// and top 110, an initial 99 gives the bottom message, 111 gives the top message, and 100
        /// or 110 passes. The unit and formatter arrays line up with the three message arguments,
        /// so the middle text argument gets neither.
        /// </summary>
        public void ValidateElevations(int pondId, double initialElev, double bottomElev, double topElev, 
            bool isValidating)
        {
            if (initialElev < bottomElev)
            {
                // The formatter name is taken from the invert elevation field, so both elevations
                // in the message are formatted like that field.
                string fldType = InvertElevationField.FieldType.NumericFormatterName;
                CreateUserNotification(NotificationLevel.Error, pondId, 
                    MessageKeys.ConfigElevInitialElevLessThanBottomElev.ToString(),
                    DisplayStrings.DS_PondCalculationElement.ToString(CultureInfo.InvariantCulture),
                    new Object[] { initialElev, "pond's", bottomElev },
                    isValidating,
                    new Unit[] { Unit.Feet, Unit.None, Unit.Feet },
                    new string[] { fldType, null, fldType });
            }
            else if (initialElev > topElev)
            {
                string fldType = InvertElevationField.FieldType.NumericFormatterName;
                CreateUserNotification(NotificationLevel.Error, pondId,
                    MessageKeys.ConfigElevInitialElevMoreThanTopElev.ToString(), 
                    36136.ToString(CultureInfo.InvariantCulture),
                    new Object[] { initialElev, "pond's", topElev },
                    isValidating,
                    new Unit [] { Unit.Feet, Unit.None, Unit.Feet },
                    new string[] { fldType, null, fldType });
            }
        }

        /// <summary>
        /// Both fields are fetched on every call. Void space is read in percent, so a valid value
        /// lies in (0, 100]: 0 and any negative value fail, 100 passes, and 100.5 fails. When the
        /// use flag is off, the value is not checked at all.
        /// </summary>
        public void ValidateVoidSpace(int pondNodeId, IDomainDataSet domainDataSet, bool isValidating)
        {
            IField useVoidSpaceField = domainDataSet.FieldManager.DomainElementField(
                "Physical_UseVoidSpace", 
                "Physical", "Pond");
            IUnitizedField voidSpaceField = domainDataSet.FieldManager.DomainElementField(
                "Physical_VoidSpace", 
                "Physical", 
                "Pond") as IUnitizedField;
            voidSpaceField.WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;

            bool useVoidSpace = (bool)useVoidSpaceField.GetValue(pondNodeId);
            
            if (useVoidSpace)
            {
                double voidSpace = voidSpaceField.GetDoubleValue(pondNodeId);
                if (voidSpace <= 0 || voidSpace > 100)
                {
                    // The message arguments are the bad value and the two bounds, each with a
                    // percent unit and formatter. The scenario ID comes from the active scenario
                    // of the data set, not from the one passed to the constructor.
                    IUserNotification userNotification = new CalculationUserNotification(
                        7,
                        NotificationLevel.Error,
                        "VoidSpaceInvalid",
                        "HydraulicResults",
                        pondNodeId,
                        String.Empty,
                        domainDataSet.ScenarioManager.ActiveScenarioID,
                        new Object[] { voidSpace, 0d, 100d },
                        new Unit[] 
                        {
                            Unit.PercentPercent, 
                            Unit.PercentPercent,
                            Unit.PercentPercent
                        },
                        new string[] 
                        {
                            "percent",
                            "percent",
                            "percent"
                        },
                        -1);

                    UserNotifications.Add(userNotification);
                    // Outside validation a bad void space is fatal. Every notification gathered so
                    // far, not only this one, is copied into the exception. The cast requires
                    // UserNotifications to be an ArrayList.
                    if (!isValidating)
                    {
                        throw new Syrofen.Calculations.Support.EngineFatalErrorException(
                            (IUserNotification[])((ArrayList)UserNotifications).ToArray(typeof(IUserNotification)));
                    }
                }
            }
        }

        public static IUserNotification ValidateUpstreamAndDownstreamBoundaryElementConnection(int headwallID, 
            int scenarioID, IDomainDataSet domainDataSet)
        {
            return null;
        }
        #region Properties
        /// <summary>
        /// Looked up once through the base class's element manager and then cached; here only its
        /// numeric formatter name is used.
        /// </summary>
        private IDomainField InvertElevationField
        {
            get
            {
                if (m_invertElevField == null)
                {
                    m_invertElevField = ((IDomainElementManager)ModelingElementManager).DomainElementField(
                    "Physical_InvertElevation",
                        "Physical") as IDomainField;
                }
                return m_invertElevField;
            }
        }
        #endregion
    }
}
