using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	/// <summary>
	/// Summary description for ReportingTimeSteps.
	/// </summary>
	public class ReportingTimeSteps
	{
		
		/// <summary>
		/// Ranges in the order added; every reader sorts them through Sort() before use, so callers
		/// may add in any order.
		/// </summary>
		private ArrayList m_timeSteps;
		private int m_initialReportTimeStep;
		/// <summary>
		/// Cleared by every add, so the next read re-sorts and re-derives the initial report step.
		/// </summary>
		private bool m_sorted;

		public ReportingTimeSteps()
		{
			m_sorted = false;
			m_timeSteps = new ArrayList();
		}

		public void AddReportingTimeStep(ReportingTimeStep reportingTimeStep)
		{
			m_sorted = false;
			m_timeSteps.Add(reportingTimeStep);
		}

		/// <summary> Get a list of hydraulic timesteps in seconds </summary>
		/// <returns> IList hydraulic timesteps</returns>
		public IList GetHydraulicTimeSteps()
		{
			int				i;
			IList			anArrayList = null;			
			ReportingTimeStep	aReportingTimeStep = null;

			// Sorting first keeps the returned list aligned index for index with
			// GetReportingTimeSteps.
			if (!m_sorted)
			{
				Sort();
			}

			anArrayList = new ArrayList();

			for (i = 0; i < m_timeSteps.Count; i++)
			{
				aReportingTimeStep = (ReportingTimeStep)m_timeSteps[i];
				anArrayList.Add(aReportingTimeStep.HydraulicStep);
			}
			
			return anArrayList;
		}
		 
		/// <summary> Get a list of reporting timesteps in seconds </summary>
		/// <returns> IList reporting timesteps </returns>
		// this list will include a value for the zero time step. 
		// it will be positive when it is a constant report step
		// it will be -1 when it is a report at last step only
		// it will be 0 when it is is a report all steps
		// these numbers are in seconds
		public IList GetReportingTimeSteps()
		{
			IList						anArrayList = null;
			int						i, reportType;
			ReportingTimeStep			aReportingTimeStep = null;

			if (!m_sorted)
			{
				Sort();
			}

			anArrayList = new ArrayList();

			for (i = 0; i < m_timeSteps.Count; i++)
			{
				aReportingTimeStep = (ReportingTimeStep)m_timeSteps[i];
				reportType = aReportingTimeStep.ReportType;
				switch( reportType )
				{
					case 0:
						// if all steps are to be reported, add the value 0
						// to distinguish it from constant and last step report
						anArrayList.Add(0);
						break;
					case 1:
						// if constant reporting is on, add the reporting constant
						// step in seconds
						anArrayList.Add(aReportingTimeStep.ReportStep );
						break;
					case 2:
						// if last step reporting is on, then add the time value
						// -1 to indicate it is in fact the last time step by setting
						// all the report times to -1 (they will be calculated later)
						anArrayList.Add(-1);
						break;
					// Unknown report types are treated like report-all-steps, so the list still
					// has one entry per range.
					default:
						anArrayList.Add(0);
						break;
				}
			}
			
			return anArrayList;
		}

		public int GetInitialReportTimeStep()
		{
			// Sorting here also refreshes m_initialReportTimeStep, which is only assigned inside
			// Sort().
			if (!m_sorted)
			{
				Sort();
			}

			// Stays 0 while no range has been added.
			return m_initialReportTimeStep;
		}		

		[return: MarshalAs(UnmanagedType.U1)]
		public bool ValidateAtLeastOneTimeStep()
		{
			if (m_timeSteps.Count == 0)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		// Returns true if first time step has hydraulic time step == 0.
		[return: MarshalAs(UnmanagedType.U1)]
		public bool ValidateFirstHydraulicTimeStepIsZero()
		{
			ReportingTimeStep	aReportingTimeStep = null;

			if (!m_sorted)
			{
				Sort();
			}

			// An empty schedule fails this check rather than passing it.
			if (m_timeSteps.Count > 0)
			{
				aReportingTimeStep = (ReportingTimeStep)m_timeSteps[0];
				return (aReportingTimeStep.HydraulicStep == 0);
			}
			else
			{
				return false;
			}
		}

		/*****************************************************
		 * 
		 * This method checks to see if at least one time step
		 * will have results reported. This is done by
		 * walking through the user defined reporting times.
		 * 
		 *****************************************************/
		[return: MarshalAs(UnmanagedType.U1)]
		public bool ValidateAtLeastOneTimeStepResultRequested(int duration)
		{
			ReportingTimeStep	aReportingTimeStep = null;
			int					i;

			if (!m_sorted)
			{
				Sort();
			}
			
			// Only report-all and constant ranges can yield a result; last-step ranges are never
			// counted here.
			for (i = 0; i < m_timeSteps.Count; i++)
			{
				aReportingTimeStep = (ReportingTimeStep)m_timeSteps[i];
				switch(aReportingTimeStep.ReportType)
				{
					case 0:
						if (aReportingTimeStep.HydraulicStep <= duration)
							return true;
						break;
					case 1:
						// A constant range must fit one whole interval before the duration: start
						// 3600, step 900, duration 4500 passes, duration 4400 fails.
						if ((aReportingTimeStep.HydraulicStep <= duration) && 
							(aReportingTimeStep.HydraulicStep + aReportingTimeStep.ReportStep <= duration))
							return true;
						break;
					default:
						break;
				}
			}
			
			return false;
		}

		/*****************************************************
		 * 
		 * This method checks to see times that are evenly 
		 * divisible by the constant step size within the
		 * same range (constant). 
		 * 
		 *****************************************************/
		[return: MarshalAs(UnmanagedType.U1)]
		public bool ValidateConstantStepsFactorIntoConstantDuration()
		{
			int					i, prevHydStep, diff, remainder;
			ReportingTimeStep	prevReportingTimeStep = null;
			ReportingTimeStep	aReportingTimeStep = null;
			
			if (!m_sorted)
			{
				Sort();
			}
			
			// The last range is never examined, since the bound stops one short of the count.
			for (i = 0; i < m_timeSteps.Count - 1; i++)
			{
				aReportingTimeStep = (ReportingTimeStep)m_timeSteps[i];
				if (aReportingTimeStep.ReportType == 1)
				{
					prevReportingTimeStep = (ReportingTimeStep)m_timeSteps[i+1];
					prevHydStep = prevReportingTimeStep.HydraulicStep;
					// The distance forward to the next range's start must be a whole number
					// of report steps: 7200 - 3600 = 3600 with step 900 leaves remainder 0 and
					// passes.
					diff = (prevHydStep - aReportingTimeStep.HydraulicStep);
					remainder = 0;
					Math.DivRem(diff, aReportingTimeStep.ReportStep, out remainder);
					if (remainder != 0)
						return false;
				}
			}

			return true;
		}		
		
		
		/***************
		 * Private Methods
		 ***************/
	
		private void Sort()
		{
			ReportingTimeStep	aReportingTimeStep = null;

			m_timeSteps.Sort(new ReportingTimeStepComparer());
			m_sorted = true;

			// With no ranges the initial report step keeps its previous value.
			if (m_timeSteps.Count > 0)
			{
				aReportingTimeStep = (ReportingTimeStep)m_timeSteps[0];
				// Taken from the earliest range after sorting, whatever its report type.
				m_initialReportTimeStep = aReportingTimeStep.ReportStep;
			}
		}
	}
}
