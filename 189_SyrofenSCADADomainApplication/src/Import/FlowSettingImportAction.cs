/*
 * Imports SCADA flow-setting values into a scenario. The constructor forwards all arguments,
 * action observer included, to UnitizedImportActionBase. The class then names the unit field the
 * base uses to interpret the values.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.SCADA.Domain.Application.Import
{
    public class FlowSettingImportAction : UnitizedImportActionBase
    {
        #region Constructors 

        /// <summary>
        /// No transform or target override is added, so flow settings are converted by units alone.
        /// </summary>
        public FlowSettingImportAction(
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
            // Kept separate from "ScadaUnit_Flow", so flow settings and measured flows can use
            // different units; CalibratorFlowSettingImportAction returns the same name.
            get { return "ScadaUnit_FlowSetting"; }
        }
    }
}
