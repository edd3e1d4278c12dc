using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;

using Syrofen.Support.Support;

namespace Syrofen.Support.Library
{
	/// <summary>
	/// Static reflection library.
	/// </summary>
	public sealed class ReflectionLibrary
	{
		/// <summary>
		/// Extract buffer size.
		/// </summary>
		static readonly int EXTRACT_BUFFER_SIZE = 1024;


		/// <summary>
		/// Determines if an assembly is dynamic.
		/// </summary>
		/// <param name="aassembly">An assembly.</param>
		/// <returns>True if it's dynamic, false otherwise.</returns>
		public static bool IsDynamicAssembly( Assembly aassembly )
		{
			// Use reflection to access the new runtime-level IsDynamic property.
			if ( System.Environment.Version.Major > 3 )
			{
				// Reflection is used so the code still compiles against framework versions that
				// have no IsDynamic property.
				PropertyInfo info = aassembly.GetType().GetProperty( "IsDynamic", BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty );
				return (bool)info.GetValue( aassembly, null );
			}
			else	// Fall back on the CLR 1.0 method...
			{
				return aassembly.ManifestModule is ModuleBuilder;
			}
		}


		/// <summary>
		/// Extracts a resource from an assembly.
		/// </summary>
		/// <param name="aassembly">The assembly.</param>
		/// <param name="asPathResource">The assembly resource path.</param>
		/// <param name="asPathOut">The exraction path.</param>
		public static void ExtractResource( Assembly aassembly, string asPathResource, string asPathOut )
		{
			// The file is made writable first, because FileMode.Create cannot overwrite a
			// read-only file.
			if( File.Exists( asPathOut ) )
				FileLibrary.SetReadWrite( asPathOut );

			// Extract the stream.
			Stream streamAssembly   = aassembly.GetManifestResourceStream( asPathResource );
			Stream streamOutput		= File.Open( asPathOut, FileMode.Create );
			BufferedStream bufferedinput	= new BufferedStream( streamAssembly );
			BufferedStream bufferedoutput	= new BufferedStream( streamOutput );
			try
			{
				byte [] arrayBytes = new byte[ EXTRACT_BUFFER_SIZE ];
				int length;
				while( ( length = bufferedinput.Read( arrayBytes, 0, EXTRACT_BUFFER_SIZE ) ) > 0 )
					bufferedoutput.Write( arrayBytes, 0, length );
			}
			finally
			{
				// The output is flushed even after a failure, so a partly written file can be left
				// behind.
				bufferedoutput.Flush();
				bufferedinput.Close();
				bufferedoutput.Close();
			}
		}


		/// <summary>
		/// Loads an assembly module if it has not already been loaded.
		/// </summary>
		/// <param name="assemblyPath">The fully qualified path to the assembly to be loaded.</param>
		/// <returns>The assembly is it has already been loaded, or it was loaded successfully.  Otherwise,
		/// null.</returns>
		public static Assembly LoadAssemblyIfNotAlreadyLoaded( string assemblyPath )
		{
			Assembly retVal = null;
		    string assemblyFileName = Path.GetFileName( assemblyPath );
		    bool assemblyLoaded = false;

			// Determine if it has already been loaded.
		    Assembly[] loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();

		    foreach( Assembly loadedAssembly in loadedAssemblies )
		    {
		        // Both the module file name and the full path must match, ignoring case. The same
		        // file loaded from another folder is not counted as loaded.
		        if( ( String.Compare( loadedAssembly.ManifestModule.Name, assemblyFileName, true ) == 0 ) &&
		            ( String.Compare( loadedAssembly.Location, assemblyPath, true ) == 0 ) )
		        {
		            retVal = loadedAssembly;
		            assemblyLoaded = true;
		            break;
		        }
		    }

			// Attempt to load if we don't already have it.
			if( !assemblyLoaded )
			{
				try
				{
					// Load the assembly if it exists, otherwise return null.
					if( File.Exists( assemblyPath ) )
					{
						// A missing file gives null without an exception; load errors are written
						// to the trace and also give null.
						retVal = Assembly.LoadFrom( assemblyPath );
					}
				}
				catch( Exception ex )
				{
					TraceLibrary.WriteLine( HmTraceLevel.Release, ex.Message );
				}
			}

			return retVal;
		}


		//////////////////////////////////////////////////////////////////////
		// CTOR
		//////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Constructs a new instance.
		/// </summary>
		private ReflectionLibrary()
		{
		}
	}
}
