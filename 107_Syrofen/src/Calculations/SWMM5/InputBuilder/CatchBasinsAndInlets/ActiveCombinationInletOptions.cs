namespace Syrofen.Calculations.SWMM5.InputBuilder.CatchBasinsAndInlets
{
	/// <summary>
	/// The combination inlet option that the calculation options hold for inlets on grade; the inlet
	/// builder reads it and hands its number on without naming a member.
	/// </summary>
	public enum ActiveCombinationInletGradeEnum
	{
	}

	/// <summary>
	/// The combination inlet option that the calculation options hold for inlets in sag; the inlet
	/// builder reads it and hands its number on without naming a member.
	/// </summary>
	public enum ActiveCombinationInletSagEnum
	{
	}
}
