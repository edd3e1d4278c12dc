/*
 * Serves as the abstract base for a domain data set. Most persisted reads and writes go to an
 * IDomainDataSetDataBroker, usually passing this set's Id, and the broker handles the storage.
 * Manager objects are built lazily through protected virtual New* factory methods and cached per
 * type id or name, so each is created once per instance and reused afterwards. The data set type
 * and the list of top-level polyline element types are also resolved once and cached, and link
 * queries depend on them. Disposing the set disposes the numerical engines it created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects;

/// <summary>
/// Subclasses change behaviour mainly by overriding the New* factories and the virtual cache
/// properties; the public lookups always go through those properties, not the fields.
/// </summary>
public abstract class DomainDataSetBase : IDomainDataSet, IDisposable, IDomainDataSetSearch, IDomainDataSetUpdatable, IDomainDataSetBulkOperations, IDomainDataSetGISIDLinks, IDomainDataSetExternalIDLinks, IDomainDataSetUnitPresentation, IDomainDataSet2DModeling {
    private readonly int id;
    private readonly IDomainDataSetDataBroker domainDataSetDataBroker;
    private readonly IDomainDataSetManager domainDataSetManager;
    private IFieldManager attributeManager;
    private ISelectionSetManager selectionSetManager;
    private ISelectionSetManager profileManager;
    private IScenarioManager scenarioManager;
    /// <summary>
    /// Keyed by support element type id and filled on demand by SupportElementManager(int); the
    /// other manager dictionaries below follow the same pattern for their own keys.
    /// </summary>
    private IDictionary supportElementManagers;
    private IDictionary alternativeManagers;
    private IDictionary domainElementManagers;
    private IDictionary prototypeDomainElementManagers;
    private IDictionary prototypeSupportElementManagers;
    /// <summary>
    /// Keyed by numerical engine type name rather than by id, and the only cache whose values
    /// Dispose(bool) releases.
    /// </summary>
    private IDictionary numericalEngines;
    private IDomainDataSetType domainDataSetType;
    /// <summary>
    /// Holds the ids of root element types whose shape is Polyline or Lateral; it is computed on
    /// first use and never refreshed.
    /// </summary>
    private HmIDCollection polylineElementTypeIDs;
    /// <summary>
    /// Maps a domain element id to its element type id; single lookups fill it one entry at a time,
    /// and DomainElementTypeIDs can replace it with a whole map.
    /// </summary>
    private IHmIDToObjectDictionary domainElementTypeCache;
    private IEmbeddedStickyObjectManager embeddedStickyObjectManager;
    private bool hasRainfallInflowToNode;
    private double meshSize;

    /// <summary>
    /// The data set Id scopes this lookup, while the per-element methods below pass only the
    /// element id to the broker.
    /// </summary>
    public int? GetElementIDForExternalID(ExternalIDType idType, string externalID) {
        return DomainDataSetDataBroker.GetElementIDForExternalID(Id, idType, externalID);
    }

    public IList<string> GetExternalIDs(int elementID, ExternalIDType idType) {
        return DomainDataSetDataBroker.GetExternalIDs(elementID, idType);
    }

    public void AddExternalIDs(int elementID, ExternalIDType idType, IList<string> externalIDs) {
        DomainDataSetDataBroker.AddExternalIDs(elementID, idType, externalIDs);
    }

    public void ClearExternalIDs(int elementID, ExternalIDType idType) {
        DomainDataSetDataBroker.ClearExternalIDs(elementID, idType);
    }

    public void ClearAllExternalIDs(ExternalIDType idType) {
        DomainDataSetDataBroker.ClearAllExternalIDs(Id, idType);
    }

    /// <summary>
    /// After adding the id, reads back the element's complete GIS id list and stores it again as
    /// one CSV string, so the combined value also holds the new id. For example, existing "A" plus
    /// new "B" is stored as the CSV of A and B.
    /// </summary>
    public void AddGISIDToElementID(int elementID, string gisID) {
        DomainDataSetDataBroker.AddGISIDToElementID(elementID, gisID);
        StringCollection temp = DomainDataSetDataBroker.GetGISIDsForElementID(Id, elementID);
        DomainDataSetDataBroker.SetGISIDs(Id, elementID, StringLibrary.ToCsv(temp));
    }

    /// <summary>
    /// Uses the same read-back and CSV rewrite as the single-id overload, once for the whole batch.
    /// </summary>
    public void AddGISIDsToElementID(int elementID, StringCollection gisIDs) {
        DomainDataSetDataBroker.AddGISIDsToElementID(elementID, gisIDs);
        StringCollection temp = DomainDataSetDataBroker.GetGISIDsForElementID(Id, elementID);
        DomainDataSetDataBroker.SetGISIDs(Id, elementID, StringLibrary.ToCsv(temp));
    }

    public void DeleteAllGISIDs(int elementID) {
        DomainDataSetDataBroker.DeleteAllGISIDs(elementID);
    }

    public StringCollection GetGISIDsForElementID(int elementID) {
        return DomainDataSetDataBroker.GetGISIDsForElementID(Id, elementID);
    }

    public HmIDCollection GetDeletedElementIDsForGISID(string gisID) {
        return DomainDataSetDataBroker.GetDeletedElementIDsForGISID(Id, gisID);
    }

    public HmIDCollection GetElementIDsForGISID(string gisID) {
        return DomainDataSetDataBroker.GetElementIDsForGISID(Id, gisID);
    }

    public IDictionary GetDeletedGISIDToElementIDsMap() {
        return DomainDataSetDataBroker.GetDeletedGISIDToElementIDsMap(Id);
    }

    public IDictionary GetUniqueGISIDsSet() {
        return DomainDataSetDataBroker.GetUniqueGISIDsSet(Id);
    }

    public bool IsElementAvailable(int elementID) {
        return DomainDataSetDataBroker.IsElementAvailable(Id, elementID);
    }

    public IEnumerable<GenericPair<int, string>> GetAllElementIdsWithGISIDs() {
        return DomainDataSetDataBroker.GetAllElementIdsWithGISIDs(Id);
    }

    public void SetGISIDs(int elementID, string value) {
        DomainDataSetDataBroker.SetGISIDs(Id, elementID, value);
    }

    public HmIDCollection GetElementIDsWithDuplicateLabels(ModelingElementType modelingElementType, int[] elementTypeIDs, bool ignoreBlanks) {
        return DomainDataSetDataBroker.GetElementIDsWithDuplicateLabels(Id, modelingElementType, elementTypeIDs, ignoreBlanks);
    }

    public HmIDCollection GetDomainElementIDsForLabel(string label, bool useWildcards) {
        return DomainDataSetDataBroker.GetDomainElementIDsForLabel(Id, label, useWildcards);
    }

    public string GetLabel(int elementID) {
        return DomainDataSetDataBroker.GetLabel(Id, elementID);
    }

    public string GetLabelForDomainElementID(int domainElementID) {
        return DomainDataSetDataBroker.GetLabelForDomainElementID(Id, domainElementID);
    }

    /// <summary>
    /// Uses the topology alternative of the active scenario: it finds the alternative type's id,
    /// asks the active scenario which alternative it uses for that type, and limits the results to
    /// root polyline and lateral types. The active scenario element must be an IScenario or the
    /// cast throws.
    /// </summary>
    public HmIDCollection GetIncomingLinkIDsToNode(int domainElementID) {
        int alternativeTypeId = DomainDataSetType().AlternativeType("HMIDataSetTopology").Id;
        IScenario activeScenario = (IScenario)ScenarioManager.Element(ScenarioManager.ActiveScenarioID);
        int alternativeId = activeScenario.AlternativeID(alternativeTypeId);
        return GetIncomingLinkIDsToNode(domainElementID, alternativeId, PolylineElementTypeIDs);
    }

    /// <summary>
    /// Lets callers choose the alternative and element types directly, without relying on the
    /// active scenario.
    /// </summary>
    public HmIDCollection GetIncomingLinkIDsToNode(int domainElementID, int alternativeID, HmIDCollection domainElementTypeIDs) {
        return DomainDataSetDataBroker.GetIncomingLinkIDsToNode(domainElementID, alternativeID, domainElementTypeIDs);
    }

    /// <summary>
    /// Resolves the alternative and element type filter exactly as GetIncomingLinkIDsToNode does,
    /// then asks for links leaving the node.
    /// </summary>
    public HmIDCollection GetOutcomingLinkIDsFromNode(int domainElementID) {
        int alternativeTypeId = DomainDataSetType().AlternativeType("HMIDataSetTopology").Id;
        IScenario activeScenario = (IScenario)ScenarioManager.Element(ScenarioManager.ActiveScenarioID);
        int alternativeId = activeScenario.AlternativeID(alternativeTypeId);
        return GetOutcomingLinkIDsFromNode(domainElementID, alternativeId, PolylineElementTypeIDs);
    }

    public HmIDCollection GetOutcomingLinkIDsFromNode(int domainElementID, int alternativeID, HmIDCollection domainElementTypeIDs) {
        return DomainDataSetDataBroker.GetOutcomingLinkIDsFromNode(domainElementID, alternativeID, domainElementTypeIDs);
    }

    public HmIDCollection GetElementIDsForLabel(string label, ModelingElementType type, int elementTypeID, bool useWildcards) {
        return DomainDataSetDataBroker.GetElementIDsForLabel(Id, label, type, elementTypeID, useWildcards);
    }

    public IPresentationUnitsManager PresentationUnitManager { get; protected set; }

    void IDomainDataSetUpdatable.SetGuid(Guid guid) {
        DomainDataSetDataBroker.SetGuid(Id, guid);
    }

    /// <summary>
    /// Replaces every label that still equals the unlocalized placeholder with localized text. It
    /// does this in three passes: scenarios, the alternatives of each alternative type (their text
    /// takes the type's label as an argument), and the calculation options of each numerical engine
    /// type. Reaching each alternative type's manager creates and caches that manager if it does
    /// not exist yet.
    /// </summary>
    void IDomainDataSetUpdatable.LocalizeExistingLabels() {
        string baseScenarioLabel = TextManager.Current["hdm.info.baseScenarioLabel"];

        foreach (IModelingElement scenarioElement in ScenarioManager.Elements()) {
            if (scenarioElement.Label == FieldLibrary.UnlocalizedLabel) {
                scenarioElement.Label = baseScenarioLabel;
            }
        }

        foreach (IAlternativeType alternativeType in DomainDataSetType().AlternativeTypes()) {
            string baseAlternativeLabel = TextManager.Current["hdm.info.baseAlternativeLabel", alternativeType.Label];

            foreach (IModelingElement alternativeElement in AlternativeManager(alternativeType.Id).Elements()) {
                if (alternativeElement.Label == FieldLibrary.UnlocalizedLabel) {
                    alternativeElement.Label = baseAlternativeLabel;
                }
            }
        }

        string baseCalcOptionLabel = TextManager.Current["hdm.info.baseCalcOptionLabel"];

        foreach (INumericalEngineType numericalEngineType in DomainDataSetType().NumericalEngineTypes()) {
            foreach (IModelingElement optionsElement in ScenarioManager.CalculationOptionsManager(numericalEngineType.Name).Elements()) {
                if (optionsElement.Label == FieldLibrary.UnlocalizedLabel) {
                    optionsElement.Label = baseCalcOptionLabel;
                }
            }
        }
    }

    #region IDomainDataSetBulkOperations Members

    /// <summary>
    /// Virtual so that subclasses can add work around the broker's state change; the broker keeps
    /// the current state, which CurrentBulkOperationState reports.
    /// </summary>
    public virtual void ExitBulkOperationState() {
        DomainDataSetDataBroker.ExitBulkOperationState();
    }

    public virtual void EnterBulkOperationState(BulkOperationType type) {
        DomainDataSetDataBroker.EnterBulkOperationState(type);
    }

    public BulkOperationType CurrentBulkOperationState => DomainDataSetDataBroker.CurrentBulkOperationState;

    #endregion

    #region DomainDataSet Members

    /// <summary>
    /// Fixed by the constructor and passed as the scope key to most broker calls.
    /// </summary>
    public virtual int Id => id;

    public Guid Guid => DomainDataSetDataBroker.GetGuid(Id);

    public virtual string Label {
        get => DomainDataSetDataBroker.GetName(Id);
        set => DomainDataSetDataBroker.SetName(Id, value);
    }

    public virtual string Notes {
        get => DomainDataSetDataBroker.GetNotes(Id);
        set => DomainDataSetDataBroker.SetNotes(Id, value);
    }

    public bool Exists(int modelingElementID) {
        return DomainDataSetDataBroker.GetExists(modelingElementID);
    }

    public virtual IDomainDataSetManager DomainDataSetManager => domainDataSetManager;

    /// <summary>
    /// Queries the manager's data source once and caches the result; a null result is not cached,
    /// so the next call queries again.
    /// </summary>
    public virtual IDomainDataSetType DomainDataSetType() {
        return domainDataSetType ??= DomainDataSetManager.DataSource
                                                          .DomainDataSetType(DomainDataSetDataBroker.GetDomainDataSetTypeID(Id));
    }

    /// <summary>
    /// Finds the alternative type by its fixed name through the data set type, then goes through
    /// the cached AlternativeManager(int) lookup.
    /// </summary>
    public virtual IAlternativeManager GeometryAlternativeManager() {
        return AlternativeManager(DomainDataSetType()
                                      .AlternativeType("HmiDataSetGeometry")
                                      .Id);
    }

    /// <summary>
    /// Each lazy manager property calls its factory only while the backing field is null, so a
    /// subclass factory runs at most once per instance once it returns a non-null object.
    /// </summary>
    public virtual IFieldManager FieldManager => attributeManager ??= NewFieldManager();

    public virtual ISelectionSetManager SelectionSetManager => selectionSetManager ??= NewSelectionSetManager();

    public virtual IEmbeddedStickyObjectManager EmbeddedStickyObjectManager => embeddedStickyObjectManager ??= NewEmbeddedStickyObjectManager();

    public virtual ISelectionSetManager ProfileManager => profileManager ??= NewProfileManager();

    public virtual IScenarioManager ScenarioManager => scenarioManager ??= NewScenarioManager();

    /// <summary>
    /// A missing key gives null from the Hashtable indexer, which fails the type pattern, so the
    /// manager is created and added. Later calls get the same instance back.
    /// </summary>
    public virtual IAlternativeManager AlternativeManager(int alternativeTypeID) {
        if (AlternativeManagers[alternativeTypeID] is not IAlternativeManager alternativeManager) {
            alternativeManager = NewAlternativeManager(alternativeTypeID);
            AlternativeManagers.Add(alternativeTypeID, alternativeManager);
        }
        return alternativeManager;
    }

    /// <summary>
    /// Resolves the name through the connection's alternative type broker, not through
    /// DomainDataSetType, and then uses the id-based cache.
    /// </summary>
    public IAlternativeManager AlternativeManager(string alternativeTypeName) {
        return AlternativeManager(DomainDataSetDataBroker.Connection.AlternativeTypeDataBroker.GetId(alternativeTypeName));
    }

    /// <summary>
    /// Uses the same create-on-miss caching as AlternativeManager, keyed by domain element type id.
    /// </summary>
    public virtual IDomainElementManager DomainElementManager(int domainElementTypeID) {
        if (DomainElementManagers[domainElementTypeID] is not IDomainElementManager domainElementManager) {
            domainElementManager = NewDomainElementManager(domainElementTypeID);
            DomainElementManagers.Add(domainElementTypeID, domainElementManager);
        }
        return domainElementManager;
    }

    /// <summary>
    /// Resolves the name through the connection's domain element type broker before the id lookup.
    /// </summary>
    public IDomainElementManager DomainElementManager(string domainElementTypeName) {
        return DomainElementManager(DomainDataSetDataBroker.Connection.DomainElementTypeDataBroker.GetId(domainElementTypeName));
    }

    public virtual ISupportElementManager SupportElementManager(int supportElementTypeID) {
        if (SupportElementManagers[supportElementTypeID] is not ISupportElementManager supportElementManager) {
            supportElementManager = NewSupportElementManager(supportElementTypeID);
            SupportElementManagers.Add(supportElementTypeID, supportElementManager);
        }
        return supportElementManager;
    }

    /// <summary>
    /// Unlike the other by-name overloads, resolves the id from the cached data set type.
    /// </summary>
    public ISupportElementManager SupportElementManager(string supportElementTypeName) {
        return SupportElementManager(DomainDataSetType().SupportElementType(supportElementTypeName).Id);
    }

    /// <summary>
    /// What this returns depends on NewPrototypeSupportElementManager, which returns null in this
    /// base class.
    /// </summary>
    public virtual IPrototypeManager PrototypeSupportElementManager(int supportElementTypeID) {
        if (PrototypeSupportElementManagers[supportElementTypeID] is not IPrototypeManager prototypeManager) {
            prototypeManager = NewPrototypeSupportElementManager(supportElementTypeID);
            PrototypeSupportElementManagers.Add(supportElementTypeID, prototypeManager);
        }
        return prototypeManager;
    }

    public virtual IPrototypeDomainElementManager PrototypeDomainElementManager(int domainElementTypeID) {
        if (PrototypeDomainElementManagers[domainElementTypeID] is not IPrototypeDomainElementManager prototypeDomainElementManager) {
            prototypeDomainElementManager = NewPrototypeDomainElementManager(domainElementTypeID);
            PrototypeDomainElementManagers.Add(domainElementTypeID, prototypeDomainElementManager);
        }
        return prototypeDomainElementManager;
    }

    public int AlternativeTypeID(int alternativeID) {
        return DomainDataSetDataBroker.GetAlternativeTypeID(alternativeID);
    }

    /// <summary>
    /// The first request for an element asks the broker and stores the answer; later requests are
    /// served from DomainElementTypeCache. The value is stored boxed and unboxed with the int cast.
    /// </summary>
    public virtual int DomainElementTypeID(int domainElementID) {
        if (!DomainElementTypeCache.Contains(domainElementID)) {
            DomainElementTypeCache[domainElementID] = DomainDataSetDataBroker.GetDomainElementTypeID(domainElementID);
        }
        return (int)DomainElementTypeCache[domainElementID];
    }

    /// <summary>
    /// Takes two lookups: calculation options id to engine type id through this set's broker, then
    /// engine type id to name through the connection's engine type broker.
    /// </summary>
    public virtual string NumericalEngineTypeName(int calculationOptionsID) {
        int numericalEngineTypeId = DomainDataSetDataBroker.GetNumericalEngineTypeID(calculationOptionsID);
        return DataConnection.NumericalEngineTypeDataBroker.GetName(numericalEngineTypeId);
    }

    /// <summary>
    /// Always asks the broker for the full map. The result becomes the cache when no cache exists
    /// yet or when it holds more entries than the current one. For example, a cache filled with 3
    /// single lookups is replaced by a 10-entry result, and from then on the cache and the returned
    /// dictionary are the same object.
    /// </summary>
    public IHmIDToObjectDictionary DomainElementTypeIDs() {
        IHmIDToObjectDictionary result = DomainDataSetDataBroker.GetDomainElementTypeIDs(Id);

        if (domainElementTypeCache is null || result.Count > DomainElementTypeCache.Count) {
            domainElementTypeCache = result;
        }

        return result;
    }

    public virtual int SupportElementTypeID(int supportElementID) {
        return DomainDataSetDataBroker.GetSupportElementTypeID(supportElementID);
    }

    /// <summary>
    /// HybridDictionary returns null for a missing name, which triggers creation. Names are
    /// compared case-sensitively, so names that differ only in case get separate engines.
    /// </summary>
    public INumericalEngine NumericalEngine(string numericalEngineTypeName) {
        if (NumericalEngines[numericalEngineTypeName] == null) {
            NumericalEngines[numericalEngineTypeName] = NewNumericalEngine(numericalEngineTypeName);
        }
        return (INumericalEngine)NumericalEngines[numericalEngineTypeName];
    }

    public ModelingElementType ModelingElementType(int elementID) {
        return DomainDataSetDataBroker.GetModelingElementType(elementID);
    }

    /// <summary>
    /// The change-tracking properties are stored by the broker per data set, unlike the in-memory
    /// flags further down.
    /// </summary>
    public bool ChangeTrackingEnabled {
        get => DomainDataSetDataBroker.GetChangeTrackingEnabled(Id);
        set => DomainDataSetDataBroker.SetChangeTrackingEnabled(Id, value);
    }

    public bool ChangeTrackingLocked {
        get => DomainDataSetDataBroker.GetChangeTrackingLocked(Id);
        set => DomainDataSetDataBroker.SetChangeTrackingLocked(Id, value);
    }

    public string ChangeTrackingPassword {
        get => DomainDataSetDataBroker.GetChangeTrackingPassword(Id);
        set => DomainDataSetDataBroker.SetChangeTrackingPassword(Id, value);
    }

    public bool ChangeTrackingPromptOnOpen {
        get => DomainDataSetDataBroker.GetChangeTrackingPromptOnOpen(Id);
        set => DomainDataSetDataBroker.SetChangeTrackingPromptOnOpen(Id, value);
    }

    /// <summary>
    /// Held in memory only; the broker stores no such setting.
    /// </summary>
    public bool SmartChangeTrackingEnabled { get; set; }

    #endregion

    /// <summary>
    /// Runs the disposing path and then suppresses the finalizer, so Dispose(false) does not run
    /// again for this object.
    /// </summary>
    public void Dispose() {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Plain fields that are not forwarded to the broker, so their values exist only in this
    /// instance.
    /// </summary>
    public bool HasRainfallInflowToNode {
        get => hasRainfallInflowToNode;
        set => hasRainfallInflowToNode = value;
    }

    public double MeshSize {
        get => meshSize;
        set => meshSize = value;
    }

    /// <summary>
    /// Stores only the three collaborators; every manager, cache and the data set type is created
    /// later, on first use.
    /// </summary>
    public DomainDataSetBase(int id, IDomainDataSetDataBroker dataBroker, IDomainDataSetManager domainDataSetManager) {
        this.id = id;
        this.domainDataSetDataBroker = dataBroker;
        this.domainDataSetManager = domainDataSetManager;
    }

    /// <summary>
    /// Calls Dispose(false), which does nothing in this base class because engines are released
    /// only on the disposing path.
    /// </summary>
    ~DomainDataSetBase() {
        Dispose(false);
    }

    /// <summary>
    /// DataConnection below reads the field directly, so it always uses the constructor broker's
    /// connection, even when a subclass overrides this property.
    /// </summary>
    protected virtual IDomainDataSetDataBroker DomainDataSetDataBroker => domainDataSetDataBroker;

    protected IDataConnection DataConnection => domainDataSetDataBroker.Connection;

    /// <summary>
    /// Each cache dictionary is created on first access, so a set that is never queried allocates
    /// none.
    /// </summary>
    protected virtual IDictionary SupportElementManagers => supportElementManagers ??= new Hashtable();

    protected virtual IDictionary PrototypeSupportElementManagers => prototypeSupportElementManagers ??= new Hashtable();

    protected virtual IDictionary PrototypeDomainElementManagers => prototypeDomainElementManagers ??= new Hashtable();

    /// <summary>
    /// HybridDictionary suits the usually small number of engines and switches to a hashtable only
    /// as entries grow.
    /// </summary>
    protected virtual IDictionary NumericalEngines => numericalEngines ??= new HybridDictionary();

    protected virtual IDictionary AlternativeManagers => alternativeManagers ??= new Hashtable();

    protected virtual IDictionary DomainElementManagers => domainElementManagers ??= new Hashtable();

    /// <summary>
    /// Checks the field rather than the property so that disposing does not create an empty
    /// dictionary. Each stored engine is cast to IDisposable, so any engine that does not implement
    /// it makes the cast throw.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
        if (disposing && numericalEngines != null) {
            IDictionaryEnumerator e = NumericalEngines.GetEnumerator();
            while (e.MoveNext()) {
                ((IDisposable)e.Value).Dispose();
            }
        }
    }

    protected virtual IFieldManager NewFieldManager() {
        return new GenericFieldManager(this, DataConnection);
    }

    protected virtual IScenarioManager NewScenarioManager() {
        return new GenericScenarioManager(this, DataConnection.ScenarioManagerDataBroker);
    }

    protected virtual ISelectionSetManager NewSelectionSetManager() {
        return new GenericSelectionSetManager(this,
                                              DataConnection.SelectionSetManagerDataBroker(SelectionSetType.Standard));
    }

    protected virtual IEmbeddedStickyObjectManager NewEmbeddedStickyObjectManager() {
        // Gets the sticky object data broker through the generic modeling element broker lookup
        // with element type id 0, then casts it to the specialised broker interface.
        return new GenericEmbeddedStickyObjectManager(this,
            (IEmbeddedStickyObjectManagerDataBroker)DataConnection
                    .ModelingElementManagerDataBroker(Syrofen.Domain.ModelingElementType.EmbeddedStickyObject, 0)
        );
    }

    protected virtual ISelectionSetManager NewProfileManager() {
        return new GenericSelectionSetManager(this, DataConnection.SelectionSetManagerDataBroker(SelectionSetType.Profile));
    }

    protected virtual IAlternativeManager NewAlternativeManager(int alternativeTypeID) {
        return new GenericAlternativeManager(this,
                                             alternativeTypeID,
                                             DataConnection.AlternativeManagerDataBroker(alternativeTypeID));
    }

    protected virtual IDomainElementManager NewDomainElementManager(int domainElementTypeID) {
        return new GenericDomainElementManager(this,
                                               domainElementTypeID,
                                               DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
    }

    protected virtual ISupportElementManager NewSupportElementManager(int supportElementTypeID) {
        return new GenericSupportElementManager(this, DataConnection
                                                          .SupportElementManagerDataBroker(supportElementTypeID));
    }

    /// <summary>
    /// The base class supplies no prototype support element manager; a subclass must override this
    /// to give PrototypeSupportElementManager a real object.
    /// </summary>
    protected virtual IPrototypeManager NewPrototypeSupportElementManager(int supportElementTypeID) {
        return null;
    }

    protected virtual IPrototypeDomainElementManager NewPrototypeDomainElementManager(int domainElementTypeID) {
        return new GenericPrototypeDomainElementManager(this,
                                                        domainElementTypeID,
                                                        DataConnection.PrototypeDomainElementManagerDataBroker(domainElementTypeID));
    }

    /// <summary>
    /// A composite engine type with neither a calculation assembly name nor a class name gets the
    /// generic composite engine. Any other type, including a composite one with a class name set,
    /// is created by NumericalEngineLibrary from its type description.
    /// </summary>
    protected virtual INumericalEngine NewNumericalEngine(string numericalEngineTypeName) {
        INumericalEngineType numericalEngineType = DomainDataSetType().NumericalEngineType(numericalEngineTypeName);
        if (numericalEngineType.IsComposite
         && string.IsNullOrEmpty(numericalEngineType.CalculationAssemblyName)
         && string.IsNullOrEmpty(numericalEngineType.CalculationClassName)) {
            return new GenericCompositeNumericalEngine(this, numericalEngineTypeName);
        }
        return NumericalEngineLibrary.InstantiateNumericalEngine(this, numericalEngineType);
    }

    /// <summary>
    /// Keeps a type only when its shape is Polyline or Lateral and its ParentID is 0, so derived
    /// child types are left out. For example, a Lateral type with ParentID 5 is skipped.
    /// </summary>
    private HmIDCollection NewPolylineElementTypeIDs() {
        HmIDCollection polylineIDs = new();
        DomainElementTypeCollection domainElementTypes = DomainDataSetType().DomainElementTypes(true);
        for (int i = 0; i < domainElementTypes.Count; i++) {
            DomainElementShapeType shapeType = domainElementTypes[i].DomainElementShapeType();
            if (shapeType == DomainElementShapeType.Polyline
             || shapeType == DomainElementShapeType.Lateral) {
                if (domainElementTypes[i].ParentID == 0) {
                    polylineIDs.Add(domainElementTypes[i].Id);
                }
            }
        }
        return polylineIDs;
    }

    /// <summary>
    /// Computed on first use from DomainDataSetType, so the data set type must be resolvable before
    /// any link query runs.
    /// </summary>
    private HmIDCollection PolylineElementTypeIDs => polylineElementTypeIDs ??= NewPolylineElementTypeIDs();

    /// <summary>
    /// Created empty on first access unless DomainElementTypeIDs has already set the field to a
    /// broker map.
    /// </summary>
    private IHmIDToObjectDictionary DomainElementTypeCache => domainElementTypeCache ??= new HmIDToObjectHashtable();
}
