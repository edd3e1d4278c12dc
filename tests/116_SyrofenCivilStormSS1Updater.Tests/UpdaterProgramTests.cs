using System;
using System.Diagnostics;
using System.IO;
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
