/*
 * Loads a SEC file from disk into a new FenleLixSECFile, one conduit definition per text line,
 * through a single shared reader instance. OpenFile clears earlier messages, resolves the path,
 * then streams every line into the file object. The current file and reader are held in fields
 * while a load runs. If the file cannot be found, a message key is recorded and null is returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Support.User;

namespace Syrofen.FenleLix.Domain.SEC
{
    public class FenleLixSECFileReader
    {
        #region Private Fields

        private FenleLixSECFile _CurrentSECFile = null;
        private StreamReader _Reader = null;
        private static FenleLixSECFileReader _Instance = null;
        /// <summary>
        /// Message keys from the latest OpenFile call only, since each call clears them first.
        /// </summary>
        private List<MessageKeys> _MessagesGenerated = new List<MessageKeys>();

        #endregion

        #region Constructors

        private FenleLixSECFileReader()
        {
            
        }

        #endregion

        #region Public Static Properties

        public static FenleLixSECFileReader Instance
        {
            get
            {
                if(_Instance == null)
                {
                    _Instance = new FenleLixSECFileReader();
                }
                return _Instance;
            }
        }

        #endregion

        #region Public Methods

        public FenleLixSECFile OpenFile(string secFilePath, string swsFilePath)
        {
            _MessagesGenerated.Clear();

            string loadingFilePath = "";

            // An empty result means neither candidate path exists.
            loadingFilePath = GetActualFilePath(secFilePath, swsFilePath);
            if (!string.IsNullOrEmpty(loadingFilePath))
            {
                _CurrentSECFile = new FenleLixSECFile();
                ReadInData(loadingFilePath); 
                return _CurrentSECFile;
            }
            else
            {
                _MessagesGenerated.Add(MessageKeys.MDSECDBErrorFileNotExist);
                return null;
            }
          

        }

        public IEnumerable<MessageKeys> MessagesGenerated
        {
            get
            {
                

                return _MessagesGenerated;
            }
        }


        private string GetActualFilePath(string secFilePath, string swsFilePath)
        {
            string actualFilePath = RemoveQuotesFromPath(secFilePath);

            if (File.Exists(actualFilePath))
            {
                return actualFilePath;
            }

            // Falls back to the same file name beside the SWS file, e.g. "C:\a\x.sec" missing with
            // SWS "D:\p\m.sws" tries "D:\p\x.sec".
            string fileName = Path.GetFileName(actualFilePath);

            actualFilePath = Path.Combine(Path.GetDirectoryName(swsFilePath), fileName);

            return File.Exists(actualFilePath) ? actualFilePath : string.Empty;
        }

        private string RemoveQuotesFromPath(string filePath)
        {
            return filePath.Replace("\"", string.Empty);
        }

        #region Private Methods

        private void ReadInData(string fileName)
        {
            // The using disposes the reader even when a line throws.
            using (_Reader = new StreamReader(fileName))
            {
                while (!_Reader.EndOfStream)
                {
                    ReadLine();
                }
            }
        }

        private void ReadLine()
        {
            try
            {
                _CurrentSECFile.AddNewConduitDefinitionFromSource(_Reader.ReadLine());
            }
            catch(Exception e)
            {
                // Flags the partly built file before the exception leaves OpenFile, so no file is
                // returned to the caller.
                _CurrentSECFile.OpenedCorrectly = false;
                throw e;
            }
            
        }

        #endregion
        #endregion
    }
}
