#region using directives

using System;
using System.Collections;

using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Mixed.Geometry;
using Syrofen.Water.Forms.Support.Tools;

#endregion

namespace Syrofen.Water.Forms.Support.Tools
{
    /// <summary>
    /// This class is used to match up isolation valves with pipes using a range tree index.  It is
    /// used both when moving valves and when copy and pasting valves onto a drawing.  The range tree
    /// index can be large and expensive to store so it is not statically or dynamically maintained.
    /// It gets created, used, and discarded.
    /// </summary>
	public class IsolationValvePipeSearch
	{
		private const int ElementTypeWaterGeoIsolationValve = 71;

		// Members
		private IDomainProject				m_Project;
		private DomainElementEventChannel	m_DomainElementEventChannel;
		private int							m_intPipeElementTypeID;

        /// <summary>Default constructor.  The pipeElementTypeID value determines which element type
        /// is searched for candidate pipes.</summary>
		public IsolationValvePipeSearch(IDomainProject project, DomainElementEventChannel domainElementEventChannel, int pipeElementTypeID)
		{
            m_Project = project;
            m_DomainElementEventChannel = domainElementEventChannel;
            m_intPipeElementTypeID = pipeElementTypeID;
		}

        /// <summary>Searches through active pipes to find the nearest pipe to the isolation valve and reassigns the valve to
        /// the pipe.</summary>
        /// <param name="reassignIsoValves">Flag determines whether to process only unassigned isolation valves or all isolation valves including already assigned ones.</param>
        /// <returns>count of valves that need reassigned pipes.</returns>
        public int AssignIsolationValvesToNearestPipe(HmIDCollection isoValvesToProcess, bool reassignIsoValves, bool includeInactivePipes, IProgressIndicator progress)
        {
            // Aborting during the search still returns whatever assignments were collected before
            // the abort, but the check below then skips applying them, so the count returned can
            // be nonzero even though nothing was changed.
            ArrayList assignmentData = FindNearestPipeToIsolationValves(isoValvesToProcess, reassignIsoValves, includeInactivePipes, progress);

            // Nothing is written when the user aborted, so a cancelled run leaves every valve as
            // it was and adds no undo entry.
            if (assignmentData.Count > 0 && !progress.IsAborted)
            {
                progress.AddTask(TextManager.Current["ist.AttachingIsolationValvesTask"]);
                progress.IncrementTask();
                progress.BeginTask(1);

                // All changes go through one undoable action, so a single undo restores every
                // valve's previous pipe reference, including the null of a valve that had none.
                UndoableIsolationValveBulkAssignPipeAction modAction = new UndoableIsolationValveBulkAssignPipeAction(assignmentData, m_DomainElementEventChannel, Project);
                modAction.DoAction(Project.UndoManager);

                progress.EndTask();
            }

            // This is the number of valves whose pipe would change, not the number examined;
            // valves already on their nearest pipe are left out.
            return assignmentData.Count;
        }

        /// <returns>assignments of valves that need reassigned pipes.</returns>
        private ArrayList FindNearestPipeToIsolationValves(HmIDCollection isoValvesToProcess, bool reassignIsoValves, bool includeInactivePipes, IProgressIndicator progress)
        {
            IDomainElementManager isoManager = DataSet.DomainElementManager(ElementTypeWaterGeoIsolationValve);
            IDomainElementManager pipeManager = DataSet.DomainElementManager(PipeElementTypeID);
            ArrayList valveAssignments = new ArrayList();

            // With no valves to process, no valves in the model or no pipes, an empty list is
            // returned and no range tree is built.
            if (isoValvesToProcess.Count > 0 && isoManager.Count > 0 && pipeManager.Count > 0)
            {
                // The tree is built for this one call and disposed in the finally block, so its
                // memory is released even when loading or searching throws.
                RangeTree2D rangeTree = new RangeTree2D();

                try
                {
                    int pipesProcessed = LoadPipeRangeTreeIndex(rangeTree, includeInactivePipes, progress);

                    // When every pipe was filtered out as inactive, or the load was aborted, the
                    // search is skipped and the result stays empty.
                    if (pipesProcessed > 0 && !progress.IsAborted)
                    {
                        // The search as shown always returns true, so this exception is only
                        // reached if that method changes.
                        if (!SearchForNearestPipe(rangeTree, isoManager, isoValvesToProcess, reassignIsoValves, progress, out valveAssignments))
                        {
                            throw new System.ApplicationException();
                        }
                    }
                }
                finally
                {
                    rangeTree.Dispose();
                }
            }

            return valveAssignments;
        }

