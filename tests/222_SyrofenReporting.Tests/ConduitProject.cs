/*
 * Builds a project for the reporting tests and, in Dispose, tears it down. It makes a unique
 * temporary folder, selects SQLite, writes the prototype database into that folder, and then
 * builds the application model for the folder through a factory. It gives the model a fake user
 * interface and creates a project file through the project manager. It then adds the product's
 * time formats, two labelled pipe elements, a selection set of both, and a FlexTable with a label
 * column on the pipe type. Dispose hands the project manager the application-stopped event with
 * default properties and then deletes the folder.
 */
using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Tests;
using Syrofen.Mapping.Tests;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Reporting.Tests
{
    /// <summary>
    /// A project created through the project manager, whose model holds two conduits (CO-1 and
    /// CO-2), a selection set of both and a FlexTable of their labels. The tests begin behind
    /// ApplicationModelBase.Start (the licence stand-in refuses), driving the project manager.
    /// </summary>
    internal sealed class ConduitProject : IDisposable
    {
        /// <summary>
        /// Tests look the table up by this label.
        /// </summary>
        public const string TableLabel = "Conduit Table";
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, so each instance gets its own
        /// folder.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "222-reports-" + Guid.NewGuid().ToString("N"));
        public readonly TestApplicationModel Model;
        public readonly TestProject Project;
        /// <summary>
        /// ID of the selection set that holds both conduits.
        /// </summary>
        public readonly int SelectionSetID;

        /// <summary>
        /// The default factory builds a plain TestApplicationModel on the folder.
        /// </summary>
        public ConduitProject()
            : this(folder => new TestApplicationModel(folder))
        {
        }

        /// <summary>
        /// The product's application model is made for the project's folder.
        /// </summary>
        public ConduitProject(Func<string, TestApplicationModel> newApplicationModel)
        {
            Directory.CreateDirectory(Folder);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            // The prototype database is written into the folder before the model is made for it.
            TestDatabaseFile.WritePrototype(Path.Combine(Folder, TestDatabaseFile.PrototypeName));
            Model = newApplicationModel(Folder);
            // A fake window supplies the user interface the model needs without showing anything.
            Model.SetWindow(new Fake<IUserInterface>().Object);
            Model.ProjectManager.CreateProject(Path.Combine(Folder, "Conduits.stsw"));
            // The cast assumes the manager creates a TestProject.
            Project = (TestProject)Model.ProjectManager.CurrentProject;
            // The product's time formats, which FlexTable sections show their time in.
            foreach (StandardNumericFormatters time in new[] { StandardNumericFormatters.Time, StandardNumericFormatters.Time_Extended })
                Project.NumericPresentationManager.AddFormatter(new NumericFormatter((int)time,
                    NumericFormatterLibrary.GetNumericFormatterName(time), Unit.FromIndex(UnitConversionManager.UnitIndex.Hours), "f", 2));

            // Pipes have the type the database file defines as its pipe type, which the table
            // below also uses.
            IDomainElementManager pipes = Project.DomainDataSet.DomainElementManager(TestDatabaseFile.PipeTypeID);
            HmIDCollection conduits = new HmIDCollection();
            foreach (string label in new[] { "CO-1", "CO-2" })
            {
                // Add returns the new element's ID, which the label and the selection set refer
                // to.
                int id = pipes.Add();
                ((IEditField)pipes.ModelingElementField("Label")).SetValue(id, label);
                conduits.Add(id);
            }
            ISelectionSetManager sets = Project.DomainDataSet.SelectionSetManager;
            SelectionSetID = sets.Add();
            ((IEditField)sets.SelectionSetField("SelectionSetElementIDs")).SetValue(SelectionSetID, conduits);

            // Add returns the new table's ID, and ElementAt fetches the element to configure.
            FlexTableManagerElement table = (FlexTableManagerElement)Project.FlexTableManager.ElementAt(Project.FlexTableManager.Add());
            table.Label = TableLabel;
            table.SetTableType(TestDatabaseFile.PipeTypeID);
            FlexTableColumnDefinitionCollection columns = new FlexTableColumnDefinitionCollection();
            columns.Add(new FlexTableColumnDefinition(pipes.ModelingElementField("Label"), 20, "Label"));
            // A single column showing the Label field, with width 20.
            table.SetSelectedFields(columns);
        }

        public void Dispose()
        {
            ((ProjectManagerBase)Model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            Directory.Delete(Folder, true);
        }
    }
}
