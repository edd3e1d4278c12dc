// Stand-in for the native entry points of DgnDbLibrary (the maker's DgnDb access library, loaded from
// the DgnDb runtime folder), declared nowhere in the tree. The library can't be had: Initialize loads
// nothing, and OpenDgnDb, LoadDgnDbFile and ExtractProject open, load and extract no file and say so
// on the trace and through the last status, ERROR_NotOpen.
using System;
using System.IO;
using Syrofen.Support.Cad;
using Syrofen.Support.Library;

namespace Syrofen.DgnPlatform
{
    public partial class DgnDbLibrary
    {
        private static int s_lastError = (int)DgnDbResult.STATUS_Success;

        /// <summary>Notes the calling thread, as the library's start does; no library is loaded.</summary>
        private static void Initialize()
        {
            if (s_threadId == 0)
            {
                s_threadId = (uint)System.Threading.Thread.CurrentThread.ManagedThreadId;
            }
        }

        private static int dgndbGetLastError()
        {
            return s_lastError;
        }

        private static void dgndbaccessUninitialize(bool isProgramExiting)
        {
        }

        private static unsafe void FreeLibrary(void* libraryHandle)
        {
        }

        private static void Refuse(string filename)
        {
            s_lastError = (int)DgnDbResult.ERROR_NotOpen;
            TraceLibrary.WriteLine(HmTraceLevel.Release, DgnDbNativeLibrary.NotAvailable + " (" + filename + ")");
        }

        /// <summary>Would open the DgnDb file; opens none, so answers null.</summary>
        public static DgnDbDataSource OpenDgnDb(string filename, string modelname, bool readOnly)
        {
            Initialize();
            Refuse(filename);
            return null;
        }

        /// <summary>Would load the point, polyline, polygon and text data sets of the file; loads none.</summary>
        public static ICADFileDataSet[] LoadDgnDbFile(string filename, string modelname)
        {
            Initialize();
            Refuse(filename);
            return new ICADFileDataSet[] { };
        }

        /// <summary>Would extract the DgnDb of an i-model; extracts none (no file is written).</summary>
        public static void ExtractProject(string imodelFilename, string dgndbFilename)
        {
            Initialize();
            Refuse(imodelFilename);
        }
    }
}
