/*
 * Checks manhole and catch-basin inlet inputs before or during a hydraulic calculation and turns
 * each failed rule into an error or warning notification tied to the element id. Each Validate
 * method tests one group of values and either calls the shared CreateUserNotification /
 * CreateValue...Notification helpers or builds a CalculationUserNotification and appends it to the
 * shared UserNotificationList. The isValidating flag is passed through on every path. In the
 * methods that build notifications directly, a false value makes an error throw
 * EngineFatalErrorException carrying every notification gathered so far, which stops the run.
 * Checks within a method are independent, so one call can add several notifications.
 */
using System;
using System.Collections;
using System.Globalization;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Domain.StormSewer;
using StormCadUserMessages = Syrofen.Support.User.MessageKeys;
using StormCadTextManager = Syrofen.Support.Support.TextManager;

namespace Syrofen.Calculations.Melrevik.Validation
{
	public class ManholeValidation : ElementValidationBase
	{
		public ManholeValidation(int scenarioId, IDomainElementManager domainElementManager, IList userNotificationList) : base(scenarioId, domainElementManager, userNotificationList)
		{
		}

		/// <summary>
		/// Cached invert-elevation field definition, looked up on first use by InvertElevationField
		/// and reused afterwards.
		/// </summary>
		private IDomainField m_invertElevField;
		/// <summary>
		/// Tolerance, in the same units as the elevations, that ValidateElevations uses to tell a
		/// clear inversion from a near tie.
		/// </summary>
		private double SmallValue = 1e-05;

		/// <summary>
		/// Lazily fetches the field once from ElementManager, so ValidateElevations can format both
		/// elevations with the invert field's numeric formatter.
		/// </summary>
		private IDomainField InvertElevationField
		{
			get
			{
				if(m_invertElevField == null)
					m_invertElevField = (IDomainField)ElementManager.DomainElementField("Physical_InvertElevation", "Physical");
				return m_invertElevField;
			}
		}

		/// <summary>
		/// Compares invert against rim with a band of plus or minus SmallValue. With a rim of 100,
		/// an invert of 100.00002 is an error, an invert of 99.999995 is a warning, and an invert
		/// of 99.9 adds nothing.
		/// </summary>
		public void ValidateElevations(int manholeId, double invertElev, double rimElev, bool isValidating) 
		{
            NotificationLevel level = NotificationLevel.Warning;
            bool createMessage = false;

            if (invertElev > rimElev + SmallValue)
            {
                level = NotificationLevel.Error;
                createMessage = true;
            }
            else if (invertElev > rimElev - SmallValue)
            {
                level = NotificationLevel.Warning;
                createMessage = true;
            }

            // Both values are reported in feet and formatted with the invert field's formatter, so
            // the message shows them on the same scale.
            if(createMessage)
            {
                string invertFormat = this.InvertElevationField.FieldType.NumericFormatterName;
                CreateUserNotification(level, manholeId, StormCadUserMessages.InvertElevationGreaterThanRimElevation.ToString(),
                    36112.ToString(CultureInfo.InvariantCulture),
                    new object[] { invertElev, rimElev }, isValidating, new Unit[] { Unit.Feet, Unit.Feet }, new string[] { invertFormat, invertFormat });
             }
		}

		/// <summary>
		/// Adds an error for the catch basin on every call, so deciding when the inlet id is
		/// invalid is left to whoever calls it.
		/// </summary>
		public void ValidateCatalogInlet(int catchBasinDomainElementID, int catalogInletId, bool isValidating)
		{
			CreateUserNotification(NotificationLevel.Error, catchBasinDomainElementID, StormCadUserMessages.CalculationEngine_InvalidInletID.ToString(), isValidating);
		}

		public void ValidateGrateLength(int catchbasinId, double grateLength, bool isValidating)
		{
			// Anything below SMALLVALUE is reported, including zero and tiny positive lengths,
			// using the "zero or negative" wording.
			if (grateLength < SMALLVALUE)
			{
   			    string property = StormCadTextManager.Current["GrateLength"];
			    CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catchbasinId, property, isValidating);
			}
		}

