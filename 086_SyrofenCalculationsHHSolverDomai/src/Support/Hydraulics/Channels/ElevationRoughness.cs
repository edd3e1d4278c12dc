/*
 * Stores a ManningsN value for an irregular channel at a given depth and bank type, plus an
 * Interpolate value held as a double. All four values come from the constructor and have public
 * setters.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.Channels
{
	public class ElevationRoughness : IElevationRoughness
	{
		// ************************************************************************
		#region Constructors

		public ElevationRoughness(IrregularChannelBankType bankType, double depth, double manningsn, double interpolate)
		{
			BankType = bankType;
			Depth = depth;
			ManningsN = manningsn;
			Interpolate = interpolate;
		}

		#endregion

		#region IElevationRoughness Members

		public IrregularChannelBankType BankType { get; set; }
		public double Depth { get; set; }
		public double ManningsN { get; set; }
		public double Interpolate { get; set; }

		#endregion
	}
}
