using Syrofen.Domain;

namespace Syrofen.Idaho
{
	/// <summary>
	/// The alternative type ids of a water data set that the EPANET import and export look their
	/// element fields up by.
	/// </summary>
	public static class WaterDataExchangeConstants
	{
		public const int kPhysical = (int)AlternativeType.PhysicalAlternative;
		public const int kInitialSettings = (int)AlternativeType.InitialSettingsAlternative;
	}
}
