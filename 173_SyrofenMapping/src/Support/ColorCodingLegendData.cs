/*
 * Builds the data for a color-coding legend from one color-coding definition: a title, a
 * description naming the element type, the field and an optional unit, and three parallel arrays
 * of colors, size multipliers and value labels. SetupTableData resolves the coded field and writes
 * the description. It then picks a table-data class by the field's data type and fills it. Until
 * it returns true, the table-backed properties have nothing to read. The subclasses differ only in
 * how one mapping's compare value becomes a label, while the base class sizes the arrays and adds
 * any trailing "other" row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using DrawingColor = Syrofen.Support.Support.DrawingColor;
using Syrofen.Support.Units;


namespace Syrofen.Mapping.Support
{
	public class ColorCodingLegendData
	{
		#region Fields

		private IMappingProject m_project;
		private ElementSymbologyColorCodingDefinition m_colorCodingDefinition;
		/// <summary>
		/// Cached from the definition's field name at construction; it drives the operator text,
		/// IncludeAboveRangeValue and the table-data choice.
		/// </summary>
		private FieldDataType m_fieldDataType;
		/// <summary>
		/// Stays null until SetupTableData resolves the field.
		/// </summary>
		private string m_description;
		/// <summary>
		/// Null until SetupTableData succeeds; Colors, Multipliers, Values and AboverangeOperator
		/// all read through it.
		/// </summary>
		private LegendTableData m_tableData;

		#endregion

		#region Construction

		public ColorCodingLegendData(ElementSymbologyColorCodingDefinition colorCodingDefinition, IMappingProject project )
			: base()
		{
			m_project = project;
			m_colorCodingDefinition  = colorCodingDefinition;
			m_fieldDataType = colorCodingDefinition.FieldName.FieldDataType;
		}

		#endregion

		#region Properties

		public string Title
		{
			get
			{
				return TextManager.Current[ "colorCodingLegend" ];
			}
		}

		public string Description
		{
			get
			{
				return m_description;
			}
		}

		public int ElementTypeID
		{
			get
			{
				return m_colorCodingDefinition.ElementTypeID;
			}
		}

		/// <summary>
		/// Real fields get the less-than-or-equal text; every other data type gets the equal-to
		/// text.
		/// </summary>
		public string InrangeOperator
		{
			get
			{
				if( m_fieldDataType == FieldDataType.Real )
				{
					return TextManager.Current[ "lessThanOrEqualToOperator" ];
				}
				else
				{
					return TextManager.Current[ "equalToOperator" ];
				}
			}
		}

		/// <summary>
		/// With no trailing out-of-range row, this is the same operator as the in-range rows. With
		/// such a row, which is labelled "other", it is empty. A Real field has HasOutOfRange
		/// false, so it gets the less-than-or-equal text here too.
		/// </summary>
		public string AboverangeOperator
		{
			get
			{
				if( !m_tableData.HasOutOfRange )
				{
					return InrangeOperator;
				}
				else
				{
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// Returns the table's own array. Colors, Multipliers and Values have equal length, and
		/// entry i of each describes the same legend row.
		/// </summary>
		public DrawingColor[] Colors
		{
			get
			{
				return m_tableData.Colors;
			}
		}

		public double[] Multipliers
		{
			get
			{
				return m_tableData.Multipliers;
			}
		}

		public string[] Values
		{
			get
			{
				return m_tableData.Values;
			}
		}

		/// <summary>
		/// True only for Real fields.
		/// </summary>
		public bool IncludeAboveRangeValue
		{
			get
			{
				return m_fieldDataType == FieldDataType.Real;
			}
		}
		private ElementSymbologyManagerCollection ElementSymbologyManagerCollection
		{
			get
			{
				return m_project.ElementSymbologyManagerCollection;
			}
		}

		private ElementSymbologyColorCodingDefinitionManager ElementSymbologyColorCodingDefinitionManager
		{
			get
			{
				return ElementSymbologyManagerCollection.ElementSymbologyColorCodingDefinitionManager;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Returns false when the definition's field does not resolve to an IDomainField for this
		/// element type, and then leaves the description and table data unset. Otherwise it fills
		/// both and returns true. Callers need that true before they read Colors, Multipliers,
		/// Values or AboverangeOperator.
		/// </summary>
		public bool SetupTableData()
		{
			IDomainDataSet domainDataSet = m_project.DomainDataSet;
			IDomainElementManager elementManager = domainDataSet.DomainElementManager( ElementTypeID );
			IDomainField domainField = ElementSymbologyColorCodingDefinitionManager.FieldAt( m_colorCodingDefinition.FieldName, elementManager )as IDomainField;
			if( domainField != null )
			{
				string fieldLabel = domainField.Label ;
				string elementTypeLabel = domainDataSet.DomainDataSetType().DomainElementType( ElementTypeID ).Label;
				IFieldType fieldType = domainField.FieldType;
				NumericFormatter numericFormatter = null;
				// A formatter is fetched only for a unitized field that names one. Its display
				// unit's short label goes into the description, and whether it exists later
				// decides if a Real field is shown numerically.
				if( (( domainField  is IUnitizedField) && (fieldType.NumericFormatterName != null ) ))
				{
					numericFormatter = m_project.NumericPresentationManager[ fieldType.NumericFormatterName ];
					m_description = string.Format( CultureInfo.InvariantCulture, TextManager.Current[ "colorCodingLegendDescriptionWithUnit" ]
						, elementTypeLabel, fieldLabel, numericFormatter.DisplayUnit.ShortLabel );
				}
				else
				{
					m_description = string.Format( CultureInfo.InvariantCulture, TextManager.Current[ "colorCodingLegendDescriptionWithoutUnit" ]
						, elementTypeLabel, fieldLabel );
				}
				// A Real field without a formatter, for example one that is not unitized, is
				// labelled like Text, by plain ToString of each compare value. NumericTableData
				// needs a formatter.
				FieldDataType realDataType = m_fieldDataType;
				if( (m_fieldDataType == FieldDataType.Real) && (numericFormatter == null) )
				{
					realDataType = FieldDataType.Text;
				}
				// The Real case is reached only with a non-null formatter, which implies the field
				// is IUnitizedField, so both NumericTableData arguments are non-null. Integer,
				// Boolean, Text and other types fall to the base class.
				switch( realDataType )
				{
					case FieldDataType.Real:
						m_tableData = new NumericTableData( m_colorCodingDefinition, domainField as IUnitizedField, numericFormatter );
						break;
					case FieldDataType.Enumerated:
						m_tableData = new EnumeratedTableData( m_colorCodingDefinition, domainField as IEnumeratedField);
						break;
					case FieldDataType.Referenced:
						m_tableData = new ReferencedTableData( m_colorCodingDefinition, domainField as IReferenceField);
						break;
					case FieldDataType.DateTime:
						m_tableData = new DateTableData( m_colorCodingDefinition );
						break;
					default:
						m_tableData = new LegendTableData( m_colorCodingDefinition );
						break;
				}
				// Fills rows 0 to count-1; the constructor has already written any out-of-range
				// row.
				m_tableData.FillTableData();
				return true;
			}
			return false;
		}

		#endregion

		#region Internal classes
		/// <summary>
		/// Sizes the three arrays and turns each color mapping into one row; GetValue is the hook
		/// that subclasses override for the label text.
		/// </summary>
		private class LegendTableData
		{
			#region Fields

			private ElementSymbologyColorCodingDefinition m_colorCodingDefinition;
			/// <summary>
			/// Colors are read for the Color or ColorAndSize options, sizes for Size or
			/// ColorAndSize. A value that is not read gets a fixed default color or a multiplier of
			/// 1.
			/// </summary>
			private bool m_readColors;
			private bool m_readSizes;
			private DrawingColor[] m_colors;
			private double[] m_multipliers;
			private string[] m_values;

			#endregion

			#region Constructor

			public LegendTableData( ElementSymbologyColorCodingDefinition colorCodingDefinition )
			{
				m_colorCodingDefinition = colorCodingDefinition;
				m_readColors = ( colorCodingDefinition.ColorCodingOptions == ElementSymbologyColorCodingOptions.Color ) || ( colorCodingDefinition.ColorCodingOptions == ElementSymbologyColorCodingOptions.ColorAndSize );
				m_readSizes = ( colorCodingDefinition.ColorCodingOptions == ElementSymbologyColorCodingOptions.Size ) || ( colorCodingDefinition.ColorCodingOptions == ElementSymbologyColorCodingOptions.ColorAndSize );

				// Example: a DateTime field with 4 mappings has HasOutOfRange true, so the arrays
				// get 5 entries and index 4 holds the above-range color, size and "other" label.
				// An Integer field with 4 mappings gets exactly 4 entries.
				int colorCount = colorCodingDefinition.ColorMappingManager.Count;
				if( HasOutOfRange ) colorCount += 1;

				m_colors = new DrawingColor[ colorCount ];
				m_multipliers = new double[ colorCount ];
				m_values = new string[ colorCount ];

				if( HasOutOfRange )
				{
					// Uses the same defaults as FillTableData: the fixed color when colors are not
					// read and a multiplier of 1 when sizes are not read.
					m_colors[ colorCount - 1 ] = m_readColors ? colorCodingDefinition.AboveRangeColor : new DrawingColor( 0, 0, 0, 255 );
					m_multipliers[ colorCount - 1 ] = m_readSizes ? colorCodingDefinition.AboveRangeSize : 1;
					m_values[ colorCount - 1 ] = TextManager.Current[ "hma.ElementSymbologyUserControlModelAddColorCodingLegendOther" ];
				}
			}

			#endregion
		
			#region Methods

			public void FillTableData()
			{
				// Expects the element count to equal the mapping manager's Count used to size the
				// arrays, and every element to be a ColorMapping.
				ElementListManagerElementCollection elements = m_colorCodingDefinition.ColorMappingManager.Elements();
				int count = elements.Count;
				for( int i = 0; i < count; ++i )
				{
					ColorMapping colorMapping = (ColorMapping)elements[ i ];

					m_colors[ i ] = m_readColors ? m_colorCodingDefinition.ConvertToDrawingColor( colorMapping.Color ) : new DrawingColor( 0, 0, 0, 255 );
					m_multipliers[ i ] = m_readSizes ? colorMapping.SymbolSize : 1;
					m_values[ i ] = GetValue( colorMapping );
				}
			}

			#endregion
		
			#region Properties
			/// <summary>
			/// Reads the data type from the definition on each call. Every type listed returns
			/// false; any other, such as DateTime, returns true.
			/// </summary>
			public bool HasOutOfRange
			{
				get
				{
					switch( m_colorCodingDefinition.FieldName.FieldDataType )
					{
						case FieldDataType.Integer:
						case FieldDataType.Boolean:
						case FieldDataType.Text:
						case FieldDataType.Real:
						case FieldDataType.Enumerated:
						case FieldDataType.Referenced:
							return false;
						default:
							return true;
					}
				}
			}

			public DrawingColor[] Colors
			{
				get
				{
					return m_colors;
				}
			}

			public double[] Multipliers
			{
				get
				{
					return m_multipliers;
				}
			}

			public string[] Values
			{
				get
				{
					return m_values;
				}
			}
			#endregion

			#region Helper Methods
			/// <summary>
			/// Default label, the compare value's ToString. It is used for Integer, Boolean, Text
			/// and formatter-less Real fields.
			/// </summary>
			protected virtual string GetValue( ColorMapping mapping )
			{
				return mapping.CompareValue.ToString();
			}
			#endregion
		}

		private class DateTableData : LegendTableData
		{
			#region Constructor
			public DateTableData( ElementSymbologyColorCodingDefinition colorCodingDefinition )
				: base( colorCodingDefinition )
			{
			}
			#endregion

			#region Helper Methods
			/// <summary>
			/// The compare value must be a boxed double holding an OLE Automation date. It is
			/// printed with the current culture's short date pattern, so no time part appears.
			/// </summary>
			protected override string GetValue( ColorMapping mapping )
			{
				double dateNumber = (double)mapping.CompareValue;
				DateTime dateTime = DateTime.FromOADate( dateNumber );
				string dateString = dateTime.ToString( CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern );
				return dateString;
			}
			#endregion
		}

		private class ReferencedTableData : LegendTableData
		{
			#region Fields
			/// <summary>
			/// Referenced IDs as int keys mapped to display labels, built once per table from the
			/// field.
			/// </summary>
			IDictionary m_labels;
			#endregion

			#region Constructor
			public ReferencedTableData( ElementSymbologyColorCodingDefinition colorCodingDefinition, IReferenceField field )
				: base( colorCodingDefinition )
			{
				m_labels = MappingDomainLibrary.BuildReferencedLabelMap( field );
			}
			#endregion

			#region Helper Methods
			/// <summary>
			/// Scans the map linearly for the key equal to the compare value, which must be a boxed
			/// int; a value with no entry gets an empty label.
			/// </summary>
			protected override string GetValue( ColorMapping mapping )
			{
				int value = (int)mapping.CompareValue;
				foreach( DictionaryEntry entry in m_labels )
				{
					if( (int)entry.Key == value )
					{
						return entry.Value.ToString();
				}
				}
				return string.Empty;
			}
			#endregion
		}

		private class EnumeratedTableData : LegendTableData
		{
			#region Fields
			/// <summary>
			/// Fetched once; the label function is chosen in the constructor so GetValue does not
			/// recheck the field type for each row.
			/// </summary>
			IEnumeratedMember[] m_enumeratedMembers;
			GetMemberValueDelegate m_getMemberValue;
			string m_prefix;
			#endregion

			#region Constructor
			public EnumeratedTableData( ElementSymbologyColorCodingDefinition colorCodingDefinition , IEnumeratedField enumeratedField )
				: base( colorCodingDefinition )
			{
				m_enumeratedMembers = enumeratedField.GetEnumeratedMembers();

				// Standard field types show each member's own label. For other types the text
				// manager is keyed by the lowercased field name, an underscore and the lowercased
				// member name; for example, field "Status" with member "Open" gives "status_open".
				if( ((IDomainField)enumeratedField).FieldType.IsStandardType )
				{
					m_getMemberValue = delegate( IEnumeratedMember member)
					{
						return member.Label;
					};
				}
				else
                {
					m_prefix = enumeratedField.Name.ToLowerInvariant() + "_";
					m_getMemberValue = new GetMemberValueDelegate( GetNonStandardMemberValue );
				}
			}
			#endregion

			#region Helper Methods
			private string GetNonStandardMemberValue( IEnumeratedMember member )
            {
				return TextManager.Current[ m_prefix + member.Name.ToLowerInvariant() ];
            }

			/// <summary>
			/// Matches the compare value, a boxed int, against each member's EnumerationValue. The
			/// first match wins, and no match gives an empty label.
			/// </summary>
			protected override string GetValue( ColorMapping mapping )
			{
				int value = (int)mapping.CompareValue;
				foreach( IEnumeratedMember member in m_enumeratedMembers )
				{
					if( value == member.EnumerationValue )
					{
						return m_getMemberValue( member );
					}
				}
				return string.Empty;
			}

			private delegate string GetMemberValueDelegate( IEnumeratedMember member );
			#endregion
		}

		private class NumericTableData : LegendTableData
		{
			#region Fields
			private NumericConversionHandler m_handler;
			#endregion

			#region Constructor
			public NumericTableData( ElementSymbologyColorCodingDefinition colorCodingDefinition, IUnitizedField unitizedField, NumericFormatter formatter )
				: base( colorCodingDefinition )
			{
				// The mapping manager's value storage unit is used unless its dimension differs
				// from the display unit's. In that case the field's own storage unit is taken as
				// the unit of the stored values.
				UnitConversionManager.UnitIndex valueIndex = colorCodingDefinition.ColorMappingManager.GetValueStorageUnit();
				Unit valueUnit = Unit.FromIndex( colorCodingDefinition.ColorMappingManager.GetValueStorageUnit() );
				if( valueUnit.Dimension != formatter.DisplayUnit.Dimension )
				{
					valueUnit = UnitConversionManager.Current.UnitAt( unitizedField.StorageUnitIndex );
				}
				m_handler = new NumericConversionHandler( valueUnit, formatter );
			}
			#endregion

			#region Helper Methods
			protected override string GetValue( ColorMapping mapping )
			{
				// Converts the stored compare value from the chosen unit into the formatter's
				// display text.
				return m_handler.ViewStringFromStorageDouble(Convert.ToDouble( mapping.CompareValue, CultureInfo.InvariantCulture ) );
			}
			#endregion
		}

		#endregion
	}
}
