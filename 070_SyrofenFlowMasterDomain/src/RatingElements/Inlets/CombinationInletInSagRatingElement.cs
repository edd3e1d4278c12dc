/*
 * Rates a combined grate and curb-opening inlet in a sag. Plain properties hold the gutter, grate
 * and curb inputs, and computed properties pass them to four calculator objects that the
 * constructor creates once. WorksheetSolveFor picks the unknown: in Spread, CurbOpeningLength or
 * EqualOpeningLengths mode the matching getter recomputes and stores its value, and in other modes
 * it returns what was last set. Depth, OpenGrateArea, ActiveGratePerimeter, GutterDepression and
 * TotalDepression are recomputed on every read and have no stored value, so results follow any
 * input change without a separate solve step. Reading one value can start a chain of reads; for
 * example, Spread reads Depth, which reads CurbOpeningLength, OpenGrateArea and HeightAcrossGrate.
 */
using System;

using Syrofen.FlowMaster.Domain.Inlets;
using Syrofen.Hydraulics.InletElements;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.NumericalMethods;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.FlowMaster.Domain.RatingElements.Inlets
{
   public class CombinationInletInSagRatingElement : RatingElementBase
   {
      #region Data Members

      private double m_Discharge;
      private double m_Spread;
      private double m_GutterWidth;
      private double m_GutterCrossSlope;
      private double m_RoadCrossSlope;
      private double m_LocalDepression;
      private double m_LocalDepressionWidth;

      private double m_GrateWidth;
      private double m_GrateLength;
      private GrateType m_GrateType;
      private double m_Clogging;

      private double m_CurbOpeningLength;
      private double m_OpeningHeight;
      private CurbThroatType m_CurbThroatType;
      private double m_ThroatInclineAngle;
      private CombinationCalculationOption m_CombinationCalculationOption;

      private WorksheetSolveFor m_WorksheetSolveFor;

      // Other Values used in calculations for convenience only
      private double m_HeightAcrossGrate;
      /// <summary>
      /// Only read and written through WettedPerimeter; none of the calculations in this class use
      /// it.
      /// </summary>
      private double m_WettedPerimeter;

      // Object Members
      private CurbInletInSag m_CurbInletInSagCalculator;
      private GrateInletInSag m_GrateInletInSagCalculator;
      private ConventionalGutterSection m_GutterSectionCalculator;
      private ComboInletInSag m_ComboInletInSagCalculator;

      #endregion

      #region Constructors

      /// <summary>
      /// The getters call these calculators without null checks, so they must exist before any
      /// property is read.
      /// </summary>
      public CombinationInletInSagRatingElement()
      {
         m_CurbInletInSagCalculator = new CurbInletInSag();
         m_GrateInletInSagCalculator = new GrateInletInSag();
         m_GutterSectionCalculator = new ConventionalGutterSection();
         m_ComboInletInSagCalculator = new ComboInletInSag();
      }

      #endregion

      #region Properties

      public double Discharge
      {
         get { return m_Discharge; }
         set { m_Discharge = value; }
      }

      public double Spread
      {
         get
         {
            // Spread is derived only when it is the unknown; otherwise the stored input comes back
            // unchanged.
            if ( WorksheetSolveFor == WorksheetSolveFor.Spread )
            {
               // Rounding to 9 decimals treats tiny leftovers as zero: a grate length of 1e-10
               // rounds to 0 and gives NaN instead of a result.
               if ( Math.Round(GrateLength, 9) <= 0 ) return double.NaN;

               if ( Math.Round(RoadCrossSlope, 9) <= 0 ) return double.NaN;

               // In this mode Depth is solved from the stored CurbOpeningLength and grate values,
               // and the spread is then worked back from that depth over the gutter and local
               // depression.
               m_Spread = m_GutterSectionCalculator.CalculateSpreadUsingDepth(Depth, LocalDepression, LocalDepressionWidth,
                  GutterCrossSlope, RoadCrossSlope, GutterWidth);
            }
            return m_Spread;
         }
         set { m_Spread = value; }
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

      public double GrateWidth
      {
         get { return m_GrateWidth; }
         set { m_GrateWidth = value; }
      }

      public double GrateLength
      {
         get
         {
            // Solves one length that the grate and the curb opening share; CurbOpeningLength makes
            // the same call with the same arguments in this mode, so both report the same value.
            if ( WorksheetSolveFor == WorksheetSolveFor.EqualOpeningLengths )
            {
               if(Math.Round(RoadCrossSlope, 9) <= 0) return double.NaN;

               m_GrateLength = m_ComboInletInSagCalculator.CalculateEqualOpeningLengths(Spread, Discharge,
                  LocalDepression, OpeningHeight, GrateWidth, ThroatInclineAngle, GutterCrossSlope,
                  RoadCrossSlope, GutterWidth, GutterDepression, LocalDepressionWidth,
                  Clogging, GrateType, CombinationCalculationOption);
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
         get
         {
            // Clogging is a fraction from 0 to 1: 1.2 or -0.05 read as NaN, which then flows into
            // OpenGrateArea, ActiveGratePerimeter and every result built on them, while
            // 1.0000000001 rounds to 1 and passes; the stored value is kept as it was set.
            if ( Math.Round(m_Clogging, 9) > 1 || Math.Round(m_Clogging, 9) < 0 )
            {
               return double.NaN;
            }
            else
            {
               return m_Clogging;
            }
         }
         set { m_Clogging = value; }
      }

      public double CurbOpeningLength
      {
         get
         {
            if ( WorksheetSolveFor == WorksheetSolveFor.CurbOpeningLength )
            {
               if ( Math.Round(GrateLength, 9) <= 0 ) return double.NaN;

               if ( Math.Round(RoadCrossSlope, 9) <= 0 ) return double.NaN;

               // Uses the stored Spread and GrateLength, plus the open area and perimeter derived
               // from them, so those inputs must be set before this is read.
               m_CurbOpeningLength = m_ComboInletInSagCalculator.CalculateCurbOpeningLength(Spread, Discharge,
                  OpenGrateArea, LocalDepression, HeightAcrossGrate, ActiveGratePerimeter, OpeningHeight, GrateLength,
                  GrateWidth, ThroatInclineAngle, GutterCrossSlope, RoadCrossSlope, GutterWidth,
                  GutterDepression, LocalDepressionWidth, Clogging,
                  GrateType, CombinationCalculationOption);
            }
            else if ( WorksheetSolveFor == WorksheetSolveFor.EqualOpeningLengths )
            {
               // Same guards as the CurbOpeningLength branch, but GrateLength here is itself
               // solved on this read, so the check applies to the computed length.
               if ( Math.Round(GrateLength, 9) <= 0 ) return double.NaN;

               if ( Math.Round(RoadCrossSlope, 9) <= 0 ) return double.NaN;

               m_CurbOpeningLength = m_ComboInletInSagCalculator.CalculateEqualOpeningLengths(Spread, Discharge,
                  LocalDepression, OpeningHeight, GrateWidth, ThroatInclineAngle, GutterCrossSlope, RoadCrossSlope,
                  GutterWidth, GutterDepression, LocalDepressionWidth, Clogging, GrateType, CombinationCalculationOption);
            }
            return m_CurbOpeningLength;
         }
         set { m_CurbOpeningLength = value; }
      }

      public double OpeningHeight
      {
         get { return m_OpeningHeight; }
         set { m_OpeningHeight = value; }
      }

      public CurbThroatType CurbThroatType
      {
         get { return m_CurbThroatType; }
         set { m_CurbThroatType = value; }
      }

      public double ThroatInclineAngle
      {
         get
         {
            // Only angles from 0 to 90 inclusive, after rounding, are passed on; 95 or -1 read as
            // NaN.
            if ( Math.Round(m_ThroatInclineAngle, 9) < 0 || Math.Round(m_ThroatInclineAngle, 9) > 90 )
            {
               return double.NaN;
            }
            return m_ThroatInclineAngle;
         }
         set { m_ThroatInclineAngle = value; }
      }

      public double Depth
      {
         get
         {
            // Never stored; each read solves depth from discharge and the current grate and curb
            // geometry, so in CurbOpeningLength or EqualOpeningLengths mode it uses the freshly
            // solved lengths.
            return m_ComboInletInSagCalculator.CalculateDepth(Discharge, OpenGrateArea, LocalDepression,
               HeightAcrossGrate, ActiveGratePerimeter, CurbOpeningLength, OpeningHeight, GrateLength,
               GrateWidth, ThroatInclineAngle, GutterCrossSlope, RoadCrossSlope, GutterWidth, GutterDepression,
               GrateType, LocalDepressionWidth, Clogging, CombinationCalculationOption);
         }
         // Assignments are discarded; the value always comes from the getter.
         set
         {
            // This should never be called
            return;
         }
      }

      public double GutterDepression
      {
         get
         {
            // Recomputed from the two cross slopes and the gutter width on every read.
            return m_GutterSectionCalculator.CalculateGutterDepression(GutterCrossSlope, RoadCrossSlope, GutterWidth);
         }
         set
         {
            // This should never be called
            return;
         }
      }

      public double TotalDepression
      {
         get
         {
            return m_ComboInletInSagCalculator.CalculateTotalDepression(LocalDepression, GutterDepression);
         }
         set
         {
            // This should never be called
            return;
         }
      }

      public double OpenGrateArea
      {
         get
         {
            return m_GrateInletInSagCalculator.CalculateOpenGrateArea(GrateLength, GrateWidth, Clogging, (int)GrateType);
         }
         set
         {
            // This should never be called
            return;
         }
      }

      public double ActiveGratePerimeter
      {
         get
         {
            return m_GrateInletInSagCalculator.CalculateActiveGratePerimeter(Clogging, GrateLength, GrateWidth);
         }
         set
         {
            // This should never be called
            return;
         }
      }

      public CombinationCalculationOption CombinationCalculationOption
      {
         get { return m_CombinationCalculationOption; }
         set { m_CombinationCalculationOption = value; }
      }

      public WorksheetSolveFor WorksheetSolveFor
      {
         get { return m_WorksheetSolveFor; }
         set { m_WorksheetSolveFor = value; }
      }

      public double HeightAcrossGrate
      {
         get
         {
            // Refreshes the m_HeightAcrossGrate field on each read; this class reads that field
            // nowhere else.
            m_HeightAcrossGrate = m_GrateInletInSagCalculator.CalculateHeightAcrossGrate(
                  GrateWidth, RoadCrossSlope, GutterCrossSlope, GutterWidth, LocalDepression, LocalDepressionWidth );
            return m_HeightAcrossGrate;
         }
      }

      public double WettedPerimeter
      {
         get { return m_WettedPerimeter; }
         set { m_WettedPerimeter = value; }
      }

      public double EqualOpeningLengths
      {
         // Returns the grate length field directly, so unlike GrateLength it does not run the
         // equal-lengths solve; it shows the value from the last GrateLength read or assignment,
         // and assignments here are ignored.
         get { return m_GrateLength; }
         set { }
      }
      #endregion
   }
}
