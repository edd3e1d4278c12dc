using System;
using Syrofen.Domain;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Components.Statistics
{
	/// <summary>
	/// Takes one series and splits it into events, ranks them, and fills StatsResults; GetStats is
	/// the only entry point and runs the steps in a fixed order.
	/// </summary>
	public class StatisticsAnalysis
	{
		private IDomainDataSet m_domainDataSet;
		private StatisticsDataReader m_dataReader;
		private StatsSelection m_stats;
		private double m_totalPeriods;
		private double m_eventPeriods;
		private DateTime m_wetStart;
		private DateTime m_wetEnd;
		private DateTime m_dryEnd;
		private int m_nwet;
		private double m_ysum;
		private double m_ymax;
		private double m_vsum;
		private double[] m_variableValues;
		private double[] m_volumeFlowValues;

		private const double SMALLVALUE = 0.0000001;

		public StatisticsAnalysis(IDomainDataSet domainDataSet)
		{
			m_domainDataSet = domainDataSet;
			m_dataReader = new StatisticsDataReader(m_domainDataSet);
		}

		public void GetStats(StatsSelection statsSel, System.Collections.IList eventList, StatsResults results)
		{
			m_stats = statsSel;

			// Nodes and air valves lose the volume threshold for flow, depth and every variable
			// past RENDATIAHeight, so events there depend only on MinEventValue.
			if (statsSel.ObjectType == ObjectCategoryEnum.Node 
				|| statsSel.ObjectType == ObjectCategoryEnum.AirValve)
			{
				if (statsSel.VariableType == StatVariableTypeEnum.Flow
					|| statsSel.VariableType == StatVariableTypeEnum.Depth
					|| statsSel.VariableType > StatVariableTypeEnum.RENDATIAHeight)
				{
					m_stats.MinEventVolume = -1;  // for flow, depth, RENDATIA, velocity, froude # and all other pararmeters, no event volume threshold
				}
			}

			// FindDuration must run first: the PlotPosition it sets is what
			// CalculateEventReturnFrequency reads.
			FindDuration(eventList, results);
			FindEvents(eventList);
			// RankEvents must come before FindStats and the return periods, since both rely on
			// sort order and Rank.
			RankEvents(eventList);
			FindStats(eventList, results);
			CalculateEventReturnFrequency(eventList, results);

			//clear the variable
			VariableValues = null;
			VolumeFlowValues = null;
		}

		private void FindDuration(System.Collections.IList eventList, StatsResults results)
		{
			DateTime t1 = DataReader.StartDateTime;
			DateTime t2 = t1.AddSeconds((int)((DataReader.NumberOfSteps - 1) * DataReader.TimeStep));

			int nmonth;
			int nyear;

			TimeSpan totalTimeSpan = t2 - t1;

			// A 365-day year and rounding to nearest: 500 days gives 16 months and 1 year, so
			// month plotting is used.
			nmonth = Convert.ToInt32(Math.Floor(totalTimeSpan.TotalDays / 365 * 12 + 0.5));
			nyear = Convert.ToInt32(Math.Floor(totalTimeSpan.TotalDays / 365 + 0.5));
			if (nyear < 3)
			{
				m_stats.PlotPosition = PlotPositionEnum.Months;
				results.Duration = nmonth;
			}
			else
			{
				m_stats.PlotPosition = PlotPositionEnum.Years;
				results.Duration = nyear;
			}
		}

		//wet start is the first time the object exceeded threshold.
		//wet end is the last time the object exceeded threshold
		//dry end keeps updating if the variable has low values but still below threshold.  
		//		If the duration between 2 events is longer than the MinEventDelta threshold, 
		//		then we would include "dry end" in the previous event, other wise we don't,
		//		and count it towards the next event
		private void FindEvents(System.Collections.IList eventList)
		{
			double v, vol;
			int i;
			m_totalPeriods = 0;
			m_eventPeriods = 0;

			InitConditions(DataReader.StartDateTime);
			for (i = 0; i < DataReader.NumberOfSteps; i++)
			{
				// Dates are offset one step ahead: step i covers newDate1 to newDate2, that is,
				// step i+1 to step i+2 from the start.
				DateTime newDate1 = DataReader.StartDateTime.AddSeconds((int)((i + 1) * DataReader.TimeStep));
				DateTime newDate2 = newDate1.AddSeconds((int)DataReader.TimeStep);

				//if the new date1 is beyond the day/month/year then the new rainfall 
				//period has begun
				if (IsNewEventPeriod(newDate1, newDate2))
				{
					++m_totalPeriods;
				}

				//we only add the new event when it's wet, if it's dry, then we keep updating
				//the dry end until the conditions for adding a new event are satisified.
				if (m_nwet > 0)
				{
					AddNewEvent(eventList, newDate1);
				}

				// Only the magnitude counts, so negative flows or values form events just as
				// positive ones do.
				v = Math.Abs(GetVariableValue(m_stats, i));
				if (m_stats.FlowVaribleIndex == m_stats.VarIndex)
				{
					vol = v;
				}
				else
				{
					if (m_stats.FlowVaribleIndex >= 0)
					{
						vol = Math.Abs(GetVolumeFlowValue(m_stats, i));
					}
					else
					{
						vol = 0;
					}
				}

				// Volume builds up at every step, wet or dry, so an event's volume also includes
				// the dry steps between its wet steps.
				m_vsum += vol * DataReader.TimeStep;
				if (m_stats.IsQualParam)
				{
					if (m_stats.StatsType == StatisticMethodEnum.MeanLoad
						|| m_stats.StatsType == StatisticMethodEnum.TotalLoad)
					{
						// For load statistics each value becomes a rate, value times flow, with
						// the flow's cubic feet converted to liters.
						v = Unit.Liters.ConvertFrom(v * vol,
							Unit.CubicFeet);
					}
				}
				m_dryEnd = newDate2;

				// With MinEventVolume set to -1 an event may form even when there is no flow;
				// otherwise a step counts as wet only if it also carries volume.
				if (m_stats.MinEventVolume < -0.1 || vol > SMALLVALUE)
				{
					//if minEventVolume is negative, then we have no threshold, and
					//we use MinEventValue threshold
					//if vol > 0, updtate dry end
					if (v > SMALLVALUE && v > m_stats.MinEventValue)
					{
						if (m_nwet == 0) //this is a new event
						{
							m_wetStart = newDate1;
						}
						++m_nwet;
						m_wetEnd = newDate2;
						m_ysum += v;
						if (v > m_ymax)
						{
							m_ymax = v;
						}
					}
				}

			}

			//update dryEnd, if there is still a wet end, then we add it to the minumum delta.  
			//so that we "include" the dry period after the wet end,  because we only use this "dryend" 
			//when we want to add a new event.
			m_dryEnd = m_wetEnd.AddSeconds(Convert.ToInt32(m_stats.MinEventDelta * 3600));

			//this is necessary at the end of the time series, otherwise, we would lose the last event
			AddNewEvent(eventList, DataReader.StartDateTime.AddSeconds((int)(DataReader.NumberOfSteps * DataReader.TimeStep)));

			//to avoid divide by zero
			if (m_totalPeriods == 0)
			{
				m_totalPeriods = 1;
			}
		}

		private bool IsNewEventPeriod(DateTime date1, DateTime date2)
		{
			switch (m_stats.TimePeriod)
			{
				case EventTimePeriodEnum.EventDependent:
					//every time step counts as a period, events are only subject to interevent time, 
					//which is taken cared of in isNew in AddNewEvent
					return true;
				case EventTimePeriodEnum.Daily:
					if (date1.Day != date2.Day)
					{
						return true;
					}
					return false;
				case EventTimePeriodEnum.Monthly:
					if (date1.Month != date2.Month)
					{
						return true;
					}
					return false;
				case EventTimePeriodEnum.Annual:
					if (date2.Year > date1.Year)
					{
						return true;
					}
					return false;
				default:
					return false;
			}
		}

		private void InitConditions(DateTime newDate)
		{
			m_wetStart = newDate;
			m_wetEnd = newDate;
			m_dryEnd = newDate;
			m_ysum = 0;
			m_ymax = 0;
			m_vsum = 0;
			m_nwet = 0;
		}

		private void AddNewEvent(System.Collections.IList eventList, DateTime newDate)
		{
			bool isNew = false;
			double vol;

			//first, must deteriming whether or not this is a new event by events, daily,
			//monthly, or annual.  For daily, only the calendar date is important
			switch (m_stats.TimePeriod)
			{
				case EventTimePeriodEnum.EventDependent:
					//the interevent time has passed since the dry end, we have a new event wet start
					TimeSpan ts = m_dryEnd - m_wetEnd;
					// Hours compared with MinEventDelta: with a 2 h threshold, a dry end 90
					// minutes after the wet end gives 1.5 and the event stays open.
					if ((24 * ts.TotalDays) >= m_stats.MinEventDelta)
					{
						isNew = true;
					}
					break;
				case EventTimePeriodEnum.Daily:
					if (newDate.Date > m_wetStart.Date)
					{
						isNew = true;
					}
					break;
				case EventTimePeriodEnum.Monthly:
					if (newDate.Month != m_wetStart.Month)
					{
						isNew = true;
					}
					break;
				case EventTimePeriodEnum.Annual:
					if (newDate.Year != m_wetStart.Year)
					{
						isNew = true;
					}
					break;
			}

			if ((m_stats.ObjectType == ObjectCategoryEnum.Node
				&& (m_stats.VariableType == StatVariableTypeEnum.Flow
				|| m_stats.VariableType == StatVariableTypeEnum.VolumeFlow))
				|| (m_stats.ObjectType == ObjectCategoryEnum.System
				&& m_stats.VariableType == StatVariableTypeEnum.Depth))
			{
				vol = m_vsum / 3600;  //3600 was introduce earlier to convert to hour
			}
			else if (m_stats.ObjectType == ObjectCategoryEnum.Node
				&& m_stats.VariableType == StatVariableTypeEnum.Depth
				&& m_stats.StatsType == StatisticMethodEnum.Total)   //watershed builder only
			{
				vol = m_vsum * DataReader.GetCatchmentArea(m_stats.ID) / 3600 / 12; //3600 was introduce earlier to convert to hour and 12 is for in to ft
			}
			else
			{
				vol = m_vsum;
			}

			if (isNew && m_nwet > 0)
			{
				if (vol > m_stats.MinEventVolume)
				{
					//we are officially addint a new event

					StatsEvent e = new StatsEvent();
					if (m_stats.TimePeriod == EventTimePeriodEnum.EventDependent)
					{
						e.StartDate = m_wetStart;

						TimeSpan ts = m_wetEnd - m_wetStart;
						// Duration is in seconds; it runs from wet start to wet end, so dry gaps
						// inside the event are included.
						e.Duration = ts.TotalHours * 3600;
						// Adds the wet span in time steps, so EventFreq becomes the share of steps
						// that fall inside events.
						m_eventPeriods += ts.TotalHours * 3600 / DataReader.TimeStep;
					}
					else
					{
						e.StartDate = m_wetStart;
						e.Duration = m_nwet * DataReader.TimeStep;
						// For calendar periods each event counts as one period, so EventFreq
						// becomes the share of days, months or years that had an event.
						++m_eventPeriods;
					}
					switch (m_stats.StatsType)
					{
						case StatisticMethodEnum.Mean:
							e.Value = m_ysum / m_nwet;
							break;
						case StatisticMethodEnum.Peak:
							e.Value = m_ymax;
							break;
						case StatisticMethodEnum.Total:
							e.Value = vol;
							break;
						case StatisticMethodEnum.Duration:
							e.Value = e.Duration;
							break;
						case StatisticMethodEnum.InterEventTime:
							e.Value = GetEventDelta(eventList);
							break;
						case StatisticMethodEnum.MeanConcen:
							e.Value = m_ysum / m_nwet;
							break;
						case StatisticMethodEnum.MeanLoad: //the result is in mg, and need to be divided by 1000 to make it kg for dialog display
							e.Value = m_ysum / m_nwet;
							break;
						case StatisticMethodEnum.PeakConcen:
							e.Value = m_ymax;
							break;
						case StatisticMethodEnum.PeakLoad: //the result is in mg, and need to be divided by 1000 to make it kg for dialog display
							// Mean flow over the wet steps times the peak value gives a peak load,
							// converted from cubic feet to liters.
							e.Value = Unit.Liters.ConvertFrom(vol * m_ymax / (m_nwet * DataReader.TimeStep),
								Unit.CubicFeet);
							break;
						case StatisticMethodEnum.TotalLoad: //the result is in mg, and need to be divided by 1000 to make it kg for dialog display
							e.Value = m_ysum * DataReader.TimeStep;
							break;
						default:
							e.Value = 0;
							break;
					}
					eventList.Add(e);
					// State is reset only when an event is kept, so wet steps below the volume
					// threshold roll into the next event.
					InitConditions(newDate);
				}
			}
		}

		private double GetEventDelta(System.Collections.IList eventList)
		{
			StatsEvent e;
			DateTime d1, d2;
			if (eventList.Count == 0)
			{
				if (m_stats.TimePeriod == EventTimePeriodEnum.EventDependent)
				{
					d1 = DataReader.StartDateTime.AddSeconds((int)DataReader.TimeStep);
					d2 = d1;
				}
				else
				{
					d1 = DataReader.StartDateTime;
					d2 = d1;
				}
			}
			else
			{
				e = (StatsEvent)eventList[eventList.Count - 1];
				d1 = e.StartDate;
				d2 = d1.AddSeconds(Convert.ToInt32(e.Duration));
			}

			if (m_stats.TimePeriod == EventTimePeriodEnum.EventDependent)
			{
				TimeSpan ts1 = m_wetStart - d1;
				TimeSpan ts2 = m_wetEnd - d2;
				//average dela of the wet start and wet end
				return (ts1.TotalHours + ts2.TotalHours) / 2;
			}
			if (m_stats.TimePeriod == EventTimePeriodEnum.Monthly)
			{
				int m1 = d1.Month;
				int m2 = m_wetStart.Month;
				if (m2 >= m1)
				{
					return ((m2 - m1) * 24);
				}
				else
				{
					return ((m2 + 12 - m1) * 24);
				}
			}
			else if (m_stats.TimePeriod == EventTimePeriodEnum.Annual)
			{
				return ((m_wetStart.Year - d1.Year) * 365 * 24);
			}
			else //if it is daily
			{
				return ((m_wetStart.Date - d1.Date).TotalDays * 24);
			}
		}

		/// <summary>
		/// Ranks after sorting: ties copy the rank of the later entry, and exceedance is
		/// Rank/(n+1), so 3 events give 0.25, 0.5 and 0.75.
		/// </summary>
		private void RankEvents(System.Collections.IList eventList)
		{
			((System.Collections.ArrayList)eventList).Sort();

			int i, n;
			n = eventList.Count;

			StatsEvent e1, e2;
			if (n > 0)
			{
				e1 = (StatsEvent)eventList[n - 1];
				e1.Rank = n;
				for (i = n - 2; i > -1; i--)
				{
					e2 = (StatsEvent)eventList[i];
					if (e1.Value == e2.Value)
					{
						e2.Rank = e1.Rank;
					}
					else
					{
						e2.Rank = i + 1;
					}
					e1 = e2;
				}
			}

			for (i = 0; i < n; i++)
			{
				StatsEvent e = (StatsEvent)eventList[i];
				e.ExceedanceFrequency = ((double)e.Rank) / (n + 1);
			}
		}

		private void FindStats(System.Collections.IList eventList, StatsResults results)
		{
			results.EventFreq = 0;
			results.Xmin = 0;
			results.Xmax = 0;
			results.StdDev = 0;
			results.Mean = 0;
			results.Skew = 0;
			results.NumOfEvents = eventList.Count;

			int n = eventList.Count;

			if (n < 1)
			{
				return;
			}

			StatsEvent e1;
			e1 = (StatsEvent)eventList[0];
			// FindStats treats the first entry as the largest and the last as the smallest, so it
			// relies on Sort leaving values in descending order.
			results.Xmax = e1.Value;
			e1 = (StatsEvent)eventList[n - 1];
			results.Xmin = e1.Value;

			results.EventFreq = m_eventPeriods / m_totalPeriods;
			double[] s = new double[4];
			for (int i = 0; i < n; i++)
			{
				e1 = (StatsEvent)eventList[i];
				double val = e1.Value;
				for (int j = 1; j <= 3; j++)
				{
					s[j] += Math.Pow(val, j);
				}
			}

			// Skewness calc. ------
			double skewCoef = 0;
			double rn = n;
			// Third central moment from raw sums; skew is that over n times variance to the power
			// 1.5, and stays 0 when the variance is 0.
			double dnum = s[3] - 3.0 * s[1] * s[2] / rn + 2.0 / rn / rn * Math.Pow(s[1], 3);
			double den1 = s[2] / rn - Math.Pow(s[1] / rn, 2);
			if (den1 < 0)
				den1 = 0;
			if (den1 > 0)
				den1 = Math.Pow(den1, 1.5);
			if (den1 != 0)
				skewCoef = dnum / den1 / rn;

			//stdev calc ----
			dnum = s[2] - s[1] * s[1] / rn;
			// Rounding can push the sum of squares slightly below zero, so it is clamped before
			// the square root.
			if (dnum < 0)
				dnum = 0;
			den1 = rn;
			// A single event uses n as the divisor rather than zero, which gives a standard
			// deviation of 0.
			if (n > 1)
				den1 = rn - 1;
			results.StdDev = Math.Sqrt(dnum / den1);

			results.Mean = s[1] / rn;
			results.Skew = skewCoef;
		}

		private void CalculateEventReturnFrequency(System.Collections.IList eventList, StatsResults results)
		{
			for (int i = 0; i < eventList.Count; i++)
			{
				StatsEvent e = (StatsEvent)eventList[i];
				if (m_stats.PlotPosition == PlotPositionEnum.Months)
				{
					// Return period in days is (Duration+1)/Rank times 30; with 12 months, rank 1
					// gives 390 days.
					e.ReturnPeriod = ((double)results.Duration + 1) / e.Rank
						* 30; //each month is 30 days
				}
				else
				{
					e.ReturnPeriod = ((double)results.Duration + 1) / e.Rank
						* 12 * 30; //each month is 30 days
				}
			}
		}

		private StatisticsDataReader DataReader
		{
			get
			{
				return m_dataReader;
			}
		}

		private double[] VariableValues
		{
			get
			{
				if (m_variableValues == null)
				{
					m_variableValues = DataReader.GetVarialbeValues(m_stats);
				}
				return m_variableValues;
			}
			set
			{
				m_variableValues = value;
			}
		}

		private double[] VolumeFlowValues
		{
			get
			{
				if (m_volumeFlowValues == null)
				{
					m_volumeFlowValues = DataReader.GetVolumeFlowValues(m_stats);
				}
				return m_volumeFlowValues;
			}
			set
			{
				m_volumeFlowValues = null;
			}
		}

		private double GetVariableValue(StatsSelection statsSelect, int timeIndex)
		{
			// Indexes past the end of the series read as 0, so a short array ends in dry steps
			// rather than an exception.
			if ((timeIndex >= VariableValues.Length))
			{
				return 0;
			}
			return VariableValues[timeIndex];
		}

		private double GetVolumeFlowValue(StatsSelection statsSelect, int timeIndex)
		{
			if ((timeIndex >= VolumeFlowValues.Length))
			{
				return 0;
			}
			return VolumeFlowValues[timeIndex];
		}
	}
}
