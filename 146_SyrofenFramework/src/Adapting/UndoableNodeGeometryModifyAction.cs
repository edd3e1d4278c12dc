/*
 * Moves one node to a new point as an undoable action and drags the attached link geometry with
 * it. The old point is read at construction, and Do and Redo apply the new point while Undo
 * applies the old one, all through SetGeometry. SetGeometry also sets the last polyline point of
 * each incoming link and the first point of each outgoing link. It fills two maps, from link
 * element type to link IDs and from link element type to geometry attribute ID. DoSucceeded uses
 * these maps to send one modified notification for the node and one for each link type.
 */
namespace Syrofen.Framework.Adapting
{
    using System;
    using System.Collections;

    using Syrofen.Support.Support;
    using Syrofen.Domain;
    using Framework.Support;
    using Syrofen.Framework.Application;

    public class UndoableNodeGeometryModifyAction : UndoableDomainElementActionBase
    {
        // for initialization
        private IGeometryPointField m_geometryField;
        private int m_elementTypeId;
        private int m_id;
        private GeometryPoint m_newGeometry;
        private GeometryPoint m_oldGeometry;
        /// <summary>
        /// Also cast to IDomainDataSetSearch when searching for links, so the object passed in must
        /// implement both interfaces.
        /// </summary>
        private IDomainDataSet m_domainDataSet;

        // maps the a link's element type id to a collection of elements of that type 
        // that are connected to the moving node
        private Hashtable m_linkElementTypeIdToLinkElementIdsMap;

        // maps the a link's element type id to the id of the geometry field that needs to be updated
        // when the connecting node is moved
        private Hashtable m_linkElementTypeIdToAttributeIdMap;

        // the number of elements that will be moved by this action
        private int m_numElements;

        public UndoableNodeGeometryModifyAction(IGeometryPointField ageometryField, int aelementTypeId, int aid, GeometryPoint anewGeometry, DomainElementEventChannel domainElementEventChannel, IDomainProject project, IDomainDataSet adomainDataSet)
            : base(domainElementEventChannel, project)
        {
            this.m_geometryField = ageometryField;
            this.m_elementTypeId = aelementTypeId;
            this.m_id = aid;
            this.m_newGeometry = anewGeometry;
            // Captured now, before any Do, so Undo returns the node to where it was when the
            // action was built.
            this.m_oldGeometry = this.GeometryField.GetPoint(this.ID);
            this.m_domainDataSet = adomainDataSet;
            this.m_linkElementTypeIdToLinkElementIdsMap = new Hashtable(3);
            this.m_linkElementTypeIdToAttributeIdMap = new Hashtable(3);
            // Counts only the node until SetGeometry has run and counted its links.
            this.m_numElements = 1;
        }

        #region IUndoableAction Specific Methods

        public override string Label
        {
            get
            {
                // The count comes from the last SetGeometry call, so before Do the label reports
                // 1.
                return string.Format(TextManager.Current["moveNumberElements"], this.NumElements);
            }
        }

        #endregion IUndoableAction Specific Methods

        protected override void DoActionBasic()
        {
            this.SetGeometry(this.NewGeometry);
        }

        protected override void RedoActionBasic()
        {
            this.SetGeometry(this.NewGeometry);
        }

        protected override void UndoActionBasic()
        {
            // Undo also restores the moved endpoints of the connected links, because SetGeometry
            // rewrites them to whatever point it is given.
            this.SetGeometry(this.OldGeometry);
        }

        protected override void DoSucceeded()
        {
            // call the channel's NotifyElementsModified method to set the 
            // element as modified and to raise the event

            HmIDCollection elementIds = new HmIDCollection(1);
            // Reused for each notification, and cleared and refilled with one attribute ID per
            // link type.
            HmIDCollection attributeIds = new HmIDCollection(1);
            elementIds.Add(this.ID);
            attributeIds.Add(this.GeometryField.Id);

            // The node itself is reported first, with only its geometry field as the changed
            // attribute.
            DomainElementEventChannel.NotifyElementsModified(this.ElementTypeID, elementIds, attributeIds, Project);

            // Only SetGeometry fills the maps, so DoSucceeded relies on Do having run. Each link
            // type here also has an attribute ID entry, because the same loop adds both.
            IDictionaryEnumerator enumLinkElementTypeIDToLinkElementIDs = this.LinkElementTypeIDToLinkElementIDsMap.GetEnumerator();
            while (enumLinkElementTypeIDToLinkElementIDs.MoveNext())
            {
                int linkElementTypeId = (int)enumLinkElementTypeIDToLinkElementIDs.Key;
                elementIds = (HmIDCollection)enumLinkElementTypeIDToLinkElementIDs.Value;
                attributeIds.Clear();
                attributeIds.Add((int)this.LinkElementTypeIDToAttributeIDMap[linkElementTypeId]);

                DomainElementEventChannel.NotifyElementsModified(linkElementTypeId, elementIds, attributeIds, Project);
            }

            base.DoSucceeded();
        }

        protected IGeometryPointField GeometryField
        {
            get
            {
                return this.m_geometryField;
            }
        }

        protected int ElementTypeID
        {
            get
            {
                return this.m_elementTypeId;
            }
        }

        protected int ID
        {
            get
            {
                return this.m_id;
            }
        }

        protected GeometryPoint NewGeometry
        {
            get
            {
                return this.m_newGeometry;
            }
        }

