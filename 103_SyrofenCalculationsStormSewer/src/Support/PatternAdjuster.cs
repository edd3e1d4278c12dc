namespace Syrofen.Calculations.StormSewer.Support
{
    #region Using Directives

	using System;
    using System.Collections.Generic;
    using System.Collections;

	using Syrofen.Support.NumericalMethods;
	using Syrofen.Support.NumericalMethods.Interpolation;

    #endregion

	/// <summary>
	/// Gets the pattern arrays for input time and start time. 
	/// Defines the characteristics of a Pattern, such as length of pattern period, times and pattern factors.
	/// </summary>
	public class PatternAdjuster
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PatternAdjuster"/> class.
		/// </summary>
		public PatternAdjuster() { }

		/// <summary>
		/// Adjusts the pattern.
		/// </summary>
		/// <param name="times">The times.</param>
		/// <param name="multipliers">The multipliers.</param>
		/// <param name="patternStartTimeHoursFromMidnight">The pattern start time hours from midnight.</param>
		/// <param name="simulationStartTimeHoursFromMidnight">The simulation start time hours from midnight.</param>
		/// <param name="isStepWise">if set to <c>true</c> [is step wise].</param>
		public static void AdjustPattern(ref double[] times, ref double[] multipliers, double patternStartTimeHoursFromMidnight, double simulationStartTimeHoursFromMidnight, bool isStepWise)
		{
			/* 
				This method was tested extensively with examples produced by hand.
				 
				There are two main cases:
				 - In one of them the pattern has values for the exact simulation start time.  In that case all we need to do is shift the times.
				 - In the other one, we have to insert the simulation start time into the original pattern while computing the interpolated 
				   value for that time in the original pattern.

				After the basic shifting and insertion processes, there are a few more considerations.
				 - We then need to remove duplicate times that had previously existed in the original pattern.
				 - We need to sort times and the corresponding multipliers together since the pattern times vector must 
				   always be monotonically increasing.
				 - If the last time is less that the calculated/shifted pattern duration, we need to repeat a point with the relevant time being the 
				   pattern duration and the value being the same as the first value in the original pattern.
			*/

			List<double> timesList = new List<double>( times );
			List<double> multipliersList = new List<double>( multipliers );
			
			PatternAdjuster.AdjustPattern( ref timesList, ref multipliersList, patternStartTimeHoursFromMidnight, simulationStartTimeHoursFromMidnight, isStepWise );
										  
			times = timesList.ToArray();
			multipliers = multipliersList.ToArray();
		}

		/// <summary>
		/// Adjusts the pattern.
		/// </summary>
		/// <param name="times">The times.</param>
		/// <param name="multipliers">The multipliers.</param>
		/// <param name="patternStartTimeHoursFromMidnight">The pattern start time hours from midnight.</param>
		/// <param name="simulationStartTimeHoursFromMidnight">The simulation start time hours from midnight.</param>
		/// <param name="isStepWise">if set to <c>true</c> [is step wise].</param>
		public static void AdjustPattern(ref List<double> times, ref List<double> multipliers, double patternStartTimeHoursFromMidnight, double simulationStartTimeHoursFromMidnight, bool isStepWise)
		{
			/* 
				This method was tested extensively with examples produced by hand.
				 
				There are two main cases:
				 - In one of them the pattern has values for the exact simulation start time.  In that case all we need to do is shift the times.
				 - In the other one, we have to insert the simulation start time into the original pattern while computing the interpolated 
				   value for that time in the original pattern.

				After the basic shifting and insertion processes, there are a few more considerations.
				 - We then need to remove duplicate times that had previously existed in the original pattern.
				 - We need to sort times and the corresponding multipliers together since the pattern times vector must 
				   always be monotonically increasing.
				 - If the last time is less that the calculated/shifted pattern duration, we need to repeat a point with the relevant time being the 
				   pattern duration and the value being the same as the first value in the original pattern.
			*/

			double timeShift = simulationStartTimeHoursFromMidnight - patternStartTimeHoursFromMidnight;

			double patternDuration = GetPatternDuration( times );
			// The shift is reduced modulo the pattern length, which is taken as the last time.
			// Example: duration 24, pattern start 0 and simulation start 30 give a shift of 6.
			timeShift = timeShift % patternDuration;
			if( timeShift == 0 )
			{ return; }
						
			// A single-point pattern cannot be interpolated or shifted, so it is left unchanged.
			if( times.Count < 2 )
			{ return; }

			double relevantHour = timeShift; 
			LimitHoursToPatternDuration( ref relevantHour, patternDuration );
			int indexToInsertAt = FindTimeInPattern( times, relevantHour );
			// A negative result encodes "not present" together with the insertion index. An exact
			// match at index 0 returns 0, which is not negative and is treated as found.
			if( indexToInsertAt < 0 )
			{ 
				InsertSimulationStartTimePointToPattern( times, multipliers, relevantHour, -indexToInsertAt - 1, isStepWise );
			}

			// Shifting maps the simulation start to time 0. Example: a shift of 6 moves times 6
			// and 24 to 0 and 18. Times wrapping onto an existing value are dropped, and the first
			// occurrence is kept.
			ShiftPatternStartAndRemoveDuplicateTimes( times, multipliers, timeShift, patternDuration );

			double[] timesArray = times.ToArray();
			double[] multipliersArray = multipliers.ToArray();
			// Array.Sort reorders the multipliers together with their times, keeping every pair
			// aligned.
			Array.Sort( timesArray, multipliersArray );
			times = new List<double>( timesArray );
			multipliers = new List<double>( multipliersArray );


			// The pattern must end exactly at its duration. The closing point repeats the value
			// now at time 0, so the cycle wraps consistently.
			if( times[ times.Count - 1 ] != patternDuration )
			{
				times.Add( patternDuration );
				multipliers.Add( multipliers[ 0 ] );
			}
		}

		/// <summary>
		/// Shifts the pattern start and remove duplicate times.
		/// </summary>
		/// <param name="times">The times.</param>
		/// <param name="multipliers">The multipliers.</param>
		/// <param name="timeShift">The time shift.</param>
		/// <param name="patternDuration">Duration of the pattern.</param>
		private static void ShiftPatternStartAndRemoveDuplicateTimes( List<double> times, List<double> multipliers, double timeShift, double patternDuration )
		{
			IDictionary<double, Object> encounteredTimes = new Dictionary<double, Object>( times.Count );

			for( int i = 0; i < times.Count; i++ )
			{
				double shiftedHour = times[ i ] - timeShift;
				PatternAdjuster.LimitHoursToPatternDuration( ref shiftedHour, patternDuration );
				times[ i ] = shiftedHour;

				if( !encounteredTimes.ContainsKey( times[ i ] ) )
				{
					encounteredTimes.Add( times[ i ], null );
				}
				else
				{
					times.RemoveAt( i );
					multipliers.RemoveAt( i );
					i--;
				}
			}
		}

		/// <summary>
		/// Inserts the simulation start time point to pattern.
		/// </summary>
		/// <param name="times">The times.</param>
		/// <param name="multipliers">The multipliers.</param>
		/// <param name="timeToInsert">The time to insert.</param>
		/// <param name="indexToInsertAt">Index of the to insert at.</param>
		/// <param name="isStepWise">if set to <c>true</c> [is step wise].</param>
		private static void InsertSimulationStartTimePointToPattern( List<double> times, List<double> multipliers, double timeToInsert, int indexToInsertAt, bool isStepWise )
		{
			double extrapolationPoint = 0;

			if( isStepWise )
			{
				// Stepwise patterns hold the previous value, so the inserted point takes the
				// multiplier at indexToInsertAt - 1 (the last one when inserting at the front,
				// since the pattern wraps), with no interpolation.
				extrapolationPoint = indexToInsertAt > 0 ? multipliers[ indexToInsertAt - 1 ] : multipliers[ multipliers.Count - 1 ];
			}
			else
			{
				double ljunk = 0;
				// Past the last point there is no right neighbour to interpolate towards, so the
				// last multiplier is used.
				if( indexToInsertAt >= times.Count )
				{
					extrapolationPoint = multipliers[ multipliers.Count - 1 ];
				}
				else if( indexToInsertAt == 0 )
				{
					Interpolator.Linear( new double[] { 0, times[ 0 ] }, new double[] { multipliers[ multipliers.Count - 1 ], multipliers[ 0 ] }, timeToInsert, ref extrapolationPoint, ref ljunk );
				}
				else
				{
					Interpolator.Linear( new double[] { times[ indexToInsertAt - 1 ], times[ indexToInsertAt ] }, new double[] { multipliers[ indexToInsertAt - 1 ], multipliers[ indexToInsertAt ] }, timeToInsert, ref extrapolationPoint, ref ljunk );
				}
			}

			times.Insert( indexToInsertAt, timeToInsert );
			multipliers.Insert( indexToInsertAt, extrapolationPoint );
		}

		/// <summary>
		/// Finds the time in pattern.
		/// </summary>
		/// <param name="times">The times.</param>
		/// <param name="timeToFind">The time to find.</param>
		/// <returns></returns>
		private static int FindTimeInPattern( List<double> times, double timeToFind )
		{
			for( int i = 0; i < times.Count; i++ )
			{
				// Exact floating-point equality: a time that differs only by rounding counts as
				// absent and gets inserted.
				if( times[ i ] == timeToFind )
				{
					return i;
				}
				else if( times[ i ] > timeToFind )
				{
					return -( i + 1 );
				}
			}

			return -( times.Count + 1 );
		}

		/// <summary>
		/// Limits the hours to pattern duration.
		/// </summary>
		/// <param name="hour">The hour.</param>
		/// <param name="patternDuration">Duration of the pattern.</param>
		private static void LimitHoursToPatternDuration( ref double hour, double patternDuration )
		{
			// Wraps the hour into the range from 0 up to, but excluding, the duration. A duration
			// of zero or less would make the loops never end.
			while( hour < 0 )
			{
				hour += patternDuration;
			}

			while( hour >= patternDuration )
			{
				hour -= patternDuration;
			}
		}

		/// <summary>
		/// Gets the duration of the pattern.
		/// </summary>
		/// <param name="times">The times.</param>
		/// <returns></returns>
		private static double GetPatternDuration( List<double> times )
		{
			return times[ times.Count - 1 ];
		}
	}
}
