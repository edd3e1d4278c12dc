/*
 * Applies the plain weir equation Q = C * L * H^1.5 and its two algebraic inverses for coefficient
 * and crest length, plus the wetted perimeter and top width of a rectangular section. No root
 * finding is used. Unlike the broad-crested element, a zero or negative head throws here instead
 * of giving zero discharge.
 */
using System;

namespace Syrofen.Hydraulics.WeirElements
{
	public class GenericWeirElement : WeirElementBase
	{
		public GenericWeirElement()
		{
		}
		
		public double CalculateDischarge(double weirCoefficient, double crestLength, double headWaterHeightAboveCrest)
		{
			if (weirCoefficient <= 0)
			{
				throw new Exception("Weir Coefficient must be greater than zero.");
			}
			if (crestLength <= 0)
			{
				throw new Exception("Crest Length must be greater than zero.");
			}
			if (headWaterHeightAboveCrest <= 0)
			{
				throw new Exception("Headwater Elevation must be above Crest Elevation.");
			}
			return weirCoefficient * crestLength * Math.Pow(headWaterHeightAboveCrest, 1.5);
		}

		/// <summary>
		/// Example: Q 240, L 10, H 4 gives 240 / (10 * 8) = 3.
		/// </summary>
		public double CalculateWeirCoefficient(double discharge, double crestLength, double headWaterHeightAboveCrest)
		{
			if (headWaterHeightAboveCrest <= 0)
			{
				throw new Exception("Headwater Elevation must be above Crest Elevation.");
			}
			if (discharge <= 0)
			{
				throw new Exception("Discharge must be greater than zero.");
			}
			if (crestLength <= 0)
			{
				throw new Exception("Crest Length must be greater than zero.");
			}
			return discharge/(crestLength * Math.Pow(headWaterHeightAboveCrest, 1.5));
		}
		
		/// <summary>
		/// The head is not validated here; it must be positive for a finite length. Example: Q 240,
		/// C 3, H 4 gives 10.
		/// </summary>
		public double CalculateCrestLength(double discharge, double weirCoefficient, double headWaterHeightAboveCrest)
		{
			if (discharge <= 0)
			{
				throw new Exception("Discharge must be greater than zero.");
			}
			if (weirCoefficient <= 0)
			{
				throw new Exception("Weir Coefficient must be greater than zero.");
			}
			return discharge/(weirCoefficient * Math.Pow(headWaterHeightAboveCrest, 1.5));
		}

		/// <summary>
		/// Takes elevations rather than head and returns L + 2 * (headwater - crest); for example L
		/// 10 with 2 of head gives 14.
		/// </summary>
		public double CalculateWettedPerimeter(double headWaterElevation, double crestElevation, double crestLength)
		{
			if (crestLength <= 0)
			{
				throw new Exception("Crest Length must be greater than zero.");
			}
			if (headWaterElevation <= crestElevation)
			{
				throw new Exception("Headwater Elevation must be above Crest Elevation.");
			}
			return crestLength + 2 * (headWaterElevation - crestElevation);
		}

		public double CalculateTopWidth(double aCrestLength)
		{
			if (aCrestLength <= 0)
			{
				throw new Exception("Crest Length must be greater than zero.");
			}
			return aCrestLength;
		}
	}
}
