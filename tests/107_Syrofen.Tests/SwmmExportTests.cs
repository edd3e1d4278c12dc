/*
 * Builds small dynamic models with DynamicModel, exports them through the builder the export
 * command makes, and checks the SWMM 5 input text section by section with regular expressions.
 * Node, Conduit, Catchment and RainGage set the fields each element needs for export. Section cuts
 * one bracketed section out of the text, and Write renders a SwmmInputFile filled by a single
 * adapter. Tests that drive single pieces set up the static SwmmDataHelper, SwmmValidatorLibrary
 * or SwmmTransectBuilder and clear them in finally, so later tests start clean.
 */
using System.Collections;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Syrofen.Calculations.HydrologyHydraulics.Calculations;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Manager;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Garvivik.Tools.SwmmInputBuilder;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Xunit;
using static Syrofen.SwmmInputBuilder.Tests.DynamicModel;

namespace Syrofen.SwmmInputBuilder.Tests
{
    /// <summary>
    /// The export of a dynamic model of the storm and sewer product to a SWMM 5 input file, through
    /// the builder the program's export command makes (IxsalioSwmmInputBuilder.BuildFile).
    /// </summary>
    public class SwmmExportTests : System.IDisposable
    {
        public SwmmExportTests()
        {
            // The test drives the program: it shows no prompts (a failed export's warning box).
            TestUnitPermission.Assert();
        }

        public void Dispose()
        {
            // Reverted for each test so the permission does not outlive the test instance.
            TestUnitPermission.RevertAssert();
        }

        /// <summary>
        /// The notification manager has events off, so notices are only gathered. US customary
        /// units with cfs are what the options test finds as FLOW_UNITS CFS.
        /// </summary>
        private static GarvivikSwmmInputBuilder NewBuilder(DynamicDomainDataSet dataSet, string folder)
        {
            // As the export command makes it (its temporary interface files in the local folder).
            return new IxsalioSwmmInputBuilder(folder, dataSet,
                Path.Combine(folder, "modelSwmm.hyg"), Path.Combine(folder, "modelSwmm.eqt"), Path.Combine(folder, "modelSwmm.cul"),
                true, new UserNotificationManager(null, null) { EventsEnabled = false }, new Hashtable(), null,
                new HydrologyHydraulicsRunner(dataSet, null, null),
                UnitConversionManager.UnitSystemIndex.UsCustomary, UnitConversionManager.UnitIndex.CubicFeetPerSecond);
        }

        /// <summary>
        /// Nodes lie on the x axis, and ground is set 6 ft above invert, which JUNCTIONS writes as
        /// a maximum depth of 6.
        /// </summary>
        private static int Node(IDomainDataSet dataSet, DomainElementType type, string label, double x, double invert)
        {
            int id = Add(dataSet, type, label);
            Set(dataSet, type, "HmiDataSetGeometry", "HMIGeometry", id, new GeometryPoint(x, 0));
            Set(dataSet, type, "Physical", "Physical_InvertElevation", id, invert);
            Set(dataSet, type, "Physical", "Physical_GroundElevation", id, invert + 6.0);
            return id;
        }

        /// <summary>
        /// The two geometry points give the length (stopX minus startX, 300 in the tests). Both
        /// invert flags take the conduit's inverts from its nodes.
        /// </summary>
        private static int Conduit(IDomainDataSet dataSet, string label, int start, int stop, double startX, double stopX, double diameter)
        {
            DomainElementType type = DomainElementType.ConduitElementManager;
            int id = Add(dataSet, type, label);
            Set(dataSet, type, "HmiDataSetGeometry", "HMIGeometry", id, new[] { new GeometryPoint(startX, 0), new GeometryPoint(stopX, 0) });
            Set(dataSet, type, "HMIDataSetTopology", "HMITopologyStartNodeID", id, start);
            Set(dataSet, type, "HMIDataSetTopology", "HMITopologyStopNodeID", id, stop);
            Set(dataSet, type, "Physical", "ConduitDiameter", id, diameter);
            Set(dataSet, type, "Physical", "Physical_SetInvertToUpstream", id, true);
            Set(dataSet, type, "Physical", "Physical_SetInvertToDownstream", id, true);
            return id;
        }

