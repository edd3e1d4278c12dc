/*
 * Bundles several files into one gzip-compressed archive and unpacks such an archive into separate
 * files. Compress concatenates the inputs into a temporary plain file, where each entry is a text
 * header "index,length,name" ending in a newline, then the raw bytes, then one more newline. It
 * then gzips that temporary file into the archive and deletes it. Decompress reverses this:
 * UnzipFile inflates the archive to a temporary file and hands back an open read stream. ReadLine,
 * GZippedFile.GetGZippedFile and WriteFile then walk that stream header by header, writing each
 * body out and seeking past entries whose name part is rejected.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Collections;
using System.Text;
using Syrofen.Support.Library;

namespace Syrofen.Drawing
{
    /// <summary>
    /// Describes one entry of the combined file, as parsed back from its header line.
    /// </summary>
    public class GZippedFile
    {
        /// <summary>
        /// Zero-based position of the entry in the order the files were passed to Compress.
        /// </summary>
        public int Index;
        /// <summary>
        /// Number of body bytes that follow the header line.
        /// </summary>
        public int Length;
        /// <summary>
        /// Name without directory, because the writer stores only Path.GetFileName of the source
        /// path.
        /// </summary>
        public string FileName;

        /// <summary>
        /// Returns null for a null or empty string, or when fewer than three comma-separated parts
        /// are present.
        /// </summary>
        public static GZippedFile GetGZippedFile(string fileInfo)
        {
            GZippedFile gzf = null;

            if (!string.IsNullOrEmpty(fileInfo))
            {
                // example string 0,4567,layerFoo.dwg
                string[] info = fileInfo.Split(new char[] { ',' }, 3);
                // The split limit of 3 keeps any further commas inside the file name; for example
                // "0,4567,a,b.dwg" gives the name "a,b.dwg".
                if (info != null && info.Length == 3)
                {
                    gzf = new GZippedFile();

                    // Convert.ToInt32 throws on non-numeric text, so a malformed header ends the
                    // whole Decompress call.
                    gzf.Index = Convert.ToInt32(info[0]);                    
                    gzf.Length = Convert.ToInt32(info[1]);
                    gzf.FileName = info[2];
                }
            }
            return gzf;
        }
    }

    public class GZip
    {
        public const char PATH_EXT_SEPERATOR = '.';

        public static bool Compress(string[] files, string seedFileName)
        {            
            // The temporary combined file sits beside the archive, for example "plan.seed.tmp".
            string singleFileName = seedFileName + ".tmp";
            if (files != null && files.Length > 0)
            {
                // The combined file must be fully written and closed before CreateSeedFile opens
                // it for compression.
                CreateSingleFile(files, singleFileName);
                CreateSeedFile(singleFileName, seedFileName);

                // delete the temp sinlge file
                try
                {
                    File.Delete(singleFileName);
                }
                catch (Exception ex)
                {
                    
                    throw ex;
                }
            }
            // Returns true even when files is null or empty; in that case no archive is created.
            return true;
        }


       

        /// <summary>
        /// Compresses the whole of sourceFileName into seedFileName, replacing any existing
        /// archive.
        /// </summary>
        private static void CreateSeedFile(string sourceFileName, 
                                            string seedFileName)
        {         
            byte[] singleFileBuffer;
            int numBytesRead = 0;
            FileStream seedFileStream = null;
            FileStream singleFileStream = null;
            GZipStream gzs = null;

            try
            {
                seedFileStream = new FileStream(seedFileName, FileMode.Create, 
                                                FileAccess.Write, 
                                                FileShare.None);

                // leaveOpen is true, so the finally block must close seedFileStream separately
                // after the GZipStream.
                gzs = new GZipStream(seedFileStream, CompressionMode.Compress, 
                                    true);

                // get the combined single file stream
                singleFileStream = new FileStream(sourceFileName, FileMode.Open, 
                                                FileAccess.Read, FileShare.Read);

                // read the complete file to compress
                singleFileBuffer = new byte[singleFileStream.Length];
                // The whole combined file is loaded into memory in one buffer sized to the stream
                // length.
                numBytesRead = singleFileStream.Read(singleFileBuffer, 0, 
                                                    singleFileBuffer.Length);
                singleFileStream.Close();              

                singleFileStream = null;
               
                // compress and write to file
                gzs.Write(singleFileBuffer, 0, singleFileBuffer.Length);
              
            }
            catch (Exception ex)
            {                
                throw ex;
            }
            finally
            {
                // and close the temp files
                if (gzs != null)
                {
                    // The GZipStream is closed before the underlying file so its final compressed
                    // block and trailer are written while the file is still open.
                    gzs.Close();
                    gzs = null;
                }

                if (seedFileStream != null)
                {
                    seedFileStream.Close();
                    seedFileStream = null;
                }

                if (singleFileStream != null)
                {
                    singleFileStream.Close();
                    singleFileStream = null;
                }
            }
        }

        

        /// <summary>
        /// Writes the uncompressed combined format that Decompress expects: for each input, a
        /// header line, then the file bytes, then a newline.
        /// </summary>
        private static void CreateSingleFile(string[] files, string outFileName)
        {
            byte[] buffer;
            int numBytesRead = 0;
            byte[] headerBuffer;
            int index = 0;
            string header = null;
            GZippedFile gzippedFile = null;
            FileStream outFileStream = null;
            FileStream singleSourceFileStream = null;

            if (files != null && files.Length > 0)
            {
                try
                {
                    // create seed file
                    outFileStream = new FileStream(outFileName, FileMode.Create, 
                                                    FileAccess.Write, FileShare.None);
                    
                    // create the single file                    

                    foreach (string f in files)
                    {
                        try
                        {
                            gzippedFile = new GZippedFile();
                            // Index follows the order of the files array and rises only after an
                            // entry is fully written.
                            gzippedFile.Index = index;

                            singleSourceFileStream = new FileStream(f, FileMode.Open, 
                                                            FileAccess.Read, 
                                                            FileShare.Read);                            
                            buffer = new byte[singleSourceFileStream.Length];
                            numBytesRead = singleSourceFileStream.Read(buffer, 0, 
                                                                       buffer.Length);
                            singleSourceFileStream.Close();
                            singleSourceFileStream = null;

                            gzippedFile.Length = buffer.Length;

                            // create the header using the key info 
                            header = index.ToString() + "," + buffer.Length.ToString() +
                                     "," + Path.GetFileName(f) + "\n";

                            // save off the header buffer first
                            headerBuffer = Encoding.Default.GetBytes(header);
                            // The header must come before the body, because the reader takes the
                            // byte count from it before reading the body.
                            outFileStream.Write(headerBuffer, 0, headerBuffer.Length);
                                                                                           
                            // now save off the file buffer
                            outFileStream.Write(buffer, 0, buffer.Length);
                            // This separator newline turns into an empty line for ReadLine, which
                            // Decompress skips before the next header.
                            outFileStream.WriteByte((byte)('\n'));                            
                            
                            index++;
                        }

                        catch (Exception ex)
                        {                            
                            throw ex;
                        }
                        finally
                        {
                            if (singleSourceFileStream != null)
                            {
                                singleSourceFileStream.Close();
                                singleSourceFileStream = null;
                            }
                        }
                    }                    

                }
                catch (Exception ex)
                {

                    throw ex;
                }

                finally
                {                  
                    if (outFileStream != null)
                    {
                        outFileStream.Close();
                        outFileStream = null;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true once every entry has been read; filenames gets the path of each file
        /// written, in archive order.
        /// </summary>
        public static bool Decompress(string destProjFolder, string seedFileName, 
                                    out ArrayList filenames)
        {                        
            filenames = new ArrayList();

            // Path.GetTempFileName creates a zero-byte file; UnzipFile then overwrites it with the
            // inflated data.
            string singleFileName = Path.GetTempFileName();
            string gZippedFileInfo = null;
            string decompFilePath = destProjFolder;
            string decompFileName = null;

            GZippedFile gzippedFile = null;
            FileStream fs = null;
            ArrayList gzippedFileArray = new ArrayList();

            try
            {
                fs = UnzipFile(seedFileName, singleFileName);

              if (fs != null)
                {
                    while (fs.Position != fs.Length)
                    {
                        gZippedFileInfo = null;
                        // Skips empty lines, such as the newline left after each body, until a
                        // header or the end of the stream.
                        while (string.IsNullOrEmpty(gZippedFileInfo) && 
                                    fs.Position != fs.Length)
                        {
                            gZippedFileInfo = ReadLine(fs);
                        }
                        
                        if (!string.IsNullOrEmpty(gZippedFileInfo))
                        {
                            gzippedFile = 
                                GZippedFile.GetGZippedFile(gZippedFileInfo);

                            // Entries with zero length are not written, and no body bytes need
                            // skipping for them.
                            if (gzippedFile != null && gzippedFile.Length > 0)
                            {
                                // get the decompress file name
                                string decompFileExt = 
                                    gzippedFile.FileName.Substring(gzippedFile.FileName.
                                                    IndexOf(PATH_EXT_SEPERATOR));

                                if (!IsFileNamePart(decompFileExt))
                                {
                                    // skip entries that name another folder
                                    fs.Seek(gzippedFile.Length, SeekOrigin.Current);
                                    continue;
                                }

                                // The output path is the folder string plus the extension taken
                                // from the first dot; for example "C:\proj\site" and
                                // "layerFoo.dwg" give "C:\proj\site.dwg".
                                decompFileName = decompFilePath + decompFileExt;

                                gzippedFileArray.Add(gzippedFile);

                                // WriteFile consumes exactly Length bytes, leaving the stream at
                                // the separator newline that the next pass skips.
                                WriteFile(fs, gzippedFile.Length, decompFileName);
                                filenames.Add(decompFileName);
                            }
                        }
                    } // while File.Eof
              }       
            }
            catch (Exception ex)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Release, typeof(GZip), "Decompress", ex);
                throw ex;
            }
            finally
            {
                if (fs != null)
                {
                    // The stream must be closed here so the temporary file can be deleted
                    // afterwards.
                    fs.Close();
                    fs = null;
                } 
            }

            try
            {
                // delete the temp sinlge file
                File.Delete(singleFileName);
            }
            catch (Exception ex)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Release, typeof(GZip), "Decompress", ex);
                throw ex;
            }            
            return true;
        }

        /// <summary>
        /// True when the text contains none of the characters the platform forbids in file names,
        /// such as a directory separator.
        /// </summary>
        private static bool IsFileNamePart(string namePart)
        {
            return namePart.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        /// <summary>
        /// Reads byte by byte up to and including the next '\n', leaving the stream just after it.
        /// </summary>
        private static string ReadLine(FileStream fs)
        {
            string s = string.Empty;

            byte[] bytes = new byte[4096];
            byte curBytes = 0;
            byte terminateByte = (byte)('\n');
            int i = 0;  

            while (curBytes != terminateByte)
            {
                curBytes = (byte)fs.ReadByte();
                bytes[i] = curBytes;
                i++;
            }
            
            // Drops the terminating newline; Encoding.Default matches the encoding
            // CreateSingleFile used for the header.
            s = Encoding.Default.GetString(bytes, 0, i-1);
            return s;
        }

        /// <summary>
        /// Copies the next fileLength bytes of inpFs into a new or replaced file, creating its
        /// directory first when needed.
        /// </summary>
        private static void WriteFile(FileStream inpFs, int fileLength, string outFileName)
        {
            FileStream outFs = null;
            try
            {
                string fileDir = Path.GetDirectoryName(outFileName);
                // Path.GetDirectoryName gives null or empty for a bare name, and no directory is
                // created in that case.
                if (!string.IsNullOrEmpty(fileDir) && fileDir != outFileName &&
                    !Directory.Exists(fileDir))
                {                  
                    Directory.CreateDirectory(fileDir);
                }

                byte[] bytes = new byte[fileLength];
                 int numbBytesRead = inpFs.Read(bytes, 0, fileLength);

                 outFs = new FileStream(outFileName, FileMode.Create, FileAccess.Write, 
                                        FileShare.None);
                 outFs.Write(bytes, 0, bytes.Length);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (outFs != null)
                {
                    outFs.Flush();
                    outFs.Close();
                    outFs = null;
                }
            }
        }

       
        /// <summary>
        /// Inflates the archive in 4096-byte chunks until Read returns 0, then reopens the output
        /// for reading.
        /// </summary>
        private static FileStream UnzipFile(string seedFileName, string outFileName)
        {
            FileStream seedFs = null;
            GZipStream gzs = null;
            FileStream outFs = null;
            byte[] bytes = new byte[4096];
            int numBytesRead = 0;
            
            try
            {
                seedFs = new FileStream(seedFileName, FileMode.Open, FileAccess.Read, 
                                        FileShare.Read);
                outFs = new FileStream(outFileName, FileMode.Create, FileAccess.Write, 
                                        FileShare.None);
                                
                gzs = new GZipStream(seedFs, CompressionMode.Decompress, true);

                
                do
                {
                    numBytesRead = gzs.Read(bytes, 0, 4096);

                    if (numBytesRead != 0)
                    {
                        outFs.Write(bytes, 0, numBytesRead);
                    }

                } while (numBytesRead != 0);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (gzs != null)
                {
                    gzs.Close();
                    gzs = null;
                }

                if (outFs != null)
                {
                    outFs.Close();
                    outFs = null;
                }

                if (seedFs != null)
                {
                    seedFs.Close();
                    seedFs = null;
                }
            }

            // The stream is opened with FileShare.None and left positioned at 0; the caller owns
            // it and must close it.
            outFs = new FileStream(outFileName, FileMode.Open, FileAccess.Read, FileShare.None);
            return outFs;
        }
    }
}
