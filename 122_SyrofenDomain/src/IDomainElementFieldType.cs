/*
 * Field type owned by an alternative type whose table name depends on the domain element type ID
 * passed.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain {
	public interface IDomainElementFieldType : IFieldType {
		IAlternativeType AlternativeType { get; }

		string TableName(int domainElementTypeID);

		HmIDCollection SupportedDomainElementTypeIDs();
	}
}
