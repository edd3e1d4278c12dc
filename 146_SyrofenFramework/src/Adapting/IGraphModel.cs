/*
 * Graph described by its field definitions and a collection of series models.
 */
namespace Syrofen.Framework.Adapting
{
	public interface IGraphModel
	{
		IGraphFieldDefinition[] FieldDefinitions {get;}
		GraphSeriesModelCollection GraphSeriesModels{get;}
	}
}
