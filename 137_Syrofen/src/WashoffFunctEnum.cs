/// <summary>
/// Summary description for WashoffFunctEnum.
/// </summary>
public enum WashoffFunctEnum
{
	/// <summary>
	/// Enumerated value "ExponentialFunctType".
	/// </summary>
	ExponentialFunctType = 0,
	/// <summary>
	/// Enumerated value "RatingCurveFunctType".
	/// </summary>
	RatingCurveFunctType = 1,
	/// <summary>
	/// Enumerated value "EmcFunctType".
	/// </summary>
	EmcFunctType = 2,
}