        /// <summary>
        /// The geometry is a closed 200 by 200 ring whose first point is repeated at the end. The
        /// area written to the file is the Hydrologic_Area field, in acres.
        /// </summary>
        private static int Catchment(IDomainDataSet dataSet, string label, int outflowNode, double x, double area)
        {
            DomainElementType type = DomainElementType.CatchmentElementManager;
            int id = Add(dataSet, type, label);
            Set(dataSet, type, "HmiDataSetGeometry", "HMIGeometry", id,
                new[] { new[] { new GeometryPoint(x, 10), new GeometryPoint(x + 200, 10), new GeometryPoint(x + 200, 210), new GeometryPoint(x, 210), new GeometryPoint(x, 10) } });
            Set(dataSet, type, "Hydrologic", "Hydrologic_Area", id, area);
            Set(dataSet, type, "Hydrologic", "Hydrologic_OutflowNode", id, outflowNode);
            Set(dataSet, type, "Hydrologic", "RunoffMethodType", id, (int)RunoffMethodTypeEnum.EpaSwmmRunoffMethodType);
            Set(dataSet, type, "Hydrologic", "LossMethodType", id, (int)LossMethodTypeEnum.GenericHortonType);
            Set(dataSet, type, "Hydrologic", "EpaSwmmRunoffMethodType_CharacteristicWidth", id, 400.0);
            // A slope of 0.01 appears in SUBCATCHMENTS as 1 percent.
            Set(dataSet, type, "Hydrologic", "EpaSwmmRunoffMethodType_Slope", id, 0.01);
            Set(dataSet, type, "Hydrologic", "EpaSwmmRunoffMethodType_PercentImpervious", id, 40.0);
            Set(dataSet, type, "Hydrologic", "GenericHortonType_fo", id, 3.0);
            Set(dataSet, type, "Hydrologic", "GenericHortonType_fc", id, 0.5);
            Set(dataSet, type, "Hydrologic", "GenericHortonType_K", id, 4.0 / 3600);
            return id;
        }

        [Fact]
        public void CalculationOptionsOfTheProductEngineAreWrittenToTheOptions()
        {
            using (DynamicModel model = new DynamicModel())
            {
                DynamicDomainDataSet dataSet = model.Create();
                int scenarioID = dataSet.ScenarioManager.ActiveScenarioID;
                // Calculation options belong to an engine; the scenario gives this engine's
                // options ID.
                int calcOptionsID = ((IScenario)dataSet.ScenarioManager.Element(scenarioID)).CalculationOptionsID("IxsalioProductEngine");
                ICalculationOptionsManager options = dataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
                ((IEditField)options.CalculationOptionsField("SwmmRoutingMethod")).SetValue(calcOptionsID, (int)CivilStormDynamicEngine_SwmmRoutingMethodEnum.KinematicWaveType);
                ((IEditField)options.CalculationOptionsField("SwmmDefaultInfiltration")).SetValue(calcOptionsID, (int)CivilStormDynamicEngine_SwmmDefaultInfiltrationEnum.SwmmGreenAndAmptType);
                // A dry step (0.1 h) below the hydrologic step (0.25 h) is raised to it.
                ((IEditField)options.CalculationOptionsField("SwmmCalcOptionsType_DryStep")).SetValue(calcOptionsID, 0.1);

                // As the builder's BuildFile sets up and reads the options (its first step).
                SwmmInputFile file = new SwmmInputFile(UnitConversionManager.UnitSystemIndex.UsCustomary, UnitConversionManager.UnitIndex.CubicFeetPerSecond);
                // The static helper and validator library are set up for this scenario and file
                // before the adapter runs. They are cleared in finally.
                SwmmDataHelper.InitializeInstance(dataSet, null);
                SwmmValidatorLibrary.InitializeLibrary(scenarioID, dataSet, file);
                try
                {
                    CalcOptionsSwmmInputAdapter adapter = new CalcOptionsSwmmInputAdapter(dataSet, file, NewBuilder(dataSet, model.Folder));
                    adapter.BuildSwmmInputSections();
                    // Choosing Green-Ampt as the default infiltration sets the adapter's
                    // LossMethod to GreenAndAmptType.
                    Assert.Equal(LossMethodTypeEnum.GreenAndAmptType, adapter.LossMethod);

                    string fileName = Path.Combine(model.Folder, "options.inp");
                    StreamWriter writer = new StreamWriter(fileName);
                    file.WriteToStream(ref writer);
                    writer.Close();
                    string text = File.ReadAllText(fileName);
                    // Values not set above come out as a 6 h run, 15-minute report and wet steps,
                    // and a 30-second routing step. The dry step shows 00:15:00 because the 0.1 h
                    // was raised.
                    Assert.Matches(@"FLOW_UNITS\s+CFS", text);
                    Assert.Matches(@"FLOW_ROUTING\s+KINWAVE", text);
                    Assert.Matches(@"INFILTRATION\s+GREEN_AMPT", text);
                    Assert.Matches(@"START_DATE\s+01/01/2000", text);
                    Assert.Matches(@"END_TIME\s+06:00:00", text);
                    Assert.Matches(@"REPORT_STEP\s+00:15:00", text);
                    Assert.Matches(@"WET_STEP\s+00:15:00", text);
                    Assert.Matches(@"DRY_STEP\s+00:15:00", text);
                    Assert.Matches(@"ROUTING_STEP\s+00:00:30", text);
                    // The raised dry step is the only notice the validator gathers.
                    IUserNotification notice = Assert.Single(SwmmValidatorLibrary.Instance.GetAllUserNotificationsGenerated());
                    Assert.Equal(MessageKeys.SwmmCalcOptions_InvalidDryStepVsHydrologicIncrementField.ToString(), notice.MessageKey);
                    Assert.Equal(NotificationLevel.Warning, notice.Level);
                }
                finally
                {
                    SwmmDataHelper.ClearOutInstance();
                    SwmmValidatorLibrary.PurgeLibrary();
                }
            }
        }

