/*
 * Maps a lateral's connection data between six per-element records in the alternative record
 * broker and a single GeometryLateral value. That data is the distance along the referenced link
 * and the connection angle at each end, plus whether each angle is enforced. GetValue and
 * GetValues assemble the value and convert distances to the working unit. SetValue does the
 * reverse, but first handles each enforced end whose topology element is a polyline: it moves this
 * element's end point onto that link and writes back the recomputed distance and angle.
 * RefreshLateral and RefreshLaterals replay that path for existing elements.
 */
using System;
using System.Collections;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects
{
	#region GeoemetryLateralField

	public class  GeometryLateralFieldBase : GeometryFieldBase, IGeometryLateralField
	{
		#region Private data

		/// <summary>
		/// Cached field type ids, filled on first use by the matching protected properties; 0 marks
		/// an id not yet looked up.
		/// </summary>
		int distanceStartAlongRefFieldTypeId = 0;
		int distanceStopAlongRefFieldTypeId = 0;
		int enforceAngleAtStartFieldTypeId = 0;
		int enforceAngleAtStopFieldTypeId = 0;
		int connectionAngleAtStartFieldTypeId = 0;
		int connectionAngleAtStopFieldTypeId = 0;
		

		#endregion Private data


		#region IGeometryLateralField Members

		/// <summary>
		/// A round trip through GetValue and SetValue: GetValue yields working-unit distances and
		/// SetValue converts them back, so data only changes where an enforced end is re-snapped
		/// onto its referenced link and its distance and angle are recomputed.
		/// </summary>
		public void RefreshLateral(int elementID)
		{
			// Just grab the value and set it again
			SetValue(elementID, GetValue(elementID));
		}

		public void RefreshLaterals(IHmIDToObjectDictionary valuesDic)
		{
			// Only the keys are used; each id is refreshed in enumeration order and the dictionary
			// values are ignored.
			IHmIDToObjectDictionaryEnumerator en = valuesDic.GetEnumerator();
			while(en.MoveNext())
				RefreshLateral(en.Int32Key); 
		}
		#endregion

       #region Overrides

		public override object GetValue(int elementID)
		{
            // Each of the six values is unboxed directly, so every one must be stored for the
            // element as a double or a bool respectively.
            double distanceStart = (double)AlternativeRecordDataBroker.GetValue(elementID, AlternativeID(), DistanceStartAlongRefFieldTypeId);
            double distanceEnd = (double)AlternativeRecordDataBroker.GetValue(elementID, AlternativeID(), DistanceStopAlongRefFieldTypeId);
            double connectionAngleAtStart = (double)AlternativeRecordDataBroker.GetValue(elementID, AlternativeID(), ConnectionAngleAtStartFieldTypeId);
            double connectionAngleAtEnd = (double)AlternativeRecordDataBroker.GetValue(elementID, AlternativeID(), ConnectionAngleAtStopFieldTypeId);
            bool enforceAngleAtStart = (bool)AlternativeRecordDataBroker.GetValue(elementID, AlternativeID(), EnforceAngleAtStartFieldTypeId);
            bool enforceAngleAtStop = (bool)AlternativeRecordDataBroker.GetValue(elementID, AlternativeID(), EnforceAngleAtStopFieldTypeId);

			// Work on our state
			if (WorkingUnitIndex != StorageUnitIndex)
			{
                // Only the two distances are converted; the angles are returned as stored, and no
                // conversion happens when the working and storage unit indexes match.
                distanceStart = UnitLibrary.GetValueInWorkingUnit(distanceStart, this);
                distanceEnd = UnitLibrary.GetValueInWorkingUnit(distanceEnd, this);
			}

			return new GeometryLateral(enforceAngleAtStart, connectionAngleAtStart, distanceStart, 
                                       enforceAngleAtStop, connectionAngleAtEnd, distanceEnd);
		}

		public override void SetValue(int elementID, object value)
		{
			// The cast requires a GeometryLateral; the distances are held as objects so they can
			// be replaced by storage-unit or recomputed values before storing.
			GeometryLateral geometryLateral = (GeometryLateral) value;
			object distanceAtStartAlongReferencedLink = geometryLateral.DistanceAtStartAlongReferencedLink;
			object distanceAtStopAlongReferencedLink = geometryLateral.DistanceAtStopAlongReferencedLink;

			// Convert the value if needed
			if (WorkingUnitIndex != StorageUnitIndex)
			{
				distanceAtStartAlongReferencedLink  = UnitLibrary.GetValueInStorageUnit(distanceAtStartAlongReferencedLink, this);
				distanceAtStopAlongReferencedLink  = UnitLibrary.GetValueInStorageUnit(distanceAtStopAlongReferencedLink, this);
			}

			//---------------------------------------------------
			// Need to update the referenced link (Yucky, but needed)

			if (geometryLateral.EnforceConnectionAngleAtStart)
			{
				DomainElementShapeType shapeType;
				// A zero id or a non-polyline start element skips the snap, so the stored start
				// distance is the caller's value.
				int referencedElementID = StartElementID(elementID, out shapeType);

				if (referencedElementID != 0 && shapeType == DomainElementShapeType.Polyline)
				{
					// Both this element's and the referenced element's points come from the
					// HMIGeometry field for their own element type under the current alternative
					// type; this one is cast to IEditField so the moved points can be written
					// back.
					IEditField editField = (IEditField) DomainDataSet.FieldManager.DomainElementField("HMIGeometry", AlternativeType.Id, DomainElementType.Id);
					GeometryPoint[] myPoints = (GeometryPoint[]) editField.GetValue(elementID);

					// Two points are needed because the first segment, points 0 and 1, gives the
					// direction used to place the new start point.
					if (myPoints != null && myPoints.Length >= 2)
					{
						IField refField = DomainDataSet.FieldManager.DomainElementField("HMIGeometry", AlternativeType.Id, DomainDataSet.DomainElementTypeID(referencedElementID));
						GeometryPoint[] refPoints = (GeometryPoint[]) refField.GetValue(referencedElementID);

						GeometryPoint newStartPoint;
						double distanceAlongRef;
						double connectionAngleInRadians;
						bool onRefLink;
						// From the referenced link's points, this element's first segment and the
						// requested angle, the library returns the new start point, the distance
						// along the referenced link and the connection angle it applied.
						GeometryLibraryEx.GetLateralConnectionPoint(refPoints, myPoints[0], myPoints[1], geometryLateral.ConnectionAngleAtStartInRadians, out newStartPoint, out distanceAlongRef, out connectionAngleInRadians, out onRefLink);
						myPoints[0] = newStartPoint;
						editField.SetValue(elementID, myPoints);

                        // The raw library distance is kept for storage and also set on the
                        // caller's object; when units differ, the object's distance is then
                        // overwritten with its working-unit conversion.
                        distanceAtStartAlongReferencedLink = geometryLateral.DistanceAtStartAlongReferencedLink = distanceAlongRef;
                        if (WorkingUnitIndex != StorageUnitIndex)
                        {
                            geometryLateral.DistanceAtStartAlongReferencedLink = UnitLibrary.GetValueInWorkingUnit(distanceAlongRef, this);
                        }
                        geometryLateral.ConnectionAngleAtStartInRadians = connectionAngleInRadians;
					}
				}
			}

			if (geometryLateral.EnforceConnectionAngleAtStop)
			{
				DomainElementShapeType shapeType;
				// The stop end mirrors the start: a missing or non-polyline stop element leaves
				// the stop distance as given.
				int referencedElementID = StopElementID(elementID, out shapeType);

				if (referencedElementID != 0 && shapeType == DomainElementShapeType.Polyline)
				{
					// The geometry is fetched again here rather than reused from the start branch.
					IEditField editField = (IEditField) DomainDataSet.FieldManager.DomainElementField("HMIGeometry", AlternativeType.Id, DomainElementType.Id);
					GeometryPoint[] myPoints = (GeometryPoint[]) editField.GetValue(elementID);

					if (myPoints != null && myPoints.Length >= 2)
					{
						IField refField = DomainDataSet.FieldManager.DomainElementField("HMIGeometry", AlternativeType.Id, DomainDataSet.DomainElementTypeID(referencedElementID));
						GeometryPoint[] refPoints = (GeometryPoint[]) refField.GetValue(referencedElementID);

						GeometryPoint newStopPoint;
						double distanceAlongRef;
						double connectionAngleInRadians;
						bool onRefLink;
						// Direction comes from the last segment, taken from the final point back
						// to the one before it; for a two-point line that second point is the
						// start point.
						GeometryLibraryEx.GetLateralConnectionPoint(refPoints, myPoints[myPoints.Length - 1], myPoints[myPoints.Length - 2], geometryLateral.ConnectionAngleAtStopInRadians, out newStopPoint, out distanceAlongRef, out connectionAngleInRadians, out onRefLink);
						myPoints[myPoints.Length - 1] = newStopPoint;
						editField.SetValue(elementID, myPoints);

						// As at the start, storage gets the raw distance, and the caller's object
						// gets the working-unit one when units differ, plus the recomputed angle.
						distanceAtStopAlongReferencedLink = geometryLateral.DistanceAtStopAlongReferencedLink = distanceAlongRef;
                        if (WorkingUnitIndex != StorageUnitIndex)
                        {
                            geometryLateral.DistanceAtStopAlongReferencedLink = UnitLibrary.GetValueInWorkingUnit(distanceAlongRef, this);
                        }
                        geometryLateral.ConnectionAngleAtStopInRadians = connectionAngleInRadians;
					}
				}
			}
			//---------------------------------------------------

			AlternativeRecordDataBroker.SetValue(elementID, AlternativeID(), DistanceStartAlongRefFieldTypeId, distanceAtStartAlongReferencedLink);
			// All six broker writes come after both snaps, so recomputed distances and angles are
			// what get stored; the enforce flags are stored exactly as passed.
			AlternativeRecordDataBroker.SetValue(elementID, AlternativeID(), DistanceStopAlongRefFieldTypeId, distanceAtStopAlongReferencedLink);
			AlternativeRecordDataBroker.SetValue(elementID, AlternativeID(), EnforceAngleAtStartFieldTypeId, geometryLateral.EnforceConnectionAngleAtStart);
			AlternativeRecordDataBroker.SetValue(elementID, AlternativeID(), EnforceAngleAtStopFieldTypeId, geometryLateral.EnforceConnectionAngleAtStop);
			AlternativeRecordDataBroker.SetValue(elementID, AlternativeID(), ConnectionAngleAtStartFieldTypeId, geometryLateral.ConnectionAngleAtStartInRadians);
			AlternativeRecordDataBroker.SetValue(elementID, AlternativeID(), ConnectionAngleAtStopFieldTypeId, geometryLateral.ConnectionAngleAtStopInRadians);
		}

		public override IDictionary GetValues()
		{
			// One reader loads all six lateral fields at once; the using block disposes it after
			// the result is built.
			using (IAlternativeRecordDataReader reader = AlternativeRecord().GetDataReader(new string[] { "HMIGeometryLateralStartElementConnectionAngle",
                                                                                           "HMIGeometryLateralStartElementDistanceFromStartPoint",
																						   "HMIGeometryLateralStartElementEnforceConnectionAngle",
																						   "HMIGeometryLateralStopElementConnectionAngle",
																						   "HMIGeometryLateralStopElementDistanceFromStartPoint",
																						   "HMIGeometryLateralStopElementEnforceConnectionAngle" }))
			{
                // Angles are requested in degrees and distances in the working unit, so the loop
                // below does no per-value conversion.
                IHmIDToDoubleDictionary connectAngleStart   = (IHmIDToDoubleDictionary)reader.GetValues("HMIGeometryLateralStartElementConnectionAngle", UnitConversionManager.UnitIndex.AngleDegrees);
				IHmIDToDoubleDictionary distanceStart		= (IHmIDToDoubleDictionary)reader.GetValues("HMIGeometryLateralStartElementDistanceFromStartPoint", WorkingUnitIndex);
				IHmIDToObjectDictionary enforceAngleAtStart = (IHmIDToObjectDictionary)reader.GetValues("HMIGeometryLateralStartElementEnforceConnectionAngle");
				IHmIDToDoubleDictionary connectAngleStop	= (IHmIDToDoubleDictionary)reader.GetValues("HMIGeometryLateralStopElementConnectionAngle", UnitConversionManager.UnitIndex.AngleDegrees);
				IHmIDToDoubleDictionary distanceStop	   = (IHmIDToDoubleDictionary)reader.GetValues("HMIGeometryLateralStopElementDistanceFromStartPoint", WorkingUnitIndex);
				IHmIDToObjectDictionary enforceAngleAtStop = (IHmIDToObjectDictionary)reader.GetValues("HMIGeometryLateralStopElementEnforceConnectionAngle");

				// Capacity is preset to the start-angle count, which is the number of entries the
				// loop adds.
				IHmIDToObjectDictionary result = new HmIDToObjectHashtable(connectAngleStart.Count);

				// Only ids present in the start-angle dictionary appear in the result; every other
				// dictionary is indexed by that id, and both flag values must be boxed bools.
				IHmIDToDoubleDictionaryEnumerator en = connectAngleStart.GetEnumerator();
				while(en.MoveNext()) 
				{
					int elementId = en.Int32Key;
					double connectAngleStartValue = en.DoubleValue;
					double distanceStartValue = distanceStart[elementId];
					bool enforceAngleAtStartValue = (bool) enforceAngleAtStart[elementId];
					double connectAngleStopValue = connectAngleStop[elementId];
					double distanceStopValue = distanceStop[elementId];
					bool enforceAngleAtStopValue = (bool) enforceAngleAtStop[elementId];

                    result[elementId] = new GeometryLateral(enforceAngleAtStartValue, connectAngleStartValue, distanceStartValue,
                                                            enforceAngleAtStopValue, connectAngleStopValue, distanceStopValue);
				}
				return result;
			}
		}

		#endregion overrides

		#region construction
		public GeometryLateralFieldBase(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
		}


		#endregion Construction

        #region Overrides

        /// <summary>
        /// Reports the line-string geometry kind to GeometryFieldBase.
        /// </summary>
        protected override wkbGeometryType GeometryType
        {
            get { return wkbGeometryType.wkbLineString; }
        }

        #endregion Overrides

		#region Protected

		// field type ID of the Distance along reference field
		protected int DistanceStartAlongRefFieldTypeId
		{
			get
			{
				// Lazy lookup by field type name on the alternative type; the same pattern backs
				// all six id properties.
				if (distanceStartAlongRefFieldTypeId == 0)
					distanceStartAlongRefFieldTypeId = AlternativeType.FieldType("HMIGeometryLateralStartElementDistanceFromStartPoint").Id;
				return distanceStartAlongRefFieldTypeId;
			}
		}

		// field type ID of the Distance along reference field
		protected int DistanceStopAlongRefFieldTypeId
		{
			get
			{
				if (distanceStopAlongRefFieldTypeId == 0)
					distanceStopAlongRefFieldTypeId = AlternativeType.FieldType("HMIGeometryLateralStopElementDistanceFromStartPoint").Id;
				return distanceStopAlongRefFieldTypeId;
			}
		}


		// field type ID of the EnforceAngleAtStart field
		protected int EnforceAngleAtStartFieldTypeId
		{
			get
			{
				if (enforceAngleAtStartFieldTypeId == 0)
					enforceAngleAtStartFieldTypeId = AlternativeType.FieldType("HMIGeometryLateralStartElementEnforceConnectionAngle").Id;
				return enforceAngleAtStartFieldTypeId;
			}
		}

		// field type ID of the EnforceAngleAtStop field
		protected int EnforceAngleAtStopFieldTypeId
		{
			get
			{
				if (enforceAngleAtStopFieldTypeId == 0)
					enforceAngleAtStopFieldTypeId = AlternativeType.FieldType("HMIGeometryLateralStopElementEnforceConnectionAngle").Id;
				return enforceAngleAtStopFieldTypeId;
			}
		}

		// field type ID of the ConnectionAngleAtStart field
		protected int ConnectionAngleAtStartFieldTypeId
		{
			get
			{
				if (connectionAngleAtStartFieldTypeId == 0)
					connectionAngleAtStartFieldTypeId = AlternativeType.FieldType("HMIGeometryLateralStartElementConnectionAngle").Id;
				return connectionAngleAtStartFieldTypeId;
			}
		}

		// field type ID of the ConnectionAngleAtStop field
		protected int ConnectionAngleAtStopFieldTypeId
		{
			get
			{
				if (connectionAngleAtStopFieldTypeId == 0)
					connectionAngleAtStopFieldTypeId = AlternativeType.FieldType("HMIGeometryLateralStopElementConnectionAngle").Id;
				return connectionAngleAtStopFieldTypeId;
			}
		}

		// Gets the start element's ID and shape type.
		protected int StartElementID(int elementID, out DomainElementShapeType shapeType)
		{
			// Reads the topology start element id for this element's type, with 2 passed as the
			// alternative type argument; a value that is not an int yields 0 and shape None, which
			// callers treat as no reference.
			IField startElementIDField = DomainDataSet.FieldManager.DomainElementField("HMITopologyStartElementID", 2, DomainElementType.Id);
			object startElementID = startElementIDField.GetValue(elementID);
			if (startElementID is int)
			{
				int startID = (int) startElementID;
				// The shape type is that of the referenced element's own domain element type,
				// found through the data set type.
				shapeType = DomainDataSet.DomainDataSetType().DomainElementType(DomainDataSet.DomainElementTypeID(startID)).DomainElementShapeType();
				return startID;
			}
			shapeType = DomainElementShapeType.None;
			return 0;
		}

		// Gets the stop element's ID and shape type.
		protected int StopElementID(int elementID, out DomainElementShapeType shapeType)
		{
			// Same steps as StartElementID, using the stop end's topology field.
			IField stopElementIDField = DomainDataSet.FieldManager.DomainElementField("HMITopologyStopElementID", 2, DomainElementType.Id);
			object stopElementID = stopElementIDField.GetValue(elementID);
			if (stopElementID is int)
			{
				int stopID = (int) stopElementID;
				shapeType = DomainDataSet.DomainDataSetType().DomainElementType(DomainDataSet.DomainElementTypeID(stopID)).DomainElementShapeType();
				return stopID;
			}
			shapeType = DomainElementShapeType.None;
			return 0;
		}

		#endregion Protected
	}
	#endregion GeoemetryLateralField
}
