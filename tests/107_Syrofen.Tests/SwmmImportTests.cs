/*
 * Runs a SWMM 5 input file through the Importer into a freshly made dynamic model and checks what
 * ends up in the network. The test writes the file into the model's folder and imports it with
 * notifications collected for counting. It then looks elements up by label with ByLabel and reads
 * their fields with Get. The asserts cover which junctions, outfalls and conduits become elements,
 * how values and route geometry come through, and how a conduit naming an unknown node is
 * reported.
 */
using System.Collections.Generic;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Dynamic.DataExchange.Garvivik.SWMM5;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.SwmmInputBuilder.Tests
{
    /// <summary>
    /// The SWMM 5 import as the storm product's import command runs it (204's ImportSwmm5Action:
    /// an Importer on the project's network input, then Import of the chosen file).
    /// </summary>
    public class SwmmImportTests
    {
        /// <summary>
        /// Maps each element's label to its id for one element type. If two elements share a label,
        /// the later id in ElementIDs order wins, so the counts asserted below are counts of
        /// distinct labels.
        /// </summary>
        private static Dictionary<string, int> ByLabel(IDomainDataSet dataSet, DomainElementType type)
        {
            Dictionary<string, int> ids = new Dictionary<string, int>();
            IDomainElementManager manager = dataSet.DomainElementManager((int)type);
            foreach (int id in manager.ElementIDs())
                ids[manager.Element(id).Label] = id;
            return ids;
        }

        /// <summary>
        /// Reads one field of one element, picked by field name and the alternative that holds it.
        /// The caller casts the returned object to the type it expects.
        /// </summary>
        private static object Get(IDomainDataSet dataSet, DomainElementType type, string alternative, string field, int id)
        {
            return dataSet.DomainElementManager((int)type).DomainElementField(field, alternative).GetValue(id);
        }

        [Fact]
        public void JunctionsOutfallsAndConduitsOfAnSIFileBecomeTheModelsNetworkInFeet()
        {
            using (DynamicModel model = new DynamicModel())
            {
                DynamicDomainDataSet dataSet = model.Create();
                string fileName = Path.Combine(model.Folder, "network.inp");
                // The lines are joined with a bare newline. C3 points at X9, which no section
                // defines, and has no XSECTIONS row. C2's single vertex lies between its two end
                // nodes.
                File.WriteAllText(fileName, string.Join("\n", new[] {
                    "[OPTIONS]", "FLOW_UNITS  CMS", "",
                    "[JUNCTIONS]", ";;Name Elev MaxDepth", "J1 30.48 3.048 0 0 0", "J2 27.432 3.048 0 0 0",
                    "[OUTFALLS]", "O1 24.384 FREE NO",
                    "[CONDUITS]", "C1 J1 J2 100 0.013 0 0 0 0", "C2 J2 O1 100 0.015 0 0 0 0", "C3 J2 X9 50 0.013 0 0 0 0",
                    "[XSECTIONS]", "C1 CIRCULAR 0.6096 0 0 0 1", "C2 CIRCULAR 0.9144 0 0 0 1",
                    "[COORDINATES]", "J1 0 0", "J2 100 0", "O1 200 0",
                    "[VERTICES]", "C2 150 10", "" }));

                // Built with null arguments and events turned off, so the import's notices can be
                // counted at the end without any event being raised.
                UserNotificationManager notifications = new UserNotificationManager(null, null) { EventsEnabled = false };
                Importer importer = new Importer(new DomainNetworkElementInput(dataSet), SwmmCompatibilityEnum.CurrentSwmmVersion);
                // Import returns true although one conduit is rejected, so a skipped element does
                // not fail the whole import.
                Assert.True(importer.Import(fileName, null, notifications));

                Dictionary<string, int> manholes = ByLabel(dataSet, DomainElementType.ManholeElementManager);
                Dictionary<string, int> outfalls = ByLabel(dataSet, DomainElementType.OutfallElementManager);
                Dictionary<string, int> conduits = ByLabel(dataSet, DomainElementType.ConduitElementManager);
                // The two junctions become manholes, and only C1 and C2 remain as conduits.
                Assert.Equal(2, manholes.Count);
                Assert.True(manholes.ContainsKey("J1") && manholes.ContainsKey("J2"));
                Assert.Single(outfalls);
                // The conduit to a node the file does not hold is left out and told.
                Assert.Equal(2, conduits.Count);
                Assert.True(importer.HasMessages);
                Assert.Equal(1, notifications.Count);

                DomainElementType conduit = DomainElementType.ConduitElementManager;
                // Topology is checked through ids: C2's start and stop fields must hold the ids
                // that the manhole and the outfall were given, not their labels.
                Assert.Equal(manholes["J2"], (int)Get(dataSet, conduit, "HMIDataSetTopology", "HMITopologyStartNodeID", conduits["C2"]));
                Assert.Equal(outfalls["O1"], (int)Get(dataSet, conduit, "HMIDataSetTopology", "HMITopologyStopNodeID", conduits["C2"]));
                // Metres are read as feet: a 0.6096 m pipe is 2 ft, a 30.48 m invert 100 ft, ground 10 ft above.
                Assert.Equal(2.0, (double)Get(dataSet, conduit, "Physical", "ConduitDiameter", conduits["C1"]), 6);
                Assert.Equal(100.0, (double)Get(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_InvertElevation", manholes["J1"]), 6);
                // Ground is the invert plus the junction's max depth: 30.48 + 3.048 = 33.528 m,
                // which is 110 ft.
                Assert.Equal(110.0, (double)Get(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_GroundElevation", manholes["J1"]), 6);
                // Manning's n has no unit, so C2's 0.015 comes through unchanged.
                Assert.Equal(0.015, (double)Get(dataSet, conduit, "Physical", "Physical_ManningsN", conduits["C2"]), 6);
                // The conduit's route runs from its start node through the file's vertices to its stop node.
                GeometryPoint[] route = (GeometryPoint[])Get(dataSet, conduit, "HmiDataSetGeometry", "HMIGeometry", conduits["C2"]);
                // C2 has three points: J2 at x 100, the vertex at 150 and O1 at 200.
                Assert.Equal(3, route.Length);
                Assert.Equal(150.0, route[1].X, 6);
                Assert.Equal(200.0, route[2].X, 6);
            }
        }
    }
}
