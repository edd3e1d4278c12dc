/*
 * Runs the generic plug-in through the toolkit services. Each test instance registers the
 * plug-in's assembly as an extension under a random product name with version 1.0, and Dispose
 * removes that registration and the model. A test adds a storm-sewer element, describes it in an
 * IModelPlugInContext, writes the context to context.xml in the model folder and passes that path
 * as a credential in the extended data. The model's source is closed before the plug-in runs, and
 * the plug-in opens the data source named in the context. CreateIDgn is expected to throw, so the
 * tests check the exception text or the progress tasks, and a third test calls Execute directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Bentley.ExtensionDiscovery;
using Bentley.IModelToolkit.Api;
using Bentley.IModelToolkit.DgnApi;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange.IModel;
using Syrofen.Domain.DataExchange.IModel.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Domain.DataExchange.IModelPlugIn.Tests
{
    /// <summary>
    /// The generic plug-in as the publishing engine runs it: registered as an extension of the
    /// product (as 127's publish driver registers it), found and made by the toolkit's facade (040)
    /// by its identifier, and handed the plug-in context file. There is no CAD host here (the
    /// stand-ins of 041 and of this part), so no element reaches a design file.
    /// </summary>
    public class GenericIModelPlugInTests : IDisposable
    {
        /// <summary>
        /// "P" plus a random file name without its dot gives a product name unique to this test
        /// instance.
        /// </summary>
        private readonly string m_product = "P" + Path.GetRandomFileName().Replace(".", "");
        /// <summary>
        /// The plug-in's own assembly path is the registered location, and Dispose removes it with
        /// the same product and version.
        /// </summary>
        private readonly string m_location = typeof(GenericIModelPlugIn).Assembly.Location;
        private readonly StormSewerModel model = new StormSewerModel();

        public GenericIModelPlugInTests()
        {
            RegistryIndex.AddExtension(m_product, "1.0", "1.0", "1.0", m_location);
        }

        public void Dispose()
        {
            RegistryIndex.RemoveExtension(m_product, "1.0", m_location);
            model.Dispose();
        }

        private string WriteContext(IModelPlugInContext context)
        {
            // FileMode.Create overwrites any earlier context.xml. The stream is closed before the
            // path is returned, so the file is complete when the plug-in reads it.
            string path = Path.Combine(model.Folder, "context.xml");
            using (var stream = new FileStream(path, FileMode.Create))
                context.Serialize(stream);
            return path;
        }

        [Fact]
        public void CreateRunsThePlugInOverTheModelUntilTheHostIsNeededToStoreTheFirstElement()
        {
            IDomainElementManager manholes = model.Manager(DomainElementType.ManholeElementManager);
            string manhole = manholes.DomainElementType().Name;
            // One manhole at (5, 6) with ground elevation 101.25; the exception text must carry
            // that value.
            int id = manholes.Add();
            ((IEditField)manholes.DomainElementField("HMIGeometry", "HmiDataSetGeometry")).SetValue(id, new GeometryPoint(5, 6));
            ((IEditField)manholes.DomainElementField("Physical_GroundElevation", "Physical")).SetValue(id, 101.25);

            // The schema the engine is given (127 makes it from the same element types).
            var schemaContext = new IModelPlugInContext();
            // This context only describes the schema: it lists the manhole type with its field and
            // no element IDs.
            schemaContext.AddModelingElementType(ModelingElementType.DomainElement, manhole,
                new List<FieldDescriptor> { new FieldDescriptor(DomainFieldType.DomainElementField, "Physical_GroundElevation", "Physical", manhole) },
                new HmIDCollection());
            string schemaPath = Path.Combine(model.Folder, "model.01.00.ecschema.xml");
            using (var stream = new FileStream(schemaPath, FileMode.Create))
                ECSchemaLibrary.Serialize(ECSchemaLibrary.Generate(model.DataSet, schemaContext), stream);

            // The context the plug-in reads points at the model's SQLite file and names the
            // data-set type; assemblies are resolved from the test's base directory.
            var context = new IModelPlugInContext
            {
                DataSourceFileName = Path.Combine(model.Folder, "model.sqlite"),
                DataSourceConnectionType = ConnectionType.Sqlite,
                DataSetTypeName = StormSewerDataSource.DataSetTypeName,
                AssemblyResolutionPath = AppDomain.CurrentDomain.BaseDirectory,
            };
            // Named by its file, as the products name it: found in the context's resolution path.
            context.AddCredential(StandardCredentials.DomainDataSourceAssemblyName, "Syrofen.Domain.StormSewer.dll");
            // The data-source class is named by its full type name, to be loaded from the assembly
            // named by the previous credential.
            context.AddCredential(StandardCredentials.DomainDataSourceClassName, typeof(StormSewerDataSource).FullName);
            // The Updatable kind carries the one manhole id, so this element's data is what the
            // exception text shows.
            context.AddModelingElementType(ModelingElementType.Updatable, manhole,
                new List<FieldDescriptor> { new FieldDescriptor(DomainFieldType.DomainElementField, "Physical_GroundElevation", "Physical", manhole) },
                new HmIDCollection(new[] { id }));
            // The source is closed before the plug-in runs.
            model.Source.Close();
            var data = new CreateExtendedData();
            data.DgnFileName = Path.Combine(model.Folder, "model.dgn");
            data.AddCredential(StandardCredentials.PlugInContextFilePath, WriteContext(context));

            // The product and version match the constructor's registration, and the plug-in is
            // chosen by the generic identifier.
            Exception e = Assert.ThrowsAny<Exception>(() => IModelDgnServices.CreateIDgn(Path.Combine(model.Folder, "model.dgn"),
                schemaPath, 1, 0, m_product, "1.0", StandardPlugInIdentifiers.GenericPlugIn, data));

            // The manhole's business data was made and read against the schema; the host (none
            // here) would store it with its graphics.
            Assert.StartsWith("Could not create an instance of schema", e.Message);
            // The message carries the instance XML: an element named after the type, with the
            // element's id as instanceID and the elevation as set, 101.25.
            Assert.Contains("<" + manhole + " instanceID=\"" + id + "\">", e.Message);
            Assert.Contains("<Physical_GroundElevation>101.25</Physical_GroundElevation>", e.Message);
            // No i-model file is written.
            Assert.False(File.Exists(Path.Combine(model.Folder, "model.i.dgn")));
        }

        /// <summary>The application's progress window: the tasks it is given.</summary>
        private sealed class RecordedProgress : Syrofen.Support.User.NullProgressIndicator, Syrofen.Support.User.IProgressIndicator
        {
            /// <summary>
            /// Labels are stored in the order AddTask is called.
            /// </summary>
            public readonly List<string> Tasks = new List<string>();

            /// <summary>
            /// Explicit implementation: calls made through IProgressIndicator record the label,
            /// while every other member comes from the null indicator. The returned task is null.
            /// </summary>
            Syrofen.Support.User.ProgressIndicatorTask Syrofen.Support.User.IProgressIndicator.AddTask(string alabel)
            {
                Tasks.Add(alabel);
                return null;
            }
        }

        /// <summary>
        /// The plug-in context is written to its file and read back by the plug-in, which reports
        /// its progress over the remoting channel that 127's publish driver opens (its port and name
        /// in the credentials): the application's progress window gets the exporter's tasks.
        /// </summary>
        [Fact]
        public void CreateReadsTheContextBackAndReportsProgressOverTheRemotingChannel()
        {
            IDomainElementManager manholes = model.Manager(DomainElementType.ManholeElementManager);
            string manhole = manholes.DomainElementType().Name;
            int id = manholes.Add();
            var context = new IModelPlugInContext
            {
                DataSourceFileName = Path.Combine(model.Folder, "model.sqlite"),
                DataSourceConnectionType = ConnectionType.Sqlite,
                DataSetTypeName = StormSewerDataSource.DataSetTypeName,
                AssemblyResolutionPath = AppDomain.CurrentDomain.BaseDirectory,
            };
            context.AddCredential(StandardCredentials.DomainDataSourceAssemblyName, "Syrofen.Domain.StormSewer.dll");
            context.AddCredential(StandardCredentials.DomainDataSourceClassName, typeof(StormSewerDataSource).FullName);
            context.AddModelingElementType(ModelingElementType.Updatable, manhole,
                new List<FieldDescriptor> { new FieldDescriptor(DomainFieldType.DomainElementField, "Physical_GroundElevation", "Physical", manhole) },
                new HmIDCollection(new[] { id }));
            model.Source.Close();
            var data = new CreateExtendedData();
            data.DgnFileName = Path.Combine(model.Folder, "model.dgn");
            data.AddCredential(StandardCredentials.PlugInContextFilePath, WriteContext(context));
            // A GUID in the channel name keeps channels from different runs apart.
            data.AddCredential(StandardCredentials.ProgressChannelName, "Progress130" + Guid.NewGuid().ToString("N"));

            var progress = new RecordedProgress();
            var driver = new PublishDriver();
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            // InitializeProgressIndicator is private and reached by reflection. The object it
            // returns is handed back to UnitializeProgressIndicator in the finally, which runs
            // even if an assertion fails.
            object channel = typeof(PublishDriver).GetMethod("InitializeProgressIndicator", flags).Invoke(driver, new object[] { data, progress });
            try
            {
                // No schema path is given and the throw is expected; only the progress that
                // arrives matters here.
                Assert.ThrowsAny<Exception>(() => IModelDgnServices.CreateIDgn(Path.Combine(model.Folder, "model.dgn"),
                    null, 1, 0, m_product, "1.0", StandardPlugInIdentifiers.GenericPlugIn, data));
                // Called before the channel is closed in the finally.
                CrossProcessProgressIndicator.UpdateProgressIndicator();
            }
            finally
            {
                typeof(PublishDriver).GetMethod("UnitializeProgressIndicator", flags).Invoke(driver, new[] { channel });
            }

            Assert.NotEmpty(progress.Tasks);
            // Every recorded task must name the manhole type.
            Assert.All(progress.Tasks, task => Assert.Contains(manhole, task));
        }

        [Fact]
        public void ExchangingToTheWorkingDesignFileFailsWithTheHostsStatus()
        {
            // The context holds only a data-source file name.
            var context = new IModelPlugInContext { DataSourceFileName = Path.Combine(model.Folder, "model.sqlite") };
            var data = new ExecuteExtendedData();
            data.AddCredential(StandardCredentials.PlugInContextFilePath, WriteContext(context));
            data.AddCredential(StandardCredentials.ExecuteOperationName, StandardExecuteOperationNames.ExchangeToWorkingDgnFile);

            var plugIn = new GenericIModelPlugIn();
            // Execute is called directly, without the toolkit. Assert.Throws requires exactly
            // UstnException, so a subclass would fail the test.
            UstnException e = Assert.Throws<UstnException>(() => plugIn.Execute(data));

            Assert.Equal(Module1.MDLERR_NOHOST, e.UstnErrorCode);
        }
    }
}
