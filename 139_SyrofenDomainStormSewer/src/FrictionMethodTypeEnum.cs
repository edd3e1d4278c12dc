namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// The friction method of a storm-sewer scenario's gravity conduits (the calculation option
	/// HmFrictionMethod), which the gravity-derived engine (082) solves capacities with; numbered as
	/// HmFrictionMethodEnum and the dynamic engine's friction methods number them.
	/// </summary>
	public enum FrictionMethodTypeEnum
	{
		Manning,
		HazenWilliams,
		DarcyWeisbach,
		Kutter,
		// Methods 204's scenario comparison tells apart.
		KozenyCarman = 20401,
		ColebrookWhite = 20402
	}
}
