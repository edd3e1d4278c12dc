namespace Syrofen.Hydraulics.InletElements
{
	public class InletInSagBase : ComboInletBase
	{
		/// <summary>
		/// Ratio of the opening area of the grates where area at 12.7 mm (i.e. sharp edged) aperture height or less 
		/// corresponds to 100% with no loss due to aperture height.
		/// </summary>
		/// <param name="aGrateType"></param>
		/// <returns></returns>
		protected virtual double OpeningRatioForGrateType(int aGrateType)
		{
			switch (aGrateType)
			{
				case (int)GrateType.P50_MM:
					return 0.90;
				case (int)GrateType.P30_MM:
					return 0.6;
				case (int)GrateType.RETICULINE:
					return 0.35;
				case (int)GrateType.CURVED_VANE:
				case (int)GrateType.FORTYFIVE_DEGREE_TILT_BAR:
				case (int)GrateType.THIRTY_DEGREE_TILT_BAR:
					return 0.34;
				case (int)GrateType.P50_MM_X_100_MM:
					return 0.80;
				default:
					return 0.0;
			}
		}
	}
}
