/*
 * Holds edits to a named topology as command objects, without applying them. Each edit is
 * validated in its constructor and then read back through properties. ECTopoPostingOperation
 * implements IECInstance, so any operation can go where an EC instance is expected. Most of its
 * members return fixed values or throw. ECTopoGraphPostingOperation adds an extents geometry,
 * lists of deleted node, edge and face ids, and maps for added ids; each node, edge, face and
 * linear-geometry edit inherits these. Callers fill those collections through the getters after
 * construction. ECTopoRelationUpdatePostingOperation and
 * ECTopoElementRelationDeletePostingOperation carry no extents, and only record element ids tied
 * to a topology name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Collections;
using Bentley.Ogc.Geometry;

namespace Bentley.EngineeringContent.TopologyPosting
{
    /// <summary>
    /// This is the original clas of all ECTopologyPostingOperations. This class is treated as an ECInstance. 
    /// </summary>
    public abstract class ECTopoPostingOperation : IECInstance
    {
        private ECPropertyValueChangedHandler m_propertyValueChanged;
        public void OnECPropertyValueChanged(IECPropertyValue val)
        {
            ECPropertyValueChangedHandler temp = m_propertyValueChanged;
        }

        private ECArrayCountChangedHandler m_arrayCountChanged;
        public void OnECArrayCountChanged(IECArrayValue arrayVal)
        {
            ECArrayCountChangedHandler temp = m_arrayCountChanged;
        }

        private ECReferenceObjectChangedHandler m_referenceObjectChanged;
        public void OnECReferenceObjectChanged()
        {
            ECReferenceObjectChangedHandler temp = m_referenceObjectChanged;
        }

        /// <summary>
        /// Subscriptions are combined into m_propertyValueChanged. Synchronized makes each accessor
        /// lock on this instance, so add and remove calls from several threads on one operation do
        /// not lose each other's handlers.
        /// </summary>
        public event ECPropertyValueChangedHandler ECPropertyValueChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_propertyValueChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_propertyValueChanged -= value; }
        }

        /// <summary>
        /// Uses the same locked add and remove pattern as ECPropertyValueChanged, backed by
        /// m_arrayCountChanged.
        /// </summary>
        public event ECArrayCountChangedHandler ECArrayCountChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_arrayCountChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_arrayCountChanged -= value; }
        }

        /// <summary>
        /// Uses the same locked add and remove pattern, backed by m_referenceObjectChanged.
        /// </summary>
        public event ECReferenceObjectChangedHandler ECReferenceObjectChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_referenceObjectChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_referenceObjectChanged -= value; }
        }

        /// <summary>
        /// Only derived constructors write this field, because TopologyName has no setter. It
        /// starts empty. ECTopoElementRelationDeletePostingOperation stores its argument without
        /// checking it, so the value can be null there.
        /// </summary>
        protected string m_topologyName = string.Empty;
        public string TopologyName
        {
            get { return m_topologyName; }
        }
        /// <summary>
        /// Class is treated as iecinstance
        /// </summary>
        public abstract void Dump(TextWriter writer, string prefix);
        
        public IECRelationshipInstanceCollection GetRelationshipInstances()
        {
            throw new Exception("ECTopoPostingOperation::GetRelationshipInstances The method or operation is not implemented.");
        }

        IECPropertyValue IECValueContainer.this[string s]
        {
            get { return (IECPropertyValue)null; }
        }
        IEnumerator<IECPropertyValue> IECValueContainer.GetEnumerator(bool includeAll)
        {
            ArrayList list = new ArrayList();
            return list.GetEnumerator() as IEnumerator<IECPropertyValue>;
        }
        public void RemoveValue(IECPropertyValue propertyValue)
        {
            throw new Exception("ECTopoPostingOperation::RemoveValue The method or operation is not implemented.");
        }
        IEnumerator<IECPropertyValue> IEnumerable<IECPropertyValue>.GetEnumerator()
        {
            throw new Exception("ECTopoPostingOperation::Members The method or operation is not implemented.");
        }

        public object Clone()
        {
            return null;
        }

        public IReadAndRemoveNamedValues<object> ExtendedData
        {
            get 
            {
                return null;
            }
        }
        public void ClearInstanceChangedEvents()
        {
        }
        /// <summary>
        /// The flag is ignored. Both overloads enumerate a new empty ArrayList, so enumerating an
        /// operation as a plain IEnumerable yields no items.
        /// </summary>
        public IEnumerator GetEnumerator(bool b)
        {
            return GetEnumerator();
        }
        public IEnumerator GetEnumerator()
        {
            return new ArrayList().GetEnumerator();
        }

        public IAddAndSetNamedValues<object> ExtendedDataValueSetter
        {
            get { throw new NotImplementedException("ECTopoPostingOperation::ExtendedDataValueSetter"); }
        }
        public string GetAsString(string accessString)
        {
            return string.Empty;
        }
        public IECPropertyValue FindPropertyValue(string accessString, bool b1, bool b2, bool b3)
        {
            return null;
        }
        public IECPropertyValue GetPropertyValue(string accessString)
        {
            throw new NotImplementedException();
        }
        public void SetAsString(string accessString, string theValue)
        {
            throw new NotImplementedException("ECTopoPostingOperation::SetAsString");
        }
        public IECClass ClassDefinition
        {
            get { return null; } //As catch clauses cannot throw exception can we return null
            set { throw new NotImplementedException("ECTopoPostingOperation::ClassDefinition"); }
        }
        public object ReferenceObject
        {
            get { return null; } //As catch clauses cannot throw exception can we return null
            set { }
        }
        public string InstanceId
        {
            get
            {
                return null;
            }
            set { }
        }
        /// <summary>
        /// The getter reports true whatever is assigned, because the setter discards its value.
        /// </summary>
        public bool IsReadOnly
        {
            get { return true; }
            set { }
        }
        public bool ContainsValues
        {
            get { return true; }
        }
        public IECNamed Enabler
        {
            get
            {
                return null;
            }
            set { }
        }

        #region Implicit Constructor
        /// <summary>
        /// Needs implicit constructor to be called 
        /// </summary>
        protected ECTopoPostingOperation() { }
        #endregion
    }

    /// <summary>
    /// Base for edits that touch nodes, edges or faces inside an area. It holds the extents plus
    /// collections that callers fill with deleted ids, associated feature ids and maps from EC ids
    /// to database ids for added elements.
    /// </summary>
    public class ECTopoGraphPostingOperation : ECTopoPostingOperation
    {
        /// <summary>
        /// Extents area of the edit. The validating constructor requires both corners, LowerLeft
        /// and UpperRight, to be non-null. The single-argument constructor stores whatever it is
        /// given.
        /// </summary>
        private IOgcGeometry m_extents;
        /// <summary>
        /// Each deletion list starts empty and is handed out by reference from its property, so a
        /// caller records deleted ids by calling Add on the returned list.
        /// </summary>
        private IList m_deletedNodeIds;
        private IList m_deletedEdgeIds;
        private IList m_deletedFaceIds;
        private IList m_assocFeatureIds;

        //For Add Nodes, edges and faces maps ec identifier to db identifier
        private IDictionary m_addedNodeIdKeyMap;
        private IDictionary m_addedEdgeIdKeyMap;
        private IDictionary m_addedFaceIdKeyMap;

        /// <summary>
        /// Checks run in order, so a null or empty topoName raises ArgumentNullException before the
        /// geometry is inspected. Every derived graph edit passes through here first, so its own
        /// argument checks run only after the name and extents pass.
        /// </summary>
        public ECTopoGraphPostingOperation(string topoName, IOgcGeometry geometry)
        {
            // verify parms
            if (topoName == null || topoName.Length == 0) { throw new ArgumentNullException("topoName"); }
            if (geometry == null) { throw new ArgumentNullException("geometry"); }
            if (geometry.LowerLeft == null) { throw new ArgumentNullException("geometry.LowerLeft"); }
            if (geometry.UpperRight == null) { throw new ArgumentNullException("geometry.UpperRight"); }

            m_extents = geometry;
            m_topologyName = topoName;

            // Hashtable keys must be non-null and unique. Adding the same EC id twice to one map
            // throws ArgumentException.
            m_addedNodeIdKeyMap = new Hashtable();
            m_addedEdgeIdKeyMap = new Hashtable();
            m_addedFaceIdKeyMap = new Hashtable();

            m_deletedEdgeIds = new ArrayList();
            m_deletedFaceIds = new ArrayList();
            m_deletedNodeIds = new ArrayList();
            // Only this constructor creates the associated-feature list.
            m_assocFeatureIds = new ArrayList();
        }
        /// <summary>
        /// Performs no checks. The topology name stays empty, and AssocFeatureIds is null until a
        /// caller assigns it through the setter.
        /// </summary>
        public ECTopoGraphPostingOperation(IOgcGeometry extents) 
        {
            this.m_extents = extents;

            m_addedNodeIdKeyMap = new Hashtable();
            m_addedEdgeIdKeyMap = new Hashtable();
            m_addedFaceIdKeyMap = new Hashtable();

            m_deletedEdgeIds = new ArrayList();
            m_deletedFaceIds = new ArrayList();
            m_deletedNodeIds = new ArrayList();
        }

        public IOgcGeometry Extents { get { return m_extents; } }
        /// <summary>
        /// The setter replaces the whole list reference rather than copying entries into the
        /// existing list.
        /// </summary>
        public IList AssocFeatureIds { get { return m_assocFeatureIds; } set { m_assocFeatureIds = value; } }
        public IList DeletedNodeIds { get { return m_deletedNodeIds; } }
        public IList DeletedFaceIds { get { return m_deletedFaceIds; } }
        public IList DeletedEdgeIds { get { return m_deletedEdgeIds; } }
        public IDictionary AddedNodeIdKeyMap { get { return m_addedNodeIdKeyMap; } }
        public IDictionary AddedEdgeIdKeyMap { get { return m_addedEdgeIdKeyMap; } }
        public IDictionary AddedFaceIdKeyMap { get { return m_addedFaceIdKeyMap; } }
        public override void Dump(TextWriter writer, string prefix)
        {

        }
    }

    /// <summary>
    /// Adds an edge between two existing node ids. The curve must have at least one segment, so a
    /// curve with zero segments is refused before anything is stored.
    /// </summary>
    public class ECTopoEdgeAddPostingOperation : ECTopoGraphPostingOperation
    {
        private IOgcCurve m_edgeGeometry;
        private string m_startNode = string.Empty;
        private string m_endNode = string.Empty;

        public ECTopoEdgeAddPostingOperation(string topoName, IOgcGeometry extentGeom, string startNode, string endNode, IOgcCurve edgeGeom)
            : base(topoName, extentGeom)
        {
            // verify parms
            if (startNode == null || startNode.Length == 0) { throw new ArgumentNullException("startNode"); }
            if (endNode == null || endNode.Length == 0) { throw new ArgumentNullException("endNode"); }
            if (edgeGeom == null) { throw new ArgumentNullException("edgeGeom"); }
            if (edgeGeom.Segments == null) { throw new ArgumentNullException("edgeGeom.Segments"); }
            // The arguments are the parameter name, the offending count as the actual value, and
            // an empty message.
            if (edgeGeom.Segments.Count == 0) { throw new ArgumentOutOfRangeException("edgeGeom.Segments.Count", "0", ""); }

            m_startNode = startNode;
            m_endNode = endNode;
            m_edgeGeometry = edgeGeom;
        }

        public string StartNodeId { get { return m_startNode; } }
        public string EndNodeId { get { return m_endNode; } }
        /// <summary>
        /// The curve is exposed through the wider IOgcGeometry type, so callers must cast back to
        /// IOgcCurve to reach Segments.
        /// </summary>
        public IOgcGeometry Geometry { get { return m_edgeGeometry; } }
    }

    /// <summary>
    /// Replaces the coordinates of an existing edge with a new curve. The curve checks match those
    /// of the edge-add operation: non-null, with non-null Segments and at least one segment.
    /// </summary>
    public class ECTopoEdgeChangeCoordsPostingOperation : ECTopoGraphPostingOperation
    {
        private IOgcCurve m_edgeGeometry;
        private string m_edgeId = string.Empty;

        public ECTopoEdgeChangeCoordsPostingOperation(string topoName, IOgcGeometry extentGeom, string edgeId, IOgcCurve edgeGeom)
            : base(topoName, extentGeom)
        {
            // verify parms
            if (edgeId == null || edgeId.Length == 0) { throw new ArgumentNullException("edgeId"); }
            if (edgeGeom == null) { throw new ArgumentNullException("edgeGeom"); }
            if (edgeGeom.Segments == null) { throw new ArgumentNullException("edgeGeom.Segments"); }
            if (edgeGeom.Segments.Count == 0) { throw new ArgumentOutOfRangeException("edgeGeom.Segments.Count", "0", ""); }

            m_edgeId = edgeId;
            m_edgeGeometry = edgeGeom;
        }

        public string EdgeId { get { return m_edgeId; } }
        public IOgcGeometry Geometry { get { return m_edgeGeometry; } }
    }
    /// <summary>
    /// Deletes one edge. NodeIdList starts empty and has no setter, so any node ids tied to the
    /// deletion are added by the caller through the returned list.
    /// </summary>
    public class ECTopoEdgeDeletePostingOperation : ECTopoGraphPostingOperation
    {
        private IList m_nodeIds;
        private string m_edgeId = string.Empty;
        public ECTopoEdgeDeletePostingOperation(string topoName, IOgcGeometry extentGeom, string edgeId)
            : base(topoName, extentGeom)
        {
            // verify parms
            if (edgeId == null || edgeId.Length == 0) { throw new ArgumentNullException("edgeId"); }

            m_edgeId = edgeId;
            // Created here so NodeIdList is never null, even before anything is added.
            m_nodeIds = new ArrayList();
        }

        public string EdgeId { get { return m_edgeId; } }
        public IList NodeIdList { get { return m_nodeIds; } }
    }
    /// <summary>
    /// Moves an edge from a source node to a target node, with a replacement curve.
    /// </summary>
    public class ECTopoEdgeMovePostingOperation : ECTopoGraphPostingOperation
    {
        private IOgcCurve m_edgeGeometry;
        private string m_sourceNode = string.Empty;
        private string m_targetNode = string.Empty;
        private string m_edgeId = string.Empty;

        public ECTopoEdgeMovePostingOperation(string topoName, IOgcGeometry extentGeom, string edgeId, string sourceNode, string targetNode, IOgcCurve edgeGeom)
            : base(topoName, extentGeom)
        {
            // The three ids are checked before the curve, so an empty id is reported even when the
            // geometry is also bad.
            if (edgeId == null || edgeId.Length == 0) { throw new ArgumentNullException("edgeId"); }
            if (sourceNode == null || sourceNode.Length == 0) { throw new ArgumentNullException("sourceNode"); }
            if (targetNode == null || targetNode.Length == 0) { throw new ArgumentNullException("targetNode"); }
            if (edgeGeom.Segments == null) { throw new ArgumentNullException("edgeGeom.Segments"); }
            if (edgeGeom.Segments.Count == 0) { throw new ArgumentOutOfRangeException("edgeGeom.Segments.Count", "0", ""); }

            m_edgeId = edgeId;
            m_sourceNode = sourceNode;
            m_targetNode = targetNode;
            m_edgeGeometry = edgeGeom;
        }

        public string SourceNodeId { get { return m_sourceNode; } }
        public string TargetNodeId { get { return m_targetNode; } }
        public string EdgeId { get { return m_edgeId; } }
        public IOgcGeometry Geometry { get { return m_edgeGeometry; } }
    }
    /// <summary>
    /// Derives straight from ECTopoPostingOperation, so it has no extents and no deletion lists or
    /// id maps. Neither constructor checks its arguments.
    /// </summary>
    public class ECTopoElementRelationDeletePostingOperation : ECTopoPostingOperation
    {
        private string m_topoElementId = string.Empty;
        private string m_elementType = string.Empty;
        /// <summary>
        /// With only a name, the element id and element type stay empty strings.
        /// </summary>
        public ECTopoElementRelationDeletePostingOperation(string topoName) { m_topologyName = topoName; }
        public ECTopoElementRelationDeletePostingOperation(string topoName, string elementId, string elementType)
        {
            m_topologyName = topoName;
            m_topoElementId = elementId;
            m_elementType = elementType;
        }
        
        public string TopoElementId  { get { return m_topoElementId; } }
        public string TopoElementType { get { return m_elementType; } }
        public override void Dump(TextWriter writer, string prefix)
        {

        }
    }
    /// <summary>
    /// Face id starts empty and is set through FaceId after construction. The constructor checks
    /// nothing beyond the base name and extents.
    /// </summary>
    public class ECTopoFaceDeletePostingOperation : ECTopoGraphPostingOperation
    {
        private string m_faceId;
        public ECTopoFaceDeletePostingOperation(string topoName, IOgcGeometry extentGeom) : base(topoName, extentGeom) { m_faceId = string.Empty; }
        public string FaceId { get { return m_faceId; } set { m_faceId = value; } }
    }
    /// <summary>
    /// Adds a node that is not attached to any edge, given by a point geometry.
    /// </summary>
    public class ECTopoIsolatedNodeAddPostingOperation : ECTopoGraphPostingOperation
    {
        private IOgcPoint m_nodePoint;
        public ECTopoIsolatedNodeAddPostingOperation(string topoName, IOgcGeometry extents, IOgcPoint geometry)
            : base(topoName, extents)
        {
            // verify parms
            if (geometry == null) { throw new ArgumentNullException("geometry"); }
            // The point's LowerLeft must exist. This is the same corner check the base applies to
            // the extents.
            if (geometry.LowerLeft == null)  { throw new ArgumentNullException("geometry.LowerLeft"); }

            m_nodePoint = geometry;
        }

        // properties
        public IOgcPoint Geometry { get { return m_nodePoint; } }
    }
    /// <summary>
    /// Moves an isolated node to a new point. The checks run in order: the id must be non-empty,
    /// the point non-null, and its LowerLeft non-null.
    /// </summary>
    public class ECTopoIsolatedNodeMovePostingOperation : ECTopoGraphPostingOperation
    {
        private IOgcPoint m_nodePoint;
        private string m_nodeId = string.Empty;
        public ECTopoIsolatedNodeMovePostingOperation(string topoName, IOgcGeometry extentGeom, string nodeId, IOgcPoint nodePoint)
            : base(topoName, extentGeom)
        {
            // verify parms
            if (nodeId == null || nodeId.Length == 0) { throw new ArgumentNullException("nodeId"); }
            if (nodePoint == null) { throw new ArgumentNullException("nodePoint"); }
            if (nodePoint.LowerLeft == null) { throw new ArgumentNullException("nodePoint.LowerLeft"); }

            m_nodeId = nodeId;
            m_nodePoint = nodePoint;
        }

        // properties
        public string NodeId { get { return m_nodeId; } }
        /// <summary>
        /// Returns the stored IOgcPoint through the wider IOgcGeometry type, while
        /// ECTopoIsolatedNodeAddPostingOperation exposes IOgcPoint directly.
        /// </summary>
        public IOgcGeometry Geometry { get { return m_nodePoint; } }
    }
    /// <summary>
    /// Adds a curve as linear geometry. A null curve or one with zero segments raises an exception
    /// before it is stored.
    /// </summary>
    public class ECTopoLinearGeometryAddPostingOperation : ECTopoGraphPostingOperation
    {
        private IOgcCurve m_linearGeometry;
        public ECTopoLinearGeometryAddPostingOperation(string topoName, IOgcGeometry extentGeom, IOgcCurve linearGeom)
            : base(topoName, extentGeom)
        {
            // verify parms
            if (linearGeom == null) { throw new ArgumentNullException("linearGeom"); }
            if (linearGeom.Segments.Count == 0) { throw new ArgumentOutOfRangeException("linearGeom.Segments.Count", "0", ""); }

            this.m_linearGeometry = linearGeom;
        }

        public IOgcGeometry Geometry { get { return this.m_linearGeometry; } }
    }
    /// <summary>
    /// Adds a node on an existing edge, named by splitEdgeId. The split edge id comes before the
    /// extents in this constructor, unlike the other graph edits.
    /// </summary>
    public class ECTopoNodeAddPostingOperation : ECTopoGraphPostingOperation
    {
        private string m_splitEdge = string.Empty;
        private IOgcPoint m_nodePoint;
        /// <summary>
        /// The split edge id can be replaced later through the SplitEdgeId setter, and that setter
        /// does not re-check it for emptiness.
        /// </summary>
        public ECTopoNodeAddPostingOperation(string topoName, string splitEdgeId, IOgcGeometry extents, IOgcPoint geometry)
            : base( topoName, extents)
        {
            // verify parms
            if (splitEdgeId == null || splitEdgeId.Length == 0) { throw new ArgumentNullException("splitEdgeId"); }
            if (geometry == null) { throw new ArgumentNullException("geometry"); }
            if (geometry.LowerLeft == null) { throw new ArgumentNullException("geometry.LowerLeft"); }

            m_nodePoint = geometry;
            m_splitEdge = splitEdgeId;
        }

        // Properties
        public string SplitEdgeId { get { return m_splitEdge; } set { m_splitEdge = value; } }
        public IOgcGeometry Geometry { get { return m_nodePoint; } }
    }
    /// <summary>
    /// Deletes one node by id. Only the id is checked, beyond the base checks.
    /// </summary>
    public class ECTopoNodeDeletePostingOperation : ECTopoGraphPostingOperation
    {
        private string m_nodeId = string.Empty;

        public ECTopoNodeDeletePostingOperation(string topoName, IOgcGeometry extentGeom, string nodeId)
            : base(topoName, extentGeom)
        {
            // verify parms
            if (nodeId == null || nodeId.Length == 0) { throw new ArgumentNullException("nodeId"); }

            m_nodeId = nodeId;
        }

        public string NodeId { get { return m_nodeId; } }
    }
    /// <summary>
    /// Moves a node and carries new curves for the edges attached to it, keyed by edge id.
    /// </summary>
    public class ECTopoNodeMovePostingOperation : ECTopoGraphPostingOperation
    {
        /// <summary>
        /// The initializer gives the second and third constructors an empty map to add into.
        /// </summary>
        private IDictionary m_edgeGeoms = new Hashtable();
        private string m_nodeId = string.Empty;
       
        /// <summary>
        /// The validating constructor. A null map and an empty map both raise
        /// ArgumentNullException.
        /// </summary>
        public ECTopoNodeMovePostingOperation(string topoName, IOgcGeometry extentGeom, string nodeId, IDictionary edgeGeoms)
            : base(topoName, extentGeom)
        {
            if (nodeId == null || nodeId.Length == 0) { throw new ArgumentNullException("nodeId"); }
            if (edgeGeoms == null || edgeGeoms.Count <= 0) { throw new ArgumentNullException("edgeGeoms"); }

            // verify edge geom
            IOgcCurve edgeGeom;
            // Each value is read with 'as', so a non-curve value fails the same null check as a
            // missing curve. For example, a key "E7" mapped to a point raises
            // ArgumentNullException naming "E7".
            foreach (object key in edgeGeoms.Keys)
            {
                edgeGeom = edgeGeoms[key] as IOgcCurve;
                if (edgeGeom == null) { throw new ArgumentNullException("Geometry for star edge id " + key.ToString()); }
                if (edgeGeom.Segments.Count == 0) { throw new ArgumentOutOfRangeException("Segment for star edge star id " + key.ToString(), "0", ""); }
            }

            m_nodeId = nodeId;
            // The caller's dictionary replaces the initializer's map by reference. Later
            // AddNodeStarEdgeGeometry calls, and any caller changes to that dictionary, affect the
            // same object.
            m_edgeGeoms = edgeGeoms;
        }
        /// <summary>
        /// No checks run here. Hashtable.Add still throws ArgumentNullException for a null edgeId.
        /// </summary>
        public ECTopoNodeMovePostingOperation(string topoName, IOgcGeometry extentGeom, string nodeId, string edgeId, IOgcCurve edgeGeom)
            : base(topoName, extentGeom)
        {
            m_nodeId = nodeId;
            m_edgeGeoms.Add(edgeId, edgeGeom);
        }
        
        /// <summary>
        /// Starts with the empty map from the field initializer. Edge curves are expected to come
        /// through AddNodeStarEdgeGeometry.
        /// </summary>
        public ECTopoNodeMovePostingOperation(string topoName, IOgcGeometry extentGeom, string nodeId)
            : base(topoName, extentGeom)
        {
            m_nodeId = nodeId;
        }

        public string NodeId { get { return m_nodeId; } }
        public IDictionary NodeStarEdgeGeometries { get { return m_edgeGeoms; } }

        /// <summary>
        /// A second add for the same edge id throws ArgumentException from Hashtable.Add instead of
        /// replacing the first curve.
        /// </summary>
        public void AddNodeStarEdgeGeometry(string edgeId, IOgcCurve edgeGeom)
        {
            m_edgeGeoms.Add(edgeId, edgeGeom);
        }
    }

    /// <summary>
    /// Records which nodes, edges and faces a feature relates to in a topology. It also records
    /// layer table, primary key details and a combined layer and geometry id.
    /// </summary>
    public class ECTopoRelationUpdatePostingOperation : ECTopoPostingOperation
    {
        /// <summary>
        /// Set by the two-argument constructor or the FeatureRef setter. With the name-only
        /// constructor it stays null until assigned.
        /// </summary>
        IECInstanceReference m_featureRef;
        /// <summary>
        /// Filled only through AddNodeId, AddEdgeId and AddFaceId, so every entry is a string.
        /// </summary>
        private ArrayList m_nodes = new ArrayList();
        private ArrayList m_edges = new ArrayList();
        private ArrayList m_faces = new ArrayList();
        private string m_complexID = string.Empty;
        private string m_layerTableName = string.Empty;
        private string m_primaryKey = string.Empty;
        /// <summary>
        /// Tells readers whether PrimaryKeyColumn holds string-typed keys. It defaults to false.
        /// </summary>
        private bool m_isPrimaryKeyColString = false;
        //Constant to separate complex layerid and geometryid
        private const string m_complexSeparator = "_";

        /// <summary>
        /// Needs only a non-empty topology name. The feature reference can be supplied later
        /// through FeatureRef.
        /// </summary>
        public ECTopoRelationUpdatePostingOperation(string topoName)
        {
            // verify parms
            if (topoName == null || topoName.Length == 0) { throw new ArgumentNullException("topoName"); }

            m_topologyName = topoName;
        }
        public  ECTopoRelationUpdatePostingOperation(string topoName, IECInstanceReference featureRef)
        {
            // verify parms
            if (topoName == null || topoName.Length == 0) { throw new ArgumentNullException("topoName"); }
            if (featureRef == null) { throw new ArgumentNullException("featureRef"); }

            m_topologyName = topoName;
            m_featureRef = featureRef;
        }

        public string LayerTableName { get { return m_layerTableName; } set { m_layerTableName = value; } }
        public string PrimaryKeyColumn { get { return m_primaryKey; } set { m_primaryKey = value; } }
        public bool IsPrimaryKeyColumnStringType { get { return m_isPrimaryKeyColString; } set { m_isPrimaryKeyColString = value; } }
        public IECInstanceReference FeatureRef { get { return m_featureRef; } set { m_featureRef = value; } }
        /// <summary>
        /// Returns null, not an empty array, when no ids were added. The array element type is
        /// taken from the first entry, so the first added id must be non-null for the string[] cast
        /// to work.
        /// </summary>
        public string[] NodeIdentifiers
        {
            get
            {
                if (m_nodes.Count == 0) { return null; }
                else { return (string[])m_nodes.ToArray(m_nodes[0].GetType()); }
            }
        }
        /// <summary>
        /// Same rule as NodeIdentifiers: null when empty, otherwise a string array built with the
        /// first entry's type.
        /// </summary>
        public string[] EdgeIdentifiers
        {
            get
            {
                if (m_edges.Count == 0) { return null; }
                else { return (string[])m_edges.ToArray(m_edges[0].GetType()); }
            }
        }
        /// <summary>
        /// Same rule as NodeIdentifiers: null when empty, otherwise a string array built with the
        /// first entry's type.
        /// </summary>
        public string[] FaceIdentifiers
        {
            get
            {
                if (m_faces.Count == 0) { return null; }
                else { return (string[])m_faces.ToArray(m_faces[0].GetType()); }
            }
        }
        /// <summary>
        /// Write-only. The stored value is read back only in split form, through TopoLayerId and
        /// TopoGeometryId.
        /// </summary>
        public string ComplexId { set { m_complexID = value; } }

        /// <summary>
        /// Returns the part of the combined id before the first underscore. "12_345" gives "12",
        /// "12" gives "12", and a null or empty combined id gives an empty string.
        /// </summary>
        public string TopoLayerId
        {
            get
            {
                if (m_complexID == null) return string.Empty;
                if (m_complexID == string.Empty) return string.Empty;
                // Takes the first character of the separator constant and splits on every
                // occurrence of it.
                string[] list = m_complexID.Split(m_complexSeparator.ToCharArray()[0]);
                return list[0];
            }
        }
        /// <summary>
        /// Returns the second part of the split. "12_345" gives "345", and "1_2_3" gives "2", with
        /// later parts ignored. A value with no underscore gives an empty string.
        /// </summary>
        public string TopoGeometryId
        {
            get
            {
                if (m_complexID == null) return string.Empty;
                if (m_complexID == string.Empty) return string.Empty;
                string[] list = m_complexID.Split(m_complexSeparator.ToCharArray()[0]);
                // Without this check, a value with no separator would index past the end of the
                // split result.
                if (list.Length == 1) return string.Empty;
                return list[1];
            }
        }
        /// <summary>
        /// Duplicates are kept, and each call appends one entry to the matching identifier array.
        /// </summary>
        public void AddNodeId(string id) { m_nodes.Add(id); }
        public void AddEdgeId(string id) { m_edges.Add(id); }
        public void AddFaceId(string id) { m_faces.Add(id); }

        public override void Dump(TextWriter writer, string prefix)
        {
            
        }
    }
    
}
