using System;
using System.IO;
using Syrofen.Calculations.HydrologyHydraulics.Calculations;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Domain;
using Xunit;

namespace Syrofen.Calculations.HandH.Tests
{
    /// <summary>
    /// The hydrology and hydraulics runner that the sewer engine's loader (097) keeps, on a pond
    /// model: its catchment calculator tells whether the scenario's catchments have been computed.
    /// </summary>
    public class HydrologyHydraulicsRunnerTests : IDisposable
    {
        private readonly PondModel m_model = new PondModel();

        public void Dispose()
        {
            m_model.Dispose();
        }

        /// <summary>
        /// A model with catchments has hydrology results only once the scenario's hydrograph file
        /// is there (a model without catchments needs none).
        /// </summary>
        [Fact]
        public void CatchmentsHaveHydrologyResultsOnlyOnceTheHydrographFileIsWritten()
        {
            using (HydrologyHydraulicsRunner runner = new HydrologyHydraulicsRunner(m_model.DataSet, null, null))
            {
                Assert.True(runner.CatchmentCalculator.HasHydrologyResults());

                m_model.AddElement(DomainElementType.CatchmentElementManager, "Catchment");
                Assert.False(runner.CatchmentCalculator.HasHydrologyResults());

                string hydrographFile = OutputFileLibrary.HydrographFileName(m_model.DataSet, m_model.ScenarioID);
                Directory.CreateDirectory(Path.GetDirectoryName(hydrographFile));
                File.WriteAllText(hydrographFile, string.Empty);
                Assert.True(runner.CatchmentCalculator.HasHydrologyResults());
            }
        }
    }
}
