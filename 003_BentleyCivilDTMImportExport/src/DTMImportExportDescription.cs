namespace Bentley.Civil.DTM.ImportExport
{
    /// <summary>
    /// One terrain that a provider finds in a file: its name, the file, the provider that reads it
    /// and what kind of data it holds.
    /// </summary>
    public abstract class DTMImportExportDescription
    {
        public enum DTMDataState
        {
            SourceData,
            GeometryOnly,
            Raw,
            Masking
        }

        private readonly string m_name;
        private readonly string m_filename;
        private readonly DTMImportExportProvider m_provider;

        protected DTMImportExportDescription(string name, string filename, DTMImportExportProvider provider)
        {
            m_name = name;
            m_filename = filename;
            m_provider = provider;
        }

        public string Name
        {
            get { return m_name; }
        }

        public string Filename
        {
            get { return m_filename; }
        }

        public DTMImportExportProvider Provider
        {
            get { return m_provider; }
        }

        public abstract DTMDataState DataState { get; }
    }
}
