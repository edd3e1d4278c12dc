/*
 * Runs the PDF search program in-process through its entry point. The test holds the server end of
 * a named pipe, sends the folder to search as one line, and collects every line the program writes
 * back until the program closes the pipe. WritePdf builds PDFs with PdfPig so the text of each
 * file is known exactly. Each match comes back as a group of six lines.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;
using Bentley.Connect.Advisor;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;
using Xunit;

namespace Bentley.Connect.Advisor.Tests
{
    public class PDFSearchProcessTests
    {
        /// <summary>
        /// Writes a one-page A4 PDF with the text as a single 12-point Helvetica line, placed at
        /// (25, 700) from the page's lower left.
        /// </summary>
        static void WritePdf(string path, string text)
        {
            var builder = new PdfDocumentBuilder();
            var font = builder.AddStandard14Font(Standard14Font.Helvetica);
            builder.AddPage(PageSize.A4).AddText(text, 12, new PdfPoint(25, 700), font);
            File.WriteAllBytes(path, builder.Build());
        }

        // Runs the program with the given arguments, sends it the folder through the pipe and
        // returns every line it writes back.
        static async Task<List<string>> Search(string folder, params string[] args)
        {
            var lines = new List<string>();
            // The pipe name must be the one the program connects to. The server is created before
            // the program starts, so its client has an end to connect to.
            using (var server = new NamedPipeServerStream("CA_PDF_SearchResults_Pipe", PipeDirection.InOut))
            {
                // Calls the Main of the assembly that holds WordsExtractor on a pool thread,
                // passing args as its string array.
                var program = Task.Run(() => typeof(WordsExtractor).Assembly.EntryPoint.Invoke(null, new object[] { args }));
                // Blocks until the program connects.
                server.WaitForConnection();
                var writer = new StreamWriter(server);
                writer.WriteLine(folder);
                // Without Flush the folder line could stay buffered, leaving the program waiting
                // for the folder while the test waits for results.
                writer.Flush();
                var reader = new StreamReader(server);
                string line;
                while ((line = reader.ReadLine()) != null)
                    lines.Add(line);
                await program; // the reader above ends when the program closes its end of the pipe
            }
            return lines;
        }

        [Fact]
        public async Task SearchesTheFolderSentThroughThePipeAndWritesTheHitBack()
        {
            string folder = Path.Combine(Path.GetTempPath(), "PdfSearch" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string hitFile = Path.Combine(folder, "inlets.pdf");
            WritePdf(hitFile, "Storm sewer inlet capacity is checked against the design flow for each catchment area");
            WritePdf(Path.Combine(folder, "pumps.pdf"), "Water distribution pressure zones and pump stations");

            // The term's capital letter differs from the text, yet the first file matches; the
            // second file holds neither word and adds no lines.
            List<string> lines = await Search(folder, "Inlet capacity", " ");
            // The lines are already in memory and the program has ended, so the folder can go.
            Directory.Delete(folder, true);

            // One match is six lines: snippet, title, path, page, hits on the page, hits in the path.
            Assert.Equal(new[] { "Storm sewer inlet capacity is checked against the design flow for each",
                "inlets Page 1", hitFile, "1", "2", "1" }, lines);
        }

        [Fact]
        public async Task AFileThatCannotBeReadIsSkippedAndTheSearchGoesOn()
        {
            string folder = Path.Combine(Path.GetTempPath(), "PdfSearch" + Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(folder, "manuals"));
            // The file has a .pdf name but plain text inside, so it cannot be read as a PDF.
            File.WriteAllText(Path.Combine(folder, "damaged.pdf"), "not a pdf");
            // The only readable file sits in a subfolder, so a hit here also shows that subfolders
            // are searched.
            string hitFile = Path.Combine(folder, "manuals", "inlets.pdf");
            WritePdf(hitFile, "Storm sewer inlet capacity");

            List<string> lines = await Search(folder, "inlet");
            Directory.Delete(folder, true);

            // Six lines are exactly one match; the damaged file adds none. The third line of a
            // match is the file's path.
            Assert.Equal(6, lines.Count);
            Assert.Equal(hitFile, lines[2]);
        }
    }
}
