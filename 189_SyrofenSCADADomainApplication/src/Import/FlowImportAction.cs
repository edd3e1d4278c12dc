/*
 * Imports SCADA flow readings into a scenario, reporting to an action observer instead of
 * targeting a calibration snapshot. The constructor forwards every argument to
 * UnitizedImportActionBase, and the only override names the flow unit field.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.SCADA.Domain.Application.Import
{
    public class FlowImportAction : UnitizedImportActionBase
    {
        #region Constructors 

        /// <summary>
        /// The signature matches the other scenario import actions, so they can be created the same
        /// way.
        /// </summary>
        public FlowImportAction(
            IDomainDataSet domainDataSet,
            int scenarioID,
            int scadaElementID,
            ScadaAdapter scadaAdapter,
            SCADAImportType scadaImportType,
            DateTime referenceDateTime,
            ISCADAImportTarget scadaImportTarget,
            bool ignoreInactiveElements,
            ImportStatistics importStatistics,
            ISCADAImportActionObserver actionObserver)
            : base(domainDataSet,
              scenarioID,
              scadaElementID,
              scadaAdapter,
              scadaImportType,
              referenceDateTime,
              scadaImportTarget,
              ignoreInactiveElements,
              importStatistics, 
              actionObserver)
        {
        }

        #endregion

        protected override string ScadaUnitFieldName
        {
            // Also used by CalibratorFlowImportAction, so both import paths read flow units from
            // one field.
            get { return "ScadaUnit_Flow"; }
        }
    }
}
