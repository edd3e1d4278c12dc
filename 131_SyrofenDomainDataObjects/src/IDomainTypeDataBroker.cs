/*
 * Declares a data broker exposing one read-only domain element type ID.
 */
namespace Syrofen.Domain.DataObjects
{
	public interface IDomainTypeDataBroker : IDataBroker
	{
		int DomainElementTypeID { get; }
	}
}
