/*
 * Runs the import of a drainage file into the current project. Import reads the file through the
 * native library, adds the project data field and project data, and then builds and fills networks
 * through AddAllNetworks. The native library is closed and the project manager notified even if
 * one of these steps throws. ProjectData is created on first access from the project's domain data
 * set. Notifications gathered there are copied to the project's notification manager at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.ProjectWiseFacade;
using Zalveria.MicroStation.Telremex.Data;
using Syrofen.Drawing.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.Units;

namespace Zalveria.MicroStation.Telremex.Import
{
	public partial class SUENetworkImporter
	{
		public SUENetworkImporter(IProject pProject)
		{
			m_pProject = pProject;
			m_pUserNotificationManager = null;
			m_pFileName = null;
			m_pProjectData = null;
			m_pStatus = null;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool CreateElementsForNetwork(DrainageNetwork pNetwork)
		{
			return false;
		}



        /// <summary>
        /// Throws an IOException when the file does not exist. Returns the notification count when
        /// ProjectData has a notification list, and otherwise the result of closing the native
        /// library.
        /// </summary>
        public unsafe int Import(sbyte* existingFileName, object pOwnerWindow)
		{
            String fName = new String(existingFileName);
			m_pFileName = fName;

			if (!System.IO.File.Exists(m_pFileName))
			{
			    String[] args = new String[] { m_pFileName };
			    throw new System.IO.IOException(Syrofen.Support.Support.TextManager.Current[ "TelremexDrainage_FileNotExists", args ]);
			}

			DrainageStatusManager pStatus = new DrainageStatusManager(m_pFileName, pOwnerWindow);
			m_pStatus = pStatus;
			pStatus.Show();

			int err;
			try
			{
			    err = Module1.gdLibrary_initialize();

			    String TaskName = m_pFileName;
			    m_pStatus.AddTask(TaskName);	// Task#1 Reading Drainage File...

			    ReadDrainageFile(existingFileName);
			    m_pStatus.IncrementTaskStep();
			    m_pStatus.EndTask();	// End Task#1 Reading Drainage file

			    // Add the DataField after reading the drainage file because Rim->UseGround value is needed
			    ProjectData.CheckProjectDataField();

			    String infilename = m_pFileName;
			    ProjectData.AddProjectData(infilename);
			    /**** Reorder.
			     * Add Networks.
			     * Create Elements For Network elements.
			     * Import Data.
			     */
			    AddAllNetworks();
			}
			finally
			{
				// Close Library
			    err = Module1.gdLibrary_close();
			    // The project-changed notice is sent only when the project's manager is a
			    // ProjectManagerBase.
			    IProject p = m_pProject;
			    if (p != null)
			    {
			        ProjectManagerBase mBase = p.ProjectManager as ProjectManagerBase;
			        if (mBase != null)
			        {
			            mBase.NotifyCurrentProjectChanged();
			        }
			    }
			}

			//*** Finish
			m_pStatus.Close();

            //**************** ADD NOTIFICATIONS ******************
            if (ProjectData.Notifications != null)
            {
                // The manager's earlier entries are cleared first. Duplicates are ignored and auto
                // refresh is off only while the batch is added; both settings are then restored
                // and a single refresh follows.
                if (ProjectData.Notifications.Count > 0)
                {
                    UserNotificationManager pUserNotificationManager = m_pProject.UserNotificationManager as UserNotificationManager;
                    pUserNotificationManager.Clear();
                    pUserNotificationManager.IgnoreDuplicates = true;
                    pUserNotificationManager.AutoRefresh = false;
                    pUserNotificationManager.AddRange(ProjectData.Notifications);
                    pUserNotificationManager.AutoRefresh = true;
                    pUserNotificationManager.IgnoreDuplicates = false;
                    pUserNotificationManager.Refresh();
                }
                return ProjectData.Notifications.Count;
            }
            //*******************************************************

            return err;
		}

		/// <summary>
		/// Trims the name, pads it with nulls to at least 256 characters and copies it into
		/// unmanaged ANSI memory. That memory is freed after the pointer overload returns.
		/// </summary>
		public unsafe int Import(String filename, object pOwnerWindow)
		{
		    filename = filename.Trim().PadRight(256, '\0');
            IntPtr filenamePtr = Marshal.StringToHGlobalAnsi(filename);
		    int retVal = Import((sbyte*) filenamePtr.ToPointer(), pOwnerWindow);
            Marshal.FreeHGlobal(filenamePtr);

		    return retVal;
		}

        #region *********************** PROPERTIES ************************

		public DrainageStatusManager Status
		{
			get
			{
				return m_pStatus;
			}
			set
			{
				m_pStatus = value;
			}
		}
		/// <summary>
		/// Created on first access with the UseOrigin and IsSUE flags, and expects m_pProject to be
		/// a GraphicalDomainProjectBase.
		/// </summary>
		public DrainageImporterProject ProjectData
		{
			get
			{
				if (m_pProjectData == null)
				{
                    DrainageImporterProject pProj = new DrainageImporterProject((m_pProject as GraphicalDomainProjectBase).DomainDataSet);
					m_pProjectData = pProj;
					pProj.Flags = ProjectFlags.UseOrigin | ProjectFlags.IsSUE;
				}
				return m_pProjectData;
			}
		}

        //***** FUNCTION ******
		[return: MarshalAs(UnmanagedType.U1)]
		protected bool ReadAllNodes()
		{
			return ProjectData.ReadAllNodes();
		}

		//***** FUNCTION ******
		[return: MarshalAs(UnmanagedType.U1)]
		protected bool ReadAllPipes()
		{
			return ProjectData.ReadAllPipes();
		}

        //**Function**
		[return: MarshalAs(UnmanagedType.U1)]
		protected bool AddAllNetworks()
		{
		    // Makes two passes over NetworkMap with one DrainageNetworkImporter. Elements are
		    // created for every network before Reset restarts the enumerator for the data pass,
		    // and each step appears as a status task. Relies on m_pStatus having been set by
		    // Import, and always returns true.
		    bool bTrue = true;

		    DrainageNetworkImporter nImporter = new DrainageNetworkImporter(ProjectData);
			IDictionaryEnumerator enumerator = ProjectData.NetworkMap.GetEnumerator();
			// Create Network Circles
			if (enumerator.MoveNext() == bTrue)
			{
				do
				{
					DrainageNetwork pNetwork = enumerator.Value as DrainageNetwork;
					m_pStatus.AddTask(string.Format("Creating elements for Network: {0}", pNetwork.Name));
					m_pStatus.IncrementTaskStep();
					nImporter.CreateElementsForNetwork(pNetwork);
					m_pStatus.EndTask();
				}
                while (enumerator.MoveNext() == bTrue);
			}

			//********* SET THE DataField
			enumerator.Reset();
			if (enumerator.MoveNext() == bTrue)
			{
				do
				{
				    DrainageNetwork pNetwork = enumerator.Value as DrainageNetwork;
					m_pStatus.AddTask(string.Format("Importing Data for Network: {0}", pNetwork.Name));
					m_pStatus.IncrementTaskStep();
					nImporter.Import(pNetwork);
                    m_pStatus.EndTask();
				}
				while (enumerator.MoveNext() == bTrue);
			}
			return true;
		}

		protected string FileName
		{
			get
			{
				return m_pFileName;
			}
			set
			{
				m_pFileName = value;
			}
		}

        protected GraphicalDomainProjectBase GraphicalDomainProject
		{
			get
			{
				return m_pProject as GraphicalDomainProjectBase;
			}
		}
        #endregion ************************ PROPERTIES **********************


        //********************* PRIVATE VARIABLES ***********************
		private DrainageImporterProject m_pImporter;
		private IProject		        m_pProject;
		private IUserNotificationManager m_pUserNotificationManager;
		private string                  m_pFileName;
		private DrainageImporterProject m_pProjectData;
		private DrainageStatusManager   m_pStatus;
	}
}
