/*
 * Carries the details of a graph or table refresh to listeners in one of two shapes, chosen by the
 * constructor: an IDF collection with its duration and intensity unit indexes, or a graph model.
 * Properties not set by the chosen constructor keep their defaults, so a listener must check which
 * shape it received.
 */
using System;

using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewer.Support.StormEvents
{
    /// <summary>
    /// Contains information about a graph / table being refreshed.
    /// </summary>
    public class GraphRefreshedEventArgs : EventArgs
    {
        private IIDFCollectionFieldListManager m_idfCollection;
        private bool m_boolRefreshNode;
        private UnitConversionManager.UnitIndex m_durationUnitIndex;
        private UnitConversionManager.UnitIndex m_intensityUnitIndex;
        private IGraphModel m_graphModel;

        /// <summary>
        /// Initializes a new instance of the GraphRefreshedEventArgs class.
        /// </summary>
        public GraphRefreshedEventArgs(IIDFCollectionFieldListManager idfCollection, bool refreshNode,
            UnitConversionManager.UnitIndex durationUnitIndex,
            UnitConversionManager.UnitIndex intensityUnitIndex)
        {
            m_durationUnitIndex = durationUnitIndex;
            m_intensityUnitIndex = intensityUnitIndex;
            m_idfCollection = idfCollection;

            m_boolRefreshNode = refreshNode;
        }

        /// <summary>
        /// This form leaves IDFCollection null and both unit indexes at the enum's default value.
        /// </summary>
        public GraphRefreshedEventArgs(IGraphModel graphModel, bool refreshNode)
        {
            m_graphModel = graphModel;

            m_boolRefreshNode = refreshNode;
        }

        public IIDFCollectionFieldListManager IDFCollection
        {
            get { return m_idfCollection; }
        }

        /// <summary>
        /// Both constructors set this value, so it is the one value always available.
        /// </summary>
        public bool RefreshNode
        {
            get { return m_boolRefreshNode; }
        }

        public UnitConversionManager.UnitIndex DurationUnitIndex
        {
            get { return m_durationUnitIndex; }
        }

        public UnitConversionManager.UnitIndex IntensityUnitIndex
        {
            get { return m_intensityUnitIndex; }
        }

        /// <summary>
        /// This is null when the IDF collection constructor was used.
        /// </summary>
        public IGraphModel GraphModel
        { get { return m_graphModel; } }
    } // end public class GraphRefreshedEvent
}
