/*
 * Bundles the inputs of a flex table export into one read-only holder: the form model, the element
 * IDs, a dictionary of topology active values, and two flags, one for a full-table export and one
 * for leaving out topology-inactive elements. The constructor stores each argument as given, and
 * the properties return them unchanged.
 */
using System.Collections;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange.IModel.Forms.Support
{
    public class FlexTableExportInformationHolder
    {
        private FlexTableFormModel m_formModel;
        private HmIDCollection m_ids;
        private IDictionary m_topologyActiveValues;
        private bool m_isFullTableModelExport;
        private bool m_excludeTopologyInactiveElements;

        /// <summary>
        /// No argument is checked, so null references pass straight through to the getters.
        /// </summary>
        public FlexTableExportInformationHolder(FlexTableFormModel formModel, HmIDCollection ids, IDictionary topologyActiveValues, bool isFullTableModelExport, bool excludeTopologyInactiveElements)
        {
            m_formModel = formModel;
            m_ids = ids;
            m_topologyActiveValues = topologyActiveValues;
            m_isFullTableModelExport = isFullTableModelExport;
            m_excludeTopologyInactiveElements = excludeTopologyInactiveElements;
        }

        public FlexTableFormModel FormModel => m_formModel;

        public HmIDCollection IDs => m_ids;

        public IDictionary TopologyActiveValues => m_topologyActiveValues;

        public bool IsFullTableModelExport => m_isFullTableModelExport;

        public bool ExcludeTopologyInactiveElements => m_excludeTopologyInactiveElements;
    }
}
