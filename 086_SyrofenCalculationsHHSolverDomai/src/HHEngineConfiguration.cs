/*
 * Holds the settings an engine run uses: a data reader, a feedback sink, a flag for full status
 * output, switches for stored output and a new calculation configuration.
 */
using Syrofen.Calculations.HHSolver.Domain.Support;

namespace Syrofen.Calculations.HHSolver.Domain
{
    public class HHEngineConfiguration : IEngineConfiguration
    {
        public HHEngineConfiguration(IDataReader dataReader, IEngineFeedback engineFeedback, bool showFullStatus)
        {
            this.DataReader = dataReader;
            this.EngineFeedback = engineFeedback;
            this.ShowFullStatus = showFullStatus;

            // Storing the report builder starts on, while physical working files and minimal
            // results stay false until set.
            this.StoreReportBuilder = true;
            this.CalculationSettings = new CalculationConfiguration();
        }

        public IDataReader DataReader { get; private set; }
        public IEngineFeedback EngineFeedback { get; private set; }

        public bool UsePhysicalWorkingFiles { get; set; }

        public ICalculationConfiguration CalculationSettings { get; private set; }

        public bool ShowFullStatus { get; private set; }
        public bool StoreReportBuilder { get; set; }
        public bool StoreMinimalResults { get; set; }
    }
}
