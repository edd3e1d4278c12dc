/*
 * Specializes the domain exporter for EPANET output; both constructors only pass their arguments
 * to the base exporter. Each of the two adjustment properties creates its helper on first read and
 * returns that same instance afterwards. Each helper receives this exporter in its constructor.
 */
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;

namespace Syrofen.Idaho.Exporter.Epanet
    {
    public sealed class EpanetExporter : Domain.DataExchange.Exporter
        {
        private EpanetExDemandAdjustments m_demandAdjustments = null;
        private EpanetExUnitDemandAdjustments m_unitDemandAdjustments = null;

        public EpanetExporter(IImporterDataSource exporterDataSource, IExporterDataTarget exporterDataTarget, 
            IDomainDataSet domainDataSet, NumericPresentationManager npm) : base(exporterDataSource, exporterDataTarget, domainDataSet, npm)
            {
            }

        public EpanetExporter(IImporterDataSource exporterDataSource, IExporterDataTarget exporterDataTarget, 
            IDomainDataSet domainDataSet, IProject project) : base(exporterDataSource, exporterDataTarget, domainDataSet, project)
            {
            }

        /// <summary>
        /// Repeated reads share one EpanetExDemandAdjustments, so whatever its constructor gathers
        /// is built at most once per exporter.
        /// </summary>
        public EpanetExDemandAdjustments DemandAdjustments
            {
            get
                {
                if (m_demandAdjustments == null)
                    {
                    m_demandAdjustments = new EpanetExDemandAdjustments(this);
                    }
                return m_demandAdjustments;
                }
            }

        /// <summary>
        /// Lazily created like DemandAdjustments; one EpanetExUnitDemandAdjustments serves every
        /// later read on this exporter.
        /// </summary>
        public EpanetExUnitDemandAdjustments UnitDemandAdjustments
            {
            get
                {
                if (m_unitDemandAdjustments == null)
                    {
                    m_unitDemandAdjustments = new EpanetExUnitDemandAdjustments(this);
                    }
                return m_unitDemandAdjustments;
                }
            }
        }
    }
