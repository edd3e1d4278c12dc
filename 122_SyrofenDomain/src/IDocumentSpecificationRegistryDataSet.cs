/*
 * Exposes the document specification registry held by a data set.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain {
	public interface IDocumentSpecificationRegistryDataSet {
		IDocumentSpecificationRegistry DocumentSpecificationRegistry { get; }
	}
}
