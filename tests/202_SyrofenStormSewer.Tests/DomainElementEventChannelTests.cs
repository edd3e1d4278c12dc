/*
 * Checks that when the storm-sewer element event channel is told that one manhole's ground
 * elevation changed, the event it raises lists the ground elevation, then the set-rim-to-ground
 * flag, then the rim elevation. The test builds a fresh SQLite model in the temp folder through
 * the data source's create, open and schema-edit sequence. It passes the model's data set to the
 * channel through a mocked project. Dispose closes the source and deletes the file.
 */
using System;
using System.IO;
using System.Linq;
using Moq;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Application;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewer.Tests
{
    /// <summary>
    /// The storm-sewer element event channel, which the product's application model (204) makes
    /// for its projects: an edit of a field is announced with the fields that follow from it, so
    /// open windows show them again.
    /// </summary>
    public class DomainElementEventChannelTests : IDisposable
    {
        /// <summary>
        /// The GUID in the name keeps repeated or parallel runs from sharing a file, and Dispose
        /// deletes this file.
        /// </summary>
        private readonly string m_fileName = Path.Combine(Path.GetTempPath(), "202ch-" + Guid.NewGuid().ToString("N") + ".sqlite");
        private readonly StormSewerDataSource m_source = new StormSewerDataSource();

        public void Dispose()
        {
            // The file is deleted only after the source is closed.
            if (m_source.IsOpen())
                m_source.Close();
            if (File.Exists(m_fileName))
                File.Delete(m_fileName);
        }

        [Fact]
        public void AManholeGroundElevationEditAlsoAnnouncesItsRim()
        {
            m_source.SetConnectionProperty(ConnectionProperty.FileName, m_fileName);
            m_source.Create();
            m_source.Open();
            // Adding the storm-sewer data set type between BeginSchemaEdit and EndSchemaEdit gives
            // the source the data set read on the next line.
            m_source.BeginSchemaEdit();
            m_source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            m_source.EndSchemaEdit();
            IDomainDataSet dataSet = m_source.StormSewerDomainDataSet;
            // Only DomainDataSet is set up on the mock, and the project reaches the channel as the
            // last argument of NotifyElementsModified.
            Mock<IDomainProject> project = new Mock<IDomainProject>();
            project.Setup(p => p.DomainDataSet).Returns(dataSet);

            const int manhole = (int)DomainElementType.ManholeElementManager;
            // Field ids are looked up by name, group "Physical" and element type "Manhole" rather
            // than written as numbers, so the assertion holds whatever ids the schema assigns.
            int ground = dataSet.FieldManager.DomainElementField("Physical_GroundElevation", "Physical", "Manhole").Id;
            int rim = dataSet.FieldManager.DomainElementField("Physical_RimElevation", "Physical", "Manhole").Id;
            int setRim = dataSet.FieldManager.DomainElementField("Physical_SetRimToGroundElevation", "Physical", "Manhole").Id;

            StormSewerDomainElementEventChannel channel = new StormSewerDomainElementEventChannel("IxsalioProductEngine");
            // The handler keeps the attribute ids of the last ElementsChanged event. If no event
            // is raised the value stays null, and the Cast in the assertion then throws.
            HmIDCollection announced = null;
            channel.ElementsChanged += (sender, e) => announced = e.AttributeIds;
            channel.NotifyElementsModified(manhole, new HmIDCollection(new[] { 1 }), new HmIDCollection(new[] { ground }), project.Object);

            // The order is checked exactly: the edited field comes first, then the set-rim flag,
            // then the rim.
            Assert.Equal(new[] { ground, setRim, rim }, announced.Cast<int>().ToArray());
        }
    }
}
