/*
 * Tracks which attached links flow into this node and which flow out of it, and sets the node's
 * rotation from one chosen outgoing link. AddAttachedLink files each link by whether this node is
 * its start (downstream) or its stop (upstream), and RemoveAttachedLink takes it out again; both
 * then recompute the angle through UpdateAngle. Setting Angle also re-centers attached decoration
 * children on the node. ReverseDirectedNode swaps the two lists, and Read accepts three storage
 * layouts selected by version number.
 */
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using System;

namespace Syrofen.Drawing
{
    /// <summary>
    /// This class represents a node with a direction.  This type of
    /// node has upstream and downstream attached links.  If
    /// there are upstream and downstream links there is no difference
    /// between this node type and a regular node.  However, if this
    /// node has either only upstream or only downstream links, then
    /// this node is forced to be the node in the direction of the
    /// only direction that a link is attached.  The user can also
    /// reverse the direction of flow through a node if applicable.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class DirectedNodeDrawingObject : NodeDrawingObject, IDirectedNodeDrawingObject
    {
        #region Class Data (8)

        #region Protected Fields (3)

        /// <summary>
        /// ID of the link whose direction sets the node's angle. It counts only while it is
        /// positive and present in one of the two lists (see IsDownstreamSet).
        /// </summary>
        protected int m_currentDownstreamLinkId;
        /// <summary>
        /// IDs of attached links whose stop node is this node.
        /// </summary>
        protected Int32Collection m_upstreamLinkIds = new Int32Collection(1);
        /// <summary>
        /// IDs of attached links whose start node is this node. The DownstreamLinkID setter and
        /// ReverseDirectedNode treat index 0 as the preferred entry.
        /// </summary>
        protected Int32Collection m_downstreamLinkIds = new Int32Collection(1);

        #endregion Protected Fields

        #endregion Class Data

        #region Public Constructors (1)

        public DirectedNodeDrawingObject(int id, LayerDefinition layerDefinition)
            : base(id, layerDefinition)
        { }

        #endregion Public Constructors

        #region Internal Constructors (1)

        internal DirectedNodeDrawingObject(LayerDefinition layerDefinition)
            : base(layerDefinition)
        { }

        #endregion Internal Constructors

        #region Public Properties (3)

        /// <summary>
        /// Gets or sets the rotation angle of the node.
        /// </summary>
        public virtual double Angle
        {
            get
            {
                return GetTableModule().GetRotationAt(ID);
            }
            set
            {
                // The rotation is stored first so that the decorations re-rotated below read the
                // new angle.
                GetTableModule().SetRotationAt(ID, value);
                foreach (IDrawingObject drawObj in DrawingObjects)
                {
                    IControlledElementDecorationDrawingObject elementDecorationDrawingObject = drawObj as IControlledElementDecorationDrawingObject;
                    if (elementDecorationDrawingObject != null)
                    {
                        // Each child that is a controlled-element decoration is re-centered and
                        // re-rotated on this node.
                        elementDecorationDrawingObject.CenterAndRotateOnPointDrawingObject(this);
                    }
                }
            }
        }

        public bool HasUpstreamLinks
        {
            get
            {
                return (UpstreamLinkIDs.Count > 0);
            }
        }

        public bool HasDownstreamLinks
        {
            get
            {
                return (DownstreamLinkIDs.Count > 0);
            }
        }

        public virtual void UpdateAngle()
        {
            // Uses the current downstream link's geometry when one is set; otherwise resets the
            // rotation to 0.
            if (IsDownstreamSet)
            {
                UpdateAngle(m_currentDownstreamLinkId);
            }
            else
            {
                Angle = 0;
            }
        }

        public int DownstreamLinkID
        {
            get
            {
                // Returns 0 when the stored ID is no longer valid, for example after that link has
                // been removed.
                if (!IsDownstreamSet)
                    return 0;
                return m_currentDownstreamLinkId;
            }
            set
            {
                // Zero or a negative value clears every downstream ID. The value is still stored
                // below, so IsDownstreamSet turns false and the angle resets to 0.
                if (value <= 0)
                {
                    DownstreamLinkIDs.Clear();
                }
                else
                {
                    // A known ID is swapped to the front: with [5, 7, 9] and value 9, the list
                    // becomes [9, 7, 5].
                    if (DownstreamLinkIDs.Contains(value))
                    {
                        int firstId = DownstreamLinkIDs[0];
                        int regIndex = DownstreamLinkIDs.IndexOf(value);
                        DownstreamLinkIDs[regIndex] = firstId;
                        DownstreamLinkIDs[0] = value;
                    }
                    else
                    {
                        // An unknown ID is appended unless it is an upstream link. An upstream ID
                        // is only made current, and IsDownstreamSet still accepts it because it
                        // checks both lists.
                        if(!UpstreamLinkIDs.Contains(value))
                        {
                            DownstreamLinkIDs.Add(value);
                        }
                    }
                }
                m_currentDownstreamLinkId = value;
                UpdateAngle();
            }
        }

        #endregion Public Properties

        #region Public Methods (5)

        /// <summary>
        /// Reverses the flow direction of the node.
        /// </summary>
        public void ReverseDirectedNode()
        {
            // Swaps the list references, so former upstream links become downstream and vice
            // versa.
            Int32Collection tempDownstreamIDs = DownstreamLinkIDs;
            DownstreamLinkIDs = UpstreamLinkIDs;
            UpstreamLinkIDs = tempDownstreamIDs;
            // The first new downstream link becomes current. If there is none, the old ID is kept,
            // and it stays valid under IsDownstreamSet because it now sits in the other list.
            if (DownstreamLinkIDs.Count > 0)
                m_currentDownstreamLinkId = DownstreamLinkIDs[0];
        }

        /// <summary>
        /// Add an attached link to this drawing object.
        /// </summary>
        /// <param name="linkDrawingObject">Drawing object to add.</param>
        public override void AddAttachedLink(ILinkDrawingObject linkDrawingObject)
        {
            // The base bookkeeping runs first; UpdateAngle at the end finds the current link
            // through GetAttachedLinks.
            base.AddAttachedLink(linkDrawingObject);
            // A link that starts here is filed as downstream, and it becomes current only if no
            // valid current link exists. Because the stop-node test sits in the else branch, a
            // link that both starts and ends here is filed only as downstream.
            if (linkDrawingObject.StartNode != null && linkDrawingObject.StartNode.ID == ID)
            {
                if (!IsDownstreamSet)
                {
                    m_currentDownstreamLinkId = linkDrawingObject.ID;
                }
                DownstreamLinkIDs.Add(linkDrawingObject.ID);
            }
            else if (linkDrawingObject.StopNode != null && linkDrawingObject.StopNode.ID == ID)
            {
                // A link that ends here is filed as upstream. A link touching neither end is
                // attached by the base but filed in neither list.
                UpstreamLinkIDs.Add(linkDrawingObject.ID);
            }
            UpdateAngle();
        }

        public override void RemoveAttachedLink(ILinkDrawingObject linkDrawingObject)
        {
            base.RemoveAttachedLink(linkDrawingObject);
            RemoveLinkFromUpstreamOrDownstreamCollections(linkDrawingObject);
            // If the removed link was the current one, IsDownstreamSet becomes false and the angle
            // resets to 0.
            UpdateAngle();
        }

        public override bool Equals(object obj)
        {
            if (!(obj is DirectedNodeDrawingObject))
            {
                return false;
            }
            return this == (DirectedNodeDrawingObject)obj;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override object Clone()
        {
            // The clone shares the ID and layer and gets its own copies of both ID lists, so later
            // list changes on one object do not affect the other. m_linkEndElementData is
            // assigned, not cloned.
            DirectedNodeDrawingObject cloned = new DirectedNodeDrawingObject(ID, m_layerDefinition);
            cloned.m_linkEndElementData = m_linkEndElementData;
            cloned.m_upstreamLinkIds = (Int32Collection)UpstreamLinkIDs.Clone();
            cloned.m_downstreamLinkIds = (Int32Collection)DownstreamLinkIDs.Clone();
            cloned.m_currentDownstreamLinkId = m_currentDownstreamLinkId;
            return cloned;
        }

        /// <summary>
        /// Copy data from another drawing object
        /// </summary>
        /// <param name="drawingObject"></param>
        public override void CopyDataFromDrawingObject(IDrawingObject drawingObject)
        {
            // Copies the same fields as Clone, but only when the source is a
            // DirectedNodeDrawingObject.
            base.CopyDataFromDrawingObject(drawingObject);
            DirectedNodeDrawingObject directedNode = drawingObject as DirectedNodeDrawingObject;
            if(directedNode != null)
            {
                m_linkEndElementData = directedNode.m_linkEndElementData;
                m_upstreamLinkIds = (Int32Collection)directedNode.UpstreamLinkIDs.Clone();
                m_downstreamLinkIds = (Int32Collection)directedNode.DownstreamLinkIDs.Clone();
                m_currentDownstreamLinkId = directedNode.m_currentDownstreamLinkId;
            }
        }

        public override void Read(IStorageReadStream astream, Int32 aiVersion)
        {
            base.Read(astream, aiVersion);
            IStorageBinaryReadStream sBinaryStream = astream as IStorageBinaryReadStream;
            // Versions 10 through 17 store one upstream ID and one downstream ID, where 0 or less
            // means none. In every layout, IDs are appended to whatever the lists already hold.
            if (aiVersion >= 10 && aiVersion < 18)
            {
                Int32 upstream = sBinaryStream.ReadInt();
                if (upstream > 0)
                {
                    m_upstreamLinkIds.Add(upstream);
                }
                Int32 downstream = sBinaryStream.ReadInt();
                if (downstream > 0)
                {
                    m_downstreamLinkIds.Add(downstream);
                }
            }
            else if (aiVersion >= 18)
            {
                // From version 18 onward, each list is stored as a count followed by that many
                // IDs.
                Int32 numUpstream = sBinaryStream.ReadInt();
                for (int i = 0; i < numUpstream; i++)
                {
                    m_upstreamLinkIds.Add(sBinaryStream.ReadInt());
                }
                Int32 numDownstream = sBinaryStream.ReadInt();
                for (int i = 0; i < numDownstream; i++)
                {
                    m_downstreamLinkIds.Add(sBinaryStream.ReadInt());
                }
            }
            // The current downstream ID is stored from version 24 onward; older data leaves the
            // field as it was.
            if (aiVersion >= 24)
            {
                m_currentDownstreamLinkId = sBinaryStream.ReadInt();
            }
        }

        public override void Write(IStorageWriteStream astream)
        {
            // Always writes the newest layout (the counts, the IDs, then the current ID), which
            // Read's version 18 and 24 branches consume.
            base.Write(astream);

            IStorageBinaryWriteStream sBinaryStream = astream as IStorageBinaryWriteStream;
            sBinaryStream.Write(m_upstreamLinkIds.Count);
            for (int i = 0; i < m_upstreamLinkIds.Count; i++)
            {
                sBinaryStream.Write(m_upstreamLinkIds[i]);
            }
            sBinaryStream.Write(m_downstreamLinkIds.Count);
            for (int i = 0; i < m_downstreamLinkIds.Count; i++)
            {
                sBinaryStream.Write(m_downstreamLinkIds[i]);
            }
            sBinaryStream.Write(m_currentDownstreamLinkId);
        }

        #endregion Public Methods

        #region Public Overridden Virtual Methods (1)

        public override DrawingObjectType StorageType
        {
            get { return DrawingObjectType.DirectedNodeDrawingObject; }
        }

        #endregion Public Overridden Virtual Methods

        #region Operators (2)
        static public bool operator ==(DirectedNodeDrawingObject lhs, DirectedNodeDrawingObject rhs)
        {
            if ((object)lhs == null || (object)rhs == null)
            {
                if ((object)lhs == null && (object)rhs == null)  //Both null;
                    return true;
                return false;
            }
            // Casting rhs to PointDrawingObject means overload resolution no longer matches this
            // operator. Equality is therefore decided at the PointDrawingObject level instead of
            // recursing here.
            return lhs == (PointDrawingObject)rhs;
        }
        static public bool operator !=(DirectedNodeDrawingObject lhs, DirectedNodeDrawingObject rhs)
        {
            return !(lhs == rhs);
        }
        #endregion Operators

        #region Protected Methods (4)

        /// <summary>
        /// Update the angle of this node based on the angle 
        /// of the link with ID 'id'.
        /// </summary>
        /// <param name="id">ID of link drawing object.</param>
        protected void UpdateAngle(int id)
        {
            // If no attached link has this ID, the angle is left unchanged.
            ILinkDrawingObject ldrawObj = GetAttachedLink(id);
            if (ldrawObj == null)
            {
                return;
            }
            UpdateAngle(ldrawObj);
        }

        /// <summary>
        /// The angle always points from this node into the link: the first segment (point 0 to 1)
        /// when the node is the start, and the last segment reversed when it is the stop. Both
        /// checks run, so a link that starts and ends here takes the stop-end angle. The link needs
        /// at least two points, and an end node that is not an IDirectedNodeDrawingObject is not
        /// matched.
        /// </summary>
        protected virtual void UpdateAngle(ILinkDrawingObject linkDrawingObject)
        {
            GeometryPoint[] linkPoints = linkDrawingObject.Points;
            IDirectedNodeDrawingObject ndrawObj = linkDrawingObject.StartNode as IDirectedNodeDrawingObject;
            if (ndrawObj != null && ndrawObj.ID == ID)
            {
                double angle = MathLibrary.CalculateAngleOfLine(linkPoints[0], linkPoints[1]);
                Angle = angle;
            }

            ndrawObj = linkDrawingObject.StopNode as IDirectedNodeDrawingObject;
            if (ndrawObj != null && ndrawObj.ID == ID)
            {
                double angle = MathLibrary.CalculateAngleOfLine(linkPoints[linkPoints.Length - 1], linkPoints[linkPoints.Length - 2]);
                Angle = angle;
            }
        }

        /// <summary>
        /// Get the attached link drawing object with 'id'.
        /// </summary>
        /// <param name="id">ID of the link drawing object.</param>
        /// <returns>The link drawing object with 'id'.</returns>
        protected ILinkDrawingObject GetAttachedLink(int id)
        {
            // Linear search; returns null when there are no attached links or none has this ID.
            ILinkDrawingObject[] linkDrawingObjects = GetAttachedLinks();
            if (linkDrawingObjects == null)
            {
                return null;
            }
            foreach (ILinkDrawingObject ldrawObj in linkDrawingObjects)
            {
                if (ldrawObj.ID == id)
                {
                    return ldrawObj;
                }
            }
            return null;
        }

        #endregion Protected Methods

        #region Private Methods (1)

        private void RemoveLinkFromUpstreamOrDownstreamCollections(ILinkDrawingObject linkDrawingObject)
        {
            // The upstream list is checked first and the method stops there, so an ID present in
            // both lists loses only its upstream entry.
            int attachedLinkID = linkDrawingObject.ID;
            if (UpstreamLinkIDs.Contains(attachedLinkID))
            {
                UpstreamLinkIDs.Remove(attachedLinkID);
                return;
            }
            if (DownstreamLinkIDs.Contains(attachedLinkID))
            {
                DownstreamLinkIDs.Remove(attachedLinkID);
            }
        }

        #endregion Private Methods

        #region Protected Properties (3)

        /// <summary>
        /// Gets or sets the IDs of attached upstream link drawing objects.
        /// </summary>
        protected Int32Collection UpstreamLinkIDs
        {
            get { return m_upstreamLinkIds; }
            set { m_upstreamLinkIds = value; }
        }

        /// <summary>
        /// Gets or sets the IDs of attached downstream link drawing objects.
        /// </summary>
        protected Int32Collection DownstreamLinkIDs
        {
            get { return m_downstreamLinkIds; }
            set { m_downstreamLinkIds = value; }
        }

        /// <summary>
        /// Gets a value indicating if the downstream link has been specified.
        /// </summary>
        protected bool IsDownstreamSet
        {
            get
            {
                // True only for a positive ID that still appears in either list, so an ID left
                // behind after a removal or a clear counts as unset.
                return ((m_currentDownstreamLinkId > 0) &&
                    (m_upstreamLinkIds.Contains(m_currentDownstreamLinkId) ||
                    m_downstreamLinkIds.Contains(m_currentDownstreamLinkId)));
            }
        }


        #endregion Protected Properties
    }
}
