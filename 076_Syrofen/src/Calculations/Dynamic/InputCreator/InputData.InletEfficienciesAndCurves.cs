/*
 * Works out, for one inlet and one inflow, what fraction of the flow the inlet captures, and
 * writes the resulting gutter depth and spread back onto the inlet's InterceptGutter. There is one
 * method per inlet kind and position: curb, slotted drain, ditch and combination inlets, on grade
 * or in sag. The four sag methods always return 1.0 and only record depth and spread; the grade
 * methods build an efficiency from the hydraulic helper classes. Four option getters read
 * calculation options from the active scenario once and cache them in fields for later calls. The
 * map-mode methods turn a catch basin's percent-capture value or rating-curve table into paired
 * captured/total flow arrays.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Domain.StormSewer;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Hydraulics.InletElements;
using Syrofen.Garvivik.Validation;

namespace Syrofen.Calculations.Dynamic.InputCreator
{
	public partial class InputData : System.IDisposable
	{

		#region Inlet Elements

		/// <summary>
		/// Solves the ponded depth at a curb opening in a sag, then the spread that depth gives
		/// across the gutter and road, and stores both on aInlet.InterceptGutter. aInlet is passed
		/// by ref, so what is written into it reaches the caller's variable.
		/// </summary>
		private double getSagCurbEfficiency(ref GVFInlet aInlet, double inflow)
		{
			CurbInletInSag currentInlet = new CurbInletInSag();

			double roadCrossSlope = aInlet.InterceptGutter.RoadCrossSlope;
			double gutterSlope = aInlet.InterceptGutter.GutterLongSlope;
			double gutterCrossSlope = aInlet.InterceptGutter.GutterCrossSlope;
			double gutterWidth = aInlet.InterceptGutter.GutterWidth;
			double gutterRoughness = aInlet.InterceptGutter.GutterManning;
			bool isGutterDepressed = aInlet.InterceptGutter.IsGutterDepressed;

			// Calculate gutter depression if necessary.
			if (isGutterDepressed && gutterWidth > 0 &&
				aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ConventionalGutter)
			{
				// Only reached for a depressed conventional gutter of positive width. Otherwise
				// GutterDepressionCalculated keeps whatever value it already had, and the depth
				// call below reads it either way.
				ConventionalGutterSection gutter = new ConventionalGutterSection();
				aInlet.InterceptGutter.GutterDepressionCalculated = gutter.CalculateGutterDepression(gutterCrossSlope, roadCrossSlope, gutterWidth);
			}

			double depressionWidth = aInlet.DepressionWidth;
			double localDepression = aInlet.LocalDepression;
			double openingLength = aInlet.OpeningLength;
			double openingHeight = aInlet.OpeningHeight;
			double throatAngle = aInlet.ThroatAngle;

			// Depth depends on the opening size, the local and gutter depressions and the throat
			// angle. It has to be known before the spread, which is derived from it.
			double depth = currentInlet.CalculateDepth(localDepression, inflow, openingLength, openingHeight,
				aInlet.InterceptGutter.GutterDepressionCalculated, depressionWidth, gutterWidth, throatAngle);

			// A fresh section is given the inflow and converts the sag depth back into a spread
			// over gutter width plus road, taking the local depression into account.
			ConventionalGutterSection mySection = new ConventionalGutterSection();
			mySection.FlowDischarge = inflow;
			double totalSpread = mySection.CalculateSpreadUsingDepth(depth, localDepression, depressionWidth, gutterCrossSlope, roadCrossSlope, gutterWidth);

			// Record the calculated information
			aInlet.InterceptGutter.GutterDepth = depth;
			aInlet.InterceptGutter.GutterSpread = totalSpread;

			// In a sag all inflow is taken to reach the inlet, so the fraction is fixed at 1.0.
			// Only the depth and spread above vary with inflow.
			double currentInletEfficiency = 1.0;
			return currentInletEfficiency;
		}

		/// <summary>
		/// Efficiency of a slotted drain on grade. It takes gutter spread, turns the composite
		/// section into one equivalent cross fall, finds the length needed to catch all flow, and
		/// compares the slot length with it.
		/// </summary>
		private double getGradeSlotEfficiency(ref GVFInlet aInlet, double inflow)
		{
			SlottedDrainInletOnGrade currentInlet = new SlottedDrainInletOnGrade();

			ConventionalGutterSection gutter = new ConventionalGutterSection();
			gutter.FlowDischarge = inflow;

			double roadCrossSlope = aInlet.InterceptGutter.RoadCrossSlope;
			double gutterSlope = aInlet.InterceptGutter.GutterLongSlope;
			double gutterCrossSlope = aInlet.InterceptGutter.GutterCrossSlope;
			double gutterWidth = aInlet.InterceptGutter.GutterWidth;
			double gutterRoughness = aInlet.InterceptGutter.GutterManning;
			bool isGutterDepressed = aInlet.InterceptGutter.IsGutterDepressed;

			// Calculate gutter depression if necessary.
			if (isGutterDepressed && gutterWidth > 0 &&
				aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ConventionalGutter)
			{
				ConventionalGutterSection myGutter = new ConventionalGutterSection();
				aInlet.InterceptGutter.GutterDepressionCalculated = myGutter.CalculateGutterDepression(gutterCrossSlope, roadCrossSlope, gutterWidth);
			}

			double depressionWidth = aInlet.DepressionWidth;
			double localDepression = aInlet.LocalDepression;
			double openingLength = aInlet.OpeningLength;
			double openingHeight = aInlet.OpeningHeight;

			// The spread read on the next line is taken from aInlet after this call, so this call
			// has to stay ahead of it.
			GutterCalculation(ref aInlet, ref gutter);

			double totalSpread = aInlet.InterceptGutter.GutterSpread;
			// The gutter width, both slopes, both depressions and the spread are reduced to a
			// single cross slope. The interception length needs one slope rather than a composite
			// section.
			double equivalentRoadCrossFall = currentInlet.CalculateEquivalentCrossSlope(gutterWidth, roadCrossSlope, gutterCrossSlope,
				aInlet.InterceptGutter.GutterDepressionCalculated, localDepression, depressionWidth, totalSpread);
			// The length needed for full interception grows with inflow and longitudinal slope.
			// The length factor compares the actual opening length with it, and the efficiency is
			// a function of that factor alone.
			double interceptionLength = currentInlet.CalculateTotalInterceptionLength(inflow, gutterSlope, gutterRoughness, equivalentRoadCrossFall);
			double lengthFactor = currentInlet.CalculateLengthFactor(openingLength, interceptionLength);
			double currentInletEfficiency = currentInlet.CalculateEfficiency(lengthFactor);

			return currentInletEfficiency;
		}

		/// <summary>
		/// Depth over a slotted drain in a sag, from inflow, local depression, slot length and open
		/// area. Spread comes from that depth and the gutter cross slope.
		/// </summary>
		private double getSagSlotEfficiency(ref GVFInlet aInlet, double inflow)
		{
			SlottedDrainInletInSag currentInlet = new SlottedDrainInletInSag();

			ConventionalGutterSection gutter = new ConventionalGutterSection();
			gutter.FlowDischarge = inflow;

			double roadCrossSlope = aInlet.InterceptGutter.RoadCrossSlope;
			double gutterSlope = aInlet.InterceptGutter.GutterLongSlope;
			double gutterCrossSlope = aInlet.InterceptGutter.GutterCrossSlope;
			double gutterWidth = aInlet.InterceptGutter.GutterWidth;
			double gutterRoughness = aInlet.InterceptGutter.GutterManning;
			bool isGutterDepressed = aInlet.InterceptGutter.IsGutterDepressed;

			// Calculate gutter depression if necessary.
			if (isGutterDepressed && gutterWidth > 0 &&
				aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ConventionalGutter)
			{
				ConventionalGutterSection myGutter = new ConventionalGutterSection();
				aInlet.InterceptGutter.GutterDepressionCalculated = myGutter.CalculateGutterDepression(gutterCrossSlope, roadCrossSlope, gutterWidth);
			}

			double depressionWidth = aInlet.DepressionWidth;
			double localDepression = aInlet.LocalDepression;
			double openingLength = aInlet.OpeningLength;
			double openingHeight = aInlet.OpeningHeight;

			// Open area of the slot, e.g. a 0.1 height and a 5.0 length give 0.5.
			double opening = openingHeight * openingLength;

			double depth = currentInlet.CalculateDepth(inflow, localDepression, openingLength, opening);

			// Unlike the curb-in-sag method, spread here uses only the depth and the gutter cross
			// slope. Road slope and depression width are not passed.
			double spread = gutter.CalculateSpread(depth, gutterCrossSlope);

			aInlet.InterceptGutter.GutterDepth = depth;
			aInlet.InterceptGutter.GutterSpread = spread;

			// Sag inlet: the captured fraction is fixed at 1.0 whatever the inflow.
			double currentInletEfficiency = 1.0;
			return currentInletEfficiency;
		}

		/// <summary>
		/// Efficiency of a grate in a trapezoidal ditch on grade. It finds normal depth in the
		/// ditch with Manning friction, then the flow velocity, and splits the flow into frontal
		/// and side parts captured by the grate.
		/// </summary>
		private double getGradeDitchEfficiency(ref GVFInlet aInlet, double inflow)
		{
			TrapezoidalChannelOnGrade currentInlet = new TrapezoidalChannelOnGrade();

			double gutterSlope = aInlet.InterceptGutter.GutterLongSlope;
			double gutterCrossSlope = aInlet.InterceptGutter.GutterCrossSlope;
			double gutterWidth = aInlet.InterceptGutter.GutterWidth;
			double gutterRoughness = aInlet.InterceptGutter.GutterManning;
			bool isGutterDepressed = aInlet.InterceptGutter.IsGutterDepressed;

			TrapezoidalSection trap = new TrapezoidalSection();

			// Calculate gutter depression if necessary.
			if (isGutterDepressed && gutterWidth > 0 && aInlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.ConventionalGutter)
			{
				ConventionalGutterSection gutter = new ConventionalGutterSection();
				aInlet.InterceptGutter.GutterDepressionCalculated = gutter.CalculateGutterDepression(
						gutterCrossSlope, aInlet.InterceptGutter.RoadCrossSlope, gutterWidth);
			}

			double depressionWidth = aInlet.DepressionWidth;
			double localDepression = aInlet.LocalDepression;
			double inletLength = aInlet.InletLength;
			double inletWidth = aInlet.InletWidth;
			double openingLength = aInlet.OpeningLength;
			double openingHeight = aInlet.OpeningHeight;
			// The clogging value is CloggingFactor scaled by ComparisonSmallValue. It shortens the
			// grate length used for splash-over and side flow.
			double clogging = ComparisonSmallValue * aInlet.CloggingFactor;
			IFrictionMethod frictionMethod = Mannings.Instance;
			// No flaring is applied. OpeningLength and OpeningHeight fill the section dimension
			// arguments of the depth and area calls, with OpeningHeight given in both side
			// positions.
			double flaringOpening = 0.0;

			// Inverted trapezoid calculations
			double totalDepth = trap.CalculateDepth(gutterRoughness, gutterSlope, openingLength, openingHeight, openingHeight, inflow, flaringOpening, frictionMethod);

			double flowArea = trap.CalculateFlowArea(totalDepth, openingLength, openingHeight, openingHeight);

			// Mean velocity is inflow over flow area. A zero area gives an infinite or NaN double
			// rather than an exception.
			double velocity = inflow / flowArea;

			// The grate flow ratio is the share of ditch flow passing over the grate width at this
			// depth. The splash-over velocity depends on grate type and the clogged length.
			double grateFlowRatio = currentInlet.CalculateGrateFlowRatio(inletWidth, openingHeight, openingHeight, totalDepth, openingLength);

			double effectiveGrateLength = currentInlet.CalculateActiveGrateLength(inletLength, clogging);

			double SplashOverVelocity = currentInlet.CalculateSplashOverVelocity(aInlet.grateType, effectiveGrateLength);

			// The frontal ratio compares velocity with splash-over velocity. The side ratio uses a
			// cross slope derived from the ditch shape and grate width, not the gutter's stored
			// road slope.
			double frontalFlowRatio = currentInlet.CalculateFrontalFlowRatio(velocity, SplashOverVelocity);

			double roadCrossSlope = currentInlet.CalculateRoadCrossSlope(openingHeight, openingHeight, openingLength, inletWidth);

			double sideFlowRatio = currentInlet.CalculateSideFlowRatio(velocity, roadCrossSlope, effectiveGrateLength);

			double currentInletEfficiency = currentInlet.CalculateEfficiency(frontalFlowRatio, sideFlowRatio, grateFlowRatio, GetGrateFlowCalcOption());

			// Top width of the trapezoid, e.g. depth 0.5, OpeningHeight 3 and OpeningLength 4 give
			// 2 * 1.5 + 4 = 7.
			double spread = 2 * (totalDepth * openingHeight) + openingLength;

			// The combined ratio can exceed 1, so it is capped. The cap is applied before depth
			// and spread are stored.
			currentInletEfficiency = System.Math.Min(1.0, currentInletEfficiency);
			aInlet.InterceptGutter.GutterDepth = totalDepth;
			aInlet.InterceptGutter.GutterSpread = spread;
			return currentInletEfficiency;
		}

		/// <summary>
		/// Depth over a ditch grate in a sag, from the open grate area and the active perimeter
		/// after clogging. Spread is then taken from that depth across the ditch shape.
		/// </summary>
		private double getSagDitchEfficiency(ref GVFInlet aInlet, double inflow)
		{
			TrapezoidalChannelInSag currentInlet = new TrapezoidalChannelInSag();

			double gutterSlope = aInlet.InterceptGutter.GutterLongSlope;
			double gutterCrossSlope = aInlet.InterceptGutter.GutterCrossSlope;
			double gutterWidth = aInlet.InterceptGutter.GutterWidth;
			double gutterRoughness = aInlet.InterceptGutter.GutterManning;

			TrapezoidalSection trap = new TrapezoidalSection();

			double depressionWidth = aInlet.DepressionWidth;
			double localDepression = aInlet.LocalDepression;
			double inletLength = aInlet.InletLength;
			double inletWidth = aInlet.InletWidth;
			double openingLength = aInlet.OpeningLength;
			double openingHeight = aInlet.OpeningHeight;
			double clogging = ComparisonSmallValue * aInlet.CloggingFactor;
			// Perimeter and open area both shrink with clogging. The open area also depends on the
			// grate type, passed as its integer value.
			double activeGratePerimeter = currentInlet.CalculateActiveGratePerimeter(clogging, inletLength, inletWidth);
			double openGrateArea = currentInlet.CalculateOpenGrateArea(inletLength, inletWidth, clogging, (int)(aInlet.grateType));

			// Flow area, perimeter and grate dimensions set the ponded depth. The literal 0.0
			// fills one of its arguments.
			double depth = currentInlet.CalculateDepth(inflow, openGrateArea, localDepression, inletWidth, 0.0, activeGratePerimeter, inletLength);

			double spread = currentInlet.CalculateSpread(localDepression, depressionWidth, depth, openingLength, openingHeight, openingHeight);

			aInlet.InterceptGutter.GutterDepth = depth;
			aInlet.InterceptGutter.GutterSpread = spread;

			// Sag inlet: the captured fraction is fixed at 1.0.
			double currentInletEfficiency = 1.0;
			return currentInletEfficiency;
		}

		/// <summary>
		/// Efficiency of a combination grate and curb inlet on grade. The active calculation option
		/// decides which of the two lengths enters the intercepted-flow calculation, and efficiency
		/// is intercepted flow divided by inflow.
		/// </summary>
		private double getGradeCombEfficiency(ref GVFInlet aInlet, double inflow)
		{
			ComboInletOnGrade currentInlet = new ComboInletOnGrade();
			GrateInletOnGrade myGrate = new GrateInletOnGrade();
			CurbInletOnGrade myCurb = new CurbInletOnGrade();
			ConventionalGutterSection myGutter = new ConventionalGutterSection();

			myGutter.FlowDischarge = inflow;

			double roadCrossSlope = aInlet.InterceptGutter.RoadCrossSlope;
			double gutterSlope = aInlet.InterceptGutter.GutterLongSlope;
			double gutterCrossSlope = aInlet.InterceptGutter.GutterCrossSlope;
			double gutterWidth = aInlet.InterceptGutter.GutterWidth;
			double inletWidth = aInlet.InletWidth;
			double depressionWidth = aInlet.DepressionWidth;
			double localDepression = aInlet.LocalDepression;
			double inletLength = aInlet.InletLength;
			double gutterRoughness = aInlet.InterceptGutter.GutterManning;
			double openingLength = aInlet.OpeningLength;

			// Unlike the other methods, the depression is always recomputed here as the slope
			// difference times gutter width. For example, (0.08 - 0.02) * 2.0 = 0.12, which is
			// also stored on the gutter.
			double depressedDepth = aInlet.InterceptGutter.GutterDepressionCalculated = (gutterCrossSlope - roadCrossSlope) * gutterWidth;

			// The grate length is reduced by clogging, e.g. length 3.0 with a scaled clogging of
			// 0.5 gives 1.5.
			double adjustedInletLength = inletLength * (1.0 - ComparisonSmallValue * aInlet.CloggingFactor);

			double SplashOverVelocity = myGrate.CalculateSplashOverVelocity(aInlet.grateType, adjustedInletLength);

			// FlowArea and the GutterSpread and GutterDepth values used below are read after this
			// call, so it must come first.
			GutterCalculation(ref aInlet, ref myGutter);

			double velocity = inflow / myGutter.FlowArea;

			double frontalFlowRatio = myGrate.CalculateFrontalFlowRatio(velocity, SplashOverVelocity);

			double sideFlowRatio = myGrate.CalculateSideFlowRatio(GetNeglectGutterCrossSlopeForSideFlowCalcOption(),
				velocity, roadCrossSlope, gutterCrossSlope, adjustedInletLength, inletWidth, gutterWidth);

			double grateFlowRatio = myGrate.CalculateGrateFlowRatio(inletWidth, gutterWidth, depressionWidth,
				gutterCrossSlope, roadCrossSlope, aInlet.InterceptGutter.GutterSpread, aInlet.InterceptGutter.GutterDepth);

			double currentInletEfficiency = 0.0;
			double interceptedFlow = 0.0;

			double totalSpread = aInlet.InterceptGutter.GutterSpread;
			double equivalentRoadCrossFallForCurb = myCurb.CalculateEquivalentCrossSlope(gutterWidth, roadCrossSlope,
				gutterCrossSlope, depressedDepth, localDepression, depressionWidth, totalSpread);

			double interceptionLengthForCurb = myCurb.CalculateTotalInterceptionLength(inflow, gutterSlope, gutterRoughness, equivalentRoadCrossFallForCurb);
			double lengthFactor = myCurb.CalculateLengthFactor(openingLength, interceptionLengthForCurb);

			// All three branches call the same method. GrateIntercept passes both openingLength
			// and the clogged grate length. CurbIntercept passes zero in the openingLength
			// position. Any other option passes zero in the clogged grate length position.
			if (GetCombInletGradeCalcOption() == CombinationCalculationOption.GrateIntercept)
			{
				interceptedFlow = currentInlet.CalculateInterceptedFlow(inflow, gutterSlope, gutterWidth, gutterCrossSlope, roadCrossSlope, gutterRoughness,
					depressionWidth, openingLength, inletLength, inletWidth, adjustedInletLength, SplashOverVelocity, interceptionLengthForCurb,
					GetGrateFlowCalcOption());
				// A zero inflow makes this division give NaN rather than throw.
				currentInletEfficiency = interceptedFlow / inflow;
			}
			else if (GetCombInletGradeCalcOption() == CombinationCalculationOption.CurbIntercept)
			{
				interceptedFlow = currentInlet.CalculateInterceptedFlow(inflow, gutterSlope, gutterWidth, gutterCrossSlope, roadCrossSlope, gutterRoughness,
					depressionWidth, 0.0, inletLength, inletWidth, adjustedInletLength, SplashOverVelocity, interceptionLengthForCurb,
					GetGrateFlowCalcOption());
				currentInletEfficiency = interceptedFlow / inflow;
			}
			else
			{
				interceptedFlow = currentInlet.CalculateInterceptedFlow(inflow, gutterSlope, gutterWidth, gutterCrossSlope, roadCrossSlope, gutterRoughness,
					depressionWidth, openingLength, inletLength, inletWidth, 0.0, SplashOverVelocity, interceptionLengthForCurb,
					GetGrateFlowCalcOption());
				currentInletEfficiency = interceptedFlow / inflow;
			}

			return currentInletEfficiency;
		}

		/// <summary>
		/// Depth at a combination inlet in a sag, from the grate's height difference, active
		/// perimeter and curb opening, with the sag calculation option choosing the method. Spread
		/// follows from depth, and the stored gutter depth is recomputed from spread.
		/// </summary>
		private double getSagCombEfficiency(ref GVFInlet aInlet, double inflow)
		{
			GrateInletInSag myGrate = new GrateInletInSag();
			ComboInletInSag currentInlet = new ComboInletInSag();
			ConventionalGutterSection myGutter = new ConventionalGutterSection();

			myGutter.FlowDischarge = inflow;

			double roadCrossSlope = aInlet.InterceptGutter.RoadCrossSlope;
			double gutterCrossSlope = aInlet.InterceptGutter.GutterCrossSlope;
			double inletWidth = aInlet.InletWidth;
			double inletLength = aInlet.InletLength;
			double totalFlow = inflow;
			double clogging = ComparisonSmallValue * aInlet.CloggingFactor;
			double localDepression = aInlet.LocalDepression;
			double depressionWidth = aInlet.DepressionWidth;
			// Gross grate area, length times width. weirPerimeter is set to the length alone.
			double inletArea = inletWidth * inletLength;
			double weirPerimeter = inletLength;
			double gutterWidth = aInlet.InterceptGutter.GutterWidth;
			double openingLength = aInlet.OpeningLength;
			double openingHeight = aInlet.OpeningHeight;

			// As on grade, the depression is always recomputed as (gutter cross slope - road cross
			// slope) * gutter width.
			double depressedDepth = aInlet.InterceptGutter.GutterDepressionCalculated = (gutterCrossSlope - roadCrossSlope) * gutterWidth;
			double throatAngle = aInlet.ThroatAngle;

			// The rise across the grate width comes from the two cross slopes, the gutter width
			// and the local depression.
			double heightAcrossGrate = myGrate.CalculateHeightAcrossGrate(inletWidth, roadCrossSlope, gutterCrossSlope, gutterWidth,
				localDepression, depressionWidth);

			// The same clogged perimeter is computed twice. The first result is the one passed as
			// the submerged weir perimeter.
			double submergedWeirPerimeter = myGrate.CalculateActiveGratePerimeter(clogging, inletLength, inletWidth);
			double activeGrateParameter = myGrate.CalculateActiveGratePerimeter(clogging, inletLength, inletWidth);

			double depth = currentInlet.CalculateDepth(totalFlow, inletArea, localDepression,
				heightAcrossGrate, submergedWeirPerimeter, openingLength, openingHeight,
				inletLength, inletWidth, throatAngle, gutterCrossSlope, roadCrossSlope,
				gutterWidth, depressedDepth, aInlet.grateType, depressionWidth,
				clogging, GetCombInletSagCalcOption());

			double spread = myGrate.CalculateSpreadUsingDepth(depth, localDepression, depressionWidth, gutterWidth, gutterCrossSlope, roadCrossSlope);

			aInlet.InterceptGutter.GutterSpread = spread;
			// The stored depth is spread times road cross slope, e.g. spread 10 at 0.02 gives 0.2.
			// This replaces the depth returned by the solver.
			double gutterDepth = spread * roadCrossSlope;
			aInlet.InterceptGutter.GutterDepth = gutterDepth;

			// Sag inlet: the captured fraction is fixed at 1.0.
			double currentInletEfficiency = 1.0;
			return currentInletEfficiency;
		}

		/// <summary>
		/// Lazily reads the side-flow setting from the active scenario's calculation options for
		/// CalcOptionEngineName. After the first call the cached value is returned, even if the
		/// scenario changes during this instance's life.
		/// </summary>
		private Syrofen.Hydraulics.InletElements.GrateFlowOption GetGrateFlowCalcOption()
		{
			if (!m_IsGrateFlowOptionSet)
			{

				IScenario scenario = (Syrofen.Domain.IScenario)NetworkInput.DomainDataSet.ScenarioManager.Element(NetworkInput.DomainDataSet.ScenarioManager.ActiveScenarioID);
				ICalculationOptions calcOption = (Syrofen.Domain.ICalculationOptions)NetworkInput.DomainDataSet.ScenarioManager.
					CalculationOptionsManager(CalcOptionEngineName).Element(scenario.CalculationOptionsID(CalcOptionEngineName));

				IField currentGrateFlowOptionField = calcOption.CalculationOptionsField("GVFEngine_NeglectSideFlow");
				Object oGrateFlowOption = currentGrateFlowOptionField.GetValue(calcOption.Id);
				// The stored object is unboxed directly to bool. A null or non-bool value makes
				// this cast throw.
				bool bNegligSlope = (Boolean)oGrateFlowOption;

				// True selects NeglectSideFlow and false selects WeirOrificeMethod. No other value
				// is possible.
				if (bNegligSlope)
					m_GrateFlowOption = GrateFlowOption.NeglectSideFlow;
				else
					m_GrateFlowOption = GrateFlowOption.WeirOrificeMethod;

				m_IsGrateFlowOptionSet = true;
			}

			return m_GrateFlowOption;
		}

		/// <summary>
		/// Reads and caches the combination-on-grade option. The first call fixes the value that
		/// getGradeCombEfficiency branches on from then on.
		/// </summary>
		private CombinationCalculationOption GetCombInletGradeCalcOption()
		{
			if (!m_IsCombInletGradeOptionSet)
			{

				IScenario scenario = (Syrofen.Domain.IScenario)NetworkInput.DomainDataSet.ScenarioManager.Element(NetworkInput.DomainDataSet.ScenarioManager.ActiveScenarioID);
				ICalculationOptions calcOption = (Syrofen.Domain.ICalculationOptions)NetworkInput.DomainDataSet.ScenarioManager.
					CalculationOptionsManager(CalcOptionEngineName).Element(scenario.CalculationOptionsID(CalcOptionEngineName));

				IField currentCombOption = calcOption.CalculationOptionsField("ActiveCombinationInletGrade");
				// The field value is unboxed straight to the enum, so it must be stored as that
				// enum or as its underlying integer type.
				m_CombInletGradeOption = (CombinationCalculationOption)currentCombOption.GetValue(calcOption.Id);
				m_IsCombInletGradeOptionSet = true;
			}

			return m_CombInletGradeOption;
		}

		/// <summary>
		/// Reads and caches the combination-in-sag option that getSagCombEfficiency passes to the
		/// depth solver.
		/// </summary>
		private CombinationCalculationOption GetCombInletSagCalcOption()
		{
			if (!m_IsCombInletSagOptionSet)
			{

				IScenario scenario = (Syrofen.Domain.IScenario)NetworkInput.DomainDataSet.ScenarioManager.Element(NetworkInput.DomainDataSet.ScenarioManager.ActiveScenarioID);
				// The options manager is found by the name from
				// DynamicDomainHelper.GetCalcOptionEngineName, while the options ID is looked up
				// with CalcOptionEngineName.
				ICalculationOptions calcOption = (Syrofen.Domain.ICalculationOptions)NetworkInput.DomainDataSet.ScenarioManager.
					CalculationOptionsManager(DynamicDomainHelper.GetCalcOptionEngineName(DomainDataSet)).Element(scenario.CalculationOptionsID(CalcOptionEngineName));

				IField currentCombOption = calcOption.CalculationOptionsField("ActiveCombinationInletSag");
				m_CombInletSagOption = (CombinationCalculationOption)currentCombOption.GetValue(calcOption.Id);
				m_IsCombInletSagOptionSet = true;
			}

			return m_CombInletSagOption;
		}

		/// <summary>
		/// Reads and caches whether the gutter cross slope is left out of the side-flow ratio on
		/// grade combination inlets.
		/// </summary>
		private bool GetNeglectGutterCrossSlopeForSideFlowCalcOption()
		{
			if (!m_IsNeglectGutterCrossSlopeForSideFlowSet)
			{


				IScenario scenario = (Syrofen.Domain.IScenario)NetworkInput.DomainDataSet.ScenarioManager.Element(NetworkInput.DomainDataSet.ScenarioManager.ActiveScenarioID);
				ICalculationOptions calcOption = (Syrofen.Domain.ICalculationOptions)NetworkInput.DomainDataSet.ScenarioManager.
					CalculationOptionsManager(CalcOptionEngineName).Element(scenario.CalculationOptionsID(CalcOptionEngineName));

				IField neglectGutterCrossSlopeForSideFlowField = calcOption.CalculationOptionsField("NeglectGutterCrossSlopeForSideFlow");
				// Unboxed straight to bool, so a null or non-bool value throws here.
				m_NeglectGutterCrossSlopeForSideFlow = (Boolean)(neglectGutterCrossSlopeForSideFlowField.GetValue(calcOption.Id));
				m_IsNeglectGutterCrossSlopeForSideFlowSet = true;
			}

			return m_NeglectGutterCrossSlopeForSideFlow;
		}

		#region Map Mode Functions

		/// <summary>
		/// This function returns the percent capture curve for a catch basin inlet.
		/// Curve is defined by two points.
		/// (0, 0)
		/// (flowCapacity, 100)
		/// </summary>
		/// <param name="nodeId">Id of the catch basin node with a type of percent capture</param>
		public void GetcatchBasinInletPercentCaptureCurve(Int32 nodeId, out double[] capturedFlows, out double[] totalFlows)
		{

			// Both casts throw if the node is not a catch basin or its inlet type is not percent
			// capture.
			CatchBasinElement catchBasin = (CatchBasinElement)CatchBasinElementManager.Element(nodeId);
			InletTypeObject_PercentCaptureType inlet = (InletTypeObject_PercentCaptureType)catchBasin.InletTypeObject();

			// The curve is a straight line from the origin to (PercentCapture, 100). With
			// PercentCapture 40, a total of 100 maps to 40 captured, so capture is the same
			// fraction of inflow at every flow.
			Double flowCapacity = inlet.PercentCapture;
			capturedFlows = new double[2];
			totalFlows = new double[2];
			capturedFlows[0] = 0.0;
			totalFlows[0] = 0.0;
			capturedFlows[1] = flowCapacity;
			totalFlows[1] = 100.0;
		}


		/// <summary>
		/// This function returns the captured flows for the rating curve inlet type.
		/// These values are in English and need to be converted post calculation.
		/// </summary>
		/// <param name="nodeId">Id of the catch basin node have a type of rating curve</param>
		public void GetCatchBasinInletRatingCurve(Int32 nodeId,
			out double[] capturedFlows, out double[] totalFlows)
		{
			// Both casts throw if the node is not a catch basin with a rating-curve inlet.
			CatchBasinElement catchBasin = (CatchBasinElement)CatchBasinElementManager.Element(nodeId);
			InletTypeObject_HydrologicRatingCurveType inlet = (InletTypeObject_HydrologicRatingCurveType)catchBasin.InletTypeObject();
			Int32 numPoints = inlet.HydologicRatingCurveListItemCount;

			// Fewer than two points is reported through the validation call. The arrays are still
			// sized to numPoints, so zero points yields empty arrays.
			if (numPoints < 2)
			{
				CatchbasinValidation.ValidateNoInletRatingCurve(scenarioId, nodeId, this, userNotificationList, numericFormatterMap,
					true);
			}

			capturedFlows = new double[numPoints];
			totalFlows = new double[numPoints];

			// The working unit of both fields is set to cubic feet per second before any value is
			// read, so every point comes back in that unit.
			ICollectionFieldListManager curveItemManager = inlet.HydologicRatingCurveListItem;
			IField captureField = curveItemManager.Field("HydologicRatingCurveListItem_InletCapture");
			IField totalField = curveItemManager.Field("HydologicRatingCurveListItem_TotalInletInflow");

			((IUnitizedField)captureField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.CubicFeetPerSecond;
			((IUnitizedField)totalField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.CubicFeetPerSecond;

			// Point i of the captured array pairs with point i of the total array, in list order.
			for (Int32 i = 0; i < numPoints; i++)
			{
				capturedFlows[i] = (Double)captureField.GetValue(i);
				totalFlows[i] = (Double)totalField.GetValue(i);
			}
		}

		#endregion
		#endregion
	}
}
