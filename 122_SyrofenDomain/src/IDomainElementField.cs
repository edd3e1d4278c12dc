/*
 * Data field bound to an alternative type and domain element type that also exposes an owner type
 * and its alternative record.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain {
   public interface IDomainElementField:IDataField {
	  IAlternativeType AlternativeType {get;}
	  IDomainElementType DomainElementType {get;}

	  IAlternativeRecord AlternativeRecord();

	  IDomainElementType OwnerDomainElementType { get; }
   }
}
