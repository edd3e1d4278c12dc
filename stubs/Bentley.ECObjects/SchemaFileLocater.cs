// Stand-in for the maker's EC object model, continued: a schema locater that reads schema files
// ("Name.MM.mm.ecschema.xml") from the folders a subclass names. With SchemaMatchType.Exact only
// that version is taken; otherwise the highest version that matches.
using System.IO;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.XML
{
    public abstract class SchemaFileLocater : IECSchemaLocater
    {
        /// <summary>The folders to search, in order.</summary>
        protected abstract string[] GetDirectories(object context);

        public virtual int GetPriority(object context)
        {
            return 0;
        }

        public virtual IECSchema LocateSchema(string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema, object context)
        {
            string bestFile = null;
            int bestMajor = -1, bestMinor = -1;
            foreach (string directory in GetDirectories(context) ?? new string[0])
            {
                if (!Directory.Exists(directory))
                    continue;
                foreach (string file in Directory.GetFiles(directory, schemaName + ".*.ecschema.xml"))
                {
                    string name;
                    int major, minor;
                    string fileName = Path.GetFileName(file);
                    ECObjects.ParseFullSchemaName(fileName.Substring(0, fileName.Length - ".ecschema.xml".Length), out name, out major, out minor);
                    if (name != schemaName || !ECObjects.SchemaVersionsMatch(matchType, versionMajor, versionMinor, major, minor))
                        continue;
                    if (major > bestMajor || (major == bestMajor && minor > bestMinor))
                    {
                        bestFile = file;
                        bestMajor = major;
                        bestMinor = minor;
                    }
                }
            }
            if (bestFile == null)
                return null;
            using (FileStream stream = File.OpenRead(bestFile))
            using (ECSchemaXmlStreamReader reader = new ECSchemaXmlStreamReader(stream))
                return reader.Deserialize();
        }
    }
}
