/*
 * Describes a graph whose series are grouped in lists, each list keyed by a double.
 */
namespace Syrofen.Water.Forms.Support.Components.Curves
{

	#region Using Directives

	using System.Collections.Generic;

	using Syrofen.Framework.Adapting;

	#endregion

	public interface IGeneralCurveGraphModel : IGraphModel
	{
		IDictionary<double, IList<IGraphSeriesModel>> GraphSeriesMap { get; }
	}
}
