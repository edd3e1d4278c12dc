using System;

namespace Syrofen.Mapping.Forms.Components
{
	#region Class RangeUnitsChangedEventArgs

	/// <summary>
	/// The RangeUnitsChanged event arguments.
	/// </summary>
	public class RangeUnitsChangedEventArgs : System.EventArgs
	{
		#region private variables

		/// <summary>
		/// All five flags are set once in the constructor and have no setters, so a handler cannot
		/// change what later handlers see.
		/// </summary>
		private bool m_boolMinimumHasUnits;
		private bool m_boolMaximumHasUnits;
		private bool m_boolShowMinMax;
		private bool m_boolShowCalculateRange;
		private bool m_boolShowSteps;

		#endregion	//End private variables


		#region RangeUnitsChangedEventArgs constructor

		// Constructor
		/// <summary>
		/// The RangeUnitsChanged event arguments constructor.
		/// </summary>
		public RangeUnitsChangedEventArgs(bool minimumHasUnits, bool maximumHasUnits, 
			bool showMinMax, bool showCalculateRange, bool showSteps)
		{
			// Units are reported separately for minimum and maximum, so one bound can carry units
			// while the other does not.
			m_boolMinimumHasUnits = minimumHasUnits;
			m_boolMaximumHasUnits = maximumHasUnits;
			// The three Show flags are independent of the units flags and of each other; a false
			// value only hides its control.
			m_boolShowMinMax = showMinMax;
			m_boolShowCalculateRange = showCalculateRange;
			m_boolShowSteps = showSteps;
		}	

		#endregion //End RangeUnitsChangedEventArgs constructor


		#region RangeUnitsChange properties

		/// <summary>
		/// Tell us if we need to have units.
		/// </summary>
		public bool MinimumHasUnits
		{
			get
			{
				return m_boolMinimumHasUnits;
			}
		}

		/// <summary>
		/// Tell us if we need to have units.
		/// </summary>
		public bool MaximumHasUnits
		{
			get
			{
				return m_boolMaximumHasUnits;
			}
		}

		/// <summary>
		/// Test if we should show the MinMax.
		/// </summary>
		public bool ShowMinMax
		{
			get
			{
				return m_boolShowMinMax;
			}
		}

		/// <summary>
		/// Test if we should show the calculate range button.
		/// </summary>
		public bool ShowCalculateRange
		{
			get
			{
				return m_boolShowCalculateRange;
			}
		}

		/// <summary>
		/// Test if we should show the steps group.
		/// </summary>
		public bool ShowSteps
		{
			get
			{
				return m_boolShowSteps;
			}
		}

		#endregion //End Properties



	}
	#endregion //Class RangeUnitsChangedEventArgs
}
