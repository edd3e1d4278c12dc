/*
 * Applies a transform to a signal value and then exposes the resulting double.
 */
namespace Syrofen.SCADA.Domain.Application
{
	public interface ISignalRule
	{
		bool ApplyTransform( ISignalValue value );
		double ResultValue { get; }
	}
}
