/*
 * Exercises the logging, command-line, settings-file and path helpers, each against a fresh
 * temporary folder. The constructor makes the folder and routes an ActionLogger at Debug level
 * into a file logger that writes test.log there. Tests then read that file back through Log to
 * check what the helpers reported. xUnit builds a new instance for each test, so the folder, log
 * and logger are never shared between tests. Dispose closes the logger before deleting the folder,
 * because the log file lies inside it.
 */
using System;
using System.IO;
using Syrofen.Support.OOP.CommandLine;
using Syrofen.Support.OOP.Configuration;
using Syrofen.Support.OOP.FileSystem;
using Syrofen.Support.OOP.Logging;
using Xunit;

namespace Syrofen.Support.OOP.Tests
{
    public class SupportOOPTests : IDisposable
    {
        /// <summary>
        /// A GUID in the folder name keeps repeated or parallel runs from sharing files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "oop-" + Guid.NewGuid().ToString("N"));
        private readonly string logFile;
        private readonly ActionLogger logger = new ActionLogger();

        public SupportOOPTests()
        {
            Directory.CreateDirectory(folder);
            logFile = Path.Combine(folder, "test.log");
            // The logger starts at Debug, which is why the level change below is logged as a
            // change from 'Debug'.
            logger.InitializeLogger(new FileLogger(new FilePath(logFile), 1 << 20, false, true), OutputLevel.Debug);
        }

        public void Dispose()
        {
            // Closing first releases the log file so the recursive delete can remove it.
            logger.Close();
            Directory.Delete(folder, true);
        }

        private string Log()
        {
            // An empty string when nothing has been logged yet lets the Contains and
            // DoesNotContain checks run without a missing-file error.
            return File.Exists(logFile) ? File.ReadAllText(logFile) : string.Empty;
        }

        [Fact]
        public void LoggerWritesTheLevelsItLetsThrough()
        {
            // Raising the threshold to Warnings lets Errors through and drops Info, and the change
            // itself is logged.
            logger.ChangeOutputLevel(OutputLevel.Warnings);
            logger.WriteMessage(OutputLevel.Info, "dropped");
            logger.WriteMessage(OutputLevel.Errors, "kept");
            // An exception is expected in the log with its message after 'Message:'.
            logger.WriteException(new InvalidOperationException("broken"), false);

            string log = Log();
            Assert.Contains("Output level changed from 'Debug' to 'Warnings'.", log);
            Assert.Contains("[Errors]: kept", log);
            Assert.Contains("Message: broken", log);
            Assert.DoesNotContain("dropped", log);
        }

        [Fact]
        public void CommandLineIsParsedIntoKeysAndValues()
        {
            // Keys are matched without regard to case. A quoted value keeps its inner space once
            // the quotes are stripped, a bare word with no slash is left unused, and a second
            // 'input' makes a duplicate.
            string[] args = { "/Input:\"" + folder + "/a b.txt\"", "/VERBOSE", "stray", "/Count:12", "/input:again" };
            CommandLineArgumentsHelper helper = new CommandLineArgumentsHelper(args, new[] { "input", "verbose", "count", "output" });

            // The first occurrence wins: Input gives the quoted path, not 'again'.
            Assert.Equal(folder + "/a b.txt", helper.GetCommandLineValue("Input"));
            Assert.True(helper.IsCommandLineKeyPresent("Verbose"));
            // A key given without a colon is present with an empty value.
            Assert.Equal(string.Empty, helper.GetCommandLineValue("verbose"));
            Assert.Equal(new[] { "stray" }, helper.GetUnusedArguments());
            // Reading the integer also writes a line to the log.
            Assert.Equal(12, CommandLineLibrary.GetIntegerValueFromCommandLine(helper, "count", logger));
            Assert.Contains("Read command line value 'count'.", Log());

            string message;
            bool shouldDisplayHelp;
            // Output is mandatory and missing, and that failure is reported ahead of the duplicate
            // input.
            Assert.False(CommandLineLibrary.ValidateArguments(helper, args, new[] { "input", "output" }, new[] { true, false }, out message, out shouldDisplayHelp));
            Assert.Equal("Not all mandatory parameters specified", message);
            // With both mandatory keys present, the repeated input is what makes validation fail.
            Assert.False(CommandLineLibrary.ValidateArguments(helper, args, new[] { "input", "count" }, new[] { true, true }, out message, out shouldDisplayHelp));
            Assert.Equal("Duplicate parameter specified", message);

            string[] help = { "help" };
            // A lone 'help' argument fails validation and sets the flag that asks for help to be
            // shown.
            Assert.False(CommandLineLibrary.ValidateArguments(new CommandLineArgumentsHelper(help, new[] { "input" }), help, new[] { "input" }, new[] { true }, out message, out shouldDisplayHelp));
            Assert.True(shouldDisplayHelp);
        }

