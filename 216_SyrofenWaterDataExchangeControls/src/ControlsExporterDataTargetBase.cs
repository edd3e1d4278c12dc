using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;

namespace Syrofen.Water.DataExchange.Controls
{
    /// <summary>
    /// Base of the controls file target. The exporter map drives the export through the target's
    /// custom actions, which fill the controls file; Open names the file and Close writes it in
    /// the chosen format (default, or tab-delimited).
    /// </summary>
    public abstract class ControlsExporterDataTargetBase : ExporterDataTargetBase
    {
        #region Fields

        protected ControlsFile m_controlsFile = new ControlsFile();
        protected ControlsExporterDataSource m_dataSource;
        private IFormatSettings m_formatSettings = new DefaultFormatSettings();
        private string m_fileName;

        #endregion

        #region Properties

        public IFormatSettings FormatSettings
        {
            get { return m_formatSettings; }
            set { m_formatSettings = value; }
        }

        public string FileName
        {
            get { return m_fileName; }
        }

        #endregion

        #region ExporterDataTargetBase members

        public override void Open(string fileName)
        {
            m_fileName = fileName;
        }

        /// <summary>
        /// Writes the controls file once; a second Close writes nothing.
        /// </summary>
        public override void Close()
        {
            if (m_fileName != null)
            {
                m_controlsFile.SaveAs(m_fileName, m_formatSettings);
                m_fileName = null;
            }
        }

        /// <summary>
        /// The map holds no element sections (the custom actions write the controls), so an element
        /// keeps its own ID and a field value has nowhere to go.
        /// </summary>
        public override int Add(IDictionary managerAttributes, IDictionary fieldAttributes, int suggestedID)
        {
            return suggestedID;
        }

        public override void SetAlternativeFieldValue(int sourceElement, object value, int sourceAlternativeID, IDictionary fieldAttributes) { }

        public override void SetSupportElementFieldValue(int sourceElementID, object value, IDictionary fieldAttributes) { }

        public override void SetModelingElementFieldValue(int sourceElementID, object value, IDictionary fieldAttributes) { }

        public override void SetSystemRecordFieldValue(int sourceAlternativeID, object value, IDictionary fieldAttributes) { }

        #endregion

        #region Protected members

        /// <summary>
        /// The label an element is written under.
        /// </summary>
        protected abstract string GetElementLabel(int elementID);

        /// <summary>
        /// Called before a unitized value is read, so it is read in the unit the file states.
        /// </summary>
        protected abstract void TrackNumericFormattersInUse(IField field);

        /// <summary>
        /// Every logical control of the model.
        /// </summary>
        protected HmIDCollection GetLogicalControlIDsToExport()
        {
            return Exporter.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlElementManager).ElementIDs();
        }

        protected void AddWarningUserNotification(ElementIndex elementType, int elementID, string messageKey)
        {
            Exporter.AddWarningUserNotification((int)elementType, elementID, messageKey, "hwdec_SourceKeyInfo");
        }

        protected void AddWarningUserNotification(ElementIndex elementType, int elementID, Exception exception)
        {
            Exporter.AddWarningUserNotification(elementID, exception, "hwdec_SourceKeyInfo");
        }

        protected void AddWarningUserNotification(int elementID, string messageKey, string[] parameters)
        {
            Exporter.AddWarningUserNotification(elementID, messageKey, parameters, "hwdec_SourceKeyInfo");
        }

        #endregion
    }
}
