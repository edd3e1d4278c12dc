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
				case (int)GrateType.P_1_7_8BAR:
					return 0.90;
				case (int)GrateType.P_1_BAR:
					return 0.6;
				case (int)GrateType.P_1_8TH_BAR:
					return 0.35;
				case (int)GrateType.CURVED_VANE:
				case (int)GrateType.TILTED_BAR:
					return 0.34;
				case (int)GrateType.TILTED_V_GATHER_RIGHT:
				case (int)GrateType.TILTED_V_GATHER_LEFT:
					return 0.80;
				default:
					return 0.0;
			}
		}
	}
}
