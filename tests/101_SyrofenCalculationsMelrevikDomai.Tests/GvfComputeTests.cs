using System.IO;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Xunit;
using Syrofen.Calculations.Melrevik.Tests;

namespace Syrofen.Calculations.Melrevik.Domain.Tests
{
    /// <summary>
    /// A GVF compute of a made storm-sewer model through the engine the data set makes of 139's schema (its
    /// GVFEngine, MelrevikNumericEngine's Ixsalio variant), as 204's GVF compute action runs it.
    /// </summary>
    public class GvfComputeTests
    {
        /// <summary>
        /// A manhole taking a known 5 cfs, draining through an 18 inch, 200 ft conduit to an outfall.
        /// </summary>
        private static ModelingElementCollection MakeModel(StormSewerModel model)
        {
            int manhole = model.AddNode(DomainElementType.ManholeElementManager, "MH-1", 0.0, 0.0);
            model.Set(DomainElementType.ManholeElementManager, "Physical", "Physical_InvertElevation", manhole, 100.0);
            model.Set(DomainElementType.ManholeElementManager, "Physical", "Physical_RimElevation", manhole, 106.0);
            model.Set(DomainElementType.ManholeElementManager, "Physical", "Physical_GroundElevation", manhole, 106.0);
            model.Set(DomainElementType.ManholeElementManager, "SystemFlows", "SystemFlows_KnownFlow", manhole, 5.0);
            int outfall = model.AddNode(DomainElementType.OutfallElementManager, "O-1", 200.0, 0.0);
            model.Set(DomainElementType.OutfallElementManager, "Physical", "Physical_InvertElevation", outfall, 98.0);
            int conduit = model.AddConduit("CO-1", manhole, outfall);
            model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_UpstreamInvert", conduit, 100.0);
            model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_DownstreamInvert", conduit, 98.0);
            model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_IsUserDefinedLength", conduit, true);
            model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_UserDefinedLength", conduit, 200.0);
            model.Set(DomainElementType.ConduitElementManager, "Physical", "ConduitDiameter", conduit, 1.5);
            model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_ManningsN", conduit, 0.013);
            model.SetGvfOptions();

            ModelingElementCollection scenarios = new ModelingElementCollection();
            scenarios.Add(model.DataSet.ScenarioManager.Element(model.ScenarioID));
            return scenarios;
        }

        /// <summary>
        /// With no licence set, the engine's licence check refuses the compute (the licence stays in force).
        /// </summary>
        [Fact]
        public void AComputeWithNoLicenceIsRefused()
        {
            using (StormSewerModel model = new StormSewerModel())
            {
                ModelingElementCollection scenarios = MakeModel(model);
                INumericalEngine engine = model.DataSet.NumericalEngine("GVFEngine");
                Assert.IsType<IxsalioMelrevikNumericEngine>(engine);
                Assert.Throws<EngineFatalErrorException>(() => engine.Run(scenarios));
                Assert.False(File.Exists(GravityResultDataConnectionBase.ResultFileName(model.DataSet, model.ScenarioID)));
            }
        }

        /// <summary>
        /// Runs the data set's GVF engine on the model's scenario behind the licence check, under the product's
        /// test-unit permission (as 065's tests run).
        /// </summary>
        private static INumericalEngine Compute(StormSewerModel model, ModelingElementCollection scenarios)
        {
            INumericalEngine engine = model.DataSet.NumericalEngine("GVFEngine");
            TestUnitPermission.Assert();
            try
            {
                engine.Run(scenarios);
            }
            finally
            {
                TestUnitPermission.RevertAssert();
            }
            return engine;
        }

        /// <summary>
        /// Behind the licence check, the engine reads the model, parses the network and runs 084's storm run, and
        /// writes the scenario's GVF result file.
        /// </summary>
        [Fact]
        public void AManholeDrainingToAnOutfallIsComputed()
        {
            using (StormSewerModel model = new StormSewerModel())
            {
                Compute(model, MakeModel(model));
                Assert.True(File.Exists(GravityResultDataConnectionBase.ResultFileName(model.DataSet, model.ScenarioID)));
            }
        }

