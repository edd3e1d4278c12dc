using System;

namespace Syrofen.Drawing.Control.EditorModel.Support.Tools
{
	/// <summary>
	/// Base Data holder class for MergeNodesInCloseProximity Control Element
	/// </summary>
	public class MergeNodesInCloseProximityDomain
	{
        #region Instance Variables
        /// <summary>
        /// Default radius of 1. No range check, so zero or negative values are stored unchanged.
        /// </summary>
        double m_Tolerance = 1;
        int m_nodeIdToPreserve = 0;

        #endregion Instance Variables


        #region Constructor
        /// <summary>
        /// Last experienced user preference for Node between the list 
        /// of nodes selected for merge around a certain tolerance around the 
        /// passed X and Y coordinate
        /// </summary>
        /// <param name="initialNodeToPreserve">Last experienced Node to Preserve</param>
        public MergeNodesInCloseProximityDomain(int initialNodeToPreserve)
        {
            m_nodeIdToPreserve = initialNodeToPreserve;
        }
        #endregion Constructor


        #region Public Properties
        /// <summary>
        /// Tolerance value for the user can decide
        /// to consider any node within certain radius
        /// around the pipe to be considered for merge
        /// </summary>
        public double Tolerance
        {
            get { return m_Tolerance; }
            set { m_Tolerance = value; }
        }
        /// <summary>
        /// Last experienced Preference by the user
        /// for Nodes between nodes selected that are
        /// within given tolerance around a perticular Pipe
        /// </summary>
        public int NodeIdToPreserve
        {
            get { return m_nodeIdToPreserve; }
            set
            {
                // Raises the event only on a real change. Setting the same id again is silent.
                if(value != m_nodeIdToPreserve)
                {
                m_nodeIdToPreserve = value;
                    OnNodeIdToPreserveChanged(EventArgs.Empty);
            }
        }
        }
        #endregion Public Properties

        public event EventHandler NodeIdToPreserveChanged;

        protected void OnNodeIdToPreserveChanged(EventArgs e)
        {
            // With no subscribers the change is just stored. The handler field is read twice, so
            // this check and call are not atomic with respect to unsubscription.
            if (NodeIdToPreserveChanged == null)
                return;

            NodeIdToPreserveChanged(this, e);
        }

	}
}
