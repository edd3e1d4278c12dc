namespace Syrofen.Calculations.StormSewer.Support
{
	/// <summary>
	/// The id a numerical engine's notification takes in place of an element type, for the warning
	/// raised while the RENDATIA computation is set up (too many hydrograph ordinates). Its caller is
	/// 090's storm-sewer network loader.
	/// </summary>
	public enum NumericalEngineErrorId
	{
		ShowWarningInRENDATIACompute = 1
	}
}
