/*
 * Builds a storm sewer SQLite model with two scenarios whose design alternatives both carry a
 * cover-versus-rise table. The base alternative uses the given constraint type with cover 1.0, and
 * the other uses Table with cover 1.5. A scenario comparison then reports which design-alternative
 * system fields differ. Comparison and Manager are minimal concrete subclasses: Manager supplies a
 * SQLite broker and builds each comparison over the current domain data set. DifferingSystemFields
 * runs twice on the same m_source, each time with a fresh store file. Its finally block closes the
 * source, so the next call can create and open again.
 */
using System;
using System.IO;
using System.Linq;
using Syrofen.Calculations.GVFSolver.Design;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.ScenarioComparison.Domain.DataObjects;
using Syrofen.StormSewer.Application.Scenarios;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.StormSewer.Tests
{
    /// <summary>
    /// The storm-sewer scenario comparison compares a design alternative's cover-versus-rise table
    /// only when both alternatives take the cover constraint from a table (ConstraintType.Table).
    /// The test adds the constraint type and its table to the model's (139) design alternative.
    /// </summary>
    public class DesignTableComparisonTests : IDisposable
    {
        /// <summary>
        /// A GUID suffix gives each test instance its own folder for both model and comparison
        /// stores.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "202-design-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Shared across both calls of DifferingSystemFields. Dispose closes it only if a call left
        /// it open.
        /// </summary>
        private readonly StormSewerDataSource m_source = new StormSewerDataSource();

        public DesignTableComparisonTests()
        {
            Directory.CreateDirectory(m_directory);
        }

        public void Dispose()
        {
            if (m_source.IsOpen())
                m_source.Close();
            Directory.Delete(m_directory, true);
        }

        /// <summary>
        /// Only forwards the base constructor, so Manager has a type it can instantiate.
        /// </summary>
        private sealed class Comparison : StormSewerScenarioComparisonBase
        {
            public Comparison(int id, IScenarioComparisonDataBroker broker, IDomainDataSet dataSet)
                : base(id, broker, dataSet)
            {
            }
        }

        private sealed class Manager : ScenarioComparisonManagerBase
        {
            protected override IScenarioComparisonDataBroker NewScenarioComparisonDataBroker()
            {
                return new SQLiteScenarioComparisonDataBroker();
            }

            /// <summary>
            /// Each new comparison uses this manager's broker and the data set the manager was
            /// opened on.
            /// </summary>
            protected override IScenarioComparison NewScenarioComparison(int comparisonID)
            {
                return new Comparison(comparisonID, ScenarioComparisonDataBroker, CurrentDomainDataSet);
            }
        }

        /// <summary>
        /// Sets the alternative's constraint type, then reads its cover table, adds one row (rise
        /// 1.0, the given cover) and writes the table back into the alternative's field.
        /// </summary>
        private static void SetCoverTable(IAlternativeManager design, int alternativeID, ConstraintType type, double cover)
        {
            ((IEditField)design.SystemRecordField("SystemCoverConstraintsType")).SetValue(alternativeID, (int)type);
            IEditField tableField = (IEditField)design.SystemRecordField("SystemCoverVersusRiseTable");
            ICollectionFieldListManager table = (ICollectionFieldListManager)tableField.GetValue(alternativeID);
            // Add returns the new row's key, which the two field writes below address.
            int row = table.Add();
            ((IEditField)table.Field("SystemCoverVersusRiseTable_Rise")).SetValue(row, 1.0);
            ((IEditField)table.Field("SystemCoverVersusRiseTable_Cover")).SetValue(row, cover);
            tableField.SetValue(alternativeID, table);
        }

        private string[] DifferingSystemFields(ConstraintType firstType)
        {
            // The constraint type in the file name keeps the two calls from reusing one store.
            string store = Path.Combine(m_directory, "model-" + firstType + ".sqlite");
            m_source.SetConnectionProperty(ConnectionProperty.FileName, store);
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            IAlternativeType designType = m_source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName).AlternativeType("Design");
            // 139's schema holds the cover constraint type (SystemCoverConstraintsType); the cover table by rise is added here.
            IFieldType table = designType.AddSystemRecordFieldType("SystemCoverVersusRiseTable", FieldDataType.Collection);
            table.AddCollectionFieldType("SystemCoverVersusRiseTable_Rise", FieldDataType.Real).DefaultValue(0.0);
            table.AddCollectionFieldType("SystemCoverVersusRiseTable_Cover", FieldDataType.Real).DefaultValue(0.0);
            m_source.EndSchemaEdit();
            IDomainDataSet dataSet = m_source.StormSewerDomainDataSet;

            int scenario1 = dataSet.ScenarioManager.ActiveScenarioID;
            IAlternativeManager design = dataSet.AlternativeManager("Design");
            int baseDesign = ((IScenario)dataSet.ScenarioManager.Element(scenario1)).AlternativeID("Design");
            int otherDesign = design.Add();
            // The copy starts on the base design alternative and is then pointed at the new one.
            // The two scenarios therefore differ only in their design alternative.
            int scenario2 = dataSet.ScenarioManager.Copy(scenario1);
            ((IScenario)dataSet.ScenarioManager.Element(scenario2)).AlternativeID("Design", otherDesign);
            // Table run: both types are Table and only the covers differ (1.0 vs 1.5). Simple run:
            // the types differ (Simple vs Table).
            SetCoverTable(design, baseDesign, firstType, 1.0);
            SetCoverTable(design, otherDesign, ConstraintType.Table, 1.5);

            try
            {
                using (IScenarioComparisonManager manager = new Manager())
                {
                    manager.Open(dataSet, Path.Combine(m_directory, "comparisons-" + firstType + ".sqlite"));
                    IScenarioComparison comparison = manager.Comparison(manager.Add(scenario1, scenario2));
                    // Only design-alternative differences are computed. NullProgressIndicator
                    // discards progress reports.
                    comparison.ComputeAlternativeTypeDiffs((int)AlternativeType.DesignAlternative, new NullProgressIndicator());
                    // Names are sorted so the result can be compared to an expected array
                    // regardless of reader order.
                    string[] names = comparison.ComparisonResultConnection.GetAlternativeTypeReader((int)AlternativeType.DesignAlternative)
                        .GetSystemFields().Cast<IFieldType>().Select(field => field.Name).OrderBy(name => name).ToArray();
                    manager.Close();
                    return names;
                }
            }
            finally
            {
                // Runs even when the comparison throws, so the source is closed before the next
                // Create and Dispose finds it closed.
                m_source.Close();
            }
        }

        [Fact]
        public void TheCoverTableIsComparedOnlyWhenBothAlternativesTakeTheCoverFromATable()
        {
            // With both alternatives on Table, only the table is reported. With Simple against
            // Table, only the type is reported and the tables are not compared.
            Assert.Equal(new[] { "SystemCoverVersusRiseTable" }, DifferingSystemFields(ConstraintType.Table));
            Assert.Equal(new[] { "SystemCoverConstraintsType" }, DifferingSystemFields(ConstraintType.Simple));
        }
    }
}
