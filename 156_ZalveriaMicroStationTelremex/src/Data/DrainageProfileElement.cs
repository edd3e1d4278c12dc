/*
 * Holds one drainage profile read from a native PROFILEORIGIN structure: its name, scales, grid
 * station and elevation limits, origin, and node and link lists. Initialize copies the scalar
 * values first and then fills the lists through AddNodes and AddLinks, in that order. The Nodes
 * and Links getters create the lists on first access.
 */
using System.Collections;
using Syrofen.Support.Support;

namespace Zalveria.MicroStation.Telremex.Data
{
	public partial class DrainageProfileElement : DrainageNetworkElement
	{
		private double m_verticalScale;
		private double m_horizontalScale;
		private double m_length;
		private double m_maximumElevation;
		private double m_minimumElevation;
		private GeometryPoint m_origin;

		private ArrayList m_pNodes;
		private ArrayList m_pLinks;

		public DrainageProfileElement(ProjectFlags flags) : base(flags)
		{
			m_pNodes = null;
			m_pLinks = null;
		}

		/// <summary>
		/// Returns false as soon as the name is missing or a list step fails. Values already copied
		/// stay on the object, and AddLinks is not attempted when AddNodes fails. pProfile is
		/// dereferenced throughout, so it must point to a valid profile for the whole call.
		/// </summary>
		public unsafe bool Initialize(PROFILEORIGIN* pProfile)
		{
			sbyte* pName = TelremexDrg.gpkDrgProfile_getName(pProfile);
			if (pName == null)
				return false;

			// new string(sbyte*) reads a null-terminated string in the system default ANSI code
			// page.
			Name = new string(pName);
			m_verticalScale = TelremexDrg.gpkHydProfileDef_getVerticalScale(pProfile);
			m_horizontalScale = TelremexDrg.gpkHydProfileDef_getHorizontalScale(pProfile);
			// Length holds the profile's maximum grid station.
			m_length = TelremexDrg.gpkHydProfileDef_getMaxGridStation(pProfile);
			m_maximumElevation = TelremexDrg.gpkHydProfileDef_getMaxGridElevation(pProfile);
			m_minimumElevation = TelremexDrg.gpkHydProfileDef_getMinGridElevation(pProfile);
			_dPoint3d* pPoint = TelremexDrg.gpkHydProfileDef_getOriginPoint(pProfile);
			// Only x and y are kept; the z of the native point is dropped.
			m_origin = new GeometryPoint(pPoint->x, pPoint->y);

			if (!AddNodes(pProfile))
				return false;

			return AddLinks(pProfile);
		}

		public override int DomainElementType()
		{
			return -1;
		}

		public double VerticalScale
		{
			get { return m_verticalScale; }
			set { m_verticalScale = value; }
		}
		public double HorizontalScale
		{
			get { return m_horizontalScale; }
			set { m_horizontalScale = value; }
		}
		public double Length
		{
			get { return m_length; }
			set { m_length = value; }
		}
		public double MaximumElevation
		{
			get { return m_maximumElevation; }
			set { m_maximumElevation = value; }
		}
		public double MinimumElevation
		{
			get { return m_minimumElevation; }
			set { m_minimumElevation = value; }
		}
		public GeometryPoint Origin
		{
			get { return m_origin; }
			set { m_origin = value; }
		}
		public ArrayList Nodes
		{
			get { 
				// Both lists start null from the constructor and are created empty on first
				// access, so these getters never return null.
				if (m_pNodes == null)
					m_pNodes = new ArrayList();

				return m_pNodes;
			}
		}
		public ArrayList Links
		{
			get { 
				if (m_pLinks == null)
					m_pLinks = new ArrayList();

				return m_pLinks;
			}
		}
	}
}
