using System;
using System.IO;
using System.IO.Compression;
using System.Collections.Generic;

namespace Syrofen.Support.Support
{
    /// <summary>
    /// This class is used to Zip a number of DGN files into a single Binary
    /// that can be stored in a database. It also reverses the process by taking
    /// a byte[] and turning it to a number of Files.
    /// </summary>
    public class DGNGZipStream
    {
        private const int LINE_FEED = 10;

        public DGNGZipStream()
		{
		}

        /// <summary>
        /// Zips the up the files and returns the compressed bytes.
        /// </summary>
        /// <param name="fileNames"></param>
        public byte[] CompressFiles(string[] fileNames)
        {
            // A temp file is always created and returned, even when fileNames is null or empty, so
            // the delete below always has something to clean up.
            string tempFile = CombineFiles(fileNames);

            byte[] zippedFile = CompressCombinedFile(tempFile);
            //delete our temp file
            if (File.Exists(tempFile))
                File.Delete(tempFile);

            return zippedFile;
        }

        /// <summary>
        /// Takes a byte[] and unzips it to the name directory
        /// </summary>
        /// <param name="compressedBytes"></param>
        /// <param name="targetDirectory"></param>
         public IList<string> ExpandData(byte[] compressedBytes, string targetDirectory)
        {
            string unzippedFile = UnzipFile(compressedBytes);

            return Decompress(targetDirectory, unzippedFile);
        }

        /// <summary>
        /// Gets the model names from the decompressedBytes data..
        /// </summary>
        /// <param name="compressedBytes">The compressed bytes.</param>
        /// <param name="targetDirectory">The target directory.</param>
        public IList<string> GetModelNames(byte[] compressedBytes, string targetDirectory)
        {
            string unzippedFile = UnzipFile(compressedBytes);

            return Decompress(targetDirectory, unzippedFile, true);
        }

        #region protected functions
        /// <summary>
        /// Combines the files to a single binary file using a temporary file as the medium
        /// </summary>
        /// <param name="fileNames"></param>
        protected virtual string CombineFiles(string[] fileNames)
        {
            string outFile = Path.GetTempFileName();
            int fileIndex = 0;

            FileStream fsOut = null;
            if (fileNames != null && fileNames.Length > 0)
            {
                try
                {
                    fsOut = new FileStream(outFile, FileMode.Create, FileAccess.Write, FileShare.None);


                    foreach (string file in fileNames)
                    {
                        WriteFileToOutput(fileIndex, file, fsOut);
                        fileIndex++;
                    }

                }
                finally
                {
                    if (fsOut != null)
                    {
                        fsOut.Close();
                        fsOut = null;
                    }
                }
            }

            return outFile;
        }

        /// <summary>
        /// Writes the contents of a file to the output stream as well as the header information for it.
        /// </summary>
        /// <param name="fileIndex"></param>
        /// <param name="fileName"></param>
        /// <param name="fsOut"></param>
        protected virtual void WriteFileToOutput(int fileIndex, string fileName, FileStream fsOut)
        {
            GZippedFile gzFile = new GZippedFile();
            gzFile.Index = fileIndex;

            FileStream fsIn = null; 
            try
            {
                fsIn = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                byte[] data = new byte[fsIn.Length];
                // A single Read call is assumed to fill the whole buffer. The header records
                // data.Length, not the count Read returned.
                fsIn.Read(data, 0, data.Length);

                gzFile.Length = data.Length;
                // Header format is "index,length,path" ending in a line feed. The path is written
                // last because the reader splits on only the first two commas, so commas inside
                // the path survive. For example, index 0 with 1200 bytes gives
                // "0,1200,C:\x\a.dgn\n".
                string fInfo = fileIndex.ToString() + "," + data.Length.ToString() + "," + fileName + "\n";
                // The same Encoding.Default must be used by ReadLine to decode this header.
                byte[] infoBytes = System.Text.Encoding.Default.GetBytes(fInfo);

                //write file informatioon first
                fsOut.Write(infoBytes, 0, infoBytes.Length);
                
                //now write the actual contents
                fsOut.Write(data, 0, data.Length);

                //put a linefeed after every file written so we can easily read back without BinaryReader
                fsOut.WriteByte(LINE_FEED);
            }
            finally
            {
                if (fsIn != null)
                {
                    fsIn.Dispose();
                    fsIn = null;
                }
            }
        }


