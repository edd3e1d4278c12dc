/*
 * Mutable record of one flushing result for a pipe: peak velocity, peak shear and the flushing
 * event ID. The constructor sets all three, and each can be overwritten through its setter.
 */
namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public class FlushingPipeResult
	{
		private double m_maximumVelocity;
		private int m_flushingEventID;
		private double m_maximumShear;

		public FlushingPipeResult(double maximumVelocity, int flushingEventID, double maximumShear)
		{
			m_maximumVelocity = maximumVelocity;
			m_flushingEventID = flushingEventID;
			m_maximumShear = maximumShear;
		}

		public double MaximumVelocity
		{
			get { return m_maximumVelocity; }
			set { m_maximumVelocity = value; }
		}

		public int FlushingEventID
		{
			get { return m_flushingEventID; }
			set { m_flushingEventID = value; }
		}

		public double MaximumShear
		{
			get{ return m_maximumShear;}
			set{ m_maximumShear = value;}
		}
	}
}
