namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters
{
	// Choices of older models' fields that the SUDA and UK updaters read and write, which no
	// enumeration of this program's data sets holds.

	/// <summary>
	/// The SCS runoff methods of a catchment's RunoffMethodType in a SUDA model.
	/// </summary>
	public enum RunoffMethodType
	{
		SCSVelocity,
		SCSTParams,
		SCSNVelocity
	}

	/// <summary>
	/// The SCS method choices of a converted UK catchment's RunoffMethodType.
	/// </summary>
	public static class ScsMethodType
	{
		public const int None = 0;
		public const int NaturalWatershed = 1;
	}

	/// <summary>
	/// The UK model's rainfall choices; its SCS methods have values of their own, apart from those
	/// of ScsMethodType, since the updater maps both into one choice map.
	/// </summary>
	public static class Rainfall
	{
		public enum SoilConservationServiceMethodType
		{
			ScsDeveloped = 2,
			ScsNaturalWatershed = 3
		}
	}

	/// <summary>
	/// The kerb and grating inlets of a UK catalog inlet's InletType.
	/// </summary>
	public enum UKInletType
	{
		InletType_KerbUK,
		InletType_GratingUK
	}
}
