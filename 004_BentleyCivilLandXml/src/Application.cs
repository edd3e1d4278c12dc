/*
 * Wraps a native LandXML library through P/Invoke, exporting a DTM to a LandXML file and importing
 * surfaces by passing managed delegates that the native browse calls invoke from within the call.
 * The callbacks write into static ArrayLists, which each browse method resets first and copies
 * into its returned array afterwards, so these calls share process-wide state and must not
 * overlap. For named imports, native code offers each surface name to surfaceImportHandler, which
 * records the name and pushes the current import-type flags before approving a requested one.
 * Native result codes go through CheckHRESULT, and on failure the out errorId picks the managed
 * exception thrown.
 */
using System;
using System.Collections;
using System.Text;
using System.Runtime.InteropServices;


namespace Bentley.Civil.LandXml
{
	using DTM = Bentley.Civil.DTM.DTM;

	internal delegate int SurfaceBrowsing(DTM dtmInput, string fileName);
}

namespace Bentley.Civil.LandXml.Unmanaged
{
	using DTM = Bentley.Civil.DTM.DTM;

	/// <summary>
	/// Native browse callback receiving a native DTM pointer and a surface name; every handler of
	/// this type here returns 0.
	/// </summary>
	internal delegate int USurfaceBrowsing(IntPtr pDtmInput, string fileName);
	/// <summary>
	/// Called with each surface name during the import browse; the bool answer goes back to native
	/// code, true only for names in the required list.
	/// </summary>
	internal delegate bool USurfaceBrowsingImport(string surfaceName);

