/*
 * Drives the product's LandXML import, its SWMM 5 export and the FenleLix export's pipe selection
 * through a fully started product. Run starts the product, attaches a main window, creates a storm
 * project in a per-test temporary folder and lets the test lay out elements. It then runs one
 * factory command while an Idle handler answers file dialogs and records message boxes. Finally it
 * passes the project, the result and the messages to the test's check, and closes the project and
 * the window. The class belongs to the "Application descriptions" collection, so xUnit does not
 * run it in parallel with other classes of that collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syrofen.Domain;
using Syrofen.FenleLix.Maps.Bentley2ToMDX;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.StormSewerProduct.Support.File.Export.FenleLix;
using Syrofen.StormSewerProduct.Support.File.Import.LandXML;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The jobs: import a LandXML pipe network made by the test, and export to SWMM 5 and read the .inp. The storm
    // product started in Main's order (StormProductStartTests.StartInMainsOrder) with 141's window creates a new storm
    // project; the product's import and export commands (the factory's GetImportLandXMLAction and GetExportSwmm5Action,
    // as the ribbon runs them) are answered in their file dialogs as a user answers them.
    [Collection("Application descriptions")]
    public class ImportExportTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own folder under a new
        /// GUID name.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "204-exchange-" + Guid.NewGuid().ToString("N"));

        public ImportExportTests()
        {
            Directory.CreateDirectory(m_folder);
            // Resets the dialog answerer so that one test's last dialog does not carry over into
            // the next.
            FileDialogAnswers.ForgetLastDialog();
        }

        public void Dispose()
        {
            try { Directory.Delete(m_folder, true); } catch (IOException) { }
        }

        [Fact]
        public void ALandXmlPipeNetworkImportedIntoANewProjectGivesItsStructuresAndPipes()
        {
            string file = Path.Combine(m_folder, "network.xml");
            // A one-pipe network: manhole MH-1 drains through the 18-inch pipe P-1 to outfall O-1.
            // The centers are 100 ft apart, and the inverts fall 1.25 ft from 100.25 to 99, which
            // over 100 ft is the stated slope of 0.0125.
            File.WriteAllText(file, @"<?xml version=""1.0""?>
<LandXML xmlns=""http://www.landxml.org/schema/LandXML-1.2"" version=""1.2"">
  <Units><Imperial linearUnit=""foot"" areaUnit=""acre"" diameterUnit=""inch"" elevationUnit=""foot""/></Units>
  <Project name=""Made"" desc=""Made by the test""/>
  <PipeNetworks>
    <PipeNetwork name=""Storm"" pipeNetType=""storm"">
      <Structs>
        <Struct name=""MH-1"" elevRim=""105.5""><Center>1000 2000</Center><CircStruct diameter=""4""/>
          <Invert refPipe=""P-1"" elev=""100.25"" flowDir=""out""/></Struct>
        <Struct name=""O-1"" elevRim=""102""><Center>1000 2100</Center><OutletStruct/>
          <Invert refPipe=""P-1"" elev=""99"" flowDir=""in""/></Struct>
      </Structs>
      <Pipes>
        <Pipe name=""P-1"" refStart=""MH-1"" refEnd=""O-1"" length=""100"" slope=""0.0125""><CircPipe diameter=""18"" mannings=""0.013""/></Pipe>
      </Pipes>
    </PipeNetwork>
  </PipeNetworks>
</LandXML>");
            // Nothing is laid out first. The import's file dialog is answered with the XML file,
            // and the check expects exactly one label each among manholes, outfalls and conduits.
            Run(project => { }, factory => factory.GetImportLandXMLAction<StormSewerProductLandXMLImport>(false).Execute(), file,
                (project, imported, messages) =>
                {
                    // The messages are joined into the failure text, so a refused import shows the
                    // reason.
                    Assert.True(imported, string.Join(" | ", messages));
                    IDomainDataSet dataSet = project.DomainDataSet;
                    Assert.Equal(new[] { "MH-1" }, Labels(dataSet, DomainElementType.ManholeElementManager));
                    Assert.Equal(new[] { "O-1" }, Labels(dataSet, DomainElementType.OutfallElementManager));
                    Assert.Equal(new[] { "P-1" }, Labels(dataSet, DomainElementType.ConduitElementManager));
                });
        }

        [Fact]
        public void AnExportToSwmm5WritesTheNetworksJunctionOutfallAndConduit()
        {
            string file = Path.Combine(m_folder, "export.inp");
            Run(project =>
                {
                    // The outfall's rim is above the conduit's crown, as a user sets it, so the export validates clean.
                    StormProductStartTests.LayOutSmallStormNetwork(project.DomainDataSet);
                    // The layout helper leaves exactly one outfall, and Single fails if there are
                    // more.
                    int outfall = project.DomainDataSet.DomainElementManager((int)DomainElementType.OutfallElementManager).ElementIDs().Cast<int>().Single();
                    foreach (string field in new[] { "Physical_RimElevation", "Physical_GroundElevation" })
                        GVFProductEngineTests.Set(project.DomainDataSet, DomainElementType.OutfallElementManager, "Physical", field, outfall, 102.0);
                },
                factory => factory.GetExportSwmm5Action().Execute(), file,
                (project, exported, messages) =>
                {
                    Assert.True(exported);
                    Assert.Empty(messages);
                    string[] lines = File.ReadAllLines(file);
                    // Labels are matched at the start of a line followed by a space, so MH-1
                    // cannot match a longer label. The conduit line must also name both of its end
                    // nodes.
                    Assert.Contains(lines, l => l.Trim() == "[JUNCTIONS]");
                    Assert.Contains(lines, l => l.StartsWith("MH-1 ", StringComparison.Ordinal));
                    Assert.Contains(lines, l => l.StartsWith("O-1 ", StringComparison.Ordinal));
                    Assert.Contains(lines, l => l.StartsWith("CO-1 ", StringComparison.Ordinal) && l.Contains("MH-1") && l.Contains("O-1"));
                });
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AnExportToSwmm5WritesAStormPumpBetweenItsNodes(bool virtualDischarge)
        {
            // A manhole drains through a pump (a point node in 137's storm set, with no downstream link field) to a
            // manhole and an outfall; the pump discharges through a conduit or, as the export asks, a virtual link.
            string file = Path.Combine(m_folder, "pump.inp");
            Run(project =>
                {
                    IDomainDataSet dataSet = project.DomainDataSet;
                    DomainElementType[] types = { DomainElementType.ManholeElementManager, DomainElementType.PumpElementManager,
                        DomainElementType.ManholeElementManager, DomainElementType.OutfallElementManager };
                    // Nodes sit 50 ft apart along x, and their inverts step down by 1 ft: 100, 99,
                    // 98 and 97.
                    int[] nodes = new int[4];
                    for (int i = 0; i < 4; i++)
                    {
                        nodes[i] = GVFProductEngineTests.AddElement(dataSet, types[i], "N-" + i, new GeometryPoint(50.0 * i, 0.0));
                        GVFProductEngineTests.Set(dataSet, types[i], "Physical", "Physical_InvertElevation", nodes[i], 100.0 - i);
                        // The pump (index 1) gets no rim or ground elevation. The others get 106,
                        // 104 and 103.
                        foreach (string field in i == 1 ? new string[0] : new[] { "Physical_RimElevation", "Physical_GroundElevation" })
                            GVFProductEngineTests.Set(dataSet, types[i], "Physical", field, nodes[i], 106.0 - i);
                    }
                    // Three conduits join consecutive nodes: CO-0 runs into the pump, CO-1 out of
                    // it, and CO-2 to the outfall. Each falls 1 ft over its 50 ft and has a
                    // diameter of 1.5.
                    for (int i = 0; i < 3; i++)
                    {
                        int conduit = GVFProductEngineTests.AddElement(dataSet, DomainElementType.ConduitElementManager, "CO-" + i,
                            new[] { new GeometryPoint(50.0 * i, 0.0), new GeometryPoint(50.0 * (i + 1), 0.0) });
                        GVFProductEngineTests.Set(dataSet, DomainElementType.ConduitElementManager, "HMIDataSetTopology", "HMITopologyStartNodeID", conduit, nodes[i]);
                        GVFProductEngineTests.Set(dataSet, DomainElementType.ConduitElementManager, "HMIDataSetTopology", "HMITopologyStopNodeID", conduit, nodes[i + 1]);
                        GVFProductEngineTests.Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_UpstreamInvert", conduit, 100.0 - i);
                        GVFProductEngineTests.Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_DownstreamInvert", conduit, 99.0 - i);
                        GVFProductEngineTests.Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "ConduitDiameter", conduit, 1.5);
                        // With virtualDischarge set, only the pump's outgoing conduit becomes
                        // virtual.
                        if (i == 1 && virtualDischarge)
                            GVFProductEngineTests.Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "ConduitShape", conduit, global::ConduitShapeEnum.Virtual);
                    }
                },
                factory => factory.GetExportSwmm5Action().Execute(), file,
                (project, exported, messages) =>
                {
                    Assert.True(exported, string.Join(" | ", messages));
                    // The pump is the link from the manhole before it to the node its virtual link reaches, or to a junction
                    // at its place, which starts the conduit the pump starts (at its invert, with no offset, the one warning
                    // left); the conduit into the pump is the pump's binding link, not exported.
                    Assert.Equal(virtualDischarge ? new string[0] : new[] { "SwmmPumpNonVirtualLink" }, project.UserNotificationManager.Elements()
                        .Cast<IUserNotification>().Select(n => n.MessageKey).Where(k => k != "SWMMExportComplete"));
                    // Parses the .inp file into sections. Blank lines and lines starting with ";"
                    // are skipped. A bracketed line starts a new section keyed by its header.
                    // Every other line is split on spaces into a row of the current section.
                    Dictionary<string, List<string[]>> sections = new Dictionary<string, List<string[]>>();
                    List<string[]> rows = null;
                    foreach (string line in File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith(";", StringComparison.Ordinal)))
                        if (line.StartsWith("[", StringComparison.Ordinal)) sections[line] = rows = new List<string[]>();
                        else rows.Add(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                    // The first three fields of the pump row are its name, inlet and outlet. The
                    // pump N-1 runs from N-0 to N-2 through the virtual link, or to the junction
                    // N-1_Junction made at the pump's place.
                    Assert.Equal(new[] { "N-1", "N-0", virtualDischarge ? "N-2" : "N-1_Junction" }, sections["[PUMPS]"].Single().Take(3));
                    HashSet<string> exportedNodes = new HashSet<string>(sections["[JUNCTIONS]"].Concat(sections["[OUTFALLS]"]).Select(r => r[0]));
                    // Only the first seven fields of each conduit row are compared: the name, the
                    // two nodes, a length of 50, a roughness of 0.013 and two offsets of 0. CO-0
                    // is missing in both cases, and CO-1 is missing when it is virtual.
                    Assert.Equal((virtualDischarge ? new string[0] : new[] { "CO-1 N-1_Junction N-2 50 0.013 0 0" }).Concat(new[] { "CO-2 N-2 N-3 50 0.013 0 0" }),
                        sections["[CONDUITS]"].Select(r => string.Join(" ", r.Take(7))));
                    // Both ends of every conduit must be nodes the file writes as junctions or
                    // outfalls.
                    Assert.All(sections["[CONDUITS]"], r => Assert.Subset(exportedNodes, new HashSet<string> { r[1], r[2] }));
                });
        }

        [Fact]
        public void TheFenleLixExportTakesTheNetworksConduitAsAPipe()
        {
            int conduit = 0;
            // The id that the layout helper returns, the conduit's, is kept for the check. The
            // command does nothing and returns true, and no file is given to answer a dialog with.
            Run(project => conduit = StormProductStartTests.LayOutSmallStormNetwork(project.DomainDataSet),
                factory => true, null,
                (project, done, messages) =>
                {
                    IDomainDataSet dataSet = project.DomainDataSet;
                    // The ids of all manholes, outfalls and conduits are passed in, so the check
                    // shows that only the conduit is picked as a pipe.
                    HmIDCollection ids = new HmIDCollection();
                    foreach (DomainElementType type in new[] { DomainElementType.ManholeElementManager, DomainElementType.OutfallElementManager, DomainElementType.ConduitElementManager })
                        ids.AddRange(dataSet.DomainElementManager((int)type).ElementIDs().Cast<int>().ToArray());
                    MDDataLoaderFactory loaders = new MDDataLoaderFactory(dataSet, dataSet.ScenarioManager.ActiveScenarioID, true, true);

                    Assert.Equal(new[] { conduit }, new FenleLixPipes().Of(loaders, ids));
                });
        }

        // The FenleLix export's choice of the ids it writes as pipes.
        private sealed class FenleLixPipes : FenleLixExport
        {
            /// <summary>
            /// Null arguments are enough here because the test calls only GetPipeIDs.
            /// </summary>
            public FenleLixPipes() : base(null, null, null) { }

            /// <summary>
            /// Gives the test a call into GetPipeIDs through this subclass, returning the chosen
            /// ids as an array.
            /// </summary>
            public int[] Of(MDDataLoaderFactory loaders, HmIDCollection ids)
            {
                return GetPipeIDs(loaders, ids).ToArray();
            }
        }

        /// <summary>
        /// Starts the product, creates a new storm project, lays out what the job needs, runs the command with its file
        /// dialog answered with the file and hands its result, the project and the message boxes shown on to check.
        /// </summary>
        private void Run(Action<IDomainProject> layOut, Func<StormSewerProductActionFactory, bool> command, string file,
            Action<IDomainProject, bool, List<string>> check)
        {
            IApplicationModel applicationModel;
            IApplicationDescription description;
            StormSewerProductParentFormUIModel uiModel = StormProductStartTests.StartInMainsOrder(out applicationModel, out description);
            // The window is built on the started UI model and handed to the application as its
            // user interface before any project exists.
            GraphicalDrawingParentForm window = new GraphicalDrawingParentForm(uiModel);
            ((GraphicalApplicationModel)applicationModel).SetCOMUserInterface(window);
            IProjectManager manager = ((IProjectApplicationModel)applicationModel).ProjectManager;
            // The project file is named with the description's lead file extension, inside the
            // test's folder.
            manager.CreateProject(Path.Combine(m_folder, "storm." + description.LeadFileExtension));
            try
            {
                layOut((IDomainProject)manager.CurrentProject);
                List<string> messages = new List<string>();
                // Answering returns an Idle handler that answers the command's dialogs with the
                // file and collects the message boxes' texts into messages. The handler is
                // attached only while the command runs.
                EventHandler idle = FileDialogAnswers.Answering(file, messages);
                System.Windows.Forms.Application.Idle += idle;
                bool result;
                try
                {
                    result = command(((IDomainApplicationModel)applicationModel).GetActionFactory<StormSewerProductActionFactory>());
                }
                finally
                {
                    // The handler is detached in the finally block so that a failing command does
                    // not leave it answering later tests' dialogs.
                    System.Windows.Forms.Application.Idle -= idle;
                }
                // The check runs while the project is still open.
                check((IDomainProject)manager.CurrentProject, result, messages);
            }
            finally
            {
                // The project is closed before the window is disposed, even when the layout or the
                // check failed.
                manager.CloseCurrentProject(ProjectProperties.Default);
                window.Dispose();
            }
        }

        /// <summary>
        /// The labels are returned sorted, so comparisons do not depend on element id order.
        /// </summary>
        private static string[] Labels(IDomainDataSet dataSet, DomainElementType type)
        {
            IDomainElementManager manager = dataSet.DomainElementManager((int)type);
            IField label = manager.DomainElementField("Label");
            return manager.ElementIDs().Cast<int>().Select(id => Convert.ToString(label.GetValue(id))).OrderBy(l => l).ToArray();
        }
    }
}
