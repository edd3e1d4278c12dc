using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Cad;
using System.IO;

namespace Syrofen.DgnPlatform
{
    public partial class DgnDbLibrary
    {
#region Fields

        // Assume that all calls to library are going to be on the same thread. Memorize.
        private static uint s_threadId = 0;

        /// <summary>
        /// Absolute path for location of the DgnDb runtime.
        /// </summary>
        private static string s_dgndbDirectory = null;
        private static string s_dgnV8ConverterExecutable = null;
        private static unsafe void* s_libraryHandle = null;
    #endregion // Fields

#region Public Methods

        #region - Call library -

        /// <summary>
        /// Initialize runs before the null check, so the library is set up even when there is
        /// nothing to close.
        /// </summary>
        public static void CloseDgnDb(DgnDbDataSource dataSource)
        {
            Initialize();

            if (dataSource != null)
            {
                dataSource.Dispose();
            }
        }

        /// <summary>
        /// Returns false when the converter reports errors; the error is traced with the source
        /// file name and not thrown.
        /// </summary>
        public static bool ConvertDgnV8File(string dgnV8Filename, string dgndbFilename, string modelname)
        {
            Initialize();

            DgnV8Converter converter = new DgnV8Converter(DgnV8ConverterExecutable);
            bool isOK = converter.Convert(dgnV8Filename, dgndbFilename, modelname);
            if (!isOK)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Release, String.Format("Conversion from DgnV8 to iDgnDb ended with errors for file '{0}'", dgnV8Filename));
            }

