using System.Collections;
using Syrofen.Framework;
using Bentley.Civil.MX.Interop.MXDrainage;
using Syrofen.MX.Data;
using Syrofen.Framework.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Domain.DaoInterop;
using System.IO;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.MX.Base;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.MX.Importers;
using Syrofen.MX.Processors;

namespace Syrofen.MX.Import
{
	#region  SUEMXImporter

	/// <summary>
	/// Importer variant that marks its project data as SUDA. It imports each network in a single
	/// call, without the library, area, profile or option steps.
	/// </summary>
	public class SUEMXImporter
	{
		#region Member Variables

			#region Raw Data
			private IProject m_Project;
			private MXProjectImporter m_ProjectData = null;

		//Mx importer stuffs
			SchemeList m_DRNReader = null; // The DRN file reader, bulk method
			string m_Filename; // the .drn file name
			DrainageStatusManager m_Status; // The port to FlexKit status manager
			ArrayList m_notifs = new ArrayList();	// a list of notifications
			DaoDatabase m_db = new DaoDatabase();	// the database which is the library

			public int StatusInt;
            #endregion
			#endregion

		#region Constructor & Destructor

		public SUEMXImporter()
		{
		}


			//what we ended up using because we're referencing a project
		public SUEMXImporter(IProject pProject)
		{
			m_Project = pProject;
		}
		#endregion

		#region Methods
			#region Standard Import Stuff
			/// <summary>
			/// Imports an MX drainage project into an FlexKit project.
			/// </summary>
			///
			/// <param name="existingFileName">The MX filename being used.</param>
			/// <param name="publicPath">The MX files's public drive.</param>
			/// <param name="projectPath">The MX file's project path.</param>
			/// <param name="privatePath">The MX file's private drive.</param>
			/// <returns> Returns an enumeration integer (BentleyStatus) if import was successful or not</returns>
			public int Import(string existingFileName,
									string publicPath,
									string projectPath,
									string privatePath,
									object oOwnerWindow)
			{
				// retVal is set to ERROR when the drainage file cannot be read; otherwise SUCCESS
				// is returned whenever no exception escapes.
				BentleyStatus retVal = BentleyStatus.SUCCESS;

				this.FileName = existingFileName; // name of .drn file

				//IMPORT ALL DATA FROM MX-DRAINAGE FILE
				if (!File.Exists(FileName))
				{
					// Thrown before the status window exists, so there is nothing to close on this
					// path.
					throw new IOException(TextManager.Current["MXDrainage_FileNotExists", FileName]);
				}

				// Create the status manager
				this.Status = new DrainageStatusManager(FileName, oOwnerWindow);
				this.Status.Show();

				try
				{
					// read from drn file
					this.Status.AddTask(FileName);
					InitializeMXDRNReader(existingFileName, publicPath, projectPath, privatePath);
					if (!ReadMXDRNFile(existingFileName)) // readMXDRN Data to MX_Project_Data structures
					{
						retVal = BentleyStatus.ERROR;
						return (int)retVal;
					}
					this.Status.IncrementTaskStep();
					this.Status.EndTask();

					Syrofen.Domain.IDataSourceConnection dsc = this.ProjectData.DomainDataSet.DomainDataSetManager.DataSource as IDataSourceConnection;

				    dsc.BeginSchemaEdit();
				    dsc.EndSchemaEdit();

					//Import all networks
					AddAllNetworks();

				}
				finally
				{
					// The project is told it changed even when the import throws, so views pick up
					// whatever was already created.
					if (this.m_Project != null)
					{
						ProjectManagerBase projectManager = this.m_Project.ProjectManager as ProjectManagerBase;

						if (projectManager != null)
						{
							projectManager.NotifyCurrentProjectChanged();
						}
					}
					this.Status.Close();
				}
				return (int)retVal;
			}

			private void InitializeImporters()
			{
			}

