namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
	///<summary>Enumeration containing options for frontwater calculations.</summary>
	public enum FrontwaterCalculationType
	{
		FullCalculation = 0,
		OnlyFullyDeveloped_IsSimplified = 1,
		AnyNonJumpProfile_IsSimplified = 2
	}
}
