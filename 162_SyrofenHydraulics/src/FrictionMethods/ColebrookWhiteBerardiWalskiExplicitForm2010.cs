using System;

namespace Syrofen.Hydraulics.FrictionMethods
{
	#region ColebrookWhiteBerardiWalskiExplicitForm2010 Class

	/// <summary>
	/// Summary description for ColebrookWhiteBerardiWalskiExplicitForm2010.
	/// </summary>
	public class ColebrookWhiteBerardiWalskiExplicitForm2010 : ColeBrookWhite
	{
		#region ColebrookWhiteBerardiWalskiExplicitForm2010 Constructor

		/// <summary>
		/// Creates an ColebrookWhiteBerardiWalskiExplicitForm2010 object.
		/// </summary>
		/// <param name="IsClosed">A value indicating whether is flow is under pressure.</param>
		public ColebrookWhiteBerardiWalskiExplicitForm2010(bool IsClosed) : base(IsClosed)
		{
		}
		
		#endregion

		#region ColeBrookWhite Member Overrides
		
		/// <summary> 
		/// Solves for friction factor using the Berardi-Walski equation.
		/// </summary>
		/// <param name="roughnessCoefficient"> The roughness of the surface.</param>
		/// <param name="hydraulicRadius">The ratio of the area to wetted perimeter.</param>
		/// <param name="reynoldsNumber">The ratio of inertial forces to viscous forces.</param>
		/// <returns>Friction Factor.</returns>
		public override double SolveForFrictionFactor(double roughnessCoefficient, double hydraulicRadius, double reynoldsNumber)
		{
			double tempFrictionFactor;
			// At Reynolds 2000 or below this is the same laminar result as the base class.
			if (reynoldsNumber <= 2000.0) 
			{
				tempFrictionFactor = 64.0 / reynoldsNumber;
				return tempFrictionFactor;
			}

			// The roughness argument is divided by the equivalent diameter (four times the hydraulic
			// radius) to give relative roughness.
			double relativeRoughness = roughnessCoefficient / (4.0 * hydraulicRadius);
			double reynolds = reynoldsNumber;

			// With z at 0.0, every part1 term is a power of zero.
			double z = 0.0;
			double part1_2 = System.Math.Pow(z * reynolds, -1 * 0.1);
			double part1_4 = System.Math.Pow(z * reynolds, 1 * 0.1);
			double part1_6 = System.Math.Pow(z * reynolds, 1 * 0.5);
			double part1_8 = System.Math.Pow(z * reynolds, 1 * 0.9);
			double part1_10 = System.Math.Pow(z * reynolds, 1 * 1.1);
			double part1_12 = System.Math.Pow(z * reynolds, 1 * 1.3);
			double part2_2 = 0.76881 * System.Math.Pow(relativeRoughness, -1 * 0.1) - 0.78929;
			double part2_4 = -1 * 32.351 * System.Math.Pow(relativeRoughness, 1 * 0.1);
			double part2_6 = 243.9395 * System.Math.Pow(relativeRoughness, 1 * 0.5) + 274.0562 * System.Math.Pow(relativeRoughness, 1 * 0.7);
			double part2_8 = -1 * 1934.9751 * System.Math.Pow(relativeRoughness, 1 * 0.9) - 5100.2044 * System.Math.Pow(relativeRoughness, 1 * 1.1);
			double part2_10 = 2305.9049 * System.Math.Pow(relativeRoughness, 1 * 1.1);
			double part2_12 = 28930.5225 * System.Math.Pow(relativeRoughness, 1 * 1.5);
			double part2_14 = 10.0892 - 0.87698 * System.Math.Pow(relativeRoughness, 0.3);
			double part1 = -0.8686 * (System.Math.Log(relativeRoughness / 3.71) + part2_2 * part1_2 + part2_4 * part1_4 + part2_6 * part1_6 + part2_8 * part1_8 + part2_10 * part1_10 + part2_12 * part1_12 + part2_14);
			// The bracketed sum equals 1/sqrt(f), so squaring its reciprocal gives f.
			tempFrictionFactor = (1.0 / part1) * (1.0 / part1);
			return tempFrictionFactor;
		}

		#endregion
		
	}
	#endregion
}
