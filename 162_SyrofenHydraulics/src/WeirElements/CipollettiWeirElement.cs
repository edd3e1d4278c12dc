/*
 * Computes discharge and the inverse quantities for a sharp-crested Cipolletti weir, using the
 * base class's head factor and tailwater factor with an exponent of 1.5 and the full crest length
 * as flow length. Coefficient and crest length are solved in closed form by dividing the discharge
 * by the other factors. Headwater and crest elevation are found by Brent root finding on residual
 * classes that call CalculateDischarge and subtract the target discharge. Each residual object
 * creates its own weir element, so the solver varies only the one elevation it is given. The
 * geometric methods describe an opening whose sides slope 0.25 horizontal per unit of height.
 */
using System;
using Syrofen.Support.NumericalMethods.RootFinding;
	
namespace Syrofen.Hydraulics.WeirElements
{	
	
	public class SharpCrestedCipollettiWeirElement : SharpCrestedWeirElement
	{
		#region Constructors
		public SharpCrestedCipollettiWeirElement()
		{
		}
		#endregion //Constructors
			
		#region Public Methods
		/// <summary>
		/// Head at or below the crest yields 0 discharge. Unlike the rectangular weir, the crest
		/// length is used unreduced.
		/// </summary>
		public double CalculateDischarge(double weirCoefficient, double crestLength, double headWaterElevation, double crestElevation, double tailWaterElevation)
		{
			if (weirCoefficient <= 0)
			{
				throw new Exception("Weir Coefficient must be greater than zero.");
			}
			if (crestLength <= 0)
			{
				throw new Exception("Crest Length must be greater than zero.");
			}

			double Discharge = 0.0;
			double headWaterHeightAboveCrest = headWaterElevation - crestElevation;
			if (headWaterHeightAboveCrest > 0)
			{
				double flowLength = crestLength;
				double tailwaterFactor = CalculateTailwaterFactor(tailWaterElevation, headWaterElevation, crestElevation, 1.5);

				Discharge = weirCoefficient * flowLength * FactorHGroup(headWaterHeightAboveCrest, 1.5) * tailwaterFactor;
			}
			return Discharge;
		}

		public double CalculateHeadwaterElevation(double discharge, double weirCoefficient, double crestElevation, double tailwaterElevation,  double crestLength)
		{
			if (discharge <= 0)
			{
				throw new Exception("Discharge must be greater than zero.");
			}
			if (weirCoefficient <= 0)
			{
				throw new Exception("Weir Coefficient must be greater than zero.");
			}
			if (crestLength <= 0)
			{
				throw new Exception("Crest Length must be greater than zero.");
			}

			// Free-flow head from inverting Q = C L H^1.5. For example, Q 24, C 3, L 1 gives
			// 8^(2/3) = 4.
			double headwaterHeightAboveCrest = Math.Pow(discharge/(weirCoefficient * crestLength), 1.0/1.5);
			double headwaterElevation = crestElevation + headwaterHeightAboveCrest;

			RootFindBrent SolutionMethod = RootFindBrent.Instance;
			CipollettiHeadwaterElevationFunction HeadwaterElevationFunction = new CipollettiHeadwaterElevationFunction(weirCoefficient, discharge, crestLength, crestElevation, tailwaterElevation);
			ZeroBracket BracketForZero = new ZeroBracket(HeadwaterElevationFunction);
			double minimumValue;
			// The lower bound is the higher of tailwater and the free-flow headwater estimate, so
			// a high tailwater moves the whole bracket up.
			if (tailwaterElevation > headwaterElevation)
			{
				minimumValue = tailwaterElevation; 
			}
			else
			{
				minimumValue = headwaterElevation;
			}
			// Upper bound assumes the needed head above the lower bound is at most the free-flow head
			// plus 1.
			double maximumValue = minimumValue + headwaterHeightAboveCrest + 1;
			BracketForZero.AssignMinMax(minimumValue, maximumValue);

			return SolutionMethod.Solve(BracketForZero, .00001);
		}