        /// <summary>
        /// A rain gage: a storm event group of a synthesized rainfall series with one storm, whose
        /// incremental depths are given every hour, set as the scenario's storm.
        /// </summary>
        private static void RainGage(IDomainDataSet dataSet, string label, double[] depths)
        {
            // One storm is added to the group and filled at index 0. Its depth series is filled
            // the same way, then written back into the storm, and the storms are written back into
            // the group.
            ISupportElementManager groups = dataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            int group = groups.Add();
            groups.Element(group).Label = label;
            ((IEditField)groups.SupportElementField("StormEventGroupType")).SetValue(group, (int)StormEventGroupTypeEnum.SynthesizedRainfallSeries);
            IEditField stormsField = (IEditField)groups.SupportElementField("StormEventsCollection");
            ICollectionFieldListManager storms = (ICollectionFieldListManager)stormsField.GetValue(group);
            storms.Add();
            // The GUID ties the storm to the scenario: it is written below as SystemStormEventID
            // of the scenario's rainfall-runoff alternative.
            string guid = System.Guid.NewGuid().ToString();
            ((IEditField)storms.Field("StormEventsCollection_StormIdentifier")).SetValue(0, guid);
            ((IEditField)storms.Field("StormEventsCollection_Label")).SetValue(0, "Storm");
            ((IEditField)storms.Field("StormEventsCollection_ReturnEvent")).SetValue(0, 10.0);
            ((IEditField)storms.Field("StormEvent_Increment")).SetValue(0, 60.0);
            ICollectionFieldListManager series = (ICollectionFieldListManager)storms.Field("StormEventDepths").GetValue(0);
            for (int i = 0; i < depths.Length; i++)
            {
                series.Add();
                ((IEditField)series.Field("StormEventDepths_StormEventDepth")).SetValue(i, depths[i]);
            }
            ((IEditField)storms.Field("StormEventDepths")).SetValue(0, series);
            stormsField.SetValue(group, storms);

            IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID);
            int rainfallRunoff = scenario.AlternativeID((int)AlternativeType.RainfallRunoffAlternative);
            ((IEditField)dataSet.FieldManager.SystemRecordField("SystemStormEventID", (int)AlternativeType.RainfallRunoffAlternative)).SetValue(rainfallRunoff, guid);
        }