			// Setup the MX name and paths
			private void InitializeMXDRNReader(string fileName,
									string cPublic,
									string cProject,
									string cPrivate)
			{
				/*
				 * 	The DRN file reader object created here looks for files ending
				 *  in .drn
				 */
				m_DRNReader = new SchemeListClass();
				// The security key is set only when the reader does not already hold this scheme.
				if (!m_DRNReader.ExistsScheme(fileName))
				{
					m_DRNReader.SetSecurityKey("YOUR_MXDRAINAGE_SECURITY_KEY");
				}
				m_DRNReader.SetPPPPaths(cPublic, cProject, cPrivate);
			} //end InitMXDrnReader

	        // Read the mx file, this may take awhile to learn.
	        // This creates SchemeItem and its children
	        private bool ReadMXDRNFile(string fileName)
			{
				/*
				 * This is the kickoff command for pumping the data out of the MX-DRAINAGE
				 * file. It, in turn, calls the ReadMx() function for the Scheme as a whole,
				 * which then calls methods that read the data from the fields of individual
				 * drainage elements, such as nodes, tanks, and catchments.
				 */
				bool status = true;
				bool retVal=false;

				SchemeItem mxSchemeData = null;

			    // status is passed by reference and tells the reader whether the file should be
			    // read at all.
			    mxSchemeData = m_DRNReader.Add(fileName, ref status);
				//the second parameter of hte above is for whether or not the mx reading should
				//be done at all.
				if( mxSchemeData != null)
				{
					// Each read runs only if the one before it succeeded. Nodes are read before
					// coordinates and pipes, as the ReadAllNodes remarks require.
					if ( retVal = ReadSchemeParameters(mxSchemeData))
					{
						if( retVal = ReadLibraries(mxSchemeData))
						{
							if( retVal = ReadAllNodes(mxSchemeData))
							{
								if( retVal = ReadAllCoords(mxSchemeData) )
								{
									if(retVal = ReadAllPipes(mxSchemeData) )
									{
										// Areas are read, but only the network result is returned
										// to the caller.
										retVal = ReadAllAreas(mxSchemeData);
										retVal = ReadAllNetworks(mxSchemeData);
									}
								}
							}		
						}
					}
				}

				return retVal;
			}
		    
			public bool CreateUdxFields()
			{
				MXUDXGenerator udxGen = new MXUDXGenerator();
				return udxGen.BuildMXUDXFields(ProjectData);
			}
			#endregion

			#region Import Each Family
	        public bool AddAllNetworks()
	        {
	            //////////////////////////////////////
	            //ADD ALL NETWORKS
	            //////////////////////////////////////
	            SUEMXNetworkImporter importer = new SUEMXNetworkImporter(ProjectData);
	            // The map holds only networks accepted by ReadAllNetworks, one per name.
	            var eNetwork = ProjectData.NetworkMap.GetEnumerator();
	            while (eNetwork.MoveNext())
	            {
	                MXNetwork network = eNetwork.Value as MXNetwork;

	                // One progress task per network, named after the network.
	                this.Status.AddTask(network.Name);
	                this.Status.IncrementTaskStep();

	                importer.Import(network);

	                this.Status.EndTask();
	            }
	            return true;
	        }
			
		    //Import all storm sewer areas
			public bool AddAreas()
			{
				// Area data is set only after every area has been created; if creation fails, no
				// data is set.
				MXAreaImporter importer = new MXAreaImporter(ProjectData);
				if( importer.CreateAllAreas() )
				{
					importer.SetData();
					return true;
				}
				return false;
			}

			public bool AddOptions()
			{
				MXOptionsImporter importer = new MXOptionsImporter(ProjectData);
				return importer.CreateAllOptions();
			}

			public bool AddProfiles()
			{
				MXProfileImporter importer = new MXProfileImporter(ProjectData);
				return importer.CreateAllProfiles();
			}
			#endregion

			#region General MXDRN file Reading Methods
			/// <summary>
			/// Reads the general storm data from the MXDRN file being imported.
			/// </summary>
			///
			/// <param name="MXSchemeData">The SchemeItem as stored in memory.</param>
			///
			/// <returns>Whether or not the read was successful.</returns>
			public bool ReadSchemeParameters(SchemeItem MXSchemeData)
			{
				return this.ProjectData.ReadSchemeParameters(MXSchemeData);
			}

