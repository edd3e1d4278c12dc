using System;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	public interface IGraphFieldDefinition : IFieldDefinition
	{
		AxisType AxisType { get;set;}
		/// <summary>
		/// Values depend on the series, so one definition serves several series.
		/// </summary>
		Object GetValueAt(int position, IGraphSeriesModel graphSeriesModel);
		Array GetValues(IGraphSeriesModel graphSeriesModel);
	}
}
