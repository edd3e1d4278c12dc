/*
 * Runs as a helper process that searches PDF files for phrases and streams each hit back over a
 * local named pipe. Main connects as a client to a pipe served by another process, reads one
 * folder path from it, takes the search phrases from the command-line arguments, and scans every
 * page of each PDF found under that folder. For each page containing a phrase it writes a six-line
 * record: a snippet around the match, a display title, the file path, the 1-based page number, and
 * two occurrence counts from FindWordCount. WordsExtractor builds the snippet, and the PDF library
 * is initialized before any document is opened and terminated after the scan.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;

namespace Bentley.Connect.Advisor
{
    class PDFSearchProcess
    {
        static void Main(string[] args)
        {
            try
            {
                string folderPath = "";
                StreamWriter writer = null;

                // The "." server name means the pipe is on the local machine, and InOut lets the
                // same connection carry the folder path in and the results out.
                NamedPipeClientStream pipeClient = new NamedPipeClientStream(".",
                   "CA_PDF_SearchResults_Pipe",
                   PipeDirection.InOut,
                   PipeOptions.None);
                
                // Connect waits up to this many milliseconds for the server; if it never appears,
                // the exception falls to the outer catch and the process ends with no results.
                var timeoutTime = 60000;
                pipeClient.Connect(timeoutTime);

                if (pipeClient.IsConnected)
                {
                    StreamReader reader = new StreamReader(pipeClient);
                    // The server's first message is a single line holding the folder to search.
                    folderPath = reader.ReadLine();
                }

                // An empty, missing or non-existent folder ends the run before any PDF work
                // starts.
                if (string.IsNullOrEmpty(folderPath) || !Directory.Exists(folderPath))
                {
                    return;
                }

                // AllDirectories makes the search include PDFs in every subfolder.
                string[] fileNames = Directory.GetFiles(folderPath, "*.pdf", SearchOption.AllDirectories);

                writer = new StreamWriter(pipeClient);

                try
                {
                    bool success = Bentley.Connect.Advisor.PDFWrapper.PDFLUtility.InitializePDFL();
                    if (!success )
                    {
                        return;
                    }

                    // Each command-line argument is one phrase, and a phrase may hold several
                    // space-separated words that FindWordCount counts separately.
                    List<string> searchPhrases = new List<string>(args);
                    
                    foreach (string fullFile in fileNames)
                    {
                        if (File.Exists(fullFile))
                        {
                            try
                            {
                            using (Bentley.Connect.Advisor.PDFWrapper.PDFLDoc doc = new Bentley.Connect.Advisor.PDFWrapper.PDFLDoc(fullFile))
                            {
                                int pages = doc.GetPageCount();
                                for (int p = 0; p < pages; p++)
                                {
                                    string currentPageTextPlain = doc.GetPageText(p);
                                    int location = -1;
                                    // The lambda sets location as it tests each phrase, and Any
                                    // stops at the first phrase found, so location ends as the
                                    // match index of the earliest phrase in argument order; blank
                                    // phrases are skipped.
                                    bool found = searchPhrases.Any(s =>
                                        {
                                            if (!string.IsNullOrEmpty(s) && !string.IsNullOrWhiteSpace(s))
                                            {
                                                location = currentPageTextPlain.IndexOf(s, StringComparison.OrdinalIgnoreCase);
                                                if (location >= 0)
                                                    return true;
                                                else
                                                    return false;
                                            }
                                            else
                                                return false;
                                        });
                                    if (found && location >= 0)
                                    {
                                        {
                                            // Pages are read zero-based but reported one-based.
                                            int currentPage = p + 1;

                                            // The snippet holds up to two words before the match
                                            // and ten words starting at it.
                                            writer.WriteLine(WordsExtractor.GetWordsNearIndex(currentPageTextPlain, location, 2, 10));
                                            writer.WriteLine(Path.GetFileNameWithoutExtension(fullFile) + " Page " + currentPage);
                                            writer.WriteLine(fullFile);
                                            writer.WriteLine(currentPage);

                                            int pageOccurrenceCount = 0;
                                            int titleOccurrenceCount = 0;
                                            searchPhrases.ForEach((str) =>
                                            {
                                                if (!string.IsNullOrEmpty(str) && !string.IsNullOrWhiteSpace(str))
                                                {
                                                    // Both sides are lowercased so counting ignores
                                                    // case, like the IndexOf search; the title count
                                                    // runs against the full path, so folder names also
                                                    // count.
                                                    pageOccurrenceCount += FindWordCount(str.ToLower(), currentPageTextPlain.ToLower());
                                                    titleOccurrenceCount += FindWordCount(str.ToLower(), fullFile.ToLower());
                                                }
                                            });
                                            writer.WriteLine(pageOccurrenceCount);
                                            writer.WriteLine(titleOccurrenceCount);
                                            
                                            writer.Flush();
                                            // Flushing then waiting for the drain blocks until the
                                            // server has read the record, so records reach it one
                                            // at a time in page order.
                                            pipeClient.WaitForPipeDrain();
                                        }
                                    }
                                }
                            }
                            }
                            catch (System.Exception)
                            {
                                // A file that cannot be opened or read is skipped.
                            }
                        }
                    }
                    // Releases the library initialized above once every file has been scanned.
                    Bentley.Connect.Advisor.PDFWrapper.PDFLUtility.TerminatePDFL();
                }
                catch (System.Exception)
                {
                }

                pipeClient.Close();
                pipeClient.Dispose();
            }
            catch (Exception)
            {
                //// Error connecting to pipe server, no search results available
            }
        }

        /// <summary>
        /// Splits the phrase on spaces, dropping empty pieces, and sums the occurrences of each
        /// word in the text; "pump valve" in "pump pumps valve" gives 2 for pump, which also
        /// matches inside pumps, plus 1 for valve, so 3. Any exception yields 0.
        /// </summary>
        static private int FindWordCount(string searchStr, string Title)
        {
            try
            {
                char[] delimiters = new char[] { ' ' };
                int count = 0;
                //for title occurence.
                var words = searchStr.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                foreach (var word in words)
                {
                    count += countOccurences(word, Title);
                }
                return count;
            }
            catch (Exception)
            {

            }
            return 0;
        }
        /// <summary>
        /// Counts non-overlapping matches by removing each one and dividing the lost length by the
        /// word length: "pump pumps valve" has 16 characters, removing "pump" leaves " s valve"
        /// with 8, and (16 - 8) / 4 = 2. Replace matches case-sensitively, so callers lowercase
        /// both strings first.
        /// </summary>
        static private int countOccurences(string searchStr, string toSearchstring)
        {
            return (toSearchstring.Length - toSearchstring.Replace(searchStr, "").Length) / searchStr.Length;
        }

    }

    public class WordsExtractor
    {
        /// <summary>
        /// Scans outward from location, counting a word each time the scan leaves a run of
        /// non-blank characters for a blank, and returns the text between the two stopping points
        /// with newlines turned into spaces.
        /// </summary>
        public static string GetWordsNearIndex(string inputString, int location, int preceedingWords, int succeedingWords)
        {
            int precedingString = 0;
            int currentPosition = location;
            int index = location;

            bool foundWord = false;
            try
            {
                // Stops on the blank just before the preceedingWords-th word back, so the snippet
                // starts with that blank; in "a bb cc dd ee" with the match "dd" at 8 and two
                // words, the blank at 7 counts nothing, the blank at 4 counts one and the blank at
                // 1 counts two, giving start 1. Reaching the start of the text stops at 0 instead.
                while (precedingString < preceedingWords)
                {
                    currentPosition--;
                    if (currentPosition < 0)
                    {
                        currentPosition = 0;
                        break;
                    }

                    if (inputString.ElementAt(currentPosition) == ' ' || inputString.ElementAt(currentPosition) == '\n' || inputString.ElementAt(currentPosition) == '\t')
                    {
                        if (foundWord)
                        {
                            precedingString++;
                        }
                        foundWord = false;
                    }
                    else
                    {
                        foundWord = true;
                    }
                }
            }
            catch (Exception)
            {
                // Index out of bound exception. Search term may be at the beginning or end of document
            }

            foundWord = false;
            precedingString = 0;
            try
            {
                // Counting begins at location + 1, so the matched word is the first of
                // succeedingWords; only spaces and newlines end a word here, while the backward
                // scan also treats tabs as blanks.
                while (precedingString < succeedingWords)
                {
                    index++;
                    if (index >= inputString.Length)
                    {
                        index = inputString.Length - 1;
                        break;
                    }
                    if (inputString.ElementAt(index) == ' ' || inputString.ElementAt(index) == '\n')
                    {
                        if (foundWord)
                        {
                            precedingString++;
                        }
                        foundWord = false;
                    }
                    else
                    {
                        foundWord = true;
                    }
                }
            }
            catch (Exception)
            {
                // Index out of bound exception. Search term may be at the beginning or end of document
            }

            // The length index - currentPosition leaves out the character at index; in the example
            // above with one succeeding word the forward scan stops on the blank at 10, giving "
            // bb cc dd".
            string sub = inputString.Substring(currentPosition, index - currentPosition);
            sub = sub.Replace('\n', ' ');
            return sub;
        }
    }
}
