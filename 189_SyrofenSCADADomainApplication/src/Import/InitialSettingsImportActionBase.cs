/*
 * Base for imports whose target is described by a plain TargetElementInfo built from the scenario,
 * the SCADA alternative and the SCADA element ID, with no calibration snapshot ID. It forwards all
 * constructor arguments, including the action observer, to ImportActionBase.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.SCADA.Domain.Application.Import
{
    public abstract class InitialSettingsImportActionBase : ImportActionBase
    {
        public InitialSettingsImportActionBase(IDomainDataSet domainDataSet, int scenarioID,
                                               int scadaElementID, ScadaAdapter scadaAdapter, SCADAImportType scadaImportType,
                                               DateTime referenceDateTime, ISCADAImportTarget scadaImportTarget, 
                                               bool ignoreInactiveElements, ImportStatistics importStatistics,
                                               ISCADAImportActionObserver actionObserver)
            : base(domainDataSet, scenarioID, scadaElementID, scadaAdapter, scadaImportType, referenceDateTime,
                   scadaImportTarget, ignoreInactiveElements, importStatistics, actionObserver)
    {
    }

        #region ImportActionBase Members
        
        /// <summary>
        /// A new info object is built on each call from the stored scenario, alternative and
        /// element ID.
        /// </summary>
        protected override TargetElementInfo NewTargetElementInfo()
        {
            return new TargetElementInfo(DomainDataSet, Scenario, ScadaAlternative, ScadaElementID);
        }

        #endregion
    }
}
