namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// The friction method of a storm-sewer scenario's gravity conduits (the calculation option
	/// HmFrictionMethod), which the gravity-derived engine (082) solves capacities with.
	/// </summary>
	public enum FrictionMethodTypeEnum
	{
		Manning,
		DarcyWeisbach,
		HazenWilliams,
		Kutter
	}

	/// <summary>
	/// How a Darcy-Weisbach friction factor is found (the calculation option DarcyFrictionFactorMethod).
	/// </summary>
	public enum DarcyFrictionFactorMethodEnum
	{
		SwameeJain,
		ColebrookWhite
	}
}