        /// <summary>
        /// Re-reads the combined file and compresses it to byte[] in memory
        /// </summary>
        /// <param name="fileName"></param>
        private byte[] CompressCombinedFile(string fileName)
        {
            byte[] data;
            byte[] returnData;

            MemoryStream memoryStream = null;
            FileStream fsIn = null;
            GZipStream compressedStream = null;

            try
            {
                fsIn = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                data = new byte[fsIn.Length];

                fsIn.Read(data, 0, data.Length);
                fsIn.Close();
                fsIn = null;

                //now we need to compress the data
                memoryStream = new MemoryStream();
                // leaveOpen is true so that closing the GZipStream flushes the gzip trailer while
                // memoryStream stays readable.
                compressedStream = new GZipStream(memoryStream, CompressionMode.Compress, true);

                compressedStream.Write(data, 0, data.Length);
                // The GZipStream must be closed before memoryStream is read, or the compressed
                // bytes are incomplete.
                compressedStream.Close();
                compressedStream = null;

                //get the data back from the memory stream
                returnData = new byte[memoryStream.Length];
                // The stream is rewound because writing left its position at the end.
                memoryStream.Seek(0, SeekOrigin.Begin);
                memoryStream.Read(returnData, 0, returnData.Length);
            }
            finally
            {
                if (compressedStream != null)
                {
                    compressedStream.Close();
                    compressedStream = null;
                }
                if (fsIn != null)
                {
                    fsIn.Close();
                    fsIn = null;
                }
                if (memoryStream != null)
                {
                    memoryStream.Close();
                    memoryStream = null;
                }
            }
            return returnData;
        }

