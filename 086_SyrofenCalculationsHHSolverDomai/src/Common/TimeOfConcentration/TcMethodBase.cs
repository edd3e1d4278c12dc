/*
 * Shared shell for the time-of-concentration methods. Compute stores the subclass's time, which
 * TcSegmentInSeconds treats as hours, then stores the velocity the subclass derives from that
 * stored time. Validate records the element, id and scenario, runs the subclass checks and returns
 * the notification list. The helpers stamp those ids onto each error they build, with the
 * offending value, a zero bound and the localized method name appended as the last parameter.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration
{
    public abstract class TcMethodBase : ITcMethod
    {
        #region Fields

        protected const double MINIMUM = 0.0;

        #endregion

        #region Constructors

        /// <summary>
        /// The method type fixes which localized name goes onto every notification. The list is
        /// created once here and reused by every Validate call.
        /// </summary>
        public TcMethodBase(TcMethodTypeEnum tcMethod)
        {
            this.TcMethod = tcMethod;
            this.UserNotifications = new List<IUserNotification>();
        }

        #endregion

        #region Public IO Methods

        public abstract void Write(System.IO.BinaryWriter writer, long location);

        public abstract void Read(System.IO.BinaryReader reader, long location);

        public abstract void Read(ITcMethodResult result);

        #endregion

        #region Public Algorithm

        /// <summary>
        /// ComputeImpl must run first, because each ComputeVelocity reads TcSegment through
        /// TcSegmentInSeconds; swapping the lines would use the previous time.
        /// </summary>
        public void Compute()
        {
            this.TcSegment = this.ComputeImpl();
            this.TcSegmentVelocity = this.ComputeVelocity();
        }

        protected abstract double ComputeImpl();

        protected abstract double ComputeVelocity();

        /// <summary>
        /// The ids are stored before ValidateImpl so that helper calls inside it can stamp them.
        /// The returned list is the internal list itself, and earlier notifications are not cleared
        /// from it.
        /// </summary>
        public IList<IUserNotification> Validate(int elementTypeId, int id, int scenarioId)
        {
            this.ElementTypeId = elementTypeId;
            this.ID = id;
            this.ScenarioId = scenarioId;

            this.ValidateImpl();

            return this.UserNotifications;
        }

        protected abstract void ValidateImpl();

        #region Clone

        protected abstract ITcMethod CloneImpl();

        /// <summary>
        /// Public entry point; each subclass decides which properties its clone carries.
        /// </summary>
        public ITcMethod Clone()
        {
            return this.CloneImpl();
        }

        #endregion

        #endregion

        #region Properties

        public TcMethodTypeEnum TcMethod { get; private set; }

        protected int ElementTypeId { get; private set; }

        protected int ID { get; private set; }

        protected int ScenarioId { get; private set; }

        public double TcSegment { get; protected set; }

        public double TcSegmentVelocity { get; protected set; }

        protected IList<IUserNotification> UserNotifications { get; private set; }

        /// <summary>
        /// TcSegment is read as hours, so 0.25 h gives 900 s. A zero time makes the velocity
        /// divisions infinite or NaN.
        /// </summary>
        protected double TcSegmentInSeconds
        {
            get { return Unit.Seconds.ConvertFrom(this.TcSegment, Unit.Hours); }
        }

        #endregion

        #region User Notifications
        
        /// <summary>
        /// Uses the default message key; the overload below lets a caller pass another key with the
        /// same parameters.
        /// </summary>
        protected void AddHydraulicLengthUserNotification(double hydraulicLength)
        {
            this.AddHydraulicLengthUserNotification(hydraulicLength, "TcHydraulicLengthInvalid");
        }

        /// <summary>
        /// The message parameters are the offending length and the bound 0, both formatted as
        /// lengths in feet.
        /// </summary>
        protected void AddHydraulicLengthUserNotification(double hydraulicLength, string messageKey)
        {
            this.AddUserNotification(this.ElementTypeId, NotificationLevel.Error, messageKey, "PreCalculationSource", this.ID,
                                     this.ScenarioId, new object[] { hydraulicLength, 0d },
                                     new[] { Unit.Feet, Unit.Feet }, new[] { "length", "length" }, -1);
        }
        
        protected void AddManningsNUserNotification(double manningsN)
        {
            this.AddUserNotification(this.ElementTypeId, NotificationLevel.Error, "TcManningsNInvalid", "PreCalculationSource", this.ID,
                                     this.ScenarioId, new object[] { manningsN, 0d },
                                     new[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new[] { "coefficient", "coefficient" }, -1);
        }

        protected void AddHydraulicRadiusUserNotification(double hydraulicRadius)
        {
            this.AddUserNotification(this.ElementTypeId, NotificationLevel.Error, "TcHydraulicRadiusInvalid", "PreCalculationSource", this.ID,
                                     this.ScenarioId, new object[] { hydraulicRadius, 0d },
                                     new[] { Unit.Feet, Unit.Feet }, new[] { "length", "length" }, -1);
        }

        protected void AddSlopeUserNotification(double slope)
        {
            this.AddUserNotification(this.ElementTypeId, NotificationLevel.Error, "TcSlopeInvalid", "PreCalculationSource", this.ID,
                                     this.ScenarioId, new object[] { slope, 0d },
                                     new[] { Unit.FootPerFoot, Unit.FootPerFoot }, new[] { "slope", "slope" }, -1);
        }

        protected void AddKCoefficientUserNotification(double kCoeff)
        {
            this.AddUserNotification(this.ElementTypeId, NotificationLevel.Error, "TcKCoeffInvalid", "PreCalculationSource", this.ID,
                                     this.ScenarioId, new object[] { kCoeff, 0d },
                                     new[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new[] { "coefficient", "coefficient" }, -1);
        }

        protected void AddTcMultiplierUserNotification(double tcMultiplier)
        {
            this.AddUserNotification(this.ElementTypeId, NotificationLevel.Error, "TcKirpirchTcMultiplierInvalid", "PreCalculationSource", this.ID,
                                     this.ScenarioId, new object[] { tcMultiplier, 0d },
                                     new[] { Unit.UnitlessUnit, Unit.UnitlessUnit }, new[] { "coefficient", "coefficient" }, -1);
        }

        /// <summary>
        /// Pads each array by one entry. The parameters get the method name looked up as
        /// "tcmethodtype_" plus the lowercased enum name, so KirpichPA gives
        /// tcmethodtype_kirpichpa; its unit is None and its formatter "none". All three arrays keep
        /// equal lengths, so each value still pairs with its unit and formatter.
        /// </summary>
        protected void AddUserNotification(int elementTypeID, NotificationLevel notificationLevel, string messageKey, string sourceKey, 
                                           int elementId, int scenarioID, object[] parameters, Unit[] workingUnits, string[] formatters, int timeIndex = -1)
        {
            object[] values = new object[parameters.Length + 1];
            Array.Copy(parameters, values, parameters.Length);
            values[values.Length - 1] =
                TextManager.Current["tcmethodtype_" + this.TcMethod.ToString().ToLowerInvariant()];

            Unit[] workingUnitsArray = new Unit[workingUnits.Length + 1];
            Array.Copy(workingUnits, workingUnitsArray, workingUnits.Length);
            workingUnitsArray[workingUnitsArray.Length - 1] = Unit.None;

            string[] formattersArray = new string[formatters.Length + 1];
            Array.Copy(formatters, formattersArray, formatters.Length);
            formattersArray[formattersArray.Length - 1] = "none";

            // Only Error level is stored; at any other level the padded arrays are built and then
            // dropped.
            if (notificationLevel == NotificationLevel.Error)
            {
                this.UserNotifications.Add(new CalculationUserNotification(elementTypeID, notificationLevel, messageKey, sourceKey, 
                                                                           elementId, string.Empty, scenarioID, values, workingUnitsArray, 
                                                                           formattersArray, timeIndex));
            }
        }

        #endregion
    }
}
