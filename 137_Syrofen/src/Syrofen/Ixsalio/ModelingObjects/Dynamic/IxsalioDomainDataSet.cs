using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Water;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
    #region ixsalio domain data set
    /// <summary>
    /// Domain data set class for the Ixsalio product.
    /// </summary>
    public class IxsalioDomainDataSet : DynamicDomainDataSet
    {
        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="IxsalioDomainDataSet"/> class.
        /// </summary>
        /// <remarks>Needed by ElementJoin.</remarks>
        /// <param name="id">The id.</param>
        /// <param name="dataBroker">The data broker.</param>
        /// <param name="domainDataSetManager">The domain data set manager.</param>
        public IxsalioDomainDataSet(int id, IDomainDataSetDataBroker dataBroker, IDomainDataSetManager domainDataSetManager) :
            this(id, dataBroker, domainDataSetManager, new NullPresentationUnitsManager())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IxsalioDomainDataSet"/> class.
        /// </summary>
        /// <remarks>Used by the manager to create domain data set.</remarks>
        /// <param name="id">The id.</param>
        /// <param name="dataBroker">The data broker.</param>
        /// <param name="domainDataSetManager">The domain data set manager.</param>
        /// <param name="presentationManager">The presentation units manager.</param>
        public IxsalioDomainDataSet(int id, IDomainDataSetDataBroker dataBroker, IDomainDataSetManager domainDataSetManager, IPresentationUnitsManager presentationManager) :
            base(id, dataBroker, domainDataSetManager, presentationManager)
        {
        }
        #endregion

        #region IDomainDataSet members

        /// <summary>
        /// Gets the domain element manager.
        /// </summary>
        /// <param name="domainElementTypeId">The domain element type id.</param>
        public override IDomainElementManager GetDomainElementManager(int domainElementTypeId)
        {
            // Maps the type id onto the shared element type enum; values not listed below fall
            // through to the base lookup unchanged.
            switch (((DomainElementType)domainElementTypeId))
            {
                //Don't cache this because they involve set calls into support mgrs.
                case DomainElementType.ManholeElementManager:
                // Each call for these types builds a fresh manager and never stores it, so two
                // calls return two distinct instances. The typed properties below keep their own
                // lazily created copies instead.
                case DomainElementType.ConduitElementManager:
                case DomainElementType.PressurePipeElementManager:
                case DomainElementType.PressureJunctionElementManager:
                case DomainElementType.JunctionChamberElementManager:
                    // Manhole and Conduit are also reached through the cached
                    // ManholeElementManager and ConduitElementManager properties, so callers of
                    // this method and of those properties may hold different instances.
                    return NewDomainElementManager(domainElementTypeId);
                default: break;
            }

            // All other types, wet wells and pump stations included, use the base class lookup and
            // its caching rules.
            return base.GetDomainElementManager(domainElementTypeId);
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets the idaho pattern element manager.
        /// </summary>
        /// <value>The idaho pattern element manager.</value>
        public IdahoPatternElementManager IdahoPatternElementManager
        {
            get
            {
                // Created on first access and reused for the life of this data set. The cast
                // assumes NewSupportElementManager returns an IdahoPatternElementManager for this
                // type id, which the switch below guarantees.
                if (m_managerIdahoPattern == null)
                    m_managerIdahoPattern = ((IdahoPatternElementManager)NewSupportElementManager((int)SupportElementType.IdahoPatternElementManager));
                return m_managerIdahoPattern;
            }
        }

        /// <summary>
        /// Gets the extreme flow factor element manager.
        /// </summary>
        /// <value>The extreme flow factor element manager.</value>
        public ExtremeFlowFactorElementManager ExtremeFlowFactorElementManager
        {
            get
            {
                // Lazy creation as above; the cast relies on the ExtremeFlowFactor case in
                // NewSupportElementManager.
                if (m_managerExtreamFlowFactor == null)
                    m_managerExtreamFlowFactor = ((ExtremeFlowFactorElementManager)NewSupportElementManager((int)SupportElementType.ExtremeFlowFactorElementManager));
                return m_managerExtreamFlowFactor;
            }
        }

        /// <summary>
        /// Gets the unit sanitary load element manager.
        /// </summary>
        /// <value>The unit sanitary load element manager.</value>
        public UnitSanitaryLoadElementManager UnitSanitaryLoadElementManager
        {
            get
            {
                // Lazy creation; the cast relies on the UnitSanitaryLoad case in
                // NewSupportElementManager.
                if (m_managerUnitSanitaryLoad == null)
                    m_managerUnitSanitaryLoad = ((UnitSanitaryLoadElementManager)NewSupportElementManager((int)SupportElementType.UnitSanitaryLoadElementManager));
                return m_managerUnitSanitaryLoad;
            }
        }

        /// <summary>
        /// Gets the extreme flow setup element manager.
        /// </summary>
        /// <value>The extreme flow setup element manager.</value>
        public ExtremeFlowSetupElementManager ExtremeFlowSetupElementManager
        {
            get
            {
                // Lazy creation; the cast relies on the ExtremeFlowSetup case in
                // NewSupportElementManager.
                if (m_managerExtremeFlowSetup == null)
                    m_managerExtremeFlowSetup = ((ExtremeFlowSetupElementManager)NewSupportElementManager((int)SupportElementType.ExtremeFlowSetupElementManager));
                return m_managerExtremeFlowSetup;
            }
        }

        /// <summary>
        /// Gets the pattern setup element manager.
        /// </summary>
        /// <value>The pattern setup element manager.</value>
        public PatternSetupElementManager PatternSetupElementManager
        {
            get
            {
                // Lazy creation; the cast relies on the PatternSetup case in
                // NewSupportElementManager.
                if (m_managerPatternSetup == null)
                    m_managerPatternSetup = ((PatternSetupElementManager)NewSupportElementManager((int)SupportElementType.PatternSetupElementManager));
                return m_managerPatternSetup;
            }
        }

        /// <summary>
        /// Gets the dynamic conduit element manager.
        /// </summary>
        /// <value>The dynamic conduit element manager.</value>
        public override ConduitElementManager ConduitElementManager
        {
            get
            {
                // Cached here even though GetDomainElementManager returns a new instance for
                // Conduit on each call. The cast to the Ixsalio type holds only while
                // NewDomainElementManager builds a IxsalioConduitElementManager for this id.
                if (m_managerConduit == null)
                    m_managerConduit = ((IxsalioConduitElementManager)NewDomainElementManager((int)DomainElementType.ConduitElementManager));
                return m_managerConduit;
            }
        }

        /// <summary>
        /// Gets the pressure pipe element manager.
        /// </summary>
        /// <value>The pressure pipe element manager.</value>
        public PressurePipeElementManager PressurePipeElementManager
        {
            get
            {
                // Lazy creation; this instance is separate from the uncached ones
                // GetDomainElementManager hands out for PressurePipe.
                if (m_managerPressurePipe == null)
                    m_managerPressurePipe = ((PressurePipeElementManager)NewDomainElementManager((int)DomainElementType.PressurePipeElementManager));
                return m_managerPressurePipe;
            }
        }

        /// <summary>
        /// Gets the dynamic manhole element manager.
        /// </summary>
        /// <value>The dynamic manhole element manager.</value>
        public override ManholeElementManager ManholeElementManager
        {
            get
            {
                // Cached per data set, unlike GetDomainElementManager for Manhole. The cast fails
                // if the Manhole case in NewDomainElementManager stops returning a
                // IxsalioManholeElementManager.
                if (m_managerManhole == null)
                    m_managerManhole = ((IxsalioManholeElementManager)NewDomainElementManager((int)DomainElementType.ManholeElementManager));
                return m_managerManhole;
            }
        }

        /// <summary>
        /// Gets the ixsalio wet well element manager.
        /// </summary>
        /// <value>The ixsalio wet well element manager.</value>
        public override WetWellElementManager WetWellElementManager
        {
            get
            {
                // The cast relies on the WetWell case in NewDomainElementManager returning
                // IxsalioWetWellElementManager.
                if (m_managerWetWell == null)
                    m_managerWetWell = ((IxsalioWetWellElementManager)NewDomainElementManager((int)DomainElementType.WetWellElementManager));
                return m_managerWetWell;
            }
        }

        /// <summary>
        /// Gets the pressure junction element manager.
        /// </summary>
        /// <value>The pressure junction element manager.</value>
        public PressureJunctionElementManager PressureJunctionElementManager
        {
            get
            {
                // Lazy creation; separate from the uncached instances GetDomainElementManager
                // returns for PressureJunction.
                if (m_managerPressureJunction == null)
                    m_managerPressureJunction = ((PressureJunctionElementManager)NewDomainElementManager((int)DomainElementType.PressureJunctionElementManager));
                return m_managerPressureJunction;
            }
        }

        /// <summary>
        /// Gets the junction chamber element manager.
        /// </summary>
        /// <value>The junction chamber element manager.</value>
        public JunctionChamberElementManager JunctionChamberElementManager
        {
            get
            {
                // Lazy creation; separate from the uncached instances GetDomainElementManager
                // returns for JunctionChamber.
                if (m_managerJunctionChamber == null)
                    m_managerJunctionChamber = ((JunctionChamberElementManager)NewDomainElementManager((int)DomainElementType.JunctionChamberElementManager));
                return m_managerJunctionChamber;
            }
        }

        /// <summary>
        /// Gets the pump station element manager.
        /// </summary>
        /// <value>The pump station element manager.</value>
        public PumpStationElementManager PumpStationElementManager
        {
            get
            {

                // Lazy creation; the cast relies on the PumpStation case in
                // NewDomainElementManager.
                if (m_managerPumpStation == null)
                    m_managerPumpStation = ((PumpStationElementManager)NewDomainElementManager((int)DomainElementType.PumpStationElementManager));
                return m_managerPumpStation;
            }
        }

        #endregion

        #region IModule Members
        /// <summary>
        /// Gets the Product.
        /// </summary>
        public override HmiProductBeta Product
        {
            get { return HmiProductBeta.Ixsalio; }
        }

        #endregion

        #region protected methods

        /// <summary>
        /// News the domain element manager.
        /// </summary>
        /// <param name="domainElementTypeID">The domain element type ID.</param>
        protected override IDomainElementManager NewDomainElementManager(int domainElementTypeID)
        {
            // Factory for element managers. Each case passes this data set and a data broker for
            // the same type id, so the manager and its broker always agree on the element type.
            switch ((DomainElementType)domainElementTypeID)
            {
                case DomainElementType.CatchBasinElementManager:
                    return new IxsalioCatchbasinElementManager(this, domainElementTypeID, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
                case DomainElementType.ManholeElementManager:
                    return new IxsalioManholeElementManager(this, domainElementTypeID, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
                case DomainElementType.ConduitElementManager:
                    return new IxsalioConduitElementManager(this, domainElementTypeID, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
                case DomainElementType.PressureJunctionElementManager:
                    return new PressureJunctionElementManager(this, domainElementTypeID, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
                case DomainElementType.PressurePipeElementManager:
                    return new PressurePipeElementManager(this, domainElementTypeID, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
                case DomainElementType.JunctionChamberElementManager:
                    return new JunctionChamberElementManager(this, domainElementTypeID, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
                case DomainElementType.WetWellElementManager:
                    return new IxsalioWetWellElementManager(this, domainElementTypeID, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
                case DomainElementType.PumpStationElementManager:
                    return new PumpStationElementManager(this, domainElementTypeID, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
                case DomainElementType.LIDElementManager:
                    return new LIDElementManager(this, domainElementTypeID, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
                default:
                    // Types without a Ixsalio-specific manager are built by the base data set.
                    return base.NewDomainElementManager(domainElementTypeID);
            }
        }

        /// <summary>
        /// News the support element manager.
        /// </summary>
        /// <param name="supportElementTypeID">The support element type ID.</param>
        protected override ISupportElementManager NewSupportElementManager(int supportElementTypeID)
        {
            // The incoming id is read as a Ixsalio support element type; ids not listed here are
            // passed on unchanged to the base factory.
            switch ((SupportElementType)supportElementTypeID)
            {
                case SupportElementType.IdahoPatternElementManager:
                    return new IdahoPatternElementManager(this, DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
                case SupportElementType.UnitSanitaryLoadElementManager:
                    return new UnitSanitaryLoadElementManager(this, DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
                case SupportElementType.ExtremeFlowFactorElementManager:
                    return new ExtremeFlowFactorElementManager(this, DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
                case SupportElementType.ExtremeFlowSetupElementManager:
                    return new ExtremeFlowSetupElementManager(this, DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
                case SupportElementType.PatternSetupElementManager:
                    return new PatternSetupElementManager(this, DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
                case SupportElementType.CatalogGutter:
                    return new CatalogGutterElementManager(this, DataConnection.SupportElementManagerDataBroker(supportElementTypeID));


                //Idaho Control
                case SupportElementType.IdahoControlElementManager:
                    // The explicit interface cast picks the constructor overload that takes an
                    // IDomainDataSet.
                    return new IdahoControlElementManager(this, DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
                case SupportElementType.IdahoControlConditionElementManager:
                    return new IdahoControlConditionElementManager(this, DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
                case SupportElementType.IdahoControlActionElementManager:
                    return new IdahoControlActionElementManager(this, DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
                default:
                    // Ids unknown to this product fall back to the base factory.
                    return base.NewSupportElementManager(supportElementTypeID);
            }
        }

        /// <summary>
        /// News the field manager.
        /// </summary>
        protected override IFieldManager NewFieldManager()
        {
            // Field definitions for this data set come from the Ixsalio field manager, which uses
            // the same data connection.
            return new IxsalioFieldManager(this, DataConnection);
        }

        #endregion

        #region private data

        /// <summary>
        /// Idaho pattern 
        /// </summary>
        IdahoPatternElementManager m_managerIdahoPattern;

        /// <summary>
        /// Extreme flow factor  
        /// </summary>
        ExtremeFlowFactorElementManager m_managerExtreamFlowFactor;

        /// <summary>
        /// Unit sanitary load 
        /// </summary>
        UnitSanitaryLoadElementManager m_managerUnitSanitaryLoad;

        /// <summary>
        /// Extreme flow setup 
        /// </summary>
        ExtremeFlowSetupElementManager m_managerExtremeFlowSetup;

        /// <summary>
        /// Pattern setup 
        /// </summary>
        PatternSetupElementManager m_managerPatternSetup;

        /// <summary>
        /// Manhole 
        /// </summary>
        IxsalioManholeElementManager m_managerManhole;

        /// <summary>
        /// Conduit 
        /// </summary>
        IxsalioConduitElementManager m_managerConduit;

        /// <summary>
        /// Wetwell 
        /// </summary>
        IxsalioWetWellElementManager m_managerWetWell;

        /// <summary>
        /// Pipe 
        /// </summary>
        PressurePipeElementManager m_managerPressurePipe;

        /// <summary>
        /// Pressure Junctions 
        /// </summary>
        PressureJunctionElementManager m_managerPressureJunction;

        /// <summary>
        /// Junction chamber 
        /// </summary>
        JunctionChamberElementManager m_managerJunctionChamber;

        /// <summary>
        /// Pump station
        /// </summary>
        PumpStationElementManager m_managerPumpStation;

        #endregion

    }

    #endregion
}
