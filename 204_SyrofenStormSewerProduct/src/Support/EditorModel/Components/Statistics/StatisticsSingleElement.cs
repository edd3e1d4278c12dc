/*
 * Holds the settings of one statistics request for a single element: which element, object,
 * variable and result to analyse, the event thresholds, plot options, time period and statistic
 * type. Every value is a plain get/set property with no validation and no link between the
 * properties.
 */
namespace Syrofen.StormSewerProduct.Support.EditorModel.Components.Statistics
{
	public class StatisticsSingleElement
	{
		private string m_label;

		private int m_id;

		private int m_resultType;

		private int m_objectType;

		private int m_variableType;

		private double m_minEventDelta;

		private double m_minEventValue;

		private double m_minEventVolume;

		private double m_plotParameter;

		private int m_timePeriod;

		private int m_plotPosition;

		private int m_statsType;

		/// <summary>
		/// Both flags start false and stay independent of the threshold values, so setting
		/// MinEventValue or MinEventVolume does not change them.
		/// </summary>
		private bool m_hasMinEventValue = false;

		private bool m_hasMinEventVolume = false;

		/// <summary>
		/// Constructor
		/// </summary>
		public StatisticsSingleElement()
		{
		}

		public string Label
		{
			get { return m_label; }
			set { m_label = value; }
		}

		public int ResultType
		{
			get { return m_resultType; }
			set { m_resultType = value; }
		}

		public int ID
		{
			get { return m_id; }
			set { m_id = value; }
		}

		/// <summary>
		/// ObjectType and VariableType are stored as plain ints, and nothing in this class checks
		/// their range.
		/// </summary>
		public int ObjectType
		{
			get { return m_objectType; }
			set { m_objectType = value; }
		}

		public int VariableType
		{
			get { return m_variableType; }
			set { m_variableType = value; }
		}

		/// <summary>
		/// This property reads and writes m_minEventDelta, so the property name and the field name
		/// differ.
		/// </summary>
		public double SeperationTime
		{
			get { return m_minEventDelta; }
			set { m_minEventDelta = value; }
		}

		public double MinEventValue
		{
			get { return m_minEventValue; }
			set { m_minEventValue = value; }
		}

		public double MinEventVolume
		{
			get { return m_minEventVolume; }
			set { m_minEventVolume = value; }
		}

		public double PlotParameter
		{
			get { return m_plotParameter; }
			set { m_plotParameter = value; }
		}

		public int TimePeriod
		{
			get { return m_timePeriod; }
			set { m_timePeriod = value; }
		}

		public int PlotPosition
		{
			get { return m_plotPosition; }
			set { m_plotPosition = value; }
		}

		public int StatsType
		{
			get { return m_statsType; }
			set { m_statsType = value; }
		}

		public bool HasMinEventValue
		{
			get { return m_hasMinEventValue; }
			set { m_hasMinEventValue = value; }
		}

		public bool HasMinEventVolume
		{
			get { return m_hasMinEventVolume; }
			set { m_hasMinEventVolume = value; }
		}
	}
}
