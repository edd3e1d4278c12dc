/*
 * Builds a profile of three manholes through a test subclass of the profile builder and checks the
 * series it puts on a chart. Each test gets its own temporary folder holding a prototype database
 * and a project manager over it. The test creates a project, adds three manholes by label and
 * keeps each made manhole under its new element id, which is how the builder's adapter factory
 * finds the station and elevations for an element. The adapters turn each manhole into a 1.5 m
 * wide component, so the ground and invert lines get two points per manhole.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Steema.TeeChart.Styles;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Tests;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.Framework.Windows.Forms.Steema.Tests
{
    using TChart = global::Steema.TeeChart.TChart;

    /// <summary>
    /// A network profile of three made manholes, built on a chart by the profile builder with its
    /// settings kept in the project's profile settings list. The builder and the manholes'
    /// adapters below play the product's part (the storm product gives its own): each manhole
    /// stands at its made station with its made ground and invert elevations.
    /// </summary>
    public class ProfileTests : IDisposable
    {
        /// <summary>
        /// A GUID in the folder name keeps each test instance's files apart; Dispose deletes the
        /// folder with all it holds.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "154-profile-" + Guid.NewGuid().ToString("N"));
        private readonly ProjectManagerBase m_manager;

        public ProfileTests()
        {
            Directory.CreateDirectory(m_directory);
            // The connection type is set before the prototype database file is written into the
            // folder and before the application model is made over that folder.
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            TestDatabaseFile.WritePrototype(Path.Combine(m_directory, TestDatabaseFile.PrototypeName));
            m_manager = (ProjectManagerBase)new TestApplicationModel(m_directory).ProjectManager;
        }

        public void Dispose()
        {
            // The manager is stopped before the folder is deleted, since the project created by
            // the test lies inside it.
            m_manager.HandleApplicationStopped(ProjectProperties.Default);
            Directory.Delete(m_directory, true);
        }

        [Fact]
        public void AProfileOfThreeManholesDrawsTheirGroundTopAndInvertAlongTheStations()
        {
            m_manager.CreateProject(Path.Combine(m_directory, "Profile.stsw"));
            IDomainProject project = (IDomainProject)m_manager.CurrentProject;
            IDomainElementManager manholes = project.DomainDataSet.DomainElementManager(TestDatabaseFile.ManholeTypeID);
            ArrayList path = new ArrayList();
            // Made manholes are keyed by the element id returned from Add, so GetAdapter can look
            // one up from the domain element it is given.
            Dictionary<int, MadeManhole> made = new Dictionary<int, MadeManhole>();
            foreach (MadeManhole manhole in new[]
            {
                new MadeManhole("MH-1", 0, 104.0, 101.5),
                new MadeManhole("MH-2", 40, 103.2, 100.9),
                new MadeManhole("MH-3", 95, 102.5, 100.1),
            })
            {
                int id = manholes.Add();
                ((IEditField)manholes.ModelingElementField("Label")).SetValue(id, manhole.Label);
                made[id] = manhole;
                // The path lists the elements in the order they are added, which is the station
                // order 0, 40, 95.
                path.Add(manholes.Element(id));
            }

            ProfileSettingsElementManager settings = new ProfileSettingsElementManager();
            TChart chart = new TChart();
            TestProfileBuilder builder = new TestProfileBuilder(project, settings, chart, path, made);
            ProfileSettingsElement profile = null;
            // The profile is built while the chart is shown in a window; 7 is the profile's id in
            // the settings list, and the title becomes the chart's text.
            Screen.Show(chart, "profile", () => { profile = builder.BuildProfile(7, "Profile - MH-1 to MH-3"); chart.Refresh(); });

            Assert.Same(profile, settings.GetProfileSettings(7));
            Assert.Equal(1, settings.Count);
            Assert.Equal("Profile - MH-1 to MH-3", chart.Text);
            // Each manhole gives a left and a right station, 0.75 m either side of its own, so
            // MH-2 at 40 gives 39.25 and 40.75.
            Assert.Equal(new double[] { -0.75, 0.75, 39.25, 40.75, 94.25, 95.75 }, profile.GroundLine.XValues.Value);
            // The ground is flat across each manhole, so each ground elevation appears twice.
            Assert.Equal(new double[] { 104.0, 104.0, 103.2, 103.2, 102.5, 102.5 }, profile.GroundLine.YValues.Value);
            Assert.Equal(new double[] { 101.5, 101.5, 100.9, 100.9, 100.1, 100.1 }, profile.StructureBottomLine.YValues.Value);
            Assert.Equal(new[] { "MH-1", "MH-2", "MH-3" }, Enumerable.Range(0, profile.Annotation.Count).Select(i => profile.Annotation.Labels[i]));
            Assert.Contains(profile.GroundLine, chart.Series.Cast<Series>());
            Assert.Contains(profile.StructureBottomLine, chart.Series.Cast<Series>());
        }

        internal sealed class MadeManhole
        {
            public MadeManhole(string label, double station, double ground, double invert)
            {
                Label = label;
                Station = station;
                Ground = ground;
                Invert = invert;
            }

            public string Label { get; }
            public double Station { get; }
            public double Ground { get; }
            public double Invert { get; }
        }

        /// <summary>The product's profile builder, over the made manholes, in metres.</summary>
        private sealed class TestProfileBuilder : ProfileBuilder
        {
            private readonly Dictionary<int, MadeManhole> m_made;

            public TestProfileBuilder(IDomainProject project, ProfileSettingsElementManager settings, TChart chart, ArrayList path, Dictionary<int, MadeManhole> made)
                : base(project, settings, chart, path, Unit.Meters, 2, Unit.Meters, 2, Unit.CubicMetersPerSecond, 3, Unit.MeterPerMeter, 3, Unit.Meters, 2)
            {
                m_made = made;
            }

            protected override ProfileComponentAdapter GetAdapter(IDomainElement adomainElement, IDomainProject adomainProject, double aleftStation,
                int apreviousElementId, int anextElementId, Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap,
                Unit astationUnit, int astationDecimalDigits, Unit aelevationUnit, int aelevationDecimalDigits, Unit adischargeUnit,
                int adischargeDecimalDigits, Unit aslopeUnit, int aslopeDecimalDigits, Unit ariseUnit, int ariseDecimalDigits)
            {
                // The lookup throws KeyNotFoundException for an element the test did not add;
                // every element of the path was added together with a made manhole.
                return new ManholeAdapter(ProfileSettingsElement, adomainElement, adomainProject, aleftStation, apreviousElementId, anextElementId,
                    elementIdToStationDataMap, m_made[adomainElement.Id], astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits,
                    adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits);
            }

            // The product keeps the active elements of the path, in order.
            protected override void ValidateDomainElementList()
            {
                // Where keeps the path's order, and the result replaces the element list the
                // builder draws from.
                DomainElements = new ArrayList(AllDomainElements.Cast<IDomainElement>().Where(IsActive).ToArray());
            }

            protected override bool IsActive(IDomainElement el)
            {
                // Every element counts as active, so all three manholes are kept.
                return true;
            }

            protected override bool HasResults
            {
                get { return false; }
            }
        }

        /// <summary>A manhole 1.5 m wide at its made station, its top at the ground.</summary>
        private sealed class ManholeAdapter : ProfileComponentAdapter
        {
            /// <summary>
            /// Holds the made manhole from the constructor arguments until the base constructor
            /// calls InitializeProfileComponent; being per thread, adapters built on different
            /// threads do not share it.
            /// </summary>
            [ThreadStatic] private static MadeManhole s_next;

            public ManholeAdapter(ProfileSettingsElement settings, IDomainElement element, IDomainProject project, double leftStation,
                int previousId, int nextId, Dictionary<int, ProfileUserDefinedStationData> stations, MadeManhole made,
                Unit stationUnit, int stationDigits, Unit elevationUnit, int elevationDigits, Unit dischargeUnit, int dischargeDigits,
                Unit slopeUnit, int slopeDigits, Unit riseUnit, int riseDigits)
                : base(settings, element, project, Next(leftStation, made), previousId, nextId, stations, stationUnit, stationDigits,
                      elevationUnit, elevationDigits, dischargeUnit, dischargeDigits, slopeUnit, slopeDigits, riseUnit, riseDigits)
            {
            }

            // The base constructor initializes the component before this constructor's body runs.
            private static double Next(double leftStation, MadeManhole made)
            {
                // Storing the manhole while the base constructor's arguments are evaluated puts it
                // in place before the base constructor runs; the station passes through unchanged.
                s_next = made;
                return leftStation;
            }

            protected override void InitializeProfileComponent()
            {
                MadeManhole made = s_next;
                // MH-3 at station 95 spans 94.25 to 95.75.
                ProfileComponent.LeftStation = made.Station - 0.75;
                ProfileComponent.RightStation = made.Station + 0.75;
                // With no ground points, the single elevation gives one ground level across the
                // whole manhole.
                ProfileComponent.GroundPoints = new GeometryPoint[0];
                ProfileComponent.GroundSingleElevation = made.Ground;
                ProfileComponent.LeftTopElevation = ProfileComponent.RightTopElevation = made.Ground;
                // Top and invert are the same on both sides, so the structure bottom line repeats
                // each invert, as 101.5, 101.5 for MH-1.
                ProfileComponent.LeftInvert = ProfileComponent.RightInvert = made.Invert;
            }

            public override double GetCenterOfStructure()
            {
                // For MH-2, (39.25 + 40.75) / 2 gives back its station 40.
                return (ProfileComponent.LeftStation + ProfileComponent.RightStation) / 2;
            }

            /// <summary>
            /// These overrides add no points, so no results are drawn at any time step.
            /// </summary>
            public override void ApplyRendatiaPointsAtTime(int atime, GeometryPointCollection areaPointCollection, GeometryPointCollection linePointCollection)
            {
            }

            public override void ApplyEglPointsAtTime(int atime, ref GeometryPointCollection pointCollection)
            {
            }

            public override void ApplyMaxRendatiaPoints(Line aLine, IDomainDataSet domainDataSet)
            {
            }

            public override void ApplyAnnotationTablePointsAtTime(int atime, Line aline, bool hasResults)
            {
            }

            public override void ApplyAnnotationTablePointsAtTime(int time, ScaledProfileDrawingData drawingData, bool hasResults)
            {
            }

            public override bool HasResults
            {
                get { return false; }
            }
        }
    }
}