            return isOK;
        }

        /// <summary>
        /// A missing source file yields an empty array rather than an exception. Otherwise four
        /// proxies (point, line, polyline, polygon) share one loader, so conversion is deferred to
        /// that loader.
        /// </summary>
        public static ICADFileDataSet[] LoadDgnV8File(string filename, string modelname)
        {
            if (!File.Exists(filename))
            {
                return new ICADFileDataSet[] { };
            }

            // Cache file for DgnDb file 
            string intermediateFilename = GetCacheFilename(filename);
            // A cache path of 260 characters or more is refused before any file work, since it
            // would exceed the classic Windows path limit.
            if (intermediateFilename.Length >= 260)
            {
                throw new PathTooLongException(TextManager.Current["DgnDbCacheFileExceedsMaxPath", intermediateFilename]);
            }

            if (File.Exists(intermediateFilename))
            {
                // Check if we need to regenerate the DgnDb file and have a chance to convert dgn V8 file to it
                DateTime converterWriteTime = File.GetCreationTimeUtc(intermediateFilename);
                DateTime dgnV8FileWriteTime = File.GetLastWriteTimeUtc(filename);
                // Only a source strictly older than the cache reuses it; equal timestamps fall
                // through to a fresh conversion.
                if (dgnV8FileWriteTime < converterWriteTime)
                {
                    // DgnV8 file is OLDER than cached DgnDb file. Load that cached file.
                    // But this case may happen only if the converter was unable to create the dgndb file.
                    ICADFileDataSet[] datasets = LoadDgnDbFile(intermediateFilename, modelname);
                    // An empty result from the cached copy is treated as a broken cache, and the
                    // code falls through to convert again.
                    if (null != datasets && datasets.Length > 0)
                    {
                        return datasets;
                    }
                    TraceLibrary.WriteLine(HmTraceLevel.Release, String.Format("Loading the DgnDb from the intermediate file '{0}' failed. Running the DgnV8Converter again.", intermediateFilename));
                }
            }

            // Either we have no cached file yet or old case generated unsatisfactory output.
            DgnV8Converter converter = new DgnV8Converter(DgnV8ConverterExecutable);
            // Checked here so a missing converter fails at load time rather than later, inside the
            // deferred loader.
            if (!File.Exists(converter.Executable))
            {
                throw new FileNotFoundException(TextManager.Current["DgnV8ConverterDoesNotExist", converter.Executable]);
            }

            DgnDbDataSetLoader loader = new DgnV8DataSetLoader(converter, filename, intermediateFilename, modelname);

            DgnDbFileDataSetProxy[] datasets1 = new DgnDbFileDataSetProxy[]
                { 
                    new DgnDbFileDataSetProxy(loader, CADEntityType.Point),
                    new DgnDbFileDataSetProxy(loader, CADEntityType.Line),
                    new DgnDbFileDataSetProxy(loader, CADEntityType.Polyline),
                    new DgnDbFileDataSetProxy(loader, CADEntityType.Area)
                };
            return datasets1;
        }

        /// <summary>
        /// Same flow as LoadDgnV8File, but the copy comes from the packaged model itself and no
        /// converter executable is needed, so its existence is not checked.
        /// </summary>
        public static ICADFileDataSet[] LoadIModelFile(string filename)
        {
            Initialize();

            if (!File.Exists(filename))
            {
                return new ICADFileDataSet[] { };
            }

            // Cache file for DgnDb file 
            string intermediateFilename = GetCacheFilename(filename);
            if (intermediateFilename.Length >= 260)
            {
                throw new PathTooLongException(TextManager.Current["DgnDbCacheFileExceedsMaxPath", intermediateFilename]);
            }

            if (File.Exists(intermediateFilename))
            {
                // Check if we need to regenerate the DgnDb file and have a chance to convert dgn V8 file to it
                DateTime converterWriteTime = File.GetCreationTimeUtc(intermediateFilename);
                DateTime iModelFileWriteTime = File.GetLastWriteTimeUtc(filename);
                if (iModelFileWriteTime < converterWriteTime)
                {
                    // iModel file is OLDER than cached DgnDb file. Load that cached file.
                    // But this case may happen only if the converter was unable to create the dgndb file.
                    ICADFileDataSet[] datasets = LoadDgnDbFile(intermediateFilename, null);
                    if (null != datasets && datasets.Length > 0)
                    {
                        return datasets;
                    }
                    TraceLibrary.WriteLine(HmTraceLevel.Release, String.Format("Loading the DgnDb from the intermediate file '{0}' failed. Extracting the DgnDb from the i-Model again.", intermediateFilename));
                }
            }

            DgnDbDataSetLoader loader = new IModelDataSetLoader(filename, intermediateFilename);

            DgnDbFileDataSetProxy[] datasets1 = new DgnDbFileDataSetProxy[]
                { 
                    new DgnDbFileDataSetProxy(loader, CADEntityType.Point),
                    new DgnDbFileDataSetProxy(loader, CADEntityType.Line),
                    new DgnDbFileDataSetProxy(loader, CADEntityType.Polyline),
                    new DgnDbFileDataSetProxy(loader, CADEntityType.Area)
                };
            return datasets1;
        }

        public static string[] GetModelNames(string filename)
        {
            Initialize();
            // Always returns an empty array after initializing; no model names are read from the
            // file.
            return new string[] { };
        } 
        #endregion

        /// <summary>
        /// The whole source path becomes one flat name in the temp folder, so different folders
        /// give different caches. For example, C:\data\a.dgn becomes C__data_a.idgndb.
        /// </summary>
        public static string GetCacheFilename(string dgnV8Filename)
        {
            string extension = DgnDbLibrary.FileExtension;
            string mangledFilename = Path.ChangeExtension(dgnV8Filename, extension);
            mangledFilename = mangledFilename.Replace("\\", "_");
            mangledFilename = mangledFilename.Replace(":", "_");
            return Path.Combine(Path.GetTempPath(), mangledFilename);
        }

        /// <summary>
        /// Go desctructure all static known variables since they stored
        /// internally in unmanaged code heap (process memory for library).
        /// Note that actual library may be not unloaded from memory,
        /// even if its counter of process loading it may reach zero.
        /// </summary>
        public unsafe static void Terminate(bool isProgramExiting)
        {
            if (s_threadId != 0)
            {
                // Uninitialize is called only if a thread id was recorded, which makes a second
                // Terminate a no-op.
                dgndbaccessUninitialize(isProgramExiting);
                
                // The library handle is released only when the program is not exiting.
                if (!isProgramExiting && s_libraryHandle != null)
                {
                    FreeLibrary(s_libraryHandle);
                }

                s_threadId = 0;
                s_dgndbDirectory = null;
                s_libraryHandle = null;
            }
        }

        /// <summary>
        /// Provide absolute path for location of DgnDb support.
        /// Note that it can be safely called before library itself is loaded.
        /// </summary>
        /// <param name="dgndbDirectory">Absolute path to DgnDb runtime.</param>
        public static void SetDgnDbRuntimeDirectory(string dgndbDirectory)
        {
            bool isTheSameDirectory = 
                (0 == string.Compare(dgndbDirectory, s_dgndbDirectory, StringComparison.InvariantCultureIgnoreCase));

            // Repeating the same directory is ignored once a thread id is set; before that the
            // path is still checked and stored again.
            if (!isTheSameDirectory || (s_threadId == 0))
            {
                // Once set, the runtime directory cannot be switched to a different one; the
                // comparison ignores case.
                if (s_dgndbDirectory != null && !isTheSameDirectory)
                {
                    string[] parameters = new string[] { s_dgndbDirectory, dgndbDirectory };
                    throw new InvalidOperationException(TextManager.Current["DgnDbRuntimeDirectoryDiffer", parameters]);
                }

                if (!Directory.Exists(dgndbDirectory))
                {
                    string[] parameters = new string[] { dgndbDirectory };
                    throw new DirectoryNotFoundException(TextManager.Current["DgnDbRuntimeDirectoryDoesNotExist", parameters]);
                }

                s_dgndbDirectory = dgndbDirectory;
            }
        }

        public static string GetDgnDbRuntimeDirectory()
        {
            return s_dgndbDirectory;
        }