        [Fact]
        public void DynamicModelIsWrittenToTheInputFile()
        {
            using (DynamicModel model = new DynamicModel())
            {
                DynamicDomainDataSet dataSet = model.Create();
                int j1 = Node(dataSet, DomainElementType.ManholeElementManager, "J-1", 0, 110.0);
                int j2 = Node(dataSet, DomainElementType.ManholeElementManager, "J-2", 300, 108.0);
                int j3 = Node(dataSet, DomainElementType.ManholeElementManager, "J-3", 600, 106.0);
                int o1 = Node(dataSet, DomainElementType.OutfallElementManager, "O-1", 900, 104.0);
                Conduit(dataSet, "C-1", j1, j2, 0, 300, 1.5);
                Conduit(dataSet, "C-2", j2, j3, 300, 600, 2.0);
                Conduit(dataSet, "C-3", j3, o1, 600, 900, 2.5);
                Catchment(dataSet, "S-1", j1, 0, 2.5);
                Catchment(dataSet, "S-2", j2, 300, 4.0);
                RainGage(dataSet, "Gage", new[] { 0.1, 0.5, 0.3, 0.1 });

                string fileName = Path.Combine(model.Folder, "model.inp");
                // BuildFile writes the file and returns the notifications it gathered.
                IList notifications = NewBuilder(dataSet, model.Folder).BuildFile(fileName);
                string text = File.ReadAllText(fileName);
                // Junctions: invert and maximum depth (ground less invert) in feet.
                string junctions = Section(text, "JUNCTIONS");
                // For example, J-1's depth is 116 minus 110, so 6.
                Assert.Matches(@"(?m)^J-1 110 6 0 ", junctions);
                Assert.Matches(@"(?m)^J-2 108 6 0 ", junctions);
                Assert.Matches(@"(?m)^J-3 106 6 0 ", junctions);
                // An outfall is not a junction, so O-1 is absent from this section.
                Assert.DoesNotContain("O-1", junctions);
                // Conduits: their nodes, length (from the geometry) and Manning's n.
                string conduits = Section(text, "CONDUITS");
                // A roughness of 0.013 is written although no roughness field was set on the
                // conduits.
                Assert.Matches(@"(?m)^C-1 J-1 J-2 300 0\.013 ", conduits);
                Assert.Matches(@"(?m)^C-2 J-2 J-3 300 0\.013 ", conduits);
                Assert.Matches(@"(?m)^C-3 J-3 O-1 300 0\.013 ", conduits);
                // Cross-sections: circular, the diameter in feet, one barrel.
                string sections = Section(text, "XSECTIONS");
                Assert.Matches(@"(?m)^C-1 CIRCULAR 1\.5 0 0 0 1", sections);
                Assert.Matches(@"(?m)^C-2 CIRCULAR 2 0 0 0 1", sections);
                Assert.Matches(@"(?m)^C-3 CIRCULAR 2\.5 0 0 0 1", sections);
                // Subcatchments: the storm's rain gage, the outflow node, area (acres), percent
                // impervious, width (feet) and slope (percent).
                string subcatchments = Section(text, "SUBCATCHMENTS");
                // Area 2.5 as set, 40 percent impervious, width 400, and slope 0.01 written as 1.
                Assert.Matches(@"(?m)^S-1 (\S+) J-1 2\.5 40 400 1 ", subcatchments);
                Assert.Matches(@"(?m)^S-2 (\S+) J-2 4 40 400 1 ", subcatchments);
                // The gage's name is not known beforehand, so it is taken from S-1's line and
                // reused in the checks below.
                string gage = Regex.Match(subcatchments, @"(?m)^S-1 (\S+)").Groups[1].Value;
                // The rain gage: the storm's hourly depths as a volume series.
                Assert.Matches(@"(?m)^" + Regex.Escape(gage) + @" VOLUME 01:00:00 1\.0 TIMESERIES " + Regex.Escape(gage) + "_TS ", Section(text, "RAINGAGES"));
                // The second depth, 0.5, is stamped 01:00:00, so the series starts at hour 0.
                Assert.Matches(@"(?m)^" + Regex.Escape(gage) + @"_TS\s+01:00:00 0\.5 ", Section(text, "TIMESERIES"));
            }
        }