	internal class Application
	{
		/// <summary>
		/// Both the buffer capacity and the length reported to GetShortPathName, so the two always
		/// agree.
		/// </summary>
		private const int MAX_PATH = 260;

		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		public static extern int GetShortPathName([MarshalAs(UnmanagedType.LPTStr)]string path,
			[MarshalAs(UnmanagedType.LPTStr)]StringBuilder shortPath, int shortPathLength);
        /// <summary>
        /// These module imports serve only the export-options availability probe.
        /// </summary>
        [DllImport("kernel32", SetLastError = true)]
        static extern IntPtr GetModuleHandle(string lpFileName);
        [DllImport("kernel32", SetLastError = true)]
        static extern IntPtr LoadLibrary(string lpFileName);
        [DllImport("kernel32", SetLastError = true)]
        static extern Boolean FreeLibrary(IntPtr hModule);
        [DllImport("kernel32", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
        static extern UIntPtr GetProcAddress(IntPtr hModule, string procName);
        private static string m_PathName;
        /// <summary>
        /// Result list for the DAT and TIN export methods, reset at the start of each and cleared
        /// after copying out.
        /// </summary>
        private static ArrayList m_FileTable = new ArrayList(0);
		/// <summary>
		/// DTMs built by surfaceHandler during a browse; reset before and cleared after each
		/// BrowseSurfaces call.
		/// </summary>
		private static ArrayList m_DtmInputTable = new ArrayList(0);		
		/// <summary>
		/// Requested names, compared by surfaceImportHandler using exact, case-sensitive string
		/// equality.
		/// </summary>
		private static ArrayList m_requiredSurfaces = new ArrayList();
		/// <summary>
		/// Every surface name offered during the latest import browse; ListSurfaces reads it back.
		/// </summary>
		private static ArrayList m_surfaceList = new ArrayList();
		/// <summary>
		/// Import-type flags sent to native code each time a requested surface is accepted; both
		/// start true.
		/// </summary>
		private static bool m_importSourceData = true;
		private static bool m_importDefinitions = true;

		internal static bool ImportSourceData
		{
			get {return m_importSourceData;}
			set {m_importSourceData = value;}
		}

		internal static bool ImportDefinitions
		{
			get {return m_importDefinitions;}
			set {m_importDefinitions = value;}
		}

		[DllImport("bcivilDTMLandXml.3.0.dll", EntryPoint = "bcDTMLandXML_setImportTypes")]
		internal static extern void do_SetImportTypes( Boolean sourceData, Boolean definition);

		/// <summary>
		/// CheckHRESULT treats any nonzero return as failure.
		/// </summary>
		[DllImport("bcivilDTMLandXml.3.0.dll", EntryPoint = "TelremexComCW_IsFailure")]
		internal static extern uint Failed(Int32 hResult);

		/// <summary>
		/// Entry point without application name or include options; chosen only when both include
		/// flags are true and the application name is empty.
		/// </summary>
		[DllImport("bcivilDTMLandXml.3.0.dll", EntryPoint = "_DTM_exportLandXmlFileWithUnits")]
		internal static extern int do_exportDtmToFileWithUnits(IntPtr self, string dtmName, string fileName,
			string projectName, string projectDescr, string version, bool isMetric, string unit, out int errorId);

		/// <summary>
		/// ExportDtmToFileWithIncFeatureTinOptionsIsAvailable checks whether the library exports
		/// this entry point.
		/// </summary>
		[DllImport("bcivilDTMLandXml.3.0.dll", EntryPoint = "_DTM_exportLandXmlFileWithUnitsAndExportOptions")]
		internal static extern int do_exportDtmToFileWithUnitsAndExportOptions(IntPtr self, string dtmName, string fileName,
			string projectName, string projectDescr, string version, string applicationName, bool isMetric, string unit,
            out int errorId, bool includeFeatures, bool includeTriangles);

		[DllImport("bcivilDTMLandXml.3.0.dll", EntryPoint = "_LANDXML_browseSurface")]
		internal static extern int do_browseSurfaces(string fileName,
			   USurfaceBrowsing hdlP,out int errorId);

		/// <summary>
		/// Units come back through a caller-allocated StringBuilder whose capacity is passed as
		/// unitsLen.
		/// </summary>
		[DllImport("bcivilDTMLandXml.3.0.dll", EntryPoint = "_LANDXML_browseSurfaceWithUnits")]
		internal static extern int do_browseSurfacesImportWithUnits(string fileName, USurfaceBrowsing hdlP,
			USurfaceBrowsingImport hdlImportP, out int errorId, out bool isMetric, StringBuilder units, int unitsLen);

		internal static void ExportDtmToFile(DTM exportedDtm, string fileName, string projectName,
			string projectDescr, string version, bool isMetric, string unit)
		{
			// Null dtmName, empty application name and both flags true make the full overload pick
			// the simpler native export.
			ExportDtmToFile(exportedDtm, null, fileName, 
				projectName, projectDescr, version, "", isMetric, unit, true, true);	
		}

		internal static void ExportDtmToFile(DTM exportedDtm, string dtmName, string fileName,
			string projectName, string projectDescr, string version, bool isMetric, string unit)
		{
		   ExportDtmToFile(exportedDtm, dtmName, fileName,
				projectName, projectDescr, version, "", isMetric, unit, true, true);
		}

		internal static void ExportDtmToFile(DTM exportedDtm, string dtmName, string fileName, 
			string projectName, string projectDescr, string version, string applicationName,
			 bool isMetric, string unit, bool includeFeatures, bool includeTriangles)
		{
			int errorId;			
			IntPtr pDtm = exportedDtm.ExternalHandle;
			int hr = 0;

			// Example: both flags true with applicationName "" takes the first branch;
			// applicationName "X" or either flag false goes to the options call, and so does a
			// null applicationName, since null is not equal to "".
			if (includeFeatures && includeTriangles && applicationName == "")
				hr = Application.do_exportDtmToFileWithUnits(pDtm, dtmName, fileName,
					projectName, projectDescr, version, isMetric, unit, out errorId);
			else
				hr = Application.do_exportDtmToFileWithUnitsAndExportOptions(pDtm, dtmName, fileName,
				projectName, projectDescr, version, applicationName, isMetric, unit, out errorId,
				includeFeatures, includeTriangles);
			
			// errorId is read only after the check fails; the caught exception is dropped and the
			// native id alone picks what is thrown.
			try
			{	CheckHRESULT(hr);
			}
			catch(Exception e)
			{
				// Id 3 means the output file could not be created; one fixed id maps to
				// OutOfMemoryException and any other value to a generic error.
				switch(errorId)
				{
					case -2147024882:
						throw new OutOfMemoryException();
					case 3:
						throw new InvalidOperationException("Unable to create the file:" + fileName);
					default:
						throw new InvalidOperationException("Error in native dll");
				}
			}
		}

		internal static DTM[] BrowseSurfaces(string fileName)
		{
			// Fresh lists per call keep DTMs from an earlier browse out of this result;
			// m_surfaceList is left untouched here.
			m_DtmInputTable = new ArrayList(0);		
			m_requiredSurfaces = new ArrayList();
			//have to use this workaround to call a C++ method in a C# way:
			//Setup a function handler to capture the messages and return to
			//the caller
			USurfaceBrowsing surfaces = new USurfaceBrowsing(surfaceHandler);
			int errorId;
			// The path is converted to short form first; surfaceHandler is invoked from within
			// this call and fills m_DtmInputTable.
			int hr = do_browseSurfaces(GetShortPath(fileName),surfaces, out errorId);
			try
			{	CheckHRESULT(hr);
			}
			catch(Exception e)
			{
				// The message for id 2 names the caller's path, not the shortened one.
				switch(errorId)
				{
					case -2147024882:
						throw new OutOfMemoryException();
					case 1:
						throw new InvalidOperationException("MS XML 4.0 is not installed");
					case 2:
						throw new InvalidOperationException("Unable to load the file:" + fileName);
					case 4:
						throw new InvalidOperationException("Add feature failed");
					default:
						throw new InvalidOperationException("Error in native dll");
				}
			}
			// Copies the collected DTMs out and clears the shared list; no surfaces yields a
			// zero-length array.
			DTM[] returnedDtmInput = new DTM[m_DtmInputTable.Count];
			m_DtmInputTable.CopyTo(returnedDtmInput);
			m_DtmInputTable.Clear();
			return returnedDtmInput;
		}

		internal static bool ExportDtmToFileWithIncFeatureTinOptionsIsAvailable()
		{
			bool libraryLoaded = false;
			// GetModuleHandle returns an already-mapped module without adding a reference, so that
			// handle must not be freed here.
			IntPtr hLib = GetModuleHandle("bcivilDTMLandXml.3.0.dll");
			if( hLib == IntPtr.Zero ) 
			{
				// more expensive (but still very fast), if library not already loaded
				hLib = LoadLibrary("bcivilDTMLandXml.3.0.dll");
				// Records that this method holds its own reference and must release it.
				libraryLoaded = true;
			}
			UIntPtr ptrToSubroutine = new UIntPtr(0);
			if( hLib != IntPtr.Zero ) 
			{
				ptrToSubroutine = GetProcAddress(hLib,"_DTM_exportLandXmlFileWithUnitsAndExportOptions");
				if( libraryLoaded == true )
				{
					// we loaded it ourselves -> free it again
					FreeLibrary(hLib);
				}
			}
			// A zero address means the entry point is absent or the library failed to load; both
			// report false.
			if( ptrToSubroutine != (UIntPtr)0 )
				return true;
			return false;
		}

		internal static DTM[] BrowseSurfaces(string fileName, string[] surfaceNames,
			out bool isMetric, out string unit)
		{
			m_DtmInputTable = new ArrayList(0);		
			m_requiredSurfaces = new ArrayList();
			m_surfaceList = new ArrayList();
			// A null list leaves m_requiredSurfaces empty, so no name is accepted and names are
			// only gathered, which ListSurfaces relies on.
			if (surfaceNames != null)
			{
				foreach(string surfaceName in surfaceNames)
					m_requiredSurfaces.Add(surfaceName);
			}

			//have to use this workaround to call a C++ method in a C# way:
			//Setup a function handler to capture the messages and return to
			//the caller

			int errorId;
			USurfaceBrowsing surfaces = new USurfaceBrowsing(surfaceHandler);
			USurfaceBrowsingImport importSurfaces = new USurfaceBrowsingImport(surfaceImportHandler);
			// The same capacity of 100 is passed so native code knows how much it may write.
			StringBuilder unitStr = new StringBuilder(100);
			int hr = do_browseSurfacesImportWithUnits(GetShortPath(fileName),surfaces,importSurfaces, out errorId,
				out isMetric, unitStr, 100);
			try
			{	CheckHRESULT(hr);
			}
			catch(Exception e)
			{
				switch(errorId)
				{
					case -2147024882:
						throw new OutOfMemoryException();
					case 1:
						throw new InvalidOperationException("MS XML 4.0 is not installed");
					case 2:
						throw new InvalidOperationException("Unable to load the file:" + fileName);
					case 4:
						throw new InvalidOperationException("Add feature failed");
					default:
						throw new InvalidOperationException("Error in native dll");
				}
			}
			// unit is assigned only after the check, so on an exception it never reaches the
			// caller.
			unit = unitStr.ToString();
			DTM[] returnedDtmInput = new DTM[m_DtmInputTable.Count];
			m_DtmInputTable.CopyTo(returnedDtmInput);
			m_DtmInputTable.Clear();
			return returnedDtmInput;
		}

		internal static string[] ListSurfaces(string fileName)
		{
			bool isMetric;
			string unit;
			// Runs an import browse with no requested names only to fill m_surfaceList; any
			// returned DTMs are discarded.
			BrowseSurfaces(fileName, null, out isMetric, out unit);
			return (string[])m_surfaceList.ToArray(typeof(string));	
		}

		private static int surfaceHandler(IntPtr pDtm, string surfaceName)
		{
			// The wrapped DTM stays in the shared table until BrowseSurfaces copies it out.
			DTM dtmInput = BuildFromPointer(pDtm);
			m_DtmInputTable.Add(dtmInput);
      
			return 0;
		}

		private static bool surfaceImportHandler(string surfaceName)
		{
			// Every offered name is recorded, whether or not it matches.
			m_surfaceList.Add(surfaceName);
			if (m_requiredSurfaces != null)
			{
				foreach(string item in m_requiredSurfaces)
				{
					if (surfaceName == item)
					{
						// Sent just before approving, so native code sees the current
						// ImportSourceData and ImportDefinitions values for each accepted surface.
						do_SetImportTypes(m_importSourceData, m_importDefinitions);
						return true;
					}
				}
			}

			return false;
		}


		private static DTM BuildFromPointer(IntPtr pDtm)
		{
			DTM dtm = DTM.FromHandle(pDtm);
			return dtm;
		}

		internal static string[] ExportSurfacesToDat(string fileName, string pathName)
		{
			m_FileTable = new ArrayList(0);
			USurfaceBrowsing surfaces = new USurfaceBrowsing(surfaceHandlerDat);
			m_PathName = pathName;
			int errorId;
			int hr = do_browseSurfaces(fileName, surfaces, out errorId);
			try
			{
				CheckHRESULT(hr);
			}
			catch(Exception)
			{
				// Any failure becomes one generic exception; errorId is not inspected.
				throw new InvalidOperationException("Error in dll");
			}
			string[] filesName = new string[m_FileTable.Count];
			m_FileTable.CopyTo(filesName);
			m_FileTable.Clear();

			return filesName;
		}

		internal static string[] ExportSurfacesToTin(string fileName, string pathName)
		{
			m_FileTable = new ArrayList(0);
			USurfaceBrowsing surfaces = new USurfaceBrowsing(surfaceHandlerTin);
			m_PathName = pathName;
			int errorId;
			int hr = do_browseSurfaces(fileName, surfaces, out errorId);
			try
			{	CheckHRESULT(hr);
			}
			catch (Exception)
			{
				// Same id mapping as BrowseSurfaces, except that id 4 falls through to the generic
				// message.
				switch (errorId)
				{
				case -2147024882:
					throw new OutOfMemoryException();
				case 1 :
					throw new InvalidOperationException("MS XML 4.0 is not installed");
				case 2 :
					throw new InvalidOperationException("Unable to load the file:" + fileName);
				default :
					throw new InvalidOperationException("Error in native dll");
				}
			}
			string[] filesName = new string[m_FileTable.Count];
			m_FileTable.CopyTo(filesName);
			m_FileTable.Clear();

			return filesName;
		}

		private static int surfaceHandlerTin(IntPtr pDtmInput, string surfaceName)
		{	
			return 0;
		}

		private static int surfaceHandlerDat(IntPtr pDtmInput, string surfaceName)
		{	
			return 0;
		}

		internal static void CheckHRESULT(int hResult)
		{   
			// Throws a plain Exception that callers here catch and translate using errorId.
			if (Failed(hResult) != 0)
				throw new Exception("DLL call failed");
		}

		private static string GetShortPath(string path)
		{
			StringBuilder shortPath = new StringBuilder(MAX_PATH);
			Application.GetShortPathName(path,shortPath,MAX_PATH);
			return shortPath.ToString();

		}
	}
}
