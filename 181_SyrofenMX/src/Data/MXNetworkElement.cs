/*
 * Defines the abstract base shared by network elements: a name and label, library item references,
 * a drawing element reference, a network name and a point geometry. Each subclass reports its kind
 * through DomainElementType. Geometry is rebuilt either from a region's coordinate list or from a
 * leg's offset coordinate IDs looked up in a caller-supplied map. Both paths mark HasGeometry true
 * only when the point array holds more than one entry. The reference string properties return
 * String.Empty in place of null.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support; 
using Syrofen.Support.Support;
using Syrofen.Support.User;

using System.Collections;
using Bentley.Civil.MX.Interop.MXDrainage;

namespace Syrofen.MX.Data
{
	public abstract class MXNetworkElement
	{
		private string m_Name;
		private string m_Label;
		/// <summary>
		/// Protected so that subclasses can set it directly; the public HasGeometry property only
		/// reads it.
		/// </summary>
		protected bool m_HasGeometry;
		/// <summary>
		/// Set only through HasRealGeometry. The Update methods never change it, so it is
		/// independent of m_HasGeometry.
		/// </summary>
		private bool   m_bHasRealGeometry;

		private GeometryPoint[]	m_Points;

		private int			m_HMId;
		private string		m_LibraryItem;
		private string		m_LibraryItemDescription;

		private bool		m_isMSElement;
		private string		m_Element;
		private string		m_NetworkName;
		
		//***********************************************************************
		public MXNetworkElement()
		{}

		//***********************************************************************
		public abstract int DomainElementType(  );

		//***********************************************************************
		public bool UpdateGeometry( RegionItem oArea )
		{			
			// The array is sized from CoordCount, not from the number of coordinates enumerated.
			// More coordinates than CoordCount throws IndexOutOfRangeException, and fewer leaves
			// trailing null slots.
			m_Points = new GeometryPoint[ oArea.CoordCount ];

			int i=0;
			foreach( CoordItem oCoord in (CoordList) oArea.Coords )
			{
				GeometryPoint geom = new GeometryPoint(oCoord.X, oCoord.Y);
				m_Points[i++] = geom;
			}

			// At least two points are needed. A region with one coordinate gives false, yet Points
			// still holds that single point.
			if ( m_Points.Length > 1 )
			{
				m_HasGeometry = true;
			}
			else
			{
				m_HasGeometry = false;
			}

			return m_HasGeometry;
		}

		//***********************************************************************
		public bool UpdateOffsetGeometry( LegItem oLeg, Hashtable coordsMap )
		{			
			m_Points = new GeometryPoint[ (int)oLeg.OffsetPointsNum ];

			int i=0;
			foreach(int iCoord in  oLeg.OffsetCoordID)
			{
				// A missing key makes the Hashtable return null, and a value of another type makes
				// the as-cast return null. Either way that ID is skipped and the array tail stays
				// null. For example, IDs {10, 11, 12} with 11 missing produce [p10, p12, null].
				CoordItem oCoord = coordsMap[iCoord] as CoordItem;
				if(oCoord != null)
				{
					GeometryPoint geom = new GeometryPoint(oCoord.X, oCoord.Y);
					m_Points[i++] = geom;
				}
			}

			// The test uses the array length, not the number of points actually filled. In the
			// example above the length is 3, so HasGeometry is true despite the unresolved ID.
			if ( m_Points.Length > 1 )
			{
				m_HasGeometry = true;
			}
			else
			{
				m_HasGeometry = false;
			}

			return m_HasGeometry;
		}		
		
		//***********************************************************************
		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		//***********************************************************************
		public string Label
		{
			get { return m_Label; }
			set { m_Label = value; }
		}

		//***********************************************************************
		public GeometryPoint[] Points
		{
			// Assigning Points directly does not recompute HasGeometry.
			get { return m_Points; }
			set { m_Points	= value; }
		}

		//***********************************************************************
		public bool HasGeometry
		{
			get { return m_HasGeometry; }
		}
		
		//***********************************************************************
		public string LibraryItem
		{
			get 
			{	
				// A null value is returned as String.Empty so callers can compare or concatenate
				// without a null check. The same pattern is used for the other reference strings
				// below.
				if ( m_LibraryItem == null )
				{
					return String.Empty;
				}
				return m_LibraryItem; 
			}
			set { m_LibraryItem = value; }
		}

		//***********************************************************************
		public string LibraryItemDescription
		{
			get 
			{	
				if ( m_LibraryItemDescription == null )
				{
					return String.Empty;
				}
				return m_LibraryItemDescription; 
			}
			set { m_LibraryItemDescription = value; }
		}

		//***********************************************************************
		public int HMId
		{
			get { return m_HMId; }
			set { m_HMId = value; }
		}

		//***********************************************************************
		public bool HasRealGeometry 
		{
			get{ return m_bHasRealGeometry; }
			set{ m_bHasRealGeometry = value; }
		}

		//***********************************************************************
		public bool HasMSElement 
		{
			get{ return m_isMSElement; }
			set{ m_isMSElement = value; }
		}
		
		//***********************************************************************
		public string ElementRef
		{
			get 
			{	
				if ( m_Element == null )
				{
					return String.Empty;
				}
				return m_Element; 
			}
			set { m_Element = value; }
		}

		//***********************************************************************
		public string NetworkName
		{
			get 
			{	
				if ( m_NetworkName == null )
				{
					return String.Empty;
				}
				return m_NetworkName; 
			}
			set { m_NetworkName = value; }
		}
	}
}
