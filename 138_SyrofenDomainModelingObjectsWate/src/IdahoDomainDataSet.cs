/*
 * Caches one Idaho data set per ID and builds, on demand, a typed manager for each element type
 * the data set knows. Manager and data set share a units manager: the cache manager hands its own
 * to every data set it creates. Inside the data set, each property stores its manager in a private
 * field the first time it is read. The property gets that manager from NewDomainElementManager or
 * NewSupportElementManager, which map a type ID to a concrete class and pass everything else to
 * the base factory. During a bulk operation, unit demand load edits only raise a flag. Exiting the
 * operation then runs a single recompute over the whole unit demand collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Domain.ModelingObjects.Water
{
    #region Domain Data Set Manager
   /// <summary>
   /// Keeps every created data set in a dictionary keyed by ID, so repeated requests for an ID
   /// return the same instance until Dispose empties the cache.
   /// </summary>
   public class IdahoDomainDataSetManager : DomainDataSetManagerBase, IDisposable
   {
      /// <summary>
      /// When no units manager is given, a NullPresentationUnitsManager is passed on, so every data
      /// set built later still receives a non-null units manager from here.
      /// </summary>
      public IdahoDomainDataSetManager(IDomainDataSetDataBroker dataBroker, IDataSource dataSource)
         : this(dataBroker, dataSource, new NullPresentationUnitsManager())
      {
      }

      public IdahoDomainDataSetManager(IDomainDataSetDataBroker dataBroker, IDataSource dataSource, IPresentationUnitsManager presentationUnitManager)
         : base(dataBroker, dataSource)
      {
         // Stored here so it can be handed to each IdahoDomainDataSet created in NewDomainDataSet.
         this.PresentationUnitManager = presentationUnitManager;
         // The cache starts empty; an entry is added only when an ID is first requested.
         this.DomainDataSetCache = new Dictionary<int, IDomainDataSet>();
      }

      #region IDisposable Members
      /// <summary>
      /// Clears the Domain Data Set Cache and Disposes the Object.
      /// </summary>
      public void Dispose()
      {
         // The null check means a second Dispose call does nothing, because the first call leaves
         // the cache null.
         if (this.DomainDataSetCache != null)
         {
            DomainDataSetCache.Clear();
         }
         this.DomainDataSetCache = null;
      }
      #endregion

      #region Overrides
      /// <summary>
      /// Returns the cached set or builds one on first request. For example, two calls with ID 5
      /// construct a single IdahoDomainDataSet and return that same object both times.
      /// </summary>
      protected override IDomainDataSet NewDomainDataSet(int id)
      {
         if (!this.DomainDataSetCache.ContainsKey(id))
         {
            // The new set receives this manager as its owner, plus the shared data broker and
            // units manager, so all cached sets use the same broker and units handling.
            this.DomainDataSetCache.Add(id, new IdahoDomainDataSet(id, this.DomainDataSetDataBroker, this, this.PresentationUnitManager));
         }
         return this.DomainDataSetCache[id];
      }
      #endregion

      #region Private Variables
      /// <summary>
      /// Units manager passed to each data set this manager creates.
      /// </summary>
      private IPresentationUnitsManager PresentationUnitManager { get; set; }
      /// <summary>
      /// Maps a data set ID to its instance; Dispose sets it to null.
      /// </summary>
      private IDictionary<int, IDomainDataSet> DomainDataSetCache { get; set; }
      #endregion
   }
   #endregion

   #region IdahoDomainDataSet
   /// <summary>
   /// Each element manager is created at most once per field and then reused. The manager class and
   /// its data broker depend on the type ID that the factory overrides receive. Alternative
   /// managers are kept in a dictionary created on first use. A flag marks unit demand load changes
   /// made inside a bulk operation.
   /// </summary>
   public class IdahoDomainDataSet : DomainDataSetBase
   {
      #region Private Variables
      /// <summary>
      /// Each field caches one manager and stays null until its property is first read. From then
      /// on the property returns the stored instance without calling a factory again.
      /// </summary>
      private FCVElementManager m_managerFCV;
      private GPVElementManager m_managerGPV;
      private PBVElementManager m_managerPBV;
      private PSVElementManager m_managerPSV;
      private VariableSpeedPumpBatteryElementManager m_managerVariableSpeedPumpBattery;
      private TCVElementManager m_managerTCV;
      private StandardPumpElementManager m_managerStandardPump;
      private TurbineElementManager m_managerTurbine;
      private IdahoSpotElevationElementManager m_managerSpotElevation;
      private IsolationValveElementManager m_managerIsolationValve;
      private IdahoFireFlowNodeElementManager m_managerFireFlowNodeManager;
      private MinorLossCoefficientElementManager m_managerMinorLossCoefficient;
      private IdahoConstituentElementManager m_managerConstituent;
      private IdahoPatternElementManager m_managerPattern;
      private EnergyPricingElementManager m_managerEnergyPricing;
      private IdahoPumpDefinitionElementManager m_managerPumpDefinition;
      private IdahoReservoirElementManager m_managerReservoir;
      private IdahoHydrantElementManager m_managerHydrant;
      private IdahoPipeElementManager m_managerPipe;
      private LateralLinkElementManager m_managerLateralLink;
      private IdahoTankElementManager m_managerTank;
      private PRVElementManager m_managerPRV;
      private ZoneElementManager m_managerZone;
      private IdahoJunctionElementManager m_managerJunction;
      private CustomerNodeElementManager m_managerCustomerNode;
      private TapNodeElementManager m_managerTapNode;
      private ScadaElementManager m_managerScada;
      private PressureDependentDemandFunctionElementManager m_managerPressureDependentDemands;
      private UnitDemandLoadElementManager m_managerUnitDemandLoad;
      private GpvHeadlossCurveElementManager m_managerGpvHeadloss;
      private AirFlowCurveElementManager m_managerAirFlowCurve;
      private UnitCarbonEmissionElementManager m_managerUnitCarbonEmission;
      private PowerMeterElementManager m_managerPowerMeter;

      /// <summary>
      /// Control managers live in the same kind of cached fields. ResetControlManagers and
      /// Dispose(bool) set them to null, so the next property read goes through the factory again.
      /// </summary>
      private IdahoControlActionElementManager m_managerControlActions;
      private IdahoControlConditionElementManager m_managerControlConditions;
      private IdahoControlElementManager m_managerLogicalControls;
      private IdahoLogicalControlSetElementManager m_managerLogicalControlSets;

      /// <summary>
      /// Maps an alternative type ID to its manager. It is created lazily by AlternativeManager and
      /// exposed through the AlternativeManagers property.
      /// </summary>
      private IHmIDToObjectDictionary m_dictionaryAlternativeManagers;
      
      // Tracking for bulk operations that need to be reconciled to the UDL Data Set...
      private bool m_unitDemandLoadDataModified;
      #endregion

      #region Constructors
      /// <summary>
      /// Delegates to the full constructor with a NullPresentationUnitsManager, so the units
      /// manager is never left unset by this path.
      /// </summary>
      public IdahoDomainDataSet(int id, IDomainDataSetDataBroker dataBroker, IDomainDataSetManager domainDataSetManager)
         :
         this(id, dataBroker, domainDataSetManager, new NullPresentationUnitsManager())
      {
      }

      public IdahoDomainDataSet(int id, IDomainDataSetDataBroker dataBroker, IDomainDataSetManager domainDataSetManager, IPresentationUnitsManager presentationUnitManager)
         : base(id, dataBroker, domainDataSetManager)
      {
         // This runs after the base constructor has finished, so the assignment takes effect only
         // once base construction is complete.
         base.PresentationUnitManager = presentationUnitManager;
      }
      #endregion

      #region Methods
      /// <summary>
      ///  Calls any newly defined element managers based on potential server version change for update scenarios
      /// </summary>
      public void ReinitializeDataSet()
      {
         // inform the data source that this dataset has been changed or updated. 
         // This lets the source know that it needs to rebuild various elements and managers that are new (based on version change)
         ((IdahoDataSource)this.DomainDataSetManager.DataSource).VerifyInitializedDataSet(this);
      }

      /// <summary>
      /// Retrieve any support element manager
      /// </summary>
      public ISupportElementManager GetSupportManager(int supportElementTypeID)
      {
         // Delegates to the inherited SupportElementManager lookup instead of calling the
         // NewSupportElementManager factory directly.
         return this.SupportElementManager(supportElementTypeID);
      }
      /// <summary>
      /// Get a domain element manager (via an TypeID)
      /// </summary>
      public IDomainElementManager GetDomainManager(int domainElementTypeID)
      {
         // Maps a domain type ID to the matching cached property, so repeated calls return the
         // same instance. An ID without a case here returns null rather than throwing.
         switch ((DomainElementType)domainElementTypeID)
         {
               //Domain Managers
            case DomainElementType.FCVElementManager:
               // Reading the property creates the manager on the first call for that type.
               return this.FCVElementManager; 
            case DomainElementType.GPVElementManager:
               return this.GPVElementManager; 
            case DomainElementType.IdahoHydrantElementManager:
               return this.IdahoHydrantElementManager; 
            case DomainElementType.IdahoJunctionElementManager:
               return this.IdahoJunctionElementManager;
            case DomainElementType.CustomerNodeElementManager:
               return this.CustomerNodeElementManager;
            case DomainElementType.ScadaElementManager:
               return this.ScadaElementManager;
            case DomainElementType.IdahoPipeElementManager:
               return this.IdahoPipeElementManager; 
            case DomainElementType.LateralLinkElementManager:
               return this.LateralLinkElementManager;
            case DomainElementType.IdahoReservoirElementManager:
               return this.IdahoReservoirElementManager; 
            case DomainElementType.IdahoTankElementManager:
               return this.IdahoTankElementManager; 
            case DomainElementType.PBVElementManager:
               return this.PBVElementManager; 
            case DomainElementType.PRVElementManager:
               return this.PRVElementManager; 
            case DomainElementType.PSVElementManager:
               return this.PSVElementManager; 
            case DomainElementType.StandardPumpElementManager:
               return this.StandardPumpElementManager; 
            case DomainElementType.TurbineElementManager:
               return this.TurbineElementManager; 
            case DomainElementType.TCVElementManager:
               return this.TCVElementManager; 
            case DomainElementType.IdahoSpotElevationElementManager:
               return this.IdahoSpotElevationElementManager; 
            // This type ID belongs to the IsolationValveElementManager property;
            // NewDomainElementManager builds an IsolationValveElementManager for the same ID.
            case DomainElementType.PressureIsolationValveElementManager:
               return this.IsolationValveElementManager; 
            // The fire flow type ID maps to the IdahoFireFlowNodeElementManager property, which
            // creates its manager from that same ID.
            case DomainElementType.IdahoFireFlowNodeManager:
               return this.IdahoFireFlowNodeElementManager; 
            case DomainElementType.VariableSpeedPumpBatteryElementManager:
               return this.VariableSpeedPumpBatteryElementManager;
            // Support element types and any unlisted domain type reach here; callers must handle
            // the null result.
            default:
               return null;
         }

      }

      /// <summary>
      /// Dictionary of Alternative Managers contained in the DataSet
      /// </summary>
      public override IAlternativeManager AlternativeManager(int alternativeTypeID)
      {
         // Sized from the number of alternative types of this data set's type. It is built here
         // because AlternativeManagers returns this field and would otherwise be null.
         if (null == m_dictionaryAlternativeManagers)
         {
            m_dictionaryAlternativeManagers = new HmIDToObjectHashtable(this.DomainDataSetType().AlternativeTypes().Count);
         }

         // A missing key is read as null, and the code treats null as meaning the manager has not
         // been created yet.
         IAlternativeManager alternativeManager = (IAlternativeManager)this.AlternativeManagers[alternativeTypeID];

         if (null == alternativeManager)
         {
            // Created and stored once per alternative type ID, so a second call with the same ID
            // returns the stored manager without building another.
            alternativeManager = this.NewAlternativeManager(alternativeTypeID);
            this.AlternativeManagers.Add(alternativeTypeID, alternativeManager);
         }

         return alternativeManager;
      }

      /// <exclude/>
      public override void EnterBulkOperationState(BulkOperationType type)
      {
         // The base transition runs first; the flag is then reset so only unit demand load changes
         // made inside this operation are counted.
         base.EnterBulkOperationState(type);
         m_unitDemandLoadDataModified = false;
      }

      /// <exclude/>
      public override void ExitBulkOperationState()
      {
         // The base exit completes before the unit demand recompute below is attempted.
         base.ExitBulkOperationState();
         // The flag is raised only by MarkUnitDemandLoadDataModified. If nothing was marked since
         // EnterBulkOperationState, no recompute is done.
         if (m_unitDemandLoadDataModified)
         {
            // The elements of the Demand alternative; the first ID serves only to obtain a
            // cross-element field list manager. With no elements there is nothing to recompute, so
            // the step is skipped.
            HmIDCollection junctionIDs = this.AlternativeManager("Demand").ElementIDs();
            if (junctionIDs.Count > 0)
            {
               // Both casts expect the manager that IdahoDemandNodeElementManager builds for
               // UnitDemandLoadCollection, a UnitDemandCrossElementFieldListManager. The empty
               // sort and filter collections request the list unsorted and unfiltered.
               // ReComputeAll(true) then runs once for the whole bulk operation.
               ICrossElementFieldListManager UDLholdManager= ((IdahoDemandNodeElementManager)this.DomainElementManager((int)DomainElementType.IdahoDemandNodeElementManager)).CrossElementFieldListManager("UnitDemandLoadCollection", "Demand", junctionIDs[0], new SortContextCollection(), new FilterContextCollection());
               ((IUnitDemandBulkReCompute)UDLholdManager).ReComputeAll(true); 
            }
         }
         // Cleared whether or not a recompute ran, so the next bulk operation starts with no
         // marked changes.
         m_unitDemandLoadDataModified = false;
      }
      #endregion   

      #region Properties
      /// <summary>
      /// Dataset scoped SelectionSet Manager.
      /// </summary>
      public override ISelectionSetManager SelectionSetManager
      {
         // Returns the base selection set manager without changes.
         get
         {
            return base.SelectionSetManager;
         }
      }

      /// <summary>
      /// ElementManager for Fcv objects.
      /// </summary>
      public FCVElementManager FCVElementManager
      {
         // On first read the manager is built by NewDomainElementManager for the FCV type ID and
         // cached. The cast relies on that factory returning an FCVElementManager for this ID.
         get
         {
            if (null == m_managerFCV)
            {
               m_managerFCV = (FCVElementManager)this.NewDomainElementManager((int)DomainElementType.FCVElementManager);
            }
            return m_managerFCV;
         }
      }
      /// <summary>
      /// The same lazy pattern applies: it is built once from the GPV type ID and reused on every
      /// later read.
      /// </summary>
      public GPVElementManager GPVElementManager
      {
         get
         {
            if (null == m_managerGPV)
            {
               m_managerGPV = (GPVElementManager)this.NewDomainElementManager((int)DomainElementType.GPVElementManager);
            }
            return m_managerGPV;
         }
      }
      /// <summary>
      /// ElementManager for Pbv objects.
      /// </summary>
      public PBVElementManager PBVElementManager
      {
         // Built once through the domain factory for the PBV type ID; later reads skip the null
         // branch.
         get
         {
            if (null == m_managerPBV)
            {
               m_managerPBV = (PBVElementManager)this.NewDomainElementManager((int)DomainElementType.PBVElementManager);
            }
            return m_managerPBV;
         }
      }
      /// <summary>
      /// ElementManager for Prv objects.
      /// </summary>
      public PRVElementManager PRVElementManager
      {
         // Cached after the first read; GetDomainManager reaches this same instance through the
         // PRV type ID.
         get
         {
            if (null == m_managerPRV)
            {
               m_managerPRV = (PRVElementManager)this.NewDomainElementManager((int)DomainElementType.PRVElementManager);
            }
            return m_managerPRV;
         }
      }
      /// <summary>
      /// ElementManager for Psv objects.
      /// </summary>
      public PSVElementManager PSVElementManager
      {
         // Built lazily from the PSV type ID and kept for the life of the data set, or until
         // Dispose(bool) clears it.
         get
         {
            if (null == m_managerPSV)
            {
               m_managerPSV = (PSVElementManager)this.NewDomainElementManager((int)DomainElementType.PSVElementManager);
            }
            return m_managerPSV;
         }
      }
      /// <summary>
      /// ElementManager for Variable Speed Pump Battery objects.
      /// </summary>
      public VariableSpeedPumpBatteryElementManager VariableSpeedPumpBatteryElementManager
      {
         // The factory builds a VariableSpeedPumpBatteryElementManager for this type ID, and the
         // property casts the result back to that class.
         get
         {
            if (null == m_managerVariableSpeedPumpBattery)
            {
               m_managerVariableSpeedPumpBattery = (VariableSpeedPumpBatteryElementManager)this.NewDomainElementManager((int)DomainElementType.VariableSpeedPumpBatteryElementManager);
            }
            return m_managerVariableSpeedPumpBattery;
         }
      }
      /// <summary>
      /// ElementManager for Tcv objects.
      /// </summary>
      public TCVElementManager TCVElementManager
      {
         // Lazily created from the TCV type ID; GetDomainManager returns this cached instance for
         // the same ID.
         get
         {
            if (null == m_managerTCV)
            {
               m_managerTCV = (TCVElementManager)this.NewDomainElementManager((int)DomainElementType.TCVElementManager);
            }
            return m_managerTCV;
         }
      }
      /// <summary>
      /// ElementManager for StandardPump objects.
      /// </summary>
      public StandardPumpElementManager StandardPumpElementManager
      {
         // Built through NewDomainElementManager on first use and reused afterwards.
         get
         {
            if (null == m_managerStandardPump)
            {
               m_managerStandardPump = (StandardPumpElementManager)this.NewDomainElementManager((int)DomainElementType.StandardPumpElementManager);
            }
            return m_managerStandardPump;
         }
      }
      /// <summary>
      /// ElementManager for Turbine objects.
      /// </summary>
      public TurbineElementManager TurbineElementManager
      {
         // Created once from the turbine type ID and returned unchanged on later reads.
         get
         {
            if (null == m_managerTurbine)
            {
               m_managerTurbine = (TurbineElementManager)this.NewDomainElementManager((int)DomainElementType.TurbineElementManager);
            }
            return m_managerTurbine;
         }
      }

     

      /// <summary>
      /// ElementManager for Constituent objects.
      /// </summary>
      public IdahoConstituentElementManager IdahoConstituentElementManager
      {
         // Support managers such as this one come from NewSupportElementManager keyed by a
         // SupportElementType, not from the domain element factory.
         get
         {
            if (null == m_managerConstituent)
            {
               m_managerConstituent = (IdahoConstituentElementManager)this.NewSupportElementManager((int)SupportElementType.IdahoConstituentElementManager);
            }
            return m_managerConstituent;
         }
      }
      /// <summary>
      /// ElementManager for Pattern objects.
      /// </summary>
      public IdahoPatternElementManager IdahoPatternElementManager
      {
         // Built on first read by the support factory for the pattern type ID and cached.
         get
         {
            if (null == m_managerPattern)
            {
               m_managerPattern = (IdahoPatternElementManager)this.NewSupportElementManager((int)SupportElementType.IdahoPatternElementManager);
            }
            return m_managerPattern;
         }
      }
      /// <summary>
      /// ElementManager for EnergyPricing objects.
      /// </summary>
      public EnergyPricingElementManager EnergyPricingElementManager
      {
         // Created once by the support factory for the energy pricing ID and then reused.
         get
         {
            if (null == m_managerEnergyPricing)
            {
               m_managerEnergyPricing = (EnergyPricingElementManager)this.NewSupportElementManager((int)SupportElementType.EnergyPricingElementManager);
            }
            return m_managerEnergyPricing;
         }
      }
      /// <summary>
      /// ElementManager for PumpDefinition objects.
      /// </summary>
      public IdahoPumpDefinitionElementManager IdahoPumpDefinitionElementManager
      {
         // Lazily built from the pump definition support type ID.
         get
         {
            if (null == m_managerPumpDefinition)
            {
               m_managerPumpDefinition = (IdahoPumpDefinitionElementManager)this.NewSupportElementManager((int)SupportElementType.IdahoPumpDefinitionElementManager);
            }
            return m_managerPumpDefinition;
         }
      }

      /// <summary>
      /// ElementManager for Zone objects.
      /// </summary>
      public ZoneElementManager ZoneElementManager
      {
         // The support factory builds a ZoneElementManager for this ID; the property caches it.
         get
         {
            if (null == m_managerZone)
            {
               m_managerZone = (ZoneElementManager)this.NewSupportElementManager((int)SupportElementType.ZoneElementManager);
            }
            return m_managerZone;
         }
      }


      /// <summary>
      /// ElementManager for Pipe objects.
      /// </summary>
      public IdahoPipeElementManager IdahoPipeElementManager
      {
         // Domain manager created on first read from the pipe type ID and returned for every later
         // call.
         get
         {
            if (null == m_managerPipe)
            {
               m_managerPipe = (IdahoPipeElementManager)this.NewDomainElementManager((int)DomainElementType.IdahoPipeElementManager);
            }
            return m_managerPipe;
         }
      }

      /// <summary>
      /// ElementManager for Lateral Link objects.
      /// </summary>
      public LateralLinkElementManager LateralLinkElementManager
      {
         // Built once through the domain factory for the lateral link type ID.
         get
         {
            if (null == m_managerLateralLink)
            {
               m_managerLateralLink = (LateralLinkElementManager)this.NewDomainElementManager((int)DomainElementType.LateralLinkElementManager);
            }
            return m_managerLateralLink;
         }
      }

      /// <summary>
      /// Cached hydrant manager; GetDomainManager returns it for the hydrant type ID.
      /// </summary>
      public IdahoHydrantElementManager IdahoHydrantElementManager
      {
         get
         {
            if (null == m_managerHydrant)
            {
               m_managerHydrant = (IdahoHydrantElementManager)this.NewDomainElementManager((int)DomainElementType.IdahoHydrantElementManager);
            }
            return m_managerHydrant;
         }
      }
      /// <summary>
      /// Created on first access from the reservoir type ID and kept afterwards.
      /// </summary>
      public IdahoReservoirElementManager IdahoReservoirElementManager
      {
         get
         {
            if (null == m_managerReservoir)
            {
               m_managerReservoir = (IdahoReservoirElementManager)this.NewDomainElementManager((int)DomainElementType.IdahoReservoirElementManager);
            }
            return m_managerReservoir;
         }
      }
      /// <summary>
      /// Lazily created from the tank type ID; later reads return the same object.
      /// </summary>
      public IdahoTankElementManager IdahoTankElementManager
      {
         get
         {
            if (null == m_managerTank)
            {
               m_managerTank = (IdahoTankElementManager)this.NewDomainElementManager((int)DomainElementType.IdahoTankElementManager);
            }
            return m_managerTank;
         }
      }
      /// <summary>
      /// Cached junction manager, built once from its domain type ID.
      /// </summary>
      public IdahoJunctionElementManager IdahoJunctionElementManager
      {
         get
         {
            if (null == m_managerJunction)
            {
               m_managerJunction = (IdahoJunctionElementManager)this.NewDomainElementManager((int)DomainElementType.IdahoJunctionElementManager);
            }
            return m_managerJunction;
         }
      }

      /// <summary>
      /// Built on first read; the factory gives it this data set and the customer node data broker.
      /// </summary>
      public CustomerNodeElementManager CustomerNodeElementManager
      {
         get
         {
            if (null == m_managerCustomerNode)
            {
               m_managerCustomerNode = (CustomerNodeElementManager)this.NewDomainElementManager((int)DomainElementType.CustomerNodeElementManager);
            }
            return m_managerCustomerNode;
         }
      }

      /// <summary>
      /// Created once by NewDomainElementManager for the tap node type ID.
      /// </summary>
      public TapNodeElementManager TapNodeElementManager
      {
         get
         {
            if (null == m_managerTapNode)
            {
               m_managerTapNode = (TapNodeElementManager)this.NewDomainElementManager((int)DomainElementType.TapNodeElementManager);
            }
            return m_managerTapNode;
         }
      }

      /// <summary>
      /// Built once; the factory passes the SCADA type ID and its data broker.
      /// </summary>
      public ScadaElementManager ScadaElementManager
      {
         get
         {
            if (null == m_managerScada)
            {
               m_managerScada = (ScadaElementManager)this.NewDomainElementManager((int)DomainElementType.ScadaElementManager);
            }
            return m_managerScada;
         }
      }


      /// <exclude/>
      public bool UseCoreControlManagers { get; set; }

      /// <exclude/>
      public void ResetControlManagers()
      {
         // Removes the control action, condition and logical control entries from the inherited
         // SupportElementManagers collection, so lookups through it will not return the old
         // instances. The Contains check limits removal to keys that are present.
         if (this.SupportElementManagers.Contains((int)SupportElementType.IdahoControlElementManager))
         {
            this.SupportElementManagers.Remove((int)SupportElementType.IdahoControlElementManager);
         }

         if (this.SupportElementManagers.Contains((int)SupportElementType.IdahoControlConditionElementManager))
         {
            this.SupportElementManagers.Remove((int)SupportElementType.IdahoControlConditionElementManager);
         }

         if (this.SupportElementManagers.Contains((int)SupportElementType.IdahoControlActionElementManager))
         {
            this.SupportElementManagers.Remove((int)SupportElementType.IdahoControlActionElementManager);
         }

         // With all four fields null, the next property read calls NewSupportElementManager again.
         // That call applies the UseCoreControlManagers value current at that moment.
         m_managerControlActions = null;
         m_managerControlConditions = null;
         m_managerLogicalControls = null;
         m_managerLogicalControlSets = null;
      }

      /// <summary>
      /// ElementManager for Control Action objects.
      /// </summary>
      public IdahoControlActionElementManager IdahoControlActionElementManager
      {
         // On first read the support factory builds this manager. When UseCoreControlManagers is
         // set, the factory hands the ID to the base factory instead of building the local class.
         get
         {
            if (null == m_managerControlActions)
            {
               m_managerControlActions = (IdahoControlActionElementManager)this.NewSupportElementManager((int)SupportElementType.IdahoControlActionElementManager);
            }
            return m_managerControlActions;
         }
      }

      /// <summary>
      /// ElementManager for Control Condition objects.
      /// </summary>
      public IdahoControlConditionElementManager IdahoControlConditionElementManager
      {
         // Lazily built through the support factory, which checks UseCoreControlManagers before
         // choosing the class.
         get
         {
            if (null == m_managerControlConditions)
            {
               m_managerControlConditions = (IdahoControlConditionElementManager)this.NewSupportElementManager((int)SupportElementType.IdahoControlConditionElementManager);
            }
            return m_managerControlConditions;
         }
      }

      /// <summary>
      /// ElementManager for Logical Control objects.
      /// </summary>
      public IdahoControlElementManager IdahoControlElementManager
      {
         // Cached after the first read; ResetControlManagers clears it so the choice of class can
         // be made again.
         get
         {
            if (null == m_managerLogicalControls)
            {
               m_managerLogicalControls = (IdahoControlElementManager)this.NewSupportElementManager((int)SupportElementType.IdahoControlElementManager);
            }
            return m_managerLogicalControls;
         }
      }

      /// <summary>
      /// ElementManager for Logical Control Set objects.
      /// </summary>
      public IdahoLogicalControlSetElementManager IdahoLogicalControlSetElementManager
      {
         // Created once through the support factory, which always builds the local class for this
         // ID.
         get
         {
            if (null == m_managerLogicalControlSets)
            {
               m_managerLogicalControlSets = (IdahoLogicalControlSetElementManager)this.NewSupportElementManager((int)SupportElementType.IdahoLogicalControlSetElementManager);
            }
            return m_managerLogicalControlSets;
         }
      }

      /// <summary>
      /// ElementManager for Pressure Dependent Demand Invocation objects.
      /// </summary>
      public PressureDependentDemandFunctionElementManager Man

      {
         // Built on first read of Man by the support factory for the pressure dependent demand
         // function ID.
         get
         {
            if (null == m_managerPressureDependentDemands)
            {
               m_managerPressureDependentDemands = (PressureDependentDemandFunctionElementManager)this.NewSupportElementManager((int)SupportElementType.PressureDependentDemandFunctionElementManager);
            }
            return m_managerPressureDependentDemands;
         }
      }
      /// <summary>
      /// ElementManager for SpotElevation objects.
      /// </summary>
      public IdahoSpotElevationElementManager IdahoSpotElevationElementManager
      {
         // Domain manager for spot elevations, created once from its type ID and cached.
         get
         {
            if (null == m_managerSpotElevation)
            {
               m_managerSpotElevation = (IdahoSpotElevationElementManager)this.NewDomainElementManager((int)DomainElementType.IdahoSpotElevationElementManager);
            }
            return m_managerSpotElevation;
         }
      }
      /// <summary>
      /// Created once through the support factory for the unit demand load ID.
      /// </summary>
      public UnitDemandLoadElementManager UnitDemandLoadElementManager
      {
         get
         {
            if (null == m_managerUnitDemandLoad)
            {
               m_managerUnitDemandLoad = (UnitDemandLoadElementManager)this.NewSupportElementManager((int)SupportElementType.UnitDemandLoadElementManager);
            }
            return m_managerUnitDemandLoad;
         }
      }
      /// <summary>
      /// Built on first access by the support factory for the minor loss coefficient ID.
      /// </summary>
      public MinorLossCoefficientElementManager MinorLossCoefficientElementManager
      {
         get
         {
            if (null == m_managerMinorLossCoefficient)
            {
               m_managerMinorLossCoefficient = (MinorLossCoefficientElementManager)this.NewSupportElementManager((int)SupportElementType.MinorLossCoefficientElementManager);
            }
            return m_managerMinorLossCoefficient;
         }
      }
      /// <summary>
      /// Lazily created by the support factory from the GPV headloss curve ID.
      /// </summary>
      public GpvHeadlossCurveElementManager GpvHeadlossCurveElementManager
      {
         get
         {
            if (null == m_managerGpvHeadloss)
            {
               m_managerGpvHeadloss = (GpvHeadlossCurveElementManager)this.NewSupportElementManager((int)SupportElementType.GpvHeadlossCurveElementManager);
            }
            return m_managerGpvHeadloss;
         }
      }
      /// <summary>
      /// ElementManager for Isolation Valve objects.
      /// </summary>
      public IsolationValveElementManager IsolationValveElementManager
      {
         get
         {
            if (null == m_managerIsolationValve)
            {
               // Built from the PressureIsolationValveElementManager type ID, the same ID that
               // GetDomainManager maps to this property.
               m_managerIsolationValve = (IsolationValveElementManager)this.NewDomainElementManager((int)DomainElementType.PressureIsolationValveElementManager);
            }
            return m_managerIsolationValve;
         }
      }
      /// <summary>
      /// ElementManager for Fire flow nodes.
      /// </summary>
      public IdahoFireFlowNodeElementManager IdahoFireFlowNodeElementManager
      {
         get
         {
            if (null == m_managerFireFlowNodeManager)
            {
               // Built from the IdahoFireFlowNodeManager type ID and cached.
               m_managerFireFlowNodeManager = (IdahoFireFlowNodeElementManager)this.NewDomainElementManager((int)DomainElementType.IdahoFireFlowNodeManager);
            }
            return m_managerFireFlowNodeManager;
         }
      }
      /// <summary>
      /// ElementManager for AirFlowCurve objects.
      /// </summary>
      public AirFlowCurveElementManager AirFlowCurveElementManager
      {
         get
         {
            if (null == m_managerAirFlowCurve)
            {
               // The support ID used here is AirFlowCurveManager, which the support factory turns
               // into an AirFlowCurveElementManager.
               m_managerAirFlowCurve = (AirFlowCurveElementManager)this.NewSupportElementManager((int)SupportElementType.AirFlowCurveManager);
            }
            return m_managerAirFlowCurve;
         }
      }
      /// <summary>
      /// ElementManager for UnitCarbonEmission objects.
      /// </summary>
      public UnitCarbonEmissionElementManager UnitCarbonEmissionElementManager
      {
         get
         {
            if (null == m_managerUnitCarbonEmission)
            {
               // Uses the UnitCarbonEmissions support ID; the factory builds a
               // UnitCarbonEmissionElementManager for it.
               m_managerUnitCarbonEmission = (UnitCarbonEmissionElementManager)this.NewSupportElementManager((int)SupportElementType.UnitCarbonEmissions);
            }
            return m_managerUnitCarbonEmission;
         }
      }
      /// <summary>
      /// ElementManager for Power Meters.
      /// </summary>
      public PowerMeterElementManager PowerMeterElementManager
      {
         get
         {
            if (null == m_managerPowerMeter)
            {
               // Uses the PowerMeter support ID and caches the PowerMeterElementManager that the
               // factory builds.
               m_managerPowerMeter = (PowerMeterElementManager)this.NewSupportElementManager((int)SupportElementType.PowerMeter);
            }
            return m_managerPowerMeter;
         }
      }
      #endregion

      #region Overrides
      /// <summary>
      /// Drops the cached manager references held in this class, then calls the base dispose last.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         m_managerGpvHeadloss = null;
         m_managerFCV = null;
         m_managerGPV = null;
         m_managerPBV = null;
         m_managerPSV = null;
         m_managerVariableSpeedPumpBattery = null;
         m_managerTCV = null;
         m_managerStandardPump = null;
         m_managerConstituent = null;
         m_managerPattern = null;
         m_managerEnergyPricing = null;
         m_managerPumpDefinition = null;
         m_managerReservoir = null;
         m_managerHydrant = null;
         m_managerPipe =null;
         m_managerTank = null;
         m_managerPRV = null;
         m_managerZone = null;
         m_managerJunction = null;
         m_managerSpotElevation = null;
         m_managerUnitDemandLoad = null;
         m_managerIsolationValve = null;
         m_managerFireFlowNodeManager = null;
         m_managerPressureDependentDemands = null;

         // Existing control managers get ResetWorkingUnits through IControlManager before their
         // reference is dropped. Reading the fields instead of the properties means disposal never
         // creates a manager that was not built.
         if (null != m_managerControlActions)
         {
            ((IControlManager)m_managerControlActions).ResetWorkingUnits();
         }
         m_managerControlActions = null;

         if (null != m_managerControlConditions)
         {
            ((IControlManager)m_managerControlConditions).ResetWorkingUnits();
         }
         m_managerControlConditions = null;

         if (null != m_managerLogicalControls)
         {
            ((IControlManager)m_managerLogicalControls).ResetWorkingUnits();
         }
         m_managerLogicalControls = null;

         // The logical control set manager is dropped without a reset call.
         m_managerLogicalControlSets = null;
         // Runs only after the local fields are cleared, so the base dispose sees this object with
         // its cached references already gone.
         base.Dispose(disposing);
      }

      /// <summary>
      /// Constructs a new domain element manager.
      /// </summary>
      protected override IDomainElementManager NewDomainElementManager(int domainElementTypeID)
      {
          // Each listed type ID builds its concrete manager from this data set, the ID and the
          // ID's data broker taken from DataConnection. Any other ID goes to the base factory.
          switch ((DomainElementType)domainElementTypeID)
          {

              //Domain Model Managers
              case DomainElementType.FCVElementManager:
              {
                  return new FCVElementManager(this, domainElementTypeID,DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
              }
              case DomainElementType.TCVElementManager:
              {
                  return new TCVElementManager(this, domainElementTypeID, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
              }
              case DomainElementType.GPVElementManager:
              {
                  return new GPVElementManager(this, domainElementTypeID, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
              }
              case DomainElementType.PRVElementManager:
              {
                  return new PRVElementManager(this, domainElementTypeID, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
              }
              case DomainElementType.PBVElementManager:
              {
                  return new PBVElementManager(this, domainElementTypeID, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
              }
              case DomainElementType.PSVElementManager:
              {
                  return new PSVElementManager(this, domainElementTypeID, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
              }
              case DomainElementType.VariableSpeedPumpBatteryElementManager:
              {
                  return new VariableSpeedPumpBatteryElementManager(this, domainElementTypeID, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
              }
              case DomainElementType.IdahoReservoirElementManager:
              {
                  return new IdahoReservoirElementManager(this, domainElementTypeID, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
              }
              case DomainElementType.IdahoPipeElementManager:
              {
                  return new IdahoPipeElementManager(this, domainElementTypeID, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
              }
              case DomainElementType.LateralLinkElementManager:
              {
                  return new LateralLinkElementManager(this, domainElementTypeID, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
              }
              case DomainElementType.IdahoTankElementManager:
              {
                  return new IdahoTankElementManager(this, domainElementTypeID, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
              }
              case DomainElementType.IdahoJunctionElementManager:
              {
                  return new IdahoJunctionElementManager(this, domainElementTypeID, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
              }
              case DomainElementType.CustomerNodeElementManager:
                  {
                      return new CustomerNodeElementManager(this, domainElementTypeID, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
                  }
              case DomainElementType.TapNodeElementManager:
                  {
                      return new TapNodeElementManager(this, domainElementTypeID, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
                  }
              case DomainElementType.ScadaElementManager:
              {
                  // The enum value passed here equals domainElementTypeID, because this case
                  // matched that value.
                  return new ScadaElementManager(this, (int)DomainElementType.ScadaElementManager, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
              }
              case DomainElementType.IdahoHydrantElementManager:
              {
                  return new IdahoHydrantElementManager(this, domainElementTypeID, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
              }
              case DomainElementType.StandardPumpElementManager:
              {
                  return new StandardPumpElementManager(this, domainElementTypeID, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
              }
              case DomainElementType.TurbineElementManager:
              {
                  return new TurbineElementManager(this, domainElementTypeID, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
              }
              // The demand node manager has no cached property here. ExitBulkOperationState
              // reaches it through DomainElementManager with this type ID.
              case DomainElementType.IdahoDemandNodeElementManager:
                  {
                      return new IdahoDemandNodeElementManager(this, domainElementTypeID, DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
                  }
              case DomainElementType.IdahoSpotElevationElementManager:
                  {
                      return new IdahoSpotElevationElementManager(this, domainElementTypeID, this.DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
                  }
              case DomainElementType.PressureIsolationValveElementManager:
                  {
                      return new IsolationValveElementManager(this, domainElementTypeID, this.DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
                  }
              case DomainElementType.IdahoFireFlowNodeManager:
                  {
                      return new IdahoFireFlowNodeElementManager(this, domainElementTypeID, this.DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
                  }
               // Built here for the pump station type ID, but this class keeps no cached property
               // for it.
               case DomainElementType.IdahoPumpStation:
                  {
                      return new PumpStationElementManager(this, domainElementTypeID, this.DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
                  }
              default:
                  {
                      // Unlisted domain type IDs are left to the base factory's own handling.
                      return base.NewDomainElementManager(domainElementTypeID);
                  }
          }
      }

      /// <summary>
      /// Constructs a new support element manager.
      /// </summary>
      protected override ISupportElementManager NewSupportElementManager(int supportElementTypeID)
      {
          // Each listed support type ID builds its manager from this data set and that ID's data
          // broker; unlisted IDs fall through to the base factory.
          switch ((SupportElementType)supportElementTypeID)
          {
              case SupportElementType.IdahoConstituentElementManager:
                  {
                      return new IdahoConstituentElementManager(this, this.DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
                  }
              case SupportElementType.IdahoPatternElementManager:
                  {
                      return new IdahoPatternElementManager(this, this.DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
                  }
              case SupportElementType.IdahoPumpDefinitionElementManager:
                  {
                      return new IdahoPumpDefinitionElementManager(this, this.DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
                  }
            case SupportElementType.ZoneElementManager:
              {
                      return new ZoneElementManager(this, this.DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
              }
              case SupportElementType.IdahoControlActionElementManager:
                  {
                      // UseCoreControlManagers is read only when the manager is created. Setting
                      // it later has no effect until ResetControlManagers clears the cached field,
                      // after which this branch runs again.
                      if (!UseCoreControlManagers)
                      {
                          return new IdahoControlActionElementManager(this, this.DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
                      }
                      return base.NewSupportElementManager(supportElementTypeID);
                  }
              // Follows the same rule as the action manager: the base factory supplies the
              // condition manager when UseCoreControlManagers is set.
              case SupportElementType.IdahoControlConditionElementManager:
                  {
                      if (!UseCoreControlManagers)
                      {
                          return new IdahoControlConditionElementManager(this, this.DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
                      }
                      return base.NewSupportElementManager(supportElementTypeID);
                  }
              // The logical control manager uses the same UseCoreControlManagers switch as actions
              // and conditions.
              case SupportElementType.IdahoControlElementManager:
                  {
                      if (!UseCoreControlManagers)
                      {
                          return new IdahoControlElementManager(this, this.DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
                      }
                      return base.NewSupportElementManager(supportElementTypeID);
                  }
              case SupportElementType.IdahoLogicalControlSetElementManager:
                  {
                      // Built as the local class whatever the value of UseCoreControlManagers.
                      return new IdahoLogicalControlSetElementManager(this, this.DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
                  }
               case SupportElementType.PressureDependentDemandFunctionElementManager:
               {
                   return new PressureDependentDemandFunctionElementManager(this, this.DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
               }

               case SupportElementType.EnergyPricingElementManager:
               {
                   return new EnergyPricingElementManager(this, this.DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
               }
               case SupportElementType.UnitDemandLoadElementManager:
               {
                   return new UnitDemandLoadElementManager(this, this.DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
               }
               case SupportElementType.GpvHeadlossCurveElementManager:
               {
                   return new GpvHeadlossCurveElementManager(this, this.DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
               }
           case SupportElementType.MinorLossCoefficientElementManager:
                  {
                      return new MinorLossCoefficientElementManager(this, this.DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
                  }
              case SupportElementType.AirFlowCurveManager:
                  {
                      return new AirFlowCurveElementManager(this, this.DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
                  }
               case SupportElementType.UnitCarbonEmissions:
                 {
                     return new UnitCarbonEmissionElementManager(this, this.DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
                 }
               case SupportElementType.PowerMeter:
                   {
                       return new PowerMeterElementManager(this, this.DataConnection.SupportElementManagerDataBroker(supportElementTypeID));
                   }
              // Unlisted support IDs are handled by the base factory.
              default:
                  {
                      return base.NewSupportElementManager(supportElementTypeID);
                  }

          }

      }

      /// <summary>
      /// Constructs a new FieldManager.
      /// </summary>
      protected override IFieldManager NewFieldManager()
      {
         // The field manager receives this data set and its data connection.
         return new IdahoFieldManager(this, this.DataConnection);
      }
      #endregion

      #region Alternative Managers
      /// <summary>
      /// AlternativeManager ref
      /// </summary>
      protected override System.Collections.IDictionary AlternativeManagers
      {
         // Null until the first AlternativeManager call creates the dictionary, so code reading it
         // first must handle null.
         get
         {
            return m_dictionaryAlternativeManagers;
         }
      }
      #endregion

      #region Supporting UDL
      //supporting UDL Cross-Element field list manager
      internal void MarkUnitDemandLoadDataModified()
      {
         // Only raises the flag; the recompute runs once in ExitBulkOperationState, and
         // EnterBulkOperationState resets the flag when a new operation starts.
         m_unitDemandLoadDataModified = true;
      }
      #endregion
   }
   #endregion
}
