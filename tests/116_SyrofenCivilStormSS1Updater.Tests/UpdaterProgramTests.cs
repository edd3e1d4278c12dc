using System;
using System.Diagnostics;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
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

        /// <summary>
        /// The version stored at the head of the data set type's schema (four Int32s).
        /// </summary>
        private static Version StoredVersion(string file, int? revision)
        {
            using (DaoDatabase database = new DaoDatabase())
            {
                database.OpenDatabase(file, false, false);
                using (DaoRecordset schema = database.OpenTable("HMIDomainDataSetTypeSchema"))
                {
                    schema.MoveFirst();
                    byte[] bytes = (byte[])schema.GetFieldValue("SchemaInfo");
                    if (revision.HasValue)
                    {
                        BitConverter.GetBytes(revision.Value).CopyTo(bytes, 12);
                        schema.Edit();
                        schema.SetFieldValue("SchemaInfo", bytes);
                        schema.Update();
                    }
                    return new Version(BitConverter.ToInt32(bytes, 0), BitConverter.ToInt32(bytes, 4), BitConverter.ToInt32(bytes, 8), BitConverter.ToInt32(bytes, 12));
                }
            }
        }

        [Fact]
        public void OlderModelOnJetIsUpdatedToTheProgramsSchemaAndKeepsItsConduit()
        {
            // A storm model in a Jet file, made by the product's data source with its types
            // standard ones (as a schema file is loaded), with a conduit; then marked as written by
            // an older release of the schema (2.4.0.80).
            string model = Path.Combine(folder, "Storm.mdb");
            GarvivikDataSource source = NewSource(model);
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            StandardElementTypePermission.Assert();
            try
            {
                source.AddDomainDataSetType(source.ExpectedDomainDataSetTypeName);
            }
            finally
            {
                StandardElementTypePermission.RevertAssert();
            }
            source.EndSchemaEdit();
            IDomainElementManager conduits = source.DynamicDomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
            int conduit = conduits.Add();
            ((IEditField)conduits.DomainElementField("ConduitRise", "Physical")).SetValue(conduit, 0.9);
            source.Close();
            Assert.Equal(new Version(2, 4, 0, 80), StoredVersion(model, 80));

            // The update shows its progress window: the test runs under Xvfb (DISPLAY).
            Assert.Equal(0, Run(Path.GetDirectoryName(program), model));

            Assert.Equal(new Version(2, 4, 0, 90), StoredVersion(model, null));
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
