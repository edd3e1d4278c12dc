/*
 * Graph series tied to a scenario id that can be set.
 */
namespace Syrofen.Framework.Adapting
{
	public interface IScenarioGraphSeriesModel : IGraphSeriesModel
	{
		int ScenarioID {get;set;}
	}
}
