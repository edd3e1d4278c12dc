namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// A series of a profile attribute graph: one scenario's values along the profile.
	/// </summary>
	public interface IProfileAttributeSeriesModel : IScenarioGraphSeriesModel
	{
	}
}
