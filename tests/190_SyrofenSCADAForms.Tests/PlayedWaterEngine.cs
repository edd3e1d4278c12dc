using Syrofen.Calculations.Scada.Domain;
using Syrofen.Calculations.Scada.ScadaReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.SCADA.Forms.Tests
{
    /// <summary>
    /// The water model's main engine (EpaNetEngine, 092's WaterNumericalEngine, not yet built),
    /// played for the SCADA forms: the tests name it as the engine type's class, and its result
    /// connection hands out the SCADA reader (096) over the model, as 092's WaterResultDataConnection does.
    /// </summary>
    public sealed class PlayedWaterEngine : NullNumericalEngine
    {
        public PlayedWaterEngine(IDomainDataSet domainDataSet, string numericalEngineTypeName)
            : base(domainDataSet, numericalEngineTypeName)
        {
        }

        protected override IResultDataConnection NewResultDataConnection()
        {
            return new ScadaResults(DomainDataSet, this);
        }

        private sealed class ScadaResults : NullResultDataConnection, IScadaDataConnection
        {
            private ScadaDataReader m_reader;

            public ScadaResults(IDomainDataSet domainDataSet, INumericalEngine engine) : base(domainDataSet, engine)
            {
            }

            public IScadaDataReader GetScadaDataReader()
            {
                return m_reader ?? (m_reader = new ScadaDataReader(DomainDataSet));
            }

            public void CloseConnection()
            {
                GetScadaDataReader().CloseConnection();
            }
        }
    }
}