        protected GeometryPoint OldGeometry
        {
            get
            {
                return this.m_oldGeometry;
            }
        }

        protected IDomainDataSet DomainDataSet
        {
            get
            {
                return this.m_domainDataSet;
            }
        }

        /// <summary>
        /// The same object as DomainDataSet, viewed through the search interface.
        /// </summary>
        private IDomainDataSetSearch DomainDataSetSearch
        {
            get
            {
                return (IDomainDataSetSearch)this.m_domainDataSet;
            }
        }

        private Hashtable LinkElementTypeIDToLinkElementIDsMap
        {
            get
            {
                return this.m_linkElementTypeIdToLinkElementIdsMap;
            }
        }

        private Hashtable LinkElementTypeIDToAttributeIDMap
        {
            get
            {
                return this.m_linkElementTypeIdToAttributeIdMap;
            }
        }

        private int NumElements
        {
            get
            {
                return this.m_numElements;
            }
            set
            {
                this.m_numElements = value;
            }
        }

        /// <summary>
        /// Writes the point to the node, then to the matching endpoint of each connected link, and
        /// then recounts the elements moved.
        /// </summary>
        private void SetGeometry(GeometryPoint apoint)
        {
            // change the node's geometry
            this.GeometryField.SetPoint(this.ID, apoint);

            // find the set of connecting links for this node
            // shaping pts are the last point when an "upstream" node and the first point when a "downstream" node
            // also set the domain element and attribute id that should be notified with the domain element service
            Hashtable linkElementTypeIdToGeometryFieldMap = new Hashtable();
            // Incoming links end at this node, so their last polyline point is replaced.
            HmIDCollection incomingLinkIds = this.DomainDataSetSearch.GetIncomingLinkIDsToNode(this.ID);
            for (int i = 0; i < incomingLinkIds.Count; ++i)
            {
                int linkId = incomingLinkIds[i];
                int linkElementTypeId = this.DomainDataSet.DomainElementTypeID(linkId);
                // The geometry field is looked up once per link element type, and this local map
                // is rebuilt on every call.
                if (!linkElementTypeIdToGeometryFieldMap.Contains(linkElementTypeId))
                {
                    linkElementTypeIdToGeometryFieldMap.Add(linkElementTypeId, this.DomainDataSet.DomainElementManager(linkElementTypeId).DomainElementField("HMIGeometry", "HmiDataSetGeometry"));
                }
                // The member maps only grow and skip duplicates, so repeated Do, Undo and Redo
                // calls keep each link once.
                if (!this.LinkElementTypeIDToLinkElementIDsMap.Contains(linkElementTypeId))
                {
                    this.LinkElementTypeIDToLinkElementIDsMap.Add(linkElementTypeId, new HmIDCollection());
                }
                HmIDCollection linkIds = (HmIDCollection)this.LinkElementTypeIDToLinkElementIDsMap[linkElementTypeId];
                if (!linkIds.Contains(linkId))
                {
                    linkIds.Add(linkId);
                }
                IGeometryPolylineField geometryField = (IGeometryPolylineField)linkElementTypeIdToGeometryFieldMap[linkElementTypeId];
                if (!this.LinkElementTypeIDToAttributeIDMap.Contains(linkElementTypeId))
                {
                    this.LinkElementTypeIDToAttributeIDMap.Add(linkElementTypeId, geometryField.Id);
                }
                GeometryPoint[] points = geometryField.GetPoints(linkId);
                points[points.Length - 1] = apoint;
                geometryField.SetPoints(linkId, points);
            }

            // Outgoing links start at this node, so their first polyline point is replaced.
            HmIDCollection outgoingLinkIds = this.DomainDataSetSearch.GetOutcomingLinkIDsFromNode(this.ID);
            for (int i = 0; i < outgoingLinkIds.Count; ++i)
            {
                int linkId = outgoingLinkIds[i];
                int linkElementTypeId = this.DomainDataSet.DomainElementTypeID(linkId);
                if (!linkElementTypeIdToGeometryFieldMap.Contains(linkElementTypeId))
                {
                    linkElementTypeIdToGeometryFieldMap.Add(linkElementTypeId, this.DomainDataSet.DomainElementManager(linkElementTypeId).DomainElementField("HMIGeometry", "HmiDataSetGeometry"));
                }
                if (!this.LinkElementTypeIDToLinkElementIDsMap.Contains(linkElementTypeId))
                {
                    this.LinkElementTypeIDToLinkElementIDsMap.Add(linkElementTypeId, new HmIDCollection());
                }
                HmIDCollection linkIds = (HmIDCollection)this.LinkElementTypeIDToLinkElementIDsMap[linkElementTypeId];
                if (!linkIds.Contains(linkId))
                {
                    linkIds.Add(linkId);
                }
                IGeometryPolylineField geometryField = (IGeometryPolylineField)linkElementTypeIdToGeometryFieldMap[linkElementTypeId];
                if (!this.LinkElementTypeIDToAttributeIDMap.Contains(linkElementTypeId))
                {
                    this.LinkElementTypeIDToAttributeIDMap.Add(linkElementTypeId, geometryField.Id);
                }
                GeometryPoint[] points = geometryField.GetPoints(linkId);
                points[0] = apoint;
                geometryField.SetPoints(linkId, points);
            }

            // Example: two incoming links and one outgoing link give a count of 4.
            this.NumElements = incomingLinkIds.Count + outgoingLinkIds.Count + 1;
        }
    }
}
