/*
 * Holds flushing settings for a run: the desired target pipes and nodes, the active flushing event
 * IDs, categories keyed by event and collection index, and running maximum counts. The target
 * collections are stored as passed to their setters. They must be set before
 * MaximumTargetPipeCount or MaximumTargetNodesCount is read, since both read Count from them.
 * MaximumStatusChangeCount starts at zero and grows with each AddBoundaryValveCount call.
 */
using System;
using Syrofen.Support.Support;
using System.Collections;
using System.Globalization;      // for CultureInfo

namespace Syrofen.Calculations.Pressure.NumericalEngine 
{
	public class FlushingInfo
	{
		private System.Collections.Hashtable m_flushingIsUnidirectionalFlags;
        /// <summary>
        /// Keys are strings built by GetKeyStringFor from an event ID and a collection index.
        /// </summary>
        private System.Collections.Hashtable m_flushingCategories;
        private Syrofen.Support.Support.HmIDCollection m_activeFlushingEventIDs;
        private Syrofen.Support.Support.HmIDCollection m_desiredTargetPipes;
        private Syrofen.Support.Support.HmIDCollection m_desiredTargetNodes;
        private int m_maximumFlowingNodeCount;
        private int m_maximumStatusChangeCount;

        public FlushingInfo()
        {
            // Target pipes and target nodes stay null until their setters run.
            m_desiredTargetPipes = null;
            m_maximumFlowingNodeCount = 0;
            m_maximumStatusChangeCount = 0;
            m_activeFlushingEventIDs = new Syrofen.Support.Support.HmIDCollection();
            m_flushingIsUnidirectionalFlags = new System.Collections.Hashtable();
            m_flushingCategories = new System.Collections.Hashtable();
        }

        public void SetDesiredTargetPipes(Syrofen.Support.Support.HmIDCollection desiredTargetPipes)
        {
            m_desiredTargetPipes = desiredTargetPipes;
        }

        public void SetDesiredTargetNodes(Syrofen.Support.Support.HmIDCollection desiredTargetNodes)
        {
            m_desiredTargetNodes = desiredTargetNodes;
        }

        public int GetFlushingCategory(int flushingEventID, int flushingEventCollectionIndex)
        {
            // A missing key returns null from the Hashtable, and Convert.ToInt32 turns null into
            // 0. An unknown event and index pair therefore reads as category 0.
            return Convert.ToInt32(m_flushingCategories[GetKeyStringFor(flushingEventID, flushingEventCollectionIndex)]);
        }

        public void AddBoundaryValveCount(int boundaryValveCount)
        {
            // Accumulates across calls: adding 3 and then 4 leaves the maximum at 7. The unary
            // plus has no effect.
            m_maximumStatusChangeCount += +boundaryValveCount;
        }

        private string GetKeyStringFor(int flushingEventID, int flushingEventCollectionIndex)
        {
            // The invariant culture keeps keys identical on every locale. The separator keeps
            // pairs apart: event 12 with index 3 gives "12_3", while event 1 with index 23 gives
            // "1_23".
            return flushingEventID.ToString(CultureInfo.InvariantCulture) + "_" + 
                flushingEventCollectionIndex.ToString(CultureInfo.InvariantCulture);
        }

        public int FlushingEventCount
        {
            get {return m_activeFlushingEventIDs.Count;}
        }

        public int MaximumFlowingNodeCount
        {
            get {return m_maximumFlowingNodeCount;}
        }

        public int MaximumStatusChangeCount
        {
            get { return m_maximumStatusChangeCount; }
        }

        public int MaximumTargetPipeCount
        {
            // Throws NullReferenceException if SetDesiredTargetPipes has not been called or was
            // given null. MaximumTargetNodesCount below behaves the same way with
            // SetDesiredTargetNodes.
            get { return m_desiredTargetPipes.Count; }
        }

        public int MaximumTargetNodesCount
        {
            get { return m_desiredTargetNodes.Count; }
        }

        public Syrofen.Support.Support.HmIDCollection FlushingEventIDs
        {
            get { return m_activeFlushingEventIDs; }
        }
        public Syrofen.Support.Support.HmIDCollection DesiredTargetPipeIDs
        {
            get { return m_desiredTargetPipes; }
        }

        public Syrofen.Support.Support.HmIDCollection DesiredTargetNodeIDs
        {
            get { return m_desiredTargetNodes; }
        }
	}
}
