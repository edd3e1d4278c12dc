/*
 * Checks how the command-line parser reads the document-server switches and the project path from
 * an argument array. A switch takes the next argument as its value unless that argument is itself
 * a switch. The first plain argument after the switches becomes the project path.
 */
using Syrofen.Framework.Support;
using Xunit;

namespace Syrofen.Framework.Tests
{
    public class CommandLineParserTests
    {
        [Fact]
        public void ProjectPathFollowsTheDocumentServerSwitches()
        {
            // /PWFP in capitals is still read as the folder switch, so switch names match in any
            // case. The trailing "ignored" shows that a later plain argument does not replace the
            // project path.
            CommandLineParser parser = new CommandLineParser(new[]
            {
                "/pwds", "server:Water", "/PWFP", @"Projects\Storm", "/pwdn", "Town.stsw", @"C:\Models\Town.stsw", "ignored"
            });

            Assert.Equal("server:Water", parser.ProjectWiseDatasourceName);
            Assert.Equal(@"Projects\Storm", parser.ProjectWiseFolderPath);
            Assert.Equal("Town.stsw", parser.ProjectWiseDocumentName);
            Assert.Equal(@"C:\Models\Town.stsw", parser.ProjectPath);
        }

        [Fact]
        public void ASwitchWithoutValueLeavesTheNextSwitchAndUnknownSwitchesAreSkipped()
        {
            // /pwds is followed by a switch, so it keeps no value. /unknown is passed over, /pwdn
            // takes the first Town.stsw, and the second Town.stsw becomes the project path.
            CommandLineParser parser = new CommandLineParser(new[] { "/pwds", "/unknown", "/pwdn", "Town.stsw", "Town.stsw" });

            Assert.Null(parser.ProjectWiseDatasourceName);
            Assert.Equal("Town.stsw", parser.ProjectWiseDocumentName);
            Assert.Equal("Town.stsw", parser.ProjectPath);
        }

        [Fact]
        public void NoArgumentsGiveNoProject()
        {
            // With an empty array no property is set, so each one stays null.
            CommandLineParser parser = new CommandLineParser(new string[0]);

            Assert.Null(parser.ProjectPath);
            Assert.Null(parser.ProjectWiseFolderPath);
        }
    }
}
