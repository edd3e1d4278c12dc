using System;
using System.IO;
using System.Diagnostics;
using System.Globalization;

using Syrofen.Support.Win32Api;


namespace Syrofen.Support.Library
{
	/// <summary>
	/// Static process library.
	/// </summary>
	public sealed class ProcessLibrary
	{
		/// <summary>
		/// Dump modules to the log file.
		/// </summary>
		public static void ListLoadedModules( TextWriter atw )
		{
			// Modules whose file no longer exists on disk are left out of the list.
			foreach( ProcessModule module in Process.GetCurrentProcess().Modules )
			{
				string filename = module.FileName;
				if( File.Exists( filename ) )
				{
					using( FileStream fileStream = File.OpenRead( filename ) )
					{
						atw.Write( string.Format( CultureInfo.InvariantCulture, "\r\n{0}Size:             {1} bytes\r\n", module.FileVersionInfo, fileStream.Length ) );
					}
				}
			}
		}


		/// <summary>
		/// Works around console debugging CLR bug and waits "forever". Equivalent to calling WaitForExit() with no arguments.
		/// </summary>
		/// <param name="process">Process to wait on for exit</param>
		public static void WaitForExit( Process process )
		{
			// On runtimes after version 1, the wait goes straight to the Win32 call instead of the
			// managed WaitForExit.
			if( System.Environment.Version.Major == 1 )
			{
				// Call the managed implementation
				process.WaitForExit();
			}
			else
			{
				// Int32.MaxValue milliseconds is about 24.8 days; here that is counted as
				// "forever".
				Kernel32Dll.WaitForSingleObject( process.Handle, Int32.MaxValue );
			}
		}


		/// <summary>
		///	x64 == 64bit process running on a x64 machine.
		/// x32 == 64bit process running on a x86 machine.
		/// x32 == 32bit process running on either machine.
		/// </summary>
		public static bool IsRunningAs64Bit
		{
			get
			{	
				// Pointers are 8 bytes only in a 64-bit process, so a 32-bit process on a 64-bit
				// machine gives false.
				return ( IntPtr.Size == 8 );
			}
		}

		
		private ProcessLibrary()
		{
		}
	}
}
