/*
 * Presents a colour coding definition as an editable list of rows, each row holding one colour
 * with its range operator, value text and size multiplier. The manager takes parallel arrays for
 * colours, multipliers and values plus one shared operator. It checks that every array holds
 * exactly count entries and adds one row per index. SupportedFields describes the four row columns
 * to the list framework, and NewElement turns a four-item argument array into a row. The width
 * properties hand out default column widths where a negative width was passed.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;    
using Syrofen.Framework.Support;
namespace Syrofen.Mapping.Support
{
	#region ColorCodingDefinitionViewerElement
    /// <summary>
    /// One row of the viewer: a plain holder whose four properties read and write the fields set by
    /// the constructor, with no checks on any value.
    /// </summary>
    public class ColorCodingDefinitionViewerElement
	{
		#region Constructors

		/// <summary>
		/// Arguments come in the same order that NewElement unpacks from its object array.
		/// </summary>
		public ColorCodingDefinitionViewerElement(DrawingColor color, string inRangeOperator, string val, double multiplier)
		{
			m_color  = color;
            m_stringInRangeOperator = inRangeOperator;
            m_stringValue = val;
            m_doubleMultiplier = multiplier;
		}

		#endregion

		#region Public Properties

		public DrawingColor Color
		{
			get
			{
				return m_color;
			}
			set
			{
				m_color = value;
			}
		}

        public string InRangeOperator
        {
            get
            {
                return m_stringInRangeOperator;
            }
            set
            {
                m_stringInRangeOperator = value;
            }
        }

        public string Value
        {
            get
            {
                return m_stringValue;
            }
            set
            {
                m_stringValue = value;
            }
        }

        public double Multiplier
        {
            get
            {
                return m_doubleMultiplier;
            }
            set
            {
                m_doubleMultiplier = value;
            }
        }

		#endregion

		#region Private Members

	    private DrawingColor m_color;
        private string   m_stringInRangeOperator;
        private string   m_stringValue;
        private double   m_doubleMultiplier;
        
		#endregion
	}

	#endregion

	#region ColorCodingDefinitionViewerElementManager
    /// <summary>
    /// Holds the identity and display settings of one colour coding definition alongside its rows;
    /// the identity values are read-only after construction.
    /// </summary>
    public class ColorCodingDefinitionViewerElementManager : ObjectListManagerBase
	{
		#region Constructor

		public ColorCodingDefinitionViewerElementManager(int colorCodingDefinitionID, string title, string description, DrawingColor[] colors, double[] multipliers, string[] values, string inRangeOperator, int count, bool hasAboveRange, ElementSymbologyColorCodingOptions colorCodingOptions, int colorColumnWidth, int operatorColumnWidth, int valueColumnWidth, int sizeColumnWidth)
		{
            m_intColorCodingDefinitionID = colorCodingDefinitionID;
            m_stringTitle                = title;
            m_stringDescription          = description;
            m_colorCodingOptions         = colorCodingOptions;
            m_intColorColumnWidth        = colorColumnWidth;
            m_intOperatorColumnWidth     = operatorColumnWidth;
            m_intValueColumnWidth        = valueColumnWidth;
            m_intSizeColumnWidth         = sizeColumnWidth;

			// Rows are added only after every field above is set; a length mismatch throws from
			// here, so construction fails rather than leaving a partly filled list.
			Load(count, colors, multipliers, values, inRangeOperator, hasAboveRange);
		}

		#endregion

		#region Public Properties

        /// <summary>
        /// Built on the first call and cached in m_fields, so later calls return the same
        /// collection.
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            if (m_fields == null)
            {
                // The four entries are added in the same order as the row constructor's arguments
                // (Color, InRangeOperator, Value, Multiplier), each bound to this manager and to
                // the row property of the same name.
                m_fields = new FieldCollection(4);

                m_fields.Add(new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Color", typeof(DrawingColor), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "ColorLabel", string.Empty, string.Empty, new DrawingColor(0, 0, 255, 0)), this, "Color"));
                m_fields.Add(new ObjectListAttributeModel(new DisconnectedAttributeDefinition("InRangeOperator", typeof(string), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "InRangeOperatorLabel", string.Empty, string.Empty, ">="), this, "InRangeOperator"));
                m_fields.Add(new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Value", typeof(string), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "ValueLabel", string.Empty, string.Empty, string.Empty), this, "Value"));
                m_fields.Add(new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Multiplier", typeof(double), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "MultiplierLabel", string.Empty, string.Empty, 0.0), this, "Multiplier"));
            }

            return m_fields;        
        }

        /// <summary>
        /// Tells the list framework which type each row has, matching what NewElement builds.
        /// </summary>
        public override Type ElementType
        {
            get
            {
                return typeof(ColorCodingDefinitionViewerElement);
            }
        }


        public int          ColorCodingDefinitionID
        {
            get
            {
                return m_intColorCodingDefinitionID;
            }
        }

        public string       Title
        {
            get
            {
                return m_stringTitle;
            }
        }

        public string       Description
        {
            get
            {
                return m_stringDescription;
            }
        }

        public ElementSymbologyColorCodingOptions ColorCodingOptions
        {
            get
            {
                return m_colorCodingOptions;
            }
        }

        public int          ColorColumnWidth
        {
            get
            {
                // A negative width is replaced by the default and stored, so the replacement
                // happens once; zero and positive widths are returned as given, e.g. -1 gives 5.
                if (m_intColorColumnWidth < 0)
                {
                    m_intColorColumnWidth = 5;
                }

                return m_intColorColumnWidth;
            }
        }

        public int          OperatorColumnWidth
        {
            get
            {
                if (m_intOperatorColumnWidth < 0)
                {
                    m_intOperatorColumnWidth = 5;
                }

                return m_intOperatorColumnWidth;
            }
        }
  
        public int          ValueColumnWidth
        {
            get
            {
                if (m_intValueColumnWidth < 0)
                {                  
                    // The value column defaults wider than the other three: a negative width
                    // becomes 12 rather than 5.
                    m_intValueColumnWidth = 12;
                }

                return m_intValueColumnWidth;
            }
        }

        public int          SizeColumnWidth
        {
            get
            {
                if (m_intSizeColumnWidth < 0)
                {
                    m_intSizeColumnWidth = 5;
                }

                return m_intSizeColumnWidth;
            }
        }

        #endregion

        #region Protected

        /// <summary>
        /// Unpacks a row from a four-item array in the order colour, operator, value, multiplier;
        /// an array of any other length yields null. A wrongly typed item throws
        /// InvalidCastException, e.g. a boxed int as the multiplier, since unboxing needs an exact
        /// double.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            if (aarrayArgs.Length != 4)
                return null;

            return new ColorCodingDefinitionViewerElement((DrawingColor)aarrayArgs[0], (string)aarrayArgs[1], (string)aarrayArgs[2], (double)aarrayArgs[3]);
        }

        /// <summary>
        /// Left empty, so new positions get no defaults from this class.
        /// </summary>
        protected override void SetDefaultValues(int aiPosition) { }

        #endregion

        #region Private Helpers

        /// <summary>
        /// Every row shares the single inRangeOperator; only colour, value and multiplier vary by
        /// index.
        /// </summary>
        private void Load(int count, DrawingColor[] colors, double[] multipliers, string[] values, string inRangeOperator, bool hasAboveRange)
        {
            // For example, count 3 with three colours, three multipliers but two values throws
            // before any row is added.
            if (colors.Length != count || multipliers.Length != count || values.Length != count)
                throw new IndexOutOfRangeException("The lengths of the colors, multipliers and values do not match the total count.");


            for (int i = 0; i < count; i++)
            {
                    // The item order must match NewElement's casts, or building the row fails with
                    // an invalid cast.
                    Add(new object[] { colors[i], inRangeOperator, values[i], multipliers[i] });
            }
        }

        #endregion

		#region Private Fields

	    /// <summary>
	    /// Null until SupportedFields first runs.
	    /// </summary>
	    private FieldCollection m_fields;
        // definition stuff:
        private int     m_intColorCodingDefinitionID;
        private string  m_stringTitle;
        private string  m_stringDescription;
        private ElementSymbologyColorCodingOptions m_colorCodingOptions;
        /// <summary>
        /// Widths are held exactly as passed; the width getters overwrite a negative value with a
        /// default on first read.
        /// </summary>
        private int     m_intColorColumnWidth;
        private int     m_intOperatorColumnWidth;
        private int     m_intValueColumnWidth;
        private int     m_intSizeColumnWidth;

		#endregion
	}	
	#endregion
}
