/*
 * Moves a collection of field types to a target alternative type in one call.
 */
namespace Syrofen.Domain {
	public interface IDomainDataSetTypeRefactoring {
		void MoveFieldTypesBetweenAlternativeTypes(FieldTypeCollection fieldTypes, IAlternativeType targetAlternativeType);
	}
}
