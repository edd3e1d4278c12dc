/*
 * Rates a curb-opening inlet in a sag using one curb inlet calculator and one gutter section
 * calculator. WorksheetSolveFor decides whether Spread or CurbOpeningLength is solved in its
 * getter; in any other mode both return the value last set. Depth, GutterDepression and
 * TotalDepression are recomputed on every read and ignore assignments. Spread mode therefore gets
 * Depth from the stored opening length, and CurbOpeningLength mode takes Spread as a stored input.
 */
using System;

using Syrofen.FlowMaster.Domain.Inlets;
using Syrofen.Hydraulics.InletElements;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.NumericalMethods;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.FlowMaster.Domain.RatingElements.Inlets
{
   public class CurbInletInSagRatingElement : RatingElementBase
   {
      #region Data Members

      private double m_Discharge;
      private double m_Spread;
      private double m_GutterWidth;
      private double m_GutterCrossSlope;
      private double m_RoadCrossSlope;

      private double m_CurbOpeningLength;
      private double m_OpeningHeight;
      private double m_ThroatInclineAngle;
      private double m_LocalDepression;
      private double m_LocalDepressionWidth;
      private CurbThroatType m_CurbThroatType;
      private WorksheetSolveFor m_WorksheetSolveFor;

      /// <summary>
      /// Assigned here and again in the constructor, so the getters use the instances the
      /// constructor creates.
      /// </summary>
      private CurbInletInSag m_CurbInletInSagElement = new CurbInletInSag();
      private ConventionalGutterSection m_GutterSection = new ConventionalGutterSection();

      #endregion

      #region Constructors

      public CurbInletInSagRatingElement()
      {
         m_CurbInletInSagElement = new CurbInletInSag();
         m_GutterSection = new ConventionalGutterSection();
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
            if ( WorksheetSolveFor == WorksheetSolveFor.Spread )
            {
               // A non-positive opening length or road cross slope after rounding to 9 decimals
               // gives NaN before any calculation; 1e-10 counts as zero.
               if ( Math.Round(CurbOpeningLength, 9) <= 0 ) return double.NaN;

               if ( Math.Round(RoadCrossSlope, 9) <= 0 ) return double.NaN;

               // Depth is solved from the stored opening length, then the spread is worked back
               // from that depth over the gutter and local depression.
               m_Spread = m_GutterSection.CalculateSpreadUsingDepth(Depth, LocalDepression, LocalDepressionWidth,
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

      public double CurbOpeningLength
      {
         get
         {
            if ( WorksheetSolveFor == WorksheetSolveFor.CurbOpeningLength )
            {
               if ( Math.Round(RoadCrossSlope, 9) <= 0 ) return double.NaN;

               // Uses the stored Spread, which is not solved in this mode, and the gutter
               // depression recomputed from the cross slopes.
               m_CurbOpeningLength = m_CurbInletInSagElement.CalculateLength(Spread, LocalDepression, Discharge,
                  OpeningHeight, GutterDepression, LocalDepressionWidth, GutterCrossSlope, RoadCrossSlope, GutterWidth,
                  ThroatInclineAngle);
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

      public double ThroatInclineAngle
      {
         // Stored and returned with no range check, unlike the combination sag element, which
         // reads NaN outside 0 to 90.
         get { return m_ThroatInclineAngle; }
         set { m_ThroatInclineAngle = value; }
      }

      public double Depth
      {
         get
         {
            // Reads CurbOpeningLength, so in CurbOpeningLength mode each depth read uses the
            // freshly solved length.
            return m_CurbInletInSagElement.CalculateDepth(LocalDepression, Discharge, CurbOpeningLength, OpeningHeight,
               GutterDepression, LocalDepressionWidth, GutterWidth, ThroatInclineAngle);
         }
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
            return m_GutterSection.CalculateGutterDepression(GutterCrossSlope, RoadCrossSlope, GutterWidth);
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
            // Adds no state; it combines the local depression with the gutter depression
            // recomputed on this read.
            return m_CurbInletInSagElement.CalculateTotalDepression(LocalDepression, GutterDepression);
         }
         set
         {
            // This should never be called
            return;
         }
      }

      public SelectedFrictionMethod SelectedFrictionMethod
      {
         // Always reports Mannings; assignments are discarded.
         get { return SelectedFrictionMethod.Mannings; }
         set { }
      }

      public WorksheetSolveFor WorksheetSolveFor
      {
         get { return m_WorksheetSolveFor; }
         set { m_WorksheetSolveFor = value; }
      }
      #endregion
   }
}
