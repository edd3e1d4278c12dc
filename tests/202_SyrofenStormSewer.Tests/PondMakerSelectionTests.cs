using System;
using System.Collections;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.StormSewer.Application.PondMaker;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewer.Tests
{
    /// <summary>
    /// The pond maker's worksheet selection: the worksheets associated with a design pond are the
    /// pond maker support elements of a storm-sewer model (139), and the selection lists their
    /// labels in the order of the associated ids, so a picked index maps back to its worksheet.
    /// </summary>
    public class PondMakerSelectionTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "202pm_" + Guid.NewGuid().ToString("N"));
        private StormSewerDataSource m_source;

        public PondMakerSelectionTests()
        {
            Directory.CreateDirectory(m_directory);
        }

        public void Dispose()
        {
            if (m_source != null && m_source.IsOpen())
                m_source.Close();
            Directory.Delete(m_directory, true);
        }

        [Fact]
        public void TheAssociatedWorksheetsAreListedByLabelInTheGivenOrder()
        {
            m_source = new StormSewerDataSource();
            m_source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(m_directory, "model.sqlite"));
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            m_source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            m_source.EndSchemaEdit();
            IDomainDataSet dataSet = m_source.StormSewerDomainDataSet;

            ISupportElementManager worksheets = dataSet.SupportElementManager((int)SupportElementType.PondMaker);
            int first = worksheets.Add();
            int second = worksheets.Add();
            worksheets.Add();
            ((IEditField)worksheets.ModelingElementField("Label")).SetValue(first, "PM-North");
            ((IEditField)worksheets.ModelingElementField("Label")).SetValue(second, "PM-South");

            PondMakerWorksheetSelectionFormModel selection = new PondMakerWorksheetSelectionFormModel(dataSet, 0,
                new HmIDCollection(new[] { second, first }));

            IList labels = selection.GetAssociatedPondMakerLabels();

            Assert.Equal(new object[] { "PM-South", "PM-North" }, new ArrayList(labels).ToArray());
        }
    }
}
