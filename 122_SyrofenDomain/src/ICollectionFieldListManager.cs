/*
 * Ordered list manager for collection field rows that adds field lookup by name and Clear.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain {
	public interface ICollectionFieldListManager:IOrderedListManager {
		IField Field(string name);
		void Clear();
	}
}
