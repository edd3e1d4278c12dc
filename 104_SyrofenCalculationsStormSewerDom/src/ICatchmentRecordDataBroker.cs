/*
 * Extends the result record data broker with one call that releases its caches.
 */
namespace Syrofen.Calculations.StormSewer.Domain
{
	public interface ICatchmentRecordDataBroker : Syrofen.Domain.IResultRecordDataBroker
	{
		void ReleaseCaches();
	}
}
