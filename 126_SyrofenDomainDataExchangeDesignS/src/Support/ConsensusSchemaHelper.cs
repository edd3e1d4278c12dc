/*
 * Builds a flex-table manager for a consensus schema from an XML definition copied to a temporary
 * file. The definition comes from a loose file beside the executing assembly when present,
 * otherwise from a manifest resource inside it. The temporary name comes from a system temp file
 * given an .xml extension. The file is deleted once the storage layer has read it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using Syrofen.Framework.Manager;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange.DesignSync.Support
{
    public static class ConsensusSchemaHelper
    {
        /// <summary>
        /// Throws ApplicationException for schemas without a flex-table file, before any temporary
        /// file is created.
        /// </summary>
        public static FlexTableManager CreateFlexTableManager(ConsensusSchemas consensusSchema, IDomainDataSet domainDataSet)
        {
            string consensusFlexTablesFile = ExtractFlexTablesFile(consensusSchema);

            try
            {
                StorageManagerBase storageManager = new StorageManagerBase(new XmlStorageFileBase("ConsensusFlexTables", consensusFlexTablesFile));
                FlexTableManagerStorageElement flexTableManagerStorage = new FlexTableManagerStorageElement(1);
                // The element is registered before Read so the read fills its cache and
                // last-modified product version, which the new manager is built from.
                storageManager.Register(flexTableManagerStorage);

                try
                {
                    storageManager.Read();

                    return new FlexTableManager(domainDataSet, flexTableManagerStorage.FlexTableManagerCache, false, false, flexTableManagerStorage.ProductVersionLastModified);
                }
                finally
                {
                    // Closing here releases the file before the outer finally deletes it, on
                    // success or failure.
                    storageManager.Close();
                }
            }
            finally
            {
                // The temporary copy is removed even when reading throws.
                if (File.Exists(consensusFlexTablesFile)) { File.Delete(consensusFlexTablesFile); }
            }
        }

        private static string ExtractFlexTablesFile(ConsensusSchemas consensusSchema)
        {
            string embeddedResourcesFile = null;
            switch (consensusSchema)
            {
                case ConsensusSchemas.StormSewer_01_00:
                    embeddedResourcesFile = "StormSewerConsensusFlexTables.xml";
                    break;

                case ConsensusSchemas.Water_01_00:
                    embeddedResourcesFile = "WaterConsensusFlexTables.xml";
                    break;

                default:
                    // NotSupported and any other value end here.
                    throw new ApplicationException("Unrecognized consensus schema type: " + consensusSchema.ToString());
            }

            // Example: a reserved name C:\Temp\tmp1A2B.tmp becomes C:\Temp\tmp1A2B.xml.
            string consensusSchemasFile = GetTempFileName(
                (fileName) =>
                {
                    return string.Format(CultureInfo.InvariantCulture,
                        "{0}.xml",
                        Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName)));
                });

            // Check to see if the Flex Tables are in the local folder
            string embeddedResourceFlexTables = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), embeddedResourcesFile);
            if (File.Exists(embeddedResourceFlexTables))
            {
                File.Copy(embeddedResourceFlexTables, consensusSchemasFile, overwrite: true);
                return consensusSchemasFile;
            }
            else
            {
                // Manifest resource names carry the namespace prefix, e.g.
                // Syrofen.Domain.DataExchange.DesignSync.WaterConsensusFlexTables.xml.
                embeddedResourcesFile = @"Syrofen.Domain.DataExchange.DesignSync." + embeddedResourcesFile;

                using (Stream embeddedResource = Assembly.GetExecutingAssembly().GetManifestResourceStream(embeddedResourcesFile))
                {
                    // Read the contents of the file into a string
                    StreamReader streamReader = new StreamReader(embeddedResource);

                    // The chosen name does not exist yet, so OpenOrCreate creates a new file;
                    // StreamWriter writes the resource text in its default UTF-8 encoding.
                    using (Stream outputFileStream = new FileStream(consensusSchemasFile, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                    {
                        StreamWriter streamWriter = new StreamWriter(outputFileStream);
                        streamWriter.Write(streamReader.ReadToEnd());
                        streamWriter.Flush();
                    }
                }
            }

            return consensusSchemasFile;
        }

        private static string GetTempFileName(GetTempFileNameDelegate callback)
        {
            string tempFileName = null;

            // Loops until the derived name refers to no existing file.
            do
            {
                if (tempFileName != null) { File.Delete(tempFileName); }

                // Path.GetTempFileName creates an empty file to reserve a unique name; it is
                // deleted at once because only the derived name is kept.
                tempFileName = System.IO.Path.GetTempFileName();
                File.Delete(tempFileName);

                tempFileName = callback(tempFileName);
            }
            while (File.Exists(tempFileName));

            return tempFileName;
        }
    }
}
