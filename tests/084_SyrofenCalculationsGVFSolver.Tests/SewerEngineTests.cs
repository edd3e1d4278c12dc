using System;
using System.IO;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Calculations.GVFSolver.Tests
{
    /// <summary>
    /// The sewer job through the program's sewer engine: a made sewer model (139's storm-sewer data set with the
    /// GVF pressure engine, 098's ZendadexNumericEngine, as the scenario's engine, as 098's tests make it) with sanitary
    /// loads at its manholes, routed steady behind the licence check (the tests' permission); 084's sewer routing gives
    /// the flows the engine writes.
    /// </summary>
    public class SewerEngineTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "084s-" + Guid.NewGuid().ToString("N"));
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

        private static int AddNode(IDomainDataSet dataSet, DomainElementType type, string label, double invert, double ground)
        {
            IDomainElementManager manager = dataSet.DomainElementManager((int)type);
            int id = manager.Add();
            ((IEditField)manager.ModelingElementField("Label")).SetValue(id, label);
            Set(dataSet, type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            Set(dataSet, type, "Physical", "Physical_GroundElevation", id, ground);
            Set(dataSet, type, "Physical", "Physical_InvertElevation", id, invert);
            if (type == DomainElementType.ManholeElementManager)
                Set(dataSet, type, "Physical", "CircularStructureType_Diameter", id, 4.0);
            return id;
        }

        private static int AddConduit(IDomainDataSet dataSet, string label, int start, int stop, double upstreamInvert, double downstreamInvert, double diameter)
        {
            DomainElementType type = DomainElementType.ConduitElementManager;
            IDomainElementManager manager = dataSet.DomainElementManager((int)type);
            int id = manager.Add();
            ((IEditField)manager.ModelingElementField("Label")).SetValue(id, label);
            Set(dataSet, type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            Set(dataSet, type, "HMIDataSetTopology", "HMITopologyStartNodeID", id, start);
            Set(dataSet, type, "HMIDataSetTopology", "HMITopologyStopNodeID", id, stop);
            Set(dataSet, type, "Physical", "ConduitDiameter", id, diameter);
            Set(dataSet, type, "Physical", "Physical_UpstreamInvert", id, upstreamInvert);
            Set(dataSet, type, "Physical", "Physical_DownstreamInvert", id, downstreamInvert);
            Set(dataSet, type, "Physical", "Physical_ManningsN", id, 0.013);
            Set(dataSet, type, "Physical", "Physical_IsUserDefinedLength", id, true);
            Set(dataSet, type, "Physical", "Physical_UserDefinedLength", id, 100.0);
            return id;
        }

        /// <summary>A manhole's sanitary load: a steady base flow (a pattern load with no pattern).</summary>
        private static void SanitaryLoad(IDomainDataSet dataSet, int manhole, double flow)
        {
            IEditField loadsField = (IEditField)dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).DomainElementField("SanitaryLoads", "SanitaryLoading");
            ICollectionFieldListManager loads = (ICollectionFieldListManager)loadsField.GetValue(manhole);
            loads.Add();
            ((IEditField)loads.Field("LoadDefinition")).SetValue(0, 2);
            ((IEditField)loads.Field("SanitaryPatternLoadType_SanitaryBaseFlow")).SetValue(0, flow);
            loadsField.SetValue(manhole, loads);
        }

        /// <summary>
        /// MH-1 (0.5 cfs) and MH-2 (0.25 cfs) drain through CO-1 and CO-2 (100 ft each, user-defined lengths) to the
        /// outfall: CO-2 carries both loads. (A made conduit with no drawn geometry and no user-defined length has a NaN
        /// scaled length, which the scaled length check lets by: its slope and normal depth are NaN and 084's direct-step
        /// profile comes back empty, so SetSomePipeResultsAfterCalculation threw; drawn conduits have a length.)
        /// </summary>
        [Fact]
        public void SteadySewerRunCarriesTheManholesSanitaryLoadsToTheOutfall()
        {
            Directory.CreateDirectory(folder);
            source = new StormSewerDataSource();
            source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(folder, "model084s.sqlite"));
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            IDomainDataSet dataSet = source.StormSewerDomainDataSet;
            source.BeginSchemaEdit();
            DomainDataSetTypeSchema.AddTypes(dataSet.DomainDataSetType(), typeof(SewerEngineTests).Assembly, "ConnectionSchema.txt", null);
            source.EndSchemaEdit();
            int upper = AddNode(dataSet, DomainElementType.ManholeElementManager, "MH-1", 100.0, 108.0);
            int lower = AddNode(dataSet, DomainElementType.ManholeElementManager, "MH-2", 99.0, 107.0);
            int outfall = AddNode(dataSet, DomainElementType.OutfallElementManager, "O-1", 98.0, 105.0);
            int first = AddConduit(dataSet, "CO-1", upper, lower, 100.0, 99.2, 1.0);
            int second = AddConduit(dataSet, "CO-2", lower, outfall, 99.0, 98.0, 1.25);
            SanitaryLoad(dataSet, upper, 0.5);
            SanitaryLoad(dataSet, lower, 0.25);
            int scenario = dataSet.ScenarioManager.ActiveScenarioID;
            dataSet.SetActiveEngineForScenario(scenario, "GVFPressureEngine");

            INumericalEngine engine = dataSet.NumericalEngine("GVFPressureEngine");
            ModelingElementCollection scenarios = new ModelingElementCollection();
            scenarios.Add(dataSet.ScenarioManager.Element(scenario));
            TestUnitPermission.Assert();
            try
            {
                engine.Run(scenarios);
            }
            finally
            {
                TestUnitPermission.RevertAssert();
            }
            IResultDataConnection results = engine.ResultDataConnection;
            results.Open(scenario);
            try
            {
                IResultRecordDataBroker broker = results.ResultRecordDataBroker("GVFConduitResults");
                Assert.Equal(0.5, (double)broker.GetValue(first, scenario, StandardResultFieldName.GVFConduitResults_Flow, 0), 3);
                Assert.Equal(0.75, (double)broker.GetValue(second, scenario, StandardResultFieldName.GVFConduitResults_Flow, 0), 3);
                // CO-2 is steep (normal depth below critical): its inlet runs at critical depth, its outlet at normal
                // depth, and the inlet velocity is the flow over the flow area at critical depth.
                Assert.Equal(99.339, (double)broker.GetValue(second, scenario, StandardResultFieldName.GVFConduitResults_HydraulicGradeIn, 0), 3);
                Assert.Equal(98.288, (double)broker.GetValue(second, scenario, StandardResultFieldName.GVFConduitResults_HydraulicGradeOut, 0), 3);
                Assert.Equal(2.789, (double)broker.GetValue(second, scenario, StandardResultFieldName.GVFConduitResults_VelocityIn, 0), 3);
            }
            finally
            {
                results.Close(scenario);
            }
        }
    }
}
