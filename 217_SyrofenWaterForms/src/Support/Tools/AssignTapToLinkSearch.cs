/*
 * Finds, for each tap in a given set, the closest link polyline and records a reassignment when
 * that link differs from the tap's current one, then applies the found reassignments as one
 * undoable bulk action. AssignTapsToNearestLink drives the flow: FindNearestLinkToTaps keeps only
 * link types that hold elements, LoadLinkRangeTreeIndex loads their polylines into a 2D range
 * tree, and SearchForNearestLink queries that tree once per tap through FindNearestLink.
 * PreProcessTapInfo reads each tap's current link and, when reassignment is off, narrows the tap
 * set to unassigned taps. Each stage adds its own task to the shared progress indicator and stops
 * early once that indicator reports an abort.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Mixed.Geometry;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Support.Tools;

namespace Syrofen.Water.Forms.Support.Tools
{
    /// <summary>
    /// Contains methods for assign SCADA taps to the nearest pipe.
    /// </summary>
    public class AssignTapToLinkSearch
    {
        /// <summary>
        /// Fixed element type id under which the tap manager is looked up in the domain data set.
        /// </summary>
        private const int TapElementTypeID = 26;

        private IDomainProject m_Project;
        private DomainElementEventChannel m_DomainElementEventChannel;
        /// <summary>
        /// Link element types to search; FindNearestLinkToTaps overwrites it with only the types
        /// that currently hold elements, so that narrowing persists for later calls on the same
        /// instance.
        /// </summary>
        private int[] m_intLinkElementTypeID;

        /// <summary>
        /// Only stores its arguments; no work happens until AssignTapsToNearestLink is called.
        /// </summary>
        public AssignTapToLinkSearch(IDomainProject project, DomainElementEventChannel domainElementEventChannel, int[] linkElementTypeID)
        {
            m_Project = project;
            m_DomainElementEventChannel = domainElementEventChannel;
            m_intLinkElementTypeID = linkElementTypeID;
        }

        /// <summary>
        /// Performs a search for the nearest links on the taps that are in the tapsToProcess set.  If reassignTaps = false, only taps that have not been assigned will be processed.
        /// </summary>
        /// <param name="tapsToProcess">A HmIDCollection of taps to search for the nearest link on.</param>
        /// <param name="reassignTaps">A bool indiciating whether or not to reassign existing taps.</param>
        /// <param name="includeInactiveLinks">A bool indicating whether inactive links are considered.</param>
        /// <param name="progress">An IProgressIndicator.</param>
        /// <returns>The number of taps that were reassigned.</returns>
        public int AssignTapsToNearestLink(HmIDCollection tapsToProcess, bool reassignTaps, bool includeInactiveLinks, IProgressIndicator progress)
        {
            // Gets one TapAssignmentData per tap whose nearest link is new or differs from its
            // current link; the list is empty when nothing qualified or the work stopped before
            // searching.
            ArrayList tapToLinkAssignments = FindNearestLinkToTaps(tapsToProcess, reassignTaps, includeInactiveLinks, progress);

            // Nothing is applied when no assignment was found or the indicator reports an abort;
            // the returned value is the count of found assignments either way.
            if (tapToLinkAssignments.Count > 0 && !progress.IsAborted)
            {
                progress.AddTask(TextManager.Current["attachingTapsToNearestLink"]);
                progress.IncrementTask();
                progress.BeginTask(1);
                // All reassignments are bundled into a single action and executed through the
                // project's undo manager.
                UndoableBulkAssignTapToLinkAction action = new UndoableBulkAssignTapToLinkAction(
                    tapToLinkAssignments, m_DomainElementEventChannel, m_Project);
                action.DoAction(m_Project.UndoManager);
                progress.EndTask();
            }

            return tapToLinkAssignments.Count;
        }

        #region Private Functions
        /// <summary>
        /// Returns an empty list when there are no taps to process, no taps in the project, no
        /// populated link type, or no indexed link, or when an abort comes before the search.
        /// </summary>
        private ArrayList FindNearestLinkToTaps(HmIDCollection tapsToProcess, bool reassignTaps, bool includeInactiveLinks, IProgressIndicator progress)
        {
            IDomainElementManager tapManager = m_Project.DomainDataSet.DomainElementManager(TapElementTypeID);

            List<int> linkTypeList = new List<int>();

            // Link types with zero elements are dropped here, so the indexing step reads fields
            // only from populated managers.
            foreach (int id in m_intLinkElementTypeID)
            {
                IDomainElementManager linkTypeManager = m_Project.DomainDataSet.DomainElementManager(id);
                if (linkTypeManager.Count > 0)
                    linkTypeList.Add(id);
            }

            m_intLinkElementTypeID = linkTypeList.ToArray();

            ArrayList tapToLinkAssignments = new ArrayList();

            // Check to see if there are elements to process
            if (tapsToProcess.Count > 0 && tapManager.Count > 0 && linkTypeList.Count > 0)
            {
                // The range tree is disposed when this block ends, so it lives only for this one
                // search.
                using (RangeTree2D rangeTree = new RangeTree2D())
                {
                    int linkCount = LoadLinkRangeTreeIndex(rangeTree, includeInactiveLinks, progress);

                    // The search runs only when at least one polyline was indexed and loading was
                    // not aborted; a false result from the search becomes an ApplicationException.
                    if (linkCount > 0 && !progress.IsAborted &&
                        !SearchForNearestLink(rangeTree, tapManager, tapsToProcess, reassignTaps, progress, out tapToLinkAssignments))
                    {
                        throw new ApplicationException();
                    }
                }
            }
            return tapToLinkAssignments;
        }

        /// <summary>
        /// Loads the specified RangeTree2D with the geometries of the links.
        /// </summary>
        /// <param name="rangeTree">The RangeTree2D to load.</param>
        /// <param name="includeInactiveLinks">Whether inactive links are loaded too.</param>
        /// <param name="progress">An IProgressIndicator.</param>
        /// <returns>The number of links loaded.</returns>
        private int LoadLinkRangeTreeIndex(RangeTree2D rangeTree, bool includeInactiveLinks, IProgressIndicator progress)
        {
            int lineCount = 0;

            //get the geometries for the link elements
            IDomainElementManager elementManager = null;
            IGeometryPolylineField topologyField = null;
            IField activeField = null;
            // Geometries and active flags of all link types are merged into shared dictionaries
            // keyed by link id.
            IHmIDToObjectDictionary linkGeometries = new HmIDToObjectHashtable(1);
            IHmIDToObjectDictionary linkIsActive = new HmIDToObjectHashtable(1);
            foreach (int elementType in m_intLinkElementTypeID)
            {
                elementManager = m_Project.DomainDataSet.DomainElementManager(elementType);
                topologyField = (IGeometryPolylineField)elementManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
                activeField = elementManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");

                IHmIDToObjectDictionary geometries = (IHmIDToObjectDictionary)topologyField.GetValues();
                IHmIDToObjectDictionaryEnumerator enumerator = geometries.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    linkGeometries.Add(enumerator.Int32Key, enumerator.Value);
                }

                // Active flags are read only when inactive links must be left out; with
                // includeInactiveLinks true this dictionary stays empty and the check below never
                // consults it.
                if (!includeInactiveLinks)
                {
                    IHmIDToObjectDictionary activeValues = (IHmIDToObjectDictionary)activeField.GetValues();
                    enumerator = activeValues.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        linkIsActive.Add(enumerator.Int32Key, enumerator.Value);
                    }
                }
            }

            progress.AddTask(TextManager.Current["initializeAssignTapsToLinksTool"]);
            progress.IncrementTask();
            progress.BeginTask(linkGeometries.Count);
            foreach (DictionaryEntry entry in linkGeometries)
            {
                progress.IncrementStep();

                // An abort stops indexing part way; the count added so far is still returned, and
                // the caller checks IsAborted before searching.
                if (progress.IsAborted)
                    break;

                int linkID = (int)entry.Key;
                // Example: with includeInactiveLinks false, a link whose flag is false is never
                // added to the tree and so can never be chosen as nearest.
                if (includeInactiveLinks || (bool)linkIsActive[linkID])
                {
                    // The link id is stored with its polyline so the searcher can report which
                    // link is closest.
                    rangeTree.AddPolyline((GeometryPoint[])entry.Value, linkID);
                    lineCount++;
                }
            }
            progress.EndTask();

            return lineCount;
        }

        /// <summary>
        /// Tap positions come from the geometry field and current links from PreProcessTapInfo,
        /// which may shrink tapsToProcess first; every remaining tap gets one nearest-polyline
        /// query.
        /// </summary>
        private bool SearchForNearestLink(RangeTree2D rangeTree, IDomainElementManager tapManager,
            HmIDCollection tapsToProcess, bool reassignTaps,
            IProgressIndicator progress, out ArrayList tapToLinkAssignments)
        {
            //get the tap geometries
            IGeometryPointField tapGeometryField = (IGeometryPointField)tapManager.DomainElementField("HMIGeometry",
                "HmiDataSetGeometry");
            IHmIDToObjectDictionary tapGeometry = (IHmIDToObjectDictionary)tapGeometryField.GetValues();

            //get all the tap's node links
            IHmIDToObjectDictionary tapNodeLinks = PreProcessTapInfo(tapManager, reassignTaps, ref tapsToProcess, progress);

            // Capacity uses the possibly narrowed tap set, since PreProcessTapInfo may have
            // replaced tapsToProcess through ref.
            tapToLinkAssignments = new ArrayList(tapsToProcess.Count);

            progress.AddTask(TextManager.Current["searchingForNearestLink"]);
            progress.IncrementTask();
            progress.BeginTask(tapsToProcess.Count);

            // The distance limit handed to every query is taken once from the tree rather than per
            // tap.
            double maxDistance = rangeTree.GetMaxDistance();

            // One searcher is reused for all taps; FindNearestLink resets it with Setup before
            // each query.
            using (ClosestPolyline2DToPointSearcher searcher = new ClosestPolyline2DToPointSearcher())
            {
                for (int i = 0; i < tapsToProcess.Count; i++)
                {
                    progress.IncrementStep();

                    if (progress.IsAborted)
                        break;

                    int tapID = tapsToProcess[i];
                    // Null when the tap has no current link.
                    object currentTapPipeID = tapNodeLinks[tapID];

                    //find the closest link
                    GeometryPoint tapPoint = (GeometryPoint)tapGeometry[tapID];
                    int closestPipeID = FindNearestLink(rangeTree, searcher, tapPoint, maxDistance);

                    // Only a positive id counts as a found link; otherwise the tap gets no entry.
                    if (closestPipeID > 0)
                    {
                        // Example: a tap on link 12 whose closest link is 12 adds nothing; if the
                        // closest is 15, an entry with 12 as old and 15 as new is added; an
                        // unassigned tap gets null as old and 15 as new.
                        if (currentTapPipeID == null || closestPipeID != (int)currentTapPipeID)
                        {
                            tapToLinkAssignments.Add(new TapAssignmentData(tapID, currentTapPipeID, closestPipeID));
                        }
                    }
                }
            }

            progress.EndTask();

            return true;
        }

        /// <summary>
        /// Configures the searcher for this point and limit, walks the tree with it, and returns
        /// the id of the closest polyline it recorded.
        /// </summary>
        private int FindNearestLink(RangeTree2D rangeTree, ClosestPolyline2DToPointSearcher searcher, GeometryPoint point, double maxDistance)
        {

            searcher.Setup(point, maxDistance);

            rangeTree.Traverse(searcher, null);

            return searcher.GetClosestPolylineFound();
        }

        /// <summary>
        /// When reassignTaps is false the caller's tapsToProcess is replaced with a new collection
        /// holding only taps whose link is null, so assigned taps are not searched; the dictionary
        /// of current links is returned either way for comparison with the found link.
        /// </summary>
        private IHmIDToObjectDictionary PreProcessTapInfo(IDomainElementManager tapManager, bool reassignTaps, ref HmIDCollection tapsToProcess, IProgressIndicator progress)
        {
            progress.AddTask(TextManager.Current["checkingTapData"]);
            progress.IncrementTask();
            progress.BeginTask(1);

            //get all the tap's node links
            IField topologyNodeLinkField = tapManager.DomainElementField("HMITopologyReferenceNodeLinkID",
                "HMIDataSetTopology");

            // Values are read for the taps in the given set only.
            IHmIDToObjectDictionary tapNodeLinks = (IHmIDToObjectDictionary)topologyNodeLinkField.GetValues(tapsToProcess);

            if (!reassignTaps)
            {
                HmIDCollection taps = new HmIDCollection(tapsToProcess.Count);
                for (int i = 0; i < tapsToProcess.Count; i++)
                {
                    int tapID = tapsToProcess[i];
                    object v = tapNodeLinks[tapID];
                    if (v == null)
                    {
                        taps.Add(tapID);
                    }
                }
                tapsToProcess = taps;
            }
            progress.EndTask();
            return tapNodeLinks;
        }

        #endregion
    }
}
