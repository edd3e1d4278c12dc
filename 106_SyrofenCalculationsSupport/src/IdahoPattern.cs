/*
 * Holds a repeating time series of multipliers and answers point and time-averaged queries against
 * it, each scaled by a day-of-week and a month-of-year factor. Points are appended with AddPoint
 * as offsets from the pattern start time. The span from first to last point is one period, and the
 * last point stands for the first point of the next period. A cursor made of an index and a repeat
 * count locates any absolute time in that repeating sequence. Every query resets the cursor
 * through MoveToPositionJustBefore and then steps it forward with MoveNext.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrofen.Calculations.Support
{
	public partial class IdahoPattern
	{
		/// <summary>
		/// Both start times are seconds after midnight and must lie in 0..86399; query times are
		/// later counted from the analysis start, and stored point times from the pattern start.
		/// </summary>
		public IdahoPattern(bool isStepWise, int analysisStartTime, int patternStartTime, DateTime analysisBaseDate)
		{
			if (analysisStartTime < 0 || analysisStartTime >= 86400)
				throw new Exception("Unexpected analysisStartTime in Syrofen.Water.Darwin.Common.Engine.Loader.Pattern ctor.");
			if (patternStartTime < 0 || patternStartTime >= 86400)
				throw new Exception("Unexpected patternStartTime in Syrofen.Water.Darwin.Common.Engine.Loader.Pattern ctor.");

			m_isStepWise = isStepWise;
			m_analysisStartTime = analysisStartTime;
			m_patternStartTime = patternStartTime;
			m_analysisBaseDate = analysisBaseDate;
		}

		public double GetMultiplierForTime(int timeFromStartInSeconds)
		{
			// Shifts the query time onto the same clock as the stored point times, which already
			// include the pattern start.
			int wantedTimeInSeconds = m_analysisStartTime + timeFromStartInSeconds;

			if (m_times == null)
				m_times = new List<int>();

            // With no points the pattern returns 1.0, without applying the day or month factors.
            if (m_times.Count == 0)
                return 1.0;

			MoveToPositionJustBefore(wantedTimeInSeconds);

			double multiplierFromPattern;

			int timeStart = 0;
			double multiplierStart = 0;
			// After positioning, CurrentTime is at or before the wanted time, so the loop runs at
			// least once. It ends with the start values taken from the last point at or before the
			// wanted time, and the cursor on the next point, which supplies the end values.
			if (wantedTimeInSeconds >= CurrentTime)
			{
				do
				{
					timeStart = CurrentTime;
					int currentIndex = m_currentIndex;
					if (m_multipliers == null)
						m_multipliers = new List<double>();
					multiplierStart = m_multipliers[currentIndex];
					MoveNext();
				} while (wantedTimeInSeconds >= CurrentTime);
			}

			int timeEnd = CurrentTime;
			double multiplierEnd = CurrentMultiplier;

			if (m_isStepWise)
				multiplierFromPattern = multiplierStart;
			else
			{
				// Linear interpolation between the two bracketing points. For example, points (0
				// s, 1.0) and (3600 s, 2.0) with a wanted time of 1800 give a slope of 1/3600 and
				// 1.0 + 1800/3600 = 1.5. When both values are equal, the division is skipped.
				if (multiplierEnd == multiplierStart)
					multiplierFromPattern = multiplierStart;
				else
				{
					double slope =
						(multiplierEnd - multiplierStart) /
						(timeEnd - timeStart);
					multiplierFromPattern =
						multiplierStart - timeStart * slope +
						wantedTimeInSeconds * slope;
				}
			}

			// The day and month factors use the wanted time counted from midnight of the base
			// date, so a query can fall on a later weekday or month than the base date.
			double totalMultiplier =
				DailyMultipliers[GetDayOfWeekIndex(wantedTimeInSeconds)] *
				multiplierFromPattern;

			return MonthlyMultipliers[GetMonthOfYearIndex(wantedTimeInSeconds)] *
					totalMultiplier;
		}

		public double GetAverageMultiplierBetweenTimes(int timeInSecondsStart, int timeInSecondsEnd)
		{
			// A zero-length interval has no duration to average over, so the point value is
			// returned.
			if (timeInSecondsStart == timeInSecondsEnd)
				return GetMultiplierForTime(timeInSecondsStart);

			if (timeInSecondsStart > timeInSecondsEnd)
			{
				int temp = timeInSecondsStart;
				timeInSecondsStart = timeInSecondsEnd;
				timeInSecondsEnd = temp;
			}

			int timeFromStartInSecondsStart = m_analysisStartTime + timeInSecondsStart;
			int timeFromStartInSecondsEnd = m_analysisStartTime + timeInSecondsEnd;

			if (m_times == null)
				m_times = new List<int>();

			if (m_times.Count == 0)
			{
				return 1.0;
			}
			MoveToPositionJustBefore(timeFromStartInSecondsStart);

			// Collects the sub-interval boundaries: the start time, each pattern point time after
			// it up to the end, and the end time.
			List<int> timeIncrementList = new List<int>();
			// This loop only moves the cursor past the start time; because the start is at or
			// after CurrentTime on each pass, only the start time is left in the list.
			if (timeFromStartInSecondsStart >= CurrentTime)
			{
				do
				{
					timeIncrementList.Clear();
					timeIncrementList.Add(timeFromStartInSecondsStart);
					if (timeFromStartInSecondsStart < CurrentTime)
						timeIncrementList.Add(CurrentTime);

					MoveNext();
				} while (timeFromStartInSecondsStart >= CurrentTime);
			}

			// Adds every pattern point time up to and including the end. For example, points at 0,
			// 3600 and 7200 with the range 1800 to 5400 give [1800, 3600] here, and 5400 is
			// appended below.
			if (timeFromStartInSecondsEnd >= CurrentTime)
			{
				do
				{
					timeIncrementList.Add(CurrentTime);
					MoveNext();
				} while (timeFromStartInSecondsEnd >= CurrentTime);
			}
			// An end that falls exactly on a pattern point is already in the list and is not added
			// twice.
			if (timeIncrementList[timeIncrementList.Count - 1] != timeFromStartInSecondsEnd)
				timeIncrementList.Add(timeFromStartInSecondsEnd);

			double multiplierTimesTotalDeltaTime = 0;
			// The list must be complete before this loop, because each GetMultiplierForTime call
			// resets the cursor. Linear patterns use the trapezoid rule and stepwise patterns the
			// value at each sub-interval start. For points (0, 1), (3600, 2), (7200, 1) and the
			// range 1800 to 5400, this gives (1800 * 1.75 + 1800 * 1.75) / 3600 = 1.75.
			for (int i = 0; i < timeIncrementList.Count - 1; ++i)
			{
				int	deltaTime = timeIncrementList[i + 1] - timeIncrementList[i];
				double	midDeltaTimeMultiplier;
				if (!m_isStepWise)
					midDeltaTimeMultiplier = (GetMultiplierForTime(timeIncrementList[i + 1] - m_analysisStartTime) +
												GetMultiplierForTime(timeIncrementList[i] - m_analysisStartTime)) * 0.5;
				else
					midDeltaTimeMultiplier = GetMultiplierForTime(timeIncrementList[i] - m_analysisStartTime);
				multiplierTimesTotalDeltaTime +=  deltaTime * midDeltaTimeMultiplier;
			}

			return multiplierTimesTotalDeltaTime / (timeFromStartInSecondsEnd - timeFromStartInSecondsStart);
		}

		public void AddPoint(int timeInSeconds, double multiplier)
		{
			int patternStartTimeInSeconds = m_patternStartTime;

			if (m_times == null)
				m_times = new List<int>();
			// Points are stored on the pattern-start clock and are not sorted, so calls must come
			// in time order; GetIsValid reports points that are not in order.
			m_times.Add(patternStartTimeInSeconds + timeInSeconds);

			if (m_multipliers == null)
				m_multipliers = new List<double>();
			m_multipliers.Add(multiplier);
		}

		public IdahoPatternValidationFailureType GetIsValid()
		{
			if (m_times == null)
				m_times = new List<int>();

			// The checks run in this order, and the first failure found is returned.
			if (m_times.Count < 2)
				return  IdahoPatternValidationFailureType.NotEnoughPoints;

			if (m_times == null)
				m_times = new List<int>();

			if (m_times[1]  == 0)
				return  IdahoPatternValidationFailureType.FirstTimeIsZero;

			if (CheckTimesForDuplicate())
				return  IdahoPatternValidationFailureType.DuplicateTimes;

			// The last point is the first point of the next period, so its multiplier must match
			// the first one within 1e-6.
			if (!Syrofen.Support.Library.MathLibrary.EqualsWithinAbsoluteTolerance(Multipliers[0], Multipliers[Multipliers.Count - 1], 1e-06))
				return IdahoPatternValidationFailureType.LastMultiplierMustMatchStartMultiplier;

			if (CheckForOutOfOrderTimes ())
				return IdahoPatternValidationFailureType.PatternPointsOutOfOrder;

			return  IdahoPatternValidationFailureType.NoError;
		}

		/// <summary>
		/// Sunday is 0, as in <see cref="DailyMultipliers"/>; the time counts seconds from midnight
		/// of the analysis base date.
		/// </summary>
		int GetDayOfWeekIndex(int timeFromBaseDateInSeconds)
		{
			return (int)m_analysisBaseDate.Date.AddSeconds(timeFromBaseDateInSeconds).DayOfWeek;
		}

		/// <summary>
		/// January is 0, as in <see cref="MonthlyMultipliers"/>.
		/// </summary>
		int GetMonthOfYearIndex(int timeFromBaseDateInSeconds)
		{
			return m_analysisBaseDate.Date.AddSeconds(timeFromBaseDateInSeconds).Month - 1;
		}

		/// <summary>
		/// Evaluates the line through (time1, multiplier1) and (time2, multiplier2) at
		/// timeInSeconds in point-slope form; equal multipliers are returned directly, without
		/// dividing.
		/// </summary>
		double InterpolatedMultiplierFor(int timeInSeconds,
											int time1,
											int time2,
											double multiplier1,
											double multiplier2)
		{
			if (multiplier2 == multiplier1)
				return multiplier1;

			double slope =
				(multiplier2 - multiplier1) /
				(time2 - time1);
			double multiplier =
				multiplier1 - time1 * slope +
				timeInSeconds * slope;

			return multiplier;
		}

		/// <summary>
		/// With fewer than two points, the cursor is left as it is.
		/// </summary>
		void MoveToPositionJustBefore(int timeFromBaseDateInSeconds)
		{
			if (m_times == null)
				m_times = new List<int>();

			if (m_times.Count >= 2)
			{
				CurrentIndex = 0;
				RepeatCount = 0;

				// FastFind jumps whole periods by changing RepeatCount, then RefinePosition walks
				// point by point to the last point at or before the time. For offsets 0, 3600 and
				// 7200 and a time of 9000, FastFind stops at repeat 2 (14400), and RefinePosition
				// steps back to 10800 and then to 7200.
				FastFind(timeFromBaseDateInSeconds);
				RefinePosition(timeFromBaseDateInSeconds);
			}
		}

		void FastFind(int timeFromBaseDateInSeconds)
		{
			// When the first point is already after the time, this steps back whole periods until
			// it is at or before the time; otherwise it steps forward until it is after.
			if (CurrentTime > timeFromBaseDateInSeconds)
			{
				if (CurrentTime > timeFromBaseDateInSeconds)
				{
					do
					{
						--RepeatCount;
					} while (CurrentTime > timeFromBaseDateInSeconds);
				}
			}
			else
			{
				if (CurrentTime <= timeFromBaseDateInSeconds)
				{
					do
					{
						++RepeatCount;
					} while ( CurrentTime <= timeFromBaseDateInSeconds );
				}
			}
		}

		void RefinePosition(int timeFromBaseDateInSeconds)
		{
			if (CurrentTime > timeFromBaseDateInSeconds)
			{
				if (CurrentTime > timeFromBaseDateInSeconds)
				{
					do
					{
						MovePrevious();
					} while (CurrentTime > timeFromBaseDateInSeconds);
				}
			}
			else
			{
				if (CurrentTime <= timeFromBaseDateInSeconds)
				{
					do
					{
						MoveNext();
					} while ( CurrentTime <= timeFromBaseDateInSeconds);
				}

				MovePrevious();
			}
		}

		void MoveNext()
		{
			// The index runs only to Count - 2, because the last point coincides with index 0 of
			// the next period; wrapping past it advances RepeatCount, and MovePrevious mirrors
			// this.
			if (++CurrentIndex > Times.Count - 2)
			{
				++RepeatCount;
				CurrentIndex = 0;
			}
		}

		void MovePrevious()
		{
			if (--CurrentIndex < 0)
			{
				--RepeatCount;
				CurrentIndex = Times.Count -2 ;
			}
		}

		bool CheckTimesForDuplicate()
		{
			if (m_times == null)
				m_times = new List<int>();

			if (m_times.Count < 2)
				return false;

			// The dictionary serves only as a set of times already seen.
			Dictionary<int,int> times = new Dictionary<int,int>();

			for (int i = 0; i < m_times.Count; ++i)
			{
				if (times.ContainsKey(m_times[i]))
					return true;
				if (m_times == null)
					m_times = new List<int>();
				times.Add(m_times[i], 0);
			}

			return false;
		}

		bool CheckForOutOfOrderTimes()
		{
			if (m_times == null)
				m_times = new List<int>();

			if (m_times.Count < 2)
				return false;

			for (int i = 1; i < m_times.Count; ++i)
			{
				if (m_times == null)
					m_times = new List<int>();
				// Times must strictly increase; equal neighbours count as out of order.
				if (m_times[i] <= m_times[i-1])
					return true;
			}

			return false;
		}

		public int Count
		{
                get {
                    if (m_times == null)
                        m_times = new List<int>();
                    return m_times.Count;
                }
		}

		public bool IsStepWise
		{
			get { return m_isStepWise; }
		}

		public int AnalysisStartTime
		{
			get { return m_analysisStartTime; }
		}

		public int PatternStartTime
		{
			get { return m_patternStartTime; }
		}

		public DateTime AnalysisBaseDate
		{
			get { return m_analysisBaseDate; }
		}

		/// <summary>
		/// Created on first use with all seven entries set to 1.0, with Sunday at index 0; callers
		/// write into the returned array directly.
		/// </summary>
		public double[] DailyMultipliers
		{
			get
			{
				if (m_dailyMultipliers == null)
				{
					m_dailyMultipliers = new double[7];
					for (int i = 0; i < 7; ++i)
						m_dailyMultipliers[i] = 1.0;
				}

				return m_dailyMultipliers;
			}
		}

		/// <summary>
		/// Created on first use with all twelve entries set to 1.0, with January at index 0;
		/// callers write into the returned array directly.
		/// </summary>
		public double[] MonthlyMultipliers
		{
			get
			{
				if (m_monthlyMultipliers == null)
				{
					m_monthlyMultipliers = new double[12];
					for (int i = 0; i < 12; ++i)
						m_monthlyMultipliers[i] = 1.0;
				}

				return m_monthlyMultipliers;
			}
		}

		int		CurrentIndex
		{
			get { return m_currentIndex; }
			set { m_currentIndex = value; }
		}

		int		RepeatCount
		{
			get { return m_repeatCount; }
			set { m_repeatCount = value; }
		}

		double	CurrentMultiplier
		{
			get
			{
				int currentIndex = m_currentIndex;
				if (m_multipliers == null)
					m_multipliers = new List<double>();
				return m_multipliers[currentIndex];
			}
		}

		int		CurrentTime
		{
			get
			{
				if (m_times == null)
					m_times = new List<int>();
				// A point's absolute time is its stored time plus as many whole periods as the
				// repeat count, which can be negative.
				return m_times[m_currentIndex] + PatternLengthInSeconds * m_repeatCount;
			}
		}

		int		PatternLengthInSeconds
		{
			get
			{
				if (m_times == null)
					m_times = new List<int>();

				if (m_times.Count < 2)
					return 0;

				// The period runs from the first to the last stored point, for example 7200 for
				// offsets 0, 3600 and 7200.
				return m_times[m_times.Count - 1] - m_times[0];
			}
		}

		IList<int>		Times
		{
			get
			{
				if (m_times == null)
					m_times = new List<int>();
				return m_times;
			}
		}

		IList<double>	Multipliers
		{
			get
			{
				if (m_multipliers == null)
					m_multipliers = new List<double>();
				return m_multipliers;
			}
		}

		bool m_isStepWise;
		IList<int> m_times;
		IList<double> m_multipliers;
		/// <summary>
		/// The cursor fields are shared by every query on this instance, and each query overwrites
		/// them.
		/// </summary>
		int m_currentIndex;
		int m_repeatCount;
		double[] m_dailyMultipliers;
		double[] m_monthlyMultipliers;
		int m_analysisStartTime;
		int m_patternStartTime;
		DateTime m_analysisBaseDate;
	}
}
