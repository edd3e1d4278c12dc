using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Calculations.StormSewer.Domain.Tests
{
    /// <summary>
    /// The sewer engine (098) keeps a scenario's calculation options in a "cop" file beside its results
    /// (StoreCalculationOptions), and its result connection reads them back through
    /// GVFPressureCalculationOptionsOutputReader before any result.
    /// </summary>
    public class GvfPressureCalculationOptionsStorageTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "104o-" + Guid.NewGuid().ToString("N"));
        private StormSewerDataSource source;

        public void Dispose()
        {
            if (source != null && source.IsOpen())
                source.Close();
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        /// <summary>
        /// 139's storm-sewer options hold the options' Notes (long text) and the extreme flow and pattern setups
        /// (referenced): the write stopped at the Notes and left a file the reader ran off the end of.
        /// </summary>
        [Fact]
        public void TheOptionsWrittenForAScenarioAreReadBack()
        {
            Directory.CreateDirectory(folder);
            source = new StormSewerDataSource();
            source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(folder, "model104o.sqlite"));
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            IDomainDataSet dataSet = source.StormSewerDomainDataSet;
            IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID);
            ICalculationOptionsManager options = dataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
            int optionsID = scenario.CalculationOptionsID("IxsalioProductEngine");
            ((IEditField)options.CalculationOptionsField("TimeAnalysisType")).SetValue(optionsID, 1);

            string file = Path.Combine(folder, "model104o.sqlite_1_1.cop");
            IStorageManager writer = new StorageManagerBase(new BinaryStorageFileBase("Gravity Pressure Calculation Options", file), 1);
            writer.Register(new GvfPressureCalculationOptionsResultsStorageElement(scenario.Id, options, optionsID));
            writer.Write(new StorageWriteContext(11, new Version(1, 0, 0, 0), string.Empty));

            GVFPressureCalculationOptionsOutputReader reader = new GVFPressureCalculationOptionsOutputReader(file, scenario.Id, options, optionsID);
            reader.Open();
            try
            {
                Assert.Equal(1, reader.Results.Values["TimeAnalysisType"]);
                Assert.Equal(DBNull.Value, reader.Results.Values["GVFPressureEngine_ExtremeFlowSetupID"]);
            }
            finally
            {
                reader.Close();
            }
        }
    }
}
