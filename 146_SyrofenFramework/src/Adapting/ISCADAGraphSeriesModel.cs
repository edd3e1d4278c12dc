/*
 * SCADA graph series that can also fill sparkline x and y arrays. It exposes its unitized field,
 * its numeric formatter and its AtField.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Adapting
{
	public interface ISCADAGraphSeriesModel : IGraphSeriesModelEx
	{
		void GetGraphSeriesValuesSparkline(IGraphFieldDefinition fdX, IGraphFieldDefinition fdY, out double[] xValues, out double[] yValues);
		IUnitizedField Field {get;}
		NumericFormatter Formatter {get;}
		IField AtField {get;}
	}
}
