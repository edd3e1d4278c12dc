/*
 * Loads an EC schema from its XML file and, when none is found, logs which schema and version were
 * expected. For that message the file name is cut down to the schema name.
 */
using System;
using System.IO;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;


namespace Bentley.IModelToolkit.DgnUtilities
{
    internal class IModelECSchema
    {
        /// <summary>
        /// Reads the EC schema from its XML file; null (and a log line naming the schema) when the file
        /// is missing or holds no schema.
        /// </summary>
        internal static IECSchema LocateECSchemaFromXMLFile(String schemaFullPath, int schemaMajorVersion, int schemaMinorVersion)
        {
            IECSchema schema = null;
            if (File.Exists(schemaFullPath))
            {
                using (FileStream stream = File.OpenRead(schemaFullPath))
                using (ECSchemaXmlStreamReader reader = new ECSchemaXmlStreamReader(stream))
                {
                    schema = reader.Deserialize();
                }
            }
            // Covers both a missing file and a reader that yields no schema; exceptions thrown
            // during deserialization are not caught here.
            if (null == schema)
            {
                DgnUtilitiesLogger.Log.info(String.Format(DgnUtilitiesLogger.GetLocalizedString("SchemaNotLocated"),
                    ParseSchemaName(schemaFullPath), schemaMajorVersion, schemaMinorVersion, schemaFullPath));
            }
            return schema;
        }

        /// <summary>
        /// Steps back over up to four dots from the end of the file name and keeps what comes
        /// before the fourth one, e.g. "Plant.01.02.ecschema.xml" gives "Plant"; a name with fewer
        /// than four dots gives an empty string.
        /// </summary>
        private static String ParseSchemaName(String fullSchemaPath)
        {
            String result = String.Empty;
            String fileName = Path.GetFileName(fullSchemaPath);
            if ((fileName != null) && (fileName.Length > 0))
            {
                int curIndex = fileName.Length;
                int dotCount = 0;
                do
                {
                    // Each search starts one character before the previous dot, so each pass finds
                    // the next dot to the left.
                    curIndex = fileName.LastIndexOf('.', (curIndex - 1));
                    if (curIndex == -1)
                        break;
                    ++dotCount;
                } while (dotCount < 4);
                if (curIndex != -1)
                    result = fileName.Substring(0, curIndex);
            }
            return result;
        } // ParseSchemaName

    }// class IModelECSchema
}//namespace Bentley.IModelToolkit.DgnUtilities
