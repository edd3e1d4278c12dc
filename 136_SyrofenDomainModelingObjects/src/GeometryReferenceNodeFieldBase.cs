/*
 * Stores a reference node, a point placed relative to a linked element, as four separate values
 * per element: a distance, an offset distance, a left-side flag and a start-point flag, each in
 * its own field of the alternative record. GetValue and SetValue convert the two distances between
 * storage and working units. SetValue also recomputes the element's HMIGeometry point from the
 * linked element's polyline unless the element's fixed flag is set. RefreshReferenceNode and its
 * bulk form reapply that recomputation later, choosing between the HMIGeometry field's own refresh
 * and RefreshReferenceNodeImpl.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	#region GeometryReferenceNodeFieldBase
	public abstract class GeometryReferenceNodeFieldBase : GeometryFieldBase
		, IGeometryReferenceNodeField
	{

		#region IGeometryReferenceNodeField Members

		public void RefreshReferenceNode(int elementID)
		{
			// A linked element ID of 0 means there is no link, and in that case nothing is
			// refreshed.
			int linkID = ReferencedLinkID(elementID);
			if (linkID != 0)
			{
				GeometryReferenceNode refNode = (GeometryReferenceNode) GetValue(elementID);
				// Because && binds tighter than ||, the delegating branch is taken when the fixed
				// flag is true, or when both distance and offset are 0. Otherwise the geometry is
				// recomputed from the link.
				if ((bool) AlternativeRecordDataBroker.GetValue(elementID, AlternativeID(), IsFixedFieldTypeId) || refNode.DistanceFromRefPoint == 0 &&
					refNode.OffsetDistance == 0)
				{
					// This resolves to the private GeometryReferenceNodeField property, which is
					// the HMIGeometry field looked up with alternative type ID 1, not to the
					// sealed class of that name.
					GeometryReferenceNodeField.RefreshReferenceNode(elementID);
				}
				else
				{
					RefreshReferenceNodeImpl(refNode, elementID, linkID);
				}
			}
		}

		/// <summary>
		/// Reads the linked element's HMIGeometry polyline through the field for the link's own
		/// element type. It derives the reference point from that polyline and the node's
		/// distances, then writes the result into this element type's HMIGeometry field.
		/// </summary>
		protected virtual void RefreshReferenceNodeImpl( GeometryReferenceNode refNode, int elementID, int linkID )
		{
			IField geometryField = DomainDataSet.FieldManager.DomainElementField("HMIGeometry", AlternativeType.Id, DomainDataSet.DomainElementTypeID(linkID));
			IEditField linkGeometryField = (IEditField) DomainDataSet.FieldManager.DomainElementField("HMIGeometry", AlternativeType.Id, DomainElementType.Id);
			GeometryPoint[] linkPoints = (GeometryPoint[]) geometryField.GetValue(linkID);
			linkGeometryField.SetValue(elementID, GeometryLibraryEx.GetReferenceNodeGeometry(linkPoints, refNode));
		}

		/// <summary>
		/// Only the dictionary's keys are used; each element is refreshed from its stored reference
		/// node, not from the dictionary's values.
		/// </summary>
		public void RefreshReferenceNodes(IHmIDToObjectDictionary valuesDic)
		{
			IHmIDToObjectDictionaryEnumerator valuesDicEnumerator = valuesDic.GetEnumerator();
			while (valuesDicEnumerator.MoveNext())
			{
				RefreshReferenceNode(valuesDicEnumerator.Int32Key);
			}
		}

		#endregion

		#region Overrides of GeometryFieldBase
		protected override wkbGeometryType GeometryType
		{
			get
			{
				return wkbGeometryType.wkbPoint;
			}
		}

		#endregion

		#region Overrides of IField Members
		public override object GetValue(int elementID)
		{
			// The stored distances are in storage units. Both are converted to working units only
			// when the indexes differ, while the two flags are passed through unchanged.
			double distanceFromEndPoint = (double) AlternativeRecordDataBroker.GetValue(elementID , AlternativeID(), DistanceFromEndPointFieldTypeId);
			double offsetDistance = (double) AlternativeRecordDataBroker.GetValue(elementID, AlternativeID(), OffsetDistanceFieldTypeId);
			bool isLeft = (bool) AlternativeRecordDataBroker.GetValue(elementID, AlternativeID(), IsLeftFieldTypeId);
			bool isStartPoint = (bool) AlternativeRecordDataBroker.GetValue(elementID,AlternativeID(), IsFromStartPointFieldTypeId);
			if (WorkingUnitIndex != StorageUnitIndex)
			{
				distanceFromEndPoint = UnitLibrary.GetValueInWorkingUnit( distanceFromEndPoint, this );
				offsetDistance = UnitLibrary.GetValueInWorkingUnit(offsetDistance, this);
			}
			return new GeometryReferenceNode(distanceFromEndPoint, offsetDistance, isLeft, isStartPoint);
		}

		public override void SetValue(int elementID, object value)
		{
			GeometryReferenceNode refNode = (GeometryReferenceNode) value;
			object distanceFromEndPoint = refNode.DistanceFromRefPoint;
			object offsetDistance = refNode.OffsetDistance;
			if (WorkingUnitIndex != StorageUnitIndex)
			{
				distanceFromEndPoint = UnitLibrary.GetValueInStorageUnit(refNode.DistanceFromRefPoint, this);
				offsetDistance = UnitLibrary.GetValueInStorageUnit(refNode.OffsetDistance, this);
				}
			// All four values are written before the fixed-flag check. The geometry below is
			// derived from the refNode passed in, not re-read from storage.
			AlternativeRecordDataBroker.SetValue(elementID, AlternativeID(), DistanceFromEndPointFieldTypeId, distanceFromEndPoint);
			AlternativeRecordDataBroker.SetValue(elementID, AlternativeID(), OffsetDistanceFieldTypeId, offsetDistance);
			AlternativeRecordDataBroker.SetValue(elementID, AlternativeID(), IsLeftFieldTypeId, refNode.IsLeftOffset);
			AlternativeRecordDataBroker.SetValue(elementID, AlternativeID(), IsFromStartPointFieldTypeId, refNode.IsRefStartPoint);
			// This path repeats the computation of RefreshReferenceNodeImpl inline rather than
			// calling it, so an override of that method does not change what SetValue writes.
			if (!(bool) AlternativeRecordDataBroker.GetValue(elementID, AlternativeID(), IsFixedFieldTypeId))
			{
				int linkID = ReferencedLinkID( elementID );
				if (linkID != 0)
				{
					IField geometryField = DomainDataSet.FieldManager.DomainElementField("HMIGeometry", AlternativeType.Id, DomainDataSet.DomainElementTypeID(linkID));
					IEditField linkGeometryField = (IEditField) DomainDataSet.FieldManager.DomainElementField("HMIGeometry", AlternativeType.Id, DomainElementType.Id);
					GeometryPoint[] linkPoints = (GeometryPoint[]) geometryField.GetValue(linkID);
					linkGeometryField.SetValue(elementID, GeometryLibraryEx.GetReferenceNodeGeometry(linkPoints, refNode));
				}
			}
		}

		public override IDictionary GetValues()
		{
			// Opens one reader over the four reference-node fields of the active alternative
			// record. The reader is disposed when the block exits, after the result dictionary has
			// been built.
			using (IAlternativeRecordDataReader recordDataReader = AlternativeRecord().GetDataReader(new string[] { "HMIGeometryReferenceNodeDistanceFromEndPoint", "HMIGeometryReferenceNodeOffsetDistance","HMIGeometryReferenceNodeIsLeft", "HMIGeometryReferenceNodeIsRefStartPoint" }))
			{
				// Passing WorkingUnitIndex asks the reader for both distances in working units, so
				// no separate conversion follows here, unlike in GetValue.
				IHmIDToDoubleDictionary distanceFromEndPointDic = (IHmIDToDoubleDictionary) recordDataReader.GetValues("HMIGeometryReferenceNodeDistanceFromEndPoint", WorkingUnitIndex);
				IHmIDToDoubleDictionary offsetDistanceDic = (IHmIDToDoubleDictionary) recordDataReader.GetValues("HMIGeometryReferenceNodeOffsetDistance", WorkingUnitIndex);
				IHmIDToObjectDictionary isLeftDic = (IHmIDToObjectDictionary) recordDataReader.GetValues("HMIGeometryReferenceNodeIsLeft");
				IHmIDToObjectDictionary isStartPointDic = (IHmIDToObjectDictionary) recordDataReader.GetValues("HMIGeometryReferenceNodeIsRefStartPoint");
				IHmIDToObjectDictionary result = new HmIDToObjectHashtable(distanceFromEndPointDic.Count);
				IHmIDToDoubleDictionaryEnumerator dicEnumerator = distanceFromEndPointDic.GetEnumerator();
				// Iteration follows the distance dictionary, so only elements with a stored
				// distance appear in the result; the other three values are looked up by the same
				// ID.
				while (dicEnumerator.MoveNext())
				{
					int id = dicEnumerator.Int32Key;
					double distanceFromEndPoint = dicEnumerator.DoubleValue;
					double offsetDistance = offsetDistanceDic[id];
					bool isLeft = (bool) isLeftDic[id];
					bool isStartPoint = (bool) isStartPointDic[id];
					result[id] = new GeometryReferenceNode(distanceFromEndPoint, offsetDistance, isLeft, isStartPoint);
				}
				return result;
			}
		}

		#endregion

		#region Constructor
		public GeometryReferenceNodeFieldBase(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
			: base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
		}

		#endregion


		#region Reference Node Data Storage

		private int offsetDistanceFieldTypeId;
		protected int OffsetDistanceFieldTypeId
		{
			get
			{
				// Each of these cached IDs uses 0 as its not-yet-resolved marker and resolves its
				// name against this field's alternative type on first use.
				if (offsetDistanceFieldTypeId == 0)
				{
					offsetDistanceFieldTypeId = AlternativeType.FieldType("HMIGeometryReferenceNodeOffsetDistance").Id;
				}
				return offsetDistanceFieldTypeId;
			}
		}

		private int isLeftFieldTypeId;
		protected int IsLeftFieldTypeId
		{
			get
			{
				if (isLeftFieldTypeId == 0)
				{
					isLeftFieldTypeId  = AlternativeType.FieldType("HMIGeometryReferenceNodeIsLeft").Id;
				}
				return isLeftFieldTypeId;
			}
		}

		private int isFromStartPointFieldTypeId;
		protected int IsFromStartPointFieldTypeId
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

		private int distanceFromEndPointFieldTypeId;
		protected int DistanceFromEndPointFieldTypeId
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

		private int isFixedFieldTypeId;
		protected int IsFixedFieldTypeId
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

		protected int ReferencedLinkID( int elementID )
		{
			// The link ID field is looked up with alternative type ID 2, independent of this
			// field's own alternative type.
			IField linkIDField = DomainDataSet.FieldManager.DomainElementField("HMITopologyReferenceNodeLinkID", 2, DomainElementType.Id);
			object linkIDValue = linkIDField.GetValue(elementID);
			// Any non-int value, including null, yields 0, which every caller here treats as
			// having no linked element.
			if (linkIDValue is int)
			{
				return (int) linkIDValue;
			}
			return 0;
		}
		#endregion

		private IGeometryReferenceNodeField geometryField;
		private IGeometryReferenceNodeField GeometryReferenceNodeField
		{
			get
			{
				// Resolved once and then cached; the cast requires the HMIGeometry field for
				// alternative type ID 1 to implement IGeometryReferenceNodeField.
				if (geometryField == null)
				{
					geometryField = (IGeometryReferenceNodeField) DomainDataSet.FieldManager.DomainElementField("HMIGeometry", 1, DomainElementType.Id);
				}
				return geometryField;
			}
		}
	}
	#endregion
}