        [Fact]
        public void AConduitWithNoDownstreamNodeIsToldAndLeftOutOfTheFile()
        {
            using (DynamicModel model = new DynamicModel())
            {
                DynamicDomainDataSet dataSet = model.Create();
                int j1 = Node(dataSet, DomainElementType.ManholeElementManager, "J-1", 0, 110.0);
                int o1 = Node(dataSet, DomainElementType.OutfallElementManager, "O-1", 300, 104.0);
                Conduit(dataSet, "C-1", j1, o1, 0, 300, 1.5);
                // C-2 leaves J-1 and has no stop node (the export ended in a NullReferenceException).
                DomainElementType type = DomainElementType.ConduitElementManager;
                // C-2 gets a geometry, a start node and a diameter, but no stop node.
                int c2 = Add(dataSet, type, "C-2");
                Set(dataSet, type, "HmiDataSetGeometry", "HMIGeometry", c2, new[] { new GeometryPoint(0, 0), new GeometryPoint(0, 300) });
                Set(dataSet, type, "HMIDataSetTopology", "HMITopologyStartNodeID", c2, j1);
                Set(dataSet, type, "Physical", "ConduitDiameter", c2, 1.0);

                string fileName = Path.Combine(model.Folder, "model.inp");
                IList notifications = NewBuilder(dataSet, model.Folder).BuildFile(fileName);
                // Exactly one notice names C-2: a FieldNotBlank error whose only parameter is the
                // missing field's name.
                IUserNotification notice = Assert.Single(notifications.Cast<IUserNotification>(), n => n.ElementId == c2);
                Assert.Equal(MessageKeys.FieldNotBlank.ToString(), notice.MessageKey);
                Assert.Equal(NotificationLevel.Error, notice.Level);
                Assert.Equal("HMITopologyStopNodeID", Assert.Single(notice.Parameters));
                // The export still finishes: C-1 is written and C-2 is left out.
                string conduits = Section(File.ReadAllText(fileName), "CONDUITS");
                Assert.Matches(@"(?m)^C-1 J-1 O-1 ", conduits);
                Assert.DoesNotContain("C-2", conduits);
            }
        }

        /// <summary>The input file's text, as the builder writes it.</summary>
        private static string Write(SwmmInputFile file, string folder)
        {
            string fileName = Path.Combine(folder, "file.inp");
            // WriteToStream takes the writer by ref. Closing it before reading flushes the text to
            // disk.
            StreamWriter writer = new StreamWriter(fileName);
            file.WriteToStream(ref writer);
            writer.Close();
            return File.ReadAllText(fileName);
        }

        [Fact]
        public void ASnowPacksDepthsAndTemperaturesAreWrittenInTheFilesUnits()
        {
            using (DynamicModel model = new DynamicModel())
            {
                DynamicDomainDataSet dataSet = model.Create();
                ISupportElementManager packs = dataSet.SupportElementManager(250);
                int pack = packs.Add();
                packs.Element(pack).Label = "Pack";
                // 2 in of snow at full cover and a base temperature of 32 F, written to an SI file
                // as 50.8 mm and 0 C.
                ((IEditField)packs.SupportElementField("SnowPack_ImperviousDepthAtFullCover")).SetValue(pack, 2.0);
                ((IEditField)packs.SupportElementField("SnowPack_PerviousDepthAtFullCover")).SetValue(pack, 2.0);
                ((IEditField)packs.SupportElementField("SnowPack_ImperviousBaseTemperature")).SetValue(pack, 32.0);

                // SI with cubic metres per second: 2 in × 25.4 = 50.8 mm, and (32 − 32) × 5/9 = 0
                // C.
                SwmmInputFile file = new SwmmInputFile(UnitConversionManager.UnitSystemIndex.Si, UnitConversionManager.UnitIndex.CubicMetersPerSecond);
                new SnowPackSwmmInputAdapter(dataSet, file).BuildSwmmInputSections();
                string snowPacks = Section(Write(file, model.Folder), "SNOWPACK");
                // The impervious line's six values before the depth are all zero, including the 0
                // C base temperature. The pervious line's six are not checked.
                Assert.Matches(@"(?m)^Pack\s+IMPERVIOUS(\s+0){6}\s+50\.8\d*\s*$", snowPacks);
                Assert.Matches(@"(?m)^Pack\s+PERVIOUS(\s+\S+){6}\s+50\.8\d*\s*$", snowPacks);
            }
        }

