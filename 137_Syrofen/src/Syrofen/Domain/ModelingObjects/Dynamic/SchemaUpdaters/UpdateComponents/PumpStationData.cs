/*
 * Gathers everything read for one pump station element. That covers its identity, label and
 * geometry, and the links on each side of it. It also holds the per-physical-alternative data and
 * pump counts, the per-active-topology flags and the largest pump count across alternatives.
 * PumpStationDataGetter fills it while it reads one station: identity and links first, then the
 * alternatives, with ApplyCount called once per local physical alternative.
 * HasDownstreamSurrogateNode and HasIncomingSurrogateNode depend on MaxPumpCount, so read them
 * only after every alternative has been applied. The surrogate node properties are plain slots set
 * by other code.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    public class PumpStationData
    {

        private int _ID;
        private string _Label;
        private GeometryPoint _Geometry;
        private object _DownstreamID;

        // map that names the index using the id of the pump definition
        private Dictionary<int, int> _IndexToIDMap = new Dictionary<int, int>();

        /// <summary>
        /// Keyed by physical alternative ID; the getter adds an entry only for alternatives where
        /// the station's elevation record is local, so this can hold fewer keys than
        /// _PhysAltIDToPumpCount.
        /// </summary>
        private Dictionary<int, PumpStationPhysicalAlternativeData> _PhysAltIDToPhysAltData = new Dictionary<int, PumpStationPhysicalAlternativeData>();
        /// <summary>
        /// Keyed by active topology alternative ID, and only for alternatives whose is-active
        /// record is local to this station.
        /// </summary>
        private Dictionary<int, bool> _ActiveTopologyAltIDToIsActiveMap = new Dictionary<int, bool>();

        /// <summary>
        /// Starts at 0 and only grows, through ApplyCount.
        /// </summary>
        private int _MaxPumpCount;

        private SurrogateNode _DownstreamSurrogateNode;
        private SurrogateNode _IncomingSurrogateNode;

        private List<int> _LinksWithStartPump = new List<int>();
        private List<int> _LinksWithStopPump = new List<int>();
        /// <summary>
        /// -1 means no link other than the downstream link was found at the station's node.
        /// </summary>
        private int _IncomingLinkID = -1;

        // map that tells the pump station count for specific alternative
        private Dictionary<int, int> _PhysAltIDToPumpCount = new Dictionary<int, int>();
        /// <summary>
        /// Every link found at the node except the downstream link, in discovery order.
        /// </summary>
        private List<int> _AllIncomingLinks = new List<int>();

        #region properties

        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        public string Label
        {
            get { return _Label; }
            set { _Label = value; }
        }

        public GeometryPoint Geometry
        {
            get { return _Geometry; }
            set { _Geometry = value; }
        }

        public object DownstreamID
        {
            get { return _DownstreamID; }
            set { _DownstreamID = value; }
        }

        public int IncomingLinkID
        {
            get { return _IncomingLinkID; }
            set { _IncomingLinkID = value; }
        }

        public List<int> GetSupportedPhysicalAlternativeIDs()
        {
            List<int> ids = new List<int>(_PhysAltIDToPhysAltData.Keys);
            return ids;
        }

        public List<int> GetSupportedActiveTopologyIDs()
        {
            List<int> ids = new List<int>(_ActiveTopologyAltIDToIsActiveMap.Keys);
            return ids;
        }
 
        /// <summary>
        /// Takes the suction ID from the first key in the physical alternative map, so which
        /// alternative answers depends on the dictionary's key order; returns null when no physical
        /// alternative data was added.
        /// </summary>
        public object GetSuctionElementID()
        {
            List<int> altIDs = GetSupportedPhysicalAlternativeIDs();
            if(altIDs.Count > 0)
            {
                return _PhysAltIDToPhysAltData[altIDs[0]].SuctionID;
            }

            return null;
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the same alternative ID is added twice.
        /// </summary>
        public void AddPhysicalAlternativeData(int alternativeID, PumpStationPhysicalAlternativeData data)
        {
            _PhysAltIDToPhysAltData.Add(alternativeID, data);
        }

        public void AddActiveTopologyData(int alternativeID, bool isActive)
        {
            _ActiveTopologyAltIDToIsActiveMap.Add(alternativeID, isActive);
        }

        /// <summary>
        /// Throws KeyNotFoundException for an alternative that had no local record, so check
        /// GetSupportedPhysicalAlternativeIDs first.
        /// </summary>
        public PumpStationPhysicalAlternativeData GetAlternativeData(int altID)
        {
            return _PhysAltIDToPhysAltData[altID];
        }

        /// <summary>
        /// Throws KeyNotFoundException for an ID missing from GetSupportedActiveTopologyIDs.
        /// </summary>
        public bool GetIsActive(int altID)
        {
            return _ActiveTopologyAltIDToIsActiveMap[altID];
        }

        public bool HasDownstreamSurrogateNode
        {
            get
            {
                // A single-pump station never gets a surrogate node: for example, MaxPumpCount 3
                // with a downstream link gives true, but MaxPumpCount 1 gives false.
                return MaxPumpCount > 1 && DownstreamID != null;
            }
        }

        public bool HasIncomingSurrogateNode
        {
            get
            {
                // Requires more than one pump and a link other than the downstream one
                // (IncomingLinkID not -1).
                return MaxPumpCount > 1 && (IncomingLinkID != -1);
            }
        }

        public int MaxPumpCount
        {
            get { return _MaxPumpCount; }
        }

        public void ApplyCount(int count)
        {
            // Keeps the largest count seen: ApplyCount(2) then ApplyCount(1) leaves 2.
            _MaxPumpCount = Math.Max(count, _MaxPumpCount);
        }


        public List<int> LinksWithStartPump
        {
            get { return _LinksWithStartPump; }
            set { _LinksWithStartPump = value; }
        }

        public List<int> LinksWithStopPump
        {
            get { return _LinksWithStopPump; }
            set { _LinksWithStopPump = value; }
        }

        public SurrogateNode DownstreamSurrogateNode
        {
            get { return _DownstreamSurrogateNode; }
            set { _DownstreamSurrogateNode = value; }
        }

         public SurrogateNode IncomingSurrogateNode
        {
            get { return _IncomingSurrogateNode; }
            set { _IncomingSurrogateNode = value; }
        }

        public void SetActiveCountForAlternativeID(int altID, int count)
        {
            // Add throws on a repeated alternative ID; the getter stores one entry per physical
            // alternative, with a count of 0 already replaced by 1.
            _PhysAltIDToPumpCount.Add(altID, count);
        }

        public int GetActiveCountForAlternativeID(int altID)
        {
            // Throws KeyNotFoundException for an ID never passed to
            // SetActiveCountForAlternativeID.
            return _PhysAltIDToPumpCount[altID];
        }

        /// <summary>
        /// Returns the stored dictionary itself, so changes made through it change this station's
        /// counts.
        /// </summary>
        public Dictionary<int,int> PhysAltIDToCountMap
        {
            get { return _PhysAltIDToPumpCount; }
        }

        public List<int> AllIncomingLinks
        {
            get { return _AllIncomingLinks; }
        }
        #endregion

    }
}