        /// <summary>
        /// The computed conduit's flow and upstream hydraulic grade, read back from the result file through the
        /// engine's result connection and its GVF conduit broker (104's GravityConduitRecordDataBroker): the
        /// manhole's 5 cfs; the 18 inch pipe at 1% and n 0.013 is steep for it (normal depth 0.73 ft below critical
        /// 0.86 ft), so the grade starts at critical depth above the 100 ft invert and draws down (S2) to normal depth
        /// above the 98 ft invert at the outfall end (the S2 profile's points were read end for end, giving the normal
        /// depth upstream and a mid-point depth of -5.5 ft).
        /// </summary>
        [Fact]
        public void TheComputedConduitFlowAndGradeAreReadThroughTheResultBroker()
        {
            using (StormSewerModel model = new StormSewerModel())
            {
                ModelingElementCollection scenarios = MakeModel(model);
                int conduit = model.DataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).ElementIDs()[0];
                IResultDataConnection results = Compute(model, scenarios).ResultDataConnection;
                results.Open(model.ScenarioID);
                try
                {
                    IResultRecordDataBroker broker = results.ResultRecordDataBroker("GVFConduitResults");
                    Assert.Equal(5.0, (double)broker.GetValue(conduit, model.ScenarioID, StandardResultFieldName.GVFConduitResults_Flow, 0), 3);
                    double grade = (double)broker.GetValue(conduit, model.ScenarioID, StandardResultFieldName.GVFConduitResults_HydraulicGradeIn, 0);
                    Assert.Equal(100.86, grade, 2);
                    Assert.Equal(98.73, (double)broker.GetValue(conduit, model.ScenarioID, StandardResultFieldName.GVFConduitResults_HydraulicGradeOut, 0), 2);
                }
                finally
                {
                    results.Close(model.ScenarioID);
                }
            }
        }

        /// <summary>
        /// A manhole draining through a conduit into another manhole, with no outfall anywhere: the engine reads the
        /// model, finds no outfall and gives its no-outfall message (STMCAD_NoOutfall) among the run's messages.
        /// </summary>
        [Fact]
        public void ANetworkWithNoOutfallGivesTheNoOutfallMessage()
        {
            using (StormSewerModel model = new StormSewerModel())
            {
                int upstream = model.AddNode(DomainElementType.ManholeElementManager, "MH-1", 0.0, 0.0);
                model.Set(DomainElementType.ManholeElementManager, "Physical", "Physical_InvertElevation", upstream, 100.0);
                model.Set(DomainElementType.ManholeElementManager, "Physical", "Physical_RimElevation", upstream, 106.0);
                model.Set(DomainElementType.ManholeElementManager, "Physical", "Physical_GroundElevation", upstream, 106.0);
                model.Set(DomainElementType.ManholeElementManager, "SystemFlows", "SystemFlows_KnownFlow", upstream, 5.0);
                int downstream = model.AddNode(DomainElementType.ManholeElementManager, "MH-2", 200.0, 0.0);
                model.Set(DomainElementType.ManholeElementManager, "Physical", "Physical_InvertElevation", downstream, 98.0);
                model.Set(DomainElementType.ManholeElementManager, "Physical", "Physical_RimElevation", downstream, 104.0);
                model.Set(DomainElementType.ManholeElementManager, "Physical", "Physical_GroundElevation", downstream, 104.0);
                int conduit = model.AddConduit("CO-1", upstream, downstream);
                model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_UpstreamInvert", conduit, 100.0);
                model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_DownstreamInvert", conduit, 98.0);
                model.Set(DomainElementType.ConduitElementManager, "Physical", "ConduitDiameter", conduit, 1.5);
                model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_IsUserDefinedLength", conduit, true);
                model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_UserDefinedLength", conduit, 200.0);
                model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_ManningsN", conduit, 0.013);
                model.SetGvfOptions();
                ModelingElementCollection scenarios = new ModelingElementCollection();
                scenarios.Add(model.DataSet.ScenarioManager.Element(model.ScenarioID));

                System.Collections.IList messages;
                try
                {
                    messages = ((MelrevikNumericEngine)Compute(model, scenarios)).WarningUserNotifications;
                }
                catch (EngineFatalErrorException e)
                {
                    messages = e.UserNotifications;
                }
                Assert.Contains(System.Linq.Enumerable.Cast<Syrofen.Support.User.IUserNotification>(messages), m => m.MessageKey == Syrofen.Support.User.MessageKeys.STMCAD_NoOutfall.ToString());
            }
        }
    

