/*
 * Defines a disposable calculation log with plain, line, exception and time-stamped writes,
 * flushing and an error flag.
 */
using System;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface ICalculationLog : IDisposable
	{
		void Close();
		void Flush();
		bool InError { get; }
		void Write(String astring );
		void WriteLine(String astring );
		void WriteException(Exception aexception);
		void WriteTimeStampLine(String astring );
	}
}
