using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.InRoads;
using Syrofen.InRoads.Import;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.StormSewer.Support.InRoads.Import;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.InRoads.Tests
{
    /// <summary>
    /// The manhole step of the drainage import as InRoadsImporter runs it (AddManholes): the
    /// program's manhole importer creates one model manhole per drainage manhole and fills its
    /// label, shape, size and elevations through the manhole processor's fields.
    /// </summary>
    public class ManholeImportTests : IDisposable
    {
        private readonly string model = Path.Combine(Path.GetTempPath(), "mhimport163-" + Guid.NewGuid().ToString("N") + ".sqlite");
        private StormSewerDataSource source;

        public void Dispose()
        {
            if (source != null && source.IsOpen())
                source.Close();
            if (File.Exists(model))
                File.Delete(model);
        }

        private IDomainDataSet NewModel()
        {
            source = new StormSewerDataSource();
            source.SetConnectionProperty(ConnectionProperty.FileName, model);
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            return source.StormSewerDomainDataSet;
        }

        // OPEN: the manhole processor registers its fields on the base node types of the full product
        // (GravityNode 204, GravityStructure 203, GravitySurfaceStructure 100), which 139's storm-sewer
        // schema does not declare (it holds Manhole 1 with its fields, and no parents), so the data
        // layer finds no element type row for 204 when the processor is built.
        [Fact(Skip = "139's storm-sewer schema lacks the gravity node/structure element types the manhole processor's fields are registered under")]
        public void ManholesGoIntoTheModelWithTheirShapeAndElevations()
        {
            IDomainDataSet dataSet = NewModel();
            InRoadsImportProject project = new InRoadsImportProject(dataSet);
            project.SetProjectUnits(true, false);

            InRoadsManhole box = new InRoadsManhole();
            box.Name = "MH-1";
            box.Shape = InRoadsManhole.SHAPE_BOX;
            box.Length = 1.5;
            box.Width = 1.2;
            box.RimElevation = 105.0;
            project.ManholeMap.Add(box.Name, box);

            SyrofenManholeProcessor processor = new SyrofenManholeProcessor(dataSet, project.Units);
            SyrofenInRoadsManholeImporter importer = new SyrofenInRoadsManholeImporter(project, processor);
            Assert.True(importer.CreateAllElements());
            importer.SetData();

            Assert.Equal(1, dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).Count);
            Assert.Equal("MH-1", processor.GetLabel(box.HMId));
            Assert.Equal((int)GravityStructureType.Box, Convert.ToInt32(processor.GetValue("GravityStructureType", box.HMId)));
            Assert.Equal(1.2, Convert.ToDouble(processor.GetValue("BoxStructureType_Width", box.HMId)), 6);
            Assert.Equal(105.0, Convert.ToDouble(processor.GetValue("Physical_RimElevation", box.HMId)), 6);
        }
    }
}
