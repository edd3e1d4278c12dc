using System;
using System.Collections;
using System.IO;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.DWNetworkParserBuilder;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Calculations.Dynamic.Tests
{
    /// <summary>
    /// The dynamic-wave solver's input file for a small storm-sewer model on SQLite (two manholes,
    /// a conduit between them and an outfall), written through FileCreator in the order the
    /// engine (DynamicEngineBase.Run) calls it.
    /// </summary>
    public class InputFileTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "076_Syrofen.Tests-" + Guid.NewGuid().ToString("N"));
        private StormSewerDataSource source;

        public void Dispose()
        {
            if (source != null && source.IsOpen())
                source.Close();
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        private static void Set(IDomainDataSet dataSet, DomainElementType type, string alternative, string field, int id, object value)
        {
            ((IEditField)dataSet.DomainElementManager((int)type).DomainElementField(field, alternative)).SetValue(id, value);
        }

        private int Conduit(IDomainDataSet dataSet, int start, int stop, double upInvert, double downInvert)
        {
            int conduit = dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).Add();
            Set(dataSet, DomainElementType.ConduitElementManager, "HMIDataSetTopology", "HMITopologyStartNodeID", conduit, start);
            Set(dataSet, DomainElementType.ConduitElementManager, "HMIDataSetTopology", "HMITopologyStopNodeID", conduit, stop);
            Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_UpstreamInvert", conduit, upInvert);
            Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_DownstreamInvert", conduit, downInvert);
            return conduit;
        }

        [Fact]
        public void InputFileOfASmallStormSewerHoldsItsNodesAndConduits()
        {
            Directory.CreateDirectory(folder);
            source = new StormSewerDataSource();
            source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(folder, "model076.sqlite"));
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            IDomainDataSet dataSet = source.StormSewerDomainDataSet;

            int up = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).Add();
            int down = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).Add();
            int outfall = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).Add();
            Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_InvertElevation", up, 102.0);
            Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_InvertElevation", down, 101.0);
            Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_InvertElevation", outfall, 100.0);
            Conduit(dataSet, up, down, 102.0, 101.0);
            Conduit(dataSet, down, outfall, 101.0, 100.0);

            string inputFileName = Path.Combine(folder, "run.dwi");
            string engineName = DynamicDomainHelper.GetCalcOptionEngineName(dataSet);
            int scenarioId = dataSet.ScenarioManager.ActiveScenarioID;
            int calcOptionsId = ((IScenario)dataSet.ScenarioManager.Element(scenarioId)).CalculationOptionsID(engineName);
            ICalculationOptions calcOptions = (ICalculationOptions)dataSet.ScenarioManager.CalculationOptionsManager(engineName).Element(calcOptionsId);
            IList notifications = new ArrayList();

            using (DomainNetworkElementInput domainInput = new DomainNetworkElementInput(dataSet))
            {
                SupportElementElementInput supportInput = new SupportElementElementInput(dataSet);
                new InputObjectUnitSetter(domainInput, supportInput).SetDomainNetworkAndSupportInputUnits();
                using (FileCreator creator = new FileCreator(inputFileName, false, null, notifications, new Hashtable(), null, null))
                {
                    IHFLDNetworkParser parser;
                    ParsingResultTypeEnum parsing = creator.GetNetworkParser(domainInput, supportInput, null, calcOptions, out parser);
                    Assert.Equal(ParsingResultTypeEnum.ParsingResultSuccessful, parsing);
                    Assert.NotNull(creator.CreateInputFile());
                }
            }

            string text = File.ReadAllText(inputFileName);
            Assert.Contains("MHSO", text);
        }
    }
}