		public double CalculateCrestElevation(double discharge, double weirCoefficient, double headwaterElevation, double tailwaterElevation, double crestLength)
		{
			if (discharge <= 0)
			{
				throw new Exception("Discharge must be greater than zero.");
			}
			if (weirCoefficient <= 0)
			{
				throw new Exception("Weir Coefficient must be greater than zero.");
			}
			if (crestLength <= 0)
			{
				throw new Exception("Crest Length must be greater than zero.");
			}
			if (headwaterElevation <= tailwaterElevation)
			{
				throw new Exception("Headwater Elevation must be above Tailwater Elevation.");
			}

			// The bracket top is the free-flow crest plus 1, searched down to elevation 0.0. For
			// example, headwater 10 and head 4 give the bracket [0, 7], so crest results below
			// zero lie outside it.
			double headwaterHeightAboveCrest = Math.Pow(discharge/(weirCoefficient * crestLength), 1.0/1.5);
			double crestElevation = headwaterElevation - headwaterHeightAboveCrest + 1;

			double minimumValue =  0.0;
			double maximumValue = crestElevation;
			
			RootFindBrent SolutionMethod = RootFindBrent.Instance;
			CipollettiCrestElevationFunction CrestElevationFunction = new CipollettiCrestElevationFunction(weirCoefficient, discharge, crestLength, headwaterElevation, tailwaterElevation);
			ZeroBracket BracketForZero = new ZeroBracket(CrestElevationFunction);
			BracketForZero.AssignMinMax(minimumValue, maximumValue);

			return SolutionMethod.Solve(BracketForZero, .00001);
		}

		/// <summary>
		/// Inverts CalculateDischarge: C = Q / (L * head factor * tailwater factor).
		/// </summary>
		public double CalculateWeirCoefficient(double discharge, double crestLength, double crestElevation, double tailWaterElevation, double headWaterElevation)
		{
			if (discharge <= 0)
			{
				throw new Exception("Discharge must be greater than zero.");
			}
			if (crestLength <= 0)
			{
				throw new Exception("Crest Length must be greater than zero.");
			}
			if (headWaterElevation <= crestElevation)
			{
				throw new Exception("Headwater Elevation must be above Crest Elevation.");
			}
			if (headWaterElevation <= tailWaterElevation)
			{
				throw new Exception("Headwater Elevation must be above Tailwater Elevation.");
			}

			double Coefficient = 0.0;
			double headWaterHeightAboveCrest = CalculateHeadwaterHeightAboveCrest(headWaterElevation, crestElevation);
			if (headWaterHeightAboveCrest > 0)
			{
				double tailwaterFactor = CalculateTailwaterFactor(tailWaterElevation, headWaterElevation, crestElevation, 1.5);
				double hGroupFactor = FactorHGroup(headWaterHeightAboveCrest, 1.5);
				double flowLength = crestLength;
				double shouldBeDischarge = discharge/(flowLength * hGroupFactor);
				Coefficient = shouldBeDischarge/tailwaterFactor;
			}
			return Coefficient;
		}
		/// <summary>
		/// Closed-form inverse for length: Q divided by the coefficient, the head factor and the
		/// tailwater factor.
		/// </summary>
		public double CalculateCrestLength(double discharge, double weirCoefficient, double headWaterElevation, double tailWaterElevation, double crestElevation)
		{
			if (discharge <= 0)
			{
				throw new Exception("Discharge must be greater than zero.");
			}
			if (weirCoefficient <= 0)
			{
				throw new Exception("Weir Coefficient must be greater than zero.");
			}
			if (headWaterElevation <= crestElevation)
			{
				throw new Exception("Headwater Elevation must be above Crest Elevation.");
			}
			if (headWaterElevation <= tailWaterElevation)
			{
				throw new Exception("Headwater Elevation must be above Tailwater Elevation.");
			}

			double headWaterHeightAboveCrest = CalculateHeadwaterHeightAboveCrest(headWaterElevation, crestElevation);
			double shouldBeLength  = discharge/(weirCoefficient * FactorHGroup(headWaterHeightAboveCrest, 1.5));
			double tailwaterFactor = CalculateTailwaterFactor(tailWaterElevation, headWaterElevation, crestElevation, 1.5);

			return shouldBeLength/tailwaterFactor;
		}

		# region Geometric Elements

