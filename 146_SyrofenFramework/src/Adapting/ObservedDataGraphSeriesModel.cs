/*
 * Ties a series with id 0 to an observed data element. ShowSeriesAsLine reads through to the
 * element on each call, so it follows the element's current state. SeriesTypeChanged is a plain
 * flag that starts false and is set by callers.
 */
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.Adapting
{
    /// <summary>
	/// Summary description for ObservedDataGraphSeriesModel.
	/// </summary>
	public class ObservedDataGraphSeriesModel : GraphSeriesModelBase
    {
        private ObservedDataElement m_observedDataElement;
        private bool m_seriesTypeChanged;

        /// <summary>
		/// Constructor.
		/// </summary>
        public ObservedDataGraphSeriesModel(ObservedDataElement observedDataElement, string label, ChartType chartType, IGraphFieldDefinition[] fieldDefinitions)
			: base(0, label, chartType, fieldDefinitions)
		{
            m_observedDataElement = observedDataElement;
		}

        public ObservedDataElement  ObservedDataElement
        {
            get
            {
                return m_observedDataElement;
            }
        }

        public bool ShowSeriesAsLine
        {
            get
            {
                // Throws NullReferenceException if the series was built with a null element.
                return ObservedDataElement.ShowSeriesAsLine;
            }
        }

        public bool SeriesTypeChanged
        {
            get { return m_seriesTypeChanged; }
            set { m_seriesTypeChanged = value; }
        }
	}
}
