/*
 * Base identity of element types: ID and name are read-only here, while label and notes can be
 * set.
 */
namespace Syrofen.Domain {
	public interface IElementType {
		int Id { get; }

		string Name { get; }

		string Label { get; set; }

		string Notes { get; set; }

		bool IsStandardType { get; }
	}
}
