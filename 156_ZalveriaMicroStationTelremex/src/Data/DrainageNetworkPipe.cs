/*
 * Holds the properties of a link between two drainage nodes: the upstream and downstream node
 * names and references, pipe or ditch geometry, inverts, hold flags, and local slope, velocity and
 * cover limits. Two members derive values from stored fields. HasLocalConstraints is true when any
 * of the six limits is non-zero, and IsDitch reads and writes the link type field.
 * DomainElementType returns 3017 for SUE elements and 3 otherwise.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Zalveria.MicroStation.Telremex.Data
{
	public class DrainageNetworkPipe : DrainageNetworkElement
	{
		private int m_type;

		private int m_ditchType;

		private string m_pUpstreamName;

		private string m_pDownstreamName;

		/// <summary>
		/// Both node references are set to null in the constructor and are exposed only through
		/// read-only properties, so callers must allow for null.
		/// </summary>
		private DrainageNetworkNode m_pUpstreamNode;

		private DrainageNetworkNode m_pDownstreamNode;

		private double m_diameter;

		private double m_downstreamInvert;

		private double m_upstreamInvert;

		private double m_scaledLength;

		private bool m_holdDownstream;

		private bool m_holdUpstream;

		private bool m_isDesign;

		private int m_material;

		private int m_shapeType;

		private double m_mannings;

		private double m_maximumSlope;

		private double m_minimumSlope;

		private double m_maximumVelocity;

		private double m_minimumVelocity;

		private double m_minimumCover;

		private double m_maximumCover;

		private int m_numBarrels;

		private bool m_allowMultipleBarrels;

		private double m_rise;

		private int m_shape;

		private string m_pLinkDescription;

		private double m_span;

		private double m_ditchDepth;

		private double m_ditchBottomWidth;

		private double m_ditchTopWidth;

		private double m_leftSlope;

		private double m_rightSlope;

		private bool m_holdSlope;

		private int m_corrugations;

		private double m_maximumRise;

		private double m_minimumRise;

		public DrainageNetworkPipe(ProjectFlags flags) : base(flags)
		{
			m_pDownstreamNode = null;
			m_pUpstreamNode = null;
		}

		public override int DomainElementType()
		{
			int result;
			if (!IsSUE)
			{
				result = 3;
			}
			else
			{
				result = 3017;
			}
			return result;
		}

		/// <summary>
		/// Returns "" for a null or empty name. The UpName property, by contrast, returns the raw
		/// field, which may be null.
		/// </summary>
		public string UpstreamName()
		{
			string result;
			if (!string.IsNullOrEmpty(m_pUpstreamName))
			{
				result = m_pUpstreamName;
			}
			else
			{
				result = "";
			}
			return result;
		}

		public string DownstreamName()
		{
			string result;
			if (!string.IsNullOrEmpty(m_pDownstreamName))
			{
				result = m_pDownstreamName;
			}
			else
			{
				result = "";
			}
			return result;
		}

		public int Shape
		{
			get
			{
				return m_shape;
			}
		}

		public int Material
		{
			get
			{
				return m_material;
			}
			set
			{
				m_material = value;
			}
		}

		public int ShapeType
		{
			get
			{
				return m_shapeType;
			}
			set
			{
				m_shapeType = value;
			}
		}

		public double Mannings
		{
			get
			{
				return m_mannings;
			}
			set
			{
				m_mannings = value;
			}
		}

		public bool HoldSlope
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_holdSlope;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_holdSlope = value;
			}
		}

		public int Corrugations
		{
			get
			{
				return m_corrugations;
			}
			set
			{
				m_corrugations = value;
			}
		}

		public double MaximumRise
		{
			get
			{
				return m_maximumRise;
			}
			set
			{
				m_maximumRise = value;
			}
		}

		public double MinimumRise
		{
			get
			{
				return m_minimumRise;
			}
			set
			{
				m_minimumRise = value;
			}
		}

		public double Diameter
		{
			get
			{
				return m_diameter;
			}
			set
			{
				m_diameter = value;
			}
		}

		public double DownstreamInvert
		{
			get
			{
				return m_downstreamInvert;
			}
			set
			{
				m_downstreamInvert = value;
			}
		}

		public double UpstreamInvert
		{
			get
			{
				return m_upstreamInvert;
			}
			set
			{
				m_upstreamInvert = value;
			}
		}

		public double ScaledLength
		{
			get
			{
				return m_scaledLength;
			}
			set
			{
				m_scaledLength = value;
			}
		}

		public bool IsDesign
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_isDesign;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_isDesign = value;
			}
		}

		public double Rise
		{
			get
			{
				return m_rise;
			}
			set
			{
				m_rise = value;
			}
		}

		public double Span
		{
			get
			{
				return m_span;
			}
			set
			{
				m_span = value;
			}
		}

		public double MaximumSlope
		{
			get
			{
				return m_maximumSlope;
			}
			set
			{
				m_maximumSlope = value;
			}
		}

		public double MinimumSlope
		{
			get
			{
				return m_minimumSlope;
			}
			set
			{
				m_minimumSlope = value;
			}
		}

		public int NumberBarrels
		{
			get
			{
				return m_numBarrels;
			}
			set
			{
				m_numBarrels = value;
			}
		}

		public DrainageNetworkNode UpstreamNode
		{
			get
			{
				return m_pUpstreamNode;
			}
		}

		public DrainageNetworkNode DownstreamNode
		{
			get
			{
				return m_pDownstreamNode;
			}
		}

		public bool HoldUpstream
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_holdUpstream;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_holdUpstream = value;
			}
		}

		public bool HoldDownstream
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_holdDownstream;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_holdDownstream = value;
			}
		}

		public double MaximumVelocity
		{
			get
			{
				return m_maximumVelocity;
			}
			set
			{
				m_maximumVelocity = value;
			}
		}

		public double MinimumVelocity
		{
			get
			{
				return m_minimumVelocity;
			}
			set
			{
				m_minimumVelocity = value;
			}
		}

		public double MinimumCover
		{
			get
			{
				return m_minimumCover;
			}
			set
			{
				m_minimumCover = value;
			}
		}

		public double MaximumCover
		{
			get
			{
				return m_maximumCover;
			}
			set
			{
				m_maximumCover = value;
			}
		}

		/// <summary>
		/// False only when all six limits are exactly 0.0. For example, setting MinimumCover to 0.5
		/// while the other five stay 0.0 makes this true.
		/// </summary>
		public bool HasLocalConstraints
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				bool flag;
				if (m_maximumVelocity == 0.0 && m_minimumVelocity == 0.0 && m_minimumSlope == 0.0 && m_maximumSlope == 0.0 && m_minimumCover == 0.0 && m_maximumCover == 0.0)
				{
					flag = false;
				}
				else
				{
					flag = true;
				}
				return flag;
			}
		}

		/// <summary>
		/// Exposes the same field that IsDitch reads and writes, so this reports the value stored
		/// by the most recent IsDitch assignment.
		/// </summary>
		public int LinkType
		{
			get
			{
				return m_type;
			}
		}

		public int DitchType
		{
			get
			{
				return m_ditchType;
			}
		}

		public string UpName
		{
			get
			{
				return m_pUpstreamName;
			}
			set
			{
				m_pUpstreamName = value;
			}
		}

		public string DownName
		{
			get
			{
				return m_pDownstreamName;
			}
			set
			{
				m_pDownstreamName = value;
			}
		}

		public string LinkDescription
		{
			get
			{
				return m_pLinkDescription;
			}
			set
			{
				m_pLinkDescription = value;
			}
		}

		/// <summary>
		/// Reports true only when the link type is 1. The setter writes 1 or 0, so assigning false
		/// also replaces any other stored type: a type of 2 becomes 0.
		/// </summary>
		public bool IsDitch
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_type == 1;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				if (value)
				{
					m_type = 1;
				}
				else
				{
					m_type = 0;
				}
			}
		}

		public double DitchDepth
		{
			get
			{
				return m_ditchDepth;
			}
			set
			{
				m_ditchDepth = value;
			}
		}

		public double DitchBottomWidth
		{
			get
			{
				return m_ditchBottomWidth;
			}
			set
			{
				m_ditchBottomWidth = value;
			}
		}

		public double DitchTopWidth
		{
			get
			{
				return m_ditchTopWidth;
			}
			set
			{
				m_ditchTopWidth = value;
			}
		}

		public double DitchLeftSlope
		{
			get
			{
				return m_leftSlope;
			}
			set
			{
				m_leftSlope = value;
			}
		}

		public double DitchRightSlope
		{
			get
			{
				return m_rightSlope;
			}
			set
			{
				m_rightSlope = value;
			}
		}

		public bool AllowMultipleBarrels
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_allowMultipleBarrels;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_allowMultipleBarrels = value;
			}
		}
	}
}
