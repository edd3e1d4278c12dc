/*
 * A list element holding a sparkline range as two doubles, Min and Max, both 0.0 until set. The
 * Min and Max fields read and write these through the manager.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.Mapping.Forms
{
    public class SparklineMinMax : ElementListManagerElementBase
    {
        #region Fields

        double m_min;
        double m_max;
        object m_compareValue = 0.0;

        #endregion Fields

        public SparklineMinMax(int id, IElementListManager manager) : base(id, manager) { }

        #region Properties

        /// <summary>
        /// The cast throws if the element belongs to a manager other than a
        /// SparklineDefinitionManager.
        /// </summary>
        public SparklineDefinitionManager SparklineDefinitionManager
        {
            get { return (SparklineDefinitionManager)m_manager; }
        }

        #region IEditLabeled implementation

        /// <summary>
        /// Label always reads null and any assigned value is dropped.
        /// </summary>
        public override string Label
        {
            get { return null; }
            set { }
        }
        #endregion

        public double Min
        {
            get { return m_min; }
            set { m_min = value; }
        }

        public double Max
        {
            get { return m_max; }
            set { m_max = value; }
        }
        #endregion Properties        
    }
}
