/*
 * Checks hydraulic link input against fixed thresholds and reports each failure as a
 * CalculationUserNotification appended to a caller-supplied list: lengths, Manning's n tables,
 * cross-section shapes and elevations, slopes, inverts and the control structures at link ends.
 * Each check adds its notification to the list first. Only then, when inCalculation is true and
 * the level is Error, does it throw a ValidationException with the localized message, so editing
 * collects every problem while a calculation stops at the first error.
 * ValidateLinkControlStructure dispatches by structure type to private validators, which fetch
 * data from InputData.LinkControlStructureData and call the public single-value checks.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;

using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework;
using Syrofen.LicensingFacade;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Garvivik.Validation
{
	/// <summary>
	/// Holds no instance state: every member is static and works only on its arguments, the static
	/// threshold fields at the end of the class and the current TextManager.
	/// </summary>
	public class LinkValidation
	{
        /// <summary>
        /// Does nothing; the class can be used without ever creating an instance.
        /// </summary>
        public LinkValidation()
        {
        }

        /// <summary>
        /// Sorts a link length into one of four bands with an if/else-if chain, so at most one
        /// notification results. Below LINKMINIMUMLENGTH (0.01) is an error, below
        /// LINKTOOSHORTLENGTH (10.0) a warning, above LINKMAXIMUMLENGTH (100000.0) an error, and
        /// anything else passes. Example: length 5 fails the first test and passes the second,
        /// giving a LinkLengthShort warning with arguments {5, 10}. Length 10 exactly matches no
        /// branch and adds nothing.
        /// </summary>
        public static void ValidateLength(int scenarioId, int linkId, double length, DomainElementType elementType, InputData inputData, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            // Zero and negative lengths also land here, because they are below 0.01.
            if (length < LINKMINIMUMLENGTH)
            {
                // The argument, unit and formatter arrays run in parallel: the actual length and
                // the limit, both tagged as feet and both formatted with the user-defined-length
                // formatter.
                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                    MessageKeys.LinkLengthTooShort.ToString(), "HydraulicsValidationSource", linkId, Convert.ToString(36147, System.Globalization.CultureInfo.InvariantCulture), scenarioId, new Object[] { length, LINKMINIMUMLENGTH },
                    new Unit[] { Unit.Feet, Unit.Feet },
                    new string[] { DataValidation.FormatterNamed("Physical_UserDefinedLength", numericFormatterMap), DataValidation.FormatterNamed("Physical_UserDefinedLength", numericFormatterMap) }, -1);
                // Added before the throw, so the caller's list still holds the error when the
                // exception propagates.
                userNotificationList.Add(userNotification);
                // Outside a calculation the method returns normally and the caller keeps
                // validating other elements.
                if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }
            else if (length < LINKTOOSHORTLENGTH)
            {
                // Warning branch with no throw, so a short link never stops a calculation here.
                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Warning,
                    MessageKeys.LinkLengthShort.ToString(), "HydraulicsValidationSource", linkId, String.Empty, scenarioId, new Object[] { length, LINKTOOSHORTLENGTH },
                    new Unit[] { Unit.Feet, Unit.Feet },
                    new string[] { DataValidation.FormatterNamed("Physical_UserDefinedLength", numericFormatterMap), DataValidation.FormatterNamed("Physical_UserDefinedLength", numericFormatterMap) }, -1);
                userNotificationList.Add(userNotification);
            }
            else if (length > LINKMAXIMUMLENGTH)
            {
                // Reached only when length is at least 10.0, because the earlier branches catch
                // shorter values.
                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                    MessageKeys.LinkLengthTooLong.ToString(), "HydraulicsValidationSource", linkId, String.Empty, scenarioId, new Object[] {length, LINKMAXIMUMLENGTH}, 
                    new Unit[] {Unit.Feet, Unit.Feet}, 
                    new string[] {DataValidation.FormatterNamed("Physical_UserDefinedLength", numericFormatterMap), DataValidation.FormatterNamed("Physical_UserDefinedLength", numericFormatterMap) }, -1);
                // Like the minimum-length error, it is recorded before the optional throw below.
                userNotificationList.Add(userNotification);
                if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }
        }

        /// <summary>
        /// Accepts a roughness between 0.00001 and 1.0 inclusive. Anything smaller is an error and
        /// anything larger only a warning. Example: 0.013 adds nothing, 0 gives ManningNTooSmall,
        /// and 1.5 gives ManningNTooBig. The Manning table validators below call this once per
        /// table entry.
        /// </summary>
        public static void ValidateManningN(int scenarioId, int linkOrCrossSectionNodeId, double manning, IList userNotificationList, bool inCalculation)
        {
            // The 0.00001 floor treats zero and negative roughness as invalid, as well as values
            // tiny enough to count as zero.
            if (manning < 0.00001)
            {
                // The single argument is the offending value; no unit or formatter arrays are
                // passed for it.
                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                    MessageKeys.ManningNTooSmall.ToString(), "HydraulicsValidationSource", linkOrCrossSectionNodeId, Convert.ToString(36145, System.Globalization.CultureInfo.InvariantCulture), scenarioId, new Object[] { manning });
                userNotificationList.Add(userNotification);
                if(inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }
            else if (manning > 1.0)
            {
                // Large roughness is only flagged, so it never aborts a calculation.
                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Warning,
                    MessageKeys.ManningNTooBig.ToString(), "HydraulicsValidationSource", linkOrCrossSectionNodeId, Convert.ToString(36146, System.Globalization.CultureInfo.InvariantCulture), scenarioId, new Object[] { manning });
                userNotificationList.Add(userNotification);
            }
        }

        /// <summary>
        /// Checks a depth-versus-roughness table in two independent steps: the depth column must
        /// satisfy ValidationUtility.CheckDataInAscendingOrder, and each roughness value must pass
        /// ValidateManningN. Outside a calculation both steps run even when the order check fails,
        /// so one table can produce several notifications.
        /// </summary>
        public static void ValidateDepthManningType(int scenarioId, int conduitOrCrossSectionNodeId, double[] depths, double[] mannings, DomainElementType elementType, InputData inputData, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            // What counts as ascending, and how equal neighbours are handled, is decided by the
            // shared helper.
            bool dataInAscendingOrder = ValidationUtility.CheckDataInAscendingOrder(depths);
            if (!dataInAscendingOrder)
            {
                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                    MessageKeys.ManningNTableWrongOrder.ToString(), "HydraulicsValidationSource", conduitOrCrossSectionNodeId, Convert.ToString(36144, System.Globalization.CultureInfo.InvariantCulture), scenarioId);
                userNotificationList.Add(userNotification);
                if(inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }
            // The loop runs over the mannings array alone; the two columns are not compared for
            // length here.
            int length = mannings.Length;
            for (int i = 0; i < length; i++)
            {
                // Each entry may add its own notification, and in calculation mode the first error
                // thrown ends the loop.
                ValidateManningN(scenarioId, conduitOrCrossSectionNodeId, mannings[i], userNotificationList, inCalculation);
            }
        }

        /// <summary>
        /// Same two-step check as ValidateDepthManningType, but for a flow-versus-roughness table:
        /// order of the flow column, then each roughness through ValidateManningN.
        /// </summary>
        public static void ValidateFlowManningType(int scenarioId, int conduitOrCrossSectionNodeId, double[] flows, double[] mannings, DomainElementType elementType, InputData inputData, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            // Only the flow column is checked for order; roughness values need no particular
            // order.
            bool dataInAscendingOrder = ValidationUtility.CheckDataInAscendingOrder(flows);
            if (!dataInAscendingOrder)
            {
                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                    MessageKeys.ManningNTableInflowWrongOrder.ToString(), "HydraulicsValidationSource", conduitOrCrossSectionNodeId, Convert.ToString(36143, System.Globalization.CultureInfo.InvariantCulture), scenarioId);
                userNotificationList.Add(userNotification);
                if(inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }
            // Again only the mannings length drives the loop.
            int length = mannings.Length;
            for (int i = 0; i < length; i++)
            {
                ValidateManningN(scenarioId, conduitOrCrossSectionNodeId, mannings[i], userNotificationList, inCalculation);
            }
        }

		/// <summary>
		/// Reports an error when the station column fails CheckDataInAscendingOrDuplicateOrder.
		/// This is a different helper from the one the Manning table checks use, so which station
		/// sequences pass is decided by that helper.
		/// </summary>
		public static void ValidateIrregularChannelStationOrder(int scenarioId, int linkOrNodeId, double[] stations, DomainElementType elementType, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
		{
			// The result covers the whole array; a single notification is produced however many
			// stations are out of place.
			bool dataInAscendingOrder = ValidationUtility.CheckDataInAscendingOrDuplicateOrder(stations);
			if (!dataInAscendingOrder)
			{
				CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
					MessageKeys.IrregularChannelCrossSectionNotInOrder.ToString(), "HydraulicsValidationSource", linkOrNodeId, Convert.ToString(36139, CultureInfo.InvariantCulture), scenarioId);
				userNotificationList.Add(userNotification);
				if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
			}
		}

		/// <summary>
		/// Adds an error unconditionally. The caller decides when the condition holds, and the
		/// notification is attached to the channel link id.
		/// </summary>
		public static void ValidateHasCrossSectionFalseConnections(int scenarioId,int channelLinkID, int crossSectionNodeID, IList userNotificationList, bool inCalculation)
		{
			// The message key is passed as a literal string rather than taken from MessageKeys.
			CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
					"hcdi.error.CrossSectionInputCreatorBaseChannelElementNotConnectedToHasCrossSectionNode", "HydraulicsValidationSource", channelLinkID, Convert.ToString(36139, CultureInfo.InvariantCulture), scenarioId);
			userNotificationList.Add(userNotification);
			if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
		}

		/// <summary>
		/// Tests whether an irregular cross section's relative elevations enclose an area. Four
		/// tests, in order: negative values; a fall of more than SMALLVALUE; a later rise of more
		/// than SMALLVALUE; and neither end being a lowest point. Example [5,2,0,3,6]: the fall 5
		/// to 2 is found at i=0, a rise 0 to 3 is found later, and both ends sit above the minimum,
		/// so nothing is added. [5,3,3] has a fall but no rise and gets the NotConvex error. The
		/// array must hold at least one element, since elevations[0] is read.
		/// </summary>
		public static void ValidateIrregularChannelHasCrossSectionArea(int scenarioId, int linkOrNodeId, double[] elevations, IList userNotificationList, bool inCalculation)
		{
            // Only the first negative elevation is reported; break stops the scan.
            foreach (double elev in elevations)
            {
                if (elev < 0.0)
                {
                    // In calculation mode this call throws, and the shape tests below do not run.
                    CreateElevRelativeNegativeNotification(scenarioId, linkOrNodeId, userNotificationList, inCalculation);
                    break;
                }
            }


			// Set once some point is more than SMALLVALUE higher than its right neighbour.
			bool isConvex = false;
			int i = 0;
			// i is shared with the next loop, so the search for a rise starts just after the fall
			// that was found.
			while (!isConvex && i < (elevations.Length-1))
			{
				// With SMALLVALUE 0.01, a step from 2.000 to 1.995 does not count as a fall.
				if (elevations[i] > elevations[i + 1]+SMALLVALUE)
					isConvex = true;

				i++;
			}

			// Set once a later point is more than SMALLVALUE above its left neighbour, after a
			// fall.
			bool secondPoint = false;
			if (isConvex)
			{
				// Skipped entirely when no fall was found, leaving secondPoint false.
				while (!secondPoint && i < (elevations.Length-1))
				{
					if (elevations[i + 1] > elevations[i] + SMALLVALUE)
						secondPoint = true;

					i++;
				}
			}

            //Get first and last elevation points.
            int length = elevations.Length;
            // An end is compared with every elevation, including itself.
            double firstElev = elevations[0];
            double lastElev = elevations[length - 1];

            //Find if first or last elevation is a lowest point.
            bool firstElevIsLowPoint = true;
            bool lastElevIsLowPoint = true;
            for (int iElev = 0; iElev < length; iElev++)
            {
                if (elevations[iElev] + SMALLVALUE < firstElev)
                    firstElevIsLowPoint = false;

                if (elevations[iElev] + SMALLVALUE < lastElev)
                    lastElevIsLowPoint = false;
            }

			// Any one failing test gives the same NotConvex error; no detail of which test failed
			// is passed on.
			if ((!isConvex||!secondPoint)||firstElevIsLowPoint||lastElevIsLowPoint)
			{
				CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
					MessageKeys.IrregularChannelCrossSectionNotConvex.ToString(), "HydraulicsValidationSource", linkOrNodeId, String.Empty, scenarioId);
				userNotificationList.Add(userNotification);

				// An error, so it aborts a calculation; outside one, the single notification is
				// all that is recorded.
				if(inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
			}
		}

        /// <summary>
        /// Scans relative elevations for the first negative value and reports it as an error
        /// through HydraulicValidationBase.CreateUserNotification. Meanwhile it notes whether any
        /// scanned value is exactly 0. When no zero was seen, a warning with the same
        /// ElevRelativeNegative key is also raised. Example: [3,0,4] adds nothing, while [3,1,4]
        /// gives only the warning.
        /// </summary>
        public static void ValidateIrregularChannelsElevationValues(int scenarioID, int domainElementID, double[] elevations, IList userNotificationList, 
            bool inCalculation)
        {
            // The test below uses exact equality, so 0.0001 does not count as a zero elevation.
            bool positiveCrossSectionFlag = false;
            foreach (double singleElev in elevations)
            {
                // The first negative value ends the scan, so later values are not looked at.
                if (singleElev < 0)
                {
                    HydraulicValidationBase.CreateUserNotification(scenarioID, domainElementID, NotificationLevel.Error, MessageKeys.ElevRelativeNegative, userNotificationList,
                        inCalculation);
                    break;
                }
                else
                {
                    if (!positiveCrossSectionFlag && singleElev == 0)
                        positiveCrossSectionFlag = true;
                }
            }
            // The warning depends only on the flag; the notification helper decides what it does
            // with inCalculation at Warning level.
            if (!positiveCrossSectionFlag)
                HydraulicValidationBase.CreateUserNotification(scenarioID, domainElementID, NotificationLevel.Warning, MessageKeys.ElevRelativeNegative, 
                    userNotificationList, inCalculation);
        }

        /// <summary>
        /// Checks per-segment roughness values with a stricter rule for the first entry. Entry 0
        /// must be at least 0.00001, while later entries only must not be below -0.0001, so a zero
        /// roughness is accepted after the first segment. Example: [0.03, 0, 0.05] passes; [0,
        /// 0.03] gives ManningNSegmentZeroTooSmall.
        /// </summary>
        public static void ValidateHorizontalSegmentManningStationMannings(int scenarioId, int linkOrNodeId, double[] mannings, DomainElementType elementType, InputData inputData, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            int length = mannings.Length;
            for (int i = 0; i < length; i++)
            {
                // Branching on the index inside one loop keeps the two rules on one pass over the
                // array.
                if (i == 0)
                {
                    if (mannings[i] < 0.00001)
                    {
                        CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                            MessageKeys.ManningNSegmentZeroTooSmall.ToString(), "HydraulicsValidationSource", linkOrNodeId,
                            Convert.ToString(36148, CultureInfo.InvariantCulture), scenarioId, new Object[] { mannings[i] });
                        userNotificationList.Add(userNotification);
                        if(inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
                    }
                }
                else
                {
                    // The small negative tolerance lets values such as -0.00005 pass as zero.
                    if (mannings[i] < -0.0001)
                    {
                        CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                            MessageKeys.ManningNSegmentNonZeroNegative.ToString(), "HydraulicsValidationSource", linkOrNodeId,
                            Convert.ToString(36151, CultureInfo.InvariantCulture), scenarioId, new Object[] { mannings[i] });
                        userNotificationList.Add(userNotification);
                        if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
                    }
                }
            }
        }

        /// <summary>
        /// Validates trapezoidal section dimensions through four separate tests and one combined
        /// test, so outside a calculation several notifications may come from one section. The
        /// element type selects only the formatter field names and labels, not the limits. The
        /// combined test rejects a section whose bottom width and both side slopes are all near
        /// zero. Such a section has no width at any depth, because the slopes are horizontal per
        /// vertical. Example: width 0, depth 2 and slopes 0 and 0 pass the first four tests and
        /// fail the last.
        /// </summary>
        public static void ValidateTrapezoidalCrossSectionData(int scenarioId, int conduitOrCrossSectionNodeId, DomainElementType elementType, double bottomWidth, double depth, double leftSlope, double rightSlope, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            // A width down to -0.001 is accepted, so zero bottom width is allowed here.
            if (bottomWidth < -0.001)
            {
                string bottomWidthField;
                // Three cases: conduit, the CxTRP type or raw type value 800, and any other
                // element type.
                if (elementType == DomainElementType.ConduitElementManager)//Conduit
                    bottomWidthField = "TrapezoidalChannelType_BaseWidth";
                else if (elementType == DomainElementType.CxTRP || (int)elementType == 800)//CX Trapizoidal channel
                    bottomWidthField = "TrapizoidalCxType_CxBottomWidth";
                else
                    bottomWidthField = "Physical_DitchBottomWidth";

                // The first argument is the localized field label, so one generic message key can
                // name the field; its unit is None and it has no formatter.
                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                    MessageKeys.Input_Trapezoidal_Invalid_BottomWidth.ToString(), "HydraulicsValidationSource", conduitOrCrossSectionNodeId,
                    Convert.ToString(36152, CultureInfo.InvariantCulture), scenarioId, new Object[] { TextManager.Current["BottomWidth"], bottomWidth },
                    new Unit[] { Unit.None, Unit.Feet },
                    new string[] { null, DataValidation.FormatterNamed(bottomWidthField, numericFormatterMap) }, -1);
                userNotificationList.Add(userNotification);
                if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }

            // Unlike width, depth must be positive: anything below 0.001, including zero, is an
            // error.
            if (depth < +0.001)
            {
                // rise holds the formatter field name and depthField the TextManager key for the
                // label; the two differ for each element type.
                string rise;
                string depthField;
                if (elementType == DomainElementType.ConduitElementManager)//Conduit
                {
                    rise = "ConduitRise";
                    depthField = "Rise";
                }
                else if (elementType == DomainElementType.CxTRP || (int)elementType == 800)//CX Trapizoidal channel
                {
                    rise = "TrapizoidalCxType_CxChannelDepth";
                    depthField = "Height";
                }
                else
                {
                    rise = "Physical_MaximumGutterDepth";
                    depthField = "Depth";
                }

                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                    MessageKeys.Input_Trapezoidal_Invalid_Depth.ToString(), "HydraulicsValidationSource", conduitOrCrossSectionNodeId,
                    Convert.ToString(36153, CultureInfo.InvariantCulture), scenarioId, new Object[] { TextManager.Current[depthField], depth }, 
                    new Unit[] {Unit.None, Unit.Feet},
                    new string[] {null, DataValidation.FormatterNamed(rise, numericFormatterMap)}, -1);
                userNotificationList.Add(userNotification);
                if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }

            // A zero side slope means a vertical side and is allowed; only negative slopes fail.
            if (leftSlope < 0.0)
            {
                string leftSlopeField;
                if (elementType == DomainElementType.ConduitElementManager)//Conduit
                    leftSlopeField = "TrapezoidalChannelType_LeftSideSlope";
                else if (elementType == DomainElementType.CxTRP || (int)elementType == 800)//CX Trapizoidal channel
                    leftSlopeField = "TrapizoidalCxType_CxLeftSideSlope";
                else
                    leftSlopeField = "GutterShapeType_LeftSideSlope";

                // Built with the same key and labelled-argument pattern as the bottom-width error,
                // with the label carrying "LeftSlope" and the unit set to horizontal per vertical.
                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                    MessageKeys.Input_Trapezoidal_Invalid_BottomWidth.ToString(), "HydraulicsValidationSource", conduitOrCrossSectionNodeId,
                    Convert.ToString(36152, CultureInfo.InvariantCulture), scenarioId, new Object[] { TextManager.Current["LeftSlope"], leftSlope },
                    new Unit[] { Unit.None, Unit.HorizontalPerVertical },
                    new string[] { null, DataValidation.FormatterNamed(leftSlopeField, numericFormatterMap) }, -1);
                userNotificationList.Add(userNotification);
                if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }

            if (rightSlope < 0.0)
            {
                string rightSlopeField;
                if (elementType == DomainElementType.ConduitElementManager)//Conduit
                    rightSlopeField = "TrapezoidalChannelType_RightSideSlope";
                else if (elementType == DomainElementType.CxTRP || (int)elementType == 800)//CX Trapizoidal channel
                    rightSlopeField = "TrapizoidalCxType_CxRightSideSlope";
                else
                    rightSlopeField = "GutterShapeType_RightSideSlope";

                // Mirrors the left-slope check, with the right-side formatter names.
                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                    MessageKeys.Input_Trapezoidal_Invalid_BottomWidth.ToString(), "HydraulicsValidationSource", conduitOrCrossSectionNodeId,
                    Convert.ToString(36152, CultureInfo.InvariantCulture), scenarioId, new Object[] { TextManager.Current["RightSlope"], rightSlope },
                    new Unit[] { Unit.None, Unit.HorizontalPerVertical },
                    new string[] { null, DataValidation.FormatterNamed(rightSlopeField, numericFormatterMap) }, -1);
                userNotificationList.Add(userNotification);
                if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }

            // The thresholds 0.002 and 0.001 sit slightly above the single-value limits, so
            // near-zero values that passed the separate tests are still caught together here.
            if (bottomWidth < 0.002 && leftSlope < 0.001 && rightSlope < 0.001)
            {
                // Empty argument, unit and formatter arrays, since the message names no value.
                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                    MessageKeys.Input_Trapezoidal_AllThreeZero.ToString(), "HydraulicsValidationSource", conduitOrCrossSectionNodeId, 
                    Convert.ToString(36154, CultureInfo.InvariantCulture), scenarioId, new Object[] { }, 
                    new Unit[] { }, new string[] { }, -1);
                userNotificationList.Add(userNotification);
                if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }
        }

        /// <summary>
        /// Adds an error unconditionally; the caller calls it when a flow-versus-roughness curve
        /// has no data pairs.
        /// </summary>
        public static void CreateNoManningNFlowCurveNotification(int scenarioId, int nodeId, IList userNotificationList, bool inCalculation)
        {
            CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                MessageKeys.ManninNFlowCurveNoPairs.ToString(), "HydraulicsValidationSource", nodeId,
                Convert.ToString(36142, CultureInfo.InvariantCulture), scenarioId);
            userNotificationList.Add(userNotification);
            if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
        }

        /// <summary>
        /// Unconditional counterpart for a depth-versus-roughness curve with no data pairs.
        /// </summary>
        public static void CreateNoManningNDepthCurveNotification(int scenarioId, int nodeId, IList userNotificationList, bool inCalculation)
        {
            CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                MessageKeys.ManninNDepthCurveNoPairs.ToString(), "HydraulicsValidationSource", nodeId,
                Convert.ToString(36141, CultureInfo.InvariantCulture), scenarioId);
            userNotificationList.Add(userNotification);
            if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
        }

        /// <summary>
        /// Unconditional error for an irregular cross section whose station-elevation curve has no
        /// pairs.
        /// </summary>
        public static void CreateNoStationElevationCurveNotification(int scenarioId, int linkOrCrossSectionNodeId, IList userNotificationList, bool inCalculation)
        {
            CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                MessageKeys.IrregularStationElevationCurveNoPair.ToString(), "HydraulicsValidationSource", linkOrCrossSectionNodeId,
                Convert.ToString(36155, CultureInfo.InvariantCulture), scenarioId);
            userNotificationList.Add(userNotification);
            if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
        }

        /// <summary>
        /// Unconditional error for a negative relative elevation.
        /// ValidateIrregularChannelHasCrossSectionArea calls it for the first negative value it
        /// finds.
        /// </summary>
        public static void CreateElevRelativeNegativeNotification(int scenarioId, int linkOrCrossSectionNodeId, IList userNotificationList, bool inCalculation)
        {
            CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                MessageKeys.ElevRelativeNegative.ToString(), "HydraulicsValidationSource", linkOrCrossSectionNodeId,
                Convert.ToString(44046, CultureInfo.InvariantCulture), scenarioId);
            userNotificationList.Add(userNotification);
            if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
        }

        /// <summary>
        /// Warning only, and takes no inCalculation flag, so it never throws. The station is
        /// reported in feet with the left-bank-station formatter.
        /// </summary>
        public static void CreateLeftBankStationNotExistNotification(int scenarioId, int linkOrCrossSectionNodeId, double station, IList userNotificationList, 
            IDictionary numericFormatterMap)
        {
            CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Warning,
                MessageKeys.LeftBankStationNotExist.ToString(), "HydraulicsValidationSource", linkOrCrossSectionNodeId,
                String.Empty, scenarioId, new object[] { station },
                new Unit[] { Unit.Feet }, new string[] {DataValidation.FormatterNamed("IrregularChannelType_LeftBankStation", numericFormatterMap)}, -1);
            userNotificationList.Add(userNotification);
        }

        /// <summary>
        /// Same warning shape as the left-bank version, with the RightBankStationNotExist key.
        /// </summary>
        public static void CreateRightBankStationNotExistNotification(int scenarioId, int linkOrCrossSectionNodeId, double station, IList userNotificationList, 
            IDictionary numericFormatterMap)
        {
            CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Warning,
                MessageKeys.RightBankStationNotExist.ToString(), "HydraulicsValidationSource", linkOrCrossSectionNodeId,
                String.Empty, scenarioId, new object[] { station },
                new Unit[] { Unit.Feet }, new string[] {DataValidation.FormatterNamed("IrregularChannelType_LeftBankStation", numericFormatterMap)}, -1);
            userNotificationList.Add(userNotification);
        }

        /// <summary>
        /// Screens the left-bank, right-bank and channel roughness separately and calls the private
        /// check for any value below 0.0001 or above 1. The private check uses its own limits,
        /// 0.00001 and 1.0. A value such as 0.00005 passes this screen into the check, yet produces
        /// no notification there. Only values below 0.00001 or above 1 produce one. Each position
        /// is labelled with its localized name.
        /// </summary>
        public static void ValidateOverbankChannelMannings(int scenarioId, int linkOrCrossSectionNodeId, double leftBankManning, double rightBankManning, 
            double channelManning, IList userNotificationList, bool inCalculation)
        {
            if (leftBankManning<0.0001 || leftBankManning>1)
            {
                // The label is fetched only for values that fail the screen.
                string leftBank = TextManager.Current["LeftBank"];
                ValidateOverbankChannelManning(scenarioId, linkOrCrossSectionNodeId, leftBank, leftBankManning, userNotificationList, inCalculation);
            }

            if (rightBankManning<0.0001 || rightBankManning>1)
            {
                string rightBank = TextManager.Current["RightBank"];
                ValidateOverbankChannelManning(scenarioId, linkOrCrossSectionNodeId, rightBank, rightBankManning, userNotificationList, inCalculation);
            }

            if (channelManning<0.0001 || channelManning>1)
            {
                string channel = TextManager.Current["Channel"];
                ValidateOverbankChannelManning(scenarioId, linkOrCrossSectionNodeId, channel, channelManning, userNotificationList, inCalculation);
            }
        }

        /// <summary>
        /// Shared by the three positions: an error below 0.00001 and a warning above 1.0. The
        /// position label is the first message argument, so one message key serves all three.
        /// </summary>
        private static void ValidateOverbankChannelManning(int scenarioId, int linkOrCrossSectionNodeId, string position, double manning, IList userNotificationList, 
            bool inCalculation)
        {
            if (manning < 0.00001)
            {
                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                    MessageKeys.OverbankChannelManningTooSmall.ToString(), "HydraulicsValidationSource", linkOrCrossSectionNodeId,
                    String.Empty, scenarioId, new Object[] { position, manning });
                userNotificationList.Add(userNotification);
                if(inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }
            else if (manning > 1.0)
            {
                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Warning,
                    MessageKeys.OverbankChannelManninTooBig.ToString(), "HydraulicsValidationSource", linkOrCrossSectionNodeId,
                    String.Empty, scenarioId, new Object[] { position, manning });
                userNotificationList.Add(userNotification);
            }
        }

        /// <summary>
        /// Unconditional error for a link whose start node is inactive; the caller decides when to
        /// call it.
        /// </summary>
        public static void CreateLinkStartNodeInActiveNotification(int scenarioId, int linkId, IList userNotificationList, bool inCalculation)
        {
            CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                MessageKeys.LinkStartNodeIsInActive.ToString(), "HydraulicsValidationSource", linkId,
                Convert.ToString(36157, CultureInfo.InvariantCulture), scenarioId);
            userNotificationList.Add(userNotification);
            if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
        }

        /// <summary>
        /// Unconditional error for a link whose end node is inactive.
        /// </summary>
        public static void CreateLinkEndNodeInActiveNotification(int scenarioId, int linkId, IList userNotificationList, bool inCalculation)
        {
            CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                MessageKeys.LinkEndNodeIsInActive.ToString(), "HydraulicsValidationSource", linkId,
                Convert.ToString(36158, CultureInfo.InvariantCulture), scenarioId);
            userNotificationList.Add(userNotification);
            if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
        }

        /// <summary>
        /// Unconditional error for a link whose two ends are the same node. The two description
        /// strings, such as those GetLoopedLinkStartAndStopNodeInfoString builds, are the message
        /// arguments.
        /// </summary>
        public static void CreateLinkUpstreamAndDownstreamSameNodeNotification(int scenarioId, int linkId, string startNodeInfoStr, string stopNodeInfoStr, 
            IList userNotificationList, bool inCalculation)
        {
            CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                MessageKeys.LinkSameUpAndDownstreamNode.ToString(), "HydraulicsValidationSource", linkId,
                Convert.ToString(36197, CultureInfo.InvariantCulture), scenarioId, new Object[] { startNodeInfoStr, stopNodeInfoStr });
            userNotificationList.Add(userNotification);
            if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
        }

        /// <summary>
        /// Reads both node type ids from the network's DomainDataSet and the boundary types from
        /// OutfallElementInput. The error goes through
        /// HydraulicValidationBase.CreateUserNotification, which decides what happens in
        /// calculation mode.
        /// </summary>
        public static void CheckIfLinkUpstreamAndDownstreamNodesAreOutfalls(DomainNetworkElementInput networkInput, int linkId, int startNodeId, int stopNodeId, 
            IList userNotificationList, int scenarioId, bool inCalculation)
        {
            // The outfall test applies only when both ends are plain nodes. It is an error only
            // when both ends have a free boundary condition, that is, both are outfalls.
            if (networkInput.DomainDataSet.DomainElementTypeID(startNodeId) == (int)DomainElementType.BaseNodeElementManager && networkInput.DomainDataSet.DomainElementTypeID(stopNodeId) == (int)DomainElementType.BaseNodeElementManager)
            {
                if ((networkInput.OutfallElementInput().BoundaryConditionType(startNodeId) == BoundaryConditionTypeEnum.FreeOutfallType) && (networkInput.OutfallElementInput().BoundaryConditionType(stopNodeId) == BoundaryConditionTypeEnum.FreeOutfallType))
                    HydraulicValidationBase.CreateUserNotification(scenarioId, linkId, Support.User.NotificationLevel.Error, MessageKeys.LinkSameUpAndDownstreamOutfall, userNotificationList, inCalculation);
            }
        }

        /// <summary>
        /// The end label is passed with unit None and a one-element formatter array holding null,
        /// so the text argument is not run through a numeric formatter.
        /// </summary>
        public static void CreateLinkInvertNotSetNotification(int scenarioId, int linkId, string startOrEndStr, IList userNotificationList, bool inCalculation)
        {
            CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                MessageKeys.LinkInvertNotSet.ToString(), "HydraulicsValidationSource", linkId,
                Convert.ToString(36198, CultureInfo.InvariantCulture), scenarioId, new Object[] { startOrEndStr },
                new Unit[] {Unit.None}, new string[1], -1);
            userNotificationList.Add(userNotification);
            if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
        }

        /// <summary>
        /// Runs two independent checks, so one link can get two notifications. First the magnitude:
        /// above 1.0 an error, below 0.0001 a warning, above 0.2 a warning. Then, when a direction
        /// table is supplied, the sign. Example: slope -0.5 has magnitude 0.5, which is neither
        /// above 1 nor below 0.0001 but above 0.2, so LinkSlopeTooBig is a warning with "0.500" and
        /// "0.200".
        /// </summary>
        public static void ValidateLinkSlope(int scenarioId, int linkId, double slope, IDictionary linkIdParserUISameDirectionTable, IList userNotificationList, 
            IDictionary numericFormatterMap, bool inCalculation)
        {
            // The magnitude checks ignore sign; sign is handled only by the direction table below.
            double absoluteSlope = Math.Abs(slope);
            // Tested before the 0.2 warning, so magnitudes between 0.2 and 1.0 reach only the
            // warning branch.
            if (absoluteSlope > 1.0)
            {
                // Used only to format the limit into the message text.
                double maxSlope = 1.0;
                // The values are passed pre-formatted with "F3", which uses the current culture,
                // rather than as numbers with units.
                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                    MessageKeys.LinkSlopeTooBig.ToString(), "HydraulicsValidationSource", linkId,
                    Convert.ToString(36202, CultureInfo.InvariantCulture), scenarioId,
                    new Object[] { absoluteSlope.ToString("F3"), maxSlope.ToString("F3") });
                userNotificationList.Add(userNotification);
                if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }
            else if (absoluteSlope < 0.0001)
            {
                // A nearly flat link is flagged only as a warning, with no arguments.
                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Warning,
                    MessageKeys.LinkSlopeTooSmall.ToString(), "HydraulicsValidationSource", linkId,
                    Convert.ToString(36201, CultureInfo.InvariantCulture), scenarioId);
                userNotificationList.Add(userNotification);
            }
            else if (absoluteSlope > 0.2)
            {
                double maxSlope = 0.2;
                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Warning,
                    MessageKeys.LinkSlopeTooBig.ToString(), "HydraulicsValidationSource", linkId,
                    Convert.ToString(36202, CultureInfo.InvariantCulture), scenarioId,
                    new Object[] { absoluteSlope.ToString("F3"), maxSlope.ToString("F3") });
                userNotificationList.Add(userNotification);
            }

            // Without a table the sign check is skipped entirely.
            if (linkIdParserUISameDirectionTable != null)
            {
                if (linkIdParserUISameDirectionTable.Contains(linkId))
                {
                    // The table's values must be booleans; the unboxing cast fails on any other
                    // type.
                    bool sameAsUserInput = (bool)linkIdParserUISameDirectionTable[linkId];
                    // true means the slope should be non-negative and false that it should be
                    // non-positive. The 0.001 tolerance lets near-flat slopes of either sign pass.
                    if ((sameAsUserInput && slope < -0.001) || (!sameAsUserInput && slope > 0.001))
                    {
                        // The formatter name is looked up by indexing numericFormatterMap
                        // directly, not through DataValidation.FormatterNamed as elsewhere.
                        CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Warning,
                            MessageKeys.LinkSlopeNegative.ToString(), "HydraulicsValidationSource", linkId,
                            Convert.ToString(36203, CultureInfo.InvariantCulture), scenarioId, new Object[] { slope },
                            new Unit[] { Unit.FootVerticalPerFootHorizontal }, new string[] {(string)numericFormatterMap["DerivedLinkResults_Slope"]}, -1);
                        userNotificationList.Add(userNotification);
                    }
                }
            }
        }

        /// <summary>
        /// Reports a link invert below the node invert at the given end. The caller supplies the
        /// level, and the method throws only when in calculation and that level is Error.
        /// isBoundaryElement, as GetLinkStartOrStopNodeAndIsBoundaryElementInfo computes it, picks
        /// the outfall variant of the message.
        /// </summary>
        public static void CreateLinkInvertLowerThanNodeInvertNotification(int scenarioId, int linkId, double linkInvert, double nodeInvert, 
            bool isBoundaryElement, LinkStartStopEnum startOrStop, NotificationLevel notificationLevel, IList userNotificationList, 
            IDictionary numericFormatterMap, bool inCalculation)
		{
			string messageKey;
			if (isBoundaryElement)
				messageKey = MessageKeys.LinkInvertLowerThanOutfallInvert.ToString();
			else
				messageKey = MessageKeys.LinkInvertLowerThanNodeInvert.ToString();

			// The end label appears twice in the arguments, once before each elevation, matching
			// the four-slot unit and formatter arrays.
			string linkStartOrStopStr = GetLinkStartOrStopString(startOrStop);

			CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, notificationLevel,
				messageKey,	"HydraulicsValidationSource", linkId, Convert.ToString(36188, CultureInfo.InvariantCulture), scenarioId,
				new Object[] { linkStartOrStopStr, linkInvert, linkStartOrStopStr, nodeInvert },
				new Unit[] { Unit.None, Unit.Feet, Unit.None, Unit.Feet },
				new string[] { null, DataValidation.FormatterNamed("Physical_UpstreamInvert", numericFormatterMap), 
                null, DataValidation.FormatterNamed("Physical_InvertElevation", numericFormatterMap) }, -1);
			userNotificationList.Add(userNotification);
			if (inCalculation && notificationLevel ==  NotificationLevel.Error) 
                throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
		}

        /// <summary>
        /// Requires a pond outlet node to have at most one active link. The data set must also
        /// implement IDomainDataSetSearch, or the casts below fail. Exactly one link in total,
        /// inbound or outbound, returns at once without counting activity. Otherwise
        /// ValidationLibrary.GetNumOfActiveLinks counts the active ones, and more than one is an
        /// error. Example: one inbound and one outbound link that the library counts as both active
        /// gives 2, and the error.
        /// </summary>
        public static void ValidateOneLinktoPondOutletNode(IDomainDataSet domainDataSet, int scenarioId, int pondOutletNodeId, IList userNotificationList, bool inCalculation)
        {
            HmIDCollection outgoingLinkIds = ((IDomainDataSetSearch)domainDataSet).GetOutcomingLinkIDsFromNode(pondOutletNodeId);
            HmIDCollection incomingLinkIds = ((IDomainDataSetSearch)domainDataSet).GetIncomingLinkIDsToNode(pondOutletNodeId);
            
            // The early return skips the active-link count, the library call, for the common
            // single-link case.
            if ((outgoingLinkIds.Count == 1 && incomingLinkIds.Count == 0) || (incomingLinkIds.Count == 1 && outgoingLinkIds.Count == 0))
                return;

            bool isFlapGateSettingValid;
            // The flap-gate flag returned through the out parameter is not consulted here.
            if (ValidationLibrary.GetNumOfActiveLinks(domainDataSet, incomingLinkIds, outgoingLinkIds, out isFlapGateSettingValid) > 1)
            {
                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                    MessageKeys.OnlyOneLinkConnectedToPondOutletNode.ToString(), "HydraulicsValidationSource", pondOutletNodeId,
                    Convert.ToString(52002, CultureInfo.InvariantCulture), scenarioId);
                userNotificationList.Add(userNotification);
                if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }
        }

		/// <summary>
		/// Reports a link invert above the node rim at the given end. The level comes from the
		/// caller and a throw follows only for Error in calculation mode. The invert uses the
		/// invert-elevation formatter and the rim the rim-elevation formatter.
		/// </summary>
		public static void CreateLinkInvertHigherThanNodeRimNotification(int scenarioId, int linkId, double linkInvert, double nodeRim, 
            LinkStartStopEnum startOrStop ,NotificationLevel notificationLevel, IList userNotificationList, 
            IDictionary numericFormatterMap, bool inCalculation)
		{
			string linkStartOrStopStr = GetLinkStartOrStopString(startOrStop);
			CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, notificationLevel,
				MessageKeys.LinkInvertHigherThanNodeRim.ToString(), "HydraulicsValidationSource", linkId, 
				Convert.ToString(36189, CultureInfo.InvariantCulture), scenarioId,
				new Object[] { linkStartOrStopStr, linkInvert, linkStartOrStopStr, nodeRim }, 
                new Unit[] { Unit.None, Unit.Feet, Unit.None, Unit.Feet },
				new string[] { null, DataValidation.FormatterNamed("Physical_InvertElevation", numericFormatterMap), 
                null, DataValidation.FormatterNamed("Physical_RimElevation", numericFormatterMap) }, -1);
			userNotificationList.Add(userNotification);
			if (inCalculation && notificationLevel == NotificationLevel.Error) 
                throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
		}

        /// <summary>
        /// Same pattern as the rim check, with the outfall invert as the compared value and its own
        /// message key.
        /// </summary>
        public static void CreateLinkInvertHigherThanOutfallNotification(int scenarioId, int linkId, double linkInvert, double outfallInvert, 
            LinkStartStopEnum startOrStop ,NotificationLevel notificationLevel, IList userNotificationList, 
            IDictionary numericFormatterMap, bool inCalculation)
        {
            string linkStartOrStopStr = GetLinkStartOrStopString(startOrStop);
            CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, notificationLevel,
            MessageKeys.LinkInvertHigherThanOutfall.ToString(), "HydraulicsValidationSource", linkId, 
            Convert.ToString(36248, CultureInfo.InvariantCulture), scenarioId,
                new Object[] { linkStartOrStopStr, linkInvert, linkStartOrStopStr, outfallInvert }, 
                new Unit[] { Unit.None, Unit.Feet, Unit.None, Unit.Feet },
                new string[] { null, DataValidation.FormatterNamed("Physical_InvertElevation", numericFormatterMap), 
                null, DataValidation.FormatterNamed("Physical_RimElevation", numericFormatterMap) }, -1);
            userNotificationList.Add(userNotification);
            if (inCalculation && notificationLevel == NotificationLevel.Error) 
                throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
        }

        /// <summary>
        /// Reports a link invert below a pond's bottom elevation. Both elevations use the
        /// invert-elevation formatter.
        /// </summary>
        public static void CreateLinkInvertLowerThanPondBottomNotification(int scenarioId, int linkId, double linkInvert, double pondBottomElev, 
            LinkStartStopEnum startOrStop, NotificationLevel notificationLevel, IList userNotificationList, 
            IDictionary numericFormatterMap, bool inCalculation)
        {
            string linkStartOrStopStr = GetLinkStartOrStopString(startOrStop);
            CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, notificationLevel,
                MessageKeys.LinkInvertLowerThanPondBottom.ToString(), "HydraulicsValidationSource", linkId, 
                Convert.ToString(36204, CultureInfo.InvariantCulture), scenarioId,
                new Object[] { linkStartOrStopStr, linkInvert, linkStartOrStopStr, pondBottomElev }, 
                new Unit[] { Unit.None, Unit.Feet, Unit.None, Unit.Feet },
                new string[] { null, DataValidation.FormatterNamed("Physical_InvertElevation", numericFormatterMap), 
                null, DataValidation.FormatterNamed("Physical_InvertElevation", numericFormatterMap) }, -1);
            userNotificationList.Add(userNotification);
            if (inCalculation && notificationLevel == NotificationLevel.Error) 
                throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
        }

        /// <summary>
        /// Reports a link invert above a pond's top elevation, with the same argument layout as the
        /// other invert notifications.
        /// </summary>
        public static void CreateLinkInvertHigherThanPondTopNotification(int scenarioId, int linkId, double linkInvert, double pondTopElev, 
            LinkStartStopEnum startOrStop ,NotificationLevel notificationLevel, IList userNotificationList, 
            IDictionary numericFormatterMap, bool inCalculation)
        {
            string linkStartOrStopStr = GetLinkStartOrStopString(startOrStop);
            CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, notificationLevel,
                MessageKeys.LinkInvertHigherThanPondTop.ToString(), "HydraulicsValidationSource", linkId, 
                Convert.ToString(36191, CultureInfo.InvariantCulture), scenarioId,
                new Object[] { linkStartOrStopStr, linkInvert, linkStartOrStopStr, pondTopElev }, 
                new Unit[] { Unit.None, Unit.Feet, Unit.None, Unit.Feet },
                new string[] { null, DataValidation.FormatterNamed("Physical_InvertElevation", numericFormatterMap), 
                null, DataValidation.FormatterNamed("Physical_InvertElevation", numericFormatterMap) }, -1);
            userNotificationList.Add(userNotification);
            if (inCalculation && notificationLevel == NotificationLevel.Error) 
                throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
        }

        // Conduit start/stop structure validation functions.
        public static void ValidateLinkControlStructure(int scenarioId, DomainNetworkElementInput networkinput, InputData inputdata, int linkId, 
            int controlStructureId, double linkInvert, StructurePositions position, 
            IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            // The structure type is stored as a support-element field, so it is read by field name
            // and support element type, then cast to CsControlStructureEnum.
            IField controlStructureTypeField = networkinput.DomainDataSet.FieldManager.SupportElementField("CsControlStructure", (int)SupportElementType.ControlStructureElementElementManager);
            CsControlStructureEnum controlStructureType = (CsControlStructureEnum)controlStructureTypeField.GetValue(controlStructureId);
			// Types without a case here are not validated further by this method.
			switch (controlStructureType)
			{
				// Validated as a control function with data requested in US customary units.
				case CsControlStructureEnum.SideflowWeir://side flow weir
					ValidateConduitControlFunction(scenarioId, inputdata, controlStructureId, linkId, 
                        linkInvert, position, userNotificationList, numericFormatterMap, inCalculation, UnitConversionManager.UnitSystemIndex.UsCustomary);
					break;

				// Uses the same function validator as the side-flow weir but requests its data in
				// SI units.
				case CsControlStructureEnum.VirtualSideflowWeir://virtual side flow weir
					ValidateConduitControlFunction(scenarioId, inputdata, controlStructureId, linkId, 
                        linkInvert, position, userNotificationList, numericFormatterMap, inCalculation, UnitConversionManager.UnitSystemIndex.Si);
					break;

				// An outlet rating curve is checked for its depth-discharge pairs and its crest
				// elevation.
				case CsControlStructureEnum.CsOutletRatingCurveType:
					ValidateOutletRatingCurve(scenarioId, inputdata, controlStructureId, linkId, 
                        linkInvert, position, userNotificationList, numericFormatterMap, inCalculation);
					break;

				case CsControlStructureEnum.CsWeirStructureType:
					ValidateWeirStructure(scenarioId, inputdata, controlStructureId, linkId, 
                        linkInvert, position, userNotificationList, numericFormatterMap, inCalculation);
					break;

				case CsControlStructureEnum.CsOrificeStructureType:
					ValidateOrificeStructure(scenarioId, inputdata, controlStructureId, linkId, 
                        linkInvert, position, userNotificationList, numericFormatterMap, inCalculation);
					break;

			}
		}

		/// <summary>
		/// Fetches coefficient, exponent and crest elevation in the requested unit system. It then
		/// checks coefficient and exponent first and crest against the link invert second, so in
		/// calculation mode a bad coefficient stops it before the crest is looked at.
		/// </summary>
		private static void ValidateConduitControlFunction(int scenarioId, InputData inputdata, int structID, int linkId, 
            double linkInvert, StructurePositions position, 
            IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation, UnitConversionManager.UnitSystemIndex functionUnitSystem)
		{
			double coefficent;
			double exponent;
			double crestElevation;
			bool outside;

			// The out parameters are filled by LinkControlStructureData; functionUnitSystem
			// decides the units of the returned values.
			inputdata.LinkControlStructureData.GetConduitControlFunctionData(structID, out coefficent, out exponent, out crestElevation, out outside, functionUnitSystem);

			//Validate Coefficient and Exponent
			ValidateControlFunctionTypeData(scenarioId, linkId, coefficent, exponent, position, userNotificationList, inCalculation);

			//Validate Crest Elevation
			ValidateControlStructureCrestElevationWithLinkInvert(scenarioId, linkId, crestElevation, linkInvert, position, 
                userNotificationList, numericFormatterMap, inCalculation);
		}

		/// <summary>
		/// Checks the rating curve before the crest, so in calculation mode a curve error is the
		/// one thrown.
		/// </summary>
		private static void ValidateOutletRatingCurve(int scenarioId, InputData inputdata, int structID, int linkId, double linkInvert, 
            StructurePositions position, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
		{
			double crestElevation;
			bool outside;
			double[] depths;
			double[] discharges;
            // Crest, depths and discharges come from one call, so the curve arrays are the ones
            // stored for this structure.
            inputdata.LinkControlStructureData.GetOutletRatingCurveData(structID, out crestElevation, out outside, out depths, out discharges);
			
			//validate depth/discharge
            ValidateDepthDischargeCurve(scenarioId, linkId, depths, discharges, position, 
                userNotificationList, numericFormatterMap, inCalculation);

			//Validate Crest Elevation
            ValidateControlStructureCrestElevationWithLinkInvert(scenarioId, linkId, crestElevation, linkInvert, position, 
                userNotificationList, numericFormatterMap, inCalculation);
		}

		/// <summary>
		/// Runs the generic weir checks (crest against invert, coefficient, crest below top,
		/// supported type), then the checks for the weir type's own data. In calculation mode the
		/// first error thrown stops the rest.
		/// </summary>
		private static void ValidateWeirStructure(int scenarioId, InputData inputdata, int structID, int linkId, double linkInvert, 
            StructurePositions position, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
		{
            double crestElevation;
			bool outside;
			double topElevation;
			double weirCoefficient;
			CsStructureWeirTypeEnum strucWeirType;
            // Returns the generic values shared by all weir types; the type-specific data is
            // fetched in the switch below.
            inputdata.LinkControlStructureData.GetWeirGenericData(structID, out crestElevation, out outside, out topElevation, out weirCoefficient, out strucWeirType);

			//Validate Crest Elevation
            ValidateControlStructureCrestElevationWithLinkInvert(scenarioId, linkId, crestElevation, linkInvert, position, 
                userNotificationList, numericFormatterMap, inCalculation);

			//Validate Weir Coefficient
            ValidateWeirCoefficient(scenarioId, linkId, weirCoefficient, position, userNotificationList, 
                numericFormatterMap, inCalculation);

			//Validate Top Elevation
            ValidateControlStructureCrestTopElevation(scenarioId, linkId, crestElevation, topElevation, position, 
                userNotificationList, numericFormatterMap, inCalculation);

			//validate weir type
            ValidateWeirType(scenarioId, linkId, strucWeirType, position, userNotificationList, numericFormatterMap, inCalculation);

			// Declared before the switch because several cases assign them.
			double weirLength;
			int numberOfContractions;
			switch (strucWeirType)
			{
				// A transverse weir needs a valid contraction count and a length.
				case CsStructureWeirTypeEnum.CsTransverseWeirType:
					inputdata.LinkControlStructureData.GetTraverseWeirData(structID, out weirLength, out numberOfContractions);
					ValidateNumberOfContractions(scenarioId, linkId, numberOfContractions, position, userNotificationList, inCalculation);
					ValidateWeirLength(scenarioId, linkId, strucWeirType, weirLength, position, userNotificationList, numericFormatterMap,
                        inCalculation);
					break;

				// A side-flow weir has a length only, so only that is checked.
				case CsStructureWeirTypeEnum.CsSideFlowWeirType:
					inputdata.LinkControlStructureData.GetSideFlowWeirData(structID, out weirLength);
					ValidateWeirLength(scenarioId, linkId, strucWeirType, weirLength, position, userNotificationList, numericFormatterMap,
                        inCalculation);
					break;

				// A V-notch weir is checked by angle; it has no length to test.
				case CsStructureWeirTypeEnum.CsVNotchWeirType:
					double weirAngle;
					inputdata.LinkControlStructureData.GetVNotchWeirData(structID, out weirAngle);
					ValidateVNotchWeirAngle(scenarioId, linkId, weirAngle, position, userNotificationList, numericFormatterMap, inCalculation);
					weirLength = 0;
					break;

				// A trapezoidal weir is checked for contractions, end coefficient and side slope
				// first, then for length.
				case CsStructureWeirTypeEnum.CsTrapezoidalWeirType:
					double weirSideSlope;
					double weirEndCoefficient;
					inputdata.LinkControlStructureData.GetTrapezoidalWeirData(structID, out weirLength, 
                        out weirSideSlope, out numberOfContractions, out weirEndCoefficient);
					ValidateTrapezoidalWeirData(scenarioId, linkId, numberOfContractions, weirEndCoefficient, weirSideSlope, position,
                        userNotificationList, numericFormatterMap, inCalculation);
					ValidateWeirLength(scenarioId, linkId, strucWeirType, weirLength, position, userNotificationList, numericFormatterMap,
                        inCalculation);
					break;

				// Drop-flap weirs were already reported by ValidateWeirType; they, and any
				// unlisted type, read no further data.
				case CsStructureWeirTypeEnum.DropFlapWeir:
				default:
					weirLength = 0;
					break;
			}
		}

		/// <summary>
		/// Checks the crest against the link invert, then the opening dimensions, with a circular
		/// opening needing a diameter and any other shape a width and height.
		/// </summary>
		private static void ValidateOrificeStructure(int scenarioId, InputData inputdata, int structID, int linkId, double linkInvert, 
            StructurePositions position, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
		{
			double crestElevation;
			bool isOrificeOutside;
			double dischargeCoefficient;
			CsStructureOrificeTypeEnum orificeType;
			CsOrificeShapeEnum strucOrificeShape;
            // The discharge coefficient and outside flag are read here, but only crest elevation
            // and shape are checked.
            inputdata.LinkControlStructureData.GetOrificeGenericData(structID, out crestElevation, out dischargeCoefficient, out isOrificeOutside, out orificeType,
                out strucOrificeShape);

			//Validate Crest Elevation
            ValidateControlStructureCrestElevationWithLinkInvert(scenarioId, linkId, crestElevation, linkInvert, position, 
                userNotificationList, numericFormatterMap, inCalculation);

			//validate orifice shape dimensions
			if (strucOrificeShape == CsOrificeShapeEnum.CsCircleOrificeType)
			{
                double diameter;
                inputdata.LinkControlStructureData.GetCircularOrificeData(structID, out diameter);
				ValidateCircularOrificeDiameter(scenarioId, linkId, diameter, position, userNotificationList, numericFormatterMap, inCalculation);
			}
			else
			{
                double width;
                double height;
                inputdata.LinkControlStructureData.GetRectangularOrificeData(structID, out width, out height);
				ValidateRectangularOrificeWidthHeight(scenarioId, linkId, width, height, position, userNotificationList, numericFormatterMap,
                    inCalculation);
			}
		}

        /// <summary>
        /// Unconditional error for a control structure with no control item, labelled with the
        /// structure position.
        /// </summary>
        public static void CreateNoControlItemInControlStructureNotification(int scenarioId, int linkId, StructurePositions position, IList userNotificationList, bool inCalculation)
        {
            string strPosition = GetStructurePositionString(position);
            NotificationLevel notificationLevel = NotificationLevel.Error;
            CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, notificationLevel,
                MessageKeys.NoControlItemInControlStructure.ToString(), "HydraulicsValidationSource", linkId,
                String.Empty, scenarioId, new object[] { strPosition });
            userNotificationList.Add(userNotification);
            if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
        }

        /// <summary>
        /// Unconditional error for a control structure on a link next to an outfall.
        /// </summary>
        public static void CreateNoControlNearOutfallAllowedNotification(int scenarioId, int linkId, StructurePositions position, IList userNotificationList, 
            bool inCalculation)
        {
            string strPosition = GetStructurePositionString(position);
            NotificationLevel notificationLevel = NotificationLevel.Error;
            CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, notificationLevel,
                MessageKeys.LinkNearOutfallNotAllowControlStructure.ToString(), "HydraulicsValidationSource", linkId,
                String.Empty, scenarioId, new object[] { strPosition });
            userNotificationList.Add(userNotification);
            if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
        }

        /// <summary>
        /// Unconditional error for a control structure holding more than one item.
        /// </summary>
        public static void CreteMoreThanOneItemInControlStructureNotification(int scenarioId, int linkId, StructurePositions position, IList userNotificationList, 
            bool inCalculation)
        {
            string strPosition = GetStructurePositionString(position);
            CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                MessageKeys.MoreThanOneItemInControlStructure.ToString(), "HydraulicsValidationSource", linkId,
                String.Empty, scenarioId, new object[] { strPosition });
            userNotificationList.Add(userNotification);
            if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
        }

        /// <summary>
        /// A crest may sit below the link invert by up to SMALLVALUE (0.01). Example: invert 100
        /// with crest 99.995 passes, while crest 99.98 gives an error. A virtual conduit position
        /// gets its own message key, while the arguments are built the same way.
        /// </summary>
        public static void ValidateControlStructureCrestElevationWithLinkInvert(int scenarioId, int linkId, double crestElevation, double linkInvert, 
            StructurePositions position, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            // The tolerance keeps rounding in stored elevations from triggering the error.
            if (crestElevation < (linkInvert-SMALLVALUE))
            {
                string strPosition = GetStructurePositionString(position);
                CalculationUserNotification userNotification;
                if (position != StructurePositions.VirtualConduit)
                {
                    userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                        MessageKeys.StructureElevationTooLow.ToString(), "HydraulicsValidationSource", linkId,
                        String.Empty, scenarioId, new object[] { strPosition, crestElevation, linkInvert },
                        new Unit[] { Unit.None, Unit.Feet, Unit.Feet },
                        new string[] { null, DataValidation.FormatterNamed("ControlStructureElement_CsCrestElevation", numericFormatterMap), 
                            DataValidation.FormatterNamed("Physical_DownstreamInvert", numericFormatterMap) }, -1);
                }
                else
                {
                    userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                        MessageKeys.VirtualStructureElevationTooLow.ToString(), "HydraulicsValidationSource", linkId,
                        String.Empty, scenarioId, new object[] { strPosition, crestElevation, linkInvert },
                        new Unit[] {Unit.None, Unit.Feet, Unit.Feet}, 
                        new string[] {null, DataValidation.FormatterNamed("ControlStructureElement_CsCrestElevation", numericFormatterMap), 
                            DataValidation.FormatterNamed("Physical_DownstreamInvert", numericFormatterMap)}, -1);
                }
                userNotificationList.Add(userNotification);
                if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }
        }

        /// <summary>
        /// Requires the top to exceed the crest by more than SMALLVALUE. Example: crest 101 and top
        /// 101.005 gives an error, as does top equal to crest; top 101.02 passes.
        /// </summary>
        public static void ValidateControlStructureCrestTopElevation(int scenarioId, int linkId, double crestElev, double topElev, 
            StructurePositions position, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            if ((crestElev+SMALLVALUE) > topElev)
            {
                string strPosition = GetStructurePositionString(position);
                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                    MessageKeys.StructureCrestAboveTopElevation.ToString(), "HydraulicsValidationSource", linkId,
                    String.Empty, scenarioId, new object[] { strPosition, crestElev, topElev },
                    new Unit[] { Unit.None, Unit.Feet, Unit.Feet }, 
                    new string[]{null, DataValidation.FormatterNamed("ControlStructureElement_CsCrestElevation", numericFormatterMap), 
                    DataValidation.FormatterNamed("CsWeirStructureType_CsTopElevation", numericFormatterMap)}, -1);
                userNotificationList.Add(userNotification);
                if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }
        }

        /// <summary>
        /// A weir coefficient below 0.01, including zero or negative, is an error.
        /// </summary>
        public static void ValidateWeirCoefficient(int scenarioId, int linkId, double weirCoefficient, StructurePositions position, 
            IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            if (weirCoefficient < SMALLVALUE)
            {
                string strPosition = GetStructurePositionString(position);
                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                    MessageKeys.WeirStructureWeirCoefficientTooSmall.ToString(), "HydraulicsValidationSource", linkId,
                    String.Empty, scenarioId, new object[] { strPosition, weirCoefficient });
                userNotificationList.Add(userNotification);
                if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }
        }

        /// <summary>
        /// A weir length below 0.01 is an error; the weir type parameter does not change the limit.
        /// </summary>
        public static void ValidateWeirLength(int scenarioId, int linkId, CsStructureWeirTypeEnum strucWeirType, double weirLength, 
            StructurePositions position, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            if (weirLength < SMALLVALUE) 
            {
                string strPosition = GetStructurePositionString(position);
                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                    MessageKeys.WeirStructureWeirLengthTooSmall.ToString(), "HydraulicsValidationSource", linkId,
                    String.Empty, scenarioId, new object[] { strPosition, weirLength },
                    new Unit[] { Unit.None, Unit.Feet }, 
                    new string[]{null, DataValidation.FormatterNamed("CsWeirStructureType_CsWeirLength", numericFormatterMap)}, -1);
                userNotificationList.Add(userNotification);
                if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }
        }

        /// <summary>
        /// Drop-flap weirs are the only type rejected here; the notification carries only the link
        /// id and no arguments.
        /// </summary>
        public static void ValidateWeirType(int scenarioId, int linkId, CsStructureWeirTypeEnum strucWeirType, StructurePositions position, 
            IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            if (strucWeirType == CsStructureWeirTypeEnum.DropFlapWeir)
            {
                string strPosition = GetStructurePositionString(position);
                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                    MessageKeys.WeirStructureDropFlapWeirNotSupported.ToString(), "HydraulicsValidationSource", linkId);
                userNotificationList.Add(userNotification);
                if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }
        }

        /// <summary>
        /// Only negative counts are flagged, and only as a warning, so zero contractions are
        /// accepted and the check never throws.
        /// </summary>
        public static void ValidateNumberOfContractions(int scenarioId, int linkId, int numberOfContractions, StructurePositions position, 
            IList userNotificationList, bool inCalculation)
        {
            if (numberOfContractions < 0)
            {
                string strPosition = GetStructurePositionString(position);
                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, NotificationLevel.Warning,
                    MessageKeys.WeirStructureNumOfContractionInvalid.ToString(), "HydraulicsValidationSource", linkId,
                    String.Empty, scenarioId, new object[] { strPosition, numberOfContractions });
                userNotificationList.Add(userNotification);
            }
        }

        /// <summary>
        /// A V-notch angle below 0.01, reported in radians, is an error.
        /// </summary>
        public static void ValidateVNotchWeirAngle(int scenarioId, int linkId, double weirAngle, StructurePositions position, 
            IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            if (weirAngle < SMALLVALUE)
            {
                string strPosition = GetStructurePositionString(position);
                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                    MessageKeys.WeirStructureVNotchWeirAngleTooSmall.ToString(), "HydraulicsValidationSource", linkId,
                    String.Empty, scenarioId, new object[] { strPosition, weirAngle },
                    new Unit[] { Unit.None, Unit.AngleRadians }, 
                    new string[]{null, DataValidation.FormatterNamed("CsVNotchWeirType_WeirAngle", numericFormatterMap)}, -1);
                userNotificationList.Add(userNotification);
                if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }
        }

        /// <summary>
        /// Checks the trapezoid-specific weir values. The contraction count goes through
        /// ValidateNumberOfContractions, an end coefficient below 0.01 gives a warning, and a side
        /// slope below -0.01 gives an error. A zero or slightly negative slope therefore passes.
        /// </summary>
        public static void ValidateTrapezoidalWeirData(int scenarioId, int linkId, int numberOfContractions, double weirEndCoefficient, 
            double weirSideSlope, StructurePositions position, IList userNotificationList, IDictionary numericFormatterMap, 
            bool inCalculation)
        {
            ValidateNumberOfContractions(scenarioId, linkId, numberOfContractions, position, userNotificationList, inCalculation);

            // A warning, so a small end coefficient is reported without stopping a calculation.
            if (weirEndCoefficient < SMALLVALUE)
            {
                string strPosition = GetStructurePositionString(position);
                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Warning,
                    MessageKeys.WeirStructureTrapezoidWeirWeirEndCoefficientTooSmall.ToString(), "HydraulicsValidationSource", linkId,
                    String.Empty, scenarioId, new object[] { strPosition, weirEndCoefficient });
                userNotificationList.Add(userNotification);
            }

            // The negative tolerance lets values such as -0.005 pass as a vertical side.
            if (weirSideSlope < -SMALLVALUE)
            {
                string strPosition = GetStructurePositionString(position);
                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                    MessageKeys.WeirStructureTrapezoidWeirWeirSideSlopeInvalid.ToString(), "HydraulicsValidationSource", linkId,
                    String.Empty, scenarioId, new object[] { strPosition, weirSideSlope },
                    new Unit[] { Unit.None, Unit.HorizontalPerVertical }, 
                    new string[]{null, DataValidation.FormatterNamed("CsTrapezoidalWeirType_TrapSideSlope", numericFormatterMap)}, -1);
                userNotificationList.Add(userNotification);
                if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }
        }

        /// <summary>
        /// Coefficient and exponent are tested independently with the same 0.01 floor, so outside a
        /// calculation both can be reported for one structure.
        /// </summary>
        public static void ValidateControlFunctionTypeData(int scenarioId, int linkId, double coefficient, double exponent, StructurePositions position, 
            IList userNotificationList, bool inCalculation)
        {
            if (coefficient < SMALLVALUE)
            {
                string strPosition = GetStructurePositionString(position);
                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                    MessageKeys.ControlFunctionTypeCoefficientTooSmall.ToString(), "HydraulicsValidationSource", linkId,
                    String.Empty, scenarioId, new object[] { strPosition, coefficient });
                userNotificationList.Add(userNotification);
                if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }

            if (exponent < SMALLVALUE)
            {
                string strPosition = GetStructurePositionString(position);
                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                    MessageKeys.ControlFunctionTypeExponentTooSmall.ToString(), "HydraulicsValidationSource", linkId,
                    String.Empty, scenarioId, new object[] { strPosition, exponent });
                userNotificationList.Add(userNotification);
                if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }
        }

        /// <summary>
        /// Fewer than two points, including none, cannot describe a curve and give the no-pairs
        /// error. Otherwise the pairs are checked in detail.
        /// </summary>
        public static void ValidateDepthDischargeCurve(int scenarioId, int linkId, double[] depths, double[] discharges, StructurePositions position, 
            IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            if (depths.Length < 2)
                CreateNoDepthDischargeCurveNotification(scenarioId, linkId, position, userNotificationList, inCalculation);
            else
                ValidateDepthDischargeType(scenarioId, linkId, depths, discharges, position, userNotificationList, numericFormatterMap, inCalculation);
        }

        /// <summary>
        /// Unconditional error for a rating curve with no usable pairs, labelled with the structure
        /// position.
        /// </summary>
        public static void CreateNoDepthDischargeCurveNotification(int scenarioId, int linkId, StructurePositions position, IList userNotificationList, 
            bool inCalculation)
        {
            string strPosition = GetStructurePositionString(position);
            CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                MessageKeys.OutletRatingCurveNoPairs.ToString(), "HydraulicsValidationSource", linkId,
                String.Empty, scenarioId, new object[] { strPosition });
            userNotificationList.Add(userNotification);
            if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
        }

        /// <summary>
        /// Checks depth order once for the whole array, then each pair for negative depth and
        /// negative discharge with a tolerance of -0.01. Outside a calculation every bad entry adds
        /// its own notification. discharges must be at least as long as depths, since it is indexed
        /// by the depths loop.
        /// </summary>
        public static void ValidateDepthDischargeType(int scenarioId, int linkId, double[] depths, double[] discharges, StructurePositions position, 
            IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            // Only depths are order-checked; discharges may go up or down between points.
            if (!ValidationUtility.CheckDataInAscendingOrder(depths))
            {
                string strPosition = GetStructurePositionString(position);
                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                    MessageKeys.OutletRatingCurveDepthDischargeWrongOrder.ToString(), "HydraulicsValidationSource", linkId,
                    String.Empty, scenarioId, new object[] { strPosition });
                userNotificationList.Add(userNotification);
                if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }

            for (int i = 0; i < depths.Length; i++)
            {
                double depth = depths[i];
                double discharge = discharges[i];
                // A depth of -0.005 passes as zero.
                if (depth < -SMALLVALUE)
                {
                    string strPosition = GetStructurePositionString(position);
                    CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                        MessageKeys.OutletRatingCurveDepthTooSmall.ToString(), "HydraulicsValidationSource", linkId,
                        String.Empty, scenarioId, new object[] { strPosition, depth }, 
                        new Unit[] {Unit.None, Unit.Feet},
                        new string[] {null, DataValidation.FormatterNamed("OutletRatingCurve_CsDepth", numericFormatterMap)}, -1);
                    userNotificationList.Add(userNotification);
                    if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
                }

                // Discharges get the same tolerance and are reported with a flow unit and the
                // discharge formatter.
                if (discharge < -SMALLVALUE)
                {
                    string strPosition = GetStructurePositionString(position);
                    CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                        MessageKeys.OutletRatingCurveDischargeTooSmall.ToString(), "HydraulicsValidationSource", linkId,
                        String.Empty, scenarioId, new object[] { strPosition, discharge },
                        new Unit[] {Unit.None, Unit.CFS},
                        new string[] {null, DataValidation.FormatterNamed("OutletRatingCurve_CsDischarge", numericFormatterMap)}, -1);
                    userNotificationList.Add(userNotification);
                    if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
                }
            }
        }

        /// <summary>
        /// A diameter below 0.01, including zero, is an error reported in feet.
        /// </summary>
        public static void ValidateCircularOrificeDiameter(int scenarioId, int linkId, double diameter, StructurePositions position, 
            IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            if (diameter < SMALLVALUE)
            {
                string strPosition = GetStructurePositionString(position);
                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                    MessageKeys.OrificeStructureCircularOrificeDiameterTooSmall.ToString(), "HydraulicsValidationSource", linkId,
                    String.Empty, scenarioId, new object[] { strPosition, diameter },
                    new Unit[] { Unit.None, Unit.Feet },
                    new string[]{null, DataValidation.FormatterNamed("CsCircleOrificeType_CsOrificeDiameter", numericFormatterMap)}, -1);
                userNotificationList.Add(userNotification);
                if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }
        }

        /// <summary>
        /// Width and height are tested independently, so outside a calculation both can be reported
        /// for one orifice.
        /// </summary>
        public static void ValidateRectangularOrificeWidthHeight(int scenarioId, int linkId, double width, double height, 
            StructurePositions position, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            if (width < SMALLVALUE)
            {
                string strPosition = GetStructurePositionString(position);
                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                    MessageKeys.OrificeStructureRectangularOrificeWidthTooSmall.ToString(), "HydraulicsValidationSource", linkId,
                    String.Empty, scenarioId, new object[] { strPosition, width },
                    new Unit[] { Unit.None, Unit.Feet },
                    new string[] {null, DataValidation.FormatterNamed("CsRectangleOrificeType_CsOrificeWidth", numericFormatterMap)}, -1);
                userNotificationList.Add(userNotification);
                if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }

            if (height < SMALLVALUE)
            {
                string strPosition = GetStructurePositionString(position);
                CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, Support.User.NotificationLevel.Error,
                    MessageKeys.OrificeStructureRectangularOrificeHeightTooSmall.ToString(), "HydraulicsValidationSource", linkId,
                    String.Empty, scenarioId, new object[] { strPosition, height },
                    new Unit[] { Unit.None, Unit.Feet },
                    new string[] {null, DataValidation.FormatterNamed("CsRectangleOrificeType_CsOrificeHeight", numericFormatterMap)}, -1);
                userNotificationList.Add(userNotification);
                if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }
        }

        /// <summary>
        /// Reports every lateral that is active in the scenario's active-topology alternative, one
        /// error per lateral. In calculation mode the first one throws. The scenario, alternative
        /// and field lookups happen only when at least one lateral exists.
        /// </summary>
        public static void ValidateLateralNotSupported(int scenarioId, IDomainDataSet dataSet, IList userNotificationList, bool inCalculation)
        {
            HmIDCollection lateralIds = dataSet.DomainElementManager((int)DomainElementType.Lateral).ElementIDs();
            if (lateralIds.Count > 0)
            {
                // The scenario manager's element must be an IScenario for this cast to succeed.
                IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(scenarioId);
                int alternativeId = scenario.AlternativeID((int)AlternativeType.HMIActiveTopologyAlternative);
                // The active flag is read from the alternative chosen by the scenario, so the same
                // lateral can be active in one scenario and not in another.
                IField modeField = dataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, (int)DomainElementType.Lateral, alternativeId);

                foreach (int lateralId in lateralIds)
                {
                    // The field value is unboxed as bool, so it must hold a boolean.
                    if ((bool)modeField.GetValue(lateralId))
                    {
                        // This notification passes the lateral element type as its first argument,
                        // where the others in this class pass DomainID.Hydraulics.
                        CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainElementType.Lateral, Support.User.NotificationLevel.Error,
                            "LateralNotSupportedInDWCalculation", "HydraulicsValidationSource", lateralId,
                            String.Empty, scenarioId);
                        userNotificationList.Add(userNotification);
                        if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
                    }
                }
            }
        }

        /// <summary>
        /// Maps a structure position to its localized label for message arguments. Any other
        /// position value gives an empty string.
        /// </summary>
        public static string GetStructurePositionString(StructurePositions position)
        {
            switch (position)
            {
                case StructurePositions.Start:
                    return TextManager.Current["StartTitleCase"];
                case StructurePositions.Stop:
                    return TextManager.Current["StopTitleCase"];
                case StructurePositions.VirtualConduit:
                    return TextManager.Current["VirtualConduit"];
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Finds the node at the requested end of a channel or conduit and sets isBoundaryElement
        /// when that node differs from nodeId and is a base node with a free-outfall boundary
        /// condition. Other link types leave the flag false. Example: a conduit starts at node 12,
        /// nodeId is 7, and node 12 is a free outfall, so the flag is true; with nodeId 12 it stays
        /// false.
        /// </summary>
        public static void GetLinkStartOrStopNodeAndIsBoundaryElementInfo(DomainNetworkElementInput networkinput, int linkId, int nodeId, 
            LinkStartStopEnum startOrStop, out bool isBoundaryElement)
        {
            // Set before any return, so the out parameter is assigned on every path.
            isBoundaryElement = false;
            int linkStartOrStopId;
            // Despite its name, this holds the link's element type, used to pick the input
            // accessor below.
            int linkStartOrStopType = networkinput.DomainDataSet.DomainElementTypeID(linkId);
            if (linkStartOrStopType == (int)DomainElementType.ChannelElementManager)
            {
                if (startOrStop == LinkStartStopEnum.Start)
                    linkStartOrStopId = networkinput.ChannelElementInput().HMITopologyStartNodeID(linkId);
                else
                    linkStartOrStopId = networkinput.ChannelElementInput().HMITopologyStopNodeID(linkId);
            }
            else if (linkStartOrStopType == (int)DomainElementType.ConduitElementManager)
            {
                if (startOrStop == LinkStartStopEnum.Start)
                    linkStartOrStopId = networkinput.ConduitElementInput().HMITopologyStartNodeID(linkId);
                else
                    linkStartOrStopId = networkinput.ConduitElementInput().HMITopologyStopNodeID(linkId);
            }
            else
                return;


            // An end node equal to nodeId is never flagged, whatever its boundary condition.
            if (linkStartOrStopId != nodeId)
                if (networkinput.DomainDataSet.DomainElementTypeID(linkStartOrStopId) == (int)DomainElementType.BaseNodeElementManager &&
                    networkinput.OutfallElementInput().BoundaryConditionType(linkStartOrStopId) == BoundaryConditionTypeEnum.FreeOutfallType)
                {
                    isBoundaryElement = true;
                }
        }

        /// <summary>
        /// Returns the localized label for a link end; any value other than Start or Stop gives an
        /// empty string.
        /// </summary>
        public static string GetLinkStartOrStopString(LinkStartStopEnum startOrStop)
        {
            switch (startOrStop)
            {
                case LinkStartStopEnum.Start:
                    return TextManager.Current["StartTitleCase"];
                case LinkStartStopEnum.Stop:
                    return TextManager.Current["StopTitleCase"];
            }
            return String.Empty;
        }

        /// <summary>
        /// Builds a label for each end of a link from its element type. A base node with a free
        /// outfall gets the outfall label, and a pond gets the pond-outlet label. Type 800 takes
        /// either label from the Headwall manager's BoundaryConditionType field. Other types leave
        /// the string empty. Both ends follow the same rules.
        /// </summary>
        public static void GetLoopedLinkStartAndStopNodeInfoString(DomainNetworkElementInput networkinput, InputData inputData, 
            int conduitId, int startId, int stopId, ref string startNodeInfoStr, ref string stopNodeInfoStr)
        {
            // Both ref strings are reset first, so values passed in never survive when an end
            // matches none of the cases.
            startNodeInfoStr = String.Empty;
            stopNodeInfoStr = String.Empty;
            if (inputData.GetDomainElementType(startId) == DomainElementType.BaseNodeElementManager && networkinput.OutfallElementInput().BoundaryConditionType(startId) == BoundaryConditionTypeEnum.FreeOutfallType)
                startNodeInfoStr = TextManager.Current["OutfallBoundaryElement"];
            else if (inputData.GetDomainElementType(startId) == DomainElementType.PondElementManager)
                startNodeInfoStr = TextManager.Current["OutletStructureUpstreamPond"];
            else if ((int)inputData.GetDomainElementType(startId) == 800)
            {
                // The boundary condition is read from the Headwall element manager by field and
                // category name, then cast to BoundaryConditionTypeEnum.
                if ((BoundaryConditionTypeEnum)networkinput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).DomainElementField("BoundaryConditionType", "BoundaryCondition").GetValue(startId) == BoundaryConditionTypeEnum.FreeOutfallType)
                    startNodeInfoStr = TextManager.Current["OutfallBoundaryElement"];
                else
                    startNodeInfoStr = TextManager.Current["OutletStructureUpstreamPond"];
            }

            // The stop node is labelled by the same three rules as the start node.
            if (inputData.GetDomainElementType(stopId) == DomainElementType.BaseNodeElementManager && networkinput.OutfallElementInput().BoundaryConditionType(stopId) == BoundaryConditionTypeEnum.FreeOutfallType)
                stopNodeInfoStr = TextManager.Current["OutfallBoundaryElement"];
            else if (inputData.GetDomainElementType(stopId) == DomainElementType.PondElementManager)
                stopNodeInfoStr = TextManager.Current["OutletStructureUpstreamPond"];
            else if ((int)inputData.GetDomainElementType(stopId) == 800)
            {
                if ((BoundaryConditionTypeEnum)networkinput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).DomainElementField("BoundaryConditionType", "BoundaryCondition").GetValue(stopId) == BoundaryConditionTypeEnum.FreeOutfallType)
                    stopNodeInfoStr = TextManager.Current["OutfallBoundaryElement"];
                else
                    stopNodeInfoStr = TextManager.Current["OutletStructureUpstreamPond"];
            }
        }

        /// <summary>
        /// Unconditional error for an invalid flap-gate setting on a conduit and its control
        /// structure. The message key is a literal string, and the notification carries no
        /// arguments.
        /// </summary>
        public static void CreateControlStructureFlapGateSettingInvalid(int ScenarioId, int conduitId, StructurePositions structurePositions, 
            IList userNotifications, bool inCalculation)
        {
            CalculationUserNotification userNotification = new CalculationUserNotification((int)DomainElementType.ConduitElementManager, Support.User.NotificationLevel.Error,
                    "ConduitAndControlStructureFlapGateSettingInvalid", "HydraulicsValidationSource", conduitId, String.Empty, ScenarioId);
            userNotifications.Add(userNotification);
            if (inCalculation) throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
        }

        /// <summary>
        /// Tolerance used throughout, in the units of the compared values, for elevation,
        /// coefficient, length and angle comparisons. It is static and not readonly, so assigning
        /// it changes every check in the class.
        /// </summary>
        static double SMALLVALUE = 0.01;
        /// <summary>
        /// Below this length a link gets the LinkLengthTooShort error; the messages tag it as feet.
        /// </summary>
        static double LINKMINIMUMLENGTH = 0.01;
        /// <summary>
        /// Lengths from LINKMINIMUMLENGTH up to but not including this value get the
        /// LinkLengthShort warning.
        /// </summary>
        static double LINKTOOSHORTLENGTH = 10.0;
        /// <summary>
        /// Lengths above this value get the LinkLengthTooLong error; equal to it passes.
        /// </summary>
        static double LINKMAXIMUMLENGTH = 100000.0;
	}
}
