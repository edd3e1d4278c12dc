using System;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	public interface IGraphFieldDefinition : IFieldDefinition
	{
		AxisType AxisType { get;set;}
		// The graph tables (202) name each series' field by setting its label.
		new string Label { get;set;}
		/// <summary>
		/// Values depend on the series, so one definition serves several series.
		/// </summary>
		Object GetValueAt(int position, IGraphSeriesModel graphSeriesModel);
		Array GetValues(IGraphSeriesModel graphSeriesModel);
	}
}
