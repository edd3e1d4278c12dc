/*
 * Builds a storm-sewer model in a fresh SQLite file, edits element fields through the data set's
 * element managers, and checks what comes back. The first test checks stored values after closing
 * and reopening the file, the second checks derived values in the open model, and the third runs a
 * catalog-pipe reference check through the data loaders' validation. NewModel must run first in
 * each test, because it creates the source that Reopen closes and Dispose releases. Each field is
 * addressed by element type, alternative name and field name through the Set and Get helpers.
 */
using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Domain.StormSewer.Tests
{
    /// <summary>
    /// A storm-sewer model on SQLite, made and reopened through its data source as the program
    /// does; lengths in metres.
    /// </summary>
    public class StormSewerModelTests : IDisposable
    {
        /// <summary>
        /// A new name for each test instance in the temp folder, so tests never share a database
        /// file; Dispose deletes it.
        /// </summary>
        private readonly string fileName = Path.Combine(Path.GetTempPath(), "model139-" + Guid.NewGuid().ToString("N") + ".sqlite");
        /// <summary>
        /// Assigned by NewModel and replaced by Reopen; it stays null until NewModel runs, and
        /// Dispose allows for that.
        /// </summary>
        private StormSewerDataSource source;

        /// <summary>
        /// xUnit calls this after each test; the source is closed before the file is deleted, so
        /// the connection is done with the file first.
        /// </summary>
        public void Dispose()
        {
            if (source != null && source.IsOpen())
                source.Close();
            // The existence check lets a test that failed before Create still clean up without an
            // exception.
            if (File.Exists(fileName))
                File.Delete(fileName);
        }

        /// <summary>
        /// The order matters: the file name is set before Create makes the file and Open connects,
        /// and the storm-sewer data set type is added inside a schema edit before the data set is
        /// returned.
        /// </summary>
        private IDomainDataSet NewModel()
        {
            source = new StormSewerDataSource();
            source.SetConnectionProperty(ConnectionProperty.FileName, fileName);
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            return source.StormSewerDomainDataSet;
        }

        /// <summary>
        /// Closes the current source and opens a new one on the same file without Create, so the
        /// values read afterwards come through a fresh source on the stored file.
        /// </summary>
        private IDomainDataSet Reopen()
        {
            source.Close();
            source = new StormSewerDataSource();
            source.SetConnectionProperty(ConnectionProperty.FileName, fileName);
            source.Open();
            return source.StormSewerDomainDataSet;
        }

        /// <summary>
        /// The field is cast to IEditField in order to write; a field that doesn't implement it
        /// makes the cast throw InvalidCastException.
        /// </summary>
        private static void Set(IDomainDataSet dataSet, DomainElementType type, string alternative, string field, int id, object value)
        {
            ((IEditField)dataSet.DomainElementManager((int)type).DomainElementField(field, alternative)).SetValue(id, value);
        }

        /// <summary>
        /// Returns the boxed value, and callers unbox it to double or bool, so the stored type has
        /// to match exactly or the unboxing throws.
        /// </summary>
        private static object Get(IDomainDataSet dataSet, DomainElementType type, string alternative, string field, int id)
        {
            return dataSet.DomainElementManager((int)type).DomainElementField(field, alternative).GetValue(id);
        }

        [Fact]
        public void ModelWithManholesConduitCatchmentAndInletKeepsItsValuesWhenReopened()
        {
            IDomainDataSet dataSet = NewModel();
            // Add returns the new element's ID, which every later Set and Get uses to address that
            // element.
            int up = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).Add();
            int down = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).Add();
            int conduit = dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).Add();
            int catchment = dataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager).Add();
            int inlet = dataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager).Add();

            Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_GroundElevation", up, 105.0);
            Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_InvertElevation", up, 101.5);
            Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_InvertElevation", down, 100.0);
            Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "ConduitDiameter", conduit, 0.45);
            Set(dataSet, DomainElementType.CatchmentElementManager, "Hydrologic", "Hydrologic_Area", catchment, 2500.0);
            // The enum is stored as its int value; on grade, the longitudinal slope set next is
            // kept, whereas the next test shows that an inlet in a sag reads NaN for it.
            Set(dataSet, DomainElementType.CatchBasinElementManager, "Physical", "InletLocation", inlet, (int)InletLocation.OnGrade);
            Set(dataSet, DomainElementType.CatchBasinElementManager, "Physical", "OnGradeType_LongitudinalSlope", inlet, 0.02);

            // The reopened data set replaces the first one; every assertion below reads through
            // the new source.
            dataSet = Reopen();
            Assert.Equal(105.0, (double)Get(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_GroundElevation", up), 6);
            Assert.Equal(101.5, (double)Get(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_InvertElevation", up), 6);
            Assert.Equal(100.0, (double)Get(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_InvertElevation", down), 6);
            Assert.Equal(0.45, (double)Get(dataSet, DomainElementType.ConduitElementManager, "Physical", "ConduitDiameter", conduit), 6);
            Assert.Equal(2500.0, (double)Get(dataSet, DomainElementType.CatchmentElementManager, "Hydrologic", "Hydrologic_Area", catchment), 6);
            Assert.Equal(0.02, (double)Get(dataSet, DomainElementType.CatchBasinElementManager, "Physical", "OnGradeType_LongitudinalSlope", inlet), 6);
        }
    
        /// <summary>
        /// No reopen here: the derived fields are read back in the open model right after each
        /// edit.
        /// </summary>
        [Fact]
        public void StormSewerFieldsFollowTheirNodesGroundAndSystemValues()
        {
            IDomainDataSet dataSet = NewModel();
            int up = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).Add();
            int down = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).Add();
            int conduit = dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).Add();
            int inlet = dataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager).Add();

            // The rim follows the ground while it is set to, and keeps that elevation after.
            Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_GroundElevation", up, 105.0);
            Assert.Equal(105.0, (double)Get(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_RimElevation", up), 6);
            // Turning the flag off must not reset the rim, and the next assertion checks that it
            // still reads 105.
            Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_SetRimToGroundElevation", up, false);
            Assert.Equal(105.0, (double)Get(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_RimElevation", up), 6);

            // The upstream invert is the start node's invert while it is set to be.
            Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_InvertElevation", up, 101.5);
            // Topology is set through the HMIDataSetTopology alternative; the start node is the
            // manhole whose 101.5 invert the flag below copies.
            Set(dataSet, DomainElementType.ConduitElementManager, "HMIDataSetTopology", "HMITopologyStartNodeID", conduit, up);
            Set(dataSet, DomainElementType.ConduitElementManager, "HMIDataSetTopology", "HMITopologyStopNodeID", conduit, down);
            // While the flag is off, the explicit 101.0 is what comes back; once it is on, the
            // start manhole's 101.5 replaces it.
            Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_UpstreamInvert", conduit, 101.0);
            Assert.Equal(101.0, (double)Get(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_UpstreamInvert", conduit), 6);
            Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_SetInvertToUpstream", conduit, true);
            Assert.Equal(101.5, (double)Get(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_UpstreamInvert", conduit), 6);

            // A changed size marks the conduit's shape label as changed.
            Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "ConduitDiameter", conduit, 0.6);
            Assert.True((bool)Get(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_HasConduitShapeLabelChanged", conduit));

            // A design constraint is the system's until the conduit specifies its own.
            Assert.Equal(1.0, (double)Get(dataSet, DomainElementType.ConduitElementManager, "Design", "Design_LocalMinCover", conduit), 6);
            // The local 1.5 is written before the flag that makes the conduit use it; the 1.0 read
            // earlier came from the system.
            Set(dataSet, DomainElementType.ConduitElementManager, "Design", "Design_LocalMinCover", conduit, 1.5);
            Set(dataSet, DomainElementType.ConduitElementManager, "Design", "Design_SpecifyLocalConduitConstraint", conduit, true);
            Assert.Equal(1.5, (double)Get(dataSet, DomainElementType.ConduitElementManager, "Design", "Design_LocalMinCover", conduit), 6);

            // An inlet in a sag has no longitudinal slope.
            Set(dataSet, DomainElementType.CatchBasinElementManager, "Physical", "OnGradeType_LongitudinalSlope", inlet, 0.02);
            // The slope was set while the inlet had its initial location; switching to InSag makes
            // it read NaN.
            Set(dataSet, DomainElementType.CatchBasinElementManager, "Physical", "InletLocation", inlet, (int)InletLocation.InSag);
            Assert.True(double.IsNaN((double)Get(dataSet, DomainElementType.CatchBasinElementManager, "Physical", "OnGradeType_LongitudinalSlope", inlet)));
        }

        /// <summary>
        /// Goes through the data loaders rather than the fields: a factory over the active
        /// scenario, reading singly, supplies both the validation manager and the data manager.
        /// </summary>
        [Fact]
        public void CatalogConduitWithoutItsCatalogPipeFailsValidationWithTheReferenceMessage()
        {
            IDomainDataSet dataSet = NewModel();
            int conduit = dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).Add();
            Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "ConduitType", conduit, (int)ConduitTypeEnum.CatalogConduit);

            DataLoaderFactory factory = new DataLoaderFactory(dataSet, dataSet.ScenarioManager.ActiveScenarioID, LoaderReadMethod.Single);
            ValidationManager validation = factory.ValidationManager;
            // The invalid-reference validator is added before Validate, so the InvalidReference
            // key has a validator to run.
            validation.AddFieldValidator(new InvalidReferenceValidator(validation));
            // The conduit is a catalog conduit with no catalog pipe set; whatever the loader
            // returns for that ID is passed to Validate as it is.
            object catalogPipe = factory.DataManager.GetDomainElementValue(DomainElementType.ConduitElementManager, conduit, "CatalogPipeType_CatalogPipeID", AlternativeType.PhysicalAlternative);

            // Validate returns false and leaves one error notification tied to the conduit, and
            // the message text is looked up from its key and parameters.
            Assert.False(validation.Validate(MessageKeys.InvalidReference, conduit, (int)DomainElementType.ConduitElementManager, "CatalogPipeType_CatalogPipeID", catalogPipe));
            Assert.False(validation.IsCurrentlyValid);
            IUserNotification notification = Assert.Single(validation.Notifications);
            Assert.Equal(conduit, notification.ElementId);
            Assert.Equal(NotificationLevel.Error, notification.Level);
            Assert.Equal("Catalog Pipe does not refer to an element of the model.", TextManager.Current[notification.MessageKey, notification.Parameters]);
        }
}
}
