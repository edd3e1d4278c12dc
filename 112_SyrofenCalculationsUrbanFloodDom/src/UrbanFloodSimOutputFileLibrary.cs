/*
 * Builds the paths of the Urban Flood simulator's input and result files. Most names append a
 * fixed extension from UrbanFloodFileTypes to a base path with a dot. The map file goes one folder
 * above that base and is named after the data source file. HDF5 names join the data source folder,
 * the fixed simulator name, a type word and the data set and scenario IDs.
 */
using System.IO;

using Syrofen.Domain;

namespace Syrofen.Calculations.UrbanFlood.Domain
{
    /**<summary>
     * These are the input and output file types in the Urban Flood Simulator. Simulator
     * always returns files set to the results directory.
     *
     * This utility contains all the different file names and extensions used in the 
     * UFSim optimization code.
     * 
     *</summary>
     */
    public struct UrbanFloodFileTypes
    {
        /// <summary>
        /// Extensions are stored without the leading dot, which the formatters add; compound ones
        /// such as stsw.inp give names like model.stsw.inp.
        /// </summary>
        public const string INP = "inp";
        public const string STSW_INP = "stsw.inp";
        public const string SWM = "swm";
        public const string SW2 = "sw2";
        public const string MAP = "map";
        public const string STSW_MAP = "stsw.map";
        public const string RPT = "rpt";
        public const string HDF = "hdf5";
    }

    public static class UrbanFloodSimOutputFileLibrary
    {
        /// <summary>
        /// The first parameter serves as a base path, not a file name: UrbanFloodNumericalEngine
        /// passes its result directory, so C:\w\res\model becomes C:\w\res\model.swm.
        /// </summary>
        public static string SWMResultFileName(string stormwaterDatFileName, IDomainDataSet domainDataSet, int scenarioID)
        {
            return GetFileNameWithExt(stormwaterDatFileName, domainDataSet.Id, scenarioID, UrbanFloodFileTypes.SWM);
        }

        public static string SW2ResultFileName(string stormwaterDatFileName, IDomainDataSet domainDataSet, int scenarioID)
        {
            return GetFileNameWithExt(stormwaterDatFileName, domainDataSet.Id, scenarioID, UrbanFloodFileTypes.SW2);
        }

        public static string MapResultFileName(string stormwaterDatFileName, IDomainDataSet domainDataSet, int scenarioID)
        {
            // Unlike the others, this places the file one level above the base path and names it
            // after the data source file.
            return GetSTSWFileNameWithExtWithStormwaterDir(stormwaterDatFileName, domainDataSet, UrbanFloodFileTypes.STSW_MAP);
        }

        public static string RunoffHDFResultFileName(IDomainDataSet domainDataSet, int scenarioID)
        { 
            // Example: a data source in C:\w with data set ID 3 and scenario 7 gives
            // C:\w\Stormwater_1_Runoff_3_7.hdf5.
            return GetHDFFileNameWithExt(GetProjectFileName(domainDataSet), "Runoff", domainDataSet.Id, scenarioID, UrbanFloodFileTypes.HDF); 
        }

        public static string StormwaterHDFResultFileName(IDomainDataSet domainDataSet, int scenarioID){
            return GetHDFFileNameWithExt(GetProjectFileName(domainDataSet), "Stormwater", domainDataSet.Id, scenarioID, UrbanFloodFileTypes.HDF);
        }

        public static string BasinHDFResultFileName(IDomainDataSet domainDataSet, int scenarioID){
            return GetHDFFileNameWithExt(GetProjectFileName(domainDataSet), "Basin", domainDataSet.Id, scenarioID, UrbanFloodFileTypes.HDF);
        }

        public static string InpResultFileName(string stormwaterDatFileName, IDomainDataSet domainDataSet, int scenarioID)
        { 
            return GetFileNameWithExt(stormwaterDatFileName, domainDataSet.Id, scenarioID, UrbanFloodFileTypes.STSW_INP); 
        }