        /// <summary>
        /// Decompresses the specified destination folder and returns the list of files created.
        /// </summary>
        /// <param name="destinationFolder">The destination folder.</param>
        /// <param name="sourceFileName">Name of the source file</param>
        private IList<string> Decompress(string destinationFolder, string sourceFileName)
        {
            return Decompress(destinationFolder, sourceFileName, false);
        }
        /// <summary>
        /// Decompresses the specified destination folder and returns the list of files created.
        /// </summary>
        /// <param name="destinationFolder">The destination folder.</param>
        /// <param name="sourceFileName">Name of the source file</param>
        /// <param name="getFirstFilename">if set to <c>true</c> [get the first model name only].</param>
        private IList<string> Decompress(string destinationFolder, string sourceFileName, bool getFirstFilename)
        {
            GZippedFile gzFile = null;
            string inLine = null;
            string fileName = null;
            string outPath = destinationFolder;
            IList<string> filenames = new List<string>();

            using (FileStream fsIn = new FileStream(sourceFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // Each record is a header line, then Length raw bytes, then the trailing line feed
                // written after each file. That line feed reads as an empty line, which the inner
                // loop skips.
                while (fsIn.Position != fsIn.Length)
                {
                    inLine = null;
                    while (string.IsNullOrEmpty(inLine) && fsIn.Position != fsIn.Length)
                    {
                        inLine = ReadLine(fsIn);
                    }

                    if (!(string.IsNullOrEmpty(inLine)))
                    {
                        // The file name is cut down to its leaf, so any folders stored in the
                        // header are dropped and every file lands directly in destinationFolder.
                        gzFile = GZippedFile.GetGZippedFile(inLine);
                        fileName = Path.Combine(outPath, (Path.GetFileName(gzFile.FileName)));

                        if (getFirstFilename)
                            filenames.Add(Path.GetFileNameWithoutExtension(fileName));
                        else
                            filenames.Add(fileName);

                        // An existing file with the same name is deleted only when files are
                        // written, so GetModelNames leaves existing files in place.
                        if (!getFirstFilename && File.Exists(fileName))
                            File.Delete(fileName);

                        // In model-name mode the loop stops after the first header, so only one
                        // name is returned and the source temp file is still deleted afterwards.
                        if (getFirstFilename && filenames.Count == 1)
                            break;

                        // A zero-length entry writes no output file, yet its name is still
                        // returned.
                        if (gzFile.Length > 0)
                        {
                            WriteFile(fsIn, gzFile.Length, fileName);
                        }
                    }
                }
                fsIn.Close();
            }

            //delete our temp 
            if (File.Exists(sourceFileName))
                File.Delete(sourceFileName);

            return filenames;
        }

        /// <summary>
        /// Unzips the file.
        /// </summary>
        /// <param name="compressedBytes">The compressed bytes.</param>
        private string UnzipFile(byte[] compressedBytes)
        {
            int bytesWritten = 0;
            byte[] buffer = new byte[4096];
            // GetTempFileName creates an empty file, which FileMode.Create then overwrites.
            string tempFile = Path.GetTempFileName();

            using (MemoryStream memStream = new MemoryStream(compressedBytes))
            {
                using (FileStream fsOut = new FileStream(tempFile, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    // leaveOpen is true because the outer using block owns memStream.
                    using (GZipStream compressedStream = new GZipStream(memStream, CompressionMode.Decompress, true))
                    {
                            try
                            {
                                do
                                {
                                    bytesWritten = compressedStream.Read(buffer, 0, 4096);
                                    if (bytesWritten != 0)
                                    {
                                        fsOut.Write(buffer, 0, bytesWritten);
                                    }
                                } while (bytesWritten != 0);
                            }
                            finally
                            {
                                compressedStream.Close();
                                fsOut.Close();
                                memStream.Close();
                            }
                    }
                }
            }

            return tempFile;
        }

        /// <summary>
        /// Read a line from a file ending in a line fees
        /// </summary>
        /// <param name="s"></param>
        private string ReadLine(FileStream s)
        {
            string line = string.Empty;

            byte[] buf = new byte[4096];
            byte bData = 0;
            int nCount = 0;

            // Reading stops at the first line feed, which is removed from the returned string. The
            // buffer is 4096 bytes, so a header line must fit within that.
            while (bData != LINE_FEED)
            {
                // At end of stream ReadByte returns -1, which the cast turns into 255, not a line
                // feed.
                bData = (byte)s.ReadByte();
                buf[nCount] = bData;
                nCount++;
            }
            line = System.Text.Encoding.Default.GetString(buf, 0, nCount - 1);

            return line;
        }

        /// <summary>
        /// Writes the file.
        /// </summary>
        /// <param name="fs">The fs.</param>
        /// <param name="fileLength">Length of the file.</param>
        /// <param name="outFileName">Name of the out file.</param>
        private void WriteFile(FileStream fs, int fileLength, string outFileName)
        {
            //we Might need to create the folder!
            string folderName = Path.GetDirectoryName(outFileName);
            // The folder is checked before the FileStream is opened, so the open can succeed.
            if (!string.IsNullOrEmpty(folderName) && folderName != outFileName && !Directory.Exists(folderName))
            {
                Directory.CreateDirectory(folderName);
            }

            using (FileStream fsOut = new FileStream(outFileName, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                byte[] buf = new byte[fileLength];
                // The record's bytes are taken straight from the shared stream, which leaves it at
                // the following line feed. The whole buffer is written whatever count Read
                // returns.
                int iBytesRead = fs.Read(buf, 0, fileLength);
                fsOut.Write(buf, 0, buf.Length);
            }
        }

        #endregion
    }

    public class GZippedFile
    {
        public int Index;
        public int Length;
        public string FileName;

        public static GZippedFile GetGZippedFile(string fileInfo)
        {
            GZippedFile gzFile = null;

            if (!string.IsNullOrEmpty(fileInfo))
            {
                char[] comma = new char[] { ',' };
                // The split limit of 3 keeps any commas in the file name inside parts[2].
                string[] parts = fileInfo.Split(comma, 3);

                // Input that does not have three parts returns null.
                if (parts != null && parts.Length == 3)
                {
                    gzFile = new GZippedFile();

                    // Convert.ToInt32 throws on text that is not a number.
                    gzFile.Index = Convert.ToInt32(parts[0]);
                    gzFile.Length = Convert.ToInt32(parts[1]);
                    gzFile.FileName = parts[2];
                }
            }

            return gzFile;
        }

    }
}
