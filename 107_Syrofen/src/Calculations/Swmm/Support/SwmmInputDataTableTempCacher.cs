/*
 * Caches text from an input section in a temporary file and later copies it, line by line, into
 * another writer. The file path comes from the section label, so instances with the same label
 * share one file. The constructor deletes any file already at that path. CacheExistingData opens
 * the file on its first call and appends on later calls. AppendCachedDataToStream copies the file
 * out and then deletes it.
 */
using System.IO;
using SwmmInputBuilder = Syrofen.SwmmInputBuilder;

namespace Syrofen.Calculations.Swmm.Support
{
    /// <summary>
    /// This class provides inputbuilder a temporary storage to cache "External Stormwater Data".
    /// </summary>
    public class SwmmInputDataTableTempCacher
    {
        /// <summary>
        /// Set by the first CacheExistingData call and never cleared, so every later call appends,
        /// and a call after the file was deleted recreates it through Append.
        /// </summary>
        private bool _HasCachedData;
        private string _FilePath;

        public SwmmInputDataTableTempCacher(string sectionLabel)
        {
            InitializeFilePath(sectionLabel);

            // Removes a file left under this path, so the first cache pass starts from an empty
            // file.
            CleanUp();

            _HasCachedData = false;
        }

        /// <summary>
        /// Cache "External Stormwater Data", so that we can have a clean start for an inputbuilding pass.
        /// </summary>
        /// <param name="section">"External Stormwater Data" section we need to cache.</param>
        public void CacheExistingData(SwmmInputBuilder.SwmmInputTableSection section)
        {
            FileStream cache;
            
            // OpenOrCreate does not truncate, so the first write starts empty only because the
            // constructor deleted the file.
            if (!_HasCachedData)
            {
                _HasCachedData = true;
                cache = new FileStream(_FilePath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
            }
            else
            {
                cache = new FileStream(_FilePath, FileMode.Append, FileAccess.Write, FileShare.None);
            }

            StreamWriter writer = new StreamWriter(cache);
            
            section.WriteToCacheStream(ref writer);

            // Flushing is needed because the StreamWriter is never disposed, and closing the
            // FileStream alone would drop its buffered text.
            writer.Flush();
            cache.Close();
            cache.Dispose();
        }

        public void AppendCachedDataToStream(ref StreamWriter writer)
        {
            if (HasCachedData)
            {
                FileStream cache = new FileStream(_FilePath, FileMode.Open, FileAccess.Read, FileShare.None);
                StreamReader reader = new StreamReader(cache);
                // Line endings are rewritten using the target writer's NewLine.
                while (!reader.EndOfStream)
                {
                    writer.WriteLine(reader.ReadLine());
                }
                
                cache.Close();
                reader.Close();
                cache.Dispose();

                // Deleting after the copy means the cached text is written out only once.
                CleanUp();
            }
        }

        public bool HasCachedData
        {
            get
            {
                return _HasCachedData;
            }
        }

        private void CleanUp()
        {
            if (File.Exists(_FilePath))
            {
                File.Delete(_FilePath); 
            }
        }

        private void InitializeFilePath(string sectionLabel)
        {
            // For example, label "X" gives "X.$$$.tmp" in the user's temp folder.
            string cacheFileName = string.Format("{0}.$$$.tmp", sectionLabel);
            _FilePath = Path.Combine(Path.GetTempPath(), cacheFileName);
        }
    }
}
