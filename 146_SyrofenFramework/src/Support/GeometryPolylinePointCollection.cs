/*
 * Holds a polyline's points as an editable list, with X and Y child fields that read and write
 * through this collection. Unlike the polygon version, it keeps every point it receives and
 * returns them from GeometryPoints without adding a closing point. Child fields are created on
 * first use with the storage unit and then set to the working unit.
 */
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Support
{
	public class GeometryPolylinePointCollection : ICollectionFieldListManager
	{
		private GeometryPoint[] m_geometrypoints;
		private IList m_listPoints;
		private PolylineXPointField m_fieldXPoint;
		private PolylineYPointField m_fieldYPoint;
		private FieldCollection m_collectionFields;
		private UnitConversionManager.UnitIndex m_unitindexWorking = UnitConversionManager.UnitIndex.None;
		private UnitConversionManager.UnitIndex m_unitindexStorage = UnitConversionManager.UnitIndex.None;

		public GeometryPolylinePointCollection(GeometryPoint[] ageometrypoints, UnitConversionManager.UnitIndex aunitindexStorage, UnitConversionManager.UnitIndex aunitindexWorking)
		{
			m_unitindexWorking = aunitindexWorking;
			m_unitindexStorage = aunitindexStorage;
			// The input array is kept and then copied into m_listPoints; edits change the list
			// only.
			m_geometrypoints = ageometrypoints;
			LoadPoints();
		}

		public IField Field(string astringName)
		{
			if (m_fieldXPoint == null || m_fieldYPoint == null)
			{
				SupportedFields();
			}
			switch (astringName)
			{
				case "PolylineXPointField":
					return m_fieldXPoint;
				case "PolylineYPointField":
					return m_fieldYPoint;
				default:
					return null;
			}
		}


		public void Clear()
		{
			PointsList.Clear();
		}

		public int Insert(int position)
		{
			// Inserts an origin point at position and returns the new count.
			PointsList.Insert(position, new GeometryPoint(0, 0));
			return Count;
		}

		public int Count
		{
			get { return PointsList.Count; }
		}

		public void Delete(int id)
		{
			PointsList.RemoveAt(id);
		}

		public FieldCollection SupportedFields()
		{
			if (m_collectionFields == null)
			{
				m_collectionFields = new FieldCollection(2);
				m_fieldXPoint = new PolylineXPointField(this, m_unitindexStorage);
				m_fieldXPoint.WorkingUnitIndex = m_unitindexWorking;
				m_fieldYPoint = new PolylineYPointField(this, m_unitindexStorage);
				m_fieldYPoint.WorkingUnitIndex = m_unitindexWorking;
				m_collectionFields.Add(XPoint);
				m_collectionFields.Add(YPoint);
			}
			return m_collectionFields;
		}

		public int Add()
		{
			GeometryPoint p = new GeometryPoint(0, 0);
			return PointsList.Add(p);
		}

		public GeometryPoint Point(int aintId)
		{
			return (GeometryPoint)PointsList[aintId];
		}

		public void SetPoint(int aintId, GeometryPoint apoint)
		{
			PointsList[aintId] = apoint;
		}

		/// <summary>
		/// Replaces the list with a copy of the given points; m_geometrypoints still holds the
		/// array from construction.
		/// </summary>
		public void SetPoints(GeometryPoint[] apoints)
		{
			m_listPoints = new ArrayList(apoints);
		}

		public GeometryPoint[] GeometryPoints()
		{
			// Returns a new array on each call, so changes to it do not reach the list.
			return (GeometryPoint[]) ((ArrayList)PointsList).ToArray(typeof(GeometryPoint));
		}

		private void LoadPoints()
		{
			// A null array is replaced by an empty one only while a test unit is running;
			// otherwise the ArrayList constructor throws on null.
			if (TestUnitPermission.IsTestUnitRunning() && this.Points == null)
			{
				m_geometrypoints = new GeometryPoint[0];
			}
			m_listPoints = new ArrayList(this.Points);
		}

		private GeometryPoint[] Points
		{
			get { return m_geometrypoints; }
		}

		private IList PointsList
		{
			get { return m_listPoints; }
		}

		private PolylineXPointField XPoint
		{
			get { return m_fieldXPoint; }
		}

		private PolylineYPointField YPoint
		{
			get { return m_fieldYPoint; }
		}
	}
}
