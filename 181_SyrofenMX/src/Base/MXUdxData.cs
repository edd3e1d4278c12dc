/*
 * Defines the user-defined fields that MX data fills on drainage elements, and the units its
 * values are read in. ElementUdxData holds one field's name, category, display name, data type,
 * order, the element kinds it applies to and optional unit formatting, with an Id of -1 until one
 * is assigned. MXUdxDefs builds four such definitions at fixed array indices and exposes each
 * index and assigned Id. MXUnits picks metric or US customary unit indices from a flag given at
 * construction.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.MX.Base
{
	public class ElementUdxData : object
	{
        private string       m_pName;
        private string       m_pCategory;
        private string       m_pDisplayName;
		private FieldDataType m_type;
        private int          m_order;
		private bool         m_useNodes;
		private bool         m_useLinks;
		private bool         m_useAreas;
        /// <summary>
        /// -1 marks a field that has not been given an id; both constructors set it to -1 again.
        /// </summary>
        private int          m_Id = -1;		
		private bool               m_bUnitized;
		private string             m_pFormatterName;
		private UnitConversionManager.UnitIndex m_UnitIndex;



        /// <summary>
        /// Builds a field with no unit formatting: unitized stays false, the formatter name null
        /// and the unit index at its default value.
        /// </summary>
        public ElementUdxData(
			string pName, string pCategory, string pDisplayName, FieldDataType fdt, int order,
			bool useNodes, bool useLinks, bool useAreas)
        {
			m_pName        = pName;
			m_pCategory    = pCategory;
			m_pDisplayName = pDisplayName;
			m_type         = fdt;
			m_order        = order;
			m_useNodes     = useNodes;
			m_useLinks     = useLinks;
			m_useAreas     = useAreas;
			m_Id           = -1;
        }

        public ElementUdxData(
			string pName, string pCategory, string pDisplayName, FieldDataType fdt, 
			int order, bool useNodes, bool useLinks, bool useAreas, 
			bool unitized, string formatterName, UnitConversionManager.UnitIndex unitIndex)
        {
			m_pName          = pName;
            m_pCategory      = pCategory;
            m_pDisplayName   = pDisplayName;
            m_type           = fdt;
            m_order          = order;
			m_useNodes       = useNodes;
			m_useLinks       = useLinks;
			m_useAreas       = useAreas;
			m_Id             = -1;

			m_bUnitized      = unitized;
			m_pFormatterName = formatterName;
			m_UnitIndex      = unitIndex;
        }
        
        public int Id
        {
            get
            {
                return m_Id;
            }
            set
            {
                m_Id = value;
            }
        }

        public string Name
        {
            get
            {
                return m_pName;
            }
        }

        public string Category
        {
            get
            {
                return m_pCategory;
            }
        }

        public string DisplayName
        {
            get
            {
                return m_pDisplayName;
            }
        }
        
        public FieldDataType FieldType
        {
            get
            {
                return this.m_type;
            }
        }

        public int Order
        {
            get
            {
                return m_order;
            }
        }

        public bool ForNodes
        {
            get
            {
                return m_useNodes;
            }
        }

        public bool ForLinks
        {
            get
            {
                return m_useLinks;
            }
        }

        public bool ForAreas
        {
            get
            {
                return m_useAreas;
            }
        }

        public bool Unitized
        {
            get
            {
                return m_bUnitized;
            }
        }

        public string Formatter
        {
            get
            {
                return m_pFormatterName;
            }
        }

        public UnitConversionManager.UnitIndex Unit
        {
            get
            {
                return m_UnitIndex;
            }
        }
	}
    
	public class MXUdxDefs
	{
        /// <summary>
        /// Positions of each definition in m_pArray, fixed by the constructor at 0 to 3.
        /// </summary>
        private int m_NetworkName;

        private int m_LibraryItem;
        private int m_LibraryItemDescription;
        private int m_OffsetStringName;

		private ElementUdxData[] m_pArray;

		private MXUnits m_pDrainageUnits;
		
		public MXUdxDefs(bool metric)
		{
			m_LibraryItem            = 0;
			m_LibraryItemDescription = 1;
            m_OffsetStringName       = 2;

            m_NetworkName            = 3;
			
			m_pDrainageUnits = new MXUnits(metric);

			// The array size matches the four index fields, so Count is 4 and FieldDefs accepts 0
			// to 3; any other index throws IndexOutOfRangeException.
			m_pArray = new ElementUdxData[4];
			
			m_pArray[m_LibraryItem] = new ElementUdxData(
                "LibraryItem", "MX Drainage Data", 
                TextManager.Current["LibraryItem"], FieldDataType.Text,
                1, true, true, false);

			m_pArray[m_LibraryItemDescription] = new ElementUdxData(
                "LibraryItemDescription", "MX Drainage Data",
                TextManager.Current["LibraryItemDescription"], FieldDataType.Text,
                2, true, true, false);

            // The only field limited to links, and the only one with a fixed display name instead
            // of a TextManager lookup; no field applies to areas.
            m_pArray[m_OffsetStringName] = new ElementUdxData(
                "OffsetStringName", "MX Drainage Data",
                "Offset String Name", FieldDataType.Text,
                8, false, true, false);

			// Order 0 puts the network name before the library fields at 1 and 2; the offset
			// string name uses 8.
			m_pArray[m_NetworkName] = new ElementUdxData(
                "NetworkName", "MX Drainage Data",
                TextManager.Current["NetworkName"], FieldDataType.Text,
                0, true, true, false);
		}
        
        public int NetworkNameIndex
		{
            get
			{
				return m_NetworkName;
			}
		}

        public int NetworkNameId
        {
            get
            {
                // Returns the Id stored on the definition, -1 until a caller sets it through
                // FieldDefs(index).Id.
                return m_pArray[m_NetworkName].Id;
            }
        }

        public int LibraryItemIndex
        {
            get
            {
                return m_LibraryItem;
            }
        }

        public int LibraryItemId
        {
            get
            {
                return m_pArray[m_LibraryItem].Id;
            }
        }

        public int LibraryItemDescriptionIndex
        {
            get
            {
                return m_LibraryItemDescription;
            }
        }

        public int LibraryItemDescriptionId
        {
            get
            {
                return m_pArray[m_LibraryItemDescription].Id;
            }
        }

        public int OffsetStringNameIndex
        {
            get
            {
                return m_OffsetStringName;
            }
        }

        public int OffsetStringNameId
        {
            get
            {
                return m_pArray[m_OffsetStringName].Id;
            }
        }

        public ElementUdxData FieldDefs(int index)
        {
            return m_pArray[index];
        }

        public string FieldName(int index)
        {
            return m_pArray[index].Name;
        }

		public int Count
		{
			get
			{
				return m_pArray.Length;
			}
		}
	}

	public class MXUnits
	{
		/// <summary>
		/// The metric flag is fixed at construction; the survey-feet flag starts false and only
		/// changes LengthUnit outside metric mode.
		/// </summary>
		bool m_metric;
		bool m_isSurveyFeet;

		public MXUnits(bool metric)
		{
            m_metric = metric;
			m_isSurveyFeet = false;
		}

		public bool SurveyFeet
		{
			get
			{
				return m_isSurveyFeet;
			}
			set
			{
				m_isSurveyFeet = value;
			}
		}

		/// <summary>
		/// Metric gives hectares, otherwise acres; the other unit getters follow the same metric or
		/// US customary split.
		/// </summary>
		public UnitConversionManager.UnitIndex AreaUnit
		{
			get
			{
				if (m_metric)
				{
					return UnitConversionManager.UnitIndex.Hectares;
				}
				else
				{
					return UnitConversionManager.UnitIndex.Acres;
				}
			}
		}

		public UnitConversionManager.UnitIndex SubLengthUnit
		{
			get
			{
				if (m_metric)
				{
					return UnitConversionManager.UnitIndex.Centimeters;
				}
				else
				{
					return UnitConversionManager.UnitIndex.Inches;
				}
			}
		}

		public UnitConversionManager.UnitIndex LengthUnit
		{
			get
			{
				if (m_metric)
				{
					return UnitConversionManager.UnitIndex.Meters;
				}
				else
				{
					// Survey feet apply only in US customary mode; in metric the flag is ignored.
					if (m_isSurveyFeet)
					{
						return UnitConversionManager.UnitIndex.USSurveyFoot;
					}
					else
					{
						return UnitConversionManager.UnitIndex.Feet;
					}
				}
			}
		}

		public UnitConversionManager.UnitIndex DimensionUnit
		{
			get
			{
				// Dimensions and depths follow LengthUnit, including the survey-feet choice.
				return LengthUnit;
			}
		}

		public UnitConversionManager.UnitIndex DepthUnit
		{
			get
			{
				return LengthUnit;
			}
		}

		public UnitConversionManager.UnitIndex DischargeUnit
		{
			get
			{
				if (m_metric)
				{
					return UnitConversionManager.UnitIndex.CubicMetersPerSecond  ;
				}
				else
				{
					return UnitConversionManager.UnitIndex.CubicFeetPerSecond ;
				}
			}
		}

		public UnitConversionManager.UnitIndex VelocityUnit
		{
			get
			{
				if (m_metric)
				{
					return UnitConversionManager.UnitIndex.VelocityMetersPerSecond;
				}
				else
				{
					return UnitConversionManager.UnitIndex.VelocityFeetPerSecond;
				}
			}
		}
		public UnitConversionManager.UnitIndex IntensityUnit
		{
			get
			{
				if (m_metric)
				{
					return UnitConversionManager.UnitIndex.MilliMetersPerHour;
				}
				else
				{
					return UnitConversionManager.UnitIndex.InchesPerHour;
				}
			}
		}

		public UnitConversionManager.UnitIndex SlopeUnit
		{
			get
			{
				// The same slope unit is returned whatever the unit system.
				return UnitConversionManager.UnitIndex.FootPerFoot;
			}
		}
	}
}
