/*
 * Accumulates named timing measurements in a lazily created shared instance and writes a text
 * report of them when that instance is disposed. Each event name maps to a timer that is started
 * on first use and resumed on later starts, while a separate dictionary counts the stop calls for
 * that name. Dispose writes the report, disposes the timers, clears both dictionaries and drops
 * the shared instance, so the next access to Instance starts with no recorded events. The static
 * output file name must be set before disposing once any event has been started.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Syrofen.Support.Support
{
	public class PerformanceProfiler : IDisposable
	{
		#region Constructors

		private PerformanceProfiler()
		{}

		/// <summary>
		/// Static, so it can be set before any instance exists and keeps its value across
		/// disposals.
		/// </summary>
		public static void SetOutputFileName( string outputFileName )
		{
			PerformanceProfiler.m_outputFileName = outputFileName;
		}

		#endregion Constructors

		#region Properties
		/// <summary>
		/// Creates the instance on first access; after Dispose clears the static field, a new empty
		/// instance is created here.
		/// </summary>
		public static PerformanceProfiler Instance
		{
			get
			{
				if( m_performanceProfiler == null )
				{
					m_performanceProfiler = new PerformanceProfiler();
				}

				return m_performanceProfiler;
			}
		}

		private static string OutputFileName
		{
			get { return m_outputFileName; }
		}

		private Dictionary< string, HmCodeTimer > Events
		{
			get
			{
				if( m_events == null )
				{
					m_events = new Dictionary< string, HmCodeTimer >();
				}

				return m_events;
			}
		}

		private Dictionary< string, int > EntryCounts
		{
			get
			{
				if( m_entryCounts == null )
				{
					m_entryCounts = new Dictionary< string, int >();
				}

				return m_entryCounts;
			}
		}

		#endregion Properties

		#region Public Members

		/// <summary>
		/// A repeated name resumes its existing timer instead of replacing it, so one timer serves
		/// every start and stop pair for that name.
		/// </summary>
		public void StartTimingEvent( string eventName )
		{
			if( Events.ContainsKey( eventName ) )
			{
				Events[ eventName ].Resume();
			}
			else
			{
				Events[ eventName ] = new HmCodeTimer();
				Events[ eventName ].Start();
			}
		}

		/// <summary>
		/// A name that was never started is ignored and gets no count; otherwise the timer is
		/// paused and the count rises by one per stop.
		/// </summary>
		public void StopTimingEvent( string eventName )
		{
			if( Events.ContainsKey( eventName ) )
			{
				Events[ eventName ].Pause();

				if( EntryCounts.ContainsKey( eventName ) )
				{
					EntryCounts[ eventName ]++;
				}
				else
				{
					EntryCounts[ eventName ] = 1;
				}
			}
		}

		public double GetElapsedTimeForEvent( string eventName )
		{
			if( Events.ContainsKey( eventName ) )
			{
				return Events[ eventName ].ElapsedMilliseconds;
			}

			return 0.0;
		}

		public int GetNumberOfEntriesForEvent( string eventName )
		{
			if( EntryCounts.ContainsKey( eventName ) )
			{
				return EntryCounts[ eventName ];
			}

			return 0;
		}

		/// <summary>
		/// Divides total elapsed milliseconds by the number of stops, so 30 ms over 3 stops gives
		/// 10. Either value being zero returns 0.0 instead of dividing.
		/// </summary>
		public double GetAverageElapsedTimeForEvent( string eventName )
		{
			double totalTime = GetElapsedTimeForEvent( eventName );
			int numbeOfEntries = GetNumberOfEntriesForEvent( eventName );

			if( totalTime == 0.0 || numbeOfEntries == 0.0 )
			{
				return 0.0;
			}

			return totalTime / numbeOfEntries;
		}

		#endregion Public Members

		#region IDisposable Members

		public void Dispose()
		{
			OutputPerformanceData();
			DisposeTimers();
			ResetPerformanceData();
			m_performanceProfiler = null;
			GC.SuppressFinalize( this );
		}

		#endregion IDisposable Members

		#region Private Members

		/// <summary>
		/// Writes one line per event, such as "Load: Total time (ms): 30.000: Average time (ms):
		/// 10.000: Number of times called: 3". The finally block closes the file even if writing
		/// fails. With no events, no file is created.
		/// </summary>
		private void OutputPerformanceData()
		{
			if( Events.Count == 0 )
			{
				return;
			}
			StreamWriter writer = null;
			try
			{
				writer = new StreamWriter( OutputFileName );

				IList< string > eventNames = GetUsedEventNames();
				for( int eventCounter = 0; eventCounter < eventNames.Count; eventCounter++ )
				{
					double totalTime = GetElapsedTimeForEvent( eventNames[ eventCounter ] );
					writer.Write( eventNames[ eventCounter ] );
					writer.Write( ": Total time (ms): " );
					writer.Write( totalTime.ToString( "0.000" ) );

					double averageTime = GetAverageElapsedTimeForEvent( eventNames[ eventCounter ] );
					writer.Write( ": Average time (ms): " );
					writer.Write( averageTime.ToString( "0.000" ) );

					int numberOfEntries = GetNumberOfEntriesForEvent( eventNames[ eventCounter ] );
					writer.Write( ": Number of times called: " );
					writer.WriteLine( numberOfEntries );
				}
			}
			finally
			{
				if( writer != null )
				{
					writer.Close();
				}
			}
		}

		private void ResetPerformanceData()
		{
			Events.Clear();
			EntryCounts.Clear();
		}

		private void DisposeTimers()
		{
			IList< string > eventNames = GetUsedEventNames();
			for( int eventCounter = 0; eventCounter < eventNames.Count; eventCounter++ )
			{
				Events[ eventNames[ eventCounter ] ].Dispose();
			}
		}

		/// <summary>
		/// Copies the keys into a new list so callers can index them by position.
		/// </summary>
		private IList< string > GetUsedEventNames()
		{
			List< string > eventNames = new List< string >();
			Dictionary< string, HmCodeTimer >.KeyCollection keyCollection = Events.Keys;
			foreach( string keyName in keyCollection )
			{
				eventNames.Add( keyName );
			}

			return eventNames;
		}

		#endregion Private Members

		#region Members

		private static PerformanceProfiler m_performanceProfiler;
		private static string m_outputFileName;
		private Dictionary< string, HmCodeTimer > m_events;
		private Dictionary< string, int > m_entryCounts;

		#endregion Members
	}
}
