/*
 * Keeps two hashtables for pipe library lookups. Each getter creates its table on first access, so
 * callers never receive null and can add entries to the returned table directly.
 */
using System.Collections;
using Bentley.Civil.MX.Interop.MXDrainage;
using Syrofen.Support.Support;

namespace Syrofen.MX.Data
{
	//***********************************************************************
	public partial class MXLibrary
	{
		/// <summary>
		/// Null until PipeLibMap is first read; the getter then creates it and keeps it for the
		/// life of the object.
		/// </summary>
		private Hashtable m_pipeLibMap;
		private Hashtable m_pipeLibDiaMap; 

		private bool		m_initialized;

		//***********************************************************************
		public MXLibrary()
        {}

		//***********************************************************************
		public Hashtable PipeLibMap
		{
			get 
			{
				if(m_pipeLibMap == null)
				{
					m_pipeLibMap = new Hashtable();				
				}
				return m_pipeLibMap; 
			}
		}

		//***********************************************************************
		public Hashtable PipeLibDiaMap
		{
			get 
			{
				if(m_pipeLibDiaMap == null)
				{
					m_pipeLibDiaMap = new Hashtable();				
				}
				return m_pipeLibDiaMap; 
			}
		}
	}
}
