/*
 * Reads a simulation result file through one FileStream and one BinaryReader that Open creates.
 * The file parts (header, footer, dynamic results, statistics, mapper and summary) are each built
 * on first use of their property, all read from that same stream, and are disposed by Close. The
 * version number in the header decides which statistics, link-result and node-result classes are
 * built. An element ID map built from the file tells which node and link IDs have results. Open
 * must come before any property that reads the file, and Close or Dispose releases the stream and
 * the parts.
 */
using System;
using System.IO;
using Syrofen.Support.Library;



namespace Syrofen.Calculations.Dynamic.OutputReader
{
    public class DWOutputReader : IDisposable
    {
        #region Private Variables
        private DWHeader header;
        private DWFooter footer;
        private DWDynamicResults dynamicResults;
        private DWStatistics statistics;
        private DWMapper mapper;
        private ElementIDIndexMap elementIDIndexMap;
        private DWSummary summary;
        private DWLinkResults linkResults;
        private DWNodeResults nodeResults;
        private string fileName;
        private FileStream fileStream;
        private BinaryReader binaryReader;
        #endregion

        #region Constructor
        public DWOutputReader()
        {
        }
        #endregion

        //*****************************************************************************************
        //Methods
        //*****************************************************************************************
        public void Open(string fileName)
        {
            this.fileName = fileName;
            // Parts of an earlier file were disposed when it was closed; they are dropped here so
            // that the getters build new ones on the new stream.
            header = null;
            footer = null;
            dynamicResults = null;
            statistics = null;
            mapper = null;
            summary = null;

            // FileShare.Read lets others open the file for reading while it is open here, but not
            // for writing.
            fileStream = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            // The BinaryReader wraps the same stream, so a Seek on FileStream sets where its next
            // read starts.
            binaryReader = new BinaryReader(fileStream);
        }

        public bool IsOpen()
        {
            return fileStream != null;
        }

        public void Close()
        {
            // Each part is tested through its field, not its property, because the getters would
            // build a part that does not exist yet just so it could be disposed.
            if (header != null) Header.Dispose();
            if (footer != null) Footer.Dispose();
            if (dynamicResults != null) DynamicResults.Dispose();
            if (statistics != null) Statistics.Dispose();
            if (mapper != null) Mapper.Dispose();
            if (summary != null) Summary.Dispose();
            // The order in which we close BinaryReader and FileStream is important!
            if (BinaryReader != null)
            {
                BinaryReader.Close(); // Closes fileStream as well
                binaryReader = null;
            }
            // After BinaryReader.Close the stream is already closed, and closing it again does
            // nothing. The check still runs so that fileStream is set to null, which makes IsOpen
            // return false.
            if (FileStream != null)
            {
                FileStream.Close();
                fileStream = null;
            }
        }

        public bool IsNodeValid(int nodeId)
        {
            // A node ID is valid if it has a section index or a pump index. The first call builds
            // the map by reading the file, and links are checked the same way through the
            // first-section and gutter maps.
            if (ElementIDIndexMap.NodeIdSectionIndexMap.Contains(nodeId)) return true;
            if (ElementIDIndexMap.PumpIdPumpIndexMap.Contains(nodeId)) return true;
            return false;
        }

        public bool IsLinkValid(int linkId)
        {
            if (ElementIDIndexMap.LinkIdFirstSectionIndexMap.Contains(linkId)) return true;
            if (ElementIDIndexMap.GutterIdGutterIndexMap.Contains(linkId)) return true;
            return false;
        }

        //*****************************************************************************************
        // Public Properties
        //*****************************************************************************************

        // Header is our entry point.
        public DWHeader Header
        {
            get
            {
                if (header == null)
                {
                    // An unknown version is only traced; the header is still cached and returned.
                    // It is IsResultValid that treats such a version as invalid.
                    header = new DWHeader(FileStream, this);
                    if (!VerifyLegalVersionNumber(header.Version))
                        TraceLibrary.WriteLine(HmTraceLevel.Release, "Unknown result file version: " + header.Version);
                }
                return header;
            }
        }

        // The footer contains the result status.
        public DWFooter Footer
        {
            get
            {
                if (footer == null) footer = new DWFooter(FileStream, this);
                return footer;
            }
        }

        public DWDynamicResults DynamicResults
        {
            get
            {
                if (dynamicResults == null) dynamicResults = new DWDynamicResults(FileStream, this);
                return dynamicResults;
            }
        }

