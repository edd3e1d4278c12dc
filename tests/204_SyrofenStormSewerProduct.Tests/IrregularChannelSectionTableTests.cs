/*
 * Builds a new storm-sewer model in a temporary SQLite file, adds a catalog conduit, and puts
 * three station and elevation rows into a list manager taken from the irregular channel collection
 * field. It then wraps those rows in the no-Manning's-n channel table editor model. The test
 * checks that the table has two columns, that stations display in feet with three decimals, and
 * that Sort returns row indexes in station order. NewModel keeps the data source in a field so
 * Dispose can close it before deleting the folder.
 */
using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.EditorModel.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The irregular channel section table (station and elevation points of a channel section) over a
    // catalog conduit's section in a storm-sewer model (139): the points show in feet at three decimals
    // and the table orders them along the section by station.
    public class IrregularChannelSectionTableTests : IDisposable
    {
        /// <summary>
        /// The random file name gives each test instance its own folder; the constructor creates it
        /// and Dispose removes it with everything inside.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "204ch_" + Path.GetRandomFileName());
        /// <summary>
        /// This stays null until NewModel runs, so Dispose checks both null and IsOpen before
        /// closing.
        /// </summary>
        private StormSewerDataSource m_source;

        public IrregularChannelSectionTableTests()
        {
            Directory.CreateDirectory(m_directory);
        }

        public void Dispose()
        {
            // The model's file lives inside m_directory, so the source is closed before that
            // folder is deleted recursively.
            if (m_source != null && m_source.IsOpen())
                m_source.Close();
            Directory.Delete(m_directory, true);
        }

        [Fact]
        public void PointsShowInFeetAtThreeDecimalsAndSortByStation()
        {
            IDomainDataSet dataSet = NewModel();
            ISupportElementManager catalog = dataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);
            int conduit = catalog.Add();
            ICollectionField sectionField = (ICollectionField)catalog.SupportElementField("IrregularChannelCollection");
            // The rows go into a new, empty list manager from the collection field, and the table
            // below reads them from that same manager.
            ICollectionFieldListManager points = sectionField.GetEmptyCollectionFieldListManager();
            // The points are deliberately out of station order (10, 0, 5) so that sorting has to
            // reorder them; row i takes pair i.
            double[,] stationAndElevation = { { 10.0, 101.25 }, { 0.0, 100.5 }, { 5.0, 99.0 } };
            for (int i = 0; i < 3; i++)
            {
                // Add returns the new row's index, and both fields are set on that index; the sort
                // assertions rely on rows getting indexes 0, 1 and 2 in insertion order.
                int row = points.Add();
                ((IEditField)points.Field("IrregularChannelCollection_Station")).SetValue(row, stationAndElevation[i, 0]);
                ((IEditField)points.Field("IrregularChannelCollection_Elevation")).SetValue(row, stationAndElevation[i, 1]);
            }

            NumericPresentationManager formats = NumericPresentationManager.Initialized(StandardFormatters.StormSewerFormatters());
            ChannelPhys_GenericChannelListCollectionTableEditorModel_NoManningsn table =
                new ChannelPhys_GenericChannelListCollectionTableEditorModel_NoManningsn(points, "Section", formats, null);

            // Only the station and elevation columns exist; this table variant has no roughness
            // column.
            Assert.Equal(2, table.FieldDefinitions.Count);
            UnitizedDomainFieldDefinition station = (UnitizedDomainFieldDefinition)table.FieldDefinitionNamed("IrregularChannelCollection_Station");
            UnitizedDomainFieldDefinition elevation = (UnitizedDomainFieldDefinition)table.FieldDefinitionNamed("IrregularChannelCollection_Elevation");
            Assert.Equal(Unit.Feet, station.DisplayUnit);
            // Row 0 is the first point added (station 10.0, elevation 101.25), and the table
            // returns it as the strings "10.000" and "101.250".
            Assert.Equal("10.000", station.GetValue(0));
            Assert.Equal("101.250", elevation.GetValue(0));

            // The rows in station order: 0, 5, 10.
            using (IHmIDDelayedCollection order = table.Sort(points))
            {
                // Sort yields row indexes, not values: stations 10, 0 and 5 at rows 0, 1 and 2
                // sort to rows 1 (0.0), 2 (5.0) and 0 (10.0).
                Assert.Equal(3, order.Count);
                Assert.Equal(1, order[0]);
                Assert.Equal(2, order[1]);
                Assert.Equal(0, order[2]);
            }
        }

        /// <summary>
        /// Create makes the file at the path set just before it, Open connects to it, and the data
        /// set type is added inside a BeginSchemaEdit/EndSchemaEdit pair. The data set is read from
        /// the source only after that pair ends.
        /// </summary>
        private IDomainDataSet NewModel()
        {
            m_source = new StormSewerDataSource();
            m_source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(m_directory, "model.sqlite"));
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            m_source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            m_source.EndSchemaEdit();
            return m_source.StormSewerDomainDataSet;
        }
    }
}
