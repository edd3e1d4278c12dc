/*
 * Each test builds its own storm-sewer model in a new SQLite file under a new temp folder. It
 * writes values into the active scenario's calculation options row for the engine, then checks
 * what the options reader hands on to the GVF solver's options. The reader is built over that same
 * options ID and a sewer loader, so the validation notices it raises turn up on the loader's
 * ValidationUserNotifications. The reader's non-public steps are reached by reflection: they read
 * made unit load and extreme flow factor records into a GVFExtremFlowSetting, and a flow routing
 * over an otherwise empty network then peaks it.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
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
        /// <summary>
        /// xUnit makes a new instance of the class for each test, so each test gets its own folder
        /// and database, which Dispose deletes.
        /// </summary>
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
            // The storm-sewer data set exists only after this schema edit ends, so
            // StormSewerDomainDataSet is read after EndSchemaEdit.
            m_source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            m_source.EndSchemaEdit();
            m_dataSet = m_source.StormSewerDomainDataSet;
            IScenario scenario = (IScenario)m_dataSet.ScenarioManager.Element(m_dataSet.ScenarioManager.ActiveScenarioID);
            // SetOption writes to this row, and the reader is built over the same ID, so values
            // set in a test are the ones the reader loads.
            m_optionsID = scenario.CalculationOptionsID(EngineName);

            INumericalEngineInput input = new GenericNumericalEngineInput(m_dataSet);
            input.SetActiveScenario(m_dataSet.ScenarioManager.ActiveScenarioID, new int[0]);
            // The reader is given this loader, and the tests read the notices the reader raises
            // from the loader.
            m_loader = new SewerEngineDataLoader(input, null, null);
            m_reader = new OptionsReader(m_optionsID, m_loader, input);
        }

        public void Dispose()
        {
            // The connection is closed before the recursive delete because the SQLite file lives
            // in the folder.
            if (m_source.IsOpen())
                m_source.Close();
            Directory.Delete(m_folder, true);
        }

        private void SetOption(string field, object value)
        {
            // The edit field sets the value on the row m_optionsID; field is the stored option's
            // name as the reader reads it.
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

            // If the loader's reader is not a CalculationOptionsDataReaderBase, -1 stands in its
            // place and the assertion fails.
            Assert.Equal(m_optionsID, m_loader.CalculationOptionsDataReader is CalculationOptionsDataReaderBase loaderReader ? loaderReader.CalculationOptionsID : -1);
            Assert.Equal(CalculationType.CapacityAnalysis, options.CalculatonType);
            Assert.Equal(AverageVelocityMethod.PeakVelocity, options.AverageVelocityMethod);
            Assert.Equal(RunMode.Design, options.RunMode);
            Assert.Equal(GVFCalculationType.Design, m_loader.GvfCalculationType);
            Assert.Equal(StructureLossMode.Internal, options.StructureLossMode);
            Assert.Equal(UpstreamVelocityHeadMethod.MaximumVelocityHead, options.GenericLossMethod);
            Assert.Equal(8, options.ProfileSteps);
            // HConvergence is never set here, so this checks the value the reader hands on when
            // the field is left alone.
            Assert.Equal(0.001, options.HConvergence, 9);
            Assert.Empty(m_loader.ValidationUserNotifications);
        }

        [Fact]
        public void ANegativeMinimumStructureHeadlossIsReportedAndStillHandedOn()
        {
            // With no FlowProfileMethod set, the calculation type comes from the stored default,
            // which the test expects to map to BackwaterAnalysis.
            SetOption("GVFEngine_MinimumStructureHeadloss", -0.5);
            GVFCalOptions options = new GVFCalOptions(1);

            m_reader.LoadHydraulic(options);

            IUserNotification notification = Assert.IsAssignableFrom<IUserNotification>(Assert.Single(m_loader.ValidationUserNotifications));
            Assert.Equal(MessageKeys.FieldValueNegative.ToString(), notification.MessageKey);
            // The negative value raises a FieldValueNegative notice, yet it is still copied to
            // MinimumHeadLoss unchanged.
            Assert.Equal(-0.5, options.MinimumHeadLoss, 9);
            Assert.Equal(CalculationType.BackwaterAnalysis, options.CalculatonType);
        }

        private object Call(string method, params object[] arguments)
        {
            // Only non-public instance methods are found by name. Invoke wraps an exception thrown
            // inside the method in a TargetInvocationException.
            return typeof(SewerCalculationOptionsDataReader).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m_reader, arguments);
        }

        private ISupportElementManager Manager(SupportElementType type)
        {
            return m_dataSet.SupportElementManager((int)type);
        }

        /// <summary>
        /// A unit load of the stored type (0 area, 3 population based) with an extreme flow factor
        /// whose table curve (source 0 by base load, 1 by population) maps 100 to 4 and 1000 to 3,
        /// read for the unit load as the setup reader reads it, then peaked by the GVF solver at
        /// 550 (population or base load).
        /// </summary>
        private double TableCurvePeakingFactor(int unitLoadType, int sourceType)
        {
            ISupportElementManager loads = Manager(SupportElementType.UnitSanitaryLoadElementManager);
            int load = loads.Add();
            ((IEditField)loads.SupportElementField("UnitSanitaryLoadType")).SetValue(load, unitLoadType);
            ISupportElementManager factors = Manager(SupportElementType.ExtremeFlowFactorElementManager);
            int factor = factors.Add();
            ((IEditField)factors.SupportElementField("EffDataType")).SetValue(factor, 0);
            ((IEditField)factors.SupportElementField("SourceDataType")).SetValue(factor, sourceType);
            IEditField curveField = (IEditField)factors.SupportElementField("EffTableCurve");
            ICollectionFieldListManager curve = (ICollectionFieldListManager)curveField.GetValue(factor);
            // The curve's x column follows the source type, so the 100 and 1000 go into the base
            // load column for source 0 and the population column otherwise.
            string x = sourceType == 0 ? "EffTableCurve_BaseLoad" : "EffTableCurve_ContributingPopulation";
            for (int i = 0; i < 2; i++)
            {
                int row = curve.Add();
                ((IEditField)curve.Field(x)).SetValue(row, i == 0 ? 100.0 : 1000.0);
                ((IEditField)curve.Field("EffTableCurve_ExtremeFlowFactor")).SetValue(row, i == 0 ? 4.0 : 3.0);
            }
            curveField.SetValue(factor, curve);

            GVFExtremFlowSetting setting = new GVFExtremFlowSetting();
            // The setting is tied to the new unit load, and a multiplier of 1.0 leaves the curve's
            // factor unscaled.
            setting.UnitLoadID = load;
            setting.AdjustmentMultiplier = 1.0;
            // The unit load is read first, so its type is on the setting when the extreme flow
            // factor is read into it.
            Call("LoadUnitLoadData", setting, loads, load);
            Call("LoadExtremeFlowFactor", setting, factors, factor, true);
            GVFSewerNode node = new GVFSewerNode();
            // Both the population and the base flow are 550, so the node gives the same x
            // whichever source the curve uses.
            node.SystemPopulation = 550.0;
            node.SystemTotalUnitFlowBase = 550.0;
            return Routing(setting).getPeakingFactor(node, 0);
        }

        private static GVFFlowRouting Routing(GVFExtremFlowSetting setting)
        {
            GVFCalOptions options = new GVFCalOptions(1);
            options.NumUnitLoad = 1;
            // The routing takes the unit load settings from these options, so the list holds only
            // the setting under test.
            options.UnitLoad = new ArrayList { setting };
            GVFNetwork network = new GVFNetwork();
            // The network is empty apart from the options, which is all the peaking factor lookup
            // is given here.
            network.IsSewerCAD = true;
            network.SetNetwork(new ArrayList(), new ArrayList(), null, null, new ArrayList(), new ArrayList(), new ArrayList(), null, options, "");
            return new GVFFlowRouting(network);
        }

        [Fact]
        public void ABaseLoadTableCurveFactorPeaksFromItsCurve()
        {
            // 550 lies halfway between 100 and 1000, so the expected factor is halfway between 4
            // and 3, that is 3.5.
            Assert.Equal(3.5, TableCurvePeakingFactor(0, 0), 6);
        }

        [Fact]
        public void APopulationBasedUnitLoadTakesItsPopulationTableCurveFactorWithoutAPopulationEquivalent()
        {
            // A population based unit load with a population curve gives the same 3.5 and raises
            // no notice.
            Assert.Equal(3.5, TableCurvePeakingFactor(3, 1), 6);
            Assert.Empty(m_loader.ValidationUserNotifications);
        }

        /// <summary>
        /// With no extreme flow setup a used unit load is not peaked: its base flow is carried as
        /// it is.
        /// </summary>
        [Fact]
        public void WithoutASetupAUnitLoadIsNotPeaked()
        {
            ISupportElementManager loads = Manager(SupportElementType.UnitSanitaryLoadElementManager);
            HmIDCollection ids = new HmIDCollection();
            // One unit load is added and its ID passed in, with no extreme flow setup made for it.
            ids.Add(loads.Add());
            GVFCalOptions options = new GVFCalOptions(1);
            // LoadDefaultEff adds its settings to this list, so it is set to an empty list first.
            options.UnitLoad = new ArrayList();

            Call("LoadDefaultEff", options, ids, loads);

            GVFSewerNode node = new GVFSewerNode();
            node.SystemPopulation = 550.0;
            // The setting that LoadDefaultEff made is taken from index 0 of the list, and the
            // peaking factor is expected to be 1.0.
            Assert.Equal(1.0, Routing((GVFExtremFlowSetting)options.UnitLoad[0]).getPeakingFactor(node, 0), 6);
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
                // The hydraulic options are read before the generic structure loss options, each
                // into the same options object.
                LoadHydraulicOptions(options, true);
                LoadGenericStructureLossOptions(options, true);
            }
        }
    }
}
