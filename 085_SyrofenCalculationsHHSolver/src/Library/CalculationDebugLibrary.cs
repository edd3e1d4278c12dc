/*
 * Writes step-by-step traces of hydrograph, rainfall and RTK unit-flow calculations to one shared
 * static log. IniitalizeLog chooses the sink once and Close releases it. In between, every writer
 * except WriteRTKTotalFlow returns without output unless TestUnitPermission reports a test run.
 * All writers go through the Log property, which supplies a NullCalculationLog whenever no sink is
 * set, so a call made before initialization or after Close still has a log object to use.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support;
using System.Diagnostics;
using System.IO;

namespace Syrofen.Calculations.HHSolver.Library
{
	[ExcludeFromCodeCoverage]
	static internal class CalculationDebugLibrary
	{
		/// <summary>
		/// Backing field for Log; null means no sink has been chosen yet.
		/// </summary>
		static private ICalculationLog m_log = null;

		/// <summary>
		/// A real sink is built only when the log is not yet initialized and either EnableLogging
		/// is set or EnableDebugging.txt exists in the current directory. enableListening picks the
		/// trace log; otherwise a new file is created at CalculationTraceLog.LOG_FILE. When
		/// EnableLogging is off and that first test fails, the log becomes a null log even if it
		/// was already initialized. In every case the method leaves the log marked initialized.
		/// </summary>
		static internal void IniitalizeLog(bool enableListening)
		{
			if ((EnableLogging || IsEnableDebugFilePresent()) && !IsLogInitialized)
			{
				if (enableListening)
				{
					Log = new CalculationTraceLog();
				}
				else
				{
					Log = new CalculationLogFile(Path.GetFullPath(CalculationTraceLog.LOG_FILE), true, FileMode.Create);
				}
			}
			else if( !EnableLogging )
			{
				Log = new NullCalculationLog();
			}

			IsLogInitialized = true;
		}

		/// <summary>
		/// openLog starts a process on the log file before closing it. Clearing Log and the flag
		/// lets a later IniitalizeLog build a fresh sink.
		/// </summary>
		static internal void Close( bool openLog )
		{
			if( IsLogInitialized )
			{
				if( openLog )
				{
					Process.Start( CalculationTraceLog.LOG_FILE );
				}
				
				Log.Close();
				Log = null;
				IsLogInitialized = false;
			}
		}

		/// <summary>
		/// At least two points are needed because the printed step is the gap between the first two
		/// times; with fewer points nothing is printed.
		/// </summary>
		static internal void WriteHydrograph( ITimeSeries hydrograph )
		{
			if( TestUnitPermission.IsTestUnitRunning() && hydrograph.Count > 1 )
			{
				double startTime = hydrograph[0].Time;
				double timeIncrement = hydrograph[ 1 ].Time - hydrograph[ 0 ].Time;
				double endTime = hydrograph[ hydrograph.Count - 1 ].Time;
				Log.WriteLine( "Final Hydrograph" );
				Log.WriteLine( "Start Time (hrs):  " + startTime.ToString("0.0000") + ", Step (hrs):  " + timeIncrement.ToString("0.0000") + ", End Time (hrs):  " + endTime.ToString("0.0000") );
				Log.WriteLine( "" );

				for( int t = 0; t < hydrograph.Count; t++ )
				{
					Log.WriteLine( "Time (hrs):  " + hydrograph[ t ].Time.ToString("0.0000") + "\tFlow (cfs):  " + hydrograph[ t ].Flow.ToString("0.0000") );
				}
			}
		}

		static internal void WriteRainfallCurve( IFixedStepRainfallCurve rainfallCurve )
		{
			if( TestUnitPermission.IsTestUnitRunning() )
			{
				double[] times, depths;
				rainfallCurve.ToArray( out times, out depths );

				Log.WriteLine("Rainfall input...");
				WriteRainfallCurve( rainfallCurve.Start, rainfallCurve.Increment, rainfallCurve.End, times, depths );
				Log.WriteLine("");
			}
		}

		/// <summary>
		/// The header shows 0.2 times T, so T = 0.5 prints 0.1000. The increment argument is
		/// printed separately by the shared writer.
		/// </summary>
		static internal void WriteAdjustedRainfallCurve( double T, double startTime, double increment, double endTime, double[] times, double[] values )
		{
			if( TestUnitPermission.IsTestUnitRunning() )
			{
				Log.WriteLine("Adjusted Rainfall Curve...increment = 0.2 * " + T.ToString("0.0000") + " = " + (0.2 * T).ToString("0.0000") );
				WriteRainfallCurve( startTime, increment, endTime, times, values );
				Log.WriteLine("");
			}
		}

		/// <summary>
		/// Only echoes the formula with the caller's inputs and the caller's computed peak; nothing
		/// is calculated here.
		/// </summary>
		static internal void WriteRTKPeakFlowComputation( double precip, double R, double area, double T, double K, double peak )
		{
			if( TestUnitPermission.IsTestUnitRunning() )
			{
				Log.WriteLine("Peak Flow Computation");
				Log.WriteLine("(2.017 * " + precip.ToString("0.0000") + " * " + R.ToString("0.0000") + " * " + area.ToString("0.0000") + ") / (" + 
					T.ToString("0.0000") + " * (1 + " + K.ToString("0.0000") + ")");
				Log.WriteLine("Peak Flow = " + peak.ToString("0.000000") );
			}
		}

		static internal void WriteRTKPeakDetails( double R, double T, double K, double precip, double peak )
		{
			if( TestUnitPermission.IsTestUnitRunning() )
			{
				Log.WriteLine("R:  " + R.ToString("0.0000") + ", T:  " + T.ToString("0.0000")  + "K:  " + K.ToString("0.0000") );
				Log.WriteLine("Depth:  " + precip.ToString("0.0000") );
				Log.WriteLine("Computed Peak Flow:  " + peak.ToString("0.0000") );
			}
		}

		static internal void WriteRTKUnitFlowDetails( double timeStep, double peak, double T, double K, double hour )
		{
			if( TestUnitPermission.IsTestUnitRunning() )
			{
				Log.WriteLine("Compute Unit Flows...");
				Log.Write("Time Step (hrs):  " + timeStep.ToString("0.0000") + ", Peak Flow (cfs):  " + peak.ToString("0.0000") + ", " );
				Log.WriteLine( "T (hrs):  " + T.ToString("0.0000") + ", K:  " + K.ToString("0.0000") + ", Hour (hrs):  " + hour.ToString("0.0000") );
			}
		}

		static internal void WriteRTKUnitFlowPrefix( double time, double unitFlow )
		{
			if( TestUnitPermission.IsTestUnitRunning() )
			{
				Log.WriteLine("Time (hrs):  " + time.ToString("0.0000") + "\t\tUnit Flow (cfs):  " + unitFlow.ToString("0.0000") );
			}
		}

		static internal void WriteRTKUnitFlowResults( double time, double unitFlow )
		{
			if( TestUnitPermission.IsTestUnitRunning() )
			{
				Log.Write("Time (hrs):  " + time.ToString("0.0000") );
				Log.WriteLine("\t\tUnit Flow (cfs):  " + unitFlow.ToString("0.0000") );
			}
		}

		/// <summary>
		/// Has no test-run check, so it writes to the current Log every time, one line for each
		/// entry of flows.
		/// </summary>
		static internal void WriteRTKTotalFlow( double time, double[] flows )
		{
			Log.WriteLine("Total Unit Hydrograph flow for Time (hr):  " + time.ToString("0.0000") );
			for( int i = 0; i < flows.Length; i++ )
			{
				Log.WriteLine("Total Flow (cfs):  " + flows[ i ].ToString("0.0000") );
			}
			Log.WriteLine("");
		}

		static internal bool EnableLogging { get; set; }

		static private bool IsEnableDebugFilePresent()
		{
			return File.Exists( Path.GetFullPath( "EnableDebugging.txt" ) );
		}

		/// <summary>
		/// times and values are read pairwise by index, so values must be at least as long as
		/// times.
		/// </summary>
		static private void WriteRainfallCurve( double startTime, double increment, double endTime, double[] times, double[] values )
		{
			if( TestUnitPermission.IsTestUnitRunning() )
			{
				Log.WriteLine("Rainfall Curve...");
				Log.WriteLine("Start Time (hrs):  " + startTime.ToString("0.0000") + ", increment (hrs):  " + increment.ToString("0.0000") + ", End Time (hrs):  " + endTime.ToString("0.0000"));
				Log.WriteLine("");

				for( int i = 0; i < times.Length; i++ )
				{
					Log.WriteLine("Time (hrs):  " + times[i].ToString("0.0000") + "\t\tDepth (inches):  " + values[i].ToString("0.0000"));
				}
			}
		}

		static private bool IsLogInitialized { get; set; }

		/// <summary>
		/// Replaces a null field with a NullCalculationLog, so writers need no null check and Close
		/// can reset the sink by assigning null.
		/// </summary>
		static private ICalculationLog Log
		{
			get
			{
				if( m_log == null )
				{
					m_log = new NullCalculationLog();
				}
				return m_log;
			}
			set
			{
				m_log = value;
			}
		}
	}
}
