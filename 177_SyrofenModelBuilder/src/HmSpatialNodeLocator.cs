using System;
using System.Collections;
using Syrofen.Support.Library;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.ModelBuilder
{
	/// <summary>
	/// Finds nodes by position using two lists sorted by X and by Y; each list of coordinates is
	/// kept parallel with its list of nodes.
	/// </summary>
	public class HmSpatialNodeLocator
	{
		private IGeometryPointField m_cachedGeometryField;
		private int m_domainTypeOfCachedGeometryField;

		private ArrayList m_xcoordinates = new ArrayList();
		private ArrayList m_xnodes = new ArrayList();

		private ArrayList m_ycoordinates = new ArrayList();
		private ArrayList m_ynodes = new ArrayList();

		private Unit m_coordinateUnit = Unit.Feet;

		public HmSpatialNodeLocator(Unit aunit)
		{
			m_coordinateUnit = aunit;
		}

		public HmSpatialNodeLocator(ArrayList anodes, Unit aunit) : this(aunit)
		{
			foreach (IDomainElement node in anodes)
			{
				AddNode(node);
			}
		}

		public void AddNode(IDomainElement anode)
		{
			IGeometryPointField geometryfield = GeometryField(anode);
			GeometryPoint anodegeometry = geometryfield.GetPoint(anode.Id);

			// Add the nodes by the x coordinate.
			int insertlocation;
			double xcoordinate = anodegeometry.X;
			int xindex = m_xcoordinates.BinarySearch(xcoordinate);
			// A negative BinarySearch result is the bitwise complement of the insert point; for
			// -3, 3 minus 1 gives index 2, the same as ~(-3). Equal coordinates go in at the index
			// the search found.
			insertlocation = (xindex >= 0) ? xindex : Math.Abs(xindex) - 1;
			m_xcoordinates.Insert(insertlocation, xcoordinate);
			m_xnodes.Insert(insertlocation, anode);

			// Add the nodes by the y coordinate.
			double ycoordinate = anodegeometry.Y;
			int yindex = m_ycoordinates.BinarySearch(ycoordinate);
			insertlocation = (yindex >= 0) ? yindex : Math.Abs(yindex) - 1;
			m_ycoordinates.Insert(insertlocation, ycoordinate);
			m_ynodes.Insert(insertlocation, anode);
		}

		public void RemoveNode(IDomainElement anode)
		{
			IGeometryPointField geometryfield = GeometryField(anode);
			GeometryPoint anodegeometry = geometryfield.GetPoint(anode.Id);

			// Remove the nodes by the x coordinate.
			double xcoordinate = anodegeometry.X;
			int xindex = m_xcoordinates.BinarySearch(xcoordinate);
			// A node whose coordinate is not found is left alone; its geometry must not change
			// between AddNode and RemoveNode.
			if (xindex >= 0)
			{
				// BinarySearch can land on any of several equal coordinates, so this steps back to
				// the first equal entry and then scans forward for the matching Id.
				while ((xindex > 0) && ((double) m_xcoordinates[xindex - 1] == xcoordinate))
				{
					xindex--;
				}
				while (((double) m_xcoordinates[xindex] == xcoordinate) && 
					(((IDomainElement) m_xnodes[xindex]).Id != anode.Id))
				{
					xindex++;
				}
				m_xcoordinates.RemoveAt(xindex);
				m_xnodes.RemoveAt(xindex);
			}

			// Remove the nodes by the y coordinate.
			double ycoordinate = anodegeometry.Y;
			int yindex = m_ycoordinates.BinarySearch(ycoordinate);
			if (yindex >= 0)
			{
				while ((yindex > 0) && ((double) m_ycoordinates[yindex - 1] == ycoordinate))
				{
					yindex--;
				}
				while (((double) m_ycoordinates[yindex] == ycoordinate) && 
					(((IDomainElement) m_ynodes[yindex]).Id != anode.Id))
				{
					yindex++;
				}
				m_ycoordinates.RemoveAt(yindex);
				m_ynodes.RemoveAt(yindex);
			}
		}

		public IDomainElement ClosestNodeTo(double ax1, double ay1, double atolerance, int aexcludeID)
		{
			IDomainElement retnode = null;

			ArrayList nodesinfence = NodesIn((ax1 - atolerance), (ay1 - atolerance), (ax1 + atolerance), (ay1 + atolerance));
			// Starting at the tolerance rejects corner hits of the square fence that lie farther
			// than the tolerance. Using <= lets later nodes win ties.
			double shortestdistance = atolerance;
			foreach (IDomainElement anode in nodesinfence)
			{
				if (anode.Id != aexcludeID)
				{
					IGeometryPointField geometryField = GeometryField(anode);
					GeometryPoint anodegeometry = geometryField.GetPoint(anode.Id);
					double nodex = anodegeometry.X;
					double nodey = anodegeometry.Y;

					double tempdistance = GeometryLibrary.GetDistance(ax1, ay1, nodex, nodey);
					if (tempdistance <= shortestdistance)
					{
						shortestdistance = tempdistance;
						retnode = anode;
					}
				}
			}

			return retnode;
		}

		/// <summary>
		/// Returns nodes inside the rectangle from (ax1, ay1) to (ax2, ay2), bounds included; ax1
		/// must not exceed ax2, nor ay1 exceed ay2.
		/// </summary>
		public ArrayList NodesIn(double ax1, double ay1, double ax2, double ay2)
		{
			int index1x = m_xcoordinates.BinarySearch(ax1);
			int index2x = m_xcoordinates.BinarySearch(ax2);

			// No nodes found within the range.
			if ((index1x < 0) && (index1x == index2x))
			{
				return new ArrayList();
			}
			
			// Otherwise, we've found the nearest point to ax1 and the nearest point to ax2.
			// If the exact point was not found, get the closest point.
			if (index1x < 0)
			{
				index1x = Math.Abs(index1x) - 1;
			}
			if (index2x < 0)
			{
				// The complement minus one more gives the last element below ax2; for -5, 5 minus
				// 2 gives index 3.
				index2x = Math.Abs(index2x) - 2;
			}

			// Nodes are keyed by Id so the Y pass can test membership in the X range.
			Hashtable xs = new Hashtable();
			for (int i = index1x; i <= index2x; i++)
			{
				IDomainElement node = (IDomainElement) m_xnodes[i];
				xs[node.Id] = node;
			}

			int index1y = m_ycoordinates.BinarySearch(ay1);
			int index2y = m_ycoordinates.BinarySearch(ay2);

			// No nodes found within the range.
			if ((index1y < 0) && (index1y == index2y))
			{
				return new ArrayList();
			}
			
			// Otherwise, we've found the nearest point to ay1 and the nearest point to ay2.
			// If the exact point was not found, get the closest point.
			if (index1y < 0)
			{
				index1y = Math.Abs(index1y) - 1;
			}
			if (index2y < 0)
			{
				index2y = Math.Abs(index2y) - 2;
			}

			ArrayList intersection = new ArrayList();
			for (int i = index1y; i <= index2y; i++)
			{
				IDomainElement node = (IDomainElement) m_ynodes[i];
				if (xs.ContainsKey(node.Id))
				{
					intersection.Add(node);
				}
			}

			return intersection;
		}

		private IGeometryPointField GeometryField(IDomainElement anode)
		{
			// The field is cached per element type. The default type 0 matches before any fetch,
			// leaving the field null for nodes of type 0.
			if (m_domainTypeOfCachedGeometryField != anode.DomainElementTypeID)
			{
				m_cachedGeometryField = (IGeometryPointField) anode.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
				// Points are read in the locator's unit, so tolerances and query ranges must use
				// that unit.
				m_cachedGeometryField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(m_coordinateUnit);
				m_domainTypeOfCachedGeometryField = anode.DomainElementTypeID;
			}

			return m_cachedGeometryField;
		}
	}
}