        public void ValidateTrapezoidalGutterMatchesInletType(int catchbasinId, GVFInlet inlet, bool isValidating)
        {
            // Only the Generic and Calculation inlet methods are checked; every other method
            // passes without a notification.
            switch(inlet.aInletMethod)

            {
                case InletMethod.Generic:
                case InletMethod.Calculation:
                    switch(inlet.InletType)
                    {
                        // Inlet types 2 and 3 are accepted with a trapezoidal gutter, 5 and 6 only
                        // draw a warning, and any other type is an error.
                        case 2:
                        case 3:
                            break;
						case 5:
						case 6:
						{
							IUserNotification engineUserNotification =
								new CalculationUserNotification(0, NotificationLevel.Warning,
								"TrapezoidalGutterRequiresDitchorGrateInlet", "HydraulicResults", catchbasinId,
								String.Empty, ScenarioId, new object[] { "InletType" });

							UserNotificationList.Add(engineUserNotification);
							break; 
						}
                        default:
						{
                            IUserNotification engineUserNotification =
                                new CalculationUserNotification(0, NotificationLevel.Error,
                                "TrapezoidalGutterRequiresDitchorGrateInlet", "HydraulicResults", catchbasinId,
                                string.Empty, ScenarioId, new object[] { "InletType" });
                            UserNotificationList.Add(engineUserNotification);

						    // Outside validation the run is aborted here; the exception holds the
						    // whole notification list converted to an array, not just this entry.
						    if(!isValidating)
							    throw new EngineFatalErrorException((IUserNotification[]) ((ArrayList) UserNotificationList).ToArray(typeof(IUserNotification)));

						    break;
						}
                    }
                    break;
            }
        }

		public void ValidateDitchInlet(int catchbasinId, double ditchBottomWidth, double leftSideSlope, double rightSideSlope, bool isValidating)
		{
			// Each side slope and the bottom width are checked separately, so a ditch with all
			// three at zero yields three errors. The property label joins the localized "Gutter"
			// text with the specific field name.
			if (leftSideSlope <= 0)
			{
				string property = StormCadTextManager.Current["Gutter"] + " " + StormCadTextManager.Current["GutterShapeType_LeftSideSlope"];
				CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catchbasinId, property, isValidating);
			}

