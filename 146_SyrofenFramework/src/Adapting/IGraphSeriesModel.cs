/*
 * One graph series: labelled, with a settable id and a Pair identifier, a chart type, its field
 * definitions, and a NonUnitizedLabel alongside SetLabel.
 */
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	public interface IGraphSeriesModel : ILabeled
	{
		int Id {get;set;}
		ChartType ChartType {get;}
		IGraphFieldDefinition[] FieldDefinitions {get;}
		string NonUnitizedLabel {get;}
		void SetLabel(string alabel);
		Pair Identifier {get;set;}
	}
}
