/*
 * Holds the settings for one publishing run: tool location, font paths, compression and debug
 * flags, input and output files, a database property name and a coordinate system name. All of
 * these are fixed at construction. Only CoordinateUorScale can be changed afterwards. The shorter
 * constructor passes an empty coordinate system name.
 */
namespace Syrofen.Domain.DataExchange.IModel.MapMobile.PublishAPI
{
using System.IO;

    public class PublishingInfo
    {
        /// <summary>
        /// Has no leading dot. Path.ChangeExtension adds one, giving "map.imodel" from "map.dgn",
        /// while PathLibrary.ChangeFileExtension appends its argument as given.
        /// </summary>
        public const string ZIPPED_DATABASE_EXTENSION = "imodel";

        public PublishingInfo(string consoleAppLocation, string fontPaths, bool compress, bool debug, string input, string output, string databasePropertyName)
            : this(consoleAppLocation, fontPaths, compress, debug, input, output, databasePropertyName, string.Empty)
        {
        }

        public PublishingInfo(string consoleAppLocation, string fontPaths, bool compress, bool debug , string input, string output, string databasePropertyName, string coordinateSystemName)
        {
            ConsoleApplicationPath = consoleAppLocation;
            this.Compress = compress;
            this.Debug = debug;
            FontPaths = fontPaths;
            this.InputFile = input;
            // Starts as the input path; nothing in this class changes it afterwards.
            IntermediateFile = InputFile;
            this.OutputFile = output;
            DatabasePropertyName = databasePropertyName;
            CoordinateSystemName = coordinateSystemName;
        }

        public bool Compress { get; private set; }
        public string FontPaths { get; private set; }
        public bool Debug { get; private set; }
        public string ConsoleApplicationPath { get; private set; }
        public string InputFile { get; private set; }
        public string OutputFile { get; private set; }
        public string IntermediateFile { get; private set; }
        public string DatabasePropertyName { get; private set; }
        public string CoordinateSystemName { get; private set; }
        /// <summary>
        /// Neither constructor sets this, so it is 0 until assigned.
        /// </summary>
        public double CoordinateUorScale { get; set; }

        private string GetOutputFilename()
        {
            return Path.ChangeExtension(InputFile, ZIPPED_DATABASE_EXTENSION );
        }

    }
}
