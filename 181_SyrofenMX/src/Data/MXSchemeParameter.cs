/*
 * Copies scheme-wide calculation settings from a SchemeItem into fields exposed through read/write
 * properties. Initialize must run first for the properties to reflect the scheme. Before that,
 * they hold zero or false. The values are copied once, so later changes to the SchemeItem do not
 * show here until Initialize is called again.
 */
using Bentley.Civil.MX.Interop.MXDrainage;
using Syrofen.Support.Support;

namespace Syrofen.MX.Data
{
	//***********************************************************************
	public class MXSchemeParameter : MXNetworkElement
	{
		/// <summary>
		/// Set to true by Initialize. No member shown here exposes or checks it.
		/// </summary>
		private bool	m_initialized;	

		private double m_minTc;
		private int m_StormDurationIndex;
		private int m_FlowMethod;			
		private int m_UseFequencyFactors; 
		private int m_CompMethod	;
		private int m_CarrierPipes;
		private bool m_PartialFlows;

		//***********************************************************************
		public MXSchemeParameter()
		{}

		//***********************************************************************
		public bool Initialize( SchemeItem m_MXSchemeData )
		{
			// Each setting is copied field by field. The properties can later override a copied
			// value without affecting the SchemeItem.
			m_minTc = m_MXSchemeData.MinTocTime;
			m_StormDurationIndex = m_MXSchemeData.StormDurationIndex;
			m_FlowMethod = m_MXSchemeData.FlowMethod;
			// The field and property keep the spelling UseFequencyFactors while reading
			// SchemeItem.UseFrequencyFactors.
			m_UseFequencyFactors = m_MXSchemeData.UseFrequencyFactors;
			m_CompMethod = m_MXSchemeData.CompMethod;
			m_CarrierPipes = m_MXSchemeData.CarrierPipes;
			m_PartialFlows = m_MXSchemeData.PartialFlows;

			m_initialized = true;

			return m_initialized;
		}

		//***********************************************************************
		public int Write()
		{
			return 1;
		}
		 
		//***********************************************************************
		public void Store()
		{
		}

		//***********************************************************************
		public override int DomainElementType( )
		{
			return( 6 );
		}

		//***********************************************************************
		public double MinimumTc
		{
			get { return m_minTc; }
			set { m_minTc = value; }
		}

		//***********************************************************************
		public int StormDurationIndex
		{
			get { return m_StormDurationIndex; }
			set { m_StormDurationIndex = value; }
		}		

		//***********************************************************************
		public int CarrierPipes
		{
			get { return m_CarrierPipes; }
			set { m_CarrierPipes = value; }
		}
		
		//***********************************************************************
		public int CompMethod
		{
			get { return m_CompMethod; }
			set { m_CompMethod = value; }
		}
		
		//***********************************************************************
		public bool PartialFlows
		{
			// Holds the scheme's PartialFlows setting as a bool, copied directly by Initialize.
			get { return m_PartialFlows; }
			set { m_PartialFlows = value; }
		}
		
		//***********************************************************************
		public int FlowMethod
		{
			get { return m_FlowMethod; }
			set { m_FlowMethod = value; }
		}
				
		//***********************************************************************
		public int UseFequencyFactors
		{
			get { return m_UseFequencyFactors; }
			set { m_UseFequencyFactors = value; }
		}
	}
}
