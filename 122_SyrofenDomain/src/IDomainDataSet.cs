/*
 * Declares a domain data set, the hub that returns managers for its alternatives, domain elements,
 * support elements, prototypes, scenarios, selection sets and embedded sticky objects. Managers
 * are found by type ID or by type name. It also answers per-element questions such as existence,
 * type IDs and modeling element type, and holds the change-tracking settings. Since it is
 * IDisposable, holders dispose it when done.
 */
using Syrofen.Support.Support;
using System;

namespace Syrofen.Domain {
	public interface IDomainDataSet : IDisposable {
		int Id { get; }

		Guid Guid { get; }

		string Label { get; set; }

		string Notes { get; set; }

		bool Exists(int modelingElementID);

		int AlternativeTypeID(int alternativeID);

		int DomainElementTypeID(int domainElementID);

		string NumericalEngineTypeName(int calculationOptionsID);

		IHmIDToObjectDictionary DomainElementTypeIDs();

		int SupportElementTypeID(int supportElementID);

		ModelingElementType ModelingElementType(int elementID);

		INumericalEngine NumericalEngine(string numericalEngineType);

		IDomainDataSetManager DomainDataSetManager { get; }

		IDomainDataSetType DomainDataSetType();

		IFieldManager FieldManager { get; }

		IScenarioManager ScenarioManager { get; }

		ISelectionSetManager SelectionSetManager { get; }
		/// <summary>
		/// Typed as ISelectionSetManager, the same type as SelectionSetManager.
		/// </summary>
		ISelectionSetManager ProfileManager { get; }

		IAlternativeManager GeometryAlternativeManager();

		IAlternativeManager AlternativeManager(int alternativeTypeID);
		IAlternativeManager AlternativeManager(string alternativeTypeName);

		IDomainElementManager DomainElementManager(int domainElementTypeID);
		IDomainElementManager DomainElementManager(string domainElementTypeName);

		ISupportElementManager SupportElementManager(int supportElementTypeID);
		ISupportElementManager SupportElementManager(string supportElementTypeName);

		IPrototypeManager PrototypeSupportElementManager(int supportElementTypeID);

		IPrototypeDomainElementManager PrototypeDomainElementManager(int domainElementTypeID);

		IEmbeddedStickyObjectManager EmbeddedStickyObjectManager { get; }

		bool ChangeTrackingEnabled { get; set; }

		bool SmartChangeTrackingEnabled { get; set; }

		bool ChangeTrackingLocked { get; set; }

		string ChangeTrackingPassword { get; set; }

		bool ChangeTrackingPromptOnOpen { get; set; }
	}
}
