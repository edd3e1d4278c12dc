/*
 * Holds the settings for one post-calculation job: the target element IDs, the start and stop
 * time-step indices, the statistic to compute, the operation to apply, the input and output
 * fields, and the scenario. PostCalculationProcessorEngine reads these settings through StartTime,
 * StopTime, GetStatisticType, GetOperation, InputField, OutputField and ElementIDs. The data set
 * is never stored; each access calls the delegate passed to the constructor, and the constructor
 * already calls it once to read the active scenario. The selected-elements manager is built on
 * first use from the current IDs and data set, and LoadIDs drops it so that the next access
 * rebuilds it.
 */
using Syrofen.Support.Support;
using Syrofen.Framework;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Manager;

namespace Syrofen.Mapping.Support
{
	public class PostCalculationProcessorElement 
	{
		#region Sub types
        /// <summary>
        /// Chooses which statistic the engine computes over the time window; None, and any value
        /// outside this list, make the engine return the first usable value in the window.
        /// </summary>
        public enum PostCalculationProcessorStatisticType
        {
            None = 0,
            Maximum = 1,
            Minimum = 2,
            SimpleMean = 3,
            TimeWeightedMean = 4,
            Sum = 5,
            StandardDeviation = 6
        }
        /// <summary>
        /// Chooses how the computed statistic is combined with the output field's current value;
        /// Set ignores the current value.
        /// </summary>
        public enum PostCalculationProcessorOperation
        {
            Set = 0,
            Add = 1,
            Subtract = 2,
            Multiply = 3,
            Divide = 4 
        }
		#endregion

        public const int DEFAULT_START_TIME = 0; //1st time step.
        public const int DEFAULT_STOP_TIME = 0; //1st time step.

        /// <summary>
        /// Matches the initial value of m_statisticType, so a new element starts with a
        /// time-weighted mean.
        /// </summary>
        public const PostCalculationProcessorStatisticType DEFAULT_STATISTIC_TYPE = PostCalculationProcessorStatisticType.TimeWeightedMean;
        public const PostCalculationProcessorOperation DEFAULT_OPERATION = PostCalculationProcessorOperation.Set; 

        private string m_label = string.Empty;

        /// <summary>
        /// Start and stop are indices into the time-step array, not seconds; the engine rejects
        /// negative values and a start greater than the stop.
        /// </summary>
        private int m_startTime = 0;
        private int m_stopTime = 0;  

        private PostCalculationProcessorStatisticType m_statisticType = PostCalculationProcessorStatisticType.TimeWeightedMean;

        /// <summary>
        /// Replaced wholesale by LoadIDs or the ElementIDs setter, never edited in place here.
        /// </summary>
        private HmIDCollection m_elementIds = new HmIDCollection();
        private IField m_inputField; //this field needs to be a time-variant result field.
        private int m_inputFieldIndex;

        private IField m_outputField; //this field needs to be a domain-element field.
        private int m_outputFieldIndex;
        
        private PostCalculationProcessorOperation m_operation = PostCalculationProcessorOperation.Set;

        /// <summary>
        /// Built lazily from ElementIDs and the data set, and cleared by LoadIDs so that it never
        /// outlives the ID list it was built from.
        /// </summary>
        private PostCalculationProcessorSelectedElementsManager m_postCalculationProcessorSelectedElementsManager = null;
        private GetDomainDataSetDelegate m_getDomainDataSetDelegate;

        private int m_scenarioID;

        /// <summary>
        /// The delegate must already return a data set with a scenario manager, because the active
        /// scenario ID is read through it before the constructor returns.
        /// </summary>
        public PostCalculationProcessorElement(GetDomainDataSetDelegate getDomainDataSetDelegate)
        {
            m_getDomainDataSetDelegate = getDomainDataSetDelegate;

            // Marks the element as not yet saved; nothing in this class clears the flag.
            this.IsNew = true;

            // Starts empty; only ScenarioID is set from the active scenario.
            this.ScenarioIDs = new HmIDCollection();
            this.ScenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;
        }

        #region Public Properties
        public string Label
        {
            get { return m_label; }
            set { m_label = value; }
        }

        public int StartTime
		{
			get { return m_startTime; }
			set { m_startTime = value; }
		}

        public int StopTime
		{
			get { return m_stopTime; }
			set { m_stopTime = value; }
		}

        /// <summary>
        /// Exposed as an int and cast without a range check, so any integer is stored; the engine
        /// treats values it does not list as None.
        /// </summary>
        public int StatisticType
        {
            get { return (int)m_statisticType; }
            set { m_statisticType = (PostCalculationProcessorStatisticType)value; }
        }

        public IField InputField
		{
			get { return m_inputField; }
			set { m_inputField = value; }
		}

        public int InputFieldIndex
		{
			get { return m_inputFieldIndex; }
			set { m_inputFieldIndex = value; }
		}

        public IField OutputField
		{
			get { return m_outputField; }
			set { m_outputField = value; }
		}

        public int OutputFieldIndex
		{
			get { return m_outputFieldIndex; }
			set { m_outputFieldIndex = value; }
		}
        	
        /// <summary>
        /// Cast without a range check; an unlisted value is handled like Set when the engine writes
        /// the output.
        /// </summary>
        public int Operation
        {
            get { return (int)m_operation; }
            set { m_operation = (PostCalculationProcessorOperation)value; }
        }

        /// <summary>
        /// The first read builds the manager from the IDs current at that moment; later assignments
        /// to ElementIDs do not rebuild it, only LoadIDs does.
        /// </summary>
        public PostCalculationProcessorSelectedElementsManager PostCalculationProcessorSelectedElementsManager
        {
            get 
            {
                if (m_postCalculationProcessorSelectedElementsManager == null)
                {
                    m_postCalculationProcessorSelectedElementsManager = new PostCalculationProcessorSelectedElementsManager(this.ElementIDs, this.DomainDataSet);
                }

                return m_postCalculationProcessorSelectedElementsManager;
            }
        }

        public HmIDCollection ElementIDs
		{
			get { return m_elementIds; }
			set 
            { 
                m_elementIds = value;
            }		
		}

        public int ScenarioID
        {
            get { return m_scenarioID; }
            set { m_scenarioID = value; }
        }

		public HmIDCollection ScenarioIDs
		{
			get;
			set;
		}

		public bool IsNew
		{
			get;
			set;
		}
		#endregion

        #region Public Methods
        public PostCalculationProcessorStatisticType GetStatisticType()
        {
            return m_statisticType;
        }

        public PostCalculationProcessorOperation GetOperation()
        {
            return this.m_operation;
        }

        /// <summary>
        /// Use this rather than the ElementIDs setter when the cached selected-elements manager
        /// must follow the new IDs.
        /// </summary>
        public void LoadIDs(HmIDCollection ids)
        {
            this.ElementIDs = ids;
            m_postCalculationProcessorSelectedElementsManager = null;
        }
        #endregion  

		#region Private Properties
		/// <summary>
		/// Calls the delegate on every read, so it always reflects whatever data set the delegate
		/// returns at that moment.
		/// </summary>
		private IDomainDataSet DomainDataSet
		{
			get { return m_getDomainDataSetDelegate(); }
		}
		#endregion		
	}
}
