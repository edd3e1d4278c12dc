using System;
using Syrofen.Support.Library;

namespace Syrofen.Framework.Manager
{
	public class ScenarioAnimationTimeStepElement
	{
		double m_doubleTime;
		int m_intTimeStepIndex;

		public ScenarioAnimationTimeStepElement(double time, int timeStepIndex)
		{
			m_doubleTime = time;
			m_intTimeStepIndex = timeStepIndex;
		}

		/// <summary>
		/// Gets or sets the elapsed time in seconds
		/// </summary>
		public double Time
		{
			get
			{
				return m_doubleTime;
			}
			set
			{
				m_doubleTime = value;
			}
		}
		
		public string ClockTime
		{
			get
			{
				// The time is truncated to whole seconds before it is formatted. For example,
				// 3725.9 shows as the clock text for 3725 seconds. The setter discards any value.
				return StringLibrary.ConvertSecondsToHourMinuteSecondString((int)Time);
			}
			set
			{
			}
		}

		public int TimeStepIndex
		{
			get
			{
				return m_intTimeStepIndex;
			}
			set
			{
				m_intTimeStepIndex = value;
			}
		}

		/// <summary>
		/// Gets or sets the elapsed time in seconds. Alias of Time
		/// </summary>
		public double DateTime
		{
			get
			{
				return Time;
			}
			set
			{
				Time = value;
			}
		}
	}
}
