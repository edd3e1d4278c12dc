using Syrofen.Support.Support;
using System;
using System.Collections;

namespace Syrofen.Drawing
{
    //////////////////////////////////////////////////////////////////////////
    // Class:  SpatialNodeLocator
    //
    /// <summary> Locates a set of nodes using a simple spatial index.
    /// </summary>
    //////////////////////////////////////////////////////////////////////////
    public class SpatialNodeLocator
    {


        #region Private Member Data
        private double[] m_xValues;
        private double[] m_yValues;
        private int[] m_xIds;
        private int[] m_yIds;
        private Hashtable m_removedIds;
        #endregion // Private Member Data


        #region Construction and Destruction


        //////////////////////////////////////////////////////////////////////////
        // Constructor:  SpatialNodeLocator
        //
        /// <summary>  
        /// Creates an instance of a <see cref="SpatialNodeLocator"/> class.
        /// </summary>
        /// <param name="ids">The node IDs mapping of X and Y values. </param>
        /// <param name="xValues">The X values of the nodes. </param>
        /// <param name="yValues">The Y values of the nodes. </param>
        public SpatialNodeLocator(int[] ids, double[] xValues, double[] yValues)
        {
            //
            // IDMaps are not stored since the maps don't decrease in size w/
            // removals of nodes.
            //
            m_xValues = xValues;
            m_yValues = yValues;
            m_xIds = ids;
            m_yIds = (int[])ids.Clone();
            m_removedIds = new Hashtable(ids.Length);
            Array.Sort<double, int>(m_xValues, m_xIds);
            Array.Sort<double, int>(m_yValues, m_yIds);
        } // SpatialNodeLocator()
        #endregion // Construction and Destruction


        #region Properties

        //////////////////////////////////////////////////////////////////////////
        // Property:  NumNodes
        //
        /// <summary> Gets the node count.
        /// </summary>
        public int NumNodes
        {
            get
            {
                return XIDs.Length - RemovedIDs.Count;
            }
        } // NumNodes


        //////////////////////////////////////////////////////////////////////////
        // Property:  XValues
        //
        /// <summary> Gets the x values of the nodes.
        /// </summary>
        public double[] XValues
        {
            get
            {
                return m_xValues;
            }
        } // XValues


        //////////////////////////////////////////////////////////////////////////
        // Property:  YValues
        //
        /// <summary> Gets the y values of the nodes.
        /// </summary>
        public double[] YValues
        {
            get
            {
                return m_yValues;
            }
        } // YValues


        //////////////////////////////////////////////////////////////////////////
        // Property:  XIDs
        //
        /// <summary> Gets the x IDs.
        /// </summary>
        public int[] XIDs
        {
            get
            {
                return m_xIds;
            }
        } // XIDs


        //////////////////////////////////////////////////////////////////////////
        // Property:  YIDs
        //
        /// <summary> Gets the y IDs.
        /// </summary>
        public int[] YIDs
        {
            get
            {
                return m_yIds;
            }
        } // YIDs


        //////////////////////////////////////////////////////////////////////////
        // Property:  RemovedIDs
        //
        /// <summary> Gets the removed IDs.
        /// </summary>
        public Hashtable RemovedIDs
        {
            get
            {
                return m_removedIds;
            }
        } // RemovedIDs
        #endregion // Properties

        //////////////////////////////////////////////////////////////////////////
        // Method:  RemoveNode
        //
        /// <summary> Removes a node.
        /// </summary>
        /// <param name="id">The ID of the node. </param>
        public void RemoveNode(int id)
        {
            //
            // Records are flagged as removed, then ignored.  The idMaps are not
            // updated.
            //
            RemovedIDs[id] = null;
        } // RemoveNode()


        //////////////////////////////////////////////////////////////////////////
        // Method:  NodesIn
        //
        /// <summary> Produces a list of nodes contained within the domain of the
        /// spatial locator.
        /// </summary>
        /// <param name="x1"> The lower-left X coordinate of the domain. </param>
        /// <param name="y1"> The lower-left Y coordinate of the domain. </param>
        /// <param name="x2"> The upper-right X coordinate of the domain. </param>
        /// <param name="y2"> The upper-right Y coordinate of the domain. </param>
        /// <returns> A <see cref="HmIDCollection"/> of node IDs. </returns>
        public HmIDCollection NodesIn(double x1, double y1, double x2, double y2)
        {
            // Find the X values within the maximum and minimum bounds.
            //
            int index = Array.BinarySearch<double>(XValues, x1);
            int index2 = Array.BinarySearch<double>(XValues, x2);

            if ((0 > index) && (index == index2))
            {
                return new HmIDCollection();
            }
            if (0 > index)
            {
                index = Math.Abs(index) - 1;
            }
            if (0 > index2)
            {
                index2 = Math.Abs(index2) - 2;
            }

            // Load those nodes into a Hashtable.
            //
            Hashtable xIDs = new Hashtable(index2 - index + 1);
            for (int i = index; i <= index2; i++)
            {
                int j = XIDs[i];
                xIDs[j] = null;
            }

            // Find the Y values within the maximum and minimum bounds.
            //
            index = Array.BinarySearch<double>(YValues, y1);
            index2 = Array.BinarySearch<double>(YValues, y2);

            if ((0 > index) && (index == index2))
            {
                return new HmIDCollection();
            }
            if (0 > index)
            {
                index = Math.Abs(index) - 1;
            }
            if (0 > index2)
            {
                index2 = Math.Abs(index2) - 2;
            }

            // Load those hits into the result collection.
            //
            HmIDCollection resultCollection = new HmIDCollection();
            for (int i = index; i <= index2; i++)
            {
                int j = YIDs[i];
                if (xIDs.ContainsKey(j) && !RemovedIDs.ContainsKey(j))
                {
                    resultCollection.Add(j);
                }
            }

            return resultCollection;
        } // NodesIn()
    }
}
