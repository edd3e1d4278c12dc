/*
 * Adds a field type name check with a flag for including the type hierarchy.
 */
namespace Syrofen.Domain {
	public interface IDomainElementTypeEx {
		bool FieldTypeExists(string name, bool includeHierarchy);
	}

}