        /// <summary>Stores GeoPipe polyline geometry keyed by pipe id into the provided range tree.</summary>
        /// <returns>count of pipes stored</returns>
        private int LoadPipeRangeTreeIndex(RangeTree2D rangeTree, bool includeInactivePipes, IProgressIndicator progress)
        {
            int pipeCount = 0;
            IDomainElementManager pipeManager = DataSet.DomainElementManager(PipeElementTypeID);
            // Geometry values are polylines keyed by pipe id; the cast assumes the pipe element
            // type uses polyline geometry.
            IGeometryPolylineField pipeGeometryField = (IGeometryPolylineField)pipeManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");

            IField pipeGeometryField2 = pipeManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
            IHmIDToObjectDictionary pipeGeomValues = (IHmIDToObjectDictionary)pipeGeometryField.GetValues();
            IHmIDToObjectDictionary pipeActiveValues = null;

            // The active flags are only read when inactive pipes must be excluded, so this
            // dictionary stays null otherwise and is not touched later in that case.
            if (!includeInactivePipes)
                pipeActiveValues = (IHmIDToObjectDictionary)pipeGeometryField2.GetValues();

            progress.AddTask(TextManager.Current["ist.InitializeIsolationValveToolTask"]);
            progress.IncrementTask();
            progress.BeginTask(pipeGeomValues.Count);

            foreach (DictionaryEntry kvp in pipeGeomValues)
            {
                // The step is counted before the abort check, so the progress bar advances even on
                // the pipe where the user aborted.
                progress.IncrementStep();
                
                if (progress.IsAborted)
                    break;

                int pipeId = (int)kvp.Key;

                // The cast assumes every pipe that has geometry also has an active flag value; a
                // missing entry would fail here.
                if (!includeInactivePipes && !((bool)pipeActiveValues[pipeId]))
                    continue;

                rangeTree.AddPolyline((GeometryPoint[])kvp.Value, pipeId);
                ++pipeCount;
            }

            progress.EndTask();

            return pipeCount;
        }

        /// <summary>Matches the pipes and the provided list of isolation valves and reassigns a new pipe based on
        /// assignment of an isolation valve. </summary>
        /// <param name="rangeTree">A populated range tree containing pipe geometry keyed by pipe ids.</param>
        /// <param name="isoManager">The domain collection of isolation valve elements.</param>
        /// <param name="isoValvesToProcess">The isolation valves to be processed.</param>
        private bool SearchForNearestPipe(RangeTree2D rangeTree, IDomainElementManager isoManager,
            HmIDCollection isoValvesToProcess, bool reassignValves, IProgressIndicator progress, out ArrayList isoValvePipeAssignments)
        {
            IEditField isoRefLinkField = (IEditField)isoManager.DomainElementField("HMITopologyReferenceNodeLinkID", "HMIDataSetTopology");
            IGeometryPointField valveGeometryField = (IGeometryPointField)isoManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");            
            IHmIDToObjectDictionary isoPointValues = (IHmIDToObjectDictionary)valveGeometryField.GetValues();
            // This may replace isoValvesToProcess with a filtered list of unassigned valves, so it
            // must run before the count is used for the result capacity and the loop.
            IHmIDToObjectDictionary isoLinkRefValues = PreProcessValveInfo(isoManager, reassignValves, ref isoValvesToProcess, progress);
            isoValvePipeAssignments = new ArrayList(isoValvesToProcess.Count);
            
            progress.AddTask(TextManager.Current["ist.SearchingForNearestPipeToIsolationValvesTask"]);
            progress.IncrementTask();
            progress.BeginTask(isoValvesToProcess.Count);

            // The tree's maximum distance bounds the search, so every point still has a candidate
            // pipe within range.
            double maxDistance = rangeTree.GetMaxDistance();
            
            // One searcher is reused for every valve and set up again per point, then disposed
            // after the loop.
            using (ClosestPolyline2DToPointSearcher searcher = new ClosestPolyline2DToPointSearcher())
            {
                for (int ii = 0; ii < isoValvesToProcess.Count; ++ii)
                {
                    progress.IncrementStep();

                    if (progress.IsAborted)
                        break;

                    int valveId = isoValvesToProcess[ii];
                    // Dictionary was loaded for the full input set before filtering, so every
                    // filtered id still has an entry here.
                    object oldPipeId = isoLinkRefValues[valveId]; // might not relate to an existing pipe
                    GeometryPoint point = (GeometryPoint)isoPointValues[valveId];

                    int newPipeId = FindNearestPipe(rangeTree, searcher, point, maxDistance);
                
                    // If new assignment is different than old one, store assignment
                    // Note: Old id is null for unassigned valves.
                    if (newPipeId > 0)
                    {
                        // Unassigned valves always record a change; assigned valves only record
                        // one when the nearest pipe differs, for example old 12 and new 12 adds
                        // nothing.
                        if (oldPipeId == null || newPipeId != Convert.ToInt64(oldPipeId))
                        {
                            isoValvePipeAssignments.Add(new IsoValveAssignmentData(valveId, oldPipeId, newPipeId));
                        }
                    }
                }
            }

            progress.EndTask();
            return true;
        }
        
