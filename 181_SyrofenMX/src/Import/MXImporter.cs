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
	#region  MXImporter

	/// <summary>
	/// Full importer. It reads the file, builds UDX fields, then creates library objects, networks,
	/// areas, profiles and calculation options, in that order.
	/// </summary>
	public class MXImporter
	{
		#region Member Variables

			#region Raw Data
			private IProject m_Project;
			string m_Filename; // the .drn file name
			DrainageStatusManager m_Status; // The port to FlexKit status manager
			MXProjectImporter m_ProjectImporter = null;
			MXProjectImporter m_ProjectData = null;

            
		//Mx importer stuffs
			SchemeList m_DRNReader = null; // The DRN file reader, bulk method
			Syrofen.Domain.IDomainElementType m_Dom=null;
			ArrayList m_notifs = new ArrayList();	// a list of notifications
			DaoDatabase m_db = new DaoDatabase();	// the database which is the library

			public int StatusInt;

		#endregion

		#endregion

		#region Constructor & Destructor

		public MXImporter()
		{
		}


			//what we ended up using because we're referencing a project
		public MXImporter(IProject pProject)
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
				SchemeItem MXSchemeData = null;
				BentleyStatus retVal = BentleyStatus.SUCCESS;

				this.FileName = existingFileName; // name of .drn file

				//IMPORT ALL DATA FROM MX-DRAINAGE FILE
				if (!File.Exists(this.FileName))
				{
					throw new IOException(TextManager.Current["MXDrainage_FileNotExists", this.FileName]);
				}

				// Create the status manager
				this.Status = new DrainageStatusManager(this.FileName, oOwnerWindow);
				this.Status.Show();

				// Lets the finally block leave bulk state only if it was actually entered.
				bool bulkOpsEntered = false;

				// Fetched before the try so the finally block can always reset UseStandardField.
				StormSewerFieldManager fm = this.GraphicalDomainProject.DomainDataSet.FieldManager as StormSewerFieldManager;

				try
				{
					// read from drn file
					this.Status.AddTask(this.FileName);
					InitializeMXDRNReader(existingFileName, publicPath, projectPath, privatePath);
					MXSchemeData = ReadMXDRNFile(existingFileName); // readMXDRN Data to MX_Project_Data structures
					if (MXSchemeData == null)
					{
						throw new IOException(this.FileName);
					}
					this.Status.IncrementTaskStep();
					this.Status.EndTask();

					this.Status.AddTask(TextManager.Current["CreatingUDXFields"]);
					this.Status.IncrementTaskStep();
					// UDX fields are built before the schema edit and before bulk modification
					// begins.
					this.CreateUdxFields();
					this.Status.EndTask();

					Syrofen.Domain.IDataSourceConnection dsc = this.ProjectData.DomainDataSet.DomainDataSetManager.DataSource as IDataSourceConnection;

					dsc.BeginSchemaEdit();
					dsc.EndSchemaEdit();

					// UseStandardField stays on only for the bulk import; the finally block turns
					// it off on every path.
					fm.UseStandardField = true;
					this.BulkOperations.EnterBulkOperationState(BulkOperationType.Insert);
					bulkOpsEntered = true;

					//Import all library objects
					this.Status.AddTask(TextManager.Current["CreatingLibraryObjects"]);

					this.Status.IncrementTaskStep();
					// Library objects are created before networks, areas, profiles and options.
					this.ProjectData.ImportLibraries(MXSchemeData);
					this.Status.EndTask();

					//Import all networks
					this.AddAllNetworks();

					this.Status.AddTask(TextManager.Current["CreatingAreas"]);
					this.Status.IncrementTaskStep();
					this.AddAreas();
					this.Status.EndTask();

					this.Status.AddTask(TextManager.Current["CreatingProfiles"]);
					this.Status.IncrementTaskStep();
					this.AddProfiles();
					this.Status.EndTask();

					this.Status.AddTask(TextManager.Current["CreatingCalculationOptions"]);
					this.Status.IncrementTaskStep();
					this.AddOptions();
					this.Status.EndTask();
				}
				finally
				{
					// Bulk state is exited even when a step throws, so the data set is not left in
					// bulk modification.
					if (bulkOpsEntered)
					{
						this.BulkOperations.ExitBulkOperationState();
					}

					fm.UseStandardField = false;

					if (this.m_Project != null)
					{
						ProjectManagerBase projectManager = this.m_Project.ProjectManager as ProjectManagerBase;

						if (projectManager != null)
						{
							projectManager.NotifyCurrentProjectChanged();
						}
					}

					this.Status.Close();
					if (MXSchemeData != null)
					{
						MXSchemeData.Dispose();
					}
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
				if (!m_DRNReader.ExistsScheme(fileName))
				{
					m_DRNReader.SetSecurityKey("YOUR_MXDRAINAGE_SECURITY_KEY");
				}
				m_DRNReader.SetPPPPaths(cPublic, cProject, cPrivate);
			} //end InitMXDrnReader

			// Read the mx file, this may take awhile to learn.
			private SchemeItem ReadMXDRNFile(string fileName)
			{
				/*
				 * This is the kickoff command for pumping the data out of the MX-DRAINAGE
				 * file. It, in turn, calls the ReadMx() function for the Scheme as a whole,
				 * which then calls methods that read the data from the fields of individual
				 * drainage elements, such as nodes, tanks, and catchments.
				 */
				bool status = true;

				// The scheme is returned even if a read step fails, so the import goes on with
				// whatever was read.
				SchemeItem mxSchemeData = m_DRNReader.Add(fileName, ref status);
				//the second parameter of hte above is for whether or not the mx reading should
				//be done at all.
				if (mxSchemeData != null
					&& ReadSchemeParameters(mxSchemeData)
					&& ReadLibraries(mxSchemeData)
					&& ReadAllNodes(mxSchemeData)
					&& ReadAllCoords(mxSchemeData))
				{
					// Areas and networks are read only after pipes and laterals succeed; their own
					// results are ignored.
					if (ReadAllPipes(mxSchemeData))
					{
						ReadAllAreas(mxSchemeData);
						ReadAllNetworks(mxSchemeData);
					}
				}
				return mxSchemeData;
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
				bool retVal = true;
	
				//////////////////////////////////////
				//ADD ALL NETWORKS
				//////////////////////////////////////
				MXNetworkImporter networkImporter = new MXNetworkImporter(ProjectData);

				// The single & does not short-circuit, so every stage runs even after one fails.
				// All nodes in every network exist before any pipe is made. Laterals come after
				// pipes, and data is set last.
				retVal &= CreateAllNetworkNodes(networkImporter) 
						& CreateAllNetworkPipes(networkImporter)
						& CreateAllNetworksTapsAndLaterals(networkImporter)
						& SetAllNetworkNodeData(networkImporter)
						& SetAllNetworkLinkData(networkImporter);
				return retVal;
			}

			private bool CreateAllNetworkNodes(MXNetworkImporter networkImporter)
			{
				bool retVal = true;

				//Create all network nodes
				IDictionaryEnumerator eNetwork = GetNewNetworkEnumerator();
				while (eNetwork.MoveNext())
				{
					MXNetwork network = eNetwork.Value as MXNetwork;

					StartNewProgressTask(network.Name + ": Nodes");
					// &= keeps false once any network fails, but the loop still processes the
					// remaining networks.
					retVal &= networkImporter.CreateNodes(network);

					EndCurrentTask();
				}
				return retVal;
			}

			private bool CreateAllNetworkPipes(MXNetworkImporter networkImporter)
			{
				bool retVal = true;
				IDictionaryEnumerator eNetwork = GetNewNetworkEnumerator();
				while (eNetwork.MoveNext())
				{
					MXNetwork network = eNetwork.Value as MXNetwork;

					StartNewProgressTask(network.Name + ": Links");
					retVal &= networkImporter.CreatePipes(network);

					EndCurrentTask();
				}
				return retVal;
			}

			private bool CreateAllNetworksTapsAndLaterals(MXNetworkImporter networkImporter)
			{
				bool retVal = true;

				IDictionaryEnumerator eNetwork = GetNewNetworkEnumerator();
				while (eNetwork.MoveNext())
				{
					MXNetwork network = eNetwork.Value as MXNetwork;

					StartNewProgressTask(network.Name + ": Laterals");
					retVal &= networkImporter.CreateLateralsAndTaps(network);

					EndCurrentTask();
				}
				return retVal;
			}

			private bool SetAllNetworkNodeData(MXNetworkImporter networkImporter)
			{
				bool retVal = true;
				IDictionaryEnumerator eNetwork = GetNewNetworkEnumerator();
				// An exception stops the remaining networks and is turned into a false result
				// instead of propagating.
				try
				{
					while (eNetwork.MoveNext())
					{
						MXNetwork network = eNetwork.Value as MXNetwork;

						StartNewProgressTask(network.Name + ": Setting Node Data");
						networkImporter.SetNodeData(network);

						EndCurrentTask();
					}
				}
				catch
				{
					retVal = false;
				}

				return retVal;
			}
	
			private bool SetAllNetworkLinkData(MXNetworkImporter networkImporter)
			{
				bool retVal = true;
				IDictionaryEnumerator eNetwork = GetNewNetworkEnumerator();
				try
				{
					while (eNetwork.MoveNext())
					{
						MXNetwork network = eNetwork.Value as MXNetwork;

						StartNewProgressTask(network.Name + ": Setting Pipe Data");
						networkImporter.SetLinkData(network);

						EndCurrentTask();
					}
				}
				catch
				{
					retVal = false;
				}
	
				return retVal;
			}
	
			/// <summary>
			/// Each stage takes a fresh enumerator, so it walks every network from the start.
			/// </summary>
			private IDictionaryEnumerator GetNewNetworkEnumerator()
			{
				return ProjectData.NetworkMap.GetEnumerator();
			}

			private void StartNewProgressTask(string taskName)
			{
				this.Status.AddTask(taskName);
				this.Status.IncrementTaskStep();
			}

			private void EndCurrentTask()
			{
				this.Status.EndTask();
			}

			//Import all storm sewer areas
			public bool AddAreas()
			{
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
				get { return m_notifs; }
			}

			private string FileName
			{
				get
				{
					return m_Filename;
				}
				set
				{
					m_Filename = value;
				}
			}

			private DrainageStatusManager Status
			{
				get
				{
					return m_Status;
				}
				set
				{
					m_Status = value;
				}
			}

			public MXProjectImporter ProjectData
			{
				get
				{
					if (m_ProjectData == null)
					{
						// Created on first use from the project's data set. Unlike the SUE
						// importer, it is not marked SUDA.
						m_ProjectData = new MXProjectImporter(this.GraphicalDomainProject.DomainDataSet, (HmiProductBeta)this.GraphicalDomainProject.ProjectManager.ApplicationModel.Description.HmiProduct);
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