        public DWStatistics Statistics
        {
            get
            {
                if (statistics == null)
                    switch (Header.Version)
                    {
                        case 101:
                            statistics = new DWStatistics(FileStream, this);
                            break;
                        case 102:
                        case 104:
                        case 105:
                        case 106:
                        case 107:
                        case 108:
                        case 109:
                            statistics = new DWStatisticsV102(FileStream, this);
                            break;
                    }
                return statistics;
            }
        }

        public DWMapper Mapper
        {
            get
            {
                if (mapper == null) mapper = new DWMapper(FileStream, this);
                return mapper;
            }
        }

        public DWSummary Summary
        {
            get
            {
                if (summary == null) summary = new DWSummary(FileStream, this);
                return summary;
            }
        }

        public ElementIDIndexMap ElementIDIndexMap
        {
            get
            {
                if (elementIDIndexMap == null)
                {
                    // The map is built once from this reader's file. The setter can put in a map
                    // built elsewhere, and the getter then returns that map without reading the
                    // file.
                    elementIDIndexMap = new ElementIDIndexMap();
                    elementIDIndexMap.CreateMapFromOutputFile(this);
                }
                return elementIDIndexMap;
            }
            set { elementIDIndexMap = value; }
        }

        public DWLinkResults LinkResults
        {
            get
            {
                // The version choice is the same as for Statistics, and an unlisted version again
                // gives null. These classes take only the reader, not the stream.
                if (linkResults == null)
                    switch (Header.Version)
                    {
                        case 101:
                            linkResults = new DWLinkResults(this);
                            break;
                        case 102:
                        case 104:
                        case 105:
                        case 106:
                        case 107:
                        case 108:
                        case 109:
                            linkResults = new DWLinkResults102(this);
                            break;
                    }
                return linkResults;
            }
        }

        public DWNodeResults NodeResults
        {
            get
            {
                if (nodeResults == null)
                    switch (Header.Version)
                    {
                        case 101:
                            nodeResults = new DWNodeResults(this);
                            break;
                        case 102:
                        case 104:
                        case 105:
                        case 106:
                        case 107:
                        case 108:
                        case 109:
                            nodeResults = new DWNodeResults102(this);
                            break;
                    }
                return nodeResults;
            }
        }


        public bool IsResultValid
        {
            get
            {
                // The checks run in order, so a missing stream or a 0-byte file is invalid before
                // any header is read. An unknown version is invalid before the footer is read, and
                // only then does the footer decide.
                if (fileStream == null || FileStream.Length == 0) return false;
                if (!VerifyLegalVersionNumber(Header.Version)) return false;
                return Footer.IsResultValid;
            }
        }

        public bool HasEngineMemoryError
        {
            get
            {
                // An empty file counts as an engine memory error. FileStream has no null check
                // here, so the file must be open.
                if (FileStream.Length == 0) return true;
                return false;
            }
        }

        public bool IsCalculationCanceled
        {
            get
            {
                return Footer.IsCalculationCanceled;
            }
        }

        public Int32 LastIntNumber
        {
            get
            {
                // The last four bytes of the file hold one Int32, which BinaryReader reads
                // little-endian; for a 1,000-byte file the read starts at offset 996.
                long offset = FileStream.Length - 4;
                FileStream.Seek(offset, SeekOrigin.Begin);
                BinaryReader reader = new BinaryReader(FileStream, new System.Text.UTF8Encoding(), true);
                // The read leaves the shared stream at the end of the file. DWStatistics seeks
                // before each of its reads, so this does not affect it.
                Int32 value = reader.ReadInt32();
                // This reader leaves the shared FileStream open, so other parts can still read
                // after this property is used.
                reader.Close();
                return value;
            }
        }

        public string FileName { get { return fileName; } }
        internal FileStream FileStream { get { return fileStream; } }
        internal BinaryReader BinaryReader { get { return binaryReader; } }

        //*****************************************************************************************
        //Private Helper Methods
        //*****************************************************************************************

        //This method verifies that the passed-in version is one of the valid (known) version numbers
        private bool VerifyLegalVersionNumber(Int32 version)
        {
            // A version is legal when it equals the integer value of any DWFileVersions member.
            // All members are walked on each call.
            foreach (DWFileVersions value in Enum.GetValues(typeof(DWFileVersions)))
                if (version == (int)value) return true;
            return false;
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Dispose only calls Close, so a using block closes both the stream and the parts.
            Close();
        }

        #endregion
    }
}