		/// <summary>
		/// A rectangle of height H over the crest plus two side triangles, each H * 0.25H / 2 =
		/// H²/8. Example: H 2 and L 3 give 1 + 6 = 7.
		/// </summary>
		public override double CalculateFlowArea(double headWaterHeightAboveCrest, double crestLength)
		{
			if (crestLength <= 0)
			{
				throw new Exception("Crest Length must be greater than zero.");
			}
			double sectionAreaBeneathCrest = (Math.Pow(headWaterHeightAboveCrest, 2)/8)*2;
			double areaAboveCrestAssumingRectangle = headWaterHeightAboveCrest * crestLength;

			return sectionAreaBeneathCrest + areaAboveCrestAssumingRectangle;
		}

		/// <summary>
		/// Each sloped side has length H * sqrt(1 + 0.25²), about 1.0308 H, so H 2 and L 3 give
		/// about 7.12.
		/// </summary>
		public double CalculateWettedPerimeter(double headWaterHeightAboveCrest, double crestLength)
		{
			if (crestLength <= 0)
			{
				throw new Exception("Crest Length must be greater than zero.");
			}
			return 2 * Math.Sqrt(0.25 * .25 + 1) * headWaterHeightAboveCrest + crestLength;
		}

		/// <summary>
		/// The surface width grows by 0.25 H on each side, so H 2 and L 3 give 4.
		/// </summary>
		public double CalculateTopWidth(double headWaterHeightAboveCrest, double crestLength)
		{
			if (crestLength <= 0)
			{
				throw new Exception("Crest Length must be greater than zero.");
			}
			return .25 * headWaterHeightAboveCrest * 2 + crestLength;
		}
		
		#endregion // Geometric Elements
		#endregion// Public Methods
	}

	/// <summary>
	/// Residual for the headwater elevation: discharge at the trial headwater minus the target. It
	/// is zero at the solution and equals minus the target while the trial is at or below the
	/// crest.
	/// </summary>
	public class CipollettiHeadwaterElevationFunction : IOneDimensionalFunction
	{
		private double m_WeirCoefficient;
		private double m_Discharge;
		private double m_CrestLength;
		private double m_TailwaterElevation;
		private double m_CrestElevation;

		private SharpCrestedCipollettiWeirElement m_SharpCrestedCipollettiWeirElement;

		public CipollettiHeadwaterElevationFunction(double weirCoefficient, double discharge, double crestLength, double crestElevation, double tailWaterElevation)
		{
			m_SharpCrestedCipollettiWeirElement = new SharpCrestedCipollettiWeirElement();
			m_WeirCoefficient = weirCoefficient;
			m_Discharge = discharge;
			m_CrestLength = crestLength;
			m_CrestElevation = crestElevation;
			m_TailwaterElevation = tailWaterElevation;
		}
		
		public double FGivenX(double headWaterElevation)
		{
			return m_SharpCrestedCipollettiWeirElement.CalculateDischarge(m_WeirCoefficient, m_CrestLength, headWaterElevation, m_CrestElevation, m_TailwaterElevation) - m_Discharge;
		}
	}
	/// <summary>
	/// Residual for the crest elevation with the headwater fixed; a trial crest at or above the
	/// headwater gives 0 discharge and a residual of minus the target.
	/// </summary>
	public class CipollettiCrestElevationFunction : IOneDimensionalFunction
	{
		private double m_WeirCoefficient;
		private double m_Discharge;
		private double m_CrestLength;
		private double m_TailwaterElevation;
		private double m_headWaterElevation;
		
		private SharpCrestedCipollettiWeirElement m_SharpCrestedCipollettiWeirElement;
		
		public CipollettiCrestElevationFunction(double weirCoefficient, double discharge, double crestLength, double headWaterElevation, double tailWaterElevation)
		{
			m_SharpCrestedCipollettiWeirElement = new SharpCrestedCipollettiWeirElement();
			m_WeirCoefficient = weirCoefficient;
			m_Discharge = discharge;
			m_CrestLength = crestLength;
			m_headWaterElevation = headWaterElevation;
			m_TailwaterElevation = tailWaterElevation;
		}
		
		public double FGivenX(double crestElevation)
		{
			return m_SharpCrestedCipollettiWeirElement.CalculateDischarge(m_WeirCoefficient, m_CrestLength, m_headWaterElevation, crestElevation, m_TailwaterElevation) - m_Discharge;
		}
	}
}
