/*
 * Describes an area series with id 0 and records whether it has stairs. The flag is fixed at
 * construction and is read-only afterwards through HasStairs.
 */
namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// AreaGraphSeriesModel.
	/// </summary>
	public class AreaGraphSeriesModel : GraphSeriesModelBase
	{
		private bool m_hasStairs;

		/// <summary>
		/// Constructor.
		/// </summary>
		public AreaGraphSeriesModel(string label, ChartType chartType, IGraphFieldDefinition[] fieldDefinitions, bool hasStairs) 
			: base(0, label, chartType, fieldDefinitions)
		{
			m_hasStairs = hasStairs;
		}

		public bool HasStairs
		{
			get
			{
				return m_hasStairs;
			}
		}

	}
}