        public static string RptResultFileName(string stormwaterDatFileName, IDomainDataSet domainDataSet, int scenarioID)
        { 
            return GetFileNameWithExt(stormwaterDatFileName, domainDataSet.Id, scenarioID, UrbanFloodFileTypes.RPT);
        }


        /// <summary>
        /// Urban Flood Sim has to create their own map file because the
        /// file name is hardcoded to
        /// ='Workgroup\Name\Stormwater_1\Name.stsw.map'
        /// </summary>
        /// <param name="stormwaterDatFileName"></param>
        /// <param name="domainDataSet"></param>
        /// <param name="fileExtension"></param>
        /// <returns></returns>
        private static string GetSTSWFileNameWithExtWithStormwaterDir(string stormwaterDatFileName, IDomainDataSet domainDataSet, string fileExtension)
        {
            // The model name comes from the data source connection's file name, not from
            // stormwaterDatFileName.
            IDataSourceConnection datasourceConn = (IDataSourceConnection)domainDataSet.DomainDataSetManager.DataSource;

            string filename = (string)datasourceConn.GetConnectionProperty(ConnectionProperty.FileName);

            // Parent of the base path's folder: for C:\w\res\model this resolves to C:\w\.
            string anotherResultDir = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(stormwaterDatFileName), @"..\"));

            // Name of the model
            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(filename);
            // Each call strips one more extension, four in all counting the first, so
            // Plan.stsw.sqlite becomes Plan, while a name with more dots keeps the rest.
            fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileNameWithoutExtension);
            fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileNameWithoutExtension);
            fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileNameWithoutExtension);

            // Create file name with the given extension.
            string newFileName = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "{0}.{1}", fileNameWithoutExtension, fileExtension);

            return Path.Combine(anotherResultDir, newFileName);
        }


        #region Helpers
        /// <summary>
        /// Joins filename and extension with a dot; for example C:\w\res\model and rpt give
        /// C:\w\res\model.rpt.
        /// </summary>
        public static string GetFileNameWithExt(string filename, int domainDataSetID, int scenarioID, string fileExtension){
            return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "{0}.{1}", filename, fileExtension);
        }

        /// <summary>
        /// Gets the file name with less dots...
        /// </summary>
        /// <param name="swrgProjectFileName"></param>
        /// <param name="hdfTypeName"></param>
        /// <param name="domainDataSetID"></param>
        /// <param name="scenarioID"></param>
        /// <param name="fileExtension"></param>
        /// <returns></returns>
        private static string GetHDFFileNameWithExt(string swrgProjectFileName, string hdfTypeName, int domainDataSetID, int scenarioID, string fileExtension)
        {
            // Example: base C:\w\Stormwater_1, type Basin and IDs 3 and 7 give
            // C:\w\Stormwater_1_Basin_3_7.hdf5.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "{0}_{1}_{2}_{3}.{4}", swrgProjectFileName, hdfTypeName, domainDataSetID, scenarioID, fileExtension);
        }


        /// <summary>
        /// Returns the data source file's folder joined with the fixed simulator name; the
        /// extension stripping leaves Stormwater_1 unchanged because it has no dot.
        /// </summary>
        private static string GetProjectFileName(IDomainDataSet domainDataSet)
        {
            IDataSourceConnection datasourceConn = (IDataSourceConnection)domainDataSet.DomainDataSetManager.DataSource;

            string filePath = (string)datasourceConn.GetConnectionProperty(ConnectionProperty.FileName);

            string directory = Path.GetDirectoryName(filePath);

            //This name is hard coded like this in the sim.
            string filename = UrbanFloodSimOutputFileLibrary.GetResultFileNameWithoutExtension();


            // Name of the model
            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(filename);
            fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileNameWithoutExtension);
            fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileNameWithoutExtension);
            fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileNameWithoutExtension);

            return Path.Combine(directory, fileNameWithoutExtension);
        }
        #endregion
        /// <summary>
        /// Always the same name in the simulator...
        /// </summary>
        /// <returns></returns>
        public static string GetResultFileNameWithoutExtension()
        {
            return "Stormwater_1";
        }
    }
}
