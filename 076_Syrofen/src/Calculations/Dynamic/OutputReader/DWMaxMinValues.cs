using System;

namespace Syrofen.Calculations.Dynamic.OutputReader
{
	/// <summary>
	/// Holds one extreme pair for an element: the max and min values, the time step at which each
	/// occurred and the element ID reported with each. Fields default to zero until SetMax or
	/// SetMin is called, so an unset side reads as value 0 at time step 0.
	/// </summary>
	public class DWMaxMinValues
	{
		// Private variables
		private double m_MaxValue;
		private double m_MinValue;
		// We need them to save the element ID from the statistics section of the output file
		// since we should save them to the file without mapping them from the signed to node values.
		private int m_ElementIDAtMax;
		private int m_ElementIDAtMin;
		/// <summary>
		/// Time steps are stored exactly as passed in; no zero-based correction is applied here,
		/// unlike the statistics reader.
		/// </summary>
		private Int32 m_TimestepAtMax;
		private Int32 m_TimestepAtMin;

		#region Constructor
		public DWMaxMinValues( ){}
		#endregion
		
		#region Public Member Variables
		//*****************************************************************************************
		//This methods sets the MaxValue
		//*****************************************************************************************
		public void SetMax(double maxValue, int timestepAtMax, int elementIDAtMax)
		{
			// All three max fields are written together so value, time step and element ID always
			// describe the same occurrence; setting MaxValue alone leaves the old time step and ID
			// in place.
			MaxValue = maxValue; 
			TimestepAtMax = timestepAtMax; 
			ElementIDAtMax = elementIDAtMax;
		}
		//*****************************************************************************************
		//This methods sets the MinValue
		//*****************************************************************************************
		public void SetMin(double minValue, int timestepAtMin, int elementIDAtMin)
		{
			// Same rule as SetMax: write the min value, time step and ID as one unit so they never
			// disagree.
			MinValue = minValue;
			TimestepAtMin = timestepAtMin;
			ElementIDAtMin = elementIDAtMin;
		}
		//*****************************************************************************************
		//This property gets/sets the MaxValue
		//*****************************************************************************************
		public double MaxValue
		{
			get
			{
				return m_MaxValue;
			}
			set
			{
				m_MaxValue = value;
			}
		}

		//*****************************************************************************************
		//This property gets/sets the MinValue
		//*****************************************************************************************
		public double MinValue
		{
			get
			{
				return m_MinValue;
			}
			set
			{
				m_MinValue = value;
			}
		}

		//*****************************************************************************************
		//This property gets/sets the ElementIDAtMax
		//*****************************************************************************************
		public int ElementIDAtMax
		{
			get
			{
				return m_ElementIDAtMax;
			}
			set
			{
				m_ElementIDAtMax = value;
			}
		}

		//*****************************************************************************************
		//This property gets/sets the ElementIDAtMin
		//*****************************************************************************************
		public int ElementIDAtMin
		{
			get
			{
				return m_ElementIDAtMin;
			}
			set
			{
				m_ElementIDAtMin = value;
			}
		}
		//*****************************************************************************************
		//This property gets/sets the TimestepAtMax
		//*****************************************************************************************
		public Int32 TimestepAtMax
		{
			get
			{
				return m_TimestepAtMax;
			}
			set
			{
				m_TimestepAtMax = value;
			}
		}

		//*****************************************************************************************
		//This property gets/sets the TimestepAtMin
		//*****************************************************************************************
		public Int32 TimestepAtMin
		{
			get
			{
				return m_TimestepAtMin;
			}
			set
			{
				m_TimestepAtMin = value;
			}
		}

		#endregion
	}
}
