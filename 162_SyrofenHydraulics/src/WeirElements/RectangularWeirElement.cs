/*
 * Models a sharp-crested rectangular weir whose effective length shrinks by one tenth of the head
 * per end contraction, combined with the base class's head and tailwater factors. Headwater and
 * crest elevation first try a closed-form free-flow head from CalculateHeadwaterHeightAboveCrest.
 * They return that result directly when tailwater cannot affect it; otherwise they bracket the
 * unknown and run Brent root finding on a residual of computed minus target discharge. With
 * contractions the closed-form head is 0, so those cases always go to the solver. Coefficient and
 * crest length are closed-form inverses of CalculateDischarge.
 */
using System;

using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.WeirElements
{
	public class SharpCrestedRectangularWeirElement : SharpCrestedWeirElement
	{
		public SharpCrestedRectangularWeirElement()
		{
		}

		/// <summary>
		/// Example of the effective length: L 10, n 2, H 1 gives 10 - 2 * 0.1 = 9.8, which is then
		/// multiplied by C, the head factor and the tailwater factor.
		/// </summary>
		public double CalculateDischarge(double weirCoefficient, double crestLength, int numberOfContractions, double tailWaterElevation, double headWaterElevation, double crestElevation)
		{
			if (weirCoefficient <= 0)
			{
				throw new Exception("Weir Coefficient must be greater than zero.");
			}
			if (crestLength <= 0)
			{
				throw new Exception("Crest Length must be greater than zero.");
			}

			double headWaterHeightAboveCrest = headWaterElevation - crestElevation;
			if (headWaterHeightAboveCrest > 0)
			{
				double flowLength = FactorL(crestLength, headWaterHeightAboveCrest, numberOfContractions);
				double tailwaterFactor = CalculateTailwaterFactor(tailWaterElevation, headWaterElevation, crestElevation, 1.5);

				return weirCoefficient * flowLength * FactorHGroup(headWaterHeightAboveCrest, 1.5) * tailwaterFactor;
			}
			return 0.0;
		}

		public double CalculateHeadwaterElevation(double discharge, double weirCoefficient, double crestLength, int numberOfContractions, double crestElevation, double tailwaterElevation)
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

			// With contractions this head is 0, so the headwater estimate below equals the crest
			// elevation.
			double headwaterHeightAboveCrest = CalculateHeadwaterHeightAboveCrest(discharge, weirCoefficient, crestLength, numberOfContractions);
			double headwaterElevation = crestElevation + headwaterHeightAboveCrest;
			// This is zero when tailwater is at or below the crest, which is the free-flow case
			// returned directly below.
			double headwaterAboveTailwater = Math.Max(tailwaterElevation, crestElevation) - crestElevation;

			//only good if you get a result to the formula but it may not give a stable solution
			//  or a valid result. This next line helps fix this by checking if the tailwater is high
			//  enough to get the result in the right range. We use crestElevation + headwaterHeightAboveCrest
			//  to represent the high headwater that would change the prob
			if (headwaterAboveTailwater <= 0 && headwaterHeightAboveCrest > 0)
			{
				return headwaterElevation;
			}

			RootFindBrent SolutionMethod = RootFindBrent.Instance;
			RectangularHeadwaterElevationFunction HeadwaterElevationFunction = new RectangularHeadwaterElevationFunction(discharge, weirCoefficient, crestElevation, tailwaterElevation, crestLength, numberOfContractions);
			ZeroBracket BracketForZero = new ZeroBracket(HeadwaterElevationFunction);

			// The search starts at the higher of tailwater and the free-flow estimate. Without
			// contractions the top is the free-flow head plus 1 above the higher of tailwater and
			// crest.
			double minimumValue = Math.Max(tailwaterElevation, headwaterElevation);
			double maximumValue = Math.Max(tailwaterElevation, crestElevation) +  headwaterHeightAboveCrest + 1;
			if (numberOfContractions > 0)
			{
				// Discharge with contractions peaks at a head of 6 * L / n, so search up to there.
				maximumValue = Math.Max(tailwaterElevation, crestElevation) + 6 * crestLength / numberOfContractions;
			}
			BracketForZero.AssignMinMax(minimumValue, maximumValue);
			return SolutionMethod.Solve(BracketForZero, .00001);
		}

		public double CalculateCrestElevation(double discharge, double weirCoefficient, double crestLength, int numberOfContractions, double headwaterElevation, double tailwaterElevation)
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

			double headwaterHeightAboveCrest = CalculateHeadwaterHeightAboveCrest(discharge, weirCoefficient, crestLength, numberOfContractions);
			// This is the crest that passes the discharge in free flow; with contractions the head
			// is 0, so it equals the headwater and the shortcut is never taken.
			double minCrestElevation = headwaterElevation - headwaterHeightAboveCrest;

			//only good if you get a result to the formula but it may not give a stable solution
			//  or a valid result. This next if statement helps fix this by checking if the tailwater is high
			//  the crest elevation to be in the valid range
			if (minCrestElevation >= tailwaterElevation && headwaterHeightAboveCrest > 0)
			{
				return minCrestElevation;
			}

			RootFindBrent SolutionMethod = RootFindBrent.Instance;
			// The lower bound is 10 below tailwater, raised with contractions. Example: headwater
			// 10, L 3, n 2 gives minCrestElevation 10 and max(tw - 10, 10 - 9) = 1.
			double minimumValue = tailwaterElevation - 10;
			if(numberOfContractions != 0)
			{
				minimumValue = Math.Max(minimumValue, minCrestElevation - 6 * crestLength / numberOfContractions);
			}
			double maximumValue = minCrestElevation;
			CrestElevationFunction2 CrestElevationFunction = new CrestElevationFunction2(discharge, weirCoefficient, headwaterElevation, tailwaterElevation, crestLength, numberOfContractions);
			ZeroBracket BracketForZero = new ZeroBracket(CrestElevationFunction);
			BracketForZero.AssignMinMax(minimumValue, maximumValue);
			return SolutionMethod.Solve(BracketForZero, .00001);
		}

		/// <summary>
		/// Inverse of CalculateDischarge using the contracted length: C = Q / (FactorL * head
		/// factor * tailwater factor).
		/// </summary>
		public double CalculateWeirCoefficient(double discharge, double crestLength, double headWaterElevation, double crestElevation, double tailWaterElevation, int numberOfContractions)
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
			double headWaterHeightAboveCrest = headWaterElevation - crestElevation;
			if (headWaterHeightAboveCrest > 0)
			{
				double tailwaterFactor = CalculateTailwaterFactor(tailWaterElevation, headWaterElevation, crestElevation, 1.5);
				double hGroupFactor = FactorHGroup(headWaterHeightAboveCrest, 1.5);
				double flowLength = FactorL(crestLength, headWaterHeightAboveCrest, numberOfContractions);
				double shouldBeDischarge = discharge/(flowLength * hGroupFactor);
				Coefficient = shouldBeDischarge/tailwaterFactor;
			}
			return Coefficient;
		}

		public double CalculateCrestLength(double discharge, double weirCoefficient, double headWaterElevation, double crestElevation, double tailWaterElevation, int numberOfContractions)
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
			double shouldBeLength = discharge/(weirCoefficient * FactorHGroup(headWaterHeightAboveCrest, 1.5));
			double tailwaterFactor = CalculateTailwaterFactor(tailWaterElevation, headWaterElevation, crestElevation, 1.5);

			// Adds back the n * H / 10 that FactorL removes, so the returned length yields the
			// effective length the discharge needs; for example n 2 and H 1 add 0.2.
			return numberOfContractions * (headWaterHeightAboveCrest/10) + shouldBeLength/tailwaterFactor;
		}

		/// <summary>
		/// Virtual. Returns 0 when there are contractions, which makes callers skip the free-flow
		/// shortcut and search instead; otherwise it defers to the inherited three-argument
		/// overload.
		/// </summary>
		public virtual double CalculateHeadwaterHeightAboveCrest(double discharge, double weirCoefficient, double crestLength, int numberOfContractions)
		{
			if (numberOfContractions > 0)
			{
				return 0;
			}
			return CalculateHeadwaterHeightAboveCrest(discharge, weirCoefficient, crestLength);
		}


		# region Geometric Elements
		
		/// <summary>
		/// Rectangular section: two sides of height H plus the crest, with no input checks.
		/// </summary>
		public double CalculateWettedPerimeter(double headWaterHeightAboveCrest, double crestLength)
		{
			return 2 * headWaterHeightAboveCrest + crestLength;
		}
		
		public double CalculateTopWidth(double crestLength)
		{
			return crestLength;
		}
		
		#endregion // Geometric Elements
		
		#region private methods
		
		/// <summary>
		/// The floor at zero stops many contractions or a high head from giving a negative length;
		/// for example L 1, n 2, H 6 gives max(-0.2, 0) = 0.
		/// </summary>
		private double FactorL(double crestLength, double headWaterHeightAboveCrest, int numberOfContractions)
		{
			return Math.Max(crestLength - numberOfContractions * (headWaterHeightAboveCrest/10), 0.0);
		}
		
		#endregion // private methods
	}
	
	/// <summary>
	/// Residual for the headwater elevation with contractions and tailwater included; zero where
	/// CalculateDischarge matches the target discharge.
	/// </summary>
	public class RectangularHeadwaterElevationFunction : IOneDimensionalFunction
	{
		private SharpCrestedRectangularWeirElement m_WeirElement;
		
		private double m_Discharge;
		private double m_WeirCoefficient;
		private double m_CrestElevation;
		private double m_TailwaterElevation;
		private double m_CrestLength;
		private int m_NumberOfContractions;
		
		public RectangularHeadwaterElevationFunction(double discharge, double weirCoefficient, double crestElevation, double tailWaterElevation, double crestLength, int numberOfContractions)
		{
			m_WeirElement = new SharpCrestedRectangularWeirElement();
			m_Discharge = discharge;
			m_WeirCoefficient = weirCoefficient;
			m_CrestElevation = crestElevation;
			m_TailwaterElevation = tailWaterElevation;
			m_CrestLength = crestLength;
			m_NumberOfContractions = numberOfContractions;
		}
		
		public double FGivenX(double headWaterElevation)
		{
			return m_WeirElement.CalculateDischarge(m_WeirCoefficient, m_CrestLength, m_NumberOfContractions, m_TailwaterElevation, headWaterElevation, m_CrestElevation) - m_Discharge;
		}
	}
}
