/*
 * Builds output file paths from the data source's project file name, the domain data set id and
 * one or more ids, joined by underscores with the given extension. The connection type and file
 * name are read from the data source's connection properties. Only Jet4pt0 connections have the
 * database extension removed first, so other types keep the full project file name as the prefix.
 */
using System.Globalization;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Library
{

    /// <summary>
    /// Static Library of utility functions to get the names of output files.
    /// </summary>
    public static class OutputFilenameLibrary
    {
        public static string ResultFileName(IDomainDataSet domainDataSet, int scenarioId, int elementId, string extension)
        {
            return GetFileName(domainDataSet, scenarioId, elementId, extension);
        }

        public static string OutputFilename(IDomainDataSet domainDataSet, int id, string ext, bool wildCard)
        {
            // The project path and connection type both come from the same data source, and they
            // are passed straight into GetFilename.
            return GetFilename(GetProjectFilename(domainDataSet), GetConnectionType(domainDataSet), domainDataSet.Id, id, ext, wildCard);
        }

        public static string GetFilename(string databasePathAndFilename, ConnectionType connectionType, int domainDataSetId, int id, string ext, bool withWildCard)
        {
            databasePathAndFilename = GetDatabasePathWithNoExtension(databasePathAndFilename, connectionType);

            // The wildcard branch skips placeholder {2}, so id is ignored; for a non-Jet path
            // "C:\p\proj.db", set 5, id 12 and ext "out", the results are "C:\p\proj.db_5_*.out"
            // and "C:\p\proj.db_5_12.out".
            return withWildCard
                     ? string.Format(CultureInfo.InvariantCulture, "{0}_{1}_*.{3}", databasePathAndFilename,
                                     domainDataSetId, id, ext)
                     : string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}.{3}", databasePathAndFilename,
                                     domainDataSetId, id, ext);
        }

        public static ConnectionType GetConnectionType(IDomainDataSet domainDataSet)
        {
            // The explicit casts throw an InvalidCastException if the data source is not an
            // IDataSourceConnection or the property is not a ConnectionType.
            return
                (ConnectionType)((IDataSourceConnection)domainDataSet.DomainDataSetManager.DataSource)
                                    .GetConnectionProperty(ConnectionProperty.ConnectionType);
        }

        public static string GetProjectFileName(IDomainDataSet domainDataSet)
        {
            return (string)((IDataSourceConnection)domainDataSet.DomainDataSetManager.DataSource).GetConnectionProperty(ConnectionProperty.FileName);
        }

        static string GetDatabasePathWithNoExtension(string databasePathAndFilename, ConnectionType connectionType)
        {
            string ret = databasePathAndFilename;
            
            // Every other connection type returns the input unchanged.
            if (connectionType == ConnectionType.Jet4pt0)
                ret = ConnectionPropertyHelper.GetFileNameWithNoDatabaseExtension(databasePathAndFilename, connectionType);

            return ret;
        }

        static string GetProjectFilename(IDomainDataSet domainDataSet)
        {
            return (string)((IDataSourceConnection)domainDataSet.DomainDataSetManager.DataSource).GetConnectionProperty(ConnectionProperty.FileName);
        }

        static string GetFileName(IDomainDataSet domainDataSet, int scenarioId, int elementId, string extension)
        {
            ConnectionType connectionType = GetConnectionType(domainDataSet);

            string projectFileName = GetProjectFileName(domainDataSet);

            // Adds the scenario id before the element id, for example "proj.db_5_3_12.out", using
            // the same Jet4pt0 extension rule as GetFilename.
            string fileName = string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}_{3}.{4}", connectionType == ConnectionType.Jet4pt0 ? ConnectionPropertyHelper.GetFileNameWithNoDatabaseExtension(projectFileName, connectionType) : projectFileName, domainDataSet.Id, scenarioId, elementId, extension);
            
            return fileName;
        }
    }
}
