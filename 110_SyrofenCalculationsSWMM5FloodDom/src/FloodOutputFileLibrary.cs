/*
 * Builds result file paths for a flood run. Each public method takes the folder of the data
 * source's connection file name, adds the fixed base name "Stormwater_1" and appends one extension
 * from SwmmFloodFileTypes. For example, a connection file in folder D gives D combined with
 * "Stormwater_1", so SWMResultFileName returns that path plus ".swm".
 */
using Syrofen.Domain;
using System;
using System.Globalization;
using System.IO;

namespace Syrofen.Calculations.SWMM5.Flood.Domain
{
    public static class FloodOutputFileLibrary
    {
        public static string SWMResultFileName(IDomainDataSet domainDataSet)
        {
            string fileName = GetProjectFileName(domainDataSet);
            return GetFileNameWithExt(fileName, SwmmFloodFileTypes.SWM);
        }

        public static string SW2ResultFileName(IDomainDataSet domainDataSet)
        {
            string fileName = GetProjectFileName(domainDataSet);
            return GetFileNameWithExt(fileName, SwmmFloodFileTypes.SW2);
        }

        public static string MapResultFileName(IDomainDataSet domainDataSet)
        {
            string fileName = GetProjectFileName(domainDataSet);
            return GetFileNameWithExt(fileName, SwmmFloodFileTypes.MAP);
        }

        public static string HDFResultFileName(IDomainDataSet domainDataSet)
        {
            string fileName = GetProjectFileName(domainDataSet);
            return GetFileNameWithExt(fileName, SwmmFloodFileTypes.HDF);
        }

        public static string InpResultFileName(IDomainDataSet domainDataSet)
        {
            string fileName = GetProjectFileName(domainDataSet);
            return GetFileNameWithExt(fileName, SwmmFloodFileTypes.INP);
        }

        private static string GetFileNameWithExt(string filename, string fileExtension)
        {
            // The dot is added here, so the constants hold bare extensions. The invariant culture
            // keeps the format independent of the user's locale.
            return String.Format(CultureInfo.InvariantCulture, "{0}.{1}",
                           filename, fileExtension);
        }

        private static string GetProjectFileName(IDomainDataSet domainDataSet)
        {
            // The cast throws InvalidCastException if the manager's data source does not implement
            // IDataSourceConnection.
            IDataSourceConnection dataSource = (IDataSourceConnection)domainDataSet.DomainDataSetManager.DataSource;
            string hsmFileName = (string)dataSource.GetConnectionProperty(ConnectionProperty.FileName);
            // If the connection file name is null, GetDirectoryName returns null and Path.Combine
            // below throws ArgumentNullException.
            string folderPath = Path.GetDirectoryName(hsmFileName);
            string fileName = Path.GetFileName(hsmFileName);
            fileName = GetResultFileNameWithoutExtension();
            // "Stormwater_1" has no dot, so each of these calls returns it unchanged.
            fileName = Path.GetFileNameWithoutExtension(fileName);
            fileName = Path.GetFileNameWithoutExtension(fileName);
            fileName = Path.GetFileNameWithoutExtension(fileName);
            fileName = Path.GetFileNameWithoutExtension(fileName);

            string projectFilePath = Path.Combine(folderPath, fileName);

            return projectFilePath;
        }

        public static string GetResultFileNameWithoutExtension()
        {
            return @"Stormwater_1";
        }
    }

    /// <summary>
    /// Holds only string constants. STSW_INP and STSW_MAP contain a dot, so they would give
    /// two-part suffixes such as "Stormwater_1.stsw.inp".
    /// </summary>
    public struct SwmmFloodFileTypes
    {
        public const string INP = "inp";
        public const string STSW_INP = "stsw.inp";
        public const string SWM = "swm";
        public const string SW2 = "sw2";
        public const string MAP = "map";
        public const string STSW_MAP = "stsw.map";
        public const string RPT = "rpt";
        public const string HDF = "hdf5";
    }
}
