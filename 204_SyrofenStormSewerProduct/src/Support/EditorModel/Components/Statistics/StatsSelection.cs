using System;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Components.Statistics
{
    /// <summary>
    /// Holds the user's choices for one statistics run; it only stores values and performs no
    /// validation.
    /// </summary>
    public class StatsSelection
    {
        #region Instance Variables

		/// <summary>
		/// Number uniquly identifies a simulation result id
		/// </summary>
        private int m_id;

		/// <summary>
		/// ObjectType enum value identifies what type of object we are
		/// running the statistics on
		/// </summary>
        private ObjectCategoryEnum m_objectType;

		/// <summary>
		/// Variable Type (CB_VariableType.SelectedItem) indicates what
		/// variable we are running statistics on
		/// </summary>
        private int m_variableType;

		/// <summary>
		/// Minimum difference between subsequent flow values of a storm e.g.
		/// flows under this value will not be taken into
		/// consideration for event separation.
		/// </summary>
		private double m_minEventDelta;

		/// <summary>
		/// The lower bound of the event.
		/// </summary>
		private double m_minEventValue;

		/// <summary>
		/// Minimum volume threshold of an event.
		/// </summary>
		private double m_minEventVolume;

		/// <summary>
		/// This is the plot position parameter for the given plot method.
		/// All plot methods have a paramter except for standard and symetrical.
		/// </summary>
        private double m_plotParameter;

		/// <summary>
		/// TimePeriod enum value indicating what time period the results
		/// should be displayed for.
		/// </summary>
        private EventTimePeriodEnum m_timePeriod;

		/// <summary>
		/// plotPosition enum value indicates what plotting position method will
		/// be used to conduct the event statistics
		/// </summary>
		private PlotPositionEnum m_plotPosition;

		/// <summary>
		/// statsType enum value indicates what type of statistis to run
		/// </summary>
        private StatisticMethodEnum m_statsType;

		/// <summary>
		/// Object variable index
		/// </summary>
        private int m_varIndex;

		/// <summary>
		/// Index of the flow variable of the object e.g. Junction flow variable index.
		/// Used to exclude negitive flow for inflow statistics.
		/// </summary>
        private int m_flowVaribleIndex;

		/// <summary>
		/// Is selected variable a qual parameter
		/// </summary>
        private bool m_isQualParam;

		/// <summary>
		/// Is the selected variable a Rainfall variable
		/// </summary>
		private bool m_isRainParam;

        #endregion

        #region constructors
        /// <summary>
        /// All fields start at their defaults (zero, false, first enum member) until the caller
        /// assigns them.
        /// </summary>
        public StatsSelection()
        {
        }
        #endregion

        #region Properties

        /// <summary>
		/// Number uniquely identifies a simulation result id
		/// </summary>
		public int ID
		{
            get { return m_id; }
            set { m_id = value; }
        }

		/// <summary>
		/// ObjectType enum value identifies what type of object we are
		/// running the statistics on
		/// </summary>
        public ObjectCategoryEnum ObjectType
        {
            get { return m_objectType; }
            set { m_objectType = value; }
        }

		/// <summary>
		/// Variable Type (CB_VariableType.SelectedItem) indicates what
		/// variable we are running statistics on
		/// </summary>
        public int VariableType
        {
            // The stored value is an int even though the summary describes it as the selected item
            // of a combo box.
            get { return m_variableType; }
            set { m_variableType = value; }
        }

		/// <summary>
		/// Minimum difference between subsequent flow values of a storm e.g.
		/// flows under this value will not be taken into
		/// consideration for event separation.
		/// </summary>
		public double MinEventDelta
		{
			// The setter accepts any value, including zero or negative, so checking the threshold
			// is left to the caller.
			get { return m_minEventDelta; }
			set { m_minEventDelta = value; }
		}

		/// <summary>
		/// The lower bound of the event.
		/// </summary>
		public double MinEventValue
		{
			get { return m_minEventValue; }
			set { m_minEventValue = value; }
		}

		/// <summary>
		/// Minimum volume threshold of an event.
		/// </summary>
		public double MinEventVolume
		{
			get { return m_minEventVolume; }
			set { m_minEventVolume = value; }
		}

		/// <summary>
		/// This is the plot position parameter for the given plot method.
		/// All plot methods have a paramter except for standard and symetrical.
		/// </summary>
        public double PlotParameter
        {
            get { return m_plotParameter; }
            // The setter does not check this against PlotPosition; a value is still stored for
            // methods that take no parameter.
            set { m_plotParameter = value; }
        }

		/// <summary>
		/// TimePeriod enum value indicating what time period the results
		/// should be displayed for.
		/// </summary>
        public EventTimePeriodEnum TimePeriod
        {
            get { return m_timePeriod; }
            set { m_timePeriod = value; }
        }

		/// <summary>
		/// plotPosition enum value indicates what plotting position method will
		/// be used to conduct the event statistics
		/// </summary>
		public PlotPositionEnum PlotPosition
		{
			get { return m_plotPosition; }
			set { m_plotPosition = value; }
		}

		/// <summary>
		/// statsType enum value indicates what type of statistis to run
		/// </summary>
        public StatisticMethodEnum StatsType
        {
            get { return m_statsType; }
            set { m_statsType = value; }
        }

		/// <summary>
		/// Object variable index
		/// </summary>
        public int VarIndex
        {
            // VarIndex and FlowVaribleIndex are separate values so that flow can be tested even
            // when the chosen variable is not flow.
            get { return m_varIndex; }
            set { m_varIndex = value; }
        }

		/// <summary>
		/// Index of the flow variable of the object e.g. Junction flow variable index.
		/// Used to exclude negitive flow for inflow statistics.
		/// </summary>
        public int FlowVaribleIndex
        {
            // Only meaningful together with ObjectType; nothing here checks that the index belongs
            // to that object type.
            get { return m_flowVaribleIndex; }
            set { m_flowVaribleIndex = value; }
        }

		/// <summary>
		/// Is selected variable a qual parameter
		/// </summary>
        public bool IsQualParam
        {
            get { return m_isQualParam; }
            set { m_isQualParam = value; }
        }

		/// <summary>
		/// Is the selected variable a Rainfall variable
		/// </summary>
		public bool IsRainParam
		{
			get { return m_isRainParam; }
			set { m_isRainParam = value; }
		}

        #endregion
    }
}
