/*
 * Imports SCADA level readings into a scenario. The constructor forwards all ten arguments,
 * including the action observer, to UnitizedImportActionBase. The only override names the unit
 * field used for conversion.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.SCADA.Domain.Application.Import
{
    public class LevelImportAction : UnitizedImportActionBase
    {
        #region Constructors 

        /// <summary>
        /// The signature matches DepthImportAction, which reads the same unit field.
        /// </summary>
        public LevelImportAction(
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
            // DepthImportAction and CalibratorLevelImportAction return the same name, so all three
            // share one level unit.
            get { return "ScadaUnit_Level"; }
        }
    }
}
