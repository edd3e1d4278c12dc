/*
 * Holds the results for one domain element type picked up by the meter. ElementIDs and FlowsInCFS
 * are created empty on first read and can be replaced by the setters. The processor fills
 * FlowsInCFS in the same order as ElementIDs, so entry i is the flow array for id i.
 */
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Components.Curves
{
	/// <summary>
	/// Contains all results for a type of element that was selected in the TFM
	/// </summary>
	public class TotalizingFlowMeterProcessedElement
	{
		private int m_elementTypeId;
		private IList m_flowsInCFS;
		private HmIDCollection m_elementIDs;

		public TotalizingFlowMeterProcessedElement( int domainElementTypeId)
		{
			m_elementTypeId = domainElementTypeId;
		}

		public int ElementTypeId
		{
			get{ return m_elementTypeId; }
		}

		public HmIDCollection ElementIDs
		{
			get
			{
				if( m_elementIDs == null)
				{
					m_elementIDs = new HmIDCollection();
				}
				return m_elementIDs;
			}
			set{ m_elementIDs = value; }
		}

		/// <summary>
		/// Each entry is a double array of flows over time for one element; a type with no flow
		/// field keeps this list empty.
		/// </summary>
		public IList FlowsInCFS
		{
			get
			{
				if( m_flowsInCFS == null)
				{
					m_flowsInCFS = new ArrayList();
				}
				return m_flowsInCFS;
			}
			set{ m_flowsInCFS = value; }
		}
	}
}
