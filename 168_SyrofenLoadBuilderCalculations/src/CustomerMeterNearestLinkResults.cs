/*
 * Carries the customer-meter engine's settings and the processed results for already-connected
 * meters alongside the nearest-link results it extends. CustomerMeterNearestLinkEngine sets both
 * properties and fills the connected list during processing.
 */
using System.Collections.Generic;

namespace Syrofen.LoadBuilder.Calculations
{
	public class CustomerMeterNearestLinkResults : NearestLinkWithNearestElementResults
	{
		private DemandAssignmentStrategy m_demandAssignmentStrategy;
		private bool m_shouldCreateTapsAndLaterals;
		private IList<NearestLinkElementProcessedResult> m_listConnectedCustomerMeterProcessedResult;

		public DemandAssignmentStrategy DemandAssignmentStrategy
		{
			get { return m_demandAssignmentStrategy; }
			set { m_demandAssignmentStrategy = value; }
		}

		public bool ShouldCreateTapsAndLaterals
		{
			get { return m_shouldCreateTapsAndLaterals; }
			set { m_shouldCreateTapsAndLaterals = value; }
		}

		public IList<NearestLinkElementProcessedResult> ConnectedCustomerMeterProcessedResult
		{
			get
			{
				if (null == m_listConnectedCustomerMeterProcessedResult)
				{
					m_listConnectedCustomerMeterProcessedResult = new List<NearestLinkElementProcessedResult>();
				}
				return m_listConnectedCustomerMeterProcessedResult;
			}
		}

		public override bool HasResults
		{
			// Reads the field rather than the property, so asking does not create the list; true
			// when connected meters were processed or the base has results.
			get { return ((null != m_listConnectedCustomerMeterProcessedResult) && (m_listConnectedCustomerMeterProcessedResult.Count > 0) || (base.HasResults)); }
		}
	}
}