#endregion // Public Methods

#region Public Properties

        public static string FileExtension
        {
            get
            {
                return ".idgndb";
            }
        }

        public static int LastErrorStatus
        {
            get 
            {
                Initialize();
                return DgnDbLibrary.dgndbGetLastError(); 
            }
        }

        public static string LastErrorText
        {
            get 
            {
                // Initialize is called twice here; the second call has no separate purpose in this
                // getter.
                Initialize();
                Initialize();
                int status = DgnDbLibrary.dgndbGetLastError();
                // Returns null when the status has no matching DgnDbResult name.
                return Enum.GetName(typeof(DgnDbResult), status);
            }
        }

        public static string DgnV8ConverterExecutable
        {
            get
            {
                Initialize();
                // The path is resolved once and cached. If the first location is missing, the
                // second is stored even if it does not exist either, so callers check existence
                // themselves.
                if (s_dgnV8ConverterExecutable == null)
                {
                    s_dgnV8ConverterExecutable = Path.GetFullPath(Path.Combine(
                        s_dgndbDirectory, @"..\MapMobilePublisher\SampleDgnV8Converter.exe"));
                    if (!File.Exists(s_dgnV8ConverterExecutable))
                    {
                        // Alternative location of the converter executable.
                        s_dgnV8ConverterExecutable = Path.GetFullPath(Path.Combine(
                            s_dgndbDirectory, @"..\..\MapMobilePublisher\SampleDgnV8Converter.exe"));
                    }
                }
                return s_dgnV8ConverterExecutable;
            }

            set
            {
                // Only an existing file is accepted, so an explicit setting always points to a
                // real executable.
                if (!File.Exists(value))
                {
                    throw new FileNotFoundException(TextManager.Current["DgnV8ConverterDoesNotExist", value]);
                }

                s_dgnV8ConverterExecutable = value;
            }
        }

#endregion // Public Properties
    }
}
