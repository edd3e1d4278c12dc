/*
 * Builds the solver input for routing one inflow hydrograph through one pond and its outlet.
 * ReadHeaders stores the pond ID, inflow series, output increment, duration and initial elevation
 * in private properties, then passes only the validation flag on to the base loader. LoadNetwork
 * uses those values to add a hydrograph support element, an add link from it into the pond, and
 * the pond-outlet link with its node and outlet headers, filing every header under NODES, LINKS or
 * MISC. ReadDataImpl sets the network's time settings from the same increment and duration. The
 * outlet topology given to the constructor becomes the tag of both the compute header and the
 * outlet-link header.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations.HandH.Loading.PondRoute.Network.Links;
using Syrofen.Calculations.HandH.Loading.PondRoute.Network.Nodes;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Network;
using Syrofen.Calculations.HHSolver.Domain.Network.Links;
using Syrofen.Calculations.HHSolver.Domain.Network.Nodes;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Network;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Network.Links;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Network.Nodes;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HandH.Loading.PondRoute.Network
{
    // The storm-sewer enumeration (139), not 137's root-namespace copy of the same name.
    using PondOutletDataTypeEnum = Syrofen.Domain.StormSewer.PondOutletDataTypeEnum;
    public class PondRouteNetworkDataLoader : NetworkDataLoader
    {
        #region Constants
        /// <summary>
        /// This is the support element type ID under which LoadHydrograph adds the inflow
        /// hydrograph.
        /// </summary>
        private const int HydrographElementTypeID = 113;
        /// <summary>
        /// This element type ID is searched first in GetPondOutletNodeID. Only outlets of this type
        /// have their outlet data type read in LoadPondRoute.
        /// </summary>
        private const int PondOutletStructureElementTypeID = 8;
        /// <summary>
        /// This element type ID is searched for the pond outlet when no active outlet structure of
        /// type 8 references the pond.
        /// </summary>
        private const int PondOutletSubcomponentElementTypeID = 800;
        #endregion

        #region Constructor
        public PondRouteNetworkDataLoader(
            int id,
            IDataLoaderFactory dataReader,
            IDomainDataSet domainDataSet,
            IEngineFeedback engineFeedback,
            INumericalEngineInput engineInput,
            IOutletStructureTopologyData topology,
            IDataLoaderCache dataLoaderCache)
            : base(id, dataReader, domainDataSet, engineInput, engineFeedback, dataLoaderCache)
        {
            // Topology is assigned after the base constructor has run and then checked. A null
            // argument therefore throws, instead of leaving the compute and outlet-link headers
            // with a null tag.
            Topology = topology;
            if(Topology == null)
            {
                throw new InvalidOperationException();
            }
        }
        #endregion

        #region ITaggableHHDataReader Implementation
        public override System.Collections.Generic.IList<Syrofen.Calculations.HHSolver.Domain.IDataHeader> ReadHeaders(params object[] args)
        {
            bool isValidating = false;

            // The six-argument form is (isValidating, pond ID, inflow flows, output increment in
            // hours, duration in hours, initial elevation). The unboxing casts throw
            // InvalidCastException if any slot holds a different type.
            if(args != null && args.Length == 6 && args[0] is bool)
            {
                isValidating = (bool)args[0];
                PondID = (int)args[1];
                InflowHydrograph = (double[])args[2];
                OutputIncrementHours = (double)args[3];
                SimulationDurationHours = (double)args[4];
                InitialElevation = (double)args[5];
            }
            else if(args.Length == 1 && args[0] is bool)
            {
                // The single-bool form only resets the inflow series to empty. Pond ID, increment,
                // duration and elevation keep whatever values they already hold.
                isValidating = (bool)args[0];
                InflowHydrograph = new double[0];
            }
            else
            {
                throw new InvalidOperationException("Invalid number of parameters");
            }

            // Only the flag is forwarded; the other values reach the loading methods through the
            // private properties.
            return base.ReadHeaders(new object[] { isValidating });
        }

        protected override IDataHeader NewComputeHeader(bool isValidating)
        {
            IDataHeader header = null;
            // Outside validation, the header uses the storage category and has no label. During
            // validation, it carries the label of the scenario found by this loader's ID, with
            // category values 2 and 2.
            if(!isValidating)
            {
                header = new DataHeader(DataType.FRMCOMPUTE, ElementCategory.Node, NodeDataCategory.Storage, OwnerID, ID);
            }
            else
            {
                IScenario scenario = DomainDataSet.ScenarioManager.Element(ID) as IScenario;
                header = new DataHeader(DataType.FRMCOMPUTE, 2, 2, OwnerID, ID, scenario.Label, String.Empty);
            }
            // Both header variants carry the outlet topology as their tag.
            header.Tag = Topology;

            return header;
        }

        protected override IHHElement ReadDataImpl(params object[] args)
        {
            INetwork network = new HHNetworkConfiguration(ID);
            network.StoreNetworkSummary = false;

            // The output increment is converted from hours to seconds and rounded to a whole
            // second, with midpoints rounded away from zero. For example, 0.1 h gives 360 s, and
            // 0.00025 h (0.9 s) gives 1 s.
            network.tHYGstep = Math.Round(Syrofen.Support.Units.Unit.Seconds.ConvertFrom(OutputIncrementHours, Syrofen.Support.Units.Unit.Hours), 0, MidpointRounding.AwayFromZero);

            network.ICPRtimeStart = 0.0;
            // The solver step equals the hydrograph step. The run spans 0 to the duration, also
            // rounded to whole seconds, so 24 h gives 86400 s.
            network.ICPRtimeStep = network.tHYGstep;
            network.ICPRtimeEnd = Math.Round(Syrofen.Support.Units.Unit.Seconds.ConvertFrom(SimulationDurationHours, Syrofen.Support.Units.Unit.Hours), 0, MidpointRounding.AwayFromZero);
            network.ICPRtolE = 0.01;
            network.ICPRtolQ = 0.0;
            network.ICPRtolQmax = 10.0;
            network.ICPRloops = 35;
            network.StoreHydrographs = false;

            // The minimum time of concentration is read in seconds from the calculation options
            // and rounded. When the active engine has the name compared below, that engine's own
            // option replaces it.
            network.MinimumTc = Math.Round((double)EngineInput.GetCalculationOptionsValue("IxsalioProductEngine", "PondPackNumericalEngine_MiniumumTc", UnitConversionManager.UnitIndex.Seconds), 0, MidpointRounding.AwayFromZero);

            String engineName = ActiveEngineLibrary.GetActiveNumericalEngineName(DomainDataSet, EngineInput.ActiveScenario);
            if (engineName == "GVFEngine")
            {

                network.MinimumTc = Math.Round((double)EngineInput.GetCalculationOptionsValue("IxsalioProductEngine", "GVFEngine_MinimumTimeOfConcentration", UnitConversionManager.UnitIndex.Seconds), 0, MidpointRounding.AwayFromZero);

            }

            network.UseTruncation = false;

            // This check uses the IsValidating property rather than an argument, and runs the
            // critical-data checks only outside validation.
            if(!IsValidating)
            {
                ValidateCriticalData(network);  
            }

            return network;
        }

        #region Properties


        /// <summary>
        /// This is the pond whose outlet is searched for and whose label is copied to the
        /// hydrograph and the outlet link. Only the six-argument ReadHeaders sets it.
        /// </summary>
        private int PondID
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the inflow flows in cubic feet per second, one per output increment starting at
        /// time 0.
        /// </summary>
        private double[] InflowHydrograph
        {
            get;
            set;
        }

        private double OutputIncrementHours
        {
            get;
            set;
        }

        private double SimulationDurationHours
        {
            get;
            set;
        }

        private double InitialElevation
        {
            get;
            set;
        }

        private IOutletStructureTopologyData Topology 
        {
            get; 
            set;
        }
        #endregion

        #region Load Methods
        protected override IDictionary<string, IList<IDataHeader>> LoadNetwork(Boolean isValidating)
        {
            // All three lists must exist before the loading calls below, because those calls
            // append to them by key and cast NODES and MISC to List to use AddRange.
            IDictionary<string, IList<IDataHeader>> loadedHeaders = new Dictionary<string, IList<IDataHeader>>();
            loadedHeaders.Add("NODES", new List<IDataHeader>());
            loadedHeaders.Add("LINKS", new List<IDataHeader>());
            loadedHeaders.Add("MISC", new List<IDataHeader>());

            // Create a hydrograph
            int hydrographID = LoadHydrograph();
            
            // The hydrograph must exist first, because the add link's header uses its ID as owner
            // and its label.
            LoadAddLink(loadedHeaders, CreateAddLink(hydrographID, loadedHeaders));
            // The outlet link is loaded last, from the outlet node found for PondID.
            LoadPondRoute(hydrographID, GetPondOutletNodeID(PondID), loadedHeaders);

            return loadedHeaders;
        }

        protected override bool IncludeStormData
        {
            get
            {
                return false;
            }
        }

        private void LoadAddLink(IDictionary<string, IList<IDataHeader>> headers, IList<IDataHeader> linkHeaders)
        {
            // Expects at least two headers from CreateAddLink. The first is read with the flag
            // alone and the second with the flag and the initial elevation; the headers both reads
            // return go into MISC.
            IHHDataLoader addLinkLoader = DataReader.GetDataLoader(linkHeaders[0]);
            ((List<IDataHeader>)headers["MISC"]).AddRange(addLinkLoader.ReadHeaders(IsValidating));
            
            addLinkLoader = DataReader.GetDataLoader(linkHeaders[1]);
            ((List<IDataHeader>)headers["MISC"]).AddRange(addLinkLoader.ReadHeaders(IsValidating, InitialElevation));
        }

        private IList<IDataHeader> CreateAddLink(int hydrographID, IDictionary<string, IList<IDataHeader>> headers)
        {
            IList<IDataHeader> linkHeaders = new List<IDataHeader>();

            string label = (string)LabelField.GetValue(hydrographID);
            // The combine header uses the hydrograph ID as owner and the pond ID as ID, with the
            // hydrograph's label, which was copied from the pond. Its loader's headers go into
            // NODES and are also returned for LoadAddLink, while the header itself is recorded
            // under LINKS.
            IDataHeader header = new DataHeader(DataType.FRMLINKCOMBINE, ElementCategory.Node, 3, hydrographID, PondID, label, String.Empty);
            IHHDataLoader loader = DataReader.GetDataLoader(header);
            linkHeaders = loader.ReadHeaders(IsValidating);
            ((List<IDataHeader>)headers["NODES"]).AddRange(linkHeaders);

            headers["LINKS"].Add(header);
            return linkHeaders;
        }

        private int LoadHydrograph()
        {
            ISupportElementManager manager = DomainDataSet.SupportElementManager(HydrographElementTypeID);
            // A new hydrograph support element is added and given the pond's label. It is deleted
            // again if the time check below fails.
            int id = manager.Add();

            ((IEditField)LabelField).SetValue(id, LabelField.GetValue(PondID));
            // The time fields are switched to hours before writing, so 0, the increment and the
            // duration are stored as hours.
            IEditField timeStartField = manager.SupportElementField("Hydrographs_StartTime") as IEditField;
            IEditField incrementField = manager.SupportElementField("Hydrographs_Increment") as IEditField;
            IEditField endTimeField = manager.SupportElementField("Hydrographs_EndTime") as IEditField;
            ((IUnitizedField)timeStartField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
            ((IUnitizedField)incrementField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
            ((IUnitizedField)endTimeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;

            timeStartField.SetValue(id, 0.0);
            incrementField.SetValue(id, OutputIncrementHours);
            endTimeField.SetValue(id, SimulationDurationHours);

            IEditField timeSeriesCollectionField = manager.SupportElementField("HydrographCollection") as IEditField;
            // Flows are added to the collection manager read from the hydrograph, in cubic feet
            // per second.
            ICollectionFieldListManager timeSeriesManager = (ICollectionFieldListManager)timeSeriesCollectionField.GetValue(id);
            IEditField flowField = timeSeriesManager.Field("HydrographCollection_Flow") as IEditField;
            ((IUnitizedField)flowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

            //Time Series
            double timetotal = -OutputIncrementHours;
            // timetotal starts at minus one increment, so after N points it equals N - 1
            // increments, which is the time of the last point. For example, 5 points at 0.5 h give
            // 2 h.
            for (int i = 0; i < InflowHydrograph.Length;i++ )
            {
                timetotal = timetotal + OutputIncrementHours;//For checking
                int timeid = timeSeriesManager.Add();
                flowField.SetValue(timeid, InflowHydrograph[i]);
            }

           // The last point must fall on the duration within 0.001 h, so a 2 h run at 0.5 h steps
           // needs exactly 5 flows. With no flows, timetotal stays at minus the increment and
           // passes only when that equals the duration, as when both are zero. On failure, the new
           // element is deleted before the exception is thrown.
           if(!MathLibrary.EqualsWithinAbsoluteTolerance(timetotal, SimulationDurationHours, .001))
            {
                manager.Delete(id);
                throw new InvalidOperationException("The computed time and simulation duration do not match.");
            }

           // The collection is written back to the hydrograph only after the time check passes.
           timeSeriesCollectionField.SetValue(id, timeSeriesManager);
           return id;
        }

        private void LoadPondRoute(int hydrographID, int pondOutletID, IDictionary<string, IList<IDataHeader>> headers)
        {
            // The first outgoing link of the outlet node is used. Its stop node is read from the
            // topology fields of that link's element type.
            HmIDCollection pondOutletCollection = ((IDomainDataSetSearch)DomainDataSet).GetOutcomingLinkIDsFromNode(pondOutletID);
            int startLinkId = pondOutletCollection[0];
            int pondOutletOutflowStructureID = GetDomainElementReferencedID(StandardDomainElementTypeName.GetStandardDomainElementTypeName(EngineInput.GetDomainElementTypeID(startLinkId)), "HMIDataSetTopology", "HMITopologyStopNodeID", startLinkId);
            
            // The stop node here depicts the downstream node of the pond outlet
            int stopNodeID = GetDownstreamNodeID(pondOutletOutflowStructureID);

            // This link header runs from the outlet node to the resolved downstream node, is
            // labelled with the pond, and carries the topology for its loader.
            IDataHeader header = new DataHeader(DataType.FRMLINKOTL, ElementCategory.Node, (int)DomainElementType.PondRouteElementManager, pondOutletID, stopNodeID, (string)LabelField.GetValue(PondID), String.Empty);
            header.Tag = Topology;
            IHHDataLoader loader = DataReader.GetDataLoader(header);
            IList<IDataHeader> headerObjects = loader.ReadHeaders(IsValidating);

            if(headerObjects.Count == 0)
            {
                // The only way to receive 0 headers is if validation fails
                ((List<IUserNotification>)FatalErrorMessages).AddRange(loader.FatalErrorMessages);

                // Returning here leaves the outlet link out of LINKS and passes the outlet
                // loader's fatal errors on through this loader's list.
                return;
            }

            // At least two headers are expected here, and both go into NODES. The first is read
            // with the initial elevation and the second with the flag alone; the headers they
            // return go into MISC.
            headers["NODES"].Add(headerObjects[0]);
            headers["NODES"].Add(headerObjects[1]);

            loader = DataReader.GetDataLoader(headerObjects[0]);
            ((List<IDataHeader>)headers["MISC"]).AddRange(loader.ReadHeaders(IsValidating, InitialElevation));
            loader = DataReader.GetDataLoader(headerObjects[1]);
            ((List<IDataHeader>)headers["MISC"]).AddRange(loader.ReadHeaders(IsValidating));

            // Outlets of any other element type, such as the type 800 fallback, are treated as
            // Type5 without reading a data type.
            PondOutletDataTypeEnum pondOutletDataType = PondOutletDataTypeEnum.Type5;
            
            if (EngineInput.GetDomainElementTypeID(pondOutletID) == PondOutletStructureElementTypeID)
            {
                pondOutletDataType = (PondOutletDataTypeEnum)GetDomainElementValue("PondOutletStructure", "Physical", "PondOutletDataType", pondOutletID);
            }

            switch (pondOutletDataType)
            {
                case PondOutletDataTypeEnum.Composite:
                    int compositeOutletId = GetDomainElementReferencedID("PondOutletStructure", "Physical", "PondCompositeOutletType_CompositeOutletStrucuteID", pondOutletID);

                    // Headers from index 2 onward go into MISC only for a composite outlet whose
                    // referenced ID is positive and is a valid support element. Otherwise, and for
                    // Type5 or any unlisted data type, they are dropped.
                    if(compositeOutletId > 0 && EngineInput.IsValidElementID(ModelingElementType.SupportElement, compositeOutletId))
                    {
                        for(int i = 2; i < headerObjects.Count; ++i)
                        {
                            headers["MISC"].Add(headerObjects[i]);
                        }
                    }
                    break;
                case PondOutletDataTypeEnum.Type5:
                    break;
            }

            // The outlet link is recorded only after its nodes and outlet data have loaded.
            headers["LINKS"].Add(header);
        }

        private int GetDownstreamNodeID(int stopNodeID)
        {
            // The given ID is returned unchanged unless it belongs to an outfall or headwall whose
            // boundary condition names a boundary element; then that element's ID is returned.
            // Only one such step is followed.
            int downstreamNodeID = stopNodeID;
            int stopNodeDomainElement = EngineInput.GetDomainElementTypeID(stopNodeID);

            switch ((DomainElementType)stopNodeDomainElement)
            {
                case DomainElementType.OutfallElementManager:
                case DomainElementType.Headwall:
                    String domainElementTypeName = StandardDomainElementTypeName.GetStandardDomainElementTypeName(stopNodeDomainElement);
                    BoundaryConditionTypeEnum conditionType = (BoundaryConditionTypeEnum)GetDomainElementValue(domainElementTypeName, "BoundaryCondition", "BoundaryConditionType", stopNodeID);

                    if (conditionType == BoundaryConditionTypeEnum.BoundaryElementType)
                    {
                        downstreamNodeID = GetDomainElementReferencedID(domainElementTypeName, "BoundaryCondition", "BoundaryElementType_ElementID", stopNodeID);
                    }
                    break;
            }

            return downstreamNodeID;
        }

        private int GetPondOutletNodeID(int pondID)
        {
            IDomainElementManager pondOutletNodeManager = DomainDataSet.DomainElementManager(PondOutletStructureElementTypeID);
            // Searches active type 8 outlets whose upstream pond field equals PondID and takes the
            // first ID in the returned order. If none match, it repeats the search over type 800
            // elements, and returns 0 when both searches are empty.
            FilterContextCollection filters = new FilterContextCollection();
            IField activeField = pondOutletNodeManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
            IField upstreamId = pondOutletNodeManager.DomainElementField("Physical_UpstreamPondID", "Physical");
            filters.Add(activeField, ComparisonOperator.EqualTo, true);
            filters.Add(upstreamId, ComparisonOperator.EqualTo, PondID);
            int pondOutletNodeID = 0;
            // The using blocks dispose each ID collection once its first ID has been read.
            using (IHmIDDelayedCollection pondOutletNodeIds = pondOutletNodeManager.SelectElementIDs(new SortContextCollection(), filters))
            {
                if(pondOutletNodeIds.Count > 0)
                {
                    pondOutletNodeID = pondOutletNodeIds[0];
                }
                else
                {
                    IDomainElementManager pondOutletSubcomponentManager = DomainDataSet.DomainElementManager(PondOutletSubcomponentElementTypeID);
                    
                    activeField = pondOutletSubcomponentManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
                    upstreamId = pondOutletSubcomponentManager.DomainElementField("Physical_UpstreamPondID", "Physical");
                    
                    // The filters are cleared because their entries refer to the first manager's
                    // fields.
                    filters.Clear();
                    filters.Add(activeField, ComparisonOperator.EqualTo, true);
                    filters.Add(upstreamId, ComparisonOperator.EqualTo, PondID);

                    using (IHmIDDelayedCollection pondOutletSubcomponentIds = pondOutletSubcomponentManager.SelectElementIDs(new SortContextCollection(), filters))
                    {
                        if (pondOutletSubcomponentIds.Count > 0)
                        {
                            pondOutletNodeID = pondOutletSubcomponentIds[0];
                        }
                    }
                }
            }

            return pondOutletNodeID;
        }

        #endregion
        #endregion
    }
}