        [Fact]
        public void SettingsFileIsReadWithDefaultsForWhatIsMissingOrWrong()
        {
            string settings = Path.Combine(folder, "app.settings");
            // The lines cover a whole-line comment, a trailing comment, an equals separator, an
            // upper-case boolean, quoted values with a space and a comma, a key with no value, and
            // a value that is not a number.
            File.WriteAllLines(settings, new[]
            {
                "; storm sewer settings",
                "Count 12   ; trailing comment",
                "Ratio = 1.5",
                "Enabled TRUE",
                "Title \"Storm water\"",
                "Widths \"1.8, 2.3\"",
                "Empty",
                "Bad twelve",
            });
            SettingsFileReader reader = new SettingsFileReader(logger, new FilePath(settings));

            // Key lookup ignores case, so COUNT finds Count, and the trailing comment is removed
            // before the value is parsed.
            Assert.Equal(12, reader.ReadInt32("COUNT", 0));
            Assert.Equal(1.5, reader.ReadRealNumber("Ratio", 0));
            Assert.True(reader.ReadBoolean("Enabled", false));
            Assert.Equal("Storm water", reader.ReadString("Title", null));
            Assert.Equal("1.8, 2.3", reader.ReadString("Widths", null));
            // A key present with no value falls back to the default.
            Assert.Equal("default", reader.ReadString("Empty", "default"));
            Assert.Equal(7, reader.ReadInt32("Bad", 7));
            Assert.Equal(8, reader.ReadInt32("Missing", 8));
            // A key containing a space is rejected outright, its default is returned and a log
            // line is written.
            Assert.Equal(9, reader.ReadInt32("two words", 9));

            string log = Log();
            Assert.Contains("key 'Bad' could not be parsed", log);
            Assert.Contains("Unable to find keyword 'Missing' in the settings file.", log);
            Assert.Contains("because key 'two words' is not valid.", log);

            // A settings file that does not exist still gives a reader whose reads return
            // defaults, and the missing file is logged.
            SettingsFileReader missing = new SettingsFileReader(logger, new FilePath(Path.Combine(folder, "none.settings")));
            Assert.Equal(5, missing.ReadInt32("Count", 5));
            Assert.Contains("The existence of the settings file", Log());
        }

        [Fact]
        public void SettingsFileWithARepeatedKeyAndADecimalPointReadsUnderAnyCulture()
        {
            string settings = Path.Combine(folder, "repeat.settings");
            // COUNT and count are the same key; the later line, 4, is expected to win.
            File.WriteAllLines(settings, new[] { "Ratio 1.5", "COUNT 3", "count 4" });
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // German formatting uses a comma as the decimal separator, so reading 1.5 correctly
            // shows that parsing does not depend on the current culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                SettingsFileReader reader = new SettingsFileReader(logger, new FilePath(settings));

                Assert.Equal(1.5, reader.ReadRealNumber("Ratio", 0));
                Assert.Equal(4, reader.ReadInt32("Count", 0));
            }
            finally
            {
                // Restored in finally so that a failed assertion does not leave later tests on
                // this thread running under German formatting.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TemporaryDirectoryMadeOnTheLastAllowedTryCountsAsMade()
        {
            string made;
            string error;

            // With 0 as the second argument, the directory is expected to be made, reported as
            // success and its path returned through made.
            Assert.True(Syrofen.Support.OOP.Library.FileLibrary.CreateTemporaryDirectory(folder, 0, out made, out error));
            Assert.True(Directory.Exists(made));
        }

        [Fact]
        public void PathChecksRefuseWhatCannotBeUsed()
        {
            // A whitespace-only path counts as empty, a trailing slash leaves no file name, and a
            // file not yet present is still valid when no access is asked for.
            Assert.Equal(FilePathValidationResult.Empty, new FilePath("  ").ValidatePath());
            Assert.Equal(FilePathValidationResult.InvalidFileName, new FilePath(folder + "/").ValidatePath());
            Assert.Equal(FilePathValidationResult.Valid, new FilePath(folder, "new.db").ValidatePath());

            FilePath missing = new FilePath(folder, "missing.db");
            // Asking for read access on a file that does not exist is reported as not authorized
            // for read.
            Assert.Equal(FilePathValidationResult.NotAuthorizedForRead, missing.ValidatePath(RequiredAccess.Read));
            // When the file is absent, ValidateSource formats the second message with the path and
            // logs it.
            Assert.False(FileSystemLibrary.ValidateSource(missing, logger, "Invalid {0}", "Not found {0}"));
            Assert.Contains("Not found " + missing.Path, Log());

            File.WriteAllText(missing.Path, "x");
            Assert.True(FileSystemLibrary.ValidateSource(missing, logger, "Invalid {0}", "Not found {0}"));

            // Creating or writing a folder under /proc is expected to fail, so ValidateDestination
            // logs the first message with the path.
            DirectoryPath locked = new DirectoryPath("/proc/no-such-folder");
            Assert.False(FileSystemLibrary.ValidateDestination(locked, logger, "Invalid {0}"));
            Assert.Contains("Invalid /proc/no-such-folder", Log());
        }
    }
}
