/*
 * Holds one polygon ring as an editable list of points, with X and Y child fields that read and
 * write through this collection. The constructor drops the last point of the ring it receives, and
 * GeometryPoints(true) appends the first point again. The list edited here therefore has no
 * closing point, while the ring handed back has one. Storage and working unit indexes are passed
 * on to the child fields, which SupportedFields or Field create on first use.
 */
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Support
{
	public class GeometryPolygonPointCollection : ICollectionFieldListManager
	{
		/// <summary>
		/// Copy of the input ring without its last point; it only seeds m_listPoints.
		/// </summary>
		private GeometryPoint[] m_geometrypoints;
		private IList m_listPoints;
		private PolygonXPointField m_fieldXPoint;
		private PolygonYPointField m_fieldYPoint;
		private FieldCollection m_collectionFields;
		private UnitConversionManager.UnitIndex m_unitindexWorking = UnitConversionManager.UnitIndex.None;
		private UnitConversionManager.UnitIndex m_unitindexStorage = UnitConversionManager.UnitIndex.None;



		public GeometryPolygonPointCollection(GeometryPoint[] ageometrypoints, UnitConversionManager.UnitIndex aunitindexStorage, UnitConversionManager.UnitIndex aunitindexWorking)
		{
			m_unitindexWorking = aunitindexWorking;
			m_unitindexStorage = aunitindexStorage;
			LoadPoints(ageometrypoints);
		}

		public IField Field(string astringName)
		{
			// Either lookup path creates both child fields together on first use.
			if (m_fieldXPoint == null || m_fieldYPoint == null)
			{
				SupportedFields();
			}
			switch (astringName)
			{
			   case "PolygonXPointField":
				  return m_fieldXPoint;
			   case "PolygonYPointField":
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
			// New points start at the origin; Insert returns the new count, not the position.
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
				m_fieldXPoint = new PolygonXPointField(this, m_unitindexStorage);
				m_fieldXPoint.WorkingUnitIndex = m_unitindexWorking;
				m_fieldYPoint = new PolygonYPointField(this, m_unitindexStorage);
				m_fieldYPoint.WorkingUnitIndex = m_unitindexWorking;
				m_collectionFields.Add(XPoint);
				m_collectionFields.Add(YPoint);
			}
			return m_collectionFields;
		}

		public int Add()
		{
			GeometryPoint p = new GeometryPoint(0, 0);
			// Returns the index ArrayList assigns to the new point.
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

		public void SetPoints(GeometryPoint[][] apoints)
		{
			// Only the first ring of the array is kept; any further rings are ignored.
			m_listPoints = new ArrayList(apoints[0]);
		}

		public GeometryPoint[][] GeometryPoints(bool aboolAddDuplicatePoint)
		{
			// The closing point is added to the list itself, not only to the returned array, so
			// each call with true adds one more entry; an empty list throws here.
			if (aboolAddDuplicatePoint)
				PointsList.Add(PointsList[0]);

			GeometryPoint[] list = (GeometryPoint[]) ((ArrayList)PointsList).ToArray(typeof(GeometryPoint));
			return new GeometryPoint[][] { list }; 
		}

		private void LoadPoints(GeometryPoint[] ageometrypoints)
		{
			// A ring of n points becomes n - 1 points; an empty array gives a length of -1, and
			// creating the array throws.
			m_geometrypoints = new GeometryPoint[ageometrypoints.Length - 1];
			for (int x = 0; x < ageometrypoints.Length - 1; x++)
			{
				m_geometrypoints[x] = ageometrypoints[x];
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

		private PolygonXPointField XPoint
		{
			get { return m_fieldXPoint; }
		}

		private PolygonYPointField YPoint
		{
			get { return m_fieldYPoint; }
		}
	}
}
