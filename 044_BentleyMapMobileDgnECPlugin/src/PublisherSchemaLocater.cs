/*
 * Supplies schema search directories: one shared instance, added to the registry once, returns the
 * direct subfolders of an ECSchemas folder beside the running assembly. The list is built on first
 * request and then reused.
 */
using System.Collections.Generic;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using System.IO; 
using System.Reflection;

namespace Bentley.Map.Mobile.DgnECPlugin
{
    class PublisherSchemaLocater : SchemaFileLocater
    {
        private string[] m_dirs = null;
        public override int GetPriority(object context)
        {
            // Top priority applies only when the lookup context is this locater, as the
            // publisher's LocateSchema calls pass; otherwise -1.
            if (context is PublisherSchemaLocater)
                return int.MaxValue;
            return -1;
        }
        public static PublisherSchemaLocater Instance
        {
            get
            {
                if (s_instance == null)
                    s_instance = new PublisherSchemaLocater();
                return s_instance;
            }
        }
        public static void Register()
        {
            // Register runs before every lookup, so this check keeps the instance from being added
            // twice.
            if (!ECObjects.ECObjects.IsSchemaLocaterRegistered(Instance))
            {
                ECObjects.ECObjects.AddSchemaLocater(Instance);
            }
        }

        protected PublisherSchemaLocater()
        {
        }

        protected override string[] GetDirectories(object context)
        {
            if (m_dirs == null)
            {
                var executingDir = Assembly.GetExecutingAssembly().Location;
                var assemblyPath = Path.GetDirectoryName(executingDir);
                var ecsDirPath = Path.Combine(assemblyPath, "ECSchemas");
                var dirPaths = new List<string>();
                // Without the folder the cached list stays empty and is never rebuilt; only direct
                // subfolders are listed, not the folder itself.
                if (Directory.Exists(ecsDirPath))
                {
                    var dirs = Directory.GetDirectories(ecsDirPath);
                    for (int i = 0; i < dirs.Length; ++i)
                        dirPaths.Add(dirs[i]);
                }
                m_dirs = dirPaths.ToArray();
            }
            return m_dirs;
        }

        private static PublisherSchemaLocater s_instance = null;
    }
}
