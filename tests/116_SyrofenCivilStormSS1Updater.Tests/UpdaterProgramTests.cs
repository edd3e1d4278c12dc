using System;
using System.Diagnostics;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.CivilStormSS1Updater.Tests
{
    /// <summary>
    /// The updater program (116) started as its callers start it, and the error codes it returns
    /// before it opens a model.
    /// </summary>
    public class UpdaterProgramTests : IDisposable
    {
        private static readonly string program = new Uri(typeof(ErrorCodes).Assembly.CodeBase).LocalPath;
        private readonly string folder = Path.Combine(Path.GetTempPath(), "116_SyrofenCivilStormSS1Updater.Tests-" + Guid.NewGuid().ToString("N"));

        public UpdaterProgramTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private static int Run(string workingDirectory, string file)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + program + "\" \"" + file + "\"")
            {
                UseShellExecute = false,
                WorkingDirectory = workingDirectory
            };
            using (Process process = Process.Start(start))
            {
                Assert.True(process.WaitForExit(60000));
                // The exit code is the low byte of the code that Main returns.
                return (sbyte)process.ExitCode;
            }
        }

        private static GarvivikDataSource NewSource(string file)
        {
            GarvivikDataSource source = new GarvivikDataSource();
            source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Jet4pt0);
            source.SetConnectionProperty(ConnectionProperty.FileName, file);
            return source;
        }

        [Fact]
        public void ModelMadeOnJetIsOpenedAndUpdatedAndKeepsItsConduit()
        {
            // A storm model in a Jet file, made by the product's data source, with a conduit.
            string model = Path.Combine(folder, "Storm.mdb");
            GarvivikDataSource source = NewSource(model);
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(source.ExpectedDomainDataSetTypeName);
            source.EndSchemaEdit();
            IDomainElementManager conduits = source.DynamicDomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
            int conduit = conduits.Add();
            ((IEditField)conduits.DomainElementField("ConduitRise", "Physical")).SetValue(conduit, 0.9);
            source.Close();

            // The update shows its progress window: the test runs under Xvfb (DISPLAY).
            Assert.Equal(0, Run(Path.GetDirectoryName(program), model));

            // Reopened against the schema that the program updates to.
            GarvivikDataSource updated = NewSource(model);
            updated.ExpectedSchemaVersionFileName = Path.Combine(Path.GetDirectoryName(program), "Syrofen.Domain.SchemaVersion_SS1.bin");
            updated.Open();
            try
            {
                conduits = updated.DynamicDomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
                Assert.Equal(conduit, Assert.Single(conduits.ElementIDs()));
                Assert.Equal(0.9, (double)conduits.DomainElementField("ConduitRise", "Physical").GetValue(conduit), 6);
            }
            finally
            {
                updated.Close();
            }
        }

        [Fact]
        public void MissingModelAndMissingSchemaFileReturnTheirCodes()
        {
            string model = Path.Combine(folder, "Model.mdb");
            // In the program's folder, beside the schema file it ships with.
            Assert.Equal(ErrorCodes.FileNoExists, Run(Path.GetDirectoryName(program), model));

            File.WriteAllText(model, "");
            // Started elsewhere, the schema file is not found.
            Assert.Equal(ErrorCodes.BinFileNoExists, Run(folder, model));
        }
    }
}
