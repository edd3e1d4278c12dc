/*
 * Checks that an SWS pipe network file round-trips. A FenleLixSWSFile is built in memory with
 * calculation options, pipes from NewPipe and an SEC section, then written with
 * FenleLixFileWriter. The SEC file is written beside it, under the same name with a .sec
 * extension. FenleLixFileReader reads the file back and the test compares the values. Each test
 * works under a random name in the temp folder and deletes it in its finally block. Other tests
 * check that a missing SEC file is reported, and that a damaged pipe line throws
 * FenleLixImportInvalidFileFormat.
 */
using System.IO;
using System.Linq;
using Syrofen.Domain.StormSewer;
using Syrofen.FenleLix.Domain;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.FenleLix.Domain.SEC;
using Syrofen.FenleLix.Domain.SWS;
using Syrofen.FenleLix.Maps.SWSToBentley;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.FenleLix.Tests
{
    /// <summary>
    /// The SWS file (the FenleLix pipe network file) as the SWS export fills and writes it, read back
    /// as the SWS import reads it, with the SEC cross-section file it names.
    /// </summary>
    public class SwsFileTests
    {
        /// <summary>
        /// Sets only the listed fields: roughness is always 0.6, section type 1.0 and upstream
        /// easting 1000.25. The diameter is passed through unchanged, so a negative value such as
        /// -1 reaches the file as it is.
        /// </summary>
        private static FenleLixPipe NewPipe(string number, string upstream, string downstream, double diameter, double usInvert, double dsInvert)
        {
            // As FenleLixDataToFenleLixSWSFileProcessor sets a pipe and its ends.
            FenleLixPipe pipe = new FenleLixPipe();
            pipe.SetValue(FenleLixPipeFieldType.PipeLabel, "Pipe " + number);
            pipe.SetValue(FenleLixPipeFieldType.Pipe_Number, number);
            pipe.SetValue(FenleLixPipeFieldType.Diameter, diameter);
            pipe.SetValue(FenleLixPipeFieldType.kRoughnes, 0.6);
            pipe.SetValue(FenleLixPipeFieldType.UpstreamInvertLevel, usInvert);
            pipe.SetValue(FenleLixPipeFieldType.DownstreamInvertLevel, dsInvert);
            pipe.SetValue(FenleLixPipeFieldType.SectionType, 1.0);
            pipe.SetValue(FenleLixPipeFieldType.UpstreamManholeNumber, upstream);
            pipe.SetValue(FenleLixPipeFieldType.UpstreamEasting, 1000.25);
            pipe.SetValue(FenleLixPipeFieldType.DownstreamManholeNumber, downstream);
            return pipe;
        }

        [Fact]
        public void AnExportedSwsFileIsReadBackWithItsPipesOptionsAndSecFile()
        {
            // A random folder name keeps runs apart, and the finally block removes it recursively
            // even when an assertion fails.
            string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(directory);
            string swsPath = Path.Combine(directory, "network.sws");
            try
            {
                FenleLixSWSFile file = new FenleLixSWSFile();
                // The assertions below read this line's first value as return period 30, its
                // second as region 2 and its last as RatioR 0.4.
                file.CalcOptions.CacheCalcOptionLine(0, "30 2 20.5 0.4");
                // The second pipe starts at MH2, where the first ends, and the test expects it
                // read back with BranchID 1 and PipeIndexOnBranch 1. Its diameter of -1 is what
                // the later assertion links to the user-defined section.
                file.AddPipes(new IPipe[] { NewPipe("1.000", "MH1", "MH2", 450, 10.5, 10.2), NewPipe("1.001", "MH2", "OUT", -1, 10.1, 9.8) });
                file.SECFile = new FenleLixSECFile();
                // The first argument is checked later through IsOpenSection being false, and 600
                // through the Width field. Of the six points made by i from 0 to 5, point 2 is
                // (0.2, 0.4), whose X is asserted.
                file.SECFile.AddNewSection(false, 900, 600,
                    new[] { new GeometryPoint(0, 0), new GeometryPoint(600, 900) },
                    new[] { new GeometryPoint(0, 900) },
                    Enumerable.Range(0, 6).Select(i => new GeometryPoint(0.1 * i, 0.2 * i)).ToArray());

                // As FenleLixSWSFileExporter writes them: the SWS file and the SEC file beside it.
                new FenleLixFileWriter().WriteFile(file, swsPath);
                // The SEC file only exists because of this write. The missing-SEC test leaves this
                // step out, and HasReferencedSECFile then turns false.
                new FenleLixSECFileWriter().WriteFile(Path.ChangeExtension(swsPath, ".sec"), file.SECFile);

                FenleLixSWSFile read = new FenleLixFileReader(null).ReadFile(swsPath);

                Assert.Equal(30.0, read.CalcOptions.GetCalcOptionValue(FenleLixCalcOptionType.Return_Period));
                Assert.Equal(2, read.CalcOptions.GetCalcOptionValue(FenleLixCalcOptionType.Region));
                Assert.Equal(0.4, read.CalcOptions.GetCalcOptionValue(FenleLixCalcOptionType.RatioR));
                // The cast to FenleLixPipe gives access to PipeNumber, the node names and the
                // branch fields.
                FenleLixPipe[] pipes = read.Pipes.Cast<FenleLixPipe>().ToArray();
                Assert.Equal(new[] { "1.000", "1.001" }, pipes.Select(p => p.PipeNumber));
                Assert.Equal("Pipe 1.000", pipes[0].Label);
                Assert.Equal("MH2", pipes[1].StartNode);
                Assert.Equal("OUT", pipes[1].StopNode);
                Assert.Equal(1, pipes[1].BranchID);
                Assert.Equal(1, pipes[1].PipeIndexOnBranch);
                // Values are compared to six decimal places, since they are stored as text in the
                // file.
                Assert.Equal(10.2, (double)pipes[0].GetValueForField(FenleLixPipeFieldType.DownstreamInvertLevel), 6);
                Assert.Equal(1000.25, (double)pipes[0].GetValueForField(FenleLixPipeFieldType.UpstreamEasting), 6);
                Assert.Equal(FenleLixConduitSectionType.CircularSection, pipes[0].GetSectionType());
                // A negative diameter names the user-defined section of the SEC file.
                Assert.Equal(FenleLixConduitSectionType.UserDefinedSection, pipes[1].GetSectionType());
                Assert.True(read.HasReferencedSECFile);
                // GetSectionID returns a nullable value, and .Value throws if the pipe was read
                // without a section ID.
                FenleLixSECConduitDef section = read.SECFile.GetConduitDefinitionForID(pipes[1].GetSectionID().Value);
                Assert.Equal(600.0, section.GetFieldValue(SECRowField.Width));
                Assert.False(section.IsOpenSection);
                Assert.Equal(900.0, section.GetBasePoints()[1].Y);
                Assert.Equal(0.2, section.GetPerimeterAreaPoints()[2].X, 6);
                // The pipes carry a Colebrook-White k.
                Assert.Equal(HmFrictionMethodEnum.DarcyWeisbach, read.GravityFrictionMethod);
            }
            finally
            {
                Directory.Delete(directory, true);
            }
        }

        [Fact]
        public void AMissingSecFileLeavesTheNetworkWithoutSectionsAndIsReported()
        {
            string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(directory);
            string swsPath = Path.Combine(directory, "network.sws");
            try
            {
                FenleLixSWSFile file = new FenleLixSWSFile();
                // SECFile is set but never written, so the reader looks for a .sec file that is
                // not on disk.
                file.AddPipe(NewPipe("2.000", "A", "B", 300, 5, 4));
                file.SECFile = new FenleLixSECFile();
                new FenleLixFileWriter().WriteFile(file, swsPath);

                FenleLixSWSFile read = new FenleLixFileReader(null).ReadFile(swsPath);

                Assert.False(read.HasReferencedSECFile);
                // Assert.Single requires exactly one message from the SEC reader's static Instance
                // and returns it for the comparison.
                Assert.Equal(MessageKeys.MDSECDBErrorFileNotExist, Assert.Single(FenleLixSECFileReader.Instance.MessagesGenerated));
                // The pipe is still read even though its SEC file is missing.
                Assert.Single(read.Pipes);
            }
            finally
            {
                Directory.Delete(directory, true);
            }
        }

        [Fact]
        public void APipeLineWithColumnsMissingOrATextForANumberIsAnInvalidFile()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".sws");
            try
            {
                FenleLixSWSFile file = new FenleLixSWSFile();
                file.AddPipe(NewPipe("1.000", "A", "B", 300, 5, 4));
                new FenleLixFileWriter().WriteFile(file, path);
                string[] lines = File.ReadAllLines(path);
                // Only one pipe was added, so the last line written is its record.
                string pipeLine = lines[lines.Length - 1];

                // Cutting the line at its last comma drops the final column, leaving the record
                // one column short.
                File.WriteAllLines(path, lines.Take(lines.Length - 1).Concat(new[] { pipeLine.Substring(0, pipeLine.LastIndexOf(',')) }));
                Assert.Throws<FenleLixImportInvalidFileFormat>(() => new FenleLixFileReader(null).ReadFile(path));

                // The diameter column (the seventh) holding text.
                string[] columns = pipeLine.Split(',');
                // The column index is the enum value of Diameter, which holds only while the enum
                // order matches the column order. "wide" cannot be parsed as a number.
                columns[(int)FenleLixPipeFieldType.Diameter] = "wide";
                File.WriteAllLines(path, lines.Take(lines.Length - 1).Concat(new[] { string.Join(",", columns) }));
                Assert.Throws<FenleLixImportInvalidFileFormat>(() => new FenleLixFileReader(null).ReadFile(path));
            }
            finally
            {
                // File.Delete does not throw when the file is already absent.
                File.Delete(path);
            }
        }
    }
}
