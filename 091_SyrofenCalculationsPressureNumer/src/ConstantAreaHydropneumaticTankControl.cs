/*
 * Tracks, for one tank ID, whether a reported RENDATIA value has come within 0.05 of the on level
 * and of the off level. Once set, each flag stays true, and AllConditionsMet becomes true only
 * after both levels have been seen. Reports for other element IDs are ignored.
 */
namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	/// <summary>
	/// Records whether a tank's RENDATIA has reached both its on and its off level during a run.
	/// </summary>
	public class ConstantAreaHydropneumaticTankControl
	{
		private int m_hydropneumaticTankID;
		private double m_RENDATIAOn;
		private double m_RENDATIAOff;
		private bool m_onConditionMet;
		private bool m_offConditionMet;

		public ConstantAreaHydropneumaticTankControl(int hydropneumaticTankID, double RENDATIAOn, double RENDATIAOff)
		{
			m_hydropneumaticTankID = hydropneumaticTankID;
			m_RENDATIAOn = RENDATIAOn;
			m_RENDATIAOff = RENDATIAOff;
			m_onConditionMet = false;
			m_offConditionMet = false;
		}

		public int HydropneumaticTankID
		{
			get { return m_hydropneumaticTankID; }
		}

		public bool AllConditionsMet
		{
			get { return m_onConditionMet && m_offConditionMet; }
		}

		public void InspectControl( int conditionElementID, double rendatiaValue )
		{
			// Absolute band on either side of a level, e.g. an on level of 10 matches values
			// within 0.05 of 10.
			double tolerance = 5.0 / 100;

			if ( conditionElementID != m_hydropneumaticTankID )
			{
				return;
			}

			// A value within tolerance of both levels sets only the on flag, because the off test
			// sits in the else branch.
			if ( Syrofen.Support.Library.MathLibrary.EqualsWithinAbsoluteTolerance( rendatiaValue, m_RENDATIAOn, tolerance ) )
			{
				m_onConditionMet = true;
			}
			else if (Syrofen.Support.Library.MathLibrary.EqualsWithinAbsoluteTolerance( rendatiaValue, m_RENDATIAOff, tolerance ) )
			{
				m_offConditionMet = true;
			}
		}
	}
}
