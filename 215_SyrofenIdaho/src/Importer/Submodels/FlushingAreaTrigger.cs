/*
 * An on-add trigger that, on construction, gets the flushing area support element manager from the
 * data set and keeps its FlushingArea_OrderIndex field as an editable field.
 */
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;

namespace Syrofen.Idaho.Importer.Submodels
{
	public class FlushingAreaTrigger : OnAddTriggerBase
	{
		private IEditField m_orderIndexFld;
		private ISupportElementManager m_flushingAreaMgr;

		public FlushingAreaTrigger(IDomainDataSet ds, DataExchangeBase importer, IDictionary managerAttributes)
			: base(ds, importer, managerAttributes)
		{
			m_flushingAreaMgr = ds.SupportElementManager((int)SupportElementType.FlushingArea);
			m_orderIndexFld = (IEditField)m_flushingAreaMgr.SupportElementField("FlushingArea_OrderIndex");
		}
	}
}
