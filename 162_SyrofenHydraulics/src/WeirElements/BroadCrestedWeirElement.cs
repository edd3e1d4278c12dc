/*
 * Models flow over a broad-crested weir whose coefficient depends on crest surface (Paved or
 * Gravel), head and crest breadth, and is reduced for submergence by tailwater. Discharge is the
 * adjusted coefficient times crest length times head to the 1.5 power. The headwater and crest
 * elevation solvers wrap that chain in residual functions (computed minus target discharge) and
 * pass them to the shared Brent root finder over a fixed bracket with tolerance 0.00001. Each
 * residual evaluation runs, in order, head above crest, coefficient, submergence factor, adjusted
 * coefficient and discharge, on its own BroadCrestedWeirElement instance. Residuals return
 * double.MinValue where the trial elevation is out of range, which keeps that end of the bracket
 * negative.
 */
using System;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.WeirElements
{
	public class BroadCrestedWeirElement : WeirElementBase
	{
		public BroadCrestedWeirElement()
		{
		}

		/// <summary>
		/// Returns 0 for zero or negative head rather than throwing, so the residual functions can
		/// probe trial elevations at or below the crest; the coefficient itself is not checked.
		/// Example: C 3.0, L 10, H 4 gives 3.0 * 10 * 8 = 240.
		/// </summary>
		public double CalculateDischarge(double weirCoefficient, double crestLength, double headWaterHeightAboveCrest)
		{
			if (crestLength <= 0)
			{
				throw new Exception("Crest Length must be greater than zero.");
			}
			if (headWaterHeightAboveCrest <= 0)
			{
				return 0.0;
			}

			return weirCoefficient*crestLength*Math.Pow(headWaterHeightAboveCrest, 1.5);
		}
		
		public double CalculateHeadwaterElevation(double discharge, double crestElevation, double crestBreadth, double crestLength, UniformFlowSections.CrestSurfaceType crestSurfaceType, double tailwaterElevation)
		{
			if (discharge <= 0)
			{
				throw new Exception("Discharge must be greater than zero.");
			}
			if (crestLength <= 0)
			{
				throw new Exception("Crest Length must be greater than zero.");
			}

			RootFindBrent SolutionMethod = RootFindBrent.Instance;
			BroadCrestedHeadwaterElevationFunction HeadwaterElevationFunction = new BroadCrestedHeadwaterElevationFunction(discharge, crestElevation, crestBreadth, crestLength, crestSurfaceType, tailwaterElevation);
			ZeroBracket BracketForZero = new ZeroBracket(HeadwaterElevationFunction);
			// The search runs from the tailwater elevation, where the residual function returns
			// double.MinValue, up to 50 above it, so a headwater needing more than 50 above
			// tailwater lies outside the bracket.
			double minimumValue = tailwaterElevation;
			double maximumValue = tailwaterElevation + 50;
			
			BracketForZero.AssignMinMax(minimumValue, maximumValue);
			return SolutionMethod.Solve(BracketForZero, .00001);
		}

		public double CalculateCrestElevation(double discharge, double headwaterElevation, double crestBreadth, double crestLength, UniformFlowSections.CrestSurfaceType crestSurfaceType, double tailwaterElevation)
		{
			if (discharge <= 0)
			{
				throw new Exception("Discharge must be greater than zero.");
			}
			if (crestLength <= 0)
			{
				throw new Exception("Crest Length must be greater than zero.");
			}
			if (headwaterElevation <= tailwaterElevation)
			{
				throw new Exception("Headwater Elevation must be above Tailwater Elevation.");
			}

			RootFindBrent SolutionMethod = RootFindBrent.Instance;
			BroadCrestedCrestElevationFunction CrestElevationFunction = new BroadCrestedCrestElevationFunction(discharge, headwaterElevation, crestBreadth, crestLength, crestSurfaceType, tailwaterElevation);
			ZeroBracket BracketForZero = new ZeroBracket(CrestElevationFunction);
			// Crest trials run from 10 below tailwater up to the headwater itself. At that top end
			// the head is zero, the submergence factor is 0, and the residual is exactly minus the
			// target discharge.
			double minimumValue = tailwaterElevation - 10;
			double maximumValue = headwaterElevation;
			
			BracketForZero.AssignMinMax(minimumValue, maximumValue);
			return SolutionMethod.Solve(BracketForZero, .00001);
		}
		
		public double CalculateCrestLength(double discharge, double weirCoefficient, double headwaterHeightAboveCrest)
		{
			if (discharge <= 0)
			{
				throw new Exception("Discharge must be greater than zero.");
			}
			if (weirCoefficient <= 0)
			{
				throw new Exception("Weir Coefficient must be greater than zero.");
			}

			RootFindBrent SolutionMethod = RootFindBrent.Instance;
			CrestLengthFunction CrestLengthFunction = new CrestLengthFunction(weirCoefficient, headwaterHeightAboveCrest, discharge);
			ZeroBracket BracketForZero = new ZeroBracket(CrestLengthFunction);
			double minimumValue = 0;
			// The upper bound is the length the unadjusted weir equation gives; for example Q 30,
			// C 3, H 1 gives 30 / 3 = 10.
			double maximumValue = (discharge/(weirCoefficient*Math.Pow(headwaterHeightAboveCrest, 1.5)));

			BracketForZero.AssignMinMax(minimumValue, maximumValue);
			return SolutionMethod.Solve(BracketForZero, .00001);
			
		}

		/// <summary>
		/// Relative head is head over crest breadth. At or below 0.15 the head alone selects a
		/// constant or a fitted polynomial; above 0.15 the relative head does. Surface types other
		/// than Paved and Gravel leave 0.0, which CalculateAdjustedWeirCoefficient then rejects.
		/// </summary>
		public double CalculateWeirCoefficient(UniformFlowSections.CrestSurfaceType crestSurfaceType, double headwaterHeightAboveCrest, double crestBreadth)
		{
			if (crestBreadth <= 0)
			{
				throw new Exception("Crest Breadth must be greater than zero.");
			}

			double relativeWeirHeight = headwaterHeightAboveCrest / crestBreadth;
			bool isRatioLessThanOne = relativeWeirHeight <= .15;
			double weirCoefficient = 0.0;

			if (crestSurfaceType == UniformFlowSections.CrestSurfaceType.Paved)
			{
				// Paved weir crest
				if (isRatioLessThanOne)
				{
					// Paved, low relative head: 3.04 above 1.25 of head, 2.90 at zero or negative
					// head, otherwise the polynomial evaluated at the head.
					if (headwaterHeightAboveCrest > 1.25)
					{
						weirCoefficient = 3.04;
					}
					else if (headwaterHeightAboveCrest <= 0)
					{
						weirCoefficient = 2.90;
					}
					else
					{
						Polynomial polynomial = new Polynomial(-0.0089439, 0.0822359, -0.256509, 0.316638, 2.90357);
						weirCoefficient = polynomial.FGivenX(headwaterHeightAboveCrest);
					}
				}
				else
				{
					// Above 0.15 both surfaces use 3.087 beyond a relative head of 0.32, and a
					// polynomial in relative head between the two limits.
					if (relativeWeirHeight > 0.32)
					{
						weirCoefficient = 3.087;
					}
					else
					{
						Polynomial polynomial = new Polynomial(-81.3802, 71.6146, -23.3073, 3.57292, 2.84);
						weirCoefficient = polynomial.FGivenX(relativeWeirHeight);
					}
				}
			}
			else if (crestSurfaceType == UniformFlowSections.CrestSurfaceType.Gravel)
			{
				// Gravel weir crest
				if (isRatioLessThanOne)
				{
					// Gravel uses a wider head range for the polynomial: 3.04 from 3.5 of head
					// upward, 2.5 at zero or below.
					if (headwaterHeightAboveCrest >= 3.5)
					{
						weirCoefficient = 3.04;
					}
					else if (headwaterHeightAboveCrest <= 0)
					{
						weirCoefficient = 2.5;
					}
					else
					{
						Polynomial polynomial = new Polynomial(-0.000988819, 0.0196818, -0.140706, 0.448178, 2.50183);
						weirCoefficient = polynomial.FGivenX(headwaterHeightAboveCrest);
					}
				}
				else
				{
					if (relativeWeirHeight > 0.32)
					{
						weirCoefficient = 3.087;
					}
					else
					{
						// Returns directly, which gives the same result as falling through to the
						// shared return.
						Polynomial polynomial = new Polynomial(976.562, -937.5, 326.562, -47.875, 5.45);
						return polynomial.FGivenX(relativeWeirHeight);
					}
				}
			}
			return weirCoefficient;
		}
		
		/// <summary>
		/// The submergence factor is not range-checked, so a factor of 0 (headwater at the crest)
		/// yields a 0 coefficient and a negative factor yields a negative one.
		/// </summary>
		public double CalculateAdjustedWeirCoefficient(double weirCoefficient, double submergenceFactor)
		{
			if (weirCoefficient <= 0)
			{
				throw new Exception("Weir Coefficient must be greater than zero.");
			}
			return weirCoefficient*submergenceFactor;
		}
		
		/// <summary>
		/// The ratio is tailwater depth over headwater depth, both measured from the crest.
		/// Tailwater below the crest gives a negative ratio and a factor of 1. Headwater exactly at
		/// the crest returns 0 before the division by zero can happen.
		/// </summary>
		public double CalculateSubmergenceFactor(UniformFlowSections.CrestSurfaceType crestSurfaceType, double tailWaterElevation, double headWaterElevation, double crestElevation)
		{
			if (headWaterElevation == crestElevation)
			{
				return 0.0;
			}
			double ratio = (tailWaterElevation-crestElevation)/(headWaterElevation-crestElevation);

			if (crestSurfaceType == UniformFlowSections.CrestSurfaceType.Gravel)
			{
				return CalculateGravelSubmergenceFactor(ratio);
			}
			return CalculatePavedSubmergenceFactor(ratio);
		}
		
		/// <summary>
		/// The factor is 1 up to a ratio of 0.75, follows a fitted quartic up to 0.95, and then
		/// falls linearly from 0.704 to 0 at a ratio of 1. Example: a ratio of 0.975 gives 0.704 -
		/// 0.704 * 0.025 / 0.05 = 0.352. Above a ratio of 1 the line goes negative.
		/// </summary>
		private double CalculateGravelSubmergenceFactor(double ratio)
		{
			if (ratio <= 0.75)
			{
				return 1;
			}
			if (ratio > 0.95)
			{
				return 0.704 + -0.704 * (ratio - 0.95) / (1 - 0.95);
			}
			return 245.552 * Math.Pow(ratio, 4) - 884.931 * Math.Pow(ratio, 3) + 1179.62 * Math.Pow(ratio, 2) - 691.442 * ratio + 151.681;
		}
		
		/// <summary>
		/// Paved uses the same shape with a breakpoint of 0.82 and a value of 0.793 at 0.95; a
		/// ratio of 0.975 gives 0.3965.
		/// </summary>
		private double CalculatePavedSubmergenceFactor(double ratio)
		{
			if (ratio <= 0.82)
			{
				return 1;
			}
			if (ratio > 0.95)
			{
				return 0.793 + -0.793 * (ratio - 0.95) / (1 - 0.95);
			}
			return 140.808 * Math.Pow(ratio, 4) - 526.41 * Math.Pow(ratio, 3) + 720.954 * Math.Pow(ratio, 2) - 431.084 * ratio + 96.3032;
		}

		/// <summary>
		/// Rectangular section over the crest: two vertical sides of height H plus the crest, so H
		/// 2 and L 10 give 14.
		/// </summary>
		public double CalculateWettedPerimeter(double headWaterHeightAboveCrest, double crestLength)
		{
			if (crestLength <= 0)
			{
				throw new Exception("Crest Length must be greater than zero.");
			}
			return 2 * headWaterHeightAboveCrest + crestLength;
		}
		 
		public double CalculateTopWidth(double crestLength)
		{
			if (crestLength <= 0)
			{
				throw new Exception("Crest Length must be greater than zero.");
			}
			return crestLength;
		}
	}
	
	/// <summary>
	/// Residual for the headwater elevation: submerged discharge at the trial headwater minus the
	/// target, zero at the solution.
	/// </summary>
	public class BroadCrestedHeadwaterElevationFunction : IOneDimensionalFunction
	{
		private double m_Discharge;
		private double m_CrestElevation;
		private double m_CrestBreadth;
		private double m_CrestLength;
		private double m_TailWaterElevation;
		private UniformFlowSections.CrestSurfaceType m_CrestSurfaceType;
		
		/// <summary>
		/// Each residual instance owns its own weir element and uses it only for the helper
		/// calculations.
		/// </summary>
		private BroadCrestedWeirElement m_WeirElement = new BroadCrestedWeirElement();

		public BroadCrestedHeadwaterElevationFunction(double discharge, double crestElevation, double crestBreadth, double crestLength, UniformFlowSections.CrestSurfaceType crestSurfaceType, double tailwaterElevation)
		{
			m_Discharge = discharge;
			m_CrestElevation = crestElevation;
			m_CrestBreadth = crestBreadth;
			m_CrestLength = crestLength;
			m_CrestSurfaceType = crestSurfaceType;
			m_TailWaterElevation = tailwaterElevation;
		}
		

		public double FGivenX(double headwaterElevation)
		{
			// A trial at or below tailwater, or below the crest, is out of range. Returning
			// double.MinValue keeps the residual negative there, so the bracket's lower end at
			// tailwater has the sign the solver needs.
			if (headwaterElevation <= m_TailWaterElevation)
			{
				return double.MinValue;
			}
			if (headwaterElevation < m_CrestElevation)
			{
				return double.MinValue;
			}

			// The order matters. The coefficient and the submergence factor both need the trial
			// head, and their product feeds CalculateDischarge.
			double headwaterHeightAboveCrest = m_WeirElement.CalculateHeadwaterHeightAboveCrest(headwaterElevation, m_CrestElevation);
			double weirCoefficient = m_WeirElement.CalculateWeirCoefficient(m_CrestSurfaceType, headwaterHeightAboveCrest, m_CrestBreadth);
			double submergenceFactor = m_WeirElement.CalculateSubmergenceFactor(m_CrestSurfaceType, m_TailWaterElevation, headwaterElevation, m_CrestElevation);
			double adjustedWeirCoefficient = m_WeirElement.CalculateAdjustedWeirCoefficient(weirCoefficient, submergenceFactor);

			return m_WeirElement.CalculateDischarge(adjustedWeirCoefficient, m_CrestLength, headwaterHeightAboveCrest) - m_Discharge;
		}
	}
	
	/// <summary>
	/// Residual for the crest elevation with the headwater fixed; raising the trial crest lowers
	/// the head and so the computed discharge.
	/// </summary>
	public class BroadCrestedCrestElevationFunction : IOneDimensionalFunction
	{
		private double m_Discharge;
		private double m_HeadwaterElevation;
		private double m_CrestBreadth;
		private double m_CrestLength;
		private double m_TailwaterElevation;
		private UniformFlowSections.CrestSurfaceType m_CrestSurfaceType;
		
		private BroadCrestedWeirElement m_WeirElement = new BroadCrestedWeirElement();

		public BroadCrestedCrestElevationFunction(double discharge, double headwaterElevation, double crestBreadth, double crestLength, UniformFlowSections.CrestSurfaceType crestSurfaceType, double tailwaterElevation)
		{
			m_Discharge = discharge;
			m_HeadwaterElevation = headwaterElevation;
			m_CrestBreadth = crestBreadth;
			m_CrestLength = crestLength;
			m_CrestSurfaceType = crestSurfaceType;
			m_TailwaterElevation = tailwaterElevation;
		}
	
		public double FGivenX(double crestElevation)
		{
			// Starts at double.MinValue. The empty branches leave it there when the headwater is
			// below tailwater or the trial crest is above the headwater; headwater equal to
			// tailwater still gets computed.
			double result = double.MinValue;

			if (m_HeadwaterElevation < m_TailwaterElevation)
			{ }
			else if (m_HeadwaterElevation < crestElevation)
			{ }
			else
			{
				double headwaterHeightAboveCrest = m_HeadwaterElevation - crestElevation;
				double weirCoefficient = m_WeirElement.CalculateWeirCoefficient(m_CrestSurfaceType, headwaterHeightAboveCrest, m_CrestBreadth);
				double submergenceFactor = m_WeirElement.CalculateSubmergenceFactor(m_CrestSurfaceType, m_TailwaterElevation, m_HeadwaterElevation, crestElevation);
				double adjustedWeirCoefficient = m_WeirElement.CalculateAdjustedWeirCoefficient(weirCoefficient, submergenceFactor);
				result = m_WeirElement.CalculateDischarge(adjustedWeirCoefficient, m_CrestLength, headwaterHeightAboveCrest) - m_Discharge;
			}

			return result;
		}
	}
}
