/*
 * Series that fills x and y arrays for a chosen pair of fields.
 */
namespace Syrofen.Framework.Adapting
{
	public interface IGraphSeriesModelEx : IGraphSeriesModel
	{
		void GetGraphSeriesValues(IGraphFieldDefinition fdX, IGraphFieldDefinition fdY, out double[] xValues, out double[] yvalues);
	}
}
