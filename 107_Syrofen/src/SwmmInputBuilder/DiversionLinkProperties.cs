/*
 * Carries the settings of one diversion link as plain read-write properties. The setters store
 * values exactly as given, with no range checks, no unit conversion and no checks between fields,
 * so callers must supply values already in the units the consuming code expects.
 */
namespace Syrofen.SwmmInputBuilder
{
	/// <summary>
	/// Until they are set, numeric properties read 0 and string properties read null, because the
	/// parameterless constructor assigns nothing.
	/// </summary>
	public class DiversionLinkProperties
	{
		#region Fields
		private string m_divertedLink;
		private int m_diversionType;
		private double m_cutOffFlow;
		private double m_minimumFlow;
		private double m_maximumDepth;
		private double m_weirCoefficient;
		private double m_weirLength;
		private string m_curveName;
		private string m_linkLabel;
		private int m_linkId;
		#endregion Fields

		#region Constructors
		public DiversionLinkProperties()
		{
		}
		#endregion Constructors

		#region Properties
		public string DivertedLink
		{
			set { m_divertedLink = value; }
			get { return m_divertedLink; }
		}

		/// <summary>
		/// The diversion type is a bare integer, and no mapping to named types is enforced here, so
		/// any int is accepted.
		/// </summary>
		public int DiversionType
		{
			set
			{
				m_diversionType = value;
			}
			get
			{
				return m_diversionType;
			}
		}

		public double CutOffFlow
		{
			set
			{
				m_cutOffFlow = value;
			}
			get
			{
				return m_cutOffFlow;
			}
		}
		public double MinimumFlow
		{
			set
			{
				m_minimumFlow = value;
			}
			get
			{
				return m_minimumFlow;
			}
		}

		public double MaximumDepth
		{
			set
			{
				m_maximumDepth = value;
			}
			get
			{
				return m_maximumDepth;
			}
		}

		public double WeirLength
		{
			set
			{
				m_weirLength = value;
			}
			get
			{
				return m_weirLength;
			}
		}
		public double WeirCoefficient
		{
			set
			{
				m_weirCoefficient = value;
			}
			get
			{
				return m_weirCoefficient;
			}
		}

		public string CurveName
		{
			set
			{
				m_curveName = value;
			}
			get
			{
				return m_curveName;
			}
		}

		public string LinkLabel
		{
			set { m_linkLabel = value; }
			get { return m_linkLabel; }
		}

		public int LinkId
		{
			get { return m_linkId; }
			set { m_linkId = value; }
		}
		#endregion Properties
	}
}
