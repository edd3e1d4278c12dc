/*
 * Turns a signal value into a double and flags transformation errors.
 */
using System;

namespace Syrofen.SCADA.Domain.Application
{
	public interface ISignalValueTransformer
	{
		double GetValue(ISignalValue signalValue);
		Boolean IsTransformationError { get; }
	}
}
