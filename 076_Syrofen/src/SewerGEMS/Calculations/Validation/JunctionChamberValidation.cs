/*
 * Checks one junction chamber's input before a hydraulic run: its transition length, its invert,
 * top and ground elevations, and the coefficients of the headloss method it uses. Validate stores
 * the element id, which the private checks read, then clears the notification list and runs the
 * checks in order. Any notifications it collects are handed to the notification manager. The two
 * public static checks add error or warning notifications to a list the caller supplies. When
 * called with inCalculation true, they throw a ValidationException after adding an error. The
 * instance path always passes false, so it only collects.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Garvivik.Validation;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.LicensingFacade;

namespace Syrofen.SewerGEMS.Calculations.Validation
{
    public class JunctionChamberValidation : HydraulicValidationBase
    {
        /// <summary>
        /// Element being validated. Validate sets it before any check runs, and the checks read it
        /// through ID.
        /// </summary>
        private int id;

        public JunctionChamberValidation(DomainNetworkElementInput networkinput, SupportElementElementInput supportinput,
          InputData inputData, IUserNotificationManager userNotificationMan, IDictionary numericFormatterMap, License license)
          : base(networkinput, supportinput, inputData, userNotificationMan, numericFormatterMap, license)
        {
          InitializeNotifications(32);
        }

        /// <summary>
        /// Shared tolerance. The top must sit at least this far above the invert, and may rise up
        /// to this far above the ground without a warning.
        /// </summary>
        static double SmallElevationDifference = 0.01; // .01 feet.. (.003 meter ).

        // ------- Public Function -------------------
        public void Validate(int id)
        {
          // Must be set first, because every helper below reads this.id or ID instead of taking
          // the id as a parameter.
          this.id = id;
          // Clearing here keeps leftover notifications from a previous element out of this
          // element's batch.
          this.UserNotifications.Clear();

          ValidateSize();
          ValidateElevations();
          ValidateHeadLoss();

          // Notifications are copied to the manager and the local list is emptied, so the same
          // instance can validate the next element.
          if(UserNotifications.Count > 0)
          {
            UserNotificationManager.AddRange(this.UserNotifications);
            UserNotifications.Clear();
          }
        }

        private void ValidateSize()
        {
          // Assumes the network input is the Ixsalio dynamic type. Any other type yields null
          // from the 'as' cast and throws on the member call.
          double transitionLength = ( NetworkInput as Syrofen.Ixsalio.ModelingObjects.Dynamic.IxsalioDomainNetworkElementInput ).JunctionChamberElementInput().Physical_TransitionLength(this.id);

          // inCalculation is false, so a negative length only adds an error and validation goes on
          // to the elevation and headloss checks.
          Syrofen.SewerGEMS.Calculations.Validation.JunctionChamberValidation.ValidateJunctionChamberTransitionLength(this.ScenarioId, this.id, transitionLength, InputData, this.UserNotifications, this.NumericFormatterMap, false);
        }

        private void ValidateElevations()
        {
          double groundElevation =
              (NetworkInput as Syrofen.Ixsalio.ModelingObjects.Dynamic.IxsalioDomainNetworkElementInput ).BaseNodeInput().Physical_GroundElevation(this.id);

          double invertElev = 
              ( (NetworkInput as Syrofen.Ixsalio.ModelingObjects.Dynamic.IxsalioDomainNetworkElementInput ).GravityNodeInput().Physical_InvertElevation(this.id));

          double topElevation;
          // Read through a generic field lookup instead of a typed accessor, and the value is cast
          // straight to bool.
          IField field = NetworkInput.DomainDataSet.FieldManager.DomainElementField("Physical_SetTopToGroundElevation", 4, 15);
          bool set_top_to_ground = (bool)field.GetValue(this.id);
          // When the flag is set, the top equals the ground, so the later top-above-ground warning
          // cannot fire. Otherwise the stored top elevation is used.
          if(set_top_to_ground)
            topElevation = groundElevation;
          else
            topElevation = (NetworkInput as Syrofen.Ixsalio.ModelingObjects.Dynamic.IxsalioDomainNetworkElementInput ).JunctionChamberElementInput().Physical_TopElevation(this.id);

          // The gravity node's invert elevation is passed as the chamber bottom.
          JunctionChamberValidation.ValidateJunctionChamberElevations(this.ScenarioId, this.id, invertElev, topElevation, groundElevation, this.UserNotifications, this.NumericFormatterMap, false);    
        }

        protected int ID
        {
          get { return id; }
        }

        private void ValidateHeadLoss()
        {
            // Only the three listed methods are checked, and any other headloss method passes with
            // no notification.
            switch (NetworkInput.GravityStructureInput().HeadlossMethod(ID))
            {
                case HeadlossMethodTypeEnum.AbsoluteHeadlossTypeType:
                    double headLoss =  NetworkInput.GravityStructureInput().AbsoluteType_AbsoluteHeadloss(ID);
                    ManholeCatchbasinPhysicalValidation.ValidateAbsoluteHeadLoss(ScenarioId, ID,
                        headLoss, UserNotifications, NumericFormatterMap, false);
                    break;
                case HeadlossMethodTypeEnum.StandardHeadlossType:
                    double standardHeadLossCoefficient = NetworkInput.GravityStructureInput().StandardType_StandardHeadlossCoefficient(ID);
                    ManholeCatchbasinPhysicalValidation.ValidateHeadLossCoefficient(ScenarioId, ID,
                        standardHeadLossCoefficient, UserNotifications, false);
                    break;
                // Both coefficients are checked separately, so each bad one adds its own
                // notification.
                case HeadlossMethodTypeEnum.GenericHeadlossTypeType:
                    double upstreamHeadLossCoefficient = NetworkInput.GravityStructureInput().GenericType_UpstreamHeadlossCoefficient(ID);
                    double downstreamHeadLossCoefficient = NetworkInput.GravityStructureInput().GenericType_DownstreamHeadlossCoefficient(ID);
                    ManholeCatchbasinPhysicalValidation.ValidateHeadLossCoefficient(ScenarioId, ID,
                        upstreamHeadLossCoefficient, UserNotifications, false);
                    ManholeCatchbasinPhysicalValidation.ValidateHeadLossCoefficient(ScenarioId, ID,
                        downstreamHeadLossCoefficient, UserNotifications, false);
                    break;
            }
        }

        /// <summary>
        /// Static so that calculation code can call it directly. Both checks run in order unless
        /// the first one throws.
        /// </summary>
        public static void ValidateJunctionChamberElevations(int scenarioId, int elementId, double bottomElev, double topElev, double groundElev, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
          double elevationDiff = topElev - bottomElev;

          // Example: invert 100.00 and top 100.005 give 0.005, which is below 0.01, so this is an
          // error. Equal or inverted elevations fail the same way.
          if(elevationDiff < SmallElevationDifference)
          {
            IUserNotification userNotification = new CalculationUserNotification(0,
              NotificationLevel.Error, MessageKeys.SWGJunctionChamberBottomHigherThanTop.ToString(), "HydraulicsValidationSource", elementId, "", scenarioId,
              new object[] { bottomElev, topElev }, new Unit[] { Unit.Feet, Unit.Feet }, new String[] { DataValidation.FormatterNamed("Physical_InvertElevation", numericFormatterMap), 
                                                                                                DataValidation.FormatterNamed("Physical_TopElevation", numericFormatterMap), }, -1);
            userNotificationList.Add(userNotification);
            // The notification is added before the throw, so the caller's list still records the
            // reason.
            if(inCalculation)
              throw new ValidationException();
          }

          double abs_max_manhole_depth = topElev - groundElev;
          // Example: top 105.02 over ground 105.00 gives 0.02, so a warning is added. This check
          // only warns and never throws, even in calculation.
          if (abs_max_manhole_depth > SmallElevationDifference) // The top is higher than the ground
          {
            IUserNotification userNotification = new CalculationUserNotification(0,
              NotificationLevel.Warning, MessageKeys.SWGJunctionChamberTopHigherThanGround.ToString(), "HydraulicsValidationSource", elementId, "", scenarioId,
              new object[] { topElev, groundElev }, new Unit[] { Unit.Feet, Unit.Feet }, new String[] { DataValidation.FormatterNamed("Physical_TopElevation", numericFormatterMap), 
                                                                                                DataValidation.FormatterNamed("Physical_GroundElevation", numericFormatterMap),}, -1);
            userNotificationList.Add(userNotification);
          }
        }

        public static void ValidateJunctionChamberTransitionLength(int scenarioId, int junctionChamberId, 
                                          double transitionLength, InputData inputData, IList userNotificationList, 
                                          IDictionary numericFormatterMap, bool inCalculation)
        {
            // Zero is accepted, and only a negative length is rejected.
            if(transitionLength < 0.0d) // Negative, error condition.
            {
                 // The localized column name becomes the first message argument, followed by the
                 // offending length.
                 string columName = TextManager.Current["TransitionLength"];
                IUserNotification userNotification = new CalculationUserNotification(0,
                    NotificationLevel.Error, MessageKeys.HC_ValidationCurrentValueInvalid.ToString(), "HydraulicsValidationSource", junctionChamberId, 36111.ToString(CultureInfo.InvariantCulture), scenarioId,
                    new object[] { columName, transitionLength },
                    new Unit[] { Unit.None, Unit.Feet },
                    new String[] { null, DataValidation.FormatterNamed("CircularStructureType_Diameter", numericFormatterMap) }, -1);
                userNotificationList.Add(userNotification);
                // The exception carries the localized text for the notification's message key.
                if(inCalculation)
                  throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }
        }
    }
}
