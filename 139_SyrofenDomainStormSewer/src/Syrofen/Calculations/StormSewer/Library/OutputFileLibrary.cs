using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.StormSewer.Library
{
    /// <summary>
    /// Generates file names for all output files necessary for the Stormwater Management Model Engine.
    /// </summary>
    public static class OutputFileLibrary
    {

        /// <summary>
        /// The pond maker ID takes the place of the scenario ID, giving path_dataset_pondmaker.pmk.
        /// </summary>
        public static string PondMakerFilename(IDomainDataSet domainDataSet, int pondMakerID)

        {
            return GetFileName(domainDataSet, pondMakerID, "pmk");

        }



        /// <summary>
        /// Returns the file name of the hydrograph file for the given domain data set and scenario ID.
        /// </summary>
        /// <param name="domainDataSet">Domain data set to use.</param>
        /// <param name="scenarioID">Scenario ID to use.</param>
        /// <returns>Hydrograph file name including full path.</returns>
        public static string HydrographFileName(IDomainDataSet domainDataSet, int scenarioID)
        {
            return GetFileName(domainDataSet, scenarioID, "hyg");
        }



        /// <summary>
        /// Gets the output file name for storage/treatment structures
        /// </summary>
        /// <param name="domainDataSet">Domain data set to use.</param>
        /// <param name="scenarioID">Scenario ID to use.</param>
        /// <param name="elementID">Element id to use.</param>
        /// <returns>Pond route file name including full path.</returns>
        public static string PondRouteFilename(IDomainDataSet domainDataSet, int scenarioID, int elementID)
        {
            // This overload fills the data set slot with the scenario ID and the scenario slot
            // with the element ID. The name is therefore path_scenario_element.prt and carries no
            // data set ID.
            return GetFileName(GetProjectFileName(domainDataSet), scenarioID, elementID, "prt");
        }



        /// <summary>
        /// Returns the file name of the element pond volume file for the given domain data set, 
        /// scenario ID, and element ID.
        /// </summary>
        /// <param name="domainDataSet">Domain data set to use.</param>
        /// <param name="scenarioID">Scenario ID to use.</param>
        /// <param name="elementID">Element id to use.</param>
        /// <returns>Element file name including full path.</returns>
        public static string PondVolumeFilename(IDomainDataSet domainDataSet, int scenarioID, int elementID)
        {
            // Built like the pond route file, as path_scenario_element.vol, with no data set ID.
            return GetFileName(GetProjectFileName(domainDataSet), scenarioID, elementID, "vol");
        }



        /// <summary>
        /// Returns the file name of the running equation table file for the given domain 
        /// data set and scenario ID.
        /// </summary>
        /// <param name="domainDataSet">Domain data set to use.</param>
        /// <param name="scenarioID">Scenario ID to use.</param>
        /// <returns>Running equation table file name including full path.</returns>
        public static string EQTFileName(IDomainDataSet domainDataSet, int scenarioID)
        {
            return GetFileName(domainDataSet, scenarioID, "eqt");
        }


        /// <summary>
        /// Returns the file name of the culvert running equation table file for the given domain 
        /// data set and scenario ID.
        /// </summary>
        /// <param name="domainDataSet">Domain data set to use.</param>
        /// <param name="scenarioID">Scenario ID to use.</param>
        /// <returns>Running equation table file name including full path.</returns>
        public static string CulvertEQTFilename(IDomainDataSet domainDataSet, int scenarioID)
        {
            return GetFileName(domainDataSet, scenarioID, "cul");
        }


        /// <summary>
        /// Returns the file name of the result file for the given domain data set and scenario ID.
        /// </summary>
        /// <param name="domainDataSet">Domain data set to use.</param>
        /// <param name="scenarioID">Scenario ID to use.</param>
        /// <returns>Result file name including full path.</returns>
        public static string ResultFileName(IDomainDataSet domainDataSet, int scenarioID)
        {
            return GetFileName(domainDataSet, scenarioID, "out");
        }



        /// <summary>
        /// Returns the file name of the input file for the given domain data set and 
        /// scneario ID.
        /// </summary>
        /// <param name="domainDataSet">Domain data set to use.</param>
        /// <param name="scenarioID">Scenario ID to use.</param>
        /// <returns>Input file name including full path.</returns>
        public static string InputFileName(IDomainDataSet domainDataSet, int scenarioID)
        {
            // Goes through the ASCII-safe path because the engine itself opens this file.
            return GetAnsiFileName(domainDataSet, scenarioID, "inp");
        }



        /// <summary>
        /// Returns the file name of the SWMM result file for the given domain data set and scenario ID.
        /// </summary>
        /// <param name="domainDataSet">Domain data set to use.</param>
        /// <param name="scenarioID">Scenario ID to use.</param>
        /// <returns>Result file name including full path.</returns>
        public static string SwmmResultFileName(IDomainDataSet domainDataSet, int scenarioID)
        {
            // Goes through the ASCII-safe path, as the input file does. The engine writes this
            // file, while the "out" result file keeps the plain project name.
            return GetAnsiFileName(domainDataSet, scenarioID, "swm");
        }



        /// <summary>
        /// Returns the file name of the report file for the given domain data set and scenario ID.
        /// </summary>
        /// <param name="domainDataSet">Domain data set to use.</param>
        /// <param name="scenarioID">Scenario ID to use.</param>
        /// <returns>Report file name including full path.</returns>
        public static string ReportFileName(IDomainDataSet domainDataSet, int scenarioID)
        {
            // Goes through the ASCII-safe path. The overload below with a string base uses the
            // given name unchanged and does no hashing.
            return GetAnsiFileName(domainDataSet, scenarioID, "txt");
        }

        /// <summary>
        /// Returns the file name of the report file for the given file name and scenario ID.
        /// </summary>
        /// <param name="filename">Base name to use.</param>
        /// <param name="domainDataSetID">Domain Data Set to use</param>
        /// <param name="scenarioID">Scenario to use</param>
        /// <returns>Report file name including full path.</returns>
        public static string ReportFileName(string filename, int domainDataSetID, int scenarioID)
        {
            // The caller supplies the base name, so no project lookup or non-ASCII replacement
            // happens here.
            return GetFileName(filename, domainDataSetID, scenarioID, "txt");
        }



        /// <summary>
        /// Returns the file name of the index map for the given domain data set and scenario ID.
        /// </summary>
        /// <param name="domainDataSet">Domain data set to use.</param>
        /// <param name="scenarioID">Scenario ID to use.</param>
        /// <returns>Index map file name including full path.</returns>
        public static string MapIndexFileName(IDomainDataSet domainDataSet, int scenarioID)
        {
            return GetFileName(domainDataSet, scenarioID, "map");
        }




        /// <summary>
        /// Every name built here carries the full project path, the data set ID and the scenario
        /// ID. Only the extension tells the files apart, so each kind of file needs its own
        /// extension.
        /// </summary>
        public static string GetFileName(IDomainDataSet domainDataSet, int scenarioID, string extension)
        {
            return GetFileName(GetProjectFileName(domainDataSet), domainDataSet.Id, scenarioID, extension);
        }

        /// <summary>
        /// Joins base, data set ID, scenario ID and extension with underscores, so
        /// "C:\p\site.stsw", 3, 7 and "out" give "C:\p\site.stsw_3_7.out". The base keeps its own
        /// extension and the new extension is appended after it. Invariant culture keeps the digits
        /// and any minus sign the same on every machine locale.
        /// </summary>
        public static string GetFileName(string filename, int domainDataSetID, int scenarioID, string extension)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}.{3}", filename, domainDataSetID, scenarioID, extension);
        }

        /// <summary>
        /// Gets the LID file name
        /// </summary>
        /// <param name="domainDataSet">Domain data set to use.</param>
        /// <param name="scenarioID">Scenario ID to use.</param>
        /// <returns>LID file name including full path.</returns>
        public static string GetLIDFilename(IDomainDataSet domainDataSet, int scenarioID)
        {
            return GetFileName(GetProjectFileName(domainDataSet), domainDataSet.Id, scenarioID, "lout");
        }

        public static string GetSWMMLIDFilename(IDomainDataSet domainDataSet, int scenarioID, int lidID)
        {
            // Built as path_scenario_lid.lid with no data set ID. This differs from the "lout"
            // name above, which carries the data set ID.
            return GetFileName(GetProjectFileName(domainDataSet), scenarioID, lidID, "lid");
        }
        /// <summary>
        /// Returns the file name of the Tap result file for the given domain data set and scenario ID.
        /// </summary>
        /// <param name="domainDataSet">Domain data set to use.</param>
        /// <param name="scenarioID">Scenario ID to use.</param>
        /// <returns>Tap results file name including full path.</returns>
        public static string TapResultsFileName(IDomainDataSet domainDataSet, int scenarioID)
        {
            return GetFileName(domainDataSet, scenarioID, "tap");
        }

        /// <summary>
        /// Returns the file name of the conduit cover output file for the given domain data set and scenario ID.
        /// </summary>
        /// <param name="domainDataSet">Domain data set to use.</param>
        /// <param name="scenarioID">Scenario ID to use.</param>
        /// <returns>Conduit cover file name including full path.</returns>
        public static string ConduitCoverFileName(IDomainDataSet domainDataSet, int scenarioID)
        {
            return GetFileName(domainDataSet, scenarioID, "cov");
        }

        /// <summary>
        /// Builds a name the simulation engine can read. For "C:\p\site.stsw.sqlite" the name
        /// without its last extension is "site.stsw", ".stsw" sits at index 4 and the stripped name
        /// is "site". With no ".stsw" in the name the stripped name is empty, so nothing is hashed
        /// and the full project path is used as it stands. When "site" holds non-ASCII characters,
        /// each occurrence of it in the full path is replaced by its hash code. The hash can be
        /// negative, so its minus sign becomes '!'.
        /// </summary>
        public static string GetAnsiFileName(IDomainDataSet dataSet, int scenID, string ext)
        {
            //break the filename up, assuming it is one of the .stsw files

            String filename = GetProjectFileName(dataSet);

            //Remove the last extension.
            String shortFilename = Path.GetFileNameWithoutExtension(filename);

            //Find the position of any .stsw extension.
            int index = shortFilename.IndexOf(".stsw");

            // If there was no .stsw in this filename, nothing is stripped
            // Else, the filename is the first part of the shortened filename
            String strippedFilename = index < 0 ? "" : shortFilename.Substring(0, index);

            String dirpath = Path.GetDirectoryName(filename);

            //Replace names SWMM cannot read with a hash of the name

            if (strippedFilename.ContainsUnicodeExclusiveCharacters())
                filename = filename.Replace(strippedFilename, strippedFilename.GetHashCode().ToString().Replace('-', '!'));


            //make a file name from the base full path name.
            return GetFileName(filename, dataSet.Id, scenID, ext);
        }

        /// <summary>
        /// ASCII encoding turns every character outside ASCII into '?', so a '?' after the round
        /// trip marks such a character. A name that already holds a literal '?' also returns true.
        /// An empty string returns false.
        /// </summary>
        public static bool ContainsUnicodeExclusiveCharacters(this String fileName)
        {
            return System.Text.Encoding.ASCII.GetString(System.Text.Encoding.ASCII.GetBytes(fileName)).Contains("?");
        }

        /// <summary>
        /// Retrieves the full path name for the project file that is open in the 
        /// specified domain data set. 
        /// </summary>
        /// <param name="domainDataSet">Domain data set that contains the project file of interest.</param>
        /// <returns>Project file for specified domain data set.</returns>
        public static string GetProjectFileName(IDomainDataSet domainDataSet)
        {
            IDataSourceConnection dataSource = (IDataSourceConnection)domainDataSet.DomainDataSetManager.DataSource;
            // Throws InvalidCastException if the manager's data source is not an
            // IDataSourceConnection. The database name is the base of every file name in this
            // class.
            string filename = (string)dataSource.GetConnectionProperty(ConnectionProperty.FileName);

            // HACK: If SQL Server dB, cut off any 'extensions' to normalize
            if ((ConnectionType)dataSource.GetConnectionProperty(ConnectionProperty.ConnectionType) == ConnectionType.SqlServerDirect)
            {
                // For direct SQL Server connections the database extension is cut off. This lets
                // the same database always give the same base name.
                filename = ConnectionPropertyHelper.GetFileNameWithNoDatabaseExtension(filename, ConnectionType.SqlServerDirect);
            }

            return filename;
        }
    }
}