			if (rightSideSlope <= 0)
			{
                string property = StormCadTextManager.Current["Gutter"] + " " + StormCadTextManager.Current["GutterShapeType_RightSideSlope"];
                CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catchbasinId, property, isValidating);
			}

			if (ditchBottomWidth <= 0)
			{
			    string property = StormCadTextManager.Current["Gutter"] + " " + StormCadTextManager.Current["TrapezoidalGutterType_BottomWidth"];
			    CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catchbasinId, property, isValidating);
			}
		}

        public void ValidateDitchGutterType(int catchbasinId, InletType inletType, GutterShapeTypeEnum gutterType, bool isValidating)
        {
			// Only ditch inlets are constrained here: they must sit on a trapezoidal gutter, and
			// any other shape is a fatal error outside validation.
			if(inletType == InletType.Ditch)
            {
                if (gutterType != GutterShapeTypeEnum.TrapezoidalGutter)
                {
                    IUserNotification engineUserNotification = new CalculationUserNotification(0, NotificationLevel.Error, 
                        "DitchInletRequiresDitchShapedGutter", "HydraulicResults",
                        catchbasinId, string.Empty, ScenarioId, new object[] {  "GutterShape" });
                    UserNotificationList.Add(engineUserNotification);

                    if(!isValidating)
                        throw new EngineFatalErrorException((IUserNotification[]) ((ArrayList) UserNotificationList).ToArray(typeof(IUserNotification)));
                }
            }
        }

        public void ValidateDitchWidthAndTrapezoidalBottomWidth(int catchbasinId, InletType inletType, GutterShapeTypeEnum gutterType, double grateWidth, double ditchGutterBottomWidth, bool isValidating)
        {
			// Applies to ditch and ditch-grate inlets on trapezoidal gutters. For example, a
			// bottom width of 2 with a grate width of 3 is an error, while equal widths pass.
			if((inletType == InletType.Ditch || inletType == InletType.Ditch_GrateInlet))
            {
                if (gutterType == GutterShapeTypeEnum.TrapezoidalGutter)
                {
                    if(ditchGutterBottomWidth < grateWidth)
                    {
                        IUserNotification engineUserNotification = new CalculationUserNotification(0, NotificationLevel.Error, 
                            StormCadUserMessages.TrapezoidalGutterBottomwidthLessGrateWidth.ToString(), "HydraulicResults",
                            catchbasinId, string.Empty, ScenarioId);
                        UserNotificationList.Add(engineUserNotification);

                        if(!isValidating)
                            throw new EngineFatalErrorException((IUserNotification[]) ((ArrayList) UserNotificationList).ToArray(typeof(IUserNotification)));
                    }
                }
            }
        }

        public void ValidateGutterWidthAndGrateWidth(int catchbasinId, InletType inletType, GutterShapeTypeEnum gutterType, double grateWidth, bool hasGutterDepression, double gutterWidth, bool isValidating)
        {
			if((inletType == InletType.Ditch || inletType == InletType.Ditch_GrateInlet 
                || inletType == InletType.OnGrade))
            {
                if(gutterType == GutterShapeTypeEnum.VShapedGutter 
                    || gutterType == GutterShapeTypeEnum.ConventionalGutter)
                {                    
                    // The width rule only applies when a gutter depression is present with a
                    // positive width. A depressed width of 1.5 against a grate width of 2 fails,
                    // while a width of 0 skips the check.
                    if(hasGutterDepression && gutterWidth > 0.0)
                    {
                        if (gutterWidth < grateWidth)
                        {
                            IUserNotification engineUserNotification = new CalculationUserNotification(0, NotificationLevel.Error, 
                                StormCadUserMessages.StormCADGUTTERWIDTHLESSTHANGRATEWIDTH.ToString(), "HydraulicResults",
                                catchbasinId, string.Empty, ScenarioId);
                            UserNotificationList.Add(engineUserNotification);

                            if(!isValidating)
                                throw new EngineFatalErrorException((IUserNotification[]) ((ArrayList) UserNotificationList).ToArray(typeof(IUserNotification)));
                        }
                    }
                }
            }
        }

		public void ValidateCurbOpeningLength(int catchbasinId, double curbOpeningLength, bool isValidating)
		{
			// Like the grate length, values under SMALLVALUE count as zero or negative.
			if (curbOpeningLength < SMALLVALUE)
			{
                string property = StormCadTextManager.Current["CurbOpeningLength"];
                CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catchbasinId, property, isValidating);
			}
		}

		/// <summary>
		/// Every rule is tested on its own, so a single bad inlet can add several errors. Each
		/// angle must lie in [0, 90), and their sum may not exceed 90: alpha 60 with beta 40 gives
		/// 100 and fails.
		/// </summary>
		public void ValidateKerbInlet(int catchbasinId, double gratingMaintenanceFactor, double kerbOpeningLength, double angleAlphaDegrees, double angleBetaDegrees, bool isValidating)		
		{
			if (gratingMaintenanceFactor < 0 || gratingMaintenanceFactor > 1)
				CreateUserNotification(NotificationLevel.Error, catchbasinId, StormCadUserMessages.SWGGratingMaintenanceFactorIsInvalid.ToString(), isValidating);
			if (kerbOpeningLength <= 0)
				CreateUserNotification(NotificationLevel.Error, catchbasinId,StormCadUserMessages.SWGKerbOpeningLengthIsInvalid.ToString(), isValidating);
			if (angleAlphaDegrees < 0 || angleAlphaDegrees >= 90)
				CreateUserNotification(NotificationLevel.Error, catchbasinId, StormCadUserMessages.SWGKerbAngleAlphaIsInvalid.ToString(), isValidating);
			if (angleBetaDegrees < 0 || angleBetaDegrees >= 90)
				CreateUserNotification(NotificationLevel.Error, catchbasinId, StormCadUserMessages.SWGKerbAngleBetaIsInvalid.ToString(), isValidating);
			if (angleAlphaDegrees + angleBetaDegrees < 0 || angleAlphaDegrees + angleBetaDegrees > 90)
				CreateUserNotification(NotificationLevel.Error, catchbasinId, StormCadUserMessages.SWGKerbSumAngleAlphaAndBetaTooLarge.ToString(), isValidating);
			// Exactly one zero angle is also rejected and reported with the same sum message.
			// Alpha 0 with beta 10 fails, while both at 0 passes.
			if ((angleAlphaDegrees == 0 && angleBetaDegrees > 0) 
				|| (angleBetaDegrees == 0 && angleAlphaDegrees > 0))
				CreateUserNotification(NotificationLevel.Error, catchbasinId,StormCadUserMessages.SWGKerbSumAngleAlphaAndBetaTooLarge.ToString(), isValidating);
		}

		public void ValidateCloggingFactor(int catchbasinId, double grateCloggingFactor, bool isValidating)
		{
			// Small negatives down to -SMALLVALUE are tolerated. The upper bound of 100 is passed
			// with the localized property name as message arguments.
			if (grateCloggingFactor < -SMALLVALUE)
			{
			    string property = StormCadTextManager.Current["CloggingFactor"];
			    CreateValueNegativeNotification(NotificationLevel.Error, catchbasinId, property, isValidating);
			}
			if (grateCloggingFactor > 100)
			{
				string property = StormCadTextManager.Current["CloggingFactor"];
				CreateUserNotification(NotificationLevel.Error, catchbasinId, 
					StormCadUserMessages.BothFieldValuesExceedMaximum.ToString(), String.Empty, new object[] { property, 100 }, isValidating);
			}
		}

		public void ValidateGratingInlet(int catchbasinId, double gratingMaintenanceFactor, double gratingWidth, double gratingLength, bool isValidating)

        {
			// A maintenance factor outside 0 to 1 is an error, while a non-positive width or
			// length is only a warning.
			if (gratingMaintenanceFactor < 0 || gratingMaintenanceFactor > 1)
                CreateUserNotification(NotificationLevel.Error, catchbasinId, StormCadUserMessages.SWGGratingMaintenanceFactorIsInvalid.ToString(), isValidating);

			if (gratingWidth <= 0)
                CreateUserNotification(NotificationLevel.Warning, catchbasinId, StormCadUserMessages.SWGGratingWidthIsInvalid.ToString(), isValidating);

			if (gratingLength <= 0)
                CreateUserNotification(NotificationLevel.Warning, catchbasinId, StormCadUserMessages.SWGGratingLengthIsInvalid.ToString(), isValidating);
        }

		public void ValidateInletInSagAndPercentageCapture(int catchbasinId, GVFInlet inlet, double percentCapacity, bool isValidating)
		{
			// Warns for the FDOT methods regardless of capture. For SolveForCapacity it warns only
			// when capture falls short of 100 by more than SMALLVALUE, so 99.5 warns and 100 does
			// not.
			if((inlet.aInletMethod == InletMethod.SolveForCapacity && percentCapacity < (100.0 - SMALLVALUE))
			   || inlet.aInletMethod == InletMethod.FDOT_V260_V280	|| inlet.aInletMethod == InletMethod.FDOT_Intermediate)
					CreateUserNotification(NotificationLevel.Warning, catchbasinId, StormCadUserMessages.FDOTRecommendsCode202InSag.ToString(), isValidating);
		}

	}
}
