/*
 * Reads every pump element of a domain data set into one PumpStationData each. The constructor
 * resolves the fields once. GetData then loads the station and alternative ID lists and, for each
 * station, builds the record and its links before caching its alternative data.
 * _CurrentPumpStationData is the shared state that ties these private steps to the station being
 * filled, so they must run in that order for one ID before moving to the next. Alternative fields
 * return values for whichever alternative is set in ActiveAlternativeID, so every read is preceded
 * by setting it. GetData adds to _PumpStations without clearing it.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    public class PumpStationDataGetter
    {
        /// <summary>
        /// The station being filled; set by InitializePumpStationElement and written by every later
        /// step for the same ID.
        /// </summary>
        private PumpStationData _CurrentPumpStationData;
        private IDomainDataSet _DataSet;
        private List<PumpStationData> _PumpStations = new List<PumpStationData>();

        // physical alternative data
        private IAlternativeField _PumpCollectionCountField;
        private IAlternativeField _PumpElevationField;
        private IAlternativeField _PumpSuctionElementIDField;

        // active topology alternative data
        private IAlternativeField _IsActiveField;

        // physical alternative data fields
        private IAlternativeField _GroundElevationField;
        private IField _DownstreamLinkIDField;
        private IField _GeometryField;
        private IField _LabelField;
        private IAlternativeField _PumpCollectionField;

        // collection fields
        private IField _PumpCollectionDefinitionField;
        private IField _PumpCollectionOnField;
        private IField _PumpCollectionOffField;
        private IField _PumpCollectionInitialStatusField;

        // ID collections
        private HmIDCollection _PumpStationIDs;
        private HmIDCollection _PhysAlternativeIDs;
        private HmIDCollection _ActiveTopologyAlternativeIDs;

        // control variables
        private bool m_bIsGroundElevationSupported;

        public PumpStationDataGetter(IDomainDataSet dataSet)
        {
            _DataSet = dataSet;
            InitializeFields();
        }

        private void InitializeFields()
        {
            _GroundElevationField = (IAlternativeField)_DataSet.FieldManager.AlternativeField("Physical_GroundElevation", 4, 11);
            _PumpElevationField = (IAlternativeField)_DataSet.FieldManager.AlternativeField("Physical_PumpElevation", 4, 11);
            _PumpSuctionElementIDField = (IAlternativeField)_DataSet.FieldManager.AlternativeField("Physical_SuctionElementID", 4, 11);
            _PumpCollectionField = (IAlternativeField)_DataSet.FieldManager.AlternativeField("PumpCollection", 4, 11);
            _PumpCollectionCountField = (IAlternativeField)_DataSet.FieldManager.AlternativeField("PumpCollectionCount", 4, 11);
            _IsActiveField = (IAlternativeField)_DataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", 3, 11);
            _DownstreamLinkIDField = _DataSet.FieldManager.DomainElementField("HMITopologyDownstreamLinkID", 2, 11);
            _LabelField = _DataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 11);
            _GeometryField = _DataSet.FieldManager.DomainElementField("HMIGeometry", 1, 11);

            // Decides once whether InitializePhysicalAlternativeData reads ground elevation; when
            // false, GroundElevation stays at 0.
            m_bIsGroundElevationSupported = (_DataSet.DomainElementManager((int)DomainElementType.PumpElementManager)).DomainElementType().SupportsFieldType(_GroundElevationField.Id);
        }

        public List<PumpStationData> GetData()
        {
            _PumpStationIDs = _DataSet.DomainElementManager((int)DomainElementType.PumpElementManager).ElementIDs();
            // These are the same alternative type numbers passed when the physical (4) and
            // is-active (3) fields were created above.
            _PhysAlternativeIDs = _DataSet.AlternativeManager(4).ElementIDs();
            _ActiveTopologyAlternativeIDs = _DataSet.AlternativeManager(3).ElementIDs();

            foreach (int id in _PumpStationIDs)
            {
                // Must come first: CachePumpAlternativeData writes into the record this call
                // creates.
                InitializePumpStationElement(id);
                CachePumpAlternativeData(id); 
            }

            return _PumpStations;
        }

        public List<PumpStationData> GetPumpStations()
        {
            // Returns the list without reading anything; it is empty until GetData has run.
            return _PumpStations;
        }

        private void InitializePumpStationElement(int pumpStationID)
        {
            _CurrentPumpStationData = new PumpStationData();
            _PumpStations.Add(_CurrentPumpStationData);
            _CurrentPumpStationData.ID = pumpStationID;
            // May be null; FindBindingLinks checks for null before comparing link IDs with it.
            _CurrentPumpStationData.DownstreamID = _DownstreamLinkIDField.GetValue(pumpStationID);
            _CurrentPumpStationData.Label = (string)_LabelField.GetValue(pumpStationID);
            _CurrentPumpStationData.Geometry = (GeometryPoint)_GeometryField.GetValue(pumpStationID);

            // this is to figure out what the incoming link field in the access database should be.
            FindBindingLinks(pumpStationID);
        }

        /// <summary>
        /// Collects both outgoing and incoming links of the station node; every link except the
        /// downstream one goes to AllIncomingLinks, and the last such link becomes IncomingLinkID.
        /// Example: outgoing {10, 20} with DownstreamID 20 and incoming {30} give AllIncomingLinks
        /// {10, 30}, IncomingLinkID 30, LinksWithStartPump {10, 20} and LinksWithStopPump {30}.
        /// </summary>
        private void FindBindingLinks(int pumpStationID)
        {
            IDomainElementManager linkElementManager = _DataSet.DomainElementManager((int)DomainElementType.BaseLinkElementManager);
            
            HmIDCollection incomingLinks = ((IDomainDataSetSearch)_DataSet).GetOutcomingLinkIDsFromNode(pumpStationID);
            for (int i = 0; i < incomingLinks.Count; i++)
            {
                int id = incomingLinks[i];
                // The null test short-circuits so the unboxing cast to int runs only when a
                // downstream ID exists.
                if (_CurrentPumpStationData.DownstreamID == null || id != (int)_CurrentPumpStationData.DownstreamID)
                {
                    _CurrentPumpStationData.IncomingLinkID = id;
                    _CurrentPumpStationData.AllIncomingLinks.Add(id);
                }

                // Outgoing links are added here whether or not they are the downstream link.
                _CurrentPumpStationData.LinksWithStartPump.Add(id);
            }

            incomingLinks = ((IDomainDataSetSearch)_DataSet).GetIncomingLinkIDsToNode(pumpStationID);
            for (int i = 0; i < incomingLinks.Count; i++)
            {
                int id = incomingLinks[i];
                if (_CurrentPumpStationData.DownstreamID == null || id != (int)_CurrentPumpStationData.DownstreamID)
                {
                    _CurrentPumpStationData.IncomingLinkID = id;
                    _CurrentPumpStationData.AllIncomingLinks.Add(id);
                }

                // Incoming links are added here whether or not they are the downstream link.
                _CurrentPumpStationData.LinksWithStopPump.Add(id);
            }
        }

        private void CachePumpAlternativeData(int pumpStationID)
        {
            // Physical data first, then active topology; both act on _CurrentPumpStationData.
            CachePumpPhysicalAlterantiveData(pumpStationID);
            CachePumpActiveTopologyAlternativeData(pumpStationID);
        }
        
        private void CachePumpPhysicalAlterantiveData(int pumpStationID)
        {
            foreach (int id in _PhysAlternativeIDs)
            {
                // All five fields are switched to this alternative before any read, so every value
                // below comes from the same alternative.
                _PumpElevationField.ActiveAlternativeID = id;
                _PumpCollectionField.ActiveAlternativeID = id;
                _PumpCollectionCountField.ActiveAlternativeID = id;
                _PumpSuctionElementIDField.ActiveAlternativeID = id;
                _GroundElevationField.ActiveAlternativeID = id;

                int count = (int)_PumpCollectionCountField.GetValue(pumpStationID);
                // The count is stored for every alternative, local or not, with 0 stored as 1 to
                // match the placeholder pump built below.
                _CurrentPumpStationData.SetActiveCountForAlternativeID(id, (count == 0) ? 1 : count);

                // Only alternatives where the elevation field's record is local to the station get
                // PumpStationPhysicalAlternativeData and contribute to MaxPumpCount.
                if (_PumpElevationField.AlternativeRecord().IsLocal(pumpStationID))
                {
                    InitializePhysicalAlternativeData(id, pumpStationID, count);
                }
            }
        }

        private void InitializePhysicalAlternativeData(int altID, int pumpStationID, int count)
        {
            PumpStationPhysicalAlternativeData data = new PumpStationPhysicalAlternativeData();
            _CurrentPumpStationData.AddPhysicalAlternativeData(altID, data);

            data.AltID = altID;
            data.Elevation = (double)_PumpElevationField.GetValue(pumpStationID);
            data.SuctionID = _PumpSuctionElementIDField.GetValue(pumpStationID);

            if (IsGroundElevationFieldSupported)
            {
                data.GroundElevation = (double)_GroundElevationField.GetValue(pumpStationID);
            }

            // A count of 0 gives one placeholder pump; a positive count such as 3 gives
            // ApplyCount(3) and pumps with Index 0, 1 and 2; a negative count adds no pumps and
            // does not change MaxPumpCount.
            if (count == 0)
            {
                _CurrentPumpStationData.ApplyCount(1);
                BuildDummyPump(data);
            }
            else if (count > 0)
            {
                _CurrentPumpStationData.ApplyCount(count);
                // The collection fields must be resolved before BuildPumps reads them; they are
                // replaced for each station and alternative.
                InitializeCollectionFields(pumpStationID, count);
                BuildPumps(count, data);
            }
        }

        private void CachePumpActiveTopologyAlternativeData(int pumpStationID)
        {
            foreach (int id in _ActiveTopologyAlternativeIDs)
            {
                _IsActiveField.ActiveAlternativeID = id;

                if (_IsActiveField.AlternativeRecord().IsLocal(pumpStationID))
                {
                    _CurrentPumpStationData.AddActiveTopologyData(id, (bool)_IsActiveField.GetValue(pumpStationID));
                }
            }
        }

        private void InitializeCollectionFields(int pumpStationID, int count)
        {
            // Reads the pump collection of the alternative that the caller's loop made active.
            ICollectionFieldListManager manager = (ICollectionFieldListManager)_PumpCollectionField.GetValue(pumpStationID);
            _PumpCollectionDefinitionField = manager.Field("PumpCollection_PumpDefinition");
            _PumpCollectionOnField = manager.Field("PumpCollection_PumpOnElevation");
            _PumpCollectionOffField = manager.Field("PumpCollection_PumpOffElevation");
            _PumpCollectionInitialStatusField = manager.Field("PumpInitialSetting");
        }

        private void BuildDummyPump(PumpStationPhysicalAlternativeData data)
        {
            PumpData pd = new PumpData();
            // Only Index is set; elevations and initial status keep their default values and the
            // definition ID stays null.
            pd.Index = 1;
            data.AddPump(pd);
        }

        private void BuildPumps(int count, PumpStationPhysicalAlternativeData data)
        {
            // Reads row i of each collection field for i from 0 to count - 1, so Index is
            // zero-based here.
            for (int i = 0; i < count; i++)
            {
                PumpData pd = new PumpData();
                pd.Index = i;
                pd.OnElevation = (double)_PumpCollectionOnField.GetValue(i);
                pd.OffElevation = (double)_PumpCollectionOffField.GetValue(i);
                pd.PumpDefinitionID = _PumpCollectionDefinitionField.GetValue(i);
                pd.InitialStatus = (PumpInitialSettingEnum) _PumpCollectionInitialStatusField.GetValue(i);

                data.AddPump(pd);
            }
        }

        private bool IsGroundElevationFieldSupported
        {
            get { return m_bIsGroundElevationSupported; }
        }
    }
}
