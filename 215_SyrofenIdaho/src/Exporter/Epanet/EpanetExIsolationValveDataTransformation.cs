/*
 * Holds what the export of isolation valves works with. This is the EPANET data source and target,
 * two domain fields looked up for the isolation-valve subtype, and a fixed attribute set for
 * status entries, all set up in the constructor.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;


namespace Syrofen.Idaho.Exporter.Epanet
{
	/// <summary>
	/// Summary description for EpanetExIsolationValveDataTransformation.
	/// </summary>
	public class EpanetExIsolationValveDataTransformation : DataTransformationBase
	{
        #region Private/Protected Fields
        private EpanetExporterDataTarget m_dataTarget;
        private EpanetExporterDataSource m_dataSource;
        private IDictionary m_statusFieldAttributes;
        private IField m_isolationValveInitialSettingFld;
        private IField m_referencedLinkIdFld;
		#endregion

		public EpanetExIsolationValveDataTransformation(IField field, IDictionary fieldAttributes, 
			DataExchangeBase dataExchange) : base(field, fieldAttributes, dataExchange)
		{
            m_dataSource = m_importer.ImporterDataSource as EpanetExporterDataSource;
            m_dataTarget = (m_importer as Domain.DataExchange.Exporter).ExporterDataTarget as EpanetExporterDataTarget;

            // Both fields are looked up by name together with element type and the isolation-valve
            // subtype; the second comes from topology elements rather than pipe elements.
            m_isolationValveInitialSettingFld = m_importer.DomainDataSet.FieldManager.DomainElementField("IsolationValveInitialSetting", Comparison.ModelingElementType.PipeElement, Comparison.SubtypeClassification.IsolationValveSubtype);
            m_referencedLinkIdFld = m_importer.DomainDataSet.FieldManager.DomainElementField("HMITopologyReferenceNodeLinkID", Comparison.ModelingElementType.TopologyElement, Comparison.SubtypeClassification.IsolationValveSubtype);

            // The status attributes are fixed here rather than taken from fieldAttributes: a
            // StatusSetting value in the Status section, added as an item whose id field is
            // LinkID.
            m_statusFieldAttributes = new Hashtable();
            m_statusFieldAttributes.Add("sourcesection", "Status");
            m_statusFieldAttributes.Add("sourcefield", "StatusSetting");
            m_statusFieldAttributes.Add("sourceadditem", "true");
            m_statusFieldAttributes.Add("sourceadditemidfield", "LinkID");
        }
	}
}
