/*
 * Holds the options for drawing a sparkline: an enabled flag, optional minimum and maximum bounds
 * each with a flag saying whether it was given, a flag for showing out-of-range sparklines, a
 * scenario ID, and the graph series model with its X and Y field definitions. It stores values as
 * given and runs no checks.
 */
namespace Syrofen.Framework.Adapting
{
    public class SparklineSettings
    {
        private bool m_isEnabled;
        /// <summary>
        /// These say whether MinValue and MaxValue were supplied, because 0.0 is also their
        /// default.
        /// </summary>
        private bool m_isMinValueSpecified;
        private bool m_isMaxValueSpecified;
        private bool m_ifShowOutOfRangeSparkline;
        private double m_minValue;
        private double m_maxValue;
        /// <summary>
        /// Plain integer ID; nothing in this class gives it meaning or checks it.
        /// </summary>
        private int m_sparklineScenarioID;
        private IGraphSeriesModel m_graphSeriesModel;
        private IGraphFieldDefinition m_fdX;
        private IGraphFieldDefinition m_fdY;

        /// <summary>
        /// Defaults: disabled, bounds 0.0 and not specified, scenario 0; the graph references stay
        /// null.
        /// </summary>
        public SparklineSettings()
        {
            m_isEnabled = false;
            m_minValue = 0.0;
            m_maxValue = 0.0;
            m_isMinValueSpecified = false;
            m_isMaxValueSpecified = false;
            m_ifShowOutOfRangeSparkline = false;
            m_sparklineScenarioID = 0;

        }

        /// <summary>
        /// Sets the flags and bounds only; the scenario ID starts at 0 and the graph series model
        /// and field definitions stay null until they are assigned.
        /// </summary>
        public SparklineSettings(bool isEnabled, bool isMinValueSpecified, bool isMaxValueSpecified, bool ifShowOutOfRangeSparkline, double minValue, double maxValue)
        {
            m_isEnabled = isEnabled;
            m_isMinValueSpecified = isMinValueSpecified;
            m_isMaxValueSpecified = isMaxValueSpecified;
            m_ifShowOutOfRangeSparkline = ifShowOutOfRangeSparkline;
            m_minValue = minValue;
            m_maxValue = maxValue;
            m_sparklineScenarioID = 0;

        }

        public bool isEnabled
        {
            get { return m_isEnabled; }
            set { m_isEnabled = value; }
        }

        public bool isMinValueSpecified
        {
            get { return m_isMinValueSpecified; }
            set { m_isMinValueSpecified = value; }
        }

        public bool isMaxValueSpecified
        {
            get { return m_isMaxValueSpecified; }
            set { m_isMaxValueSpecified = value; }
        }

        public bool ifShowOutOfRangeSparkline
        {
            get { return m_ifShowOutOfRangeSparkline; }
            set { m_ifShowOutOfRangeSparkline = value; }
        }

        public int SparklineScenarioID
        {
            get { return m_sparklineScenarioID; }
            set {m_sparklineScenarioID = value;}
        }

        public double MinValue
        {
            get { return m_minValue; }
            set { m_minValue = value; }
        }

        public double MaxValue
        {
            get { return m_maxValue; }
            set { m_maxValue = value; }
        }

        public IGraphSeriesModel GraphSeriesModel
        {
            get { return m_graphSeriesModel; }
            set { m_graphSeriesModel = value; }
        }

        public IGraphFieldDefinition GraphFieldDefinitionX
        {
            get { return m_fdX; }
            set { m_fdX = value; }
        }
        
        public IGraphFieldDefinition GraphFieldDefinitionY
        {
            get { return m_fdY; }
            set { m_fdY = value; }
        }
    }
}
