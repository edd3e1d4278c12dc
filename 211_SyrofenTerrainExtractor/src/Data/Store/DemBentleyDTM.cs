/*
 * Loads a Bentley terrain surface from a .tin, .dtm or .fil file, chosen by extension, and holds
 * it in a static field that every instance shares. In interactive use BrowseForFile runs first.
 * Its handlers import a .dtm file, or let the user pick one triangulation string from a .fil file,
 * and store the result in the shared field. The shorter Load overload then copies that field into
 * DTMInput. The longer Load overload reopens the file itself and, for .fil files, finds the string
 * by a "ModelName::StringName" key without showing a dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Bentley.Civil.DTM;
using Bentley.Civil.MX.ModelFile;

using Syrofen.Framework.Application;
using Syrofen.LicensingFacade;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.TerrainExtractor.Application;
using Syrofen.TerrainExtractor.Forms;
using Syrofen.TerrainExtractor.Support;

namespace Syrofen.TerrainExtractor.Data.Store
{
	/// <summary>
	/// Loads a Bentley terrain model from a TELREMEX .tin, InRoads .dtm or MX .fil file, and keeps it
	/// in one static field shared by all instances.
	/// </summary>
	internal class DemBentleyDTM : DemDTM, IDemLoadable, IDemData, IDemFileBrowse, IDisposable
	{
		IDomainProject m_project;
		/// <summary>
		/// Static, so a surface set by one instance's browse handlers is what any other instance's
		/// Load picks up through Input.
		/// </summary>
		static DTM m_input;
		/// <summary>
		/// Set only by the two HandleMXLoading overloads, whose return value mirrors it.
		/// </summary>
		bool m_isLoaded = false;
		private IApplicationDescription m_description;

		internal static class NativeMethods
		{
            [Flags]
            public enum LoadLibraryFlags : uint
            {
                DONT_RESOLVE_DLL_REFERENCES = 0x00000001,
                LOAD_IGNORE_CODE_AUTHZ_LEVEL = 0x00000010,
                LOAD_LIBRARY_AS_DATAFILE = 0x00000002,
                LOAD_LIBRARY_AS_DATAFILE_EXCLUSIVE = 0x00000040,
                LOAD_LIBRARY_AS_IMAGE_RESOURCE = 0x00000020,
                LOAD_WITH_ALTERED_SEARCH_PATH = 0x00000008,
                LOAD_LIBRARY_SEARCH_DLL_LOAD_DIR = 0x00000100
            }

			[DllImport("kernel32.dll")]
			public static extern IntPtr LoadLibrary(string dllToLoad);

			[DllImport("kernel32.dll")]
			public static extern IntPtr GetProcAddress(IntPtr hModule, string procedureName);

			[DllImport("kernel32.dll")]
			public static extern bool FreeLibrary(IntPtr hModule);

            [DllImport("kernel32.dll")]
            public static extern IntPtr LoadLibraryEx(string dllToLoad, IntPtr file, LoadLibraryFlags flags);
		}

		/// <summary>
		/// Native libraries loaded in this order from the SharedAssemblies folder next to the
		/// calling assembly before a .dtm import, then freed again once the import ends.
		/// </summary>
		readonly string[] m_rdLinkAssemblies = new string[] {"CivPWise.3.0.dll", "CNAPI.3.0.dll", "CivUti.3.0.dll", "DTMLink.CivDtm.3.0.dll", "dtmlink.3.0.dll", "I18Util.3.0.dll"  };

		#region Constructors

		public DemBentleyDTM( IApplicationDescription description )
		{
			m_description = description;
		}

		/// <summary>
		/// Wraps a surface already in memory; the cast throws InvalidCastException if dtm is not a
		/// DTM, and the instance is marked loaded without reading any file.
		/// </summary>
		public DemBentleyDTM( IApplicationDescription description, object dtm, Unit xyUnit, Unit zUnit )
		{
			m_description = description;
			DTMInput = (DTM)dtm;
			m_xyUnit = xyUnit;
			m_zUnit = zUnit;
			m_loaded = true;
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Gets the type.
		/// </summary>
		/// <value>The type.</value>
		public override DemTypes Type
		{
			get
			{
				return DemTypes.BentleyDTM;
			}
		}

		/// <summary>
		/// Reads and writes the static field, not a per-instance copy.
		/// </summary>
		DTM Input
		{
			get
			{
				return m_input;
			}
			set
			{
				m_input = value;
			}
		}

		#endregion

		#region IDemFileBrowse implementation

		public IFileProxy BrowseForFile() 
		{
			// Builds a four-entry filter: all three extensions together, then one entry each for
			// .dtm, .tin and .fil, with labels taken from TextManager.
			string fileFilter = Syrofen.Support.Support.TextManager.Current[ "AllBentleyTerrainModels" ] +
				SupportLibrary.FileDialogFilterExtensionString( "*.tin;*.dtm;*.fil" ) +
				"|" + Syrofen.Support.Support.TextManager.Current[ "InRoadsTerrainModels" ] +
				SupportLibrary.FileDialogFilterExtensionString( "*.dtm" ) +
				"|" + Syrofen.Support.Support.TextManager.Current[ "TELREMEXTerrainModels" ] +
				SupportLibrary.FileDialogFilterExtensionString( "*.tin" ) +
				"|" + Syrofen.Support.Support.TextManager.Current[ "MXROADTerrainModels" ] +
				SupportLibrary.FileDialogFilterExtensionString( "*.fil" );

			return BrowseForFile( fileFilter );
		}

		protected IFileProxy BrowseForFile( string fileFilter ) 
		{
			using( OpenFileWrapper openFileWrapper = new OpenFileWrapper() )
			{
				openFileWrapper.AddExtension = true;
				openFileWrapper.CheckFileExists = true;
				openFileWrapper.CheckPathExists = true;
				openFileWrapper.DereferenceLinks = true;
				openFileWrapper.Filter = fileFilter;
				openFileWrapper.Multiselect = false;
				openFileWrapper.RestoreDirectory = true;

				// On any result other than OK the method falls through and returns null.
				if( openFileWrapper.ShowPrompt( null, false ) == DialogResult.OK ) 
				{
					// .fil and .dtm files are imported here, before Load runs, so a failed import
					// returns null and the file is never handed back to the caller.
					if( System.IO.Path.GetExtension( openFileWrapper.FileProxy.LocalFileName ).Equals( ".fil" ) ) 
					{
						if( !HandleMXLoading( openFileWrapper.FileProxy.LocalFileName ) ) 
						{
							return null;
						}
					}
					else if( System.IO.Path.GetExtension( openFileWrapper.FileProxy.LocalFileName ).Equals( ".dtm" ) ) 
					{
						if( !HandleInRoadsLoading( openFileWrapper.FileProxy.LocalFileName ) ) 
						{
							return null;
						}
					}
					else
					{
						// TELREMEX .tin files hold one surface, so no model string is kept for them.
						m_dtmModelString = string.Empty;

					}

					return openFileWrapper.FileProxy;
				}
			}

			return null;
		}

		#endregion		

		#region IDemLoadable implementation

		/// <summary>
		/// This overload opens only .tin files itself; the .dtm and .fil cases copy whatever the
		/// browse handlers left in the shared field and count as loaded only if it is non-null. Any
		/// exception is written to the console and the current m_loaded value is returned.
		/// </summary>
		public bool Load( object dataset, string path, string demName, IDomainProject project, IProgressIndicator progress, Unit xyUnit, Unit zUnit, int hWnd ) 
		{
			m_hwnd = hWnd;

			m_xyUnit = xyUnit;
			m_zUnit = zUnit;

			m_project = project;

			string fullPath = System.IO.Path.Combine( path, demName );

			string fileExtension = System.IO.Path.GetExtension( fullPath );
			fileExtension = fileExtension.ToLowerInvariant();

			ResetDTM();

			try
			{
				switch( fileExtension ) 
				{
					case ".tin":
					{
						DTMInput = DTM.ImportFromTelremexTinFile( fullPath );
						m_loaded = true;
						break;
					}
					case ".dtm":
					{
						DTMInput = Input;
						m_loaded = ( DTMInput != null ) ? true : false;
						break;
					}
					case ".fil":
					{
						DTMInput = Input;
						m_loaded = ( DTMInput != null ) ? true : false;
						break;
					}
					default:
						m_loaded = false;
						return false;
				}
			}
			catch(Exception ex)
			{
				Console.Write(ex.Message);
			}
			return m_loaded;
		}

		/// <summary>
		/// Loads the specified dataset.
		/// </summary>
		/// <param name="dataset">The dataset.</param>
		/// <param name="path">The path.</param>
		/// <param name="demName">Name of the dem.</param>
		/// <param name="project">The project.</param>
		/// <param name="progress">The progress.</param>
		/// <param name="xyUnit">The unit.</param>
		/// <param name="hWnd">The h WND.</param>
		public override bool Load( object dataset, string path, string demName, IDomainProject project, IProgressIndicator progress, Unit xyUnit, Unit zUnit, int hWnd, string demModelStr )
		{
			m_hwnd = hWnd;

			m_xyUnit = xyUnit;
			m_zUnit = zUnit;

			m_project = project;

			string fullPath = System.IO.Path.Combine( path, demName );

			string fileExtension = System.IO.Path.GetExtension( fullPath );
			fileExtension = fileExtension.ToLowerInvariant();

			ResetDTM();

			try
			{
				switch( fileExtension )
				{
					case ".tin":
						{
							DTMInput = DTM.ImportFromTelremexTinFile( fullPath );
							m_loaded = true;
							break;
						}
					// Reimports from the path instead of relying on a browse step; the handler's
					// return value is ignored, and success is judged only by whether Input ends up
					// non-null.
					case ".dtm":
						{
							HandleInRoadsLoading( fullPath );
							DTMInput = Input;
							m_loaded = ( DTMInput != null ) ? true : false;
							break;
						}
					case ".fil":
						{
							// demModelStr is compared exactly with ModelName + "::" + StringName
							// of each string in the file; for example, model Ground with string
							// Existing matches only "Ground::Existing".
							HandleMXLoading( fullPath, demModelStr );
							DTMInput = Input;
							m_loaded = ( DTMInput != null ) ? true : false;
							break;
						}
					default:
						m_loaded = false;
						return false;
				}
			}
			catch ( Exception ex )
			{
				Console.Write( ex.Message );
			}
			return m_loaded;
		}
		
		public ProgressTypeDuringLoad ProgressType
		{
			get
			{
				return ProgressTypeDuringLoad.UnboundedAnimation;
			}
		}

		#endregion

		bool HandleInRoadsLoading( string filePath )
		{
			// Only a Standalone license platform may load .dtm files; any other platform gets an
			// error box, DTMInput is set to null and false is returned.
			if ( m_description.LicensePlatformType != LicensePlatformType.Standalone )
			{
				MessageBox.Show( 
					TextManager.Current[ "ht.InRoadsWrongPlatform" ], 
					m_description.Label,
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error );

				DTMInput = null;
				return false;
			}

            // Handles are collected as they are loaded so the finally block can free each one
            // after the import, whether it succeeded or threw.
            List<IntPtr> rdLinkDllPtrList = new List<IntPtr>(m_rdLinkAssemblies.Length);
            try
            {
                // InRoads requires special dependencies in the bin folder in order to work. The trex build places them in a
                // subfolder of the virtual directory that contains a copy of "dlls that only InRoads uses"
                Assembly assembly = Assembly.GetCallingAssembly();
                string fullAssemblyPath = System.IO.Path.GetFullPath(assembly.Location);
                string assemblyDirectoryPath = System.IO.Path.GetDirectoryName(fullAssemblyPath);
                // GetDirectoryName returns null for a root path; the ApplicationException thrown
                // here is caught below, so the method returns false without a message box.
                if (assemblyDirectoryPath == null)
                {
                    throw new ApplicationException("Unable to determine calling assembly's directory.");
                }
                string sharedAssemblyDirectoryPath = System.IO.Path.Combine(assemblyDirectoryPath, "SharedAssemblies");

                foreach (string rdLinkAssembly in m_rdLinkAssemblies)
                {
                    string fullRdLinkAssemblyPath = System.IO.Path.Combine(sharedAssemblyDirectoryPath, rdLinkAssembly);
                    // The full path makes the copies in SharedAssemblies the ones that get loaded;
                    // a flags value of 0 adds no special load options.
                    IntPtr ptr = NativeMethods.LoadLibraryEx(fullRdLinkAssemblyPath, IntPtr.Zero, 0);
                    rdLinkDllPtrList.Add(ptr);
                }

                m_input = DTM.ImportFromInroadsDtmFile( filePath );
                // A surface still in Preview state is triangulated before the method reports
                // success.
                if ( m_input.GetDtmState() == DtmState.Preview )
                {
                    m_input.Triangulate();
                }
                return true;
            }
			catch ( DTMException )
			{
				MessageBox.Show( 
					TextManager.Current[ "ht.DTMError" ], 
					TextManager.Current[ "ht.trexError" ],
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error );

				DTMInput = null;
				return false;
			}
			catch ( ApplicationException )
			{
				DTMInput = null;
				return false;
			}
            finally
            {
                // If FreeLibrary returns false for any handle, the exception thrown here replaces
                // whatever the try or catch blocks returned.
                foreach (IntPtr ptr in rdLinkDllPtrList)
                {
                    bool unLoadSuccessful = NativeMethods.FreeLibrary(ptr);

                    if (!unLoadSuccessful)
                    {
                        throw new ApplicationException("Failed to unload rdlink dll");
                    }
                }
            }
		}

		private bool HandleMXLoading( string filePath ) 
		{
			try 
			{
				// A 64-bit process throws BadImageFormatException itself, so it shares the catch
				// that also handles a real image-format failure, and the user sees the same
				// unsupported-platform message either way.
				if (  Syrofen.Support.Library.ProcessLibrary.IsRunningAs64Bit  )
				{
					throw new BadImageFormatException();
				}

				m_isLoaded = LoadBentleyMXModelFile( filePath );
			}
			catch ( BadImageFormatException )
			{
				m_isLoaded = false;
				MessageBox.Show(
					TextManager.Current[ "ht.unsupportedPlatformBuild" ],
					m_description.Label,
					MessageBoxButtons.OK,
					MessageBoxIcon.Error,
					MessageBoxDefaultButton.Button1 );

			}
			catch ( AccessViolationException )
			{
				// An access violation while reading the file is reported to the user as a bad
				// source file.
				m_isLoaded = false;
				MessageBox.Show( 
					TextManager.Current[ "ht.badSourceFile" ],
					TextManager.Current[ "ht.trexError" ] );
			}
			if ( m_isLoaded )
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Same platform check and messages as the one-argument overload, but the string is picked
		/// by its key instead of by asking the user.
		/// </summary>
		private bool HandleMXLoading( string filePath, string dtmModelStr )
		{
			try
			{
				if (  Syrofen.Support.Library.ProcessLibrary.IsRunningAs64Bit  )
				{
					throw new BadImageFormatException();
				}

				m_isLoaded = LoadBentleyMXModelFile( filePath, dtmModelStr );
			}
			catch ( BadImageFormatException )
			{
				m_isLoaded = false;
				MessageBox.Show(
					TextManager.Current[ "ht.unsupportedPlatformBuild" ],
					m_description.Label,
					MessageBoxButtons.OK,
					MessageBoxIcon.Error,
					MessageBoxDefaultButton.Button1 );

			}
			catch ( AccessViolationException )
			{
				m_isLoaded = false;
				MessageBox.Show( 
					TextManager.Current[ "ht.badSourceFile" ],
					TextManager.Current[ "ht.trexError" ] );
			}
			if ( m_isLoaded )
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		#region Mx Loading

		/// <summary>
		/// Returns false if the file could not be opened (a null list) or if the shared field is
		/// null after the choice step.
		/// </summary>
		private bool LoadBentleyMXModelFile( string file ) 
		{
			ArrayList dtmList = new ArrayList();
			dtmList = buildDTMList( file );
			if ( dtmList == null )
			{
				return false;
			}
			chooseEmbeddedDTM( dtmList );
			
			if ( m_input == null ) 
			{
				return false;
			}
			else 
			{
				return true;
			}
		}

		/// <summary>
		/// Success means the shared field is non-null once FindMXDTM has run.
		/// </summary>
		private bool LoadBentleyMXModelFile( string file, string dtmModelStr )
		{
			FindMXDTM( file, dtmModelStr );
			if ( m_input == null )
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		#endregion

		/// <summary>
		/// Since structs can't be passed by reference across an appdomain, we need to use reflection to avoid loading
		/// the Bentley.Civil.MX.ModelFile.2.0 dll, and call its BMTriangulationToDTMTriangulation import function here.
		/// Ultimately, we want to avoid loading the mx dlls when we don't need to, because they don't support 
		/// 64-bit processes.  HM-1987
		/// </summary>
		private void ImportDTM( TriangulationString triangulationString, out DTM dtm )
		{
			// Created before the call and passed as the second argument, so dtm is non-null on
			// return even when a lookup below fails and returns early.
			dtm = new DTM();
			Assembly assembly = Assembly.Load( "Bentley.Civil.MX.ModelFile.2.0, Version=1.0.0.0, Culture=neutral, PublicKeyToken=4bf6c96a266e58d4" );
			if ( assembly == null ) return;
			Type funcLoader = assembly.GetType( "TriangulationConverters" );
			if ( funcLoader == null ) return;
			MethodInfo methodInfo = funcLoader.GetMethod( "DTMImport" );
			if ( methodInfo == null ) return;
			object[] args = new object[]{ triangulationString, dtm };
			// Invoked with a null target, so DTMImport must be a public static method; args holds
			// the same DTM object the caller receives through dtm.
			methodInfo.Invoke( null, args );
		}

		private ArrayList buildDTMList( string filename ) 
		{
			Bentley.Civil.MX.ModelFile.File file = new Bentley.Civil.MX.ModelFile.File();

			try 
			{
				ArrayList dtmList = new ArrayList();
				file.Open( filename, false );
				// index grows only when an entry is added, so each entry's SelectedObject equals
				// its position in dtmList, and chooseEmbeddedDTM relies on that to index the list;
				// for example, the third imported string gets 2.
				int index = 0;
				foreach( MXModel model in file ) 
				{
					MXTriangulationModel triangulationModel = model as MXTriangulationModel;
					if( triangulationModel != null)
					{
						foreach( TriangulationString triangulationString in triangulationModel )
						{
							DTM tempDTM;
							ImportDTM(triangulationString, out tempDTM);
							if ( tempDTM != null )
							{
								// A clone is stored, wrapped with the description and index that
								// the choice form binds to.
								Support.ChoiceFormDtmDecorator temp = new Syrofen.TerrainExtractor.Support.ChoiceFormDtmDecorator( tempDTM.Clone() );
								temp.SelectedObject = index++;
								// Same ModelName::StringName key format that FindMXDTM matches
								// against.
								string shortD = triangulationString.Model.ModelName + "::" + triangulationString.StringName;
								temp.DescriptionString = shortD;
								dtmList.Add( temp );
							}
						}
					}
				}
				return dtmList;
			}
			catch( FileLoadException ex ) 
			{
				// Only FileLoadException turns into a null result; other exceptions propagate, and
				// the file is closed in finally in every case.
				TraceLibrary.WriteLine( Syrofen.Support.Library.HmTraceLevel.Release, ex.Message );
				return null;
			}
			finally
			{
				file.Close();
			}
		}

		private void FindMXDTM( string filename, string dtmModelStr )
		{
			Bentley.Civil.MX.ModelFile.File file = new Bentley.Civil.MX.ModelFile.File();
			try
			{
				file.Open(filename, false);

				foreach (MXModel model in file)
				{
					MXTriangulationModel triangulationModel = model as MXTriangulationModel;
					if (triangulationModel != null)
					{
						foreach (TriangulationString triangulationString in triangulationModel)
						{
							string modelStringFound = triangulationString.Model.ModelName + "::" + triangulationString.StringName;
							if (modelStringFound == dtmModelStr)
							{
								DTM dtm;
								ImportDTM(triangulationString, out dtm);
								m_input = dtm.Clone();
								// break leaves only the inner loop; the outer loop keeps scanning
								// later models, so a later exact match would replace m_input.
								break;
							} // end if string name match
						} // end foreach string
					} // end if not null
				} // end foreach model
			}
			catch (FileLoadException ex)
			{
				TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Release, ex.Message);
			}
			finally
			{
				file.Close();
			}
		}
		
		private void chooseEmbeddedDTM( ArrayList dtmList ) 
		{
			// An empty list clears the shared field after telling the user there is no elevation
			// data.
			if ( dtmList.Count == 0 )
			{
				MessageBox.Show( 
					TextManager.Current[ "ht.noElevationData" ], 
					m_description.Label );
				m_input = null;
				return;
			}

			// The dialog is shown even when the list has a single entry; SelectedObject is later
			// cast to int and used as the list index.
			DTMChoiceFormModel dtmChoiceModel = new DTMChoiceFormModel( TextManager.Current[ "ht.multipleDTMs" ], TextManager.Current["ht.multipleDTMselectMessage", dtmList.Count.ToString() ], TextManager.Current["ht.dtm"], dtmList, "DescriptionString", "SelectedObject" );
			DTMChoiceForm dlgTriangulationChoice = new DTMChoiceForm( dtmChoiceModel );
			if ( dlgTriangulationChoice.ShowDialog() == DialogResult.OK )
			{
				// Stores a further clone in the shared field and keeps the chosen entry's
				// ModelName::StringName key in m_dtmModelString; if the dialog result is not OK,
				// neither is changed.
				m_input = ( (Support.ChoiceFormDtmDecorator) dtmList[ (int)dtmChoiceModel.SelectedObject ] ).Clone();
				m_dtmModelString = ( (Support.ChoiceFormDtmDecorator) dtmList[ (int)dtmChoiceModel.SelectedObject ] ).DescriptionString;
			}
		}

		void IDisposable.Dispose()
		{
		}

	}
}
