/*
 * Checks how PatternDataReader turns a stored pattern into a GVFPattern curve and which validation
 * notices it raises. The constructor creates a SQLite data source whose schema is read from the
 * PatternSchema.txt resource of the test assembly, then adds a data set and an active scenario. It
 * builds the reader over a loader whose overridden members all throw NotSupportedException.
 * AddPattern stores one pattern, and each test calls Load on the reader before LoadPattern, then
 * inspects the curve or the loader's notices.
 */
using System;
using System.Collections;
using System.IO;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Calculations.Zendadex.Tests
{
    /// <summary>
    /// The sewer engine's pattern reader (PatternDataReader) on the patterns of a made model
    /// (PatternSchema.txt). Its loader (SewerEngineDataLoader) is still out of the build, so the
    /// reader is handed a loader that holds only the validation and notification list the reader
    /// reports to (103's EngineDataLoaderBase); it reads no other element.
    /// </summary>
    public class PatternDataReaderTests : IDisposable
    {
        /// <summary>
        /// A GUID file name per instance keeps each test's model file apart.
        /// </summary>
        private readonly string m_fileName = Path.Combine(Path.GetTempPath(), "model097-" + Guid.NewGuid().ToString("N") + ".sqlite");
        private readonly GenericDataSource m_source = new GenericDataSource();
        private readonly IDomainDataSet m_dataSet;
        private readonly ValidationOnlyLoader m_loader;
        private readonly PatternDataReader m_reader;

        public PatternDataReaderTests()
        {
            m_source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            m_source.SetConnectionProperty(ConnectionProperty.FileName, m_fileName);
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            IDomainDataSetType type = m_source.AddDomainDataSetType("Sewer");
            // The schema types are read from a text resource embedded in this test assembly.
            DomainDataSetTypeSchema.AddTypes(type, typeof(PatternDataReaderTests).Assembly, "PatternSchema.txt", null);
            m_source.EndSchemaEdit();
            // The new type is made active before a data set of that type is added.
            m_source.ActiveDataSetTypeID = type.Id;
            m_dataSet = m_source.DomainDataSetManager.AddDomainDataSet(type.Id, "Model");
            // A scenario is added and made active, so the data set has an active scenario.
            m_dataSet.ScenarioManager.ActiveScenarioID = m_dataSet.ScenarioManager.Add();

            INumericalEngineInput input = new GenericNumericalEngineInput(m_dataSet);
            // The loader and the reader share one input built over the data set.
            m_loader = new ValidationOnlyLoader(input);
            m_reader = new PatternDataReader(m_loader, input, "IxsalioProductEngine");
        }

        public void Dispose()
        {
            // The source is closed before its file is deleted.
            m_source.Close();
            File.Delete(m_fileName);
        }

        /// <summary>A pattern starting at 06:00 with the given multiplier and (hours from start, multiplier) rows.</summary>
        private int AddPattern(string label, double startingMultiplier, params double[][] rows)
        {
            ISupportElementManager patterns = m_dataSet.SupportElementManager(50);
            int id = patterns.Add();
            ((IEditField)patterns.ModelingElementField("Label")).SetValue(id, label);
            ((IEditField)patterns.SupportElementField("IdahoPattern_PatternStartTime")).SetValue(id, new DateTime(2000, 1, 1, 6, 0, 0));
            ((IEditField)patterns.SupportElementField("IdahoPattern_PatternStartingMultiplier")).SetValue(id, startingMultiplier);
            // The curve is a collection field: rows are added to the list read from the element,
            // and the list is then stored back on the element.
            IEditField curveField = (IEditField)patterns.SupportElementField("PatternCurve");
            ICollectionFieldListManager curve = (ICollectionFieldListManager)curveField.GetValue(id);
            foreach (double[] row in rows)
            {
                int index = curve.Add();
                ((IEditField)curve.Field("PatternCurve_TimeFromStart")).SetValue(index, row[0]);
                ((IEditField)curve.Field("PatternCurve_Multiplier")).SetValue(index, row[1]);
            }
            curveField.SetValue(id, curve);
            return id;
        }

        [Fact]
        public void APatternIsLoadedAsACurveInHoursFromTheSimulationStart()
        {
            // Rows pair hours from the pattern start with multipliers; the last multiplier, 1.0,
            // matches the starting one.
            int id = AddPattern("Diurnal", 1.0, new[] { 6.0, 1.5 }, new[] { 12.0, 0.5 }, new[] { 24.0, 1.0 });
            // In both tests Load runs before LoadPattern.
            m_reader.Load(true);

            GVFPattern pattern = m_reader.LoadPattern(id, true, 6.0);

            Assert.Equal("Diurnal", pattern.Label);
            Assert.Equal(6.0, pattern.StartTime);
            Assert.Equal(PatternType.Stepwise, pattern.PatternType);
            // The starting multiplier 1.0 is placed at 0 ahead of the stored rows, giving the
            // points (0, 1.0), (6, 1.5), (12, 0.5) and (24, 1.0).
            Assert.Equal(new[] { 0.0, 6, 12, 24 }, Coordinates(pattern, p => p.X));
            Assert.Equal(new[] { 1.0, 1.5, 0.5, 1.0 }, Coordinates(pattern, p => p.Y));
            // No notice is raised because the last multiplier equals the starting one.
            Assert.Empty(m_loader.ValidationUserNotifications);
            // A second LoadPattern for the same ID and arguments returns the very same instance.
            Assert.Same(pattern, m_reader.LoadPattern(id, true, 6.0));
        }

        [Fact]
        public void APatternWhoseLastMultiplierIsNotItsStartingOneIsReported()
        {
            // The last multiplier, 0.8, differs from the starting 1.0.
            int id = AddPattern("Open", 1.0, new[] { 6.0, 1.5 }, new[] { 24.0, 0.8 });
            m_reader.Load(true);

            // LoadPattern returns normally, and the mismatch is recorded on the loader as a single
            // error-level notice.
            m_reader.LoadPattern(id, true, 6.0);

            IUserNotification error = Assert.IsAssignableFrom<IUserNotification>(Assert.Single(m_loader.ValidationUserNotifications));
            Assert.Equal(MessageKeys.SWGPatternStartLastMultiplierDifferent.ToString(), error.MessageKey);
            Assert.Equal(NotificationLevel.Error, error.Level);
        }

        /// <summary>
        /// Casts each curve entry to Point and applies the selector, so a non-Point entry throws
        /// InvalidCastException.
        /// </summary>
        private static double[] Coordinates(GVFPattern pattern, Func<Point, double> coordinate)
        {
            double[] values = new double[pattern.PatternCurve.Count];
            for (int i = 0; i < values.Length; i++)
                values[i] = coordinate((Point)pattern.PatternCurve[i]);
            return values;
        }

        /// <summary>
        /// A loader that gives the reader its standard validation and notification list (from 103's
        /// base) and loads nothing itself.
        /// </summary>
        private sealed class ValidationOnlyLoader : EngineDataLoaderBase
        {
            /// <summary>
            /// Null is passed as the base constructor's second argument.
            /// </summary>
            public ValidationOnlyLoader(INumericalEngineInput input) : base(input, null) { }
            /// <summary>
            /// Every override throws NotSupportedException, so passing tests show that the reader
            /// reaches none of these members.
            /// </summary>
            public override IDictionary Load(bool isValidating, IEngineLoadingProgress progressIndicator) { throw new NotSupportedException(); }
            public override IHmIDToObjectDictionary ActiveNodeMap { get { throw new NotSupportedException(); } }
            public override IGravitySurfaceStructureDataReader ManholeDataReader { get { throw new NotSupportedException(); } }
            public override IGravityStructureDataReader JunctionChamberDataReader { get { throw new NotSupportedException(); } }
            public override IConduitDataReader ConduitDataReader { get { throw new NotSupportedException(); } }
            public override IOutfallDataReader OutfallDataReader { get { throw new NotSupportedException(); } }
            public override ICalculationOptionsDataReader CalculationOptionsDataReader { get { throw new NotSupportedException(); } }
            public override IElementDataReader GlobalConstraintDataReader { get { throw new NotSupportedException(); } }
            protected override IHmIDToObjectDictionary LoadCalculationOptions(bool isValidating) { throw new NotSupportedException(); }
            protected override IHmIDToObjectDictionary LoadNodes(bool isValidating) { throw new NotSupportedException(); }
            protected override IHmIDToObjectDictionary LoadBoundaryNodes(bool isValidating) { throw new NotSupportedException(); }
            protected override IHmIDToObjectDictionary LoadConduits(bool isValidating) { throw new NotSupportedException(); }
        }
    }
}
