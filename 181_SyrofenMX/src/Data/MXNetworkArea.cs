/*
 * Holds runoff parameters for one catchment area, plus three parallel per-subarea arrays for area,
 * C factor and material. Set NumberOfSubAreas before the first indexed setter call. Each setter
 * allocates its array at that length the first time it runs, and a later change to the count does
 * not resize arrays that already exist. The indexed getters treat indices at or past the count as
 * empty. Area is stored on its own and is not computed from the subarea values.
 */
namespace Syrofen.MX.Data
{
	public partial class MXNetworkArea : MXNetworkElement
	{
		private string		m_Name; 
		/// <summary>
		/// Total area, set directly. It is kept separate from the per-subarea values in m_SubAreas.
		/// </summary>
		private double		m_Area; 
		private double		m_CValue; 
		private double		m_TOC; 
		private double		m_AdditionalTime; 
		private double		m_Slope; 
		private double		m_HydraulicLength; 
		private double		m_ManningsNum; 
		private double		m_PervManningsNum; 
		private double		m_ImpervManningsNum; 
		private int			m_NumberOfSubAreas; 
		/// <summary>
		/// Allocated by the AreaAtIndex setter at the length NumberOfSubAreas had on that first
		/// call. Stays null until then.
		/// </summary>
		private double[]	m_SubAreas; 
		private double[]	m_CFactors; 
		private string[]	m_Material; 
		private string		m_TargetNodeName; 
		private int			m_TargetNodeNameId; 
		private byte		m_SubareaRouting; 
		private int			m_RunoffMethod; 
		private int			m_TimeAreaMethod; 
		private int			m_LossMethod; 
		private int			m_TcMethodType;
		private int			m_TcOverRide; 
		private byte		m_TimeModeType; 
		private double		m_BaseCValue;

		//***********************************************************************
		public MXNetworkArea()
		{}

		//***********************************************************************
		public double CFactorAtIndex( int i )
		{
			// An index at or past the count returns 0.0 without touching the array. With 3
			// subareas, index 3 gives 0.0 and index 2 reads m_CFactors[2]. Negative indices are
			// not checked and go straight to the array. If no C factor was ever set, m_CFactors is
			// still null when a valid index is read.
			if ( i >= this.NumberOfSubAreas )
				return 0.0;

			return m_CFactors[i];
		}

		//***********************************************************************
		public double AreaAtIndex( int i )
		{
			// The same bounds rule as CFactorAtIndex applies here, with 0.0 returned for an index
			// at or past NumberOfSubAreas.
			if ( i >= this.NumberOfSubAreas )
				return 0.0;

			return m_SubAreas[i];
		}

		//***********************************************************************
		public string MaterialAtIndex( int i )
		{
			// An out-of-range index returns an empty string rather than null, so callers can use
			// the result without a null check.
			if ( i >= this.NumberOfSubAreas )
				return "";

			return m_Material[i];
		}

		//***********************************************************************
		public void CFactorAtIndex( int i, double val )
		{
			// The first call fixes the array length. With NumberOfSubAreas = 4, CFactorAtIndex(0,
			// 0.9) creates four slots. If the count is still 0 at that point, the array is empty
			// and every later index throws IndexOutOfRangeException.
			if ( m_CFactors == null )
			{			
				m_CFactors = new double[ this.NumberOfSubAreas ];
			}
			m_CFactors[i] = val;
		}
																		 
		//***********************************************************************
		public void AreaAtIndex( int i, double val )
		{
			// The subarea array is allocated on first use at the current NumberOfSubAreas. Unset
			// slots read back as 0.0.
			if ( m_SubAreas == null )
			{			
				m_SubAreas = new double[ this.NumberOfSubAreas ];
			}
			m_SubAreas[i] = val;
		}

		//***********************************************************************
		public void MaterialAtIndex( int i, string val )
		{
			// The material array is allocated on first use. Slots that are never set stay null and
			// are returned as null by the getter, unlike out-of-range indices, which return "".
			if ( m_Material == null )
			{			
				m_Material = new string[ this.NumberOfSubAreas ];
			}
			m_Material[i] = val;
		}

		//***********************************************************************
		public override int DomainElementType(  )
		{
			return ( 6 );
		}

		//***********************************************************************
		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		//***********************************************************************
		public double CValue
		{
			get { return m_CValue; }
			set { m_CValue = value; }
		}

		//***********************************************************************
		public double TOC
		{
			get { return m_TOC; }
			set { m_TOC = value; }
		}		
		
		//***********************************************************************
		public double AdditionalTime
		{
			get { return m_AdditionalTime; }
			set { m_AdditionalTime = value; }
		}

		//***********************************************************************
		public double Slope
		{
			get { return m_Slope; }
			set { m_Slope = value; }
		}

		//***********************************************************************
		public double HydraulicLength
		{
			get { return m_HydraulicLength; }
			set { m_HydraulicLength = value; }
		}

		//***********************************************************************
		public double ImpervManningsNum
		{
			get { return m_ImpervManningsNum; }
			set { m_ImpervManningsNum = value; }
		}
		
		//***********************************************************************
		public double PervManningsNum
		{
			get { return m_PervManningsNum; }
			set { m_PervManningsNum = value; }
		}
		
		//***********************************************************************
		public double ManningsNum
		{
			get { return m_ManningsNum; }
			set { m_ManningsNum = value; }
		}
		
		//***********************************************************************
		public double Area
		{
			get { return m_Area; }
			set { m_Area = value; }
		}
	
		//***********************************************************************
		public double BaseCValue
		{
			get { return m_BaseCValue; }
			set { m_BaseCValue = value; }
		}

		//***********************************************************************
		public int NumberOfSubAreas
		{
			// This count sets the bounds the indexed getters use and the size the indexed setters
			// allocate. Changing it afterwards moves the getter bound but leaves the existing
			// arrays the same size.
			get { return m_NumberOfSubAreas; }
			set { m_NumberOfSubAreas = value; }
		}
	
		//***********************************************************************
		public string TargetNodeName
		{
			get { return m_TargetNodeName; }
			set { m_TargetNodeName = value; }
		}		

		//***********************************************************************
		public int TargetNodeNameId
		{
			get { return m_TargetNodeNameId; }
			set { m_TargetNodeNameId = value; }
		}		

		//***********************************************************************
		public byte SubareaRouting
		{
			get { return m_SubareaRouting; }
			set { m_SubareaRouting = value; }
		}		

		//***********************************************************************
		public int RunoffMethod
		{
			get { return m_RunoffMethod; }
			set { m_RunoffMethod = value; }
		}

		//***********************************************************************
		public int TimeAreaMethod
		{
			get { return m_TimeAreaMethod; }
			set { m_TimeAreaMethod = value; }
		}
		
		//***********************************************************************
		public int LossMethod
		{
			get { return m_LossMethod; }
			set { m_LossMethod = value; }
		}
			
		//***********************************************************************
		public int TcMethodType
		{
			get { return m_TcMethodType; }
			set { m_TcMethodType = value; }
		}

		//***********************************************************************
		public int TcOverRide
		{
			get { return m_TcOverRide; }
			set { m_TcOverRide = value; }
		}

		//***********************************************************************
		public byte TimeMode
		{
			// Backed by m_TimeModeType, so the property name and the field name differ.
			get { return m_TimeModeType; }
			set { m_TimeModeType = value; }
		}
	}
}
