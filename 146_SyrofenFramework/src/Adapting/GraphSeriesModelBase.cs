/*
 * Base for all series models. Each series holds an id, a label, a non-unitized label, a chart
 * type, field definitions and a Pair identifier. After construction, Id, ChartType, Label (through
 * SetLabel) and Identifier can change, while NonUnitizedLabel stays fixed. The shorter constructor
 * chains to the full one with an empty non-unitized label.
 */
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// GraphSeriesModelBase class definition.
	/// </summary>
	public abstract class GraphSeriesModelBase : IGraphSeriesModel, ILabeled
	{
		private int id;
		private string label;
		private string nonUnitizedLabel;

		private ChartType chartType;
		private IGraphFieldDefinition[] fieldDefinitions;
        /// <summary>
        /// Neither constructor sets this, so Identifier is null until someone assigns it.
        /// </summary>
        private Pair m_pairIdentifier;

		/// <summary>
		/// Gets the Id.
		/// </summary>
		public int Id
		{
			get 
			{
				return id;
			}
            set
            {
                id = value;
            }
		}

		/// <summary>
		/// Gets the chart type.
		/// </summary>
		public ChartType ChartType
		{
			get 
			{
				return chartType;
			}
			set
			{
				chartType = value;
			}
		}

		/// <summary>
		/// Gets the fields.
		/// </summary>
		public IGraphFieldDefinition[] FieldDefinitions
		{
			get
			{
				return fieldDefinitions;
			}
		}


		/// <summary>
		/// Gets label.
		/// </summary>
		public string Label
		{
			get
			{
				return label;
			}
		}

		/// <summary>
		/// Replaces only Label and leaves NonUnitizedLabel unchanged, so the two can diverge.
		/// </summary>
		public void SetLabel(string alabel)
		{
			label = alabel;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public GraphSeriesModelBase(int id, string label, string nonUnitizedLabel, ChartType chartType, IGraphFieldDefinition[] fieldDefinitions)
		{
			this.id = id;
			this.label = label;
			this.nonUnitizedLabel = nonUnitizedLabel;
			this.chartType = chartType;
			// Stores the caller's array reference. Only derived classes can swap it later, through
			// the protected setter.
			SetFieldDefinitions(fieldDefinitions);
		}

		/// <summary>
		/// Constructor,
		/// </summary>
		public GraphSeriesModelBase(int id, string label, ChartType chartType, IGraphFieldDefinition[] fieldDefinitions)
			: this(id, label, string.Empty, chartType, fieldDefinitions)
		{
		}

        /// <summary>
        /// Returns an empty string, not null, when the four-argument constructor was used.
        /// </summary>
        public string NonUnitizedLabel
        {
            get { return nonUnitizedLabel; }
        }

        public Pair Identifier
        {
            get { return m_pairIdentifier; }
            set { m_pairIdentifier = value; }
        }

		protected void SetFieldDefinitions(IGraphFieldDefinition[] fieldDefinitions)
		{
			this.fieldDefinitions = fieldDefinitions;
		}
	}
}
