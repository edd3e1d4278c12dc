/*
 * Owns a form's LoadBuilder manager and list view control model, both built lazily, and stores the
 * manager's runs as XML in an ".lbf" file named from the project path and its domain data set Id.
 * On load it reads the project-side file when it exists and is writable. Otherwise, when that file
 * is not writable, it reads a sidecar copy in the user's temporary directory; failing both it
 * makes an empty manager. A read failure warns, falls back to an empty manager and sets
 * m_loadFailed, which stops later saves from deleting the unread files. Saving copies list row
 * labels into the elements, then writes the project file or the sidecar; with no runs it deletes
 * the old files.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.LoadBuilder.Adapting;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;





namespace Syrofen.LoadBuilder.Application
{
	public abstract class LoadBuilderParentFormModelBase : SyrofenFormModel
	{
		#region Fields (4) 

		private InputDataContext m_context;
		private LoadBuilderListViewControlModel m_modelLoadBuilderListView;
		private Syrofen.LoadBuilder.Domain.LoadBuilderManagerBase m_managerLoadBuilder;
		private bool m_loadFailed;

		#endregion Fields 

		#region Constructors (1) 

		public LoadBuilderParentFormModelBase(IApplicationModel aapplicationmodel)
			: base(@"LoadBuilderParentFormModelBase", aapplicationmodel)
		{
			// The display unit of the "coordinate" formatter becomes the LoadBuilder display
			// length unit; without that formatter the current unit is left unchanged.
			var scenarioUnitsNumericFormatter = base.AssociatedProject.NumericPresentationManager["coordinate"];
			if (scenarioUnitsNumericFormatter != null)
			{
				LoadBuilderLibrary.SetDisplayLengthUnit((LengthUnit)scenarioUnitsNumericFormatter.DisplayUnit.EnumValue);
			}
		}

		#endregion Constructors 

		#region Methods (9) 

		// Public Methods (3) 

		public virtual void InitializeLoadBuilder(InputDataContext acontext)
		{
			m_context = acontext;
			// m_context must be set first, because this getter builds the list view model, which
			// reads LoadBuilderManager, which may build the manager from a file using m_context.
			LoadBuilderListViewControlModel.InitializeLoadBuilderListViewModel(acontext);
		}

		public virtual void Save()
		{
			Save(false);
		}

		public virtual void Save(bool shouldDeleteTempFile)
		{
			// With at least one run, the runs are written out; otherwise the else branch removes
			// files so stale runs are not read back on the next load.
			if(LoadBuilderManager.Count > 0)
			{	
				for (int i = 0; i < LoadBuilderManager.Count; i++)
				{
					// Element i takes the label of list row i, so the list rows must be in the
					// same order as the elements and number at least Count.
					LoadBuilderManager.ElementAt(i).Label = LoadBuilderListViewControlModel.LoadBuilderListViewModel.GetRowLabelAt(i);
				}


				DataSet ds = NewLoadBuilderDataSet();
				LoadBuilderManager.Save(ds);

				// Save to project if writable, otherwise save to temp file.
				#region Project writable, save full LoadBuilder file
				try
				{
					// Writability is checked on the project-side path; when it passes, the full
					// file is written there and the sidecar becomes redundant.
					if (FileLibrary.IsAuthorizedForWrite(LoadBuilderFileName(this.AssociatedProject)))
					{
						ds.WriteXml(LoadBuilderFileName(this.AssociatedProject),
							XmlWriteMode.IgnoreSchema);

						// Delete the temporary sidecar file associated with this guy.
						string stringTemporaryFileName = Path.Combine(ApplicationDescription.LocalUserTemporaryDirectory, LoadBuilderFileNameOnly(AssociatedProject));
						try
						{
							// For an untitled project the sidecar is kept unless deletion is
							// requested. Errors while deleting are swallowed, so a successful
							// write is never reported as a failure.
							if (!AssociatedProject.IsUntitled || shouldDeleteTempFile)
							{
								if (File.Exists(stringTemporaryFileName))
								{
									File.Delete(stringTemporaryFileName);
								}
							}
							return;
						}
						catch { }
					}
					else
					{
						// The project side is not writable, so the runs go to the sidecar, named
						// from the file name only; NewLoadBuilderManager reads it back when the
						// project file stays read-only.
						string stringTemporaryFileName = Path.Combine(ApplicationDescription.LocalUserTemporaryDirectory, LoadBuilderFileNameOnly(AssociatedProject));
						ds.WriteXml(stringTemporaryFileName,
							XmlWriteMode.IgnoreSchema);
					}
				}
					
				#region Catch code:
					// If the file cannot be written, warn the user.
				catch
				{
                    // Any exception from writing either file ends here with a warning; deletion
                    // errors are caught by the inner handler and never reach this one.
                    MessageBoxLibrary.ShowWarning(TextManager.Current["FailedToSave"], this.ApplicationDescription.Label);
				}
				#endregion

				#endregion
			}		
			else
			{
				// With no runs, the project-side file is removed, because NewLoadBuilderManager
				// would otherwise reload its old runs.
				try
				{
					// An untitled project keeps its project-side file unless deletion is
					// requested; files whose saved runs could not be loaded are kept.
					if ((!AssociatedProject.IsUntitled || shouldDeleteTempFile) && !m_loadFailed)
					{
						if (File.Exists(LoadBuilderFileName(this.AssociatedProject)))
						{
							File.Delete(LoadBuilderFileName(this.AssociatedProject));
						}
					}
				}
				catch { }

				// Delete the temporary sidecar file associated with this guy.
				try
				{
					string stringTemporaryFileName = Path.Combine(ApplicationDescription.LocalUserTemporaryDirectory, LoadBuilderFileNameOnly(AssociatedProject));

					// The sidecar is deleted whether or not the project is untitled, but only when
					// the earlier load did not fail.
					if (!m_loadFailed && File.Exists(stringTemporaryFileName))
					{
						File.Delete(stringTemporaryFileName);
					}
				}
				catch { }
			}
		}

		// Public Properties (2) 

		public virtual LoadBuilderListViewControlModelBase LoadBuilderListViewControlModel
		{
			get
			{
				// Built on first access. Its constructor receives LoadBuilderManager, so the
				// manager is created here too if it does not exist yet.
				if (m_modelLoadBuilderListView == null)
				{
					m_modelLoadBuilderListView = new LoadBuilderListViewControlModel(
						this.DomainApplicationModel,
						this.LoadBuilderManager);
				}
				return m_modelLoadBuilderListView;
			}
		}

		public virtual LoadBuilderManagerBase LoadBuilderManager
		{
			get
			{
				if (m_managerLoadBuilder == null)
				{
					// Created once per form model and cached from then on.
					m_managerLoadBuilder = this.NewLoadBuilderManager();
				}

				return m_managerLoadBuilder;
			}
		}

		// Protected Methods (6) 

		protected DataSet NewLoadBuilderDataSet()
		{
			DataSet ds = new DataSet();
			// The schema comes from an embedded resource. Reads use it to shape the tables, and
			// writes use IgnoreSchema, so the files hold data only.
			ds.ReadXmlSchema(Assembly.GetExecutingAssembly().GetManifestResourceStream("Syrofen.LoadBuilder.Resources.DomainModels.xsd"));
			return ds;
		}

		protected string LoadBuilderFileName(IProject project)
		{
			// For a project at "proj/site.xyz" whose data set Id is 7, this gives
			// "proj/site.xyz_7.lbf". The project must be an IDomainProject, or the cast throws.
			string fileName = String.Format("{0}_{1}.lbf", project.FullPath, ((IDomainProject)project).DomainDataSet.Id);
			return fileName;
		}

		protected string LoadBuilderFileNameOnly(IProject project)
		{
			// Same pattern on the file name alone; in the example above this gives
			// "site.xyz_7.lbf", the sidecar's name inside the temporary directory.
			string fileName = String.Format("{0}_{1}.lbf", Path.GetFileName(project.FullPath), ((IDomainProject)project).DomainDataSet.Id);
			return fileName;
		}


		protected virtual LoadBuilderManagerBase NewLoadBuilderManager()
		{
			// The path comes from the project manager's current project, while the sidecar name
			// below uses AssociatedProject.
			IProject proj = DomainApplicationModel.ProjectManager.CurrentProject;
			LoadBuilderManagerBase manager;
			
			#region Project exists, check for file.
			if(proj != null)
			{
				String loadBuilderFileName = LoadBuilderFileName(proj);
				
				// If the file exists and is authorized for editing, get it from there.
				#region File writable, retrieve from project

				if( FileLibrary.IsAuthorizedForWrite(loadBuilderFileName)
					&& File.Exists(loadBuilderFileName))
				{
					// Project-side file exists and is writable: it is the source of the runs.
					DataSet ds = NewLoadBuilderDataSet();
					try
					{
						ds.ReadXml(loadBuilderFileName, XmlReadMode.Auto);
						manager = GetNewLoadBuilderManager(ds, m_context, this.ApplicationModel.Description.HmiProduct);
					}
					catch (Exception ex)
					{
						m_loadFailed = true;
						MessageBoxLibrary.ShowWarning(ex.Message, this.ApplicationDescription.Label);
						// When reading fails, the user is warned and an empty manager of capacity
						// 16 is returned. m_loadFailed keeps Save from deleting the unread files.
						manager = GetNewLoadBuilderManager(16, this.ApplicationModel.Description.HmiProduct);
					}

					// Delete sidecar file due to file being available in project.
					String temporaryLoadBuilderFileName = Path.Combine(ApplicationDescription.LocalUserTemporaryDirectory,
																		LoadBuilderFileNameOnly(AssociatedProject));
					try
					{
						// The sidecar is discarded only after the project file was read
						// successfully.
						if (!m_loadFailed && File.Exists(temporaryLoadBuilderFileName))
						{
							File.Delete(temporaryLoadBuilderFileName);
						}
					}
					catch { }
				}
					#endregion
				
					#region File read only, retrieve from sidecar if it exists, otherwise empty LoadBuilder

				// If the file is not authorized for editing, get it from the temporary directory
				else if(!FileLibrary.IsAuthorizedForWrite(loadBuilderFileName))
				{
					// The project file is read-only, so runs saved earlier to the sidecar are used
					// if present.
					String temporaryLoadBuilderFileName = Path.Combine(ApplicationDescription.LocalUserTemporaryDirectory,
																		LoadBuilderFileNameOnly(AssociatedProject));
					// If the file exists get it from the temporary directory
					if(File.Exists(temporaryLoadBuilderFileName))
					{
						try
						{
							DataSet ds = NewLoadBuilderDataSet();
							ds.ReadXml(temporaryLoadBuilderFileName, XmlReadMode.Auto);
							manager = GetNewLoadBuilderManager(ds, m_context, this.ApplicationModel.Description.HmiProduct);
						}
						catch (Exception ex)
						{
							m_loadFailed = true;
							MessageBoxLibrary.ShowWarning(ex.Message, this.ApplicationDescription.Label);
							manager = GetNewLoadBuilderManager(16, this.ApplicationModel.Description.HmiProduct);
						}
					}
					else
					{
						// No sidecar exists, so the manager starts empty.
						manager = GetNewLoadBuilderManager(16, this.ApplicationModel.Description.HmiProduct);
					}
				}

					#endregion

					#region File does not exist, get new LoadBuilder.
				else
				{
					// The location is writable but no file exists yet, so the manager starts
					// empty.
					manager = GetNewLoadBuilderManager(16, this.ApplicationModel.Description.HmiProduct);
				}
				#endregion
			}
			#endregion
					
			#region Project does not exist.
			else
			{
				// With no current project there is no file name, so the manager starts empty.
				manager = GetNewLoadBuilderManager(16, this.ApplicationModel.Description.HmiProduct);
			}
			#endregion

			return manager;
		}

		protected virtual LoadBuilderManager GetNewLoadBuilderManager(int capacity, int product)
		{
			// Both factories are virtual, so subclasses can supply another manager type.
			return new LoadBuilderManager(capacity, product);
		}

		protected virtual LoadBuilderManager GetNewLoadBuilderManager(System.Data.DataSet ds, InputDataContext context, int product)
		{
			return new LoadBuilderManager(ds, context, product);
		}

		#endregion Methods 
	}
}
