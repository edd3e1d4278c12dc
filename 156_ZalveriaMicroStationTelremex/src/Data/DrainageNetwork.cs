/*
 * Wraps one drainage network read through native calls: Initialize takes a NETWORK pointer, copies
 * its name, outlet name and status into managed fields, then calls AddNodes and AddLinks. Nodes
 * and Links are lists that are created on first access, so callers get an empty list rather than
 * null when nothing has been added.
 */
using System.Runtime.InteropServices;
using System.Collections;
using Syrofen.Domain;

namespace Zalveria.MicroStation.Telremex.Data
{
	/// <summary>
	/// Class to wrap DRG Network structure
	/// </summary>
	public partial class DrainageNetwork : DrainageNetworkElement
	{
		#region member data

		private string m_pOutletName;
		private int m_status = 0;
		/// <summary>
		/// Initialize never sets this flag; only the property setter changes it, so it stays false
		/// until a caller marks the data as created.
		/// </summary>
		private bool m_NetworkDataCreatedCorrectly = false;
		private ArrayList m_pNodes = null;
		private ArrayList m_pLinks = null;

		#endregion

		#region constructors

		public DrainageNetwork(ProjectFlags flags) : 
			base(flags)
		{
		}

		#endregion

		#region public operations

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool Initialize(NETWORK *pNetwork)
		{
			// A null name pointer makes Initialize return false before any field is set, so the
			// outlet, status, nodes and links keep their previous values.
			sbyte *pName = Module1.gpkDrgNetwork_getName(pNetwork);
			if (pName == null)
                return false;

			Name = new string(pName);

			sbyte *pOutlet = Module1.gpkDrgNetwork_getOutlet(pNetwork);
			m_pOutletName = new string(pOutlet);

			m_status = Module1.gpkDrgNetwork_getStatus(pNetwork);

			AddNodes(pNetwork);
			AddLinks(pNetwork);

			return true;
		}
		#endregion

		#region public properties

		public override int DomainElementType()
		{
			return ((int)Syrofen.Domain.ModelingElementType.DrainageNetwork);
		}

		public string OutletName
		{
			get
			{
				return (m_pOutletName);
			}
			set
			{
				m_pOutletName = value;
			}
		}

		public int Status
		{
			get
			{
				return (m_status);
			}
			set
			{
				m_status = value;
			}
		}

		public bool NetworkDataCreatedCorrectly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_NetworkDataCreatedCorrectly;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_NetworkDataCreatedCorrectly = value;
			}
		}

		public ArrayList Nodes
		{
			get
			{
				// Created lazily so the getter never returns null; a network whose Initialize
				// failed still yields an empty list here.
				if (m_pNodes == null)
                    m_pNodes = new ArrayList();
				return (m_pNodes);
			}
		}

		public ArrayList Links
		{
			get
			{
				if (m_pLinks == null)
                    m_pLinks = new ArrayList();
				return (m_pLinks);
			}
		}
		
		#endregion
	}
}
