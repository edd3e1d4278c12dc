// Stand-in for the maker's DGN EC plug-in: a repository connection opened through the DGN
// plug-in carries its DGN file, whose model is read-only when the file is.
using System;
using System.Collections.Generic;
using System.IO;

namespace Bentley.DgnECPlugin
{
    public static class DgnRepositoryConnectionAccessor
    {
        /// <summary>
        /// Gets the DGN side of a connection from its extended data: only a connection opened through
        /// a DGN plug-in on an existing file has one.
        /// </summary>
        public static bool TryGetFrom(IDictionary<string, object> extendedData, out DgnRepositoryConnection dgnRepositoryConnection)
        {
            dgnRepositoryConnection = null;
            object pluginId;
            object fileName;
            if (extendedData.TryGetValue("PluginId", out pluginId) && Convert.ToString(pluginId).StartsWith("Bentley.DgnECPlugin", StringComparison.Ordinal)
                && extendedData.TryGetValue("FileName", out fileName) && File.Exists(Convert.ToString(fileName)))
            {
                dgnRepositoryConnection = new DgnRepositoryConnection(Convert.ToString(fileName));
            }
            return dgnRepositoryConnection != null;
        }
    }

    public class DgnRepositoryConnection
    {
        internal DgnRepositoryConnection(string fileName)
        {
            DgnModel = new DgnModelRef(fileName);
        }

        public DgnModelRef DgnModel { get; private set; }
    }

    public class DgnModelRef
    {
        private readonly string m_fileName;

        internal DgnModelRef(string fileName)
        {
            m_fileName = fileName;
        }

        internal string FileName
        {
            get { return m_fileName; }
        }

        public DgnModel GetDgnModel()
        {
            return new DgnModel((File.GetAttributes(m_fileName) & FileAttributes.ReadOnly) != 0);
        }
    }

    public class DgnModel
    {
        internal DgnModel(bool isReadOnly)
        {
            IsReadOnly = isReadOnly;
        }

        public bool IsReadOnly { get; private set; }
    }
}
