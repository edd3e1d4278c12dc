namespace Syrofen.Calculations.StormSewer.Support
{
	/// <summary>
	/// Written for the build from its caller (090's storm-sewer network loader): the id a numerical
	/// engine's notification takes in place of an element type, for the warning raised while the
	/// RENDATIA computation is set up (too many hydrograph ordinates).
	/// </summary>
	public enum NumericalEngineErrorId
	{
		ShowWarningInRENDATIACompute = 1
	}
}
