/*
 * Holds the shared state of one drainage network item: a name, a point array, geometry flags, an
 * HMId number, library and pay-item text, an element reference and a network name. The IsSUE,
 * UseOrigin and ScanMstnGeometry properties each read and write one bit of the ProjectFlags value
 * given to the constructor. Setting one of them and setting Flags therefore change the same stored
 * value. Most text getters turn an unset value into "". Derived types supply DomainElementType.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;

namespace Zalveria.MicroStation.Telremex.Data
{
	#region public abstract class DrainageNetworkElement
	public abstract class DrainageNetworkElement
	{
		/// <summary>
		/// Derived types must pass in the starting flag set, and the three bit-backed properties
		/// read from it until they are changed.
		/// </summary>
		protected DrainageNetworkElement(ProjectFlags flags)
		{
			m_projectFlags = flags;
		}

		#region Class Members

		string m_pName;
		bool m_HasGeometry;
		bool m_isSue;
		ProjectFlags m_projectFlags;
		bool m_bHasRealGeometry;
		GeometryPoint[] m_pPoints;
		int m_HMId;
		// This stuff should be extended customizable data
		string m_pLibraryItem;
		string m_pLibraryItemDescription;
		bool m_isMSElement;
		string m_pElement;
		bool m_overridePayItem;
		string m_pOverridePayItem;
		string m_pPayItem;

		// used when scanning networks
		string m_pNetworkName;

		#endregion

		public bool IsSUE
		{
			// The AND keeps only the IsSUE bit: if Flags holds IsSUE and UseOrigin, the result
			// equals IsSUE and the getter returns true. The setter's clear branch removes that one
			// bit and leaves UseOrigin set.
			get{return ((m_projectFlags & ProjectFlags.IsSUE) == ProjectFlags.IsSUE)?true:false;}
			set 
			{
				if(value)
				{
					m_projectFlags |= ProjectFlags.IsSUE;
				}
				else
				{
					m_projectFlags &= ~ProjectFlags.IsSUE;
				}
			}
		}

		public bool UseOrigin
		{
			get{return ((m_projectFlags & ProjectFlags.UseOrigin) == ProjectFlags.UseOrigin)?true:false;}
			set 
			{
				if(value)
				{
					m_projectFlags |= ProjectFlags.UseOrigin;
				}
				else
				{
					m_projectFlags &= ~ProjectFlags.UseOrigin;
				}
			}
		}
		
		public bool ScanMstnGeometry
		{
			get{return ((m_projectFlags & ProjectFlags.ScanMstnGeometry) == ProjectFlags.ScanMstnGeometry)?true:false;}
			set 
			{
				if(value)
				{
					m_projectFlags |= ProjectFlags.ScanMstnGeometry;
				}
				else
				{
					m_projectFlags &= ~ProjectFlags.ScanMstnGeometry;
				}
			}
		}

		public ProjectFlags Flags
		{
			get{return m_projectFlags;}
			// Assigning Flags replaces every bit at once, so it overwrites the values of IsSUE,
			// UseOrigin and ScanMstnGeometry together.
			set{m_projectFlags = value;}
		}

		public string Name
		{
			get{return m_pName;}
			set{m_pName = value;}
		}

		public GeometryPoint[] Points
		{
			get{return m_pPoints;}
			set{m_pPoints = value;}
		}

		/// <summary>
		/// Determines if the node has geometry
		/// </summary>
		public bool HasGeometry
		{
			get{return m_HasGeometry;}
			set{m_HasGeometry = value;}
		}
		
		public string LibraryItem
		{
			get
			{
				// A null value reads as "", so callers can use the result without a null check.
				// Name and PayItem have no such guard and can return null.
				if(m_pLibraryItem == null)
				{return "";}
				else
				{return m_pLibraryItem;}
			}
			set{m_pLibraryItem = value;}
		}

		public string LibraryItemDescription
		{
			get
			{
				if(m_pLibraryItemDescription == null)
				{return "";}
				else
				{return m_pLibraryItemDescription;}
			}
			set{m_pLibraryItemDescription = value;}
		}

		public int HMId
		{
			get{return m_HMId;}
			set{m_HMId = value;}
		}

		public bool HasRealGeometry
		{
			get{return m_bHasRealGeometry;}
			set{m_bHasRealGeometry = value;}
		}

		public bool HasMSElement
		{
			get{return m_isMSElement;}
			set{m_isMSElement = value;}
		}

		public string ElementRef
		{
			get
			{
				if(m_pElement == null)
				{return "";}
				else
				{return m_pElement;}
			}
			set{m_pElement = value;}
		}

		public bool IsOverridePayItem
		{
			get{return m_overridePayItem;}
			set{m_overridePayItem = value;}
		}

		public string OverridePayItem
		{
			get
			{
				if(m_pOverridePayItem == null)
				{
					return "";
				}
				else
				{	
					return m_pOverridePayItem;
				}
			}
			set{m_pOverridePayItem = value;}
		}

		public string PayItem
		{
			get { return m_pPayItem; }
			set { m_pPayItem = value; }
		}

		public string NetworkName
		{
			get
			{
				if(m_pNetworkName == null)
				{
					return "";
				}
				else
				{
					return m_pNetworkName;
				}
			}
			set{m_pNetworkName = value;}
		}

		/// <summary>
		/// Each derived type implements this to report its own integer kind code.
		/// </summary>
		public abstract int DomainElementType();
	}
	#endregion
}
