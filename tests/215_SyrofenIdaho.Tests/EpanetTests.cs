/*
 * Tests the EPANET importer and exporter and the submodel exchange on a water model. xUnit makes a
 * new instance for each test, so each test gets its own temporary folder, an empty WaterModel and
 * a fresh notification manager. Import writes the given lines to an input file and runs the
 * Importer into the model's data set. Export writes the model back out and returns the written
 * lines, which Sections splits into comparable groups. The Labels, Id, Field and Value helpers
 * then read the results back by element label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water.Tests;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Idaho.Exporter.Epanet;
using Syrofen.Idaho.Importer.Epanet;
using Syrofen.Idaho.Importer.Submodels;
using Syrofen.Mapping.Tests;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.Idaho.DataExchange.Tests
{
    /// <summary>
    /// An EPANET input file read into a new water model and the model written back, as the water
    /// program's import and export drive 215: an Importer over an EpanetImporterDataSource into
    /// the emptied model, and an EpanetExporter from an EpanetExporterDataSource into an
    /// EpanetExporterDataTarget, for the open project, which collects the warnings.
    /// </summary>
    public class EpanetTests : IDisposable
    {
        /// <summary>
        /// Each string is one line of the input file. The tests assert the values given here: J2's
        /// elevation 710, P1's length 1000, diameter 12 and roughness 100, T1's maximum level 20,
        /// the curve point 1000 200 and the control threshold 18.
        /// </summary>
        private static readonly string[] Network =
        {
            "[TITLE]", "A made network",
            "[JUNCTIONS]", ";ID Elev Demand Pattern", "J1 700 0", "J2 710 150 PAT1", "J3 690 100",
            "[RESERVOIRS]", "R1 800",
            "[TANKS]", ";ID Elev InitLvl MinLvl MaxLvl Diam MinVol", "T1 850 10 2 20 50 0",
            "[PIPES]", ";ID Node1 Node2 Length Diam Rough MLoss", "P1 J1 J2 1000 12 100 0", "P2 J2 J3 800 10 110 0", "P3 J3 T1 1200 8 120 0",
            "[PUMPS]", "PMP1 R1 J1 HEAD C1",
            "[CURVES]", "C1 1000 200",
            "[PATTERNS]", "PAT1 1 1.2 0.8",
            "[CONTROLS]", "LINK PMP1 CLOSED IF NODE T1 ABOVE 18",
            "[TIMES]", "PATTERN TIMESTEP 1:00",
            "[COORDINATES]", "J1 100 200", "J2 300 200", "J3 500 200", "R1 0 200", "T1 700 200",
            "[END]",
        };

        /// <summary>
        /// The GUID suffix keeps concurrent or leftover runs from sharing a folder. Dispose deletes
        /// it with everything written into it.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "215-epanet-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Every import writes into this model's IdahoDomainDataSet, held in m_dataSet. Export and
        /// the label lookups read from the same data set.
        /// </summary>
        private readonly WaterModel m_model = new WaterModel();
        private readonly IDomainDataSet m_dataSet;
        /// <summary>
        /// Stubs the project's property getters by their accessor names. The importer and exporter
        /// get their notification, numeric presentation and undo managers from this project.
        /// </summary>
        private readonly Fake<IProject> m_project = new Fake<IProject>();
        private readonly UserNotificationManager m_notifications;

        public EpanetTests()
        {
            Directory.CreateDirectory(m_directory);
            m_dataSet = m_model.Source.IdahoDomainDataSet;
            m_notifications = new UserNotificationManager(null, m_project.Object) { EventsEnabled = false };
            // The project hands out the same notification manager the test holds.
            // AnUnknownSectionIsReportedAndTheRestIsImported uses this to inspect what the import
            // reported.
            m_project.Returns("get_UserNotificationManager", m_notifications)
                .Returns("get_NumericPresentationManager", new NumericPresentationManager())
                .Returns("get_UndoManager", new UndoManager(10));
        }

        /// <summary>
        /// The model is disposed before the folder is deleted, so nothing is still using files in
        /// it when the recursive delete runs.
        /// </summary>
        public void Dispose()
        {
            m_model.Dispose();
            Directory.Delete(m_directory, true);
        }

        [Fact]
        public void TheNetworkIsImportedWithItsValues()
        {
            Import(Network);

            // Labels sorts its result, so these comparisons do not depend on the order in which
            // elements got their ids.
            Assert.Equal(new[] { "J1", "J2", "J3" }, Labels(DomainElementType.IdahoJunctionElementManager));
            Assert.Equal(new[] { "R1" }, Labels(DomainElementType.IdahoReservoirElementManager));
            Assert.Equal(new[] { "T1" }, Labels(DomainElementType.IdahoTankElementManager));
            Assert.Equal(new[] { "PMP1" }, Labels(DomainElementType.StandardPumpElementManager));
            // The pump joins its nodes through two pipes of the import's own.
            Assert.Equal(new[] { "P1", "P2", "P3", "PMP1-A", "PMP1-B" }, Labels(DomainElementType.IdahoPipeElementManager));
            // P1's id is looked up once here and reused by the flag, topology and roughness reads
            // below.
            int pipeP1 = Id(DomainElementType.IdahoPipeElementManager, "P1");
            // The file's own P1 carries a false flag. Only the two pipes the import adds around
            // the pump carry true.
            Assert.Equal(new object[] { false, true, true }, new[] { "P1", "PMP1-A", "PMP1-B" }
                .Select(p => Field(DomainElementType.IdahoPipeElementManager, "AddedForINPConversion", null).GetValue(Id(DomainElementType.IdahoPipeElementManager, p))));
            // P1's line names J1 and then J2 as its nodes. These become the pipe's topology start
            // and stop nodes.
            Assert.Equal(Id(DomainElementType.IdahoJunctionElementManager, "J1"), Field(DomainElementType.IdahoPipeElementManager, "HMITopologyStartNodeID", "HMIDataSetTopology").GetValue(pipeP1));
            Assert.Equal(Id(DomainElementType.IdahoJunctionElementManager, "J2"), Field(DomainElementType.IdahoPipeElementManager, "HMITopologyStopNodeID", "HMIDataSetTopology").GetValue(pipeP1));

            // Value sets the working unit before reading. The expected numbers are therefore the
            // file's own, in feet or inches, compared to six decimal places.
            Assert.Equal(710, Value(DomainElementType.IdahoJunctionElementManager, "J2", "Physical_NodeElevation", UnitConversionManager.UnitIndex.Feet), 6);
            Assert.Equal(12, Value(DomainElementType.IdahoPipeElementManager, "P1", "Physical_PipeDiameter", UnitConversionManager.UnitIndex.Inches), 6);
            Assert.Equal(1000, Value(DomainElementType.IdahoPipeElementManager, "P1", "Physical_UserDefinedLength", UnitConversionManager.UnitIndex.Feet), 6);
            // The Hazen-Williams C has no unit. It is read as a raw object and compared with the
            // double 100.0.
            Assert.Equal(100.0, Field(DomainElementType.IdahoPipeElementManager, "Physical_HazenWilliamsC", "Physical").GetValue(pipeP1));
            Assert.Equal(20, Value(DomainElementType.IdahoTankElementManager, "T1", "Physical_TankMaximumLevel", UnitConversionManager.UnitIndex.Feet), 6);

            // The pump's HEAD curve C1 becomes a pump definition support element. PMP1 points to
            // it through Physical_PumpDefinitionID, and its single point 1000 200 gives a design
            // head of 200 ft.
            ISupportElementManager definitions = m_dataSet.SupportElementManager((int)SupportElementType.IdahoPumpDefinitionElementManager);
            int definition = (int)Field(DomainElementType.StandardPumpElementManager, "Physical_PumpDefinitionID", "Physical").GetValue(Id(DomainElementType.StandardPumpElementManager, "PMP1"));
            Assert.Equal("C1", ((ILabeled)definitions.Element(definition)).Label);
            IUnitizedField designHead = (IUnitizedField)definitions.SupportElementField("DesignHead");
            designHead.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            Assert.Equal(200, designHead.GetDoubleValue(definition), 6);

            // The control: the pump is shut when the tank's grade (its base and the level) is above 868 ft.
            ISupportElementManager conditions = m_dataSet.SupportElementManager((int)SupportElementType.IdahoControlConditionElementManager);
            // The file has one control, so the first condition and the first action are the ones
            // it produced.
            int condition = conditions.ElementIDs()[0];
            Assert.Equal(Id(DomainElementType.IdahoTankElementManager, "T1"), conditions.SupportElementField("ElementType_Element").GetValue(condition));
            IUnitizedField grade = (IUnitizedField)conditions.SupportElementField("ElementType_HydraulicGrade");
            grade.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            Assert.Equal(868, grade.GetDoubleValue(condition), 6);
            ISupportElementManager actions = m_dataSet.SupportElementManager((int)SupportElementType.IdahoControlActionElementManager);
            int action = actions.ElementIDs()[0];
            Assert.Equal(Id(DomainElementType.StandardPumpElementManager, "PMP1"), actions.SupportElementField("SimpleActionType_Element").GetValue(action));
            Assert.Equal(1, actions.SupportElementField("ActionPumpStatus").GetValue(action));
        }

        /// <summary>
        /// Imports the network, exports it again and compares both files section by section after
        /// normalizing their lines.
        /// </summary>
        [Fact]
        public void TheImportedNetworkIsExportedWithTheSameSections()
        {
            Import(Network);
            Dictionary<string, string[]> written = Sections(Export());
            Dictionary<string, string[]> read = Sections(Network);

            // After comments are removed and spaces collapsed, these sections must come back line
            // for line as they were read.
            foreach (string section in new[] { "RESERVOIRS", "TANKS", "PIPES", "PUMPS", "CURVES", "PATTERNS", "CONTROLS", "COORDINATES" })
                Assert.Equal(read[section], written[section]);
            // Junction demands are written to DEMANDS, with their patterns.
            Assert.Equal(new[] { "J1 700 0", "J2 710 0", "J3 690 0" }, written["JUNCTIONS"]);
            // J1 has a zero demand, so it gets no DEMANDS line. J3 has no pattern, so its line
            // ends after the demand.
            Assert.Equal(new[] { "J2 150 PAT1", "J3 100" }, written["DEMANDS"]);
            // The time step is written back as 1:0, not 1:00 as in the input, so TIMES is checked
            // on its own.
            Assert.Equal(new[] { "PATTERN TIMESTEP 1:0" }, written["TIMES"]);
        }

        /// <summary>
        /// The network is rebuilt by inserting lines right after matched ones: tank T2 with the
        /// curve VC1 and T2's coordinates.
        /// </summary>
        [Fact]
        public void ATankWithAVolumeCurveIsImportedAsAVariableAreaTank()
        {
            // T2 names a volume curve (the eighth value of its line); T1 has none.
            Import(Network.SelectMany(line => line == "T1 850 10 2 20 50 0" ? new[] { line, "T2 860 5 1 15 40 0 VC1" }
                : line == "C1 1000 200" ? new[] { line, "VC1 0 0", "VC1 15 6000" }
                : line == "T1 700 200" ? new[] { line, "T2 900 200" } : new[] { line }).ToArray());

            IField section = Field(DomainElementType.IdahoTankElementManager, "TankSection", "Physical");
            Assert.Equal(0, section.GetValue(Id(DomainElementType.IdahoTankElementManager, "T1")));
            Assert.Equal(2, section.GetValue(Id(DomainElementType.IdahoTankElementManager, "T2")));
        }

        [Fact]
        public void AnUnknownSectionIsReportedAndTheRestIsImported()
        {
            List<string> traced = new List<string>();
            DelegatedTraceListener listener = new DelegatedTraceListener(text => traced.Add(text));
            // Trace.Listeners is process-wide. The listener is removed in the finally block so it
            // does not collect output from other tests, even when the import throws.
            System.Diagnostics.Trace.Listeners.Add(listener);
            try
            {
                Import(Network.Concat(new[] { "[FOO]", "BAR 1 2" }).ToArray());
            }
            finally
            {
                System.Diagnostics.Trace.Listeners.Remove(listener);
            }

            // The file names the section FOO, but the traced message spells it Foo. The text is
            // matched exactly.
            Assert.Contains("EPANET Section not recognized: Foo", traced);
            Assert.Equal(new[] { "J1", "J2", "J3" }, Labels(DomainElementType.IdahoJunctionElementManager));
            // The unknown section leaves no warning or error in the notification manager. It shows
            // up only in the trace.
            Assert.DoesNotContain(m_notifications.Elements().Cast<IUserNotification>(), n => n.Level >= NotificationLevel.Warning);
        }

        /// <summary>
        /// Builds the source model directly instead of importing a file. It is a chain
        /// J1–P1–J2–P2–J3, with P2's diameter set to 10 inches.
        /// </summary>
        [Fact]
        public void ChosenElementsGoToASubmodelAndBackIntoAModelMatchedByLabel()
        {
            IDomainElementManager junctions = m_dataSet.DomainElementManager((int)DomainElementType.IdahoJunctionElementManager);
            IDomainElementManager pipes = m_dataSet.DomainElementManager((int)DomainElementType.IdahoPipeElementManager);
            int j1 = Add(junctions, "J1"), j2 = Add(junctions, "J2"), j3 = Add(junctions, "J3");
            int p1 = Add(pipes, "P1"), p2 = Add(pipes, "P2");
            Connect(pipes, p1, j1, j2);
            Connect(pipes, p2, j2, j3);
            IUnitizedField diameter = (IUnitizedField)pipes.DomainElementField("Physical_PipeDiameter", "Physical");
            diameter.WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
            ((IEditField)diameter).SetValue(p2, 10.0);
            // The selection is keyed by element type id and holds the ids to copy: J2, J3 and P2.
            // J1 and P1 are left out.
            IDictionary chosen = new Hashtable();
            chosen[(int)DomainElementType.IdahoJunctionElementManager] = new HmIDCollection(new[] { j2, j3 });
            chosen[(int)DomainElementType.IdahoPipeElementManager] = new HmIDCollection(new[] { p2 });

            using (WaterModel submodel = new WaterModel())
            using (WaterModel target = new WaterModel())
            {
                // The chosen elements into a new water model file, as the program's submodel export does.
                WaterDomainToSubmodelDataSource export = new WaterDomainToSubmodelDataSource(m_dataSet, chosen);
                // The selection's topology is checked before the Importer copies it into the
                // submodel.
                export.CheckForValidTopology();
                Domain.DataExchange.Importer exporter = new Domain.DataExchange.Importer(export, submodel.Source.IdahoDomainDataSet, null, false);
                // The submodel's data set is emptied before Execute, as Import does for the main
                // model.
                exporter.CleanUpDataSet();
                exporter.Execute();
                export.Close();
                // The source is closed and reopened from the same file name, so the second import
                // reads what was written to disk.
                submodel.Source.Close();
                submodel.Source = WaterModel.NewSource(submodel.FileName);

                // That file into another model, whose own J2 takes the submodel's J2.
                IDomainDataSet targetSet = target.Source.IdahoDomainDataSet;
                IDomainElementManager targetJunctions = targetSet.DomainElementManager((int)DomainElementType.IdahoJunctionElementManager);
                // The target already has a J2. After the import there is still just one J2, and
                // the copied P2 starts at this existing element's id.
                int existing = Add(targetJunctions, "J2");
                WaterSubmodelToDomainDataSource import = new WaterSubmodelToDomainDataSource(targetSet);
                import.Open(submodel.FileName);
                try
                {
                    new Domain.DataExchange.Importer(import, targetSet, m_project.Object).Execute();
                }
                finally
                {
                    import.Close();
                }

                IDomainElementManager targetPipes = targetSet.DomainElementManager((int)DomainElementType.IdahoPipeElementManager);
                // Single fails if anything other than exactly one pipe arrived in the target.
                int pipe = targetPipes.ElementIDs().ToArray().Single();
                Assert.Equal("P2", ((ILabeled)targetPipes.Element(pipe)).Label);
                Assert.Equal(new[] { "J2", "J3" }, targetJunctions.ElementIDs().ToArray().Select(id => ((ILabeled)targetJunctions.Element(id)).Label).OrderBy(l => l));
                Assert.Equal(existing, targetPipes.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology").GetValue(pipe));
                IUnitizedField copied = (IUnitizedField)targetPipes.DomainElementField("Physical_PipeDiameter", "Physical");
                copied.WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
                Assert.Equal(10, copied.GetDoubleValue(pipe), 6);
            }
        }

        /// <summary>
        /// Adds an element to the manager, gives it the label and returns its new id.
        /// </summary>
        private static int Add(IDomainElementManager manager, string label)
        {
            int id = manager.Add();
            manager.Element(id).Label = label;
            return id;
        }

        /// <summary>
        /// Sets the pipe's start and stop node ids through the HMIDataSetTopology alternative
        /// fields.
        /// </summary>
        private static void Connect(IDomainElementManager pipes, int pipe, int start, int stop)
        {
            ((IEditField)pipes.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology")).SetValue(pipe, start);
            ((IEditField)pipes.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology")).SetValue(pipe, stop);
        }

        /// <summary>
        /// Each call overwrites the same network.inp. The data set is emptied before Execute, and
        /// the source is closed even when the import throws.
        /// </summary>
        private void Import(string[] lines)
        {
            string file = Path.Combine(m_directory, "network.inp");
            File.WriteAllLines(file, lines);
            EpanetImporterDataSource source = new EpanetImporterDataSource();
            Domain.DataExchange.Importer importer = new Domain.DataExchange.Importer(source, m_dataSet, m_project.Object);
            source.Open(file);
            try
            {
                importer.CleanUpDataSet();
                importer.Execute();
            }
            finally
            {
                source.Close();
            }
        }

        /// <summary>
        /// The target is opened before the exporter runs. The file is read back only after both the
        /// target and the source are closed.
        /// </summary>
        private string[] Export()
        {
            string file = Path.Combine(m_directory, "exported.inp");
            EpanetExporterDataTarget target = new EpanetExporterDataTarget();
            EpanetExporterDataSource source = new EpanetExporterDataSource(m_dataSet, true);
            target.Open(file);
            try
            {
                new EpanetExporter(source, target, m_dataSet, m_project.Object).Execute();
            }
            finally
            {
                target.Close();
                source.Close();
            }
            return File.ReadAllLines(file);
        }

        /// <summary>
        /// Each section's lines without comments, with single spaces.
        /// </summary>
        private static Dictionary<string, string[]> Sections(string[] lines)
        {
            Dictionary<string, List<string>> sections = new Dictionary<string, List<string>>();
            List<string> current = null;
            // Text from the first ';' on is dropped, runs of whitespace become one space and empty
            // results are skipped. For example, "J1  700   0 ;x" becomes "J1 700 0", and ";ID Elev
            // Demand Pattern" disappears.
            foreach (string line in lines.Select(l => Regex.Replace(l.Split(';')[0], @"\s+", " ").Trim()).Where(l => l.Length > 0))
            {
                // A header such as "[PIPES]" starts the group "PIPES". The first kept line must be
                // a header, because current starts out null. A repeated header replaces the
                // earlier group.
                if (line.StartsWith("["))
                    sections[line.Trim('[', ']')] = current = new List<string>();
                else
                    current.Add(line);
            }
            // Arrays let Assert.Equal compare the sections element by element.
            return sections.ToDictionary(s => s.Key, s => s.Value.ToArray());
        }

        private string[] Labels(DomainElementType type)
        {
            IDomainElementManager manager = m_dataSet.DomainElementManager((int)type);
            // Returns the labels of all elements of the type, sorted.
            return manager.ElementIDs().ToArray().Select(id => ((ILabeled)manager.Element(id)).Label).OrderBy(l => l).ToArray();
        }

        private int Id(DomainElementType type, string label)
        {
            IDomainElementManager manager = m_dataSet.DomainElementManager((int)type);
            // Single throws when no element, or more than one, has the label.
            return manager.ElementIDs().ToArray().Single(id => ((ILabeled)manager.Element(id)).Label == label);
        }

        private IField Field(DomainElementType type, string name, string alternativeType)
        {
            IDomainElementManager manager = m_dataSet.DomainElementManager((int)type);
            // A null alternative type selects the overload that takes only the field name.
            return alternativeType == null ? manager.DomainElementField(name) : manager.DomainElementField(name, alternativeType);
        }

        private double Value(DomainElementType type, string label, string name, UnitConversionManager.UnitIndex unit)
        {
            // The alternative is chosen from the field name: names starting with InitialSettings
            // use InitialSettings, all others use Physical. The unit is set before reading, so
            // Physical_NodeElevation for J2 in feet gives 710.
            IUnitizedField field = (IUnitizedField)m_dataSet.DomainElementManager((int)type).DomainElementField(name, name.StartsWith("InitialSettings") ? "InitialSettings" : "Physical");
            field.WorkingUnitIndex = unit;
            return field.GetDoubleValue(Id(type, label));
        }
    }
}
