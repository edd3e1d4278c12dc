/*
 * Writes a network parser's branches, loops and gutters to a binary file through one BinaryWriter.
 * The constructor creates or overwrites the file and holds it open with no sharing.
 * WriteBinaryFile then writes, in order: an int version of 1; the branch count and each branch;
 * each loop, with no loop count written; and the gutter count, followed by each gutter's ID and
 * direction flag. Each branch or loop COM object is released right after it is written.
 * WriteBinaryFile closes and clears the writer, so it works only once per instance.
 */
using System.IO;
using Syrofen.Support.Library;

namespace Syrofen.Calculations.Dynamic.OutputReader
{
    ///<summary>
    ///Write a binary parser(ResultNetworkParser) file based on input .dwnetworkparser.
    ///</summary>
    public class NetworkParserWriter
    {
        private string parserFileName;
        private IHFLDNetworkParser parser;
        private BinaryWriter writer;

        /// <summary>
        /// Initialize a new instance of NetworkParserWriter.
        /// </summary>
        /// <param name="parserFileName">parserFileName output binary</param>
        /// <param name="parser">COM network file</param>
        public NetworkParserWriter(string parserFileName,IHFLDNetworkParser parser)
        {
            this.parserFileName = parserFileName;
            this.parser = parser;

            // FileMode.Create truncates an existing file. FileShare.None keeps other openers out
            // until WriteBinaryFile closes the writer, which also closes this stream.
            FileStream fileStream = new FileStream(parserFileName, FileMode.Create, FileAccess.Write, FileShare.None);
            writer = new BinaryWriter(fileStream);
        }

        /// <summary>
        /// Write a binary parser(ResultNetworkParser) file based on input .dwnetworkparser.
        /// </summary>
        public void WriteBinaryFile()
        {
            try
            {
                WriteParserVersionInfo();
                WriteBranches();
                WriteLoops();
                WriteGutters();
            }
            finally
            {
                // This runs even when a write or a COM call throws, so the file handle is released
                // in every case.
                if (writer != null)
                    writer.Close();
                writer = null;
            }
        }

        //Dynamic version 1
        private void WriteParserVersionInfo()
        {
            int version = 1;
            writer.Write(version);
        }

        private void WriteBranches()
        {
            int numberOfBranches = parser.NumberOfBranches;
            writer.Write(numberOfBranches);
            // The count is read again into i as the loop bound, and j walks the branches from 0 to
            // count-1.
            for (int i = parser.NumberOfBranches, j = 0; j < i; j++)
            {
                IHBranch br = parser.GetBranch(j);
                WriteOneBranchOrLoop(br);
                InteropLibrary.ReleaseComObject(br);
            }
        }

        private void WriteLoops()
        {
            for (int i = parser.NumberOfLoops,j = 0; j < i; j++)
            {
                IHBranch br = parser.GetLoop(j);
                WriteOneBranchOrLoop(br);
                InteropLibrary.ReleaseComObject(br);
            }
        }

        /// <summary>
        /// Per branch or loop layout: two bool flags of one byte each, then the node list, then the
        /// edge list.
        /// </summary>
        private void WriteOneBranchOrLoop(IHBranch br)
        {
            writer.Write(br.IsStorageOutletBranch);
            writer.Write(br.IsSingleStorageNodeBranch);
            WriteNodesInBranch(br);
            WriteEdgesInBranch(br);
        }

        private void WriteNodesInBranch(IHBranch br)
        {
            int branchNumber = br.BranchNumber;
            int numberOfNodes = br.NumberOfNodes;
            writer.Write(numberOfNodes);
            for (int i = 0; i < numberOfNodes; i++)
            {
                int nodeId = br.GetNodeID(i);
                // The position is narrowed from double to a 4-byte float, so precision beyond
                // about seven significant digits is lost.
                float downstreamSectionPosition = (float)parser.GetNodeDownStreamSectionPosition(nodeId);
                writer.Write(nodeId);
                writer.Write(downstreamSectionPosition);
            }
        }

        private void WriteEdgesInBranch(IHBranch br)
        {
            int numberOfEdges = br.NumberOfEdges;
            writer.Write(numberOfEdges);
            for (int i = 0; i < numberOfEdges; i++)
            {
                int edgeId = br.GetEdgeID(i);
                // For each edge, only its two section positions and the direction flag are
                // written; the edge ID itself is not.
                float startPosition = (float)parser.GetFirstSectionPosition(edgeId);
                float endPosition = (float)parser.GetSecondSectionPosition(edgeId);
                writer.Write(startPosition);
                writer.Write(endPosition);

                bool parserDirectionSameAsUI = parser.GetParserDirectionSameAsUI(edgeId);
                writer.Write(parserDirectionSameAsUI);
            }
        }

        private void WriteGutters()
        {
            int numberOfGutters = parser.NumberOfGutters;
            writer.Write(numberOfGutters);
            for (int i = 0; i < numberOfGutters;i++)
            {
                // Both the gutter's ID and its direction flag are taken from the same position i
                // in the parser's gutter list.
                int gutterId = parser.GetGutterLinkID(i);
                bool parserDirectionSameAsUI = parser.GetGutterDirectionSameAsUI(i);
                writer.Write(gutterId);
                writer.Write(parserDirectionSameAsUI);
            }
        }

    }
}
