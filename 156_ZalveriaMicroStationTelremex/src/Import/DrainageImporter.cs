/*
 * Imports a drainage data file or a library file into a project through a native library that is
 * opened and closed around each import. The file import runs in a fixed order, with a progress
 * task for each step: it reads the file, builds the user-defined fields, records project data, and
 * then, inside a bulk insert state, creates libraries, networks, areas, profiles and calculation
 * options. Every step works on one ProjectData object. That object is created lazily and kept for
 * the importer's life, and it collects the notifications that are passed to the project's
 * notification manager at the end. Each import call replaces the status window and the stored file
 * name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;

using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Manager;

namespace Zalveria.MicroStation.Telremex.Import
{
	/// <summary>
	/// This is the main interface for the Telremex Drainage Importer.
	/// It calls methods within the library to import the Telremex files (indicated by filename) into the
	/// specified project (m_pProject).
	/// </summary>
	public partial class DrainageImporter
	{
		#region Member Variables

		/// <summary>
		/// The target project. Import, ProjectData and BulkOperations cast it to
		/// GraphicalDomainProjectBase, so they assume it is one.
		/// </summary>
		private IProject m_pProject;
		private IUserNotificationManager	m_pUserNotificationManager;
		/// <summary>
		/// Set from the incoming name by every Import or ImportLibrary call and shown as the first
		/// status task.
		/// </summary>
		private string					m_pFileName;
		/// <summary>
		/// Created on first use by ProjectData and never reset, so repeated imports on one instance
		/// share its bookkeeping and its notification list.
		/// </summary>
		private DrainageImporterProject	m_pProjectData;
		/// <summary>
		/// Replaced by a new progress window on every import call; the Status property reads and
		/// writes this same field.
		/// </summary>
		private DrainageStatusManager		m_pStatus;

		#endregion

		#region CTOR
		public DrainageImporter( IProject pProject ) : base()
		{
			this.m_pProject				= pProject;
			this.m_pUserNotificationManager		= null;
			this.m_pFileName					= null;
			this.m_pProjectData					= null;
			this.m_pStatus = null;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Takes a null-terminated ANSI buffer; new string(sbyte*) reads up to the first zero byte.
		/// It returns the number of collected notifications when that list exists, including 0, and
		/// otherwise the result of gdLibrary_close.
		/// </summary>
		unsafe public int Import( sbyte * FileName, System.Object pOwnerWindow )
		{
			string lFileName = new string(FileName);
			m_pFileName = lFileName;
			// The existence check runs before the status window or the native library are touched,
			// so a missing file only throws an IOException.
			if(!File.Exists(lFileName))
			{
				string[] args1 = new string[]{m_pFileName};
				throw new IOException(Syrofen.Support.Support.TextManager.Current["TelremexDrainage_FileNotExists",args1]);
			}
							
			int returnValue;
			m_pStatus = new DrainageStatusManager( m_pFileName, pOwnerWindow );
			m_pStatus.Show();
			// Records whether the bulk state was entered, so the finally block exits it only in
			// that case.
			bool bBulkOperations = false;
			// Fetched before the try block so that the finally block can always reset
			// UseStandardField on it.
			StormSewerFieldManager manager = (StormSewerFieldManager) ( ( DomainProjectBase ) this.m_pProject as GraphicalDomainProjectBase ).DomainDataSet.FieldManager;
			
			
			try
			{
				// Its result is overwritten by gdLibrary_close in the finally block, so it never
				// reaches the caller.
				returnValue = Module1.gdLibrary_initialize();

				m_pStatus.AddTask( m_pFileName );
				// The raw pointer is passed on rather than the managed copy.
				ReadDrainageFile(FileName);
				m_pStatus.IncrementTaskStep();
				m_pStatus.EndTask();

				string[] args3 = new string[]{};
				m_pStatus.AddTask( TextManager.Current["CreatingUDXFields",args3] );
				m_pStatus.IncrementTaskStep();
				CreateUdxFields();
				m_pStatus.EndTask();

				ProjectData.CheckProjectDataField();
				string strFileName = this.m_pFileName;
				ProjectData.AddProjectData(strFileName);
				// Stays true for every creation step below and is set back to false in the finally
				// block.
				manager.UseStandardField = true;

				// Entered only after the UDX fields and project data exist, so the library,
				// network, area, profile and option inserts all run in bulk insert state.
				BulkOperations.EnterBulkOperationState( Syrofen.Domain.BulkOperationType.Insert );
				bBulkOperations = true;

				string[] args4 = new string[]{};
				m_pStatus.AddTask( TextManager.Current["CreatingLibraryObjects",args4] ); 
				m_pStatus.IncrementTaskStep();
				//First Import all of the Libraries
				ProjectData.ImportLibraries();
				m_pStatus.EndTask();
			
				// Adds its own status task per network pass, so it is not wrapped in a task here.
				// Libraries are created before it runs.
				AddAllNetworks();
				string[] args5 = new string[]{};
				m_pStatus.AddTask( TextManager.Current["CreatingAreas",args5] );
				m_pStatus.IncrementTaskStep();
				AddAreas();
				m_pStatus.EndTask();

				string[] args6 = new string[]{};
				m_pStatus.AddTask( TextManager.Current["CreatingProfiles",args6] ); 
				this.Status.IncrementTaskStep(); 
				AddProfiles();
				this.Status.EndTask();

				string[] args7 = new string[]{};
				this.Status.AddTask( TextManager.Current["CreatingCalculationOptions",args7] );
				this.Status.IncrementTaskStep();
				AddOptions();
				this.Status.EndTask();
			}
			finally
			{
				// Runs on success and on exception, and its return value becomes the fallback
				// result.
				returnValue = Module1.gdLibrary_close();
				if( bBulkOperations ) BulkOperations.ExitBulkOperationState();
				manager.UseStandardField = false;

				// The project manager is told the current project changed even when an import step
				// threw.
				if( this.m_pProject != null )
				{
					IProjectManager manager2 = this.m_pProject.ProjectManager as ProjectManagerBase;
					if( manager2 != null ) (manager2 as ProjectManagerBase).NotifyCurrentProjectChanged();
				}
			}
        
			// Reached only when no exception left the try block.
			m_pStatus.Close();
			//if there were any notifications, then pass them to the project
			if( ProjectData.Notifications != null )
			{
				if( ProjectData.Notifications.Count > 0 )
				{
					UserNotificationManager notificationManager = this.m_pProject.UserNotificationManager as UserNotificationManager;
					notificationManager.Clear();
					notificationManager.IgnoreDuplicates = true;
					notificationManager.AutoRefresh = false;
					notificationManager.AddRange( ProjectData.Notifications );
					notificationManager.AutoRefresh = true;
					notificationManager.IgnoreDuplicates = false;
					notificationManager.Refresh();
				}
				return ProjectData.Notifications.Count;
			}
			return returnValue;
		}

		/// <summary>
		/// This function is necessary because we can't pass a ref parameter with marshaling to the
		/// interop.
		/// </summary>
		/// <param name="filename"></param>
		/// <param name="pOwnerWindow"></param>
		/// <returns></returns>
		unsafe public int Import( string filename, System.Object pOwnerWindow )
		{
			//take off any unnecessary spaces
			filename=filename.Trim();
			//apparently the TELREMEX Interop functions require a buffer of a certain length
			//and if it's not provided all other data fails...
			//pad the string passed in to 256 chars with '\0' because that is the longest used by TELREMEX
			filename = filename.PadRight(256,(char)0);
			// The name was trimmed and padded with NUL characters to 256 chars before this copy.
			// Because the pointer overload's string constructor stops at the first NUL, it sees
			// the trimmed name, while the native side gets a 256-char buffer.
			IntPtr ptr = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi( filename );
			int returnValue = Import((sbyte*)(ptr.ToPointer()),pOwnerWindow);
			System.Runtime.InteropServices.Marshal.FreeHGlobal( ptr );
			return returnValue;
		}

		/// <summary>
		/// Same shape as Import, but it only runs DrainageLibraryImporter over the file. It does
		/// not build UDX fields and does not switch UseStandardField.
		/// </summary>
		unsafe public int ImportLibrary( sbyte * fileName, System.Object pOwnerWindow  )
		{
			string lFileName = new string( fileName );
			m_pFileName = lFileName;
			if(!File.Exists( lFileName ) )
			{
				string[] args1 = new string[]{ m_pFileName };
				throw new IOException( TextManager.Current["TelremexDrainage_LibraryFileNotExists",args1] );
			}
								
			int returnValue;
			m_pStatus = new DrainageStatusManager( m_pFileName, pOwnerWindow );
			m_pStatus.Show();

			GraphicalDomainProjectBase drainageProject = m_pProject as GraphicalDomainProjectBase;
			IDomainDataSetBulkOperations dataSetBulk = drainageProject.DomainDataSet as IDomainDataSetBulkOperations;
			// Entered before the try block because the finally block exits the bulk state
			// unconditionally.
			dataSetBulk.EnterBulkOperationState( BulkOperationType.Insert );


			try
			{
				returnValue = Module1.gdLibrary_initialize();

				m_pStatus.AddTask( m_pFileName );
				// Given the shared ProjectData, so library objects and any notifications land in
				// the same bookkeeping that is forwarded below.
				DrainageLibraryImporter libraryImporter = new DrainageLibraryImporter( ProjectData );
				libraryImporter.ImportAll( m_pFileName );
				m_pStatus.IncrementTaskStep();

				this.m_pStatus.EndTask();

			}
			finally
			{
				returnValue = Module1.gdLibrary_close();
				dataSetBulk.ExitBulkOperationState();

				if( this.m_pProject != null )
				{
					IProjectManager manager2 = this.m_pProject.ProjectManager as ProjectManagerBase;
					if( manager2 != null ) (manager2 as ProjectManagerBase).NotifyCurrentProjectChanged();
				}
			}
        
			m_pStatus.Close();
			//if there were any notifications, then pass them to the project
			if( ProjectData.Notifications != null )
			{
				if( ProjectData.Notifications.Count > 0 )
				{
					UserNotificationManager manager = this.m_pProject.UserNotificationManager as UserNotificationManager;
					manager.Clear();
					manager.IgnoreDuplicates = true;
					manager.AutoRefresh = false;
					manager.AddRange( ProjectData.Notifications );
					manager.AutoRefresh = true;
					manager.IgnoreDuplicates = false;
					manager.Refresh();
				}
				return ProjectData.Notifications.Count;
			}
			return returnValue;
		}

		unsafe public int ImportLibrary( string filename, System.Object pOwnerWindow )
		{
			// Unlike Import(string), the name is neither trimmed nor padded before being copied to
			// unmanaged memory.
			IntPtr ptr = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi( filename );
			int returnValue = ImportLibrary( (sbyte*)(ptr.ToPointer()),pOwnerWindow);
			System.Runtime.InteropServices.Marshal.FreeHGlobal( ptr );
			return returnValue;
		}

		public bool ReadAllNodes()
		{
			return ProjectData.ReadAllNodes();
		}

		public bool ReadAllPipes()
		{
			return ProjectData.ReadAllPipes();
		}
		#endregion

	
		#region Protected Methods
		/// <summary>
		/// Builds fields from the definitions in ProjectData.Udx; Import ignores the returned flag.
		/// </summary>
		protected bool CreateUdxFields()
		{
			DrainageUdxGenerator generator = new DrainageUdxGenerator();
			return( generator.BuildTelremexUdxFields( this.ProjectData ) );
		}

		/// <summary>
		/// Runs in two passes over NetworkMap: first it creates the node and pipe elements of every
		/// network, then it writes data into each. This way every network's elements exist before
		/// any data is set. It returns true whether or not a network failed.
		/// </summary>
		protected bool AddAllNetworks()
		{
			bool bTrue = true;
			DrainageNetworkImporter networkImporter = new DrainageNetworkImporter( ProjectData );
			IDictionaryEnumerator netEnumerator = ProjectData.NetworkMap.GetEnumerator();
			Zalveria.MicroStation.Telremex.Data.DrainageNetwork pNetwork;

			// An empty map skips both loops.
			if ( netEnumerator.MoveNext() == bTrue )
			{
				do
				{
					pNetwork = (netEnumerator.Value as Zalveria.MicroStation.Telremex.Data.DrainageNetwork);
					m_pStatus.AddTask(String.Format("Creating elements for Network: {0}", pNetwork.Name));
					m_pStatus.IncrementTaskStep();
					networkImporter.CreateElementsForNetwork( pNetwork );
					m_pStatus.EndTask();
				}
				while( netEnumerator.MoveNext() == bTrue );
			}
			// Rewinds the enumerator so the data pass starts again at the first network.
			netEnumerator.Reset();
			if ( netEnumerator.MoveNext() == bTrue )
			{
				do
				{
					pNetwork = (netEnumerator.Value as Zalveria.MicroStation.Telremex.Data.DrainageNetwork);
					m_pStatus.AddTask(String.Format("Importing Data for Network: {0}", pNetwork.Name));
					m_pStatus.IncrementTaskStep();
					networkImporter.Import( pNetwork );
					m_pStatus.EndTask();
				}
				while( netEnumerator.MoveNext() == bTrue );
			}
			return true;
		}
		protected bool AddAreas()
		{
			bool bTrue = true;
			DrainageAreaImporter areaImporter = new DrainageAreaImporter( ProjectData );

			// Area data is written only when every area was created; otherwise the method returns
			// false and SetData is skipped.
			if ( areaImporter.CreateAllAreas() == bTrue )
			{
				areaImporter.SetData();
				return true;
			}
			return false;
		}
		protected bool AddProfiles()
		{
			DrainageProfileImporter profileImporter = new DrainageProfileImporter( ProjectData );
			return profileImporter.CreateAllProfiles();
		}
		
		protected bool AddOptions()
		{
			DrainageOptionsImporter optionsImporter = new DrainageOptionsImporter( ProjectData );
			return optionsImporter.CreateAllOptions();
		}

		protected bool ReadAllAreas()
		{
			return ProjectData.ReadAllAreas();
		}
		protected bool ReadAllProfiles()
		{
			return ProjectData.ReadAllProfiles();
		}
		#endregion
		#region Properties		
		protected string FileName{ get{ return m_pFileName; } set{ m_pFileName = value; }}
		/// <summary>
		///  Cast the IProject interface to a GraphicalDomainProject which derives from DomainProject
		/// </summary>
		protected GraphicalDomainProjectBase	GraphicalDomainProject{ get{ return this.m_pProject as GraphicalDomainProjectBase; }}
		/// <summary>
		/// Re-evaluated on each access. It yields null when the data set does not implement
		/// IDomainDataSetBulkOperations.
		/// </summary>
		protected IDomainDataSetBulkOperations	BulkOperations{get{return ( (DomainProjectBase)( m_pProject as GraphicalDomainProjectBase ) ).DomainDataSet as 
			IDomainDataSetBulkOperations;
												}
		}

		/// <summary>
		///  To access the notification manager from outside but cannot set the variable from outside.
		/// </summary>
		protected IUserNotificationManager		UserNotification{ get{ return m_pUserNotificationManager; } set{ m_pUserNotificationManager = value; }}

		/// <summary>
		///  lazy initializes a project data object which handles much of the internal book-keeping
		/// </summary>
		public DrainageImporterProject ProjectData
		{
			get
			{
				// On first access the project must be a GraphicalDomainProjectBase, whose
				// DomainDataSet seeds the shared bookkeeping object.
				if (m_pProjectData == null)
				{
					GraphicalDomainProjectBase graphProject = (m_pProject as GraphicalDomainProjectBase);
					m_pProjectData = new DrainageImporterProject( graphProject.DomainDataSet );
				}
				return m_pProjectData;
			}
		}
		public DrainageStatusManager Status { get{ return m_pStatus; }   set{ m_pStatus=value; } }

		#endregion
	}
}
