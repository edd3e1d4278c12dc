using System.Collections;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Xunit;

namespace Syrofen.Calculations.Melrevik.Tests
{
    /// <summary>
    /// The storm engine's data reader reads a made storm-sewer model into the GVF solver's input, as the numeric
    /// engine (101) has it read each scenario.
    /// </summary>
    public class EngineDataReaderTests
    {
        /// <summary>
        /// A manhole (invert 100 ft, rim 106 ft) draining through an 18 inch, 200 ft conduit to an outfall: the
        /// reader's nodes hold the manhole with its elevations and its conduits the conduit between the two.
        /// </summary>
        [Fact]
        public void AManholeAndAConduitAreReadIntoTheSolversInput()
        {
            using (StormSewerModel model = new StormSewerModel())
            {
                int manhole = model.AddNode(DomainElementType.ManholeElementManager, "MH-1", 0.0, 0.0);
                model.Set(DomainElementType.ManholeElementManager, "Physical", "Physical_InvertElevation", manhole, 100.0);
                model.Set(DomainElementType.ManholeElementManager, "Physical", "Physical_RimElevation", manhole, 106.0);
                model.Set(DomainElementType.ManholeElementManager, "Physical", "Physical_GroundElevation", manhole, 106.0);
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

                using (GenericNumericalEngineInput input = new GenericNumericalEngineInput(model.DataSet, false))
                {
                    input.SetActiveScenario(model.ScenarioID, null);
                    using (MelrevikEngineDataReader reader = new MelrevikEngineDataReader(input))
                    {
                        object[] data = reader.CreateEngineData(false, null);

                        GVFManhole node = (GVFManhole)Assert.Single((ArrayList)data[0]);
                        Assert.Equal(manhole, node.HmiID);
                        Assert.Equal(100.0, node.InvertElevation, 6);
                        Assert.Equal(106.0, node.RimElevation, 6);
                        GVFConduit pipe = (GVFConduit)Assert.Single((ArrayList)data[3]);
                        Assert.Equal(conduit, pipe.HmiID);
                        Assert.Equal(200.0, pipe.Length, 6);
                    }
                }
            }
        }
    }
}
