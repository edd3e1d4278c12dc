namespace Syrofen.StormSewerProduct.Support.File.DGN {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Text;

    using Syrofen.Drawing;

    /// <summary>
    /// This class is used to combine a series of .dgn files into a single file and compress it into a byte array.  Here we can
    /// expand the byte array back into the individual files as well.
    /// </summary>
    public class DGNGZipStream {
        #region Fields

        /// <summary>
        /// Byte value of '\n'; it ends each entry header and follows each file's bytes in the
        /// combined file, and ReadLine stops on it.
        /// </summary>
        private const int LINE_FEED = 10;

        #endregion

        #region Constructors

        public DGNGZipStream() {
        }

        #endregion

        #region Methods

        /// <summary>
        /// The temporary combined file is deleted once its compressed bytes are in memory, so only
        /// the returned array remains.
        /// </summary>
        public byte[] CompressFiles(string[] fileNames) {
            string fileName = CombineFiles(fileNames) ;
            byte[] output = CompressCombinedFile(fileName);

            if (System.IO.File.Exists(fileName)) {
                System.IO.File.Delete(fileName);
            }

            return output;
        }

        /// <summary>
        /// Returns the full paths written under targetDirectory, one per entry, in the order the
        /// entries were combined.
        /// </summary>
        public IList<string> ExpandData(byte[] compressedBytes, string targetDirectory) {
            string sourceFileName = UnzipFile(compressedBytes);
            IList<string> extractFileNames = Decompress(targetDirectory, sourceFileName);

            return extractFileNames ;
        }

        /// <summary>
        /// This method gets the model name of the first .DGN file that was compressed.  Only the first entry is read, so no
        /// .DGN file has to be extracted to know what the original model name was.
        /// </summary>
        /// <param name="compressedBytes">Byte array of compressed .DGN file.</param>
        /// <param name="targetDirectory">Target directory in which the compressed .DGN file should be extracted to.</param>
        /// <returns>Returns the name of the first .DGN found in byte array.  Not a full file name (not path) just a model name.</returns>
        public IList<string> GetModelNames(byte[] compressedBytes, string targetDirectory) {
            // Stops after the first entry header, so no file content is written and a file already
            // at that entry's target path is left in place.
            string sourceFileName = UnzipFile(compressedBytes);
            IList<string> fileNames = Decompress(targetDirectory, sourceFileName, true);

            return fileNames;
        }

        /// <summary>
        /// On null or empty input an empty temporary file is still created and returned, and it
        /// compresses to a package with no entries.
        /// </summary>
        protected virtual string CombineFiles(string[] fileNames) {
            string sourceFileName = Path.GetTempFileName();
            int passes = 0;
            FileStream fsOut = null;

            // Each file's index in the array becomes its entry index, so entries are written in
            // array order.
            if (fileNames != null && fileNames.Length > 0) {
                try {
                    fsOut = new FileStream(sourceFileName, FileMode.Create, FileAccess.Write, FileShare.None);

                    foreach (string fileName in fileNames) {
                        WriteFileToOutput(passes, fileName, fsOut);

                        passes++;
                    }
                } finally {
                    if (fsOut != null) {
                        fsOut.Close();
                        fsOut = null;
                    }
                }
            }

            return sourceFileName;
        }

        /// <summary>
        /// Entry layout is "index,length,fileName\n", then exactly length raw bytes, then one line
        /// feed. For example, a 1200-byte file at index 0 gives the header "0,1200,C:\a.dgn\n",
        /// 1200 bytes and then '\n'.
        /// </summary>
        protected virtual void WriteFileToOutput(int fileIndex, string fileName, FileStream fsOut) {
            GZippedFile file = new GZippedFile();
            file.Index = fileIndex;
            FileStream fs = null;

            try {
                fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                byte[] bytes = new byte[fs.Length];
                fs.Read(bytes, 0, bytes.Length);
                file.Length = bytes.Length;
                // The full source path is stored, but only its file name part is used when the
                // entry is expanded.
                string info = fileIndex.ToString() + "," + bytes.Length.ToString() + "," + fileName + "\n";
                // Encoding.Default depends on the machine's ANSI code page, so a path with
                // characters outside it can read back differently on another machine.
                byte[] infoBytes = Encoding.Default.GetBytes(info);
                fsOut.Write(infoBytes, 0, infoBytes.Length);
                fsOut.Write(bytes, 0, bytes.Length);
                // This trailing line feed is skipped on read as an empty line before the next
                // header.
                fsOut.WriteByte(Convert.ToByte(LINE_FEED));//write a line feed after the buffer.
            }finally {
                if (fs != null) {
                    fs.Dispose();
                    fs = null;
                }
            }
        }

        /// <summary>
        /// This method takes as an input a combined file, and outputs the compressed content as a byte array for that file.
        /// </summary>
        /// <param name="fileName">File name to compress.</param>
        /// <returns>byte array of compressed output file.</returns>
        private byte[] CompressCombinedFile(string fileName) {
            byte[] sourceBytes;
            MemoryStream outMemoryStream = null;
            FileStream fsSource = null;
            GZipStream outStream = null;
            byte[] bytes;

            try {
                fsSource = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);

                //extract the content from the file into a stream for reading.
                sourceBytes = new byte[fsSource.Length];
                fsSource.Read(sourceBytes, 0, sourceBytes.Length);
                fsSource.Close();
                fsSource = null;

                //Load the stream in a memory stream for compression.
                outMemoryStream = new MemoryStream();
                // leaveOpen is true so the memory stream can still be read after the GZip stream
                // is closed.
                outStream = new GZipStream(outMemoryStream, CompressionMode.Compress, true);
                outStream.Write(sourceBytes, 0, sourceBytes.Length);
                // Closing the GZip stream flushes the final compressed block and footer; reading
                // the memory stream before this would return a truncated package.
                outStream.Close();
                outStream = null;

                bytes = new byte[outMemoryStream.Length];
                outMemoryStream.Seek(0, SeekOrigin.Begin);
                outMemoryStream.Read(bytes, 0, bytes.Length);

            } finally {
                if (outStream != null) {
                    outStream.Close();
                    outStream = null;
                }

                if (fsSource != null) {
                    fsSource.Close();
                    fsSource = null;
                }

                if (outMemoryStream != null) {
                    outMemoryStream.Close();
                    outMemoryStream = null;
                }
            }

            return bytes;
        }

        private IList<string> Decompress(string destinationFolder, string sourceFileName) {
            return Decompress(destinationFolder, sourceFileName, false);
        }

        /// <summary>
        /// Blank lines are skipped before each header, which consumes the line feed written after
        /// every file's content.
        /// </summary>
        private IList<string> Decompress(string destinationFolder, string sourceFileName, bool getFirstFilename) {
            GZippedFile gZippedFile = null;
            string line = null;
            string path = null;
            string folder = destinationFolder;
            IList<string> extractedFiles = new List<string>();

            using (FileStream fs = new FileStream(sourceFileName, FileMode.Open, FileAccess.Read, FileShare.Read)) {
                while (fs.Position != fs.Length) {
                    line = null;

                    while (String.IsNullOrEmpty(line) && fs.Position != fs.Length) {
                        line = ReadLine(fs);
                    }

                    if (!String.IsNullOrEmpty(line)) {
                        gZippedFile = GZippedFile.GetGZippedFile(line);
                        // Only the file name is kept, so every entry is written directly under
                        // destinationFolder whatever folder it came from. Two entries with the
                        // same file name write to the same path, and the later one wins.
                        path = Path.Combine(folder, Path.GetFileName(gZippedFile.FileName));

                        if (getFirstFilename) {
                            extractedFiles.Add(Path.GetFileNameWithoutExtension(path));
                        } else {
                            extractedFiles.Add(path);
                        }

                        // An existing file at the target path is removed only when files are
                        // written, so model-name mode leaves existing files in place.
                        if (!getFirstFilename && System.IO.File.Exists(path)) {
                            System.IO.File.Delete(path);
                        }

                        if (getFirstFilename && extractedFiles.Count == 1) {
                            break;
                        }

                        // A zero-length entry records its path but creates no file, and the old
                        // file at that path has already been deleted.
                        if (gZippedFile.Length > 0) {
                            WriteFile(fs, gZippedFile.Length, path);
                        }
                    }
                }

                fs.Close();
            }

            // The decompressed temporary file is always removed here, both after a full extract
            // and after reading only the model names.
            if (System.IO.File.Exists(sourceFileName)) {
                System.IO.File.Delete(sourceFileName);
            }

            return extractedFiles;
        }

        /// <summary>
        /// Expands the byte array (Stream) into an uncompressed combined file.
        /// </summary>
        /// <param name="compressedBytes">Byte array.</param>
        /// <returns>File name of the uncompressed combined file (Source).</returns>
        private string UnzipFile(byte[] compressedBytes) {
            int count = 0;
            byte[] buffer = new byte[4096];
            string sourceFileName = Path.GetTempFileName();

            using (MemoryStream msCompress = new MemoryStream(compressedBytes)) {
                using (FileStream fsOut = new FileStream(sourceFileName, FileMode.Create, FileAccess.Write, FileShare.None)) {
                    // Reads in 4096-byte chunks until Read returns 0, which marks the end of the
                    // decompressed data.
                    using (GZipStream gZipStream = new GZipStream(msCompress, CompressionMode.Decompress, true)) {
                        try {
                            while (true) {
                                count = gZipStream.Read(buffer, 0, 4096);
                                if (count != 0) {
                                    fsOut.Write(buffer, 0, count);
                                }

                                if (count == 0) {
                                    break;
                                }
                            }

                        } finally {
                            gZipStream.Close();
                            fsOut.Close();
                            msCompress.Close();
                        }
                    }
                }
            }

            return sourceFileName;
        }

        /// <summary>
        /// Reads bytes up to and including the line feed. A header longer than 4096 bytes, or the
        /// end of the stream before a line feed, throws InvalidDataException.
        /// </summary>
        private string ReadLine(FileStream s) {
            string info = string.Empty;
            byte[] bytes = new byte[4096];
            byte current = 0;
            int i = 0;

            while (current != LINE_FEED) {
                int value = s.ReadByte();
                if (value == -1 || i >= bytes.Length) {
                    throw new InvalidDataException("The combined file contains an invalid entry header.");
                }

                current = (byte)value;
                bytes[i] = current;
                i++;
            }

            // i - 1 drops the line feed itself. A lone '\n' therefore gives an empty string, which
            // the caller skips.
            info = Encoding.Default.GetString(bytes, 0, i - 1);
            return info;
        }

        private void WriteFile(FileStream fs, int fileLength, string outFileName) {
            // Rejects a length that runs past the end of the combined file, so a damaged header
            // cannot make it read beyond the data.
            if (fileLength < 0 || fileLength > fs.Length - fs.Position) {
                throw new InvalidDataException("The combined file contains an invalid entry length.");
            }

            // The folder is created before the FileStream is opened, so the open can succeed.
            string dir = Path.GetDirectoryName(outFileName);

            if (!String.IsNullOrEmpty(dir) && dir != outFileName) {
                if (!Directory.Exists(dir)) {
                    Directory.CreateDirectory(dir);
                }
            }

            using (FileStream msOut = new FileStream(outFileName, FileMode.Create, FileAccess.Write, FileShare.None)) {
                byte[] bytes = new byte[4096];
                int remaining = fileLength;
                while (remaining > 0) {
                    int count = fs.Read(bytes, 0, Math.Min(bytes.Length, remaining));
                    if (count == 0) {
                        break;
                    }

                    msOut.Write(bytes, 0, count);
                    remaining -= count;
                }
            }
        }

        #endregion
    }
}
