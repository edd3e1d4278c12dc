/*
 * Internal view of one named signal bound to a wrapped data source, read either at a single
 * reference time or as a sequence of values over a date range.
 */
using System;
using Syrofen.Support.User;
using Syrofen.Calculations.Support;
using Syrofen.Framework;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Support.Support;
using System.Collections.Generic;

namespace Syrofen.SCADA.Domain.Application
{
	#region IMappedSignal

	internal interface IMappedSignal
	{
		ISignalValue GetValue( DateTime referenceDateTime );
		IEnumerable<ISignalValue> GetValues( DateTime fromDate, DateTime toDate );

		IWrappedDataSource WrappedScadaDataSource { get; }
		String SignalName { get; }
	}

	#endregion IMappedSignal
}