        /// <summary>Finds pipe Id of nearest pipe to the provided point within the provided range tree.</summary>
        private int FindNearestPipe(RangeTree2D rangeTree, ClosestPolyline2DToPointSearcher searcher, GeometryPoint point, double maxDistance)
        {
            // Setup clears the previous result and sets the point before traversal, which lets one
            // searcher serve many points.
            searcher.Setup(point, maxDistance);
            rangeTree.Traverse(searcher, null);

            return searcher.GetClosestPolylineFound();
        }

        /// <summary>Culls unassigned isolation valves from the data set and returns a valve id keyed collection
        /// of isolation valve link references.</summary>
        /// <remark>An optimization of field query actions could be made by making a single
        /// call to retrieve link id values for the field rather than 1 call to reassignedField.GetValue and
        /// forms now assume that the field query and value are both small and relatively inexpensive.  However, 
        /// because the set is bistate (stored with SetValue but then retrieved as GetValue) there is no simple,
        /// fast way to convert what SetValue stores to a native c# value.</remark>
        private IHmIDToObjectDictionary PreProcessValveInfo(IDomainElementManager isoManager, bool reassignValves, ref HmIDCollection isoValvesToProcess, IProgressIndicator progress)
        {
            progress.AddTask(TextManager.Current["ist.CheckingIsolationValveDataTask"]);
            progress.IncrementTask();
            progress.BeginTask(1);
            
            IField isoRefLinkField = isoManager.DomainElementField(
                "HMITopologyReferenceNodeLinkID", "HMIDataSetTopology");
            // Values are read only for the valves passed in, keyed by valve id, and null marks a
            // valve with no link reference.
            IHmIDToObjectDictionary isoLinkRefValues = (IHmIDToObjectDictionary)isoRefLinkField.GetValues(isoValvesToProcess);           

            // When reassignment is off, only valves with a null reference are kept, so already
            // assigned valves are never moved.
            if (!reassignValves)
            {
                HmIDCollection filteredValves = new HmIDCollection(isoValvesToProcess.Count);

                for (int ii = 0; ii < isoValvesToProcess.Count; ++ii)
                {
                    int valveId = isoValvesToProcess[ii];
                    object int64RefLinkId = isoLinkRefValues[valveId];

                    if (int64RefLinkId == null)
                    {
                        filteredValves.Add(valveId); // unassigned, so add to list to process
                    }
                }

                // The caller's collection is replaced through ref; the original list is not
                // changed.
                isoValvesToProcess = filteredValves;
            }

            progress.EndTask();
            
            return isoLinkRefValues;
        }

        private IDomainProject Project
        {
            get { return m_Project; }
        }

        private IDomainDataSet DataSet
        {
            get { return Project.DomainDataSet; }
        }
        
        private int PipeElementTypeID
        {
            get { return m_intPipeElementTypeID; }
        }
	}

    /// <summary>
    /// Serializable so the undo data can be stored with the undo action. OldPipeID is an object
    /// because it is null for a valve that had no pipe.
    /// </summary>
    [Serializable()] 
    public class IsoValveAssignmentData
    {
        private int m_ElementID;
        private object m_OldPipeID;
        private int m_NewPipeID;

        public IsoValveAssignmentData(int elementID, object oldPipeID, int newPipeID)
        {
            m_ElementID = elementID;
            m_OldPipeID = oldPipeID;
            m_NewPipeID = newPipeID;
        }

        public int ElementID { get { return m_ElementID; } }
        public object OldPipeID { get { return m_OldPipeID; } }
        public int NewPipeID { get { return m_NewPipeID; } }
    }
}
