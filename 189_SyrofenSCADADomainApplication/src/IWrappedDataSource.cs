/*
 * Wraps an IDataSource, gives out one value transformer per ScadaValueType, and logs failed or
 * missing transformations by signal name.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.SCADA.Domain.Application
{
	public interface IWrappedDataSource
	{
		ISignalValueTransformer GetSignalValueTransformer( ScadaValueType scadValueType );
		void LogSignalTransformationError( String signalName, ISignalValue signalValue );
		void LogMissingTransformatorWarning( String signalName, ScadaValueType scadaValueType );
		IDataSource DataSource { get; }
	}
}
