using System;
using System.IO;
using System.Xml.Serialization;

namespace Bentley.Map.Mobile.Shared
{
    public class PublishParams
    {
        /// <summary>
        /// Starts as an empty string, not null, so the getter returns "" until a value is set.
        /// </summary>
        private string m_outIModelFilePath = "";

        /// <summary>
        /// Defaults: compressed output, references merged, cell Z offsetting on, no minimum
        /// full-text search length, and an empty project Guid.
        /// </summary>
        public PublishParams()
        {
            InputFilePath = null;
            OutDgnDbFilePath = null;
            Description = "Published by Bentley Map Mobile Publisher";
            EmbedDirectory = null;
            FontPaths = null;
            Mode = "Desktop";
            ParseError = null;
            Compress = true;
            Debug = false;
            MergeReferences = true;
            ConfigFile = Constants.CONFIG_FILE;
            MinFTSLength = 0;
            OffsetCellZValues = true;
            PublishToConnect = false;
            ProjectGuid = Guid.Empty;
        }

        /// <summary>The file that contains the map data to be processed.</summary>
        public string InputFilePath { get; set; }

        /// <summary>The name and path to give the output database of this publishing session.</summary>
        public string OutDgnDbFilePath { get; set; }

        /// <summary>The path where the output database of this publishing session will be placed.</summary>
        public string OutDirectory { get; set; }

        /// <summary>
        /// Under deprecation: The code path supporting this property will be removed.
        /// </summary>
        public string OutIModelFilePath
        {
            get { return m_outIModelFilePath; }
            // Setting this overwrites OutDirectory and OutDgnDbFilePath, so set it before any
            // explicit values for those two, e.g. "C:\out\a.imodel" gives "C:\out" and
            // "C:\out\a.idgndb".
            set
            {
                m_outIModelFilePath = value;
                OutDirectory = Path.GetDirectoryName(value);
                // A null or root-only value gives a null directory, which CombinePaths rejects
                // with ArgumentNullException.
                OutDgnDbFilePath = Utilities.CombinePaths(Path.GetDirectoryName(value), Path.GetFileNameWithoutExtension(value) + Constants.DATABASE_EXTENSION);
            }
        }

        /// <summary>Sets or gets the directory in which embedded fonts may be found in the supporting data directory.</summary>
        public string EmbedDirectory { get; set; }

        /// <summary>Description of the profile being published.</summary>
        public string Description { get; set; }

        public string FontPaths { get; set; }

        public string Mode { get; set; }

        /// <summary>Indicates any exception encountered while parsing a provided publishing configuration.</summary>
        public string ParseError { get; set; }

        /// <summary>Name of the publishing configuration file.  This file is expected to be found in the data directory of the session.</summary>
        public string ConfigFile { get; set; }

        /// <summary>If true, the output database is compressed to a IMODEL file for upload and distribution.</summary>
        public bool Compress { get; set; }

        /// <summary>Turns on publishing debugging diagnostics.</summary>
        public bool Debug { get; set; }

        /// <summary>If true, models attached as references will be merged into the target DGN.</summary>
        public bool MergeReferences { get; set; }

        /// <summary>Indicates the minimum length of a text literal that will to the target full text search index. Zero and all positive numbers are legal.</summary>
        public int MinFTSLength { get; set; }

        /// <summary>When <c>true</c>, the Z values of all cells is offset by the geodetic height of the cell in its TCB. Defaults to <c>true</c>.</summary>
        public bool OffsetCellZValues { get; set; }

        /// <summary>If true, publish the project to Connect after it has been posted to the local file system.</summary>
        public bool PublishToConnect { get; set; }
       
        /// <summary>Published project Guid. This is optional. If empty, the Guid of published project will be returned by publisher. The default is Guid.Empty.</summary>
        public Guid ProjectGuid { get; set; }
    }
}
