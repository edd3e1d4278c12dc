/*
 * Appends timing details of one table report run to a text log chosen by export type. The
 * constructor picks the log file name, and StartReportGerneration writes a header, the start time
 * and the column and element counts. EndReportGeneration writes the elapsed time, adds a
 * terminated marker when IsTerminated was set, and closes the writer. The writer is opened lazily
 * in append mode on first write. Calls are expected in the order Start then End, once per
 * instance.
 */
using System;
using System.IO;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Reporting.Support
{
    /// <summary>
    /// Writes timing information about a table report generation to a log file.
    /// </summary>
    internal class FlexTablesReportPerformaceTesting
    {
		private StreamWriter m_streamWriter			= null;
		private string m_strLogPathFileName			= null;

		private DateTime m_datetimeStart			= new DateTime();
		private DateTime m_datetimeEnd				= new DateTime();

		bool m_bisTerminated						= false;

		public FlexTablesReportPerformaceTesting(){}

		public FlexTablesReportPerformaceTesting( PerformanceTestingType aperformanceTestingType )
		{
			string strReportFileName = "";

			switch ( aperformanceTestingType )
			{
				case PerformanceTestingType.XMLFile :
					strReportFileName = PerformanceTestingConstants.XMLReportFileName;
					break;
				case PerformanceTestingType.ShapeFile :
					strReportFileName = PerformanceTestingConstants.ShapeFileReportFileName;
					break;
				case PerformanceTestingType.CVSFile :
					strReportFileName = PerformanceTestingConstants.CVSReportFileName;
					break;
				case PerformanceTestingType.TabDelimitedFile :
					strReportFileName = PerformanceTestingConstants.TabDelimitedReportFileName;
					break;
			}

			// Every log lives directly under PerformanceTestingConstants.DefaultPath. An unmatched
			// type leaves the file name empty.
			LogPathFileName = Path.Combine( PerformanceTestingConstants.DefaultPath, strReportFileName ); 
		}

		public void StartReportGerneration( ITableEditorModel aTableEditorModel )
		{
			WriteStartComments( aTableEditorModel );
			StreamWriterLog.WriteLine( "Total Column Fields : " + aTableEditorModel.ColumnDefinitions.Count );
			StreamWriterLog.WriteLine( "Total Elements : " + aTableEditorModel.Count );
		}

		public void EndReportGeneration()
		{
			WriteEndComments();
		}

		public bool IsTerminated
		{
			get
			{
				return m_bisTerminated;
			}
			// Set by the caller before EndReportGeneration to mark the run as stopped early in the
			// log.
			set
			{
				m_bisTerminated = value;
			}
		}

		private void WriteStartComments( ITableEditorModel aTableEditorModel )
		{
			StartTime = DateTime.Now;
			StreamWriterLog.WriteLine( "----------------------------------------------------" );
			StreamWriterLog.WriteLine( aTableEditorModel.Label + "     " + StartTime.ToString() );
			StreamWriterLog.WriteLine( "----------------------------------------------------" );
		}

		private void WriteEndComments()
		{
			EndTime = DateTime.Now;
			// Elapsed time is reported three ways. For example, a start at 10:00:00 and an end at
			// 10:01:30 give 1.5 minutes, 90 seconds and 90000 milliseconds.
			TimeSpan ts = EndTime - StartTime;

			if ( this.IsTerminated )
			{
				StreamWriterLog.WriteLine( "********** TERMINATED  *********" );
			}
			StreamWriterLog.WriteLine( "Total Time in Minutes : " + ts.TotalMinutes );
			StreamWriterLog.WriteLine( "Total Time in Seconds : " + ts.TotalSeconds );
			StreamWriterLog.WriteLine( "Total Time in Miliseconds : " + ts.TotalMilliseconds );
			StreamWriterLog.WriteLine( "----------------------------------------------------" );
			StreamWriterLog.WriteLine( "                 " + EndTime.ToString() );
			StreamWriterLog.WriteLine( "----------------------------------------------------" );
			// The writer is closed here, which ends the log for this instance.
			StreamWriterLog.Close();
			StreamWriterLog.Dispose();
		}

		#region privage properties

		private StreamWriter StreamWriterLog
		{
			get
			{
				if ( m_streamWriter == null )
				{
					// true means append, so repeated runs add to the same file instead of
					// replacing it.
					m_streamWriter = new StreamWriter( LogPathFileName, true );
				}
				return m_streamWriter;
			}
		}

		private string LogPathFileName
		{
			get
			{
				return m_strLogPathFileName;
			}
			set
			{
				m_strLogPathFileName = value;
			}
		}

		private DateTime StartTime
		{
			get
			{
				return m_datetimeStart;
			}
			set
			{
				m_datetimeStart = value;
			}
		}

		private DateTime EndTime
		{
			get
			{
				return m_datetimeEnd;
			}
			set
			{
				m_datetimeEnd = value;
			}
		}
		#endregion
	}
}
