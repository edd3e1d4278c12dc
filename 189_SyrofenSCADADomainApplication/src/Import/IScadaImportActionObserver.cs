/*
 * Receives each executed import of a signal value with its value, requested and executed
 * timestamps.
 */
using System;

namespace Syrofen.SCADA.Domain.Application.Import
{
	public interface ISCADAImportActionObserver
	{
		void OnImportActionExecuted( Int32 signalId, String signalLabel, double value, DateTime valueTimeStamp, DateTime requestedTimeStamp, DateTime executedTimeStamp );
	}
}
