/*
 * Minimal contract for every broker: its owning connection and Close.
 */
namespace Syrofen.Domain.DataObjects
{
    public interface IDataBroker
	{
		IDataConnection Connection { get; }
		void Close();
	}
}
