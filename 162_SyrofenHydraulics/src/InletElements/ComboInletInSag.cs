/*
 * Computes inflow to a combination inlet in a sag, a grate with a curb opening beside it, and
 * solves backwards for ponded depth, for curb opening length, or for one length shared by grate
 * and curb. ComboInletInSag holds the forward model. CalculateDischargeUsingBoth adds a grate flow
 * to a curb flow for a given depth, passing each part to GrateInletInSag and CurbInletInSag. Each
 * inverse problem wraps that model in an IOneDimensionalFunction whose FGivenX is a target minus a
 * computed value, places it in a ZeroBracket, and hands it to RootFindBrent. The length solvers
 * nest: each trial length runs a full depth solve, then converts that depth to spread through
 * ConventionalGutterSection.
 */
using System;

using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.InletElements
{
   #region ComboInletInSag

   /// <summary>
   /// Sag combination inlet calculator; its methods build their helper calculators locally on each
   /// call instead of keeping them in fields.
   /// </summary>
   public class ComboInletInSag : GrateInletInSagBase
   {
      #region Constructor

      public ComboInletInSag() { }

      #endregion

      #region Public Overrides

      /// <summary>
      /// Orifice-control depth is the squared term ORIFICE_CONSTANT·(Q/(ORIFICE_COEFFICIENT·A))²,
      /// plus half the height across the grate, minus the local depression.
      /// </summary>
      public override double CalculateOrificeDepth(double discharge,
         double openingArea,
         double localDepression,
         double heightAcrossGrate)
      {
         double openingAreaCoeffSquared;
         // A zero open area gives an infinite depth instead of dividing by zero.
         if (openingArea == 0.0)
            openingAreaCoeffSquared = double.PositiveInfinity;
         else
            openingAreaCoeffSquared = ORIFICE_CONSTANT *
               Math.Pow(discharge / (ORIFICE_COEFFICIENT * openingArea), 2.0);

         // Example: with the squared term at 0.5, height across grate 0.2 and depression 0.1, the
         // result is 0.5 + 0.1 − 0.1 = 0.5.
         return openingAreaCoeffSquared + ((1.0 / 2) * heightAcrossGrate) - localDepression;
      }

      /// <summary>
      /// Weir depth has no closed form here, so it is found by a root search on WeirDepthFunction
      /// built from the given discharge.
      /// </summary>
      public override double CalculateWeirDepth(double discharge,
         double localDepression,
         double wettedPerimeter,
         double openingLength,
         double heightAcrossGrate)
      {
         double tolerance = .0001;
         double lowerBound = 0.0;
         // The search covers only depths from 0 to 1; a root outside that interval cannot be found
         // from this bracket.
         double upperBound = 1.0;

         WeirDepthFunction weirDepthFunction = new WeirDepthFunction(discharge,
            openingLength, wettedPerimeter, localDepression, heightAcrossGrate);

         ZeroBracket bracket = new ZeroBracket(weirDepthFunction);
         bracket.AssignMinMax(lowerBound, upperBound);

         RootFindBrent rootfinder = new RootFindBrent();
         // Returns the depth at which WeirDepthFunction crosses zero, passing 0.0001 as the
         // tolerance.
         return rootfinder.Solve(bracket, tolerance);
      }

      public override double CalculateWeirDischarge(double depth,
         double openingLength,
         double openingWettedPerimeter,
         double localDepression,
         double heightAcrossGrate)
      {
         // Discharge is given as zero because only the depth-to-discharge evaluation is used here,
         // not the root function.
         WeirDepthFunction weirDepthFunction = new WeirDepthFunction(0.0,
            openingLength, openingWettedPerimeter, localDepression, heightAcrossGrate);
         return weirDepthFunction.CalculateWeirDischargeGivenDepth(depth);
      }
   
      /// <summary>
      /// Total inflow at a given depth is grate flow plus curb flow. The part of the curb opening
      /// that lies beside the grate is scaled by a factor derived from clogging.
      /// </summary>
      public double CalculateDischargeUsingBoth(double aOpeningArea, double aDepth, double aLocalDepression,
          double aHeightAcrossGrate, double aActiveGratePerimeter, double aOpeningLength,
          double aOpeningHeight, double aGrateLength, double aGrateWidth, double aInclinedAngle,
         double aGutterCrossSlope, double aRoadCrossSlope, double aGutterWidth,
         double aGutterDepression, GrateType aGrateType, double aDepressionWidth, double clogging)
      {
         GrateInletInSag grateIISCalculator = new GrateInletInSag();
         CurbInletInSag curbInletInSagCalc = new CurbInletInSag();
         // Grate flow is the smaller of the orifice and weir capacities, so whichever regime
         // limits intake controls.
         double grateFlow = Math.Min(grateIISCalculator.CalculateOrificeDischarge(aGrateLength,
            aGrateWidth, aDepth, aLocalDepression, aHeightAcrossGrate, (int)aGrateType, clogging),
            grateIISCalculator.CalculateWeirDischarge(aDepth, aGrateLength,
            aActiveGratePerimeter, aLocalDepression, aHeightAcrossGrate));
         // A NaN from either grate calculation counts as no grate flow, so the sum stays finite
         // for the callers' root searches.
         if (Double.IsNaN(grateFlow))
            grateFlow = 0.0;
         // The factor is the larger of the input clogging and WeirOrificeFlowRatio, capped at 1.0.
         // From here on clogging holds that factor, not the original input.
         clogging = Math.Min(Math.Max(clogging, grateIISCalculator.WeirOrificeFlowRatio(aGrateLength,
            aGrateWidth, clogging, (int)aGrateType, aDepth, aOpeningLength, aActiveGratePerimeter,
            aLocalDepression, aHeightAcrossGrate)), 1.0);
         // The overlap is the shorter of the curb opening and the grate. Only that stretch is
         // scaled; the rest of the curb keeps its full length.
         double minLength = Math.Min(aOpeningLength, aGrateLength);
         double curbtopLength = aOpeningLength - minLength;
         // Example: opening 10, grate 3, factor 0.5 gives overlap 3, free curb 7 and effective
         // length 7 + 1.5 = 8.5. If the grate is longer, the overlap is the whole opening and the
         // length becomes opening × factor.
         aOpeningLength = curbtopLength + (minLength * clogging);
         double curbDischarge = 0.0;
         double nonDepCurbFlow = 0.0;
         // Both weir forms are evaluated up front with the effective length; the branches below
         // pick which one counts.
         double undepCurbFlow = curbInletInSagCalc.CalculateWeirDischargeUndepressed(aDepth, aOpeningLength, aLocalDepression);
         double depCurbFlow = curbInletInSagCalc.CalculateWeirDischargeDepressed(aDepth, aOpeningLength, aLocalDepression,
            aGutterCrossSlope, aRoadCrossSlope, aGutterWidth, aGutterDepression, aDepressionWidth);

         // Openings longer than 12.0 use the undepressed weir only, even when a local depression
         // is present.
         if (aOpeningLength > 12.0)
         {
            nonDepCurbFlow = undepCurbFlow;
         }
         else if (aLocalDepression > 0.0)
         {
            // With a positive local depression, the smaller of the undepressed and depressed weir
            // flows is taken.
            nonDepCurbFlow = Math.Min(undepCurbFlow, depCurbFlow);
         }
         else
         {
            nonDepCurbFlow = undepCurbFlow;
         }

         // Orifice flow is considered only once depth plus local depression reaches twice the
         // value CalculateDepthGivenHead returns for zero head. Below that, the curb is treated as
         // a weir.
         if (aDepth + aLocalDepression >= 2.0 * curbInletInSagCalc.CalculateDepthGivenHead(0.0, aOpeningHeight, aInclinedAngle))
         {
            double curbOrificeDisc = curbInletInSagCalc.CalculateOrificeDischarge(aDepth, aOpeningLength,
               aOpeningHeight, aLocalDepression, aInclinedAngle);
            // In the orifice range, the lesser of weir and orifice capacity is kept.
            curbDischarge = Math.Min(nonDepCurbFlow, curbOrificeDisc);
         }
         else
         {
            curbDischarge = nonDepCurbFlow;
         }

         return grateFlow + curbDischarge;
      }
      /// <summary>
      /// Inverts the discharge model chosen by aOption to find the depth that passes aDischarge. It
      /// does this by searching for a root of ComboInletInSagDepthFunction.
      /// </summary>
      public double CalculateDepth(double aDischarge, double aOpeningArea, double aLocalDepression,
         double aHeightAcrossGrate, double aActiveGratePerimeter, double aOpeningLength,
         double aOpeningHeight, double aGrateLength, double aGrateWidth, double aInclinedAngle,
         double aGutterCrossSlope, double aRoadCrossSlope, double aGutterWidth, double aGutterDepression,
         GrateType aGrateType, double aDepressionWidth, double aCloggingPercentage, CombinationCalculationOption aOption)
      {
         // Non-positive discharge and grate width throw a plain Exception. The length functions
         // below call this method without catching, so the exception ends their outer search too.
         if (aDischarge <= 0)
         {
            throw new Exception("Discharge must be greater than zero.");
         }
         if (aGrateWidth <= 0)
         {
            throw new Exception("Grate Width must be greater than zero.");
         }
         // A positive discharge below 1e-5 returns zero depth without any root search.
         if (aDischarge < 1e-5)
         {
            return 0;
         }
         double upper = .001;
         // The lower end is 0.001 minus the local depression, so trial depths can be negative by
         // up to the depression. With a depression of 0.25, the bracket spans −0.249 to 5.0.
         double lower = upper - aLocalDepression;
         double Tolerance = 5.0;
         // All eighteen inputs are fixed in the function object; only the trial depth varies
         // during the search.
         ComboInletInSagDepthFunction depthFunction = new ComboInletInSagDepthFunction(aDischarge, aOpeningArea,
            aLocalDepression, aHeightAcrossGrate, aActiveGratePerimeter, aOpeningLength, aOpeningHeight, aGrateLength,
            aGrateWidth, aInclinedAngle, aGutterCrossSlope, aRoadCrossSlope, aGutterWidth, aGutterDepression,
            aGrateType, aDepressionWidth, aCloggingPercentage, aOption);
         ZeroBracket bracket = new ZeroBracket(depthFunction);

         bracket.AssignMinMax(lower, Tolerance);

         RootFindBrent rootfinder = new RootFindBrent();
         // Solve receives 0.001 as its second argument, the position where the other calls here
         // pass their tolerance.
         return rootfinder.Solve(bracket, upper);
      }

      /// <summary>
      /// Finds the curb opening length at which the ponded spread for the given discharge and fixed
      /// grate equals the target spread.
      /// </summary>
      public double CalculateCurbOpeningLength(double spread, double discharge, double openingArea,
         double localDepression, double heightAcrossGrate, double activeGratePerimeter,
         double openingHeight, double grateLength, double grateWidth, double inclinedAngle,
         double gutterCrossSlope, double roadCrossSlope, double gutterWidth, double gutterDepression,
         double depressionWidth, double clogging, GrateType grateType, CombinationCalculationOption aOption)
      {
         // Only opening height is checked here. Discharge and grate width are checked by
         // CalculateDepth on each trial length.
         if (openingHeight <= 0)
         {
            throw new Exception("Opening Height Width must be greater than zero.");
         }
         // Each evaluation inside this bracket runs a nested depth solve, so one length search
         // costs many depth searches.
         ZeroBracket bracket = BracketCurbOpeningLength(spread, discharge, openingArea, localDepression,
            heightAcrossGrate, activeGratePerimeter, openingHeight, grateLength, grateWidth, inclinedAngle,
            gutterCrossSlope, roadCrossSlope, gutterWidth, gutterDepression, depressionWidth, clogging, grateType, aOption);
         RootFindBrent rootfinder = new RootFindBrent();
         return rootfinder.Solve(bracket, .0001);
      }

      /// <summary>
      /// Finds one length, used for both the grate and the curb opening, at which the ponded spread
      /// equals the target spread.
      /// </summary>
      public double CalculateEqualOpeningLengths(double spread, double discharge, double localDepression, 
         double openingHeight, double grateWidth, double inclinedAngle, double gutterCrossSlope, 
         double roadCrossSlope, double gutterWidth, double gutterDepression, double depressionWidth, 
         double clogging, GrateType grateType, CombinationCalculationOption aOption)
      {
         if (discharge <= 0)
         {
            throw new Exception("Discharge must be greater than zero.");
         }
         // A positive gutter width narrower than the grate is rejected; a gutter width of zero or
         // less skips this check.
         if (grateWidth > gutterWidth && gutterWidth > 0)
         {
            throw new Exception("Grate Width exceeds section (gutter/ditch) width.");
         }
         if (grateWidth <= 0)
         {
            throw new Exception("Grate Width must be greater than zero.");
         }
         if (openingHeight <= 0)
         {
            throw new Exception("Opening Height Width must be greater than zero.");
         }
         // Open grate area, active perimeter and height across grate are derived inside the
         // function for each trial length, so they are not inputs here.
         ZeroBracket bracket = BracketEqualOpeningLengths(spread, discharge, localDepression, openingHeight,
            grateWidth, inclinedAngle, gutterCrossSlope, roadCrossSlope, gutterWidth, gutterDepression,
            depressionWidth, clogging, grateType, aOption);
         RootFindBrent rootfinder = new RootFindBrent();
         return rootfinder.Solve(bracket, .0001);
      }

      /// <summary>
      /// Builds the bracket for the shared-length search over lengths 1.00001 to 100.
      /// </summary>
      private ZeroBracket BracketEqualOpeningLengths(double spread, double discharge, double localDepression,
         double openingHeight, double grateWidth, double inclinedAngle, double gutterCrossSlope,
         double roadCrossSlope, double gutterWidth, double gutterDepression, double depressionWidth,
         double clogging, GrateType grateType, CombinationCalculationOption aOption)
      {
         double upperBound, lowerBound;
         // The function holds the target spread and discharge; the root finder varies only the
         // shared length.
         ComboInletInSagEqualOpeningLengthsFunction balanceFunction = new ComboInletInSagEqualOpeningLengthsFunction(spread,
            discharge, localDepression, openingHeight, grateWidth, 
            inclinedAngle, gutterCrossSlope, roadCrossSlope, gutterWidth,
            gutterDepression, depressionWidth, clogging, grateType, aOption);

         ZeroBracket bracket = new ZeroBracket(balanceFunction);

         lowerBound = 1.00001;
         upperBound = 100;
         bracket.AssignMinMax(lowerBound, upperBound);
         return bracket;
      }

      /// <summary>
      /// Builds the bracket for the curb-length search over 1.00001 to 100. The grate geometry
      /// stays fixed and only the curb opening length changes.
      /// </summary>
      private ZeroBracket BracketCurbOpeningLength(double spread, double discharge, double openingArea,
         double localDepression, double heightAcrossGrate, double activeGratePerimeter,
         double openingHeight, double grateLength, double grateWidth, double inclinedAngle,
         double gutterCrossSlope, double roadCrossSlope, double gutterWidth, double gutterDepression,
         double depressionWidth, double clogging, GrateType grateType, CombinationCalculationOption aOption)
      {
         double upperBound, lowerBound;
         ComboInletInSagCurbLengthFunction balanceFunction = new ComboInletInSagCurbLengthFunction(spread,
            discharge, openingArea, localDepression, heightAcrossGrate, activeGratePerimeter,
            openingHeight, grateLength, grateWidth, inclinedAngle, gutterCrossSlope,
            roadCrossSlope, gutterWidth, gutterDepression, depressionWidth, clogging, grateType, aOption);

         ZeroBracket bracket = new ZeroBracket(balanceFunction);

         lowerBound = 1.00001;
         upperBound = 100;
         bracket.AssignMinMax(lowerBound, upperBound);
         return bracket;
      }

      #endregion
   }
   #endregion

   #region ComboInletInSagDepthFunction
   //This is the function for which to find root (in which a roots equals zero).
   //F(y)=Discharge-CalculatedDischarge(y)
   public class ComboInletInSagDepthFunction : IOneDimensionalFunction
   {
      #region Construction
      /// <param name="aDischarge">Discharge</param>
      /// <param name="aOpeningArea">Total area of the opening</param>
      /// <param name="aLocalDepression">Local Depression of the inlet</param>
      /// <param name="aHeightAcrossGrate">Height Across Grate</param>
      /// <param name="aActiveGratePerimeter">Active Perimeter</param>
      /// <param name="aOpeningLength">Opening Length</param>
      /// <param name="aOpeningHeight">Height of the opening</param>
      /// <param name="aGrateLength">Grate Length</param>
      /// <param name="aGrateWidth">Grate Width</param>
      /// <param name="aInclineAngle">Incline angle</param>
      /// <param name="aGutterCrossSlope">Cross Slope across the gutter</param>
      /// <param name="aRoadCrossSlope">Cross Slope across the road</param>
      /// <param name="aGutterWidth">Gutter Width</param>
      /// <param name="aGutterDepression">Depression Depth in the Gutter</param>
      /// <param name="aGrateType">Grate Type</param>
      /// <param name="aDepressionWidth">Depression Width in the Gutter</param>
      /// <param name="aCloggingPercentage">Gate Clogging Percentage</param>
      /// <param name="aOption">Calculation Option</param>
      ///
      ///This function handles the combination inlet element calculations using three different options:
      /// Curb Only, Grate Only, and Both.
      public ComboInletInSagDepthFunction(double aDischarge, double aOpeningArea, double aLocalDepression,
         double aHeightAcrossGrate, double aActiveGratePerimeter, double aOpeningLength,
         double aOpeningHeight, double aGrateLength, double aGrateWidth, double aInclineAngle,
         double aGutterCrossSlope, double aRoadCrossSlope, double aGutterWidth, double aGutterDepression,
         GrateType aGrateType, double aDepressionWidth, double aCloggingPercentage, CombinationCalculationOption aOption)
      {
         m_OpeningArea = aOpeningArea;
         m_LocalDepression = aLocalDepression;
         m_HeightAcrossGrate = aHeightAcrossGrate;
         m_ActiveGratePerimeter = aActiveGratePerimeter;
         m_OpeningLength = aOpeningLength;
         m_OpeningHeight = aOpeningHeight;
         m_GrateLength = aGrateLength;
         m_GrateWidth = aGrateWidth;
         m_InclineAngle = aInclineAngle;
         m_GutterCrossSlope = aGutterCrossSlope;
         m_RoadCrossSlope = aRoadCrossSlope;
         m_GutterWidth = aGutterWidth;
         m_GutterDepression = aGutterDepression;
         m_GrateType = aGrateType;
         m_DepressionWidth = aDepressionWidth;
         m_CloggingPercentage = aCloggingPercentage;
         // m_Discharge is the target that each evaluation is measured against; every other stored
         // value describes the inlet and gutter.
         m_Discharge = aDischarge;
         m_Option = aOption;
      }
      #endregion

      #region IOneDimensionalFunction Members

      /// <summary>
      /// A root is the depth whose computed inflow equals the target discharge.
      /// </summary>
      public double FGivenX(double x)
      {
         return m_Discharge - CalculatedDischarge(x);
      }

      #endregion

      #region Public Methods

      /// <summary>
      /// m_Option selects the model. The curb-only option uses CurbInletInSag.CalculateDischarge;
      /// the other options use the combined model.
      /// </summary>
      public double CalculatedDischarge(double depth)
      {
         if (m_Option == CombinationCalculationOption.UseCurbOnly)
            return m_CurbInletInSagCalculator.CalculateDischarge(depth, m_OpeningHeight, m_LocalDepression, m_OpeningLength,
               m_GutterCrossSlope, m_RoadCrossSlope, m_GutterWidth, m_GutterDepression, m_DepressionWidth, m_InclineAngle);
         // The grate-only option reuses the combined model with curb opening length and height set
         // to zero. The curb terms are then evaluated for a zero-length opening.
         if (m_Option == CombinationCalculationOption.UseGrateOnly)
            return m_ComboInletInSagCalculator.CalculateDischargeUsingBoth(m_OpeningArea, depth, m_LocalDepression, m_HeightAcrossGrate,
               m_ActiveGratePerimeter, 0.0, 0.0, m_GrateLength, m_GrateWidth, m_InclineAngle, m_GutterCrossSlope, m_RoadCrossSlope,
               m_GutterWidth, m_GutterDepression, m_GrateType, m_DepressionWidth, m_CloggingPercentage);

         // Any other option value, including the both-elements case, falls through to the full
         // combined model with the stored curb dimensions.
         return m_ComboInletInSagCalculator.CalculateDischargeUsingBoth(m_OpeningArea, depth, m_LocalDepression, m_HeightAcrossGrate,
            m_ActiveGratePerimeter, m_OpeningLength, m_OpeningHeight, m_GrateLength, m_GrateWidth, m_InclineAngle, m_GutterCrossSlope, m_RoadCrossSlope,
            m_GutterWidth, m_GutterDepression, m_GrateType, m_DepressionWidth, m_CloggingPercentage);
      }
      #endregion
      #region Attributes
      /// <summary>
      /// Each function object owns one ComboInletInSag and uses it as the forward model on every
      /// evaluation.
      /// </summary>
      private ComboInletInSag m_ComboInletInSagCalculator = new ComboInletInSag();
      private CurbInletInSag m_CurbInletInSagCalculator = new CurbInletInSag();
      private GrateInletInSag m_GrateInletInSagCalculator = new GrateInletInSag();
      private double m_OpeningArea;
      private double m_LocalDepression;
      private double m_HeightAcrossGrate;
      private double m_ActiveGratePerimeter;
      private double m_OpeningLength;
      private double m_OpeningHeight;
      private double m_GrateLength;
      private double m_GrateWidth;
      private double m_InclineAngle;
      private double m_GutterCrossSlope;
      private double m_RoadCrossSlope;
      private double m_GutterWidth;
      private double m_GutterDepression;
      private GrateType m_GrateType;
      private double m_DepressionWidth;
      private double m_CloggingPercentage;
      private double m_Discharge;
      private CombinationCalculationOption m_Option;

      #endregion
   }

   #endregion
   #region ComboInletInSagCurbLengthFunction

   /// <summary>
   /// Root function in curb opening length. For trial length x it solves for depth, converts that
   /// depth to spread and returns the target spread minus that spread.
   /// </summary>
   public class ComboInletInSagCurbLengthFunction : IOneDimensionalFunction
   {
      #region Construction

      public ComboInletInSagCurbLengthFunction(double spread, double discharge, double openingArea, double localDepression,
         double heightAcrossGrate, double activeGratePerimeter, double openingHeight, double grateLength,
         double grateWidth, double inclinedAngle, double gutterCrossSlope,
         double roadCrossSlope, double gutterWidth, double gutterDepression, double depressionWidth,
         double clogging, GrateType grateType, CombinationCalculationOption aOption)
      {
         m_Spread = spread;
         m_Discharge = discharge;
         m_OpeningArea = openingArea;
         m_LocalDepression = localDepression;
         m_HeightAcrossGrate = heightAcrossGrate;
         m_ActiveGratePerimeter = activeGratePerimeter;
         m_OpeningHeight = openingHeight;
         m_GrateLength = grateLength;
         m_GrateWidth = grateWidth;
         m_InclinedAngle = inclinedAngle;
         m_GutterCrossSlope = gutterCrossSlope;
         m_RoadCrossSlope = roadCrossSlope;
         m_GutterWidth = gutterWidth;
         m_GutterDepression = gutterDepression;
         m_DepressionWidth = depressionWidth;
         // Clogging is stored as given. CalculateDischargeUsingBoth derives its own capped factor
         // from it on every evaluation.
         m_Clogging = clogging;
         m_Option = aOption;
         m_GrateType = grateType;
      }

      #endregion

      #region IOneDimensionalFunction Members

      public double FGivenX(double x)
      {
         // x stands in for the curb opening length while all other geometry stays as stored. Any
         // exception from the depth solve propagates out of the root search.
         double depth = m_ComboInletInSagCalculator.CalculateDepth(m_Discharge, m_OpeningArea, m_LocalDepression,
            m_HeightAcrossGrate, m_ActiveGratePerimeter, x, m_OpeningHeight, m_GrateLength, m_GrateWidth, m_InclinedAngle,
            m_GutterCrossSlope, m_RoadCrossSlope, m_GutterWidth, m_GutterDepression, m_GrateType, m_DepressionWidth, m_Clogging, m_Option);

         // A new section calculator is built on every evaluation.
         Syrofen.Hydraulics.UniformFlowSections.ConventionalGutterSection sectionCalculator =
            new Syrofen.Hydraulics.UniformFlowSections.ConventionalGutterSection();
         double spread = sectionCalculator.CalculateSpreadUsingDepth(depth, m_LocalDepression, m_DepressionWidth,
            m_GutterCrossSlope, m_RoadCrossSlope, m_GutterWidth);

         // Zero when the spread at length x matches the target spread.
         return m_Spread - spread;
      }

      #endregion

      #region Attributes

      private ComboInletInSag m_ComboInletInSagCalculator = new ComboInletInSag();
      private double m_Spread;
      private double m_Discharge;
      private double m_OpeningArea;
      private double m_LocalDepression;
      private double m_HeightAcrossGrate;
      private double m_ActiveGratePerimeter;
      private double m_OpeningHeight;
      private double m_GrateLength;
      private double m_GrateWidth;
      private double m_InclinedAngle;
      private double m_GutterCrossSlope;
      private double m_RoadCrossSlope;
      private double m_GutterWidth;
      private double m_GutterDepression;
      private double m_DepressionWidth;
      private double m_Clogging;
      private CombinationCalculationOption m_Option;
      private GrateType m_GrateType;
      #endregion
   }

   #endregion
   #region ComboInletInSagEqualOpeningLengthsFunction

   /// <summary>
   /// Root function in a single length x applied to both the grate and the curb opening. The grate
   /// properties are recomputed from x on each call.
   /// </summary>
   public class ComboInletInSagEqualOpeningLengthsFunction : IOneDimensionalFunction
   {
      #region Construction

      public ComboInletInSagEqualOpeningLengthsFunction(double spread, double discharge, double localDepression,
         double openingHeight, double grateWidth, double inclinedAngle, double gutterCrossSlope,
         double roadCrossSlope, double gutterWidth, double gutterDepression, double depressionWidth,
         double clogging, GrateType grateType, CombinationCalculationOption aOption)
      {
         m_Spread = spread;
         m_Discharge = discharge;
         m_LocalDepression = localDepression;
         m_OpeningHeight = openingHeight;
         m_GrateWidth = grateWidth;
         m_InclinedAngle = inclinedAngle;
         m_GutterCrossSlope = gutterCrossSlope;
         m_RoadCrossSlope = roadCrossSlope;
         m_GutterWidth = gutterWidth;
         m_GutterDepression = gutterDepression;
         m_DepressionWidth = depressionWidth;
         m_Clogging = clogging;
         m_GrateType = grateType;
         m_Option = aOption;
      }

      #endregion

      #region IOneDimensionalFunction Members

      public double FGivenX(double x)
      {
         // Active perimeter and open area change with x. Height across grate depends only on the
         // stored geometry and is the same for every x.
         double activeGratePerimeter = m_GrateInletInSagCalculator.CalculateActiveGratePerimeter(m_Clogging, x, m_GrateWidth);
         double heightAcrossGrate = m_GrateInletInSagCalculator.CalculateHeightAcrossGrate(m_GrateWidth, m_RoadCrossSlope,
            m_GutterCrossSlope, m_GutterWidth, m_LocalDepression, m_DepressionWidth);
         double openingArea = m_GrateInletInSagCalculator.CalculateOpenGrateArea(x, m_GrateWidth, m_Clogging, (int)m_GrateType);
         double depth;
         // If the openingArea is zero, then a grate with zero length is passed to the combo
         // calculation method which will can result in a NaN for depth for certain input (e.g., 0, -1, 0, 3, 0, 1.25, 0, 0, 0, 1, 0.38, 0.1, 5, 0.36, 0.38, 0.18, int.MaxValue, 0) 
         // has resulted in.  Assuming that a calculation with a zero length grate can be handled by just using
         // the curb this is what we do.  However, maintaining this check does not prevent NaN results in general.
         if (openingArea == 0.0)
         {
            depth = 0;
         }
         else
         {
            // x is passed twice, once as the curb opening length and once as the grate length,
            // which keeps the two equal during the search.
            depth = m_ComboInletInSagCalculator.CalculateDepth(m_Discharge, openingArea, m_LocalDepression, heightAcrossGrate,
               activeGratePerimeter, x, m_OpeningHeight, x, m_GrateWidth, m_InclinedAngle,
               m_GutterCrossSlope, m_RoadCrossSlope, m_GutterWidth, m_GutterDepression, m_GrateType, m_DepressionWidth, m_Clogging,
               m_Option);
         }
         Syrofen.Hydraulics.UniformFlowSections.ConventionalGutterSection sectionCalculator =
            new Syrofen.Hydraulics.UniformFlowSections.ConventionalGutterSection();
         // In the zero-area branch the depth is 0, so the spread is whatever the section
         // calculator returns for zero depth.
         double spread = sectionCalculator.CalculateSpreadUsingDepth(depth, m_LocalDepression, m_DepressionWidth,
            m_GutterCrossSlope, m_RoadCrossSlope, m_GutterWidth);

         // Zero when the spread at the shared length x matches the target spread.
         return m_Spread - spread;
      }

      #endregion

      #region Attributes

      private ComboInletInSag m_ComboInletInSagCalculator = new ComboInletInSag();
      private GrateInletInSag m_GrateInletInSagCalculator = new GrateInletInSag();
      private double m_Spread;
      private double m_Discharge;
      private double m_LocalDepression;
      private double m_OpeningHeight;
      private double m_GrateWidth;
      private double m_InclinedAngle;
      private double m_GutterCrossSlope;
      private double m_RoadCrossSlope;
      private double m_GutterWidth;
      private double m_GutterDepression;
      private double m_DepressionWidth;
      private double m_Clogging;
      private CombinationCalculationOption m_Option;
      private GrateType m_GrateType;
      #endregion
   }

   #endregion
}
