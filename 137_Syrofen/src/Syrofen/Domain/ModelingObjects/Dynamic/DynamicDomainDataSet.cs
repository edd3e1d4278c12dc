/*
 * Provides a data set's element managers and sets up the base scenario and alternatives of a new
 * data set. Each typed manager property keeps one instance in a private field and creates it on
 * first read through the NewDomainElementManager or NewSupportElementManager factory. Those
 * factories give each manager this data set and a data broker from DataConnection for the same
 * type id. GetDomainElementManager and GetSupportElementManager turn an integer type id into one
 * of the cached properties and send any other id straight to the factory. Alternative managers are
 * cached the same way in the AlternativeManagers table, keyed by alternative type id.
 */
using System.Collections;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    public abstract class DynamicDomainDataSet : DomainDataSetBase
    {
        public abstract HmiProductBeta Product { get; }
        /// <summary>
        /// Delegates to the four-argument constructor with a NullPresentationUnitsManager, so a
        /// data set built without a presentation manager still gets an object in
        /// PresentationUnitManager rather than null.
        /// </summary>
        public DynamicDomainDataSet(int id, IDomainDataSetDataBroker dataBroker, IDomainDataSetManager domainDataSetManager)
            : this(id, dataBroker, domainDataSetManager, new NullPresentationUnitsManager())
        {

        }

        public DynamicDomainDataSet(int id, IDomainDataSetDataBroker dataBroker, IDomainDataSetManager domainDataSetManager, IPresentationUnitsManager presentationManager)
            : base(id, dataBroker, domainDataSetManager)
        {
            // This runs after the base constructor has returned, so PresentationUnitManager holds
            // the passed manager only from this point on.
            base.PresentationUnitManager = presentationManager;
        }

        /// <summary>
        /// Passes straight through to the base property without changing what it returns.
        /// </summary>
        public override ISelectionSetManager SelectionSetManager { get { return base.SelectionSetManager; } }

        /// <summary>
        /// Returns the cached manager for an alternative type, creating and storing one on the
        /// first request. A null lookup result counts as not cached yet. Later requests for the
        /// same id return the instance made by the first, which is what lets InitializeNewDataSet
        /// call this several times for one type.
        /// </summary>
        public override IAlternativeManager AlternativeManager(int alternativeTypeID)
        {
            IAlternativeManager alternativeManager = (IAlternativeManager)AlternativeManagers[alternativeTypeID];

            if (alternativeManager == null)
            {
                alternativeManager = NewAlternativeManager(alternativeTypeID);

                AlternativeManagers.Add(alternativeTypeID, alternativeManager);
            }

            return alternativeManager;
        }

        /// <summary>
        /// Expects at least one scenario, since it indexes element 0 of the scenario id list. The
        /// first scenario is renamed from the "basescenarioname" text entry and made active. Then,
        /// for each alternative type that already has alternatives, the first alternative in
        /// ElementIDs order is relabelled from localized text.
        /// </summary>
        public void InitializeNewDataSet()
        {
            // The order of ElementIDs decides which scenario becomes the base one.
            IScenario baseScenario = (IScenario)ScenarioManager.Element(ScenarioManager.ElementIDs()[0]);
            baseScenario.Label = TextManager.Current["basescenarioname"];
            // Making the relabelled scenario active means later reads through ActiveScenarioID
            // resolve to it.
            ScenarioManager.ActiveScenarioID = baseScenario.Id;

            AlternativeTypeCollection alternativeTypes = DomainDataSetType().AlternativeTypes();

            for (int i = 0; i < alternativeTypes.Count; i++)
            {
                IAlternativeType type = alternativeTypes[i];

                // Types with no alternatives are skipped, because ElementIDs()[0] on an empty
                // manager would have nothing to index.
                if (AlternativeManager(type.Id).Count != 0)
                {
                    // AlternativeManager returns its cached instance, so all three calls on this
                    // line and the one above reach the same manager.
                    IAlternative newAlternative = (IAlternative)AlternativeManager(type.Id).Element(AlternativeManager(type.Id).ElementIDs()[0]);
                    // The text key is built from the lower-cased type name; for example, a type
                    // named "Physical" looks up "basephysicalalternative".
                    newAlternative.Label = TextManager.Current["base" + type.Name.ToLower() + "alternative"];
                }
            }
        }

        /// <summary>
        /// Lazily filled caches behind the typed manager properties below. Each stays null until
        /// its property is first read and then holds that manager; nothing in this class clears
        /// them.
        /// </summary>
        private ISupportElementManager m_managerRTKSet;
        private ISupportElementManager m_managerDimensionlessUnitHydrograph;
        private ISupportElementManager m_managerPollutograph;
        private IDomainElementManager manholeelementmanager;
        private IDomainElementManager conduitelementmanager;
        private IDomainElementManager outfallelementmanager;
        private IDomainElementManager catchbasinelementmanager;
        private IDomainElementManager channelelementmanager;
        private IDomainElementManager pondoutletstructureelementmanager;
        private IDomainElementManager crosssectionnodeelementmanager;
        private IDomainElementManager catchmentelementmanager;
        private IDomainElementManager pondelementmanager;
        private IDomainElementManager standardpumpelementmanager;
        private IDomainElementManager gutterlinkelementmanager;
        private IDomainElementManager wetwellelementmanager;
        private ISupportElementManager catalogconduitelementmanager;
        private ISupportElementManager cataloggutterelementmanager;
        private ISupportElementManager compositeoutletstructureelementmanager;
        private ISupportElementManager pollutantelementmanager;
        private ISupportElementManager profileelementmanager;
        private ISupportElementManager aquiferselementmanager;
        private ISupportElementManager idahopumpdefinitionelementmanager;
        private ISupportElementManager landuseelementmanager;

        /// <summary>
        /// Cached result of DomainElementTypeIDs. The initialized flag, not a null check on
        /// idtable, decides whether the table is rebuilt.
        /// </summary>
        private IDictionary idtable;
        private bool initialized;

        /// <summary>
        /// Builds the table on the first call and again whenever reset is true; otherwise it
        /// returns the same dictionary instance as before, so every caller shares it. The
        /// non-short-circuit | evaluates both bool operands, which has no side effect here.
        /// </summary>
        public virtual IDictionary DomainElementIdTable(bool reset)
        {
            if ((!initialized) | reset)
            {
                idtable = DomainElementTypeIDs();
                initialized = true;
            }

            return idtable;
        }

        /// <summary>
        /// Only four ids resolve to the cached properties. Any other id, including Pollutant,
        /// LandUse or RTKSet, goes to NewSupportElementManager on every call. That returns a new
        /// manager which is not stored, so it is a different instance from the one the matching
        /// property returns.
        /// </summary>
        public ISupportElementManager GetSupportElementManager(int supportElementTypeId)
        {
            switch ((SupportElementType)supportElementTypeId)
            {
                case SupportElementType.CompositeOutletStructureElementManager:
                    return CompositeOutletStructureElementManager;

                case SupportElementType.ProfileElementManager:
                    return ProfileElementManager;

                case SupportElementType.CatalogConduitElementManager:
                    return CatalogConduitElementManager;

                case SupportElementType.CatalogGutter:
                    return CatalogGutterElementManager;

                default:
                    return NewSupportElementManager(supportElementTypeId);
            }
        }

        /// <summary>
        /// Eleven element types resolve to the cached properties. Other ids,
        /// StandardPumpElementManager among them, are passed to NewDomainElementManager on every
        /// call, which gives a new, unstored manager each time.
        /// </summary>
        public virtual IDomainElementManager GetDomainElementManager(int domainElementTypeId)
        {
            switch ((DomainElementType)domainElementTypeId)
            {
                case DomainElementType.CatchBasinElementManager:
                    return CatchBasinElementManager;

                case DomainElementType.CatchmentElementManager:
                    return CatchmentElementManager;

                case DomainElementType.ChannelElementManager:
                    return ChannelElementManager;

                case DomainElementType.ConduitElementManager:
                    return ConduitElementManager;

                case DomainElementType.CrossSectionNodeElementManager:
                    return CrossSectionNodeElementManager;

                case DomainElementType.GutterLinkElementManager:
                    return GutterLinkElementManager;

                case DomainElementType.ManholeElementManager:
                    return ManholeElementManager;

                case DomainElementType.OutfallElementManager:
                    return OutfallElementManager;

                case DomainElementType.PondElementManager:
                    return PondElementManager;

                case DomainElementType.PondOutletStructureElementManager:
                    return PondOutletStructureElementManager;

                case DomainElementType.WetWellElementManager:
                    return WetWellElementManager;

                default:
                    return NewDomainElementManager(domainElementTypeId);
            }
        }

        #region Element Managers

        /// <summary>
        /// Returns the manager to manage the <see cref="ConduitElement">conduit elements</see>
        /// </summary>
        public virtual ConduitElementManager ConduitElementManager
        {
            // The first read creates the manager through NewDomainElementManager and stores it;
            // later reads return the same instance. The cast relies on the factory returning this
            // manager type for this id, as the override below does. An override in a subclass that
            // returns another type would make it throw InvalidCastException.
            get
            {
                if (conduitelementmanager == null)
                {
                    conduitelementmanager = NewDomainElementManager((int)DomainElementType.ConduitElementManager);
                }
                return (ConduitElementManager)conduitelementmanager;
            }
        }

        /// <summary>
        /// Returns the manager to manage the <see cref="ChannelElement">channel elements</see>
        /// </summary>
        public virtual ChannelElementManager ChannelElementManager
        {
            get
            {
                if (channelelementmanager == null)
                {
                    // Same create-and-cache pattern; GetDomainElementManager returns this cached
                    // instance for the channel type id.
                    channelelementmanager = NewDomainElementManager((int)DomainElementType.ChannelElementManager);
                }
                return (ChannelElementManager)channelelementmanager;
            }
        }

        /// <summary>
        /// Returns the manager to manage the <see cref="GutterLinkElement">gutter link elements</see>
        /// </summary>
        public virtual GutterLinkElementManager GutterLinkElementManager
        {
            get
            {
                if (gutterlinkelementmanager == null)
                {
                    gutterlinkelementmanager = NewDomainElementManager((int)DomainElementType.GutterLinkElementManager);
                }
                // The parentheses around the field have no effect on the cast.
                return (GutterLinkElementManager)(gutterlinkelementmanager);
            }
        }

        /// <summary>
        /// Returns the manager to manage the <see cref="ManholeElement">manhole elements</see>
        /// </summary>
        public virtual ManholeElementManager ManholeElementManager
        {
            get
            {
                if (manholeelementmanager == null)
                {
                    manholeelementmanager = NewDomainElementManager((int)DomainElementType.ManholeElementManager);
                }
                return (ManholeElementManager)manholeelementmanager;
            }
        }

        /// <summary>
        /// Returns the manager to manage the <see cref="OutfallElement">outfall elements</see>
        /// </summary>
        public virtual OutfallElementManager OutfallElementManager
        {
            get
            {
                if (outfallelementmanager == null)
                {
                    outfallelementmanager = NewDomainElementManager((int)DomainElementType.OutfallElementManager);
                }
                return (OutfallElementManager)outfallelementmanager;
            }
        }

        /// <summary>
        /// Returns the manager to manage the <see cref="CatchBasinElement">catch basin elements</see>
        /// </summary>
        public virtual CatchBasinElementManager CatchBasinElementManager
        {
            get
            {
                if (catchbasinelementmanager == null)
                {
                    catchbasinelementmanager = NewDomainElementManager((int)DomainElementType.CatchBasinElementManager);
                }
                return (CatchBasinElementManager)catchbasinelementmanager;
            }
        }

        /// <summary>
        /// Returns the manager to manage the <see cref="PondOutletStructureElement">pond outlet structure elements</see>
        /// </summary>
        public virtual PondOutletStructureElementManager PondOutletStructureElementManager
        {
            get
            {
                if (pondoutletstructureelementmanager == null)
                {
                    // Created through the PondOutletStructureElementManager case of the factory,
                    // which passes the same id on to the manager's constructor.
                    pondoutletstructureelementmanager = NewDomainElementManager((int)DomainElementType.PondOutletStructureElementManager);
                }

                return (PondOutletStructureElementManager)pondoutletstructureelementmanager;
            }
        }

        /// <summary>
        /// Returns the manager to manage the <see cref="CrossSectionNodeElement">crosssectionnode elements</see>
        /// </summary>
        public virtual CrossSectionNodeElementManager CrossSectionNodeElementManager
        {
            get
            {
                if (crosssectionnodeelementmanager == null)
                {
                    crosssectionnodeelementmanager = NewDomainElementManager((int)DomainElementType.CrossSectionNodeElementManager);
                }
                return (CrossSectionNodeElementManager)crosssectionnodeelementmanager;
            }
        }

        /// <summary>
        /// Returns the manager to manage the <see cref="CatchmentElement">catchment elements</see>
        /// </summary>
        public virtual CatchmentElementManager CatchmentElementManager
        {
            get
            {
                if (catchmentelementmanager == null)
                {
                    catchmentelementmanager = NewDomainElementManager((int)DomainElementType.CatchmentElementManager);
                }
                return (CatchmentElementManager)catchmentelementmanager;
            }
        }

        /// <summary>
        /// Returns the manager to manage the <see cref="PondElement">pond elements</see>
        /// </summary>
        public virtual PondElementManager PondElementManager
        {
            get
            {
                if (pondelementmanager == null)
                {
                    pondelementmanager = NewDomainElementManager((int)DomainElementType.PondElementManager);
                }
                return (PondElementManager)pondelementmanager;
            }
        }

        /// <summary>
        /// Returns the manager to manage the <see cref="StandardPumpElement">StandardPump elements</see>
        /// </summary>
        public virtual StandardPumpElementManager StandardPumpElementManager
        {
            get
            {
                if (standardpumpelementmanager == null)
                {
                    // GetDomainElementManager has no case for this type, so it never hands out
                    // this cached instance.
                    standardpumpelementmanager = NewDomainElementManager((int)DomainElementType.StandardPumpElementManager);
                }
                return (StandardPumpElementManager)standardpumpelementmanager;
            }
        }

        public virtual WetWellElementManager WetWellElementManager
        {
            get
            {
                if (wetwellelementmanager == null)
                {
                    // Follows the same pattern as the documented properties;
                    // GetDomainElementManager returns this instance for the wet well type id.
                    wetwellelementmanager = NewDomainElementManager((int)DomainElementType.WetWellElementManager);
                }
                return (WetWellElementManager)wetwellelementmanager;
            }
        }

        /// <summary>
        /// Returns the manager to manage the <see cref="CatalogConduit">CatalogConduit</see> catalog items.
        /// </summary>
        public CatalogConduitElementManager CatalogConduitElementManager
        {
            // The support-element properties follow the same pattern through
            // NewSupportElementManager. Unlike the domain-element properties above, they are not
            // virtual, so a subclass changes what they return only by overriding the factory.
            get
            {
                if (catalogconduitelementmanager == null)
                {
                    catalogconduitelementmanager = NewSupportElementManager((int)SupportElementType.CatalogConduitElementManager);
                }

                return (CatalogConduitElementManager)catalogconduitelementmanager;
            }
        }

        /// <summary>
        /// Returns the manager to manage the <see cref="CatalogGutter">CatalogGutter</see> catalog items.
        /// </summary>
        public CatalogGutterElementManager CatalogGutterElementManager
        {
            get
            {
                if (cataloggutterelementmanager == null)
                {
                    // Uses SupportElementType.CatalogGutter, the same id GetSupportElementManager
                    // maps to this property.
                    cataloggutterelementmanager = NewSupportElementManager((int)SupportElementType.CatalogGutter);
                }

                return (CatalogGutterElementManager)cataloggutterelementmanager;
            }
        }

        /// <summary>
        /// Returns the manager to manage the <see cref="CompositeOutletStructure">CompositeOutletStructure support elements</see> that exist in model.
        /// </summary>
        public CompositeOutletStructureElementManager CompositeOutletStructureElementManager
        {
            get
            {
                if (compositeoutletstructureelementmanager == null)
                {
                    compositeoutletstructureelementmanager = NewSupportElementManager((int)SupportElementType.CompositeOutletStructureElementManager);
                }

                return (CompositeOutletStructureElementManager)compositeoutletstructureelementmanager;
            }
        }

        /// <summary>
        /// Returns the manager to manage the <see cref="Profile">profile support elements</see>
        /// </summary>
        public ProfileElementManager ProfileElementManager
        {
            get
            {
                if (profileelementmanager == null)
                {
                    profileelementmanager = NewSupportElementManager((int)SupportElementType.ProfileElementManager);
                }
                return (ProfileElementManager)profileelementmanager;
            }
        }

        /// <summary>
        /// Returns the manager to manage the <see cref="Pollutant">Pollutant Elements</see>
        /// </summary>
        public PollutantElementManager PollutantElementManager
        {
            get
            {
                // The factory has a Pollutant case, so the cast below receives a
                // PollutantElementManager unless a subclass overrides the factory.
                if (pollutantelementmanager == null)
                    pollutantelementmanager = NewSupportElementManager((int)SupportElementType.PollutantElementManager);

                return (PollutantElementManager)pollutantelementmanager;
            }
        }

        /// <summary>
        /// Returns the manager to manage the <see cref="Aquifers">Aquifers Elements</see>
        /// </summary>
        public AquifersElementManager AquifersElementManager
        {
            get
            {
                if (aquiferselementmanager == null)
                    aquiferselementmanager = NewSupportElementManager((int)SupportElementType.AquifersElementManager);
                return (AquifersElementManager)aquiferselementmanager;
            }
        }

        public IdahoPumpDefinitionElementManager IdahoPumpDefinitionElementManager
        {
            get
            {
                if (idahopumpdefinitionelementmanager == null)
                    idahopumpdefinitionelementmanager = NewSupportElementManager((int)SupportElementType.IdahoPumpDefinitionElementManager);

                return (IdahoPumpDefinitionElementManager)idahopumpdefinitionelementmanager;
            }
        }

        /// <summary>
        /// Returns the manager to manage the <see cref="LandUse">LandUse support elements</see> that exist in model.
        /// </summary>
        public LandUseElementManager LandUseElementManager
        {
            get
            {
                if (landuseelementmanager == null)
                {
                    landuseelementmanager = NewSupportElementManager((int)SupportElementType.LandUseElementManager);
                }
                return (LandUseElementManager)landuseelementmanager;
            }
        }

        /// <summary>
        /// Returns the manager to manage the <see cref="StormEvent">StormEvent support elements</see> that exist in model.
        /// </summary>
        public ISupportElementManager StormEventElementManager
        {
            get
            {
                // Nothing is cached in this class for this manager. Each read goes through the
                // inherited SupportElementManager method, and the result is returned as the
                // interface without a cast.
                return SupportElementManager((int)SupportElementType.StormEventElementManager);
            }
        }

        /// <summary>
        /// Returns the manager to manage the <see cref="RTKSet">RTK sets</see> that exist in this model.
        /// </summary>
        public RTKSetElementManager RTKSetElementManager
        {
            get
            {
                if (m_managerRTKSet == null)
                {
                    // Same lazy pattern as the other support managers; NewSupportElementManager
                    // has an explicit RTKSet case.
                    m_managerRTKSet = NewSupportElementManager((int)SupportElementType.RTKSetElementManager);
                }

                return (RTKSetElementManager)m_managerRTKSet;
            }
        }

        public DimensionlessUnitHydrographElementManager DimensionlessUnitHydrographElementManager
        {
            get
            {
                if (m_managerDimensionlessUnitHydrograph == null)
                {
                    // NewSupportElementManager has no case for this id, so the instance comes from
                    // base.NewSupportElementManager. The cast on return depends on what that base
                    // method creates.
                    m_managerDimensionlessUnitHydrograph = NewSupportElementManager((int)SupportElementType.DimensionlessUnitHydrographElementManager);
                }

                return (DimensionlessUnitHydrographElementManager)m_managerDimensionlessUnitHydrograph;
            }
        }

        public PollutographElementManager PollutographElementManager
        {
            get
            {
                if (m_managerPollutograph == null)
                {
                    m_managerPollutograph = NewSupportElementManager((int)SupportElementType.PollutographElementManager);
                }

                return (PollutographElementManager)m_managerPollutograph;
            }
        }
        #endregion

        #region Factory Methods
        // provides the seam for testing managers and also some model specific stuff
        protected override IDomainElementManager NewDomainElementManager(int domainElementTypeID)
        {
            // Every case passes the manager this data set, its own type id and a data broker
            // fetched from DataConnection for that same id.
            switch (domainElementTypeID)
            {
                case (int)DomainElementType.ManholeElementManager:
                    return new ManholeElementManager(this, (int)DomainElementType.ManholeElementManager, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
                case (int)DomainElementType.ConduitElementManager:
                    return new ConduitElementManager(this, (int)DomainElementType.ConduitElementManager, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
                case (int)DomainElementType.OutfallElementManager:
                    return new OutfallElementManager(this, (int)DomainElementType.OutfallElementManager, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
                case (int)DomainElementType.CatchBasinElementManager:
                    return new CatchBasinElementManager(this, (int)DomainElementType.CatchBasinElementManager, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
                case (int)DomainElementType.ChannelElementManager:
                    return new ChannelElementManager(this, (int)DomainElementType.ChannelElementManager, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
                case (int)DomainElementType.PondOutletStructureElementManager:
                    return new PondOutletStructureElementManager(this, (int)DomainElementType.PondOutletStructureElementManager, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
                case (int)DomainElementType.CrossSectionNodeElementManager:
                    return new CrossSectionNodeElementManager(this, (int)DomainElementType.CrossSectionNodeElementManager, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
                case (int)DomainElementType.CatchmentElementManager:
                    return new CatchmentElementManager(this, (int)DomainElementType.CatchmentElementManager, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
                case (int)DomainElementType.PondElementManager:
                    return new PondElementManager(this, (int)DomainElementType.PondElementManager, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
                case (int)DomainElementType.GutterLinkElementManager:
                    return new GutterLinkElementManager(this, (int)DomainElementType.GutterLinkElementManager, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
                case (int)DomainElementType.StandardPumpElementManager:
                    return new StandardPumpElementManager(this, (int)DomainElementType.StandardPumpElementManager, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
                case (int)DomainElementType.WetWellElementManager:
                    return new WetWellElementManager(this, (int)DomainElementType.WetWellElementManager, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
                // Type id 800 has no enum member here; it yields a HeadwallElementManager
                // constructed with that id.
                case 800:
                    return new HeadwallElementManager(this, 800, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
                default:
                    // Any id without a case is left to the base class factory.
                    return base.NewDomainElementManager(domainElementTypeID);
            }
        }

        /// <summary>
        /// Support managers get this data set and a broker for their id. Unlike domain managers, no
        /// type id is passed to their constructors.
        /// </summary>
        protected override ISupportElementManager NewSupportElementManager(int supportElementTypeID)
        {
            switch (supportElementTypeID)
            {
                case (int)SupportElementType.CatalogConduitElementManager:
                    return new CatalogConduitElementManager(this, DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
                case (int)SupportElementType.CompositeOutletStructureElementManager:
                    return new CompositeOutletStructureElementManager(this, DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
                case (int)SupportElementType.ProfileElementManager:
                    return new ProfileElementManager(this, DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
                case (int)SupportElementType.IdahoPumpDefinitionElementManager:
                    return new IdahoPumpDefinitionElementManager(this, DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
                case (int)SupportElementType.AquifersElementManager:
                    return new AquifersElementManager(this, DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
                case (int)SupportElementType.PollutantElementManager:
                    return new PollutantElementManager(this, DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
                // ControlSet has a case here but no cached property in this class, so it is
                // reached only through GetSupportElementManager's default branch or a direct
                // factory call.
                case (int)SupportElementType.ControlSetElementManager:
                    return new ControlSetElementManager(this, DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
                case (int)SupportElementType.LandUseElementManager:
                    return new LandUseElementManager(this, DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
                case (int)SupportElementType.RTKSetElementManager:
                    return new RTKSetElementManager(this, DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
                case (int)SupportElementType.PollutographElementManager:
                    return new PollutographElementManager(this, DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
                default:
                    // Ids without a case, such as DimensionlessUnitHydrograph and StormEvent, are
                    // built by the base factory.
                    return base.NewSupportElementManager(supportElementTypeID);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Writes type into table for every id that amanager reports as existing and skips the
        /// rest; existing keys are overwritten. The passed table is modified in place and returned.
        /// For example, ids {5, 9} with only 9 in the manager add 9 → type and leave 5 alone.
        /// </summary>
        protected IDictionary PopulateTable(HmIDCollection ids, IDictionary table, DomainElementType type, IModelingElementManager amanager)
        {
            for (int i = 0; i < ids.Count; i++)
            {
                if (amanager.Exists(ids[i]))
                {
                    table[ids[i]] = type;
                }
            }

            return table;
        }
        #endregion
    }
}
