/*
 * Translates hydraulic enumeration values into strings for the FlowMaster domain through one
 * shared instance. GetFieldFor turns a solve-for choice into a field name and reads the selected
 * friction method only to choose between two roughness names. The typed GetReference overloads
 * turn each enum value into a text key, most of them "fm" followed by the member name. The
 * string-and-integer overload picks one of those typed overloads from an enum type name given as
 * text. No state is kept beyond the singleton, and unmatched values come back as an empty string,
 * except for support element types.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Hydraulics.InletElements;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.FlowMaster.Domain
{
   /// <summary>
   /// Construction is only possible through the private constructor, so every caller shares the
   /// instance exposed by Instance. The class holds no other fields, so each method gives the same
   /// answer for the same arguments.
   /// </summary>
   [ExcludeFromCodeCoverage]
   public class EnumStringReference
   {
      /// <summary>
      /// Returns the field name for the quantity being solved. For most values the name is the enum
      /// member name itself, but three cases differ. RoughnessCoefficient depends on the friction
      /// method, VNotchWeirRoughness gives "VNotchWeirCoefficient", and WaterSurfaceElevation gives
      /// "Elevation". frictionMethod is read in no other case. Members without a case here, such as
      /// Depth, Velocity or TopWidth, leave the result at the empty string.
      /// </summary>
      public string GetFieldFor(WorksheetSolveFor solveFor, SelectedFrictionMethod frictionMethod)
      {
         // Starts empty so that a solve-for value with no case below falls through the switch and
         // is returned as "".
         string retval = "";

         switch (solveFor)
         {
            case WorksheetSolveFor.Angle:
               retval =       "Angle";
               break;
            case WorksheetSolveFor.BottomWidth:
               retval =       "BottomWidth";
               break;
            case WorksheetSolveFor.CentroidElevation:
               retval =       "CentroidElevation";
               break;
            case WorksheetSolveFor.NormalDepth:
               retval =       "NormalDepth";
               break;
            case WorksheetSolveFor.Clogging:
               retval =       "Clogging";
               break;
            case WorksheetSolveFor.ConstructedDepth:
               retval =       "ConstructedDepth";
               break;
            case WorksheetSolveFor.ConstructedTopWidth:
               retval =       "ConstructedTopWidth";
               break;
            case WorksheetSolveFor.CrestBreadth:
               retval =       "CrestBreadth";
               break;
            case WorksheetSolveFor.CrestElevation:
               retval =       "CrestElevation";
               break;
            case WorksheetSolveFor.CrestLength:
               retval =       "CrestLength";
               break;
            case WorksheetSolveFor.CrestSurfaceType:
               retval =       "CrestSurfaceType";
               break;
            case WorksheetSolveFor.CurbOpeningLength:
               retval =       "CurbOpeningLength";
               break;
            case WorksheetSolveFor.Diameter:
               retval =       "Diameter";
               break;
            case WorksheetSolveFor.Discharge:
               retval =       "Discharge";
               break;
            case WorksheetSolveFor.DischargeCoefficient:
               retval =       "DischargeCoefficient";
               break;
            case WorksheetSolveFor.Efficiency:
               retval =       "Efficiency";
               break;
            case WorksheetSolveFor.Elevation1:
               retval =       "Elevation1";
               break;
            case WorksheetSolveFor.Elevation2:
               retval =       "Elevation2";
               break;
            case WorksheetSolveFor.EqualSideSlopes:
               retval =       "EqualSideSlopes";
               break;
            case WorksheetSolveFor.ChannelSlope:
               retval =       "ChannelSlope";
               break;
            case WorksheetSolveFor.FullFlowCapacity:
               retval =       "FullFlowCapacity";
               break;
            case WorksheetSolveFor.FullFlowDiameter:
               retval =       "FullFlowDiameter";
               break;
            case WorksheetSolveFor.FullFlowRoughness:
               retval =       "FullFlowRoughness";
               break;
            case WorksheetSolveFor.FullFlowSlope:
               retval =       "FullFlowSlope";
               break;
            case WorksheetSolveFor.GrateLength:
               retval =       "GrateLength";
               break;
            case WorksheetSolveFor.GrateWidth:
               retval =       "GrateWidth";
               break;
            case WorksheetSolveFor.GutterCrossSlope:
               retval =       "GutterCrossSlope";
               break;
            case WorksheetSolveFor.GutterSpread:
               retval =       "GutterSpread";
               break;
            case WorksheetSolveFor.GutterWidth:
               retval =       "GutterWidth";
               break;
            case WorksheetSolveFor.HeadwaterElevation:
               retval =       "HeadwaterElevation";
               break;
            case WorksheetSolveFor.KinematicViscosity:
               retval =       "KinematicViscosity";
               break;
            case WorksheetSolveFor.LeftSideSlope:
               retval =       "LeftSideSlope";
               break;
            case WorksheetSolveFor.Length:
               retval =       "Length";
               break;
            case WorksheetSolveFor.LocalDepression:
               retval =       "LocalDepression";
               break;
            case WorksheetSolveFor.LocalDepressionWidth:
               retval =       "LocalDepressionWidth";
               break;
            case WorksheetSolveFor.NumberOfContractions:
               retval =       "NumberOfContractions";
               break;
            case WorksheetSolveFor.OpeningArea:
               retval =       "OpeningArea";
               break;
            case WorksheetSolveFor.OpeningHeight:
               retval =       "OpeningHeight";
               break;
            case WorksheetSolveFor.OpeningWidth:
               retval =       "OpeningWidth";
               break;
            case WorksheetSolveFor.Pressure1:
               retval =       "Pressure1";
               break;
            case WorksheetSolveFor.Pressure2:
               retval =       "Pressure2";
               break;
            case WorksheetSolveFor.RightSideSlope:
               retval =       "RightSideSlope";
               break;
            case WorksheetSolveFor.RoadCrossSlope:
               retval =       "RoadCrossSlope";
               break;
            // Both Darcy-Weisbach variants name this value RoughnessHeight, while Manning's,
            // Hazen-Williams, Kutter's and any other friction method keep RoughnessCoefficient.
            // For example, (RoughnessCoefficient, DarcyWeisbachSwameeJain) gives
            // "RoughnessHeight", while (RoughnessCoefficient, Mannings) gives
            // "RoughnessCoefficient".
            case WorksheetSolveFor.RoughnessCoefficient:

               if (frictionMethod == SelectedFrictionMethod.DarcyWeisbachColebrookWhite ||
                  frictionMethod == SelectedFrictionMethod.DarcyWeisbachSwameeJain)
                     retval = "RoughnessHeight";
               else
                   retval = "RoughnessCoefficient";

               break;
            case WorksheetSolveFor.Slope:
               retval =       "Slope";
               break;
            case WorksheetSolveFor.SlotLength:
               retval =       "SlotLength";
               break;
            case WorksheetSolveFor.SlotWidth:
               retval =       "SlotWidth";
               break;
            case WorksheetSolveFor.Spread:
               retval =       "Spread";
               break;
            case WorksheetSolveFor.SubmergenceFactor:
               retval =       "SubmergenceFactor";
               break;
            case WorksheetSolveFor.TailwaterElevation:
               retval =       "TailwaterElevation";
               break;
            case WorksheetSolveFor.ThroatInclineAngle:
               retval =       "ThroatInclineAngle";
               break;
            case WorksheetSolveFor.VNotchAngle:
               retval =       "VNotchAngle";
               break;
            // The field name differs from the member name here: this solve-for choice maps to the
            // weir coefficient field.
            case WorksheetSolveFor.VNotchWeirRoughness:
               retval =       "VNotchWeirCoefficient";
               break;
            // Water surface elevation uses the plain name Elevation, whereas Elevation1 and
            // Elevation2 above keep their own names.
            case WorksheetSolveFor.WaterSurfaceElevation:
               retval =       "Elevation";
               break;
            case WorksheetSolveFor.WeirCoefficient:
               retval =       "WeirCoefficient";
               break;
         }

         return retval;
      }

      /// <summary>
      /// Returns the text key for a solve-for value, formed as "fm" plus the member name in every
      /// listed case. Unlike GetFieldFor, it ignores the friction method. It also covers Depth,
      /// Velocity, FlowArea, TopWidth, WettedPerimeter, Rise, Span and other values that
      /// GetFieldFor leaves empty. A value with no case returns "", including an integer cast to
      /// the enum that matches no member.
      /// </summary>
      public string GetReference(WorksheetSolveFor aEnum)
      {
         switch(aEnum)
         {
            case WorksheetSolveFor.Angle:
               return "fmAngle";
            case WorksheetSolveFor.BottomWidth:
               return "fmBottomWidth";
            case WorksheetSolveFor.CentroidElevation:
               return "fmCentroidElevation";
            case WorksheetSolveFor.ChannelSlope:
               return "fmChannelSlope";
            case WorksheetSolveFor.Clogging:
               return "fmClogging";
            case WorksheetSolveFor.ConstructedDepth:
               return "fmConstructedDepth";
            case WorksheetSolveFor.ConstructedTopWidth:
               return "fmConstructedTopWidth";
            case WorksheetSolveFor.CrestBreadth:
               return "fmCrestBreadth";
            case WorksheetSolveFor.CrestElevation:
               return "fmCrestElevation";
            case WorksheetSolveFor.CrestLength:
               return "fmCrestLength";
            case WorksheetSolveFor.CrestSurfaceType:
               return "fmCrestSurfaceType";
            case WorksheetSolveFor.CurbOpeningLength:
               return "fmCurbOpeningLength";
            case WorksheetSolveFor.CurveSlope:
               return "fmCurveSlope";
            case WorksheetSolveFor.Depth:
               return "fmDepth";
            case WorksheetSolveFor.Diameter:
               return "fmDiameter";
            case WorksheetSolveFor.Discharge:
               return "fmDischarge";
            case WorksheetSolveFor.DischargeCoefficient:
               return "fmDischargeCoefficient";
            case WorksheetSolveFor.Elevation1:
               return "fmElevation1";
            case WorksheetSolveFor.Elevation2:
               return "fmElevation2";
            case WorksheetSolveFor.Efficiency:
               return "fmEfficiency";
            case WorksheetSolveFor.EqualSideSlopes:
               return "fmEqualSideSlopes";
            case WorksheetSolveFor.EqualOpeningLengths:
               return "fmEqualOpeningLengths";
            case WorksheetSolveFor.FlowArea:
               return "fmFlowArea";
            case WorksheetSolveFor.FrictionSlope:
               return "fmFrictionSlope";
            case WorksheetSolveFor.FullFlowCapacity:
               return "fmFullFlowCapacity";
            case WorksheetSolveFor.FullFlowDiameter:
               return "fmFullFlowDiameter";
            case WorksheetSolveFor.FullFlowRoughness:
               return "fmFullFlowRoughness";
            case WorksheetSolveFor.FullFlowSlope:
               return "fmFullFlowSlope";
            case WorksheetSolveFor.GrateLength:
               return "fmGrateLength";
            case WorksheetSolveFor.GrateWidth:
               return "fmGrateWidth";
            case WorksheetSolveFor.GutterCrossSlope:
               return "fmGutterCrossSlope";
            case WorksheetSolveFor.GutterSpread:
               return "fmGutterSpread";
            case WorksheetSolveFor.GutterWidth:
               return "fmGutterWidth";
            case WorksheetSolveFor.HeadwaterElevation:
               return "fmHeadwaterElevation";
            case WorksheetSolveFor.Height:
               return "fmHeight";
            case WorksheetSolveFor.InterceptedFlow:
               return "fmInterceptedFlow";
            case WorksheetSolveFor.KinematicViscosity:
               return "fmKinematicViscosity";
            case WorksheetSolveFor.LeftSideSlope:
               return "fmLeftSideSlope";
            case WorksheetSolveFor.Length:
               return "fmLength";
            case WorksheetSolveFor.LocalDepression:
               return "fmLocalDepression";
            case WorksheetSolveFor.LocalDepressionWidth:
               return "fmLocalDepressionWidth";
            case WorksheetSolveFor.NormalDepth:
               return "fmNormalDepth";
            case WorksheetSolveFor.NumberOfContractions:
               return "fmNumberOfContractions";
            case WorksheetSolveFor.OpeningArea:
               return "fmOpeningArea";
            case WorksheetSolveFor.OpeningHeight:
               return "fmOpeningHeight";
            case WorksheetSolveFor.OpeningWidth:
               return "fmOpeningWidth";
            case WorksheetSolveFor.Pressure1:
               return "fmPressure1";
            case WorksheetSolveFor.Pressure2:
               return "fmPressure2";
            case WorksheetSolveFor.RightSideSlope:
               return "fmRightSideSlope";
            case WorksheetSolveFor.Rise:
               return "fmRise";
            case WorksheetSolveFor.RoadCrossSlope:
               return "fmRoadCrossSlope";
            // The key is built from the member name alone, so a Darcy-Weisbach worksheet gets
            // fmRoughnessCoefficient here even though GetFieldFor gives it the RoughnessHeight
            // field.
            case WorksheetSolveFor.RoughnessCoefficient:
               return "fmRoughnessCoefficient";
            case WorksheetSolveFor.Slope:
               return "fmSlope";
            case WorksheetSolveFor.SlotLength:
               return "fmSlotLength";
            case WorksheetSolveFor.SlotWidth:
               return "fmSlotWidth";
            case WorksheetSolveFor.Span:
               return "fmSpan";
            case WorksheetSolveFor.Spread:
               return "fmSpread";
            case WorksheetSolveFor.SubmergenceFactor:
               return "fmSubmergenceFactor";
            case WorksheetSolveFor.TailwaterElevation:
               return "fmTailwaterElevation";
            case WorksheetSolveFor.ThroatInclineAngle:
               return "fmThroatInclineAngle";
            case WorksheetSolveFor.TopWidth:
               return "fmTopWidth";
            case WorksheetSolveFor.Velocity:
               return "fmVelocity";
            case WorksheetSolveFor.VNotchAngle:
               return "fmVNotchAngle";
            case WorksheetSolveFor.VNotchWeirRoughness:
               return "fmVNotchWeirRoughness";
            // Keeps the full member name in the key, whereas GetFieldFor maps this value to the
            // Elevation field.
            case WorksheetSolveFor.WaterSurfaceElevation:
               return "fmWaterSurfaceElevation";
            case WorksheetSolveFor.WettedPerimeter:
               return "fmWettedPerimeter";
         }      

         return "";
      }

      /// <summary>
      /// Gives the text key for each of the five friction methods, "fm" plus the member name; any
      /// other value gives "".
      /// </summary>
      public string GetReference(SelectedFrictionMethod aEnum)
      {
         switch(aEnum)
         {
            case SelectedFrictionMethod.Mannings:
               return "fmMannings";
            case SelectedFrictionMethod.HazenWilliams:
               return "fmHazenWilliams";
            case SelectedFrictionMethod.Kutters:
               return "fmKutters";
            case SelectedFrictionMethod.DarcyWeisbachColebrookWhite:
               return "fmDarcyWeisbachColebrookWhite";
            case SelectedFrictionMethod.DarcyWeisbachSwameeJain:
               return "fmDarcyWeisbachSwameeJain";
         }      

         return "";
      }

      /// <summary>
      /// Follows the same pattern for the weighted roughness methods: six listed members, each "fm"
      /// plus its name, and "" otherwise.
      /// </summary>
      public string GetReference(SelectedWeightedRoughnessMethod aEnum)
      {
         switch(aEnum)
         {
            case SelectedWeightedRoughnessMethod.Pavlovskii:
               return "fmPavlovskii";
            case SelectedWeightedRoughnessMethod.Hortons:
               return "fmHortons";
            case SelectedWeightedRoughnessMethod.Colebatch:
               return "fmColebatch";
            case SelectedWeightedRoughnessMethod.Cox:
               return "fmCox";
            case SelectedWeightedRoughnessMethod.Lotters:
               return "fmLotters";
            case SelectedWeightedRoughnessMethod.ImprovedLotters:
               return "fmImprovedLotters";
         }

         return "";
      }

      /// <summary>
      /// Reached directly, and also through both "GVFBackwater" and "SelectedGVFBackwater" in the
      /// string-based overload, so the two names yield identical keys.
      /// </summary>
      public string GetReference(GVFBackwater aEnum)
      {
         switch(aEnum)
         {
            case GVFBackwater.Backwater:
               return "fmBackwater";
            case GVFBackwater.Frontwater:
               return "fmFrontwater";
         }

         return "";
      }

      /// <summary>
      /// The direct step and standard step methods map to their "fm" keys; any other value gives
      /// "".
      /// </summary>
      public string GetReference(GVFMethod aEnum)
      {
         switch(aEnum)
         {
            case GVFMethod.DirectStepMethod:
               return "fmDirectStepMethod";
            case GVFMethod.StandardStepMethod:
               return "fmStandardStepMethod";
         }

         return "";
      }

      /// <summary>
      /// Curb throat and grate keys use a different form from the rest of this class. They start
      /// with a lowercase prefix built from the enum type name plus "_fm", followed by lowercase
      /// text, instead of "fm" plus the member name.
      /// </summary>
      public string GetReference(CurbThroatType aEnum)
      {
         switch(aEnum)
         {
            case CurbThroatType.HORIZONTAL:
               return "curbthroattype_fmhorizontal";
            case CurbThroatType.INCLINED:
               return "curbthroattype_fminclined";
            case CurbThroatType.VERTICAL:
               return "curbthroattype_fmvertical";
         }

         return "";
      }

      /// <summary>
      /// Each grate key is the gratetype_fm prefix followed by display-style text that contains
      /// spaces, a degree sign and double quotes exactly as written. Unlisted values give "".
      /// </summary>
      public string GetReference(GrateType aEnum)
      {
         switch(aEnum)
         {
            case GrateType.P50_MM:
               return "gratetype_fmp-50 mm (p-1-7/8\")";
            case GrateType.P30_MM:
               return "gratetype_fmp-30 mm (p-1-1/8\")";
            case GrateType.CURVED_VANE:
               return "gratetype_fmcurved vane";
            case GrateType.FORTYFIVE_DEGREE_TILT_BAR:
               return "gratetype_fm45° tilt bar";
            case GrateType.THIRTY_DEGREE_TILT_BAR:
               return "gratetype_fm30° tilt bar";
            case GrateType.P50_MM_X_100_MM:
               return "gratetype_fmp-50 mm x 10 mm (p-1-7/8\"-4\")";
            case GrateType.RETICULINE:
               return "gratetype_fmreticuline";
         }

         return "";
      }

      /// <summary>
      /// Here the key text does not always repeat the member name: UseGrateOnly and UseCurbOnly map
      /// to fmUseGrateInletOnly and fmUseCurbInletOnly.
      /// </summary>
      public string GetReference(CombinationCalculationOption aEnum)
      {
         switch(aEnum)
         {
            case CombinationCalculationOption.UseBoth:
               return "fmUseBoth";
            case CombinationCalculationOption.UseGrateOnly:
               return "fmUseGrateInletOnly";
            case CombinationCalculationOption.UseCurbOnly:
               return "fmUseCurbInletOnly";
         }

         return "";
      }

      /// <summary>
      /// Maps the three grate flow exclusions to "fm" plus the member name, and anything else to
      /// "".
      /// </summary>
      public string GetReference(GrateFlowOption aEnum)
      {
         switch(aEnum)
         {
            case GrateFlowOption.ExcludeNone:
               return "fmExcludeNone";
            case GrateFlowOption.ExcludeFront:
               return "fmExcludeFront";
            case GrateFlowOption.ExcludeSide:
               return "fmExcludeSide";
         }

         return "";
      }
      /// <summary>
      /// Gravel and Paved map to their "fm" keys; anything else gives "".
      /// </summary>
      public string GetReference(CrestSurfaceType aEnum)
      {
         switch(aEnum)
         {
            case CrestSurfaceType.Gravel:
               return "fmGravel";
            case CrestSurfaceType.Paved:
               return "fmPaved";
         }

         return "";
      }

      /// <summary>
      /// Returns the keys for folder and worksheet element types. Several of these keys, such as
      /// fmFolder and fmRectangularChannel, are the same ones StringEnumReference compares against
      /// through TextManager.Current. Four keys do not repeat the member name: IrregularChannel,
      /// Box, Ellipse and Parabolic map to fmIrregularSection, fmBoxPipe, fmEllipticalPipe and
      /// fmParabolicChannel.
      /// </summary>
      public string GetReference(FlowMasterSupportElementTypes aEnum)
      {
         switch(aEnum)
         {
            case FlowMasterSupportElementTypes.Folder:
               return "fmFolder";
            case FlowMasterSupportElementTypes.RectangularChannel:
               return "fmRectangularChannel";
            case FlowMasterSupportElementTypes.TrapezoidalChannel:
               return "fmTrapezoidalChannel";
            case FlowMasterSupportElementTypes.TriangularChannel:
               return "fmTriangularChannel";
            case FlowMasterSupportElementTypes.CircularChannel:
               return "fmCircularChannel";
            case FlowMasterSupportElementTypes.IrregularChannel:
               return "fmIrregularSection";
            case FlowMasterSupportElementTypes.PressurePipe:
               return "fmPressurePipe";
            case FlowMasterSupportElementTypes.GutterChannel:
               return "fmGutterChannel";
            case FlowMasterSupportElementTypes.GenericOrifice:
               return "fmGenericOrifice";
            case FlowMasterSupportElementTypes.CircularOrifice:
               return "fmCircularOrifice";
            case FlowMasterSupportElementTypes.RectangularOrifice:
               return "fmRectangularOrifice";
            case FlowMasterSupportElementTypes.RectangularWeir:
               return "fmRectangularWeir";
            case FlowMasterSupportElementTypes.VNotchWeir:
               return "fmVNotchWeir";
            case FlowMasterSupportElementTypes.CipollettiWeir:
               return "fmCipollettiWeir";
            case FlowMasterSupportElementTypes.GenericWeir:
               return "fmGenericWeir";
            case FlowMasterSupportElementTypes.BroadCrested:
               return "fmBroadCrested";
            case FlowMasterSupportElementTypes.CombinationInletInSag:
               return "fmCombinationInletInSag";
            case FlowMasterSupportElementTypes.CombinationInletOnGrade:
               return "fmCombinationInletOnGrade";
            case FlowMasterSupportElementTypes.CurbInletInSag:
               return "fmCurbInletInSag";
            case FlowMasterSupportElementTypes.CurbInletOnGrade:
               return "fmCurbInletOnGrade";
            case FlowMasterSupportElementTypes.DitchInletInSag:
               return "fmDitchInletInSag";
            case FlowMasterSupportElementTypes.DitchInletOnGrade:
               return "fmDitchInletOnGrade";
            case FlowMasterSupportElementTypes.GrateInletInSag:
               return "fmGrateInletInSag";
            case FlowMasterSupportElementTypes.GrateInletOnGrade:
               return "fmGrateInletOnGrade";
            case FlowMasterSupportElementTypes.SlotInletInSag:
               return "fmSlotInletInSag";
            case FlowMasterSupportElementTypes.SlotInletOnGrade:
               return "fmSlotInletOnGrade";
            case FlowMasterSupportElementTypes.Box:
               return "fmBoxPipe";
            case FlowMasterSupportElementTypes.Ellipse:
               return "fmEllipticalPipe";
            case FlowMasterSupportElementTypes.Parabolic:
               return "fmParabolicChannel";

            // Unlike the other overloads, an unlisted value returns the folder key rather than "",
            // so this method never returns an empty string.
            default:
               return "fmFolder";
         }
      }

      /// <summary>
      /// Selects a typed overload from an enum type name given as text, then casts the integer to
      /// that enum. Names are matched exactly and case-sensitively. An unknown name matches no case
      /// and returns "", and so does null, because a switch on a null string reaches no case.
      /// FlowMasterSupportElementTypes has no case here, so its name also returns "". An integer
      /// that is not a member of the chosen enum reaches that overload's fallback.
      /// </summary>
      public string GetReference(string aEnumType, int aEnumValue)
      {
         string retval = "";
         switch(aEnumType)
         {
            case "WorksheetSolveFor":
               retval = GetReference((WorksheetSolveFor)aEnumValue);
               break;
            case "SelectedFrictionMethod":
               retval = GetReference((SelectedFrictionMethod)aEnumValue);
               break;
            case "SelectedWeightedRoughnessMethod":
               retval = GetReference((SelectedWeightedRoughnessMethod)aEnumValue);
               break;
            case "GVFBackwater":
               retval = GetReference((GVFBackwater)aEnumValue);
               break;
            case "GVFMethod":
               retval = GetReference((GVFMethod)aEnumValue);
               break;
            case "CurbThroatType":
               retval = GetReference((CurbThroatType)aEnumValue);
               break;
            case "GrateType":
               retval = GetReference((GrateType)aEnumValue);
               break;
            case "GrateFlowOption":
               retval = GetReference((GrateFlowOption)aEnumValue);
               break;
            case "CrestSurfaceType":
               retval = GetReference((CrestSurfaceType)aEnumValue);
               break;
            case "CombinationCalculationOption":
               retval = GetReference((CombinationCalculationOption)aEnumValue);
               break;
            // This is an alternate type name for the same GVFBackwater enum, so it gives exactly
            // the keys that "GVFBackwater" gives.
            case "SelectedGVFBackwater":
               retval = GetReference((GVFBackwater)aEnumValue);
               break;
            // NumberOfContractions is not treated as an enum: the count itself is returned as
            // decimal text, so 2 gives "2" rather than a lookup key.
            case "NumberOfContractions":
               retval = aEnumValue.ToString();
               break;
         }

         return retval;
      }

      /// <summary>
      /// Kept private so that no instance other than m_Instance can be created.
      /// </summary>
      private EnumStringReference()
      {}
      /// <summary>
      /// The static field initializer runs before the class is first used, so Instance never
      /// returns null.
      /// </summary>
      private static EnumStringReference m_Instance = new EnumStringReference();

      public static EnumStringReference Instance { get { return m_Instance; } }
   }
}