        /// <summary>
        /// Two full-capture catch basins on grade with known flows (2 cfs at CB-1, 4 cfs at CB-2), no catchment, gutter
        /// or storm, draining CB-1 to CB-2 to an outfall (the run that left no result file). The result file is written;
        /// the last conduit carries CB-2's known flow, which takes the place of the known flow from upstream (GVFLoading's
        /// rule); the catch basin's gutter spread is read through the catch basin broker (none: no gutter flow).
        /// </summary>
        [Fact]
        public void TwoCatchBasinsWithKnownFlowsAreComputed()
        {
            using (StormSewerModel model = new StormSewerModel())
            {
                DomainElementType type = DomainElementType.CatchBasinElementManager;
                int[] nodes = { model.AddNode(type, "CB-1", 0.0, 0.0), model.AddNode(type, "CB-2", 200.0, 0.0), model.AddNode(DomainElementType.OutfallElementManager, "O-1", 400.0, 0.0) };
                model.Set(DomainElementType.OutfallElementManager, "Physical", "Physical_InvertElevation", nodes[2], 96.0);
                int[] conduits = new int[2];
                for (int i = 0; i < 2; i++)
                {
                    model.Set(type, "Physical", "Physical_InvertElevation", nodes[i], 100.0 - 2 * i);
                    model.Set(type, "Physical", "Physical_RimElevation", nodes[i], 106.0 - 2 * i);
                    model.Set(type, "Physical", "Physical_GroundElevation", nodes[i], 106.0 - 2 * i);
                    model.Set(type, "SystemFlows", "SystemFlows_KnownFlow", nodes[i], 2.0 * (i + 1));
                    model.Set(type, "Physical", "InletType", nodes[i], (int)global::InletTypeEnum.FullCaptureType);
                    model.Set(type, "Physical", "Physical_RoadCrossSlope", nodes[i], 0.02);
                    model.Set(type, "Physical", "OnGradeType_ManningsN", nodes[i], 0.016);
                    model.Set(type, "Physical", "OnGradeType_LongitudinalSlope", nodes[i], 0.01);
                    conduits[i] = model.AddConduit("CO-" + (i + 1), nodes[i], nodes[i + 1]);
                    model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_UpstreamInvert", conduits[i], 100.0 - 2 * i);
                    model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_DownstreamInvert", conduits[i], 98.0 - 2 * i);
                    model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_IsUserDefinedLength", conduits[i], true);
                    model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_UserDefinedLength", conduits[i], 200.0);
                    model.Set(DomainElementType.ConduitElementManager, "Physical", "ConduitDiameter", conduits[i], 1.5);
                    model.Set(DomainElementType.ConduitElementManager, "Physical", "Physical_ManningsN", conduits[i], 0.013);
                }
                model.SetGvfOptions();
                ModelingElementCollection scenarios = new ModelingElementCollection();
                scenarios.Add(model.DataSet.ScenarioManager.Element(model.ScenarioID));

                IResultDataConnection results = Compute(model, scenarios).ResultDataConnection;
                Assert.True(File.Exists(GravityResultDataConnectionBase.ResultFileName(model.DataSet, model.ScenarioID)));
                results.Open(model.ScenarioID);
                try
                {
                    IResultRecordDataBroker broker = results.ResultRecordDataBroker("GVFConduitResults");
                    Assert.Equal(2.0, (double)broker.GetValue(conduits[0], model.ScenarioID, StandardResultFieldName.GVFConduitResults_Flow, 0), 3);
                    Assert.Equal(4.0, (double)broker.GetValue(conduits[1], model.ScenarioID, StandardResultFieldName.GVFConduitResults_Flow, 0), 3);
                    Assert.Equal(0.0, (double)results.ResultRecordDataBroker("GVFCatchBasinResults").GetValue(nodes[0], model.ScenarioID, "GVFCatchBasinResults_GutterSpread", 0));
                }
                finally
                {
                    results.Close(model.ScenarioID);
                }
            }
        }
    }
}
