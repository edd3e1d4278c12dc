/*
 * Extends IDomainDataSet with access to its presentation units manager.
 */
namespace Syrofen.Domain {
	public interface IDomainDataSetUnitPresentation:IDomainDataSet {
		IPresentationUnitsManager PresentationUnitManager { get; }
	}
}
