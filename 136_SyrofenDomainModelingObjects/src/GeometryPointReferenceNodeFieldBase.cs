/*
 * Keeps an element's point geometry in step with data describing where that point sits relative to
 * a referenced link. When a point is written through SetPoint, or refreshed explicitly, the code
 * finds the element's link ID in a topology field and reads that link's "HMIGeometry" points. It
 * then computes a GeometryReferenceNode from them and writes the node's distance, offset and side
 * flag into the same alternative record. Subclasses can store more from the node through
 * RefreshRefNodeDataSpecific. The companion field type IDs are resolved by name and cached.
 */
using System;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
    public abstract class GeometryPointReferenceNodeFieldBase : GeometryPointFieldBase, IGeometryReferenceNodeField
    {
        #region IGeometryReferenceNodeField Members

        public void RefreshReferenceNode(int elementID)
        {
            // Uses the stored value read back through GetPoint, which yields (0,0) when nothing is
            // stored, not a caller-supplied point.
            RefreshReferenceNodeBasic(elementID, GetPoint(elementID));
        }
        
        public void RefreshReferenceNodes(IHmIDToObjectDictionary valuesDic)
        {
            // Only the keys are used; each element's point is re-read from storage, so the
            // dictionary's values are ignored.
            IHmIDToObjectDictionaryEnumerator dicEnum = valuesDic.GetEnumerator();
            while (dicEnum.MoveNext())
            {
                RefreshReferenceNode(dicEnum.Int32Key);
            }
        }
        #endregion

        public GeometryPointReferenceNodeFieldBase(IDomainDataSet domainDataSet,
                                    IFieldType fieldType,
                                    IDomainElementType domainElementType,
                                    IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet,
                   fieldType,
                   domainElementType,
                   alternativeRecordDataBroker)
        { }

        public override void SetPoint(int elementID, Support.Support.GeometryPoint point)
        {
            // The point is written first, then the reference-node data is recomputed from the same
            // point.
            base.SetPoint(elementID, point);

            RefreshReferenceNodeBasic(elementID, point);
        }

        void RefreshReferenceNodeBasic(int elementID, Support.Support.GeometryPoint point)
        {
            // ReferencedLinkID gives 0 when the topology field holds no int for this element.
            int linkID = ReferencedLinkID(elementID);

            // With no referenced link nothing is recomputed, and any reference-node values stored
            // earlier are left unchanged.
            if (linkID != 0)
            {
                // The link's geometry field is looked up for the link's own element type, which
                // can differ from this element's type, within this field's alternative type.
                IField specificLinkField = DomainDataSet.FieldManager.DomainElementField("HMIGeometry", 
                                                                                         AlternativeType.Id,
                                                                                         DomainDataSet.DomainElementTypeID(linkID));
                GeometryPoint[] refLinkPoints = (GeometryPoint[])specificLinkField.GetValue(linkID);
                
                // A null link geometry also leaves the stored reference-node values as they were.
                if(refLinkPoints != null)
                {
                    // The stored value is unboxed straight to bool, so the record must hold a bool
                    // for this element. It is passed on with the link points and the new point.
                    bool isFromStartPoint = (bool)AlternativeRecordDataBroker.GetValue(elementID,
                                                                                       AlternativeID(),
                                                                                       IsFromStartPointFieldTypeId);
                    GeometryReferenceNode refNode = GeometryLibraryEx.GetGeometryReferenceNode(refLinkPoints,
                                                                                               point,
                                                                                               isFromStartPoint);
                    // set data associated with reference node based on newly calculated reference node
                    AlternativeRecordDataBroker.SetValue(elementID,
                                                   AlternativeID(),
                                                   DistanceFromEndPointFieldTypeId,
                                                   refNode.DistanceFromRefPoint);
                    AlternativeRecordDataBroker.SetValue(elementID,
                                                   AlternativeID(),
                                                   OffsetDistanceFieldTypeId,
                                                   refNode.OffsetDistance);
                    AlternativeRecordDataBroker.SetValue(elementID,
                                                   AlternativeID(),
                                                   IsLeftFieldTypeId,
                                                   refNode.IsLeftOffset);

                    // Runs after the three common values are written, so an override sees them
                    // already stored.
                    RefreshRefNodeDataSpecific(elementID, linkID, refNode);
                }
            }
        }

        /// <summary>
        /// Hook for subclasses to store further data derived from the node and link; empty here.
        /// </summary>
        protected virtual void RefreshRefNodeDataSpecific(int elementID, int linkID, GeometryReferenceNode refNode) { }

        #region GeometryReferenceNode field type IDs

        /// <summary>
        /// Cached field type IDs, where 0 means not yet resolved. Each property looks its name up
        /// on first access; if a lookup returns 0, it is repeated on every access.
        /// </summary>
        int offsetDistanceFieldTypeId;
        int distanceFromEndPointFieldTypeId;
        int isFixedFieldTypeId;
        int isFromStartPointFieldTypeId;
        int isLeftFieldTypeId;

        int IsLeftFieldTypeId
        {
            get
            {
                if (isLeftFieldTypeId == 0)
                {
                    isLeftFieldTypeId = AlternativeType.FieldType("HMIGeometryReferenceNodeIsLeft").Id;
                }
                return isLeftFieldTypeId;
            }
        }

        int IsFromStartPointFieldTypeId
        {
            get
            {
                if (isFromStartPointFieldTypeId == 0)
                {
                    isFromStartPointFieldTypeId = AlternativeType.FieldType("HMIGeometryReferenceNodeIsRefStartPoint").Id;
                }
                return isFromStartPointFieldTypeId;
            }
        }

        int OffsetDistanceFieldTypeId
        {
            get
            {
                if (offsetDistanceFieldTypeId == 0)
                {
                    offsetDistanceFieldTypeId = AlternativeType.FieldType("HMIGeometryReferenceNodeOffsetDistance").Id;
                }
                return offsetDistanceFieldTypeId;
            }
        }

        int DistanceFromEndPointFieldTypeId
        {
            get
            {
                if (distanceFromEndPointFieldTypeId == 0)
                {
                    distanceFromEndPointFieldTypeId = AlternativeType.FieldType("HMIGeometryReferenceNodeDistanceFromEndPoint").Id;
                }
                return distanceFromEndPointFieldTypeId;
            }
        }

        int IsFixedFieldTypeId
        {
            get
            {
                if (isFixedFieldTypeId == 0)
                {
                    isFixedFieldTypeId = AlternativeType.FieldType("HMIGeometryReferenceNodeIsFixed").Id;
                }
                return isFixedFieldTypeId;
            }
        }

        int ReferencedLinkID(int elementID)
        {
            // The link ID lives in a topology alternative field, not in this field's alternative
            // type, and is looked up for this field's element type.
            IField field = DomainDataSet.FieldManager.DomainElementField("HMITopologyReferenceNodeLinkID",
                                                      (int)Syrofen.Domain.AlternativeType.HMIDataSetTopologyAlternative,
                                                      DomainElementType.Id);
            
            Object linkIDObj = field.GetValue(elementID);
            // Any value that is not a boxed int, including null, yields 0, which
            // RefreshReferenceNodeBasic treats as no referenced link.
            if (linkIDObj is int)
            {
                return (int)linkIDObj;
            }
            else
            {
                return 0;
            }
        }
        #endregion
    }
}
