using System;
using System.Diagnostics;
using System.Globalization;

namespace Syrofen.Support.Library
{
	/// <summary>
	/// Writes trace lines to System.Diagnostics.Trace (and so to every registered listener, such as
	/// DelegatedTraceListener) when their level is at or below the current trace level.
	/// </summary>
	public static class TraceLibrary
	{
		private static HmTraceLevel s_currentTraceLevel = HmTraceLevel.Release;

		/// <summary>
		/// The most detailed level that is written; Off writes nothing.
		/// </summary>
		public static HmTraceLevel CurrentTraceLevel
		{
			get { return s_currentTraceLevel; }
			set { s_currentTraceLevel = value; }
		}

		public static string FormatDateTimeNow()
		{
			return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The name of the method that calls this one.
		/// </summary>
		public static string GetCurrentMethodName()
		{
			StackFrame frame = new StackFrame(1, false);
			System.Reflection.MethodBase method = frame.GetMethod();
			return method == null ? string.Empty : method.Name;
		}

		public static void WriteLine(HmTraceLevel level, string message)
		{
			if (IsWritten(level))
				Trace.WriteLine(message);
		}

		public static void WriteLine(HmTraceLevel level, object source, string methodName)
		{
			if (IsWritten(level))
				Trace.WriteLine(SourceName(source) + "." + methodName);
		}

		public static void WriteLine(HmTraceLevel level, object source, string methodName, object details)
		{
			if (IsWritten(level))
				Trace.WriteLine(SourceName(source) + "." + methodName + ": " + details);
		}

		public static void WriteLine(HmTraceLevel level, object source, string methodName, object details, object moreDetails)
		{
			if (IsWritten(level))
				Trace.WriteLine(SourceName(source) + "." + methodName + ": " + details + Environment.NewLine + moreDetails);
		}

		public static void WriteTimeStampLine(HmTraceLevel level, string message)
		{
			WriteLine(level, FormatDateTimeNow() + " " + message);
		}

		public static void WriteDividerLine(HmTraceLevel level)
		{
			WriteLine(level, new string('-', 80));
		}

		private static bool IsWritten(HmTraceLevel level)
		{
			return level != HmTraceLevel.Off && level <= s_currentTraceLevel;
		}

		private static string SourceName(object source)
		{
			if (source == null)
				return string.Empty;
			if (source is string)
				return (string)source;
			if (source is Type)
				return ((Type)source).FullName;
			return source.GetType().FullName;
		}
	}
}
