/*
 * Exercises the wizard's return period list against mocked IDF tables built by Idf, one mocked
 * column per given return event. One test loads two tables in turn and checks that only the second
 * table's columns remain as rows, unchecked, with one reload event per load. The other checks that
 * the table model's check-all marks every row as used and sets the manager's SettingsChanged flag.
 * It also checks that this raises a single ItemsReset change rather than one change per row.
 */
using System.Collections;
using Moq;
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.StormSewer.Support.StormEvents;
using ReturnPeriodTableModel = Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard.ReturnPeriodTableModel;
using ReturnPeriodElement = Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard.ReturnPeriodElement;
using ReturnPeriodElementManager = Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard.ReturnPeriodElementManager;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The scenario wizard's return period list: one row per column of the storm event group's IDF
    // table (202), with the column's label and return event; loading another table replaces the rows.
    public class ScenarioWizardReturnPeriodTests
    {
        /// <summary>
        /// Each column's label is the return event followed by " years", so Idf(5, 25) gives "5
        /// years" and "25 years"; only Label, ReturnEvent and Columns are set up on the mocks.
        /// </summary>
        private static IIDFCollectionFieldListManager Idf(params double[] returnEvents)
        {
            FieldCollection columns = new FieldCollection();
            foreach (double returnEvent in returnEvents)
            {
                Mock<IIDFUnitizedCollectionField> column = new Mock<IIDFUnitizedCollectionField>();
                column.SetupGet(c => c.Label).Returns(returnEvent + " years");
                column.SetupGet(c => c.ReturnEvent).Returns(returnEvent);
                columns.Add(column.Object);
            }
            Mock<IIDFCollectionFieldListManager> idf = new Mock<IIDFCollectionFieldListManager>();
            idf.Setup(i => i.Columns()).Returns(columns);
            return idf.Object;
        }

        [Fact]
        public void EachIdfColumnBecomesAReturnPeriodAndAReloadReplacesThem()
        {
            ReturnPeriodElementManager periods = new ReturnPeriodElementManager();
            int reloads = 0;
            periods.ManagerReloaded += () => reloads++;

            periods.Load(Idf(2, 10, 100));
            periods.Load(Idf(5, 25));

            IList rows = periods.Elements();
            // Loading three columns and then two leaves 2 rows, so the second load replaced the
            // rows rather than appending to them.
            Assert.Equal(2, rows.Count);
            Assert.Equal("5 years", ((ReturnPeriodElement)rows[0]).ReturnPeriod);
            Assert.Equal(25.0, ((ReturnPeriodElement)rows[1]).ReturnEvent);
            // A freshly loaded row starts with Use false.
            Assert.False(((ReturnPeriodElement)rows[1]).Use);
            Assert.Equal(2, reloads);
        }
    
        [Fact]
        public void CheckingAllUsesEveryReturnPeriodAndTheListRedrawsOnce()
        {
            ReturnPeriodElementManager periods = new ReturnPeriodElementManager();
            periods.Load(Idf(2, 10));
            // The flag is cleared after loading, so the later assert shows that the check-all set
            // it and loading did not.
            periods.SettingsChanged = false;
            List<ItemChangeType> changes = new List<ItemChangeType>();
            using (ReturnPeriodTableModel table = new ReturnPeriodTableModel(periods, null))
            {
                table.ItemsChanged += (sender, e) => changes.Add(e.ItemChangeType);

                table.CheckItems(true);

                Assert.True(((ReturnPeriodElement)periods.Elements()[0]).Use);
                Assert.True(((ReturnPeriodElement)periods.Elements()[1]).Use);
                Assert.True(periods.SettingsChanged);
                Assert.Equal(new[] { ItemChangeType.ItemsReset }, changes.ToArray());
            }
        }
    }
}
