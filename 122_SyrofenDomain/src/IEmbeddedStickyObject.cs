/*
 * Labeled modeling element that returns its fields by name.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain {
	public interface IEmbeddedStickyObject : IModelingElement, IEditLabeled {
		IField EmbeddedStickyObjectField(string name);
	}
}
