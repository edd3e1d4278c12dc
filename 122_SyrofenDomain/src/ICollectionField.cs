/*
 * Declares a collection-valued field that returns an empty ICollectionFieldListManager.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain {
	public interface ICollectionField : IField {
		ICollectionFieldListManager GetEmptyCollectionFieldListManager();
	}
}
