/*
 * Wraps one modeling element of a domain data set as the data reader for a hydrology and
 * hydraulics calculation. The constructor first fixes the engine input's active scenario: the
 * element itself when it is a scenario, otherwise the data set's active scenario. Every data
 * loader requested afterwards has its header stamped with that scenario. Headers, the calculation
 * queue and the message manager are created once at construction. The loader cache is built on
 * first use and then reused, while hydrograph and EQTW writers are built fresh on each request,
 * and type lookups and report building go straight to the domain data set.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Common;
using Syrofen.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HHSolver.Domain.Support.Network;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Common;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Hydraulics.OutletStructures;
using Syrofen.Support.Support;
using Syrofen.Calculations.HydrologyAndHydraulics.Library;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading
{
    public class HHDomainDataReader : IDataReader, IDataHeaderReader
    {
        private IDictionary<int, ICPRhygOrdinate> m_ordinateMap = null;
        private IDataLoaderCache m_dataLoaderCache = null;
        
        protected IDataLoaderFactory DataLoaderFactory { get; private set; }
        protected INumericalEngineInput EngineInput { get; private set; }
        protected IDomainDataSet DomainDataSet { get; private set; }
        /// <summary>
        /// Element must implement IHHModelingElement; otherwise ActiveElement is null and this
        /// getter throws NullReferenceException.
        /// </summary>
        protected bool IsScenario
        {
            get
            {
                return ActiveElement.ModelingElementType == ModelingElementType.Scenario;
            }
        }
        protected int ActiveStormIndex { get; private set; }
        protected IHHModelingElement ActiveElement { get { return Element as IHHModelingElement; } }
        private const string HYDROLOGY_HYDRAULICS_RESULT_EXTENSION = "out";

        private IDictionary<int, ICPRhygOrdinate> ICPROrdinateMap
        {
            get
            {
                if (m_ordinateMap == null)
                {
                    m_ordinateMap = new Dictionary<int, ICPRhygOrdinate>();
                }
                return m_ordinateMap;
            }
        }

        public HHDomainDataReader(IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IModelingElement element, 
            IDataLoaderFactory dataLoaderFactory)
        {
            DomainDataSet = domainDataSet;
            // Element has to be assigned before IsScenario is read below, because IsScenario goes
            // through ActiveElement, which casts Element.
            Element = element;
            EngineInput = engineInput;
            DataLoaderFactory = dataLoaderFactory;
            if (IsScenario)
            {
                // A scenario element is its own scenario, so its id becomes the active scenario
                // for every later GetDataLoader call.
                EngineInput.SetActiveScenario(ActiveElement.Id, null);
            }
            else
            {
                EngineInput.SetActiveScenario(DomainDataSet.ScenarioManager.ActiveScenarioID, null);
            }
            // Initialize calls the virtual NewHHSolverMessageManager, so an override runs before a
            // derived class's constructor body and cannot rely on fields that body sets.
            Initialize();
        }

        private void Initialize()
        {
            Headers = new List<IDataHeader>();
            DataQueue = new Dictionary<CalculationType, IList<IDataHeader>>();
            Messages = NewHHSolverMessageManager();
            SetStormIndex(1);
        }

        public IHHDataLoader GetDataLoader(IDataHeader header, params object[] arguments)
        {
            // The caller's header object is overwritten, so it keeps the active scenario id after
            // the call as well.
            header.ScenarioID = EngineInput.ActiveScenario;
            return DataLoaderFactory.GetDataLoader(header, arguments);
        }
        
        public void SetStormIndex(int stormIndex)
        {
            ActiveStormIndex = 0;
        }

        public virtual String OutputFilenameFor(int stormIndex)
        {
            return OutputFilenameLibrary.ResultFileName(DomainDataSet, Element.Id, Element.Id, HYDROLOGY_HYDRAULICS_RESULT_EXTENSION);
        }   

        public ModelingElementType ModelingElementTypeFor(int id)
        {
            return DomainDataSet.ModelingElementType(id);
        }

        public SupportElementType SupportElementTypeFor(int id)
        {
            return (SupportElementType)DomainDataSet.SupportElementTypeID(id);
        }

        public DomainElementType DomainElementTypeFor(int id)
        {
            return (DomainElementType)DomainDataSet.DomainElementTypeID(id);
        }

        public IReportBuilder NewReportBuilder()
        {
            return new ReportBuilder(DomainDataSet);
        }
        
        protected virtual IHydrographWriter NewHydrographWriter()
        {
            return new HydrographWriter(EngineInput, ActiveElement.fType, ActiveElement.OwnerId);
        }

        protected virtual ISolverMessageManager NewHHSolverMessageManager()
        {
            return new HHSolverMessageManager(EngineInput);
        }

        protected virtual IDataLoaderCache NewDataLoaderCache()
        {
            return new DataLoaderCache(EngineInput);
        }

        /// <summary>
        /// A new writer is built on every call, so callers that need a single writer must keep the
        /// instance they get.
        /// </summary>
        public IHydrographWriter GetHydrographWriter()
        {
            return NewHydrographWriter();
        }

        public IEQTWWriter GetEQTWWriter()
        {
            return new EQTWWriter(EngineInput);
        }
        
        public virtual bool SupportsExternalCalculatorType(DataType fType)
        {
            return false;
        }

        public IModelingElement Element { get; private set; }
        public ISolverMessageManager Messages 
        { 
            get; 
            private set; 
        }

        public int StormTotal
        {
            // Fixed at one storm.
            get { return 1; }
        }

        public IList<IDataHeader> Headers { get; private set; }

        public IDictionary<CalculationType, IList<IDataHeader>> DataQueue { get; private set; }

        /// <summary>
        /// Built on first read through the virtual NewDataLoaderCache and kept for the life of the
        /// reader, so every caller of this property shares one cache.
        /// </summary>
        public IDataLoaderCache DataLoaderCache 
        {
            get
            {
                if (m_dataLoaderCache == null)
                {
                    m_dataLoaderCache = NewDataLoaderCache();    
                }
            
                return m_dataLoaderCache;
            } 
        }
    }
}
