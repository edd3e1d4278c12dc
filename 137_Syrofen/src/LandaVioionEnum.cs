/// <summary>
/// Summary description for LandaVioionEnum.
/// </summary>
public enum LandaVioionEnum
{
	/// <summary>
	/// Enumerated value "ForwardFlowOnlyType".
	/// </summary>
	ForwardFlowOnlyType = 0,
	/// <summary>
	/// Enumerated value "ReverseFlowOnlyType".
	/// </summary>
	ReverseFlowOnlyType = 1,
	/// <summary>
	/// Enumerated value "ForwardAndReverseFlowType".
	/// </summary>
	ForwardAndReverseFlowType = 2,
}
