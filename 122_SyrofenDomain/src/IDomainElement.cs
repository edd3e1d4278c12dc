/*
 * Labeled modeling element with a domain element type, whose fields are looked up by name,
 * optionally within a named alternative type.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain {
	public interface IDomainElement : IModelingElement,IEditLabeled {
		int DomainElementTypeID { get; }

		IDomainElementType DomainElementType();

		IField DomainElementField(string fieldName);
		IField DomainElementField(string fieldName,string alternativeTypeName);
	}
}
