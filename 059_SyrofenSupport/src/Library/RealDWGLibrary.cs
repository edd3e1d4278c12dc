using System;
using System.IO;
using System.Reflection;
using Syrofen.Support.Win32Api;

namespace Syrofen.Support.Library
{
	/// <summary>
	/// Static utility class to handle native RealDWG library
	/// </summary>
	public sealed class RealDWGLibrary
	{
		private static readonly string REAL_DWG_SUB_DIR_NAME = "RealDWG";
		/// <summary>
		/// The SDK folder and the native folder share the name "RealDWG", and the reset check
		/// depends on that name.
		/// </summary>
		private static readonly string REAL_DWG_SDK_SUB_DIR_NAME = REAL_DWG_SUB_DIR_NAME;
		private static readonly string NATIVE_REAL_DWG_2017_DIR_NAME =  Path.Combine( REAL_DWG_SUB_DIR_NAME, "2017" );
		private static readonly string NATIVE_REAL_DWG_2018_DIR_NAME =  Path.Combine( REAL_DWG_SUB_DIR_NAME, "2018" );
		private static readonly string NATIVE_REAL_DWG_2019_DIR_NAME =  Path.Combine( REAL_DWG_SUB_DIR_NAME, "2019" );
		private static readonly string REAL_DWG_NATIVE_DLL_NAME = "Syrofen.RealDWG.dll";

		/// <summary>
		/// Set up and initialize the RealDWG native dll folder appropriately based on the InfoWorks/InfoSewer Platform(AutoCAD or RealDWG), 
		/// and its version in case of AutoCAD platform. 
		/// </summary>
		/// <param name="isPlatformTypeAutoCAD">true if the platform is AutoCAD; otherwise false.</param>
		/// <param name="platformVersion">the platform version string if its type is AutoCAD.</param>
		public static void InitializeRealDWGDllDirectory( bool isPlatformTypeAutoCAD, string platformVersion )
		{
			// The SDK search folder is set first, so the native DLL's dependencies can be found
			// when it is loaded.
			InitializeRealDWGSDKPath( isPlatformTypeAutoCAD );
			InitializeRealDWGNativeDllPath( isPlatformTypeAutoCAD, platformVersion );
		}

		/// <summary>
		/// Reset the realdwg native dll directory in case that the previous directory was this 
		/// local realdwg folder.
		/// </summary>
		public static void ResetRealDWGDllDirctory()
		{
			//Retrieves the application-specific portion of the search path used to locate DLLs.
			//https://docs.microsoft.com/en-us/windows/desktop/api/winbase/nf-winbase-getdlldirectoryw
			System.Text.StringBuilder path = new System.Text.StringBuilder( 2048 );
			string oldDllDirectory = null;
			// A zero result counts as no DLL directory being set, and the reset then does nothing.
			if( Kernel32Dll.GetDllDirectory( path.Capacity, path ) != 0 )
			{
				oldDllDirectory = path.ToString();
			}

			// Only a DLL directory whose last folder is "RealDWG" is cleared; a directory set
			// elsewhere is left alone.
			if( oldDllDirectory == null || !IsEndingWithRealDWGDirectory( oldDllDirectory ) )
			{
				return;
			}

			//Removes the current directory from the search path for loaded DLLs and sets it to the default search path.
			//https://docs.microsoft.com/en-us/windows/desktop/api/winbase/nf-winbase-setdlldirectoryw
			Kernel32Dll.SetDllDirectory( String.Empty );
		}

		#region Load RealDWG Native Interop

		private static void InitializeRealDWGNativeDllPath( bool isPlatformTypeAutoCAD, string platformVersion )
		{
			string realDWGDirname = String.Empty;
			if( isPlatformTypeAutoCAD )
			{
				// Version strings that start with "21." map to 2017 and "22." to 2018; any other
				// AutoCAD version uses the 2019 folder.
				if( IsAutoCAD2017Version( platformVersion ) )
				{
					realDWGDirname = NATIVE_REAL_DWG_2017_DIR_NAME;
				}
				else if( IsAutoCAD2018Version( platformVersion ) )
				{
					realDWGDirname = NATIVE_REAL_DWG_2018_DIR_NAME;
				}
				else
				{
					realDWGDirname = NATIVE_REAL_DWG_2019_DIR_NAME;
				}
			}
			else
			{
				//When the platform is RealDWG
				realDWGDirname = NATIVE_REAL_DWG_2018_DIR_NAME;
			}

			// The folders are found relative to this assembly's own location, not the working
			// directory.
			string localPath = Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location );
			string realDWGDirPath = Path.Combine( localPath, realDWGDirname );
			string realdwgNativePath = Path.Combine( realDWGDirPath, REAL_DWG_NATIVE_DLL_NAME );

			//loads the specified module into the address space of the calling process.
			//https://docs.microsoft.com/en-us/windows/desktop/api/LibLoaderAPI/nf-libloaderapi-loadlibraryexw
			//The third parameter is LOAD_LIBRARY_SEARCH_DEFAULT_DIRS (0x1000).
			Kernel32Dll.LoadLibraryEx( realdwgNativePath, 0, 0x1000 );
		}

		private static bool IsAutoCAD2017Version( string platformVersion )
		{
			// StartsWith with no comparison given is culture-sensitive, and a null version throws.
			bool is2017Platform = platformVersion.StartsWith( "21." );
			return is2017Platform;
		}

		private static bool IsAutoCAD2018Version( string platformVersion )
		{
			bool is2018Platform = platformVersion.StartsWith( "22." );
			return is2018Platform;
		}

		#endregion

		#region Load RealDWG dependency DLLs

		private static void InitializeRealDWGSDKPath( bool isPlatformTypeAutoCAD )
		{
			// The SDK folder is added to the search path only on the RealDWG platform, not on
			// AutoCAD.
			bool realdwgActivated = !isPlatformTypeAutoCAD;
			if( realdwgActivated )
			{
				// Tell Windows the absolute path to the RealDWG DLL folder.
				string localPath = Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location );
				string realDwgDir = Path.Combine( localPath, REAL_DWG_SDK_SUB_DIR_NAME );
				//Adds a directory to the search path used to locate DLLs for the application.
				//https://docs.microsoft.com/en-us/windows/desktop/api/winbase/nf-winbase-setdlldirectoryw
				Kernel32Dll.SetDllDirectory( realDwgDir );
			}
		}

		private static bool IsEndingWithRealDWGDirectory( string oldDllDirectory )
		{
			char[] fileDelimiter = { '\\' };
			// A trailing backslash leaves an empty last segment, so a path like "...\\RealDWG\\"
			// does not match.
			string[] pathSegments = oldDllDirectory.Split( fileDelimiter );
			if( pathSegments.Length == 0 )
			{
				return false;
			}

			bool lastIsRealDWG = pathSegments[pathSegments.Length - 1].Equals( REAL_DWG_SDK_SUB_DIR_NAME, StringComparison.OrdinalIgnoreCase );
			return lastIsRealDWG;
		}

		#endregion

	}
}
