/*
 * Stores polyline geometry for domain elements as line-string WKB byte arrays through the
 * alternative record data broker. Point coordinates are converted between working and storage
 * units whenever their unit indexes differ. Single-element reads and writes go through GetPoints
 * and SetPoints, while bulk access decodes or encodes WKB around the base class's GetValues and
 * SetValues. A write through SetPoints with a non-empty array also recomputes the element's scaled
 * length in a separate field of the alternative record, and every such write updates the bounding
 * box.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Support.Library;

namespace Syrofen.Domain.ModelingObjects
{

	#region GeometryPolylineFieldBase
	public abstract class GeometryPolylineFieldBase : GeometryFieldBase
		, IGeometryPolylineField
	{
		#region Overrides of GeometryFieldBase
		protected override wkbGeometryType GeometryType
		{
			get
			{
				return wkbGeometryType.wkbLineString;
			}
		}
		#endregion

		#region Overrides of IField Members
		public override object GetValue(int elementID)
		{
			return GetPoints(elementID);
		}

		public override void SetValue(int elementID, object value)
		{
			SetPoints(elementID, (GeometryPoint[]) value);
		}

		public override IDictionary GetValues()
		{
			// The base dictionary maps element IDs to stored WKB bytes. Each entry is decoded into
			// a new points array, which is converted from storage to working units only when the
			// two unit indexes differ.
			IHmIDToObjectDictionary valueDic = (IHmIDToObjectDictionary) base.GetValues();
			IHmIDToObjectDictionary resultDic = new HmIDToObjectHashtable(valueDic.Count);
			IHmIDToObjectDictionaryEnumerator dicEnumerator = valueDic.GetEnumerator();
			if (StorageUnitIndex == WorkingUnitIndex)
			{
				while (dicEnumerator.MoveNext())
				{
					resultDic.Add(dicEnumerator.Int32Key, GeometryLibraryEx.ReadPoints((byte[]) dicEnumerator.Value));
				}
			}
			else
			{
				Unit workingUnit = UnitConversionManager.Current.UnitAt(WorkingUnitIndex);
				Unit storageUnit = UnitConversionManager.Current.UnitAt(StorageUnitIndex);
				while (dicEnumerator.MoveNext())
				{
					GeometryPoint[] points = GeometryLibraryEx.ReadPoints((byte[]) dicEnumerator.Value);
					for (int i = 0; i < points.Length; i++)
					{
						points[i].X = workingUnit.ConvertFrom(points[i].X, storageUnit);
						points[i].Y = workingUnit.ConvertFrom(points[i].Y, storageUnit);

					}
					resultDic.Add(dicEnumerator.Int32Key, points);
				}
			}
			return resultDic;
		}

		public override void SetValues(SetValuesOperation operation, object value)
		{
			// Incoming points are in working units. They are converted in place to storage units
			// before being encoded as one WKB array for the base bulk write.
			GeometryPoint[] points = (GeometryPoint[]) value;
			if (StorageUnitIndex != WorkingUnitIndex)
			{
				Unit workingUnit = UnitConversionManager.Current.UnitAt(WorkingUnitIndex);
				Unit storageUnit = UnitConversionManager.Current.UnitAt(StorageUnitIndex);
				for (int i = 0; i < points.Length; i++)
				{
					points[i].X = storageUnit.ConvertFrom(points[i].X, workingUnit);
					points[i].Y = storageUnit.ConvertFrom(points[i].Y, workingUnit);
				}
			}
			byte[] wkb = GeometryLibraryEx.WritePoints(points);
			base.SetValues(operation, wkb);
		}

		#endregion

		#region IGeometryPolylineField Members
		public void RefreshScaledLengths(IHmIDToObjectDictionary valuesDic)
		{
			IHmIDToObjectDictionaryEnumerator valuesDicEnumerator = valuesDic.GetEnumerator();
			while (valuesDicEnumerator.MoveNext())
			{
				RefreshScaledLength(valuesDicEnumerator.Int32Key, (GeometryPoint[]) valuesDicEnumerator.Value);
			}
		}

		#endregion

		public void SetPoints(int id, GeometryPoint[] points)
		{
			LogSetValueContext(id);
			// When the units differ, a fresh array is built, so the caller's points stay in
			// working units. When the units are equal, the same array is encoded directly.
			GeometryPoint[] valuePoints = points;
			if (StorageUnitIndex != WorkingUnitIndex)
			{
				Unit workingUnit = UnitConversionManager.Current.UnitAt(WorkingUnitIndex);
				Unit storageUnit = UnitConversionManager.Current.UnitAt(StorageUnitIndex);
				valuePoints = new GeometryPoint[points.Length];
				for (int i = 0; i < points.Length; i++)
				{
					valuePoints[i] = new GeometryPoint(storageUnit.ConvertFrom(points[i].X, workingUnit), storageUnit.ConvertFrom(points[i].Y, workingUnit));
				}
			}
			byte[] wkb = GeometryLibraryEx.WritePoints(valuePoints);
			AlternativeRecordDataBroker.SetValue(id, AlternativeID(), Id, false, wkb);

			// This runs after the WKB write. A null or empty point array leaves the scaled length
			// untouched.
			RefreshScaledLength(id, valuePoints);
			UpdateBoundingBox(points);
		}

		public GeometryPoint[] GetPoints(int id)
		{
			// Returns null when nothing is stored for the element; otherwise the decoded array is
			// converted to working units in place.
			byte[] wkb = (byte[]) AlternativeRecordDataBroker.GetValue(id, AlternativeID(), Id);
			GeometryPoint[] result = null;
			if (wkb != null)
			{
				result = GeometryLibraryEx.ReadPoints(wkb);
				if (StorageUnitIndex != WorkingUnitIndex)
				{
					Unit workingUnit = UnitConversionManager.Current.UnitAt(WorkingUnitIndex);
					Unit storageUnit = UnitConversionManager.Current.UnitAt(StorageUnitIndex);
					for (int i = 0; i < result.Length; i++)
					{
						result[i].X = workingUnit.ConvertFrom(result[i].X, storageUnit);
						result[i].Y = workingUnit.ConvertFrom(result[i].Y, storageUnit);

					}
				}
			}
			return result;
		}

		public GeometryPolylineFieldBase(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
			: base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
		}


		#region ScaledLength storage

		private int scaledLengthFieldTypeID;

		protected int ScaledLengthFieldTypeID
		{
			get
			{
				// Zero means the ID has not been looked up yet, so the name lookup repeats on
				// every access if the resolved ID is itself 0.
				if (scaledLengthFieldTypeID == 0)
				{
					scaledLengthFieldTypeID = AlternativeType.FieldType("HMIGeometryScaledLength").Id;
				}
				return scaledLengthFieldTypeID;
			}
		}

		private void RefreshScaledLength(int id, GeometryPoint[] points)
		{
			if (points != null && points.Length != 0)
			{
				// Writes the polyline length into the scaled-length field of the current
				// alternative record, passing WorkingUnitIndex as the unit index of the value.
				AlternativeRecord().SetValue(id, ScaledLengthFieldTypeID, WorkingUnitIndex, MathLibrary.CalculatePolylineLength(points));
			}
		}
		#endregion
	}
	#endregion
}