			/// <summary>
			/// Reads the library storm data from the MXDRN file being imported.
			/// </summary>
			///
			/// <param name="MXSchemeData">The SchemeItem as stored in memory.</param>
			///
			/// <returns>Whether or not the read was successful.</returns>
			public bool ReadLibraries(SchemeItem MXSchemeData)
			{
				return this.ProjectData.ReadLibraries(MXSchemeData);
			}

			/// <summary>
			/// Reads all of the nodes from the Mx file
			/// </summary>
			///
			/// <remarks>Needs to be called before ReadAllPipes()</remarks>
			///
			/// <param name="MXSchemeData">SchemeItem containing the MX files memory stucture</param>
			public bool ReadAllNodes(SchemeItem MXSchemeData)
			{
				return this.ProjectData.ReadAllNodes(MXSchemeData);
			}

			/// <summary>
			/// Reads all of the pipes from the MX file
			/// </summary>
			///
			/// <remarks>Needs to be called after ReadAllNodes()</remarks>
			///
			/// <param name="MXSchemeData">The SchemeItem storing the MX memory structure</param>
			public bool ReadAllPipes(SchemeItem MXSchemeData)
			{
				// Lateral connections are read only when the pipes were read successfully.
				return this.ProjectData.ReadAllPipes(MXSchemeData) && this.ProjectData.ReadAllLateralConnections(MXSchemeData);
			}

			/// <summary>
			/// Reads all of the storm areas from the Mx file.
			/// </summary>
			///
			/// <param name="MXSchemeData">The scheme item containing the data added from the Mx ocx</param>
			///
			/// <returns>A bool whether or not the method succeeded</returns>
			public bool ReadAllAreas(SchemeItem MXSchemeData)
			{
				return this.ProjectData.ReadAllAreas(MXSchemeData);
			}

			public bool ReadAllCoords(SchemeItem MXSchemeData)
			{
				return this.ProjectData.ReadAllCoords(MXSchemeData);
			}

			public bool ReadAllProfiles(SchemeItem MXSchemeData)
			{
				return this.ProjectData.ReadAllProfiles(MXSchemeData);
			}

			// get the networks
			public bool ReadAllNetworks(SchemeItem MXSchemeData)
			{
				// The result reflects the last live network initialized. It stays false when no
				// network has status 0.
				bool retVal = false;
				foreach (NetworkItem network in MXSchemeData.Networks)
				{
					if (network != null)
					{
						//if not deleted
						if (network.Status == 0)
						{
							MXNetwork mxNetwork = new MXNetwork();
							if ((retVal = mxNetwork.Initialize(network, MXSchemeData))
								&& !ProjectData.NetworkMap.ContainsKey(network.Name))
							{
								ProjectData.NetworkMap.Add(network.Name, mxNetwork);
							}
						}
					}
				}
				return retVal;
			}

		#endregion

		#endregion

		#region Accessors

			public System.Collections.ArrayList Notifications
			{
				get{return m_notifs;}
			}

			private string FileName
			{
				get{return m_Filename;}
				set{m_Filename = value;}
			}

			private DrainageStatusManager Status
			{
				get{return m_Status;}
				set{m_Status = value;}
			}

			public MXProjectImporter ProjectData
			{
				get
				{
					if( m_ProjectData == null)
					{
						// Created on first use from the project's data set. This needs the
						// constructor's project to be a GraphicalDomainProjectBase.
						m_ProjectData = new MXProjectImporter(this.GraphicalDomainProject.DomainDataSet, (HmiProductBeta)this.GraphicalDomainProject.ProjectManager.ApplicationModel.Description.HmiProduct);
						// Marks this project data as SUDA before any read uses it.
						m_ProjectData.IsSUDA = true;
					}
					return m_ProjectData;
				}
			}

			private GraphicalDomainProjectBase GraphicalDomainProject
			{
				get{return m_Project as GraphicalDomainProjectBase;}
			}

			private IDomainDataSetBulkOperations BulkOperations
			{
				get{return this.GraphicalDomainProject.DomainDataSet as IDomainDataSetBulkOperations;}
			}
		#endregion

	}
	#endregion
}
