/*
 * Rates a combined grate and curb-opening inlet on a continuous grade, where part of the gutter
 * flow is intercepted and the rest bypasses. Inputs are plain stored properties, and the hydraulic
 * values derived from them (spread, depth, flow area, velocity, splash-over velocity, interception
 * length and flow ratios) are recomputed on every read from Discharge, Slope, RoughnessCoefficient
 * and the gutter geometry, with their setters ignoring assignments. WorksheetSolveFor picks
 * whether Efficiency, CurbOpeningLength or both opening lengths are solved in their getters.
 * CombinationCalculationOption picks whether efficiency and intercepted flow come from the
 * combined, the grate-only or the curb-only calculator. One read can start a long chain; for
 * example, Efficiency reads InterceptedFlow, which reads SplashOverVelocity, ActiveGrateLength and
 * TotalInterceptionLength.
 */
using System;

using Syrofen.Support.NumericalMethods;
using Syrofen.Domain.ModelingObjects;
using Syrofen.FlowMaster.Domain.Inlets;
using Syrofen.Hydraulics.InletElements;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.FlowMaster.Domain.RatingElements.Inlets
{
   public class CombinationInletOnGradeRatingElement : RatingElementBase
   {
      #region Data Members

      private double m_Discharge;
      private double m_Slope;
      private double m_GutterWidth;
      private double m_GutterCrossSlope;
      private double m_RoadCrossSlope;
      private double m_RoughnessCoefficient;
      private double m_LocalDepression;
      private double m_LocalDepressionWidth;
      private double m_Efficiency;

      private double m_GrateWidth;
      private double m_GrateLength;
      private GrateType m_GrateType;
      private double m_Clogging;

      private double m_CurbOpeningLength;

      private WorksheetSolveFor m_WorksheetSolveFor;
      /// <summary>
      /// Stored and exposed only; no calculation in this class passes it on.
      /// </summary>
      private SelectedFrictionMethod m_SelectedFrictionMethod;
      private CombinationCalculationOption m_CombinationCalculationOption;
      private GrateFlowOption m_GrateFlowOption;

      // Object Members
      private ConventionalGutterSection m_GutterCalculator;
      private GrateInletOnGrade m_GrateInletOnGradeCalculator;
      private CurbInletOnGrade m_CurbInletOnGradeCalculator;
      private ComboInletOnGrade m_CombinationInletOnGradeCalculator;
      #endregion

      #region Constructors

      /// <summary>
      /// The getters call these calculators without null checks, so they must be created before any
      /// property is read.
      /// </summary>
      public CombinationInletOnGradeRatingElement()
      {
         m_GutterCalculator = new ConventionalGutterSection();
         m_GrateInletOnGradeCalculator = new GrateInletOnGrade();
         m_CurbInletOnGradeCalculator = new CurbInletOnGrade();
         m_CombinationInletOnGradeCalculator = new ComboInletOnGrade();
      }

      #endregion

      #region Properties

      public double Discharge
      {
         get { return m_Discharge; }
         set { m_Discharge = value; }
      }

      public double Slope
      {
         get { return m_Slope; }
         set { m_Slope = value; }
      }

      public double GutterWidth
      {
         get { return m_GutterWidth; }
         set { m_GutterWidth = value; }
      }

      public double GutterCrossSlope
      {
         get { return m_GutterCrossSlope; }
         set { m_GutterCrossSlope = value; }
      }

      public double RoadCrossSlope
      {
         get { return m_RoadCrossSlope; }
         set { m_RoadCrossSlope = value; }
      }

      public double RoughnessCoefficient
      {
         get { return m_RoughnessCoefficient; }
         set { m_RoughnessCoefficient = value; }
      }

      public double EqualOpeningLengths
      {
         // Reads the GrateLength property rather than the field, so in EqualOpeningLengths mode
         // every read runs the equal-lengths solve; assignments are ignored.
         get { return GrateLength; }
         set { }
      }
      
      public double LocalDepression
      {
         get { return m_LocalDepression; }
         set { m_LocalDepression = value; }
      }

      public double LocalDepressionWidth
      {
         get { return m_LocalDepressionWidth; }
         set { m_LocalDepressionWidth = value; }
      }

      public double Efficiency
      {
         get
         {
            // Outside Efficiency mode the stored value is an input, and the CurbOpeningLength and
            // GrateLength solves use it as their target.
            if ( WorksheetSolveFor == WorksheetSolveFor.Efficiency )
            {
               switch ( CombinationCalculationOption )
               {
                  // Efficiency is derived from InterceptedFlow and Discharge; in this case
                  // InterceptedFlow does not read Efficiency, so the two getters do not call each
                  // other in a loop.
                  case CombinationCalculationOption.UseBoth:
                     m_Efficiency = m_CombinationInletOnGradeCalculator.CalculateEfficiency( InterceptedFlow, Discharge );
                     break;
                  // Built from the frontal and side flow factors and the grate flow ratio, with
                  // GrateFlowOption passed through.
                  case CombinationCalculationOption.UseGrateOnly:
                     m_Efficiency = m_GrateInletOnGradeCalculator.CalculateEfficiency(FrontalFlowFactor, SideFlowFactor,
                              GrateFlowRatio, GrateFlowOption);
                     break;
                  // Depends only on LengthFactor, which is built from the curb length beyond the
                  // active grate and TotalInterceptionLength.
                  case CombinationCalculationOption.UseCurbOnly:
                     m_Efficiency = m_CurbInletOnGradeCalculator.CalculateEfficiency(LengthFactor);
                     break;
               }
            }
            // When the option matches none of the three cases, the efficiency stored last is
            // returned.
            return m_Efficiency;
         }
         set { m_Efficiency = value; }
      }

      public double GrateWidth
      {
         get { return m_GrateWidth; }
         set { m_GrateWidth = value; }
      }

      public double GrateLength
      {
         get
         {
            if ( WorksheetSolveFor == WorksheetSolveFor.EqualOpeningLengths )
            {
               // Solves against the stored Efficiency target and EquivalentCrossSlope;
               // CurbOpeningLength makes the same call in this mode, so the two lengths come out
               // equal.
               m_GrateLength = m_CombinationInletOnGradeCalculator.CalculateEqualOpeningLengths(Efficiency, Discharge, Clogging,
                  Slope, RoughnessCoefficient, EquivalentCrossSlope, GutterWidth, GutterCrossSlope, RoadCrossSlope,
                  LocalDepressionWidth, GrateWidth, GrateType, GrateFlowOption);
            }
            return m_GrateLength;
         }
         set { m_GrateLength = value; }
      }

      public GrateType GrateType
      {
         get { return m_GrateType; }
         set { m_GrateType = value; }
      }

      public double Clogging
      {
         get { return m_Clogging; }
         set { m_Clogging = value; }
      }

      public double CurbOpeningLength
      {
         get
         {
            if ( WorksheetSolveFor == WorksheetSolveFor.CurbOpeningLength )
            {
               // In this mode the stored Efficiency is the target and GrateLength is a stored
               // input.
               m_CurbOpeningLength = m_CombinationInletOnGradeCalculator.CalculateCurbOpeningLength(Efficiency, Discharge, Slope, GutterWidth,
                  GutterCrossSlope, RoadCrossSlope, RoughnessCoefficient, LocalDepressionWidth, GrateLength,
                  GrateWidth, ActiveGrateLength, SplashOverVelocity, TotalInterceptionLength, GrateFlowOption);
            }
            else if ( WorksheetSolveFor == WorksheetSolveFor.EqualOpeningLengths )
            {
               m_CurbOpeningLength = m_CombinationInletOnGradeCalculator.CalculateEqualOpeningLengths(Efficiency, Discharge, Clogging,
                  Slope, RoughnessCoefficient, EquivalentCrossSlope, GutterWidth, GutterCrossSlope, RoadCrossSlope,
                  LocalDepressionWidth, GrateWidth, GrateType, GrateFlowOption);
            }
            return m_CurbOpeningLength;
         }
         set { m_CurbOpeningLength = value; }
      }

      public double InterceptedFlow
      {
         get
         {
            // Stays 0 when the option matches none of the cases.
            double Qi = 0;
            switch ( CombinationCalculationOption )
            {
               case CombinationCalculationOption.UseBoth:
                  // The combined case computes interception from flow and geometry alone; the
                  // grate-only and curb-only cases derive it from Efficiency and Discharge, and in
                  // Efficiency mode that efficiency is solved first.
                  Qi = m_CombinationInletOnGradeCalculator.CalculateInterceptedFlow(Discharge, Slope, GutterWidth, GutterCrossSlope, RoadCrossSlope,
                  RoughnessCoefficient, LocalDepressionWidth, CurbOpeningLength, GrateLength, GrateWidth, ActiveGrateLength,
                  SplashOverVelocity, TotalInterceptionLength, GrateFlowOption);
                  break;
               case CombinationCalculationOption.UseGrateOnly:
                  Qi = m_GrateInletOnGradeCalculator.CalculateInterceptedFlow(Efficiency, Discharge);
                  break;
               case CombinationCalculationOption.UseCurbOnly:
                  Qi = m_CurbInletOnGradeCalculator.CalculateInterceptedFlow(Efficiency, Discharge);
                  break;
            }
            return Qi;
         }
         set
         {
         }
      }

      public double BypassFlow
      {
         get
         {
            // Derived from Discharge and InterceptedFlow, so it changes with
            // CombinationCalculationOption in the same way.
            return m_CombinationInletOnGradeCalculator.CalculateBypassFlow(Discharge, InterceptedFlow);
         }
         set
         {
         }
      }

      public double Spread
      {
         get
         {
            // Always the approach spread computed from discharge, slope, roughness and cross
            // slopes; there is no Spread solve mode here, and assignments are ignored.
            return m_GutterCalculator.CalculateSpread( GutterWidth, RoadCrossSlope, GutterCrossSlope,
               RoughnessCoefficient, Discharge, Slope );
         }
         set
         {
         }
      }

      public double Depth
      {
         get
         {
            // Depth is taken from the spread just computed, so Spread runs again on every Depth
            // read.
            return m_GutterCalculator.CalculateGutterDepth(Spread, GutterWidth, RoadCrossSlope, GutterCrossSlope);
         }
         set { }
      }

      public double FlowArea
      {
         get
         {
            return m_GutterCalculator.CalculateFlowArea(Depth, Spread, GutterWidth, RoadCrossSlope, GutterCrossSlope);
         }
         set { }
      }

      public double GutterDepression
      {
         get
         {
            return m_GutterCalculator.CalculateGutterDepression(GutterCrossSlope, RoadCrossSlope, GutterWidth);
         }
         set
         {
            // This value may never be set
            return;
         }
      }

      public double TotalDepression
      {
         get
         {
            return m_CombinationInletOnGradeCalculator.CalculateTotalDepression(LocalDepression, GutterDepression);
         }
         set
         {
            // This value may never be set
            return;
         }
      }

      public double Velocity
      {
         get
         {
            // Needs FlowArea, which reads Depth and Spread, so each Velocity read recomputes the
            // gutter spread several times.
            return m_GutterCalculator.CalculateVelocityGivenDischarge(Discharge, FlowArea);
         }
         set { }
      }

      public double SplashOverVelocity
      {
         get
         {
            return m_GrateInletOnGradeCalculator.CalculateSplashOverVelocity(GrateType, ActiveGrateLength);
         }
         set { }
      }

      public double FrontalFlowFactor
      {
         get
         {
            return m_GrateInletOnGradeCalculator.CalculateFrontalFlowRatio(Velocity, SplashOverVelocity);
         }
         set { }
      }

      public double SideFlowFactor
      {
         get
         {
            return m_GrateInletOnGradeCalculator.CalculateSideFlowRatio(Velocity, RoadCrossSlope, ActiveGrateLength);
         }
         set { }
      }

      public double GrateFlowRatio
      {
         get
         {
            return m_GrateInletOnGradeCalculator.CalculateGrateFlowRatio(GrateWidth, GutterWidth, LocalDepressionWidth,
               GutterCrossSlope, RoadCrossSlope, Spread, Depth);
         }
         set { }
      }

      public double EquivalentCrossSlope
      {
         get
         {
            return m_CurbInletOnGradeCalculator.CalculateEquivalentCrossSlope(GutterWidth, RoadCrossSlope, GutterCrossSlope,
               GutterDepression, LocalDepression, LocalDepressionWidth, Spread);
         }
         set { }
      }

      public double ActiveGrateLength
      {
         get
         {
            // Derived from GrateLength and Clogging; Clogging here is returned as stored, with no
            // range check.
            return m_GrateInletOnGradeCalculator.CalculateActiveGrateLength(GrateLength, Clogging);
         }
         set { }
      }

      public double LengthFactor
      {
         get
         {
            // Only the curb length past the active grate counts: a curb of 10 with an active grate
            // of 4 gives 6, while a curb of 3 with an active grate of 4 gives -1, which is clamped
            // to 0, so that curb adds no length.
            double CurbLength_Less_GrateLength = CurbOpeningLength - ActiveGrateLength;
            if ( CurbLength_Less_GrateLength < 0 )
            {
               CurbLength_Less_GrateLength = 0;
            }
            return m_CombinationInletOnGradeCalculator.CalculateLengthFactor(CurbLength_Less_GrateLength, TotalInterceptionLength);
         }
         set { }
      }

      public double TotalInterceptionLength
      {
         get
         {
            // Reads EquivalentCrossSlope, which in turn reads Spread, GutterDepression and both
            // local depression values.
            return m_CurbInletOnGradeCalculator.CalculateTotalInterceptionLength(Discharge, Slope, RoughnessCoefficient, EquivalentCrossSlope);
         }
         set { }
      }

      public WorksheetSolveFor WorksheetSolveFor
      {
         get { return m_WorksheetSolveFor; }
         set { m_WorksheetSolveFor = value; }
      }

      public SelectedFrictionMethod SelectedFrictionMethod
      {
         get { return m_SelectedFrictionMethod; }
         set { m_SelectedFrictionMethod = value; }
      }

      public CombinationCalculationOption CombinationCalculationOption
      {
         get { return m_CombinationCalculationOption; }
         set { m_CombinationCalculationOption = value; }
      }

      /// <summary>
      /// Passed to the grate and combined calculators in the efficiency, length and
      /// intercepted-flow calls.
      /// </summary>
      public GrateFlowOption GrateFlowOption
      {
         get { return m_GrateFlowOption; }
         set { m_GrateFlowOption = value; }
      }
      #endregion
   }
}
