using System;
using System.IO;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Hydraulics.HeadLossMethods;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Calculations.Zendadex.Tests
{
    /// <summary>
    /// The sewer engine's calculation options reader (SewerCalculationOptionsDataReader, on 103's
    /// CalculationOptionsDataReaderBase) on the options of a storm-sewer model (139's data set, on
    /// SQLite), created for the sewer loader (SewerEngineDataLoader) as the loader creates it: the
    /// stored methods are mapped to the GVF solver's options.
    /// </summary>
    public class SewerCalculationOptionsTests : IDisposable
    {
        private const string EngineName = "IxsalioProductEngine";
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "097-" + Guid.NewGuid().ToString("N"));
        private readonly StormSewerDataSource m_source = new StormSewerDataSource();
        private readonly IDomainDataSet m_dataSet;
        private readonly int m_optionsID;
        private readonly SewerEngineDataLoader m_loader;
        private readonly OptionsReader m_reader;

        public SewerCalculationOptionsTests()
        {
            Directory.CreateDirectory(m_folder);
            m_source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(m_folder, "model097.sqlite"));
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            m_source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            m_source.EndSchemaEdit();
            m_dataSet = m_source.StormSewerDomainDataSet;
            IScenario scenario = (IScenario)m_dataSet.ScenarioManager.Element(m_dataSet.ScenarioManager.ActiveScenarioID);
            m_optionsID = scenario.CalculationOptionsID(EngineName);

            INumericalEngineInput input = new GenericNumericalEngineInput(m_dataSet);
            input.SetActiveScenario(m_dataSet.ScenarioManager.ActiveScenarioID, new int[0]);
            m_loader = new SewerEngineDataLoader(input, null, null);
            m_reader = new OptionsReader(m_optionsID, m_loader, input);
        }

        public void Dispose()
        {
            if (m_source.IsOpen())
                m_source.Close();
            Directory.Delete(m_folder, true);
        }

        private void SetOption(string field, object value)
        {
            ICalculationOptionsManager options = m_dataSet.ScenarioManager.CalculationOptionsManager(EngineName);
            ((IEditField)options.CalculationOptionsField(field)).SetValue(m_optionsID, value);
        }

        [Fact]
        public void TheStoredMethodsAreMappedToTheSolversOptions()
        {
            SetOption("FlowProfileMethod", 1);
            SetOption("AverageVelocityMethod", (int)AverageVelocityMethodEnum.PeakVelocity);
            SetOption("GvfCalculationType", (int)GVFCalculationType.Design);
            SetOption("StructureLossMode", 0);
            SetOption("UpstreamPipeSelectionMethod", (int)UpstreamPipeSelectionMethodEnum.UsingVelocityHeadInLargestUpstreamPipe);
            SetOption("GVFEngine_NumberOfFlowProfileSteps", 8);
            GVFCalOptions options = new GVFCalOptions(1);

            m_reader.LoadHydraulic(options);

            Assert.Equal(m_optionsID, m_loader.CalculationOptionsDataReader is CalculationOptionsDataReaderBase loaderReader ? loaderReader.CalculationOptionsID : -1);
            Assert.Equal(CalculationType.CapacityAnalysis, options.CalculatonType);
            Assert.Equal(AverageVelocityMethod.PeakVelocity, options.AverageVelocityMethod);
            Assert.Equal(RunMode.Design, options.RunMode);
            Assert.Equal(GVFCalculationType.Design, m_loader.GvfCalculationType);
            Assert.Equal(StructureLossMode.Internal, options.StructureLossMode);
            Assert.Equal(UpstreamVelocityHeadMethod.MaximumVelocityHead, options.GenericLossMethod);
            Assert.Equal(8, options.ProfileSteps);
            Assert.Equal(0.001, options.HConvergence, 9);
            Assert.Empty(m_loader.ValidationUserNotifications);
        }

        [Fact]
        public void ANegativeMinimumStructureHeadlossIsReportedAndStillHandedOn()
        {
            SetOption("GVFEngine_MinimumStructureHeadloss", -0.5);
            GVFCalOptions options = new GVFCalOptions(1);

            m_reader.LoadHydraulic(options);

            IUserNotification notification = Assert.IsAssignableFrom<IUserNotification>(Assert.Single(m_loader.ValidationUserNotifications));
            Assert.Equal(MessageKeys.FieldValueNegative.ToString(), notification.MessageKey);
            Assert.Equal(-0.5, options.MinimumHeadLoss, 9);
            Assert.Equal(CalculationType.BackwaterAnalysis, options.CalculatonType);
        }

        /// <summary>
        /// The sewer options reader with its hydraulic and generic structure loss steps run on their
        /// own (the rest of its Load reads the sewer run's loads and patterns).
        /// </summary>
        private sealed class OptionsReader : SewerCalculationOptionsDataReader
        {
            public OptionsReader(int id, IEngineDataLoader loader, INumericalEngineInput input)
                : base(id, loader, input, EngineName, false)
            {
            }

            public void LoadHydraulic(GVFCalOptions options)
            {
                LoadHydraulicOptions(options, true);
                LoadGenericStructureLossOptions(options, true);
            }
        }
    }
}
