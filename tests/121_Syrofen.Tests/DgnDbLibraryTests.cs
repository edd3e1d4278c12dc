/*
 * Exercises DgnDbLibrary's loaders for i-models and design files and its DGN V8 conversion. Each
 * test works in its own temp folder, which Dispose removes. The conversion tests write small shell
 * scripts there and make them the converter executable, so the tests can check how the library
 * handles the converter's output file and error stream.
 */
using System;
using System.IO;
using Syrofen.DgnPlatform;
using Syrofen.Support.Cad;
using Xunit;

namespace Syrofen.DgnPlatform.Tests
{
    /// <summary>
    /// The CAD data sets of design files and i-models (DgnDbLibrary) as the model builder asks for them,
    /// over the stand-in for the native DgnDb library (which opens no file), and the DGN V8 conversion
    /// through an outside converter program.
    /// </summary>
    public class DgnDbLibraryTests : IDisposable
    {
        /// <summary>
        /// A random name per test instance keeps tests from sharing files.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "121-dgndb-" + Path.GetRandomFileName());

        public DgnDbLibraryTests()
        {
            Directory.CreateDirectory(m_directory);
            // The runtime folder can be set once per process; the temp folder is the same for every test.
            DgnDbLibrary.SetDgnDbRuntimeDirectory(Path.GetTempPath());
        }

        public void Dispose()
        {
            Directory.Delete(m_directory, true);
        }

        private string Converter(string body)
        {
            // A fresh script name per call keeps two converters in one test apart. chmod +x,
            // awaited with WaitForExit, makes the script runnable before the library starts it.
            string path = Path.Combine(m_directory, Path.GetRandomFileName() + ".sh");
            File.WriteAllText(path, "#!/bin/sh\n" + body + "\n");
            System.Diagnostics.Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
            return path;
        }

        [Fact]
        public void AnIModelGivesFourCadLayersThatReportTheFileNotOpened()
        {
            string imodel = Path.Combine(m_directory, Path.GetRandomFileName() + ".imodel");
            // Three arbitrary bytes: the file only has to exist.
            File.WriteAllBytes(imodel, new byte[] { 1, 2, 3 });

            ICADFileDataSet[] layers = DgnDbLibrary.LoadIModelFile(imodel);

            Assert.Equal(4, layers.Length);
            Assert.Equal(CADEntityType.Point, layers[0].EntityType);
            // The layer's Open throws a DgnDbException naming ERROR_NotOpen, and the layer stays
            // closed afterwards.
            DgnDbException error = Assert.Throws<DgnDbException>(() => layers[0].Open());
            Assert.Contains("ERROR_NotOpen", error.Message);
            Assert.False(layers[0].IsOpen);
            foreach (ICADFileDataSet layer in layers)
                layer.Dispose();
        }

        [Fact]
        public void AMissingDesignFileGivesNoLayers()
        {
            // A design file that does not exist gives an empty array, not an exception.
            Assert.Empty(DgnDbLibrary.LoadDgnV8File(Path.Combine(m_directory, "missing.dgn"), null));
        }

        [Fact]
        public void TheConverterProgramWritesTheDgnDbFile()
        {
            // The script scans its arguments for --output=PATH, strips the prefix with
            // ${a#--output=} and writes "converted" there, so the test passes only if the library
            // hands the output path in that form.
            DgnDbLibrary.DgnV8ConverterExecutable = Converter(
                "for a in \"$@\"; do case \"$a\" in --output=*) out=\"${a#--output=}\";; esac; done\necho converted > \"$out\"");
            string dgn = Path.Combine(m_directory, "site.dgn");
            File.WriteAllText(dgn, "v8");
            string output = Path.Combine(m_directory, "site.idgndb");

            Assert.True(DgnDbLibrary.ConvertDgnV8File(dgn, output, null));
            Assert.Equal("converted", File.ReadAllText(output).Trim());
        }

        [Fact]
        public void AConverterThatReportsOnItsErrorStreamFails()
        {
            // echo exits with status 0, so the false result comes from the text on the error
            // stream alone.
            DgnDbLibrary.DgnV8ConverterExecutable = Converter("echo 'cannot read the design file' >&2");
            string dgn = Path.Combine(m_directory, "bad.dgn");
            File.WriteAllText(dgn, "v8");

            Assert.False(DgnDbLibrary.ConvertDgnV8File(dgn, Path.Combine(m_directory, "bad.idgndb"), null));
        }
    }
}
