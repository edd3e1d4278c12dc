/*
 * Sets the ID and name that IElementType exposes read-only.
 */
namespace Syrofen.Domain {
	public interface IElementTypeUpdatable {
		void SetId(int newId);

		void SetName(string newName);
	}
}