        [Fact]
        public void ATransectsX1LineHasItsThreeReachLengthsBeforeItsModifiers()
        {
            using (DynamicModel model = new DynamicModel())
            {
                SwmmInputFile file = new SwmmInputFile(UnitConversionManager.UnitSystemIndex.UsCustomary, UnitConversionManager.UnitIndex.CubicFeetPerSecond);
                // The transect builder is a static instance bound to this file and is purged in
                // finally.
                SwmmTransectBuilder.InitializeInstance(file);
                try
                {
                    // Banks at stations 10 and 30, meander 1.5, stations modifier 2, elevations offset 0.5.
                    SwmmTransectBuilder.Instance.BuildTransect("T-1", new System.Collections.Generic.List<double> { 0, 10, 30, 40 },
                        new System.Collections.Generic.List<double> { 105, 100, 100, 105 }, 30, 10, 0.05, 0.03, 0.05, 1.5, 2, 0.5);
                    // X1 carries the point count 4, bank stations 10 and 30, three zero reach
                    // lengths, then meander 1.5, the stations modifier 2 and the elevation offset
                    // 0.5.
                    Assert.Matches(@"(?m)^X1\s+T-1\s+4\s+10\s+30\s+0\s+0\s+0\s+1\.5\s+2\s+0\.5\s*$", Section(Write(file, model.Folder), "TRANSECTS"));
                }
                finally
                {
                    SwmmTransectBuilder.PurgeInstance();
                }
            }
        }

        [Fact]
        public async Task AnHourlyPatternIsRolledForwardToARunThatStartsLaterInTheDay()
        {
            // A 6-hour pattern from midnight (1, 2 at 3 h, 1 at 6 h) for a 6-hour run from 20:00:
            // its cycle starts again at 24:00, 4 h into the run (the export hung).
            CachedPattern pattern = new CachedPattern(1, "P-1");
            // Pattern X values are hours.
            pattern.AddPoint(0, 1.0);
            pattern.AddPoint(3, 2.0);
            pattern.AddPoint(6, 1.0);
            // Raced against a 10 s delay, so a loop that never ends fails the test instead of
            // hanging it.
            Task fill = Task.Run(() => pattern.FillOutSimulationTime(new System.DateTime(2000, 1, 1, 20, 0, 0), 6));
            Assert.Same(fill, await Task.WhenAny(fill, Task.Delay(10000)));
            // At run hour 0 (20:00) the cycle is 2 h in, between 1 at 0 h and 2 at 3 h: 1 + 2/3 =
            // 1.666667. Hour 1 (21:00) is the 3 h peak, 2.0. Hour 4 is midnight, where the cycle
            // restarts at 1.0. Hour 7 (03:00) is the peak again.
            Assert.Equal(new[] { 0.0, 1.0, 4.0, 7.0 }, pattern.HourlyCurve.Select(p => p.X).ToArray());
            Assert.Equal(new[] { 1.666667, 2.0, 1.0, 2.0 }, pattern.HourlyCurve.Select(p => System.Math.Round(p.Y, 6)).ToArray());
        }

        /// <summary>The lines of an input file's section, up to the next section.</summary>
        private static string Section(string text, string name)
        {
            // A missing section fails the assert with its name as the message.
            int start = text.IndexOf("[" + name + "]");
            Assert.True(start >= 0, name);
            // The search starts after the header so it finds the next section's opening bracket.
            // The last section runs to the end of the text.
            int end = text.IndexOf("\n[", start + 1);
            return end < 0 ? text.Substring(start) : text.Substring(start, end - start);
        }
    }
}
