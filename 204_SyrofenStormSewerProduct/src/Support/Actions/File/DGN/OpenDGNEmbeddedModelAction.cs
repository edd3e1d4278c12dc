/*
 * Opens a project that is stored inside a DGN file. The user picks a model through
 * SelectDGNEmbeddedModelAction, ExtractDGNModelAction expands it into the temporary directory, and
 * the project is opened from the first extracted file. If the project opened and the DGN is
 * writable, the extracted files are deleted. The project is then marked as embedded and given the
 * DGN name and stream name, which SaveDGNEmbeddedModelAction later uses to write it back, and the
 * DGN is set read-only.
 */
using System.Collections.Generic;
using System.IO;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewerProduct.Support.File.DGN;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Actions.File.DGN
{
	#region OpenDGNEmbeddedModelAction

	public class OpenDGNEmbeddedModelAction : ActionBase<bool, IQueryGraphicalApplicationState>
	{
		#region Properties

		private string Filename
		{
			get;
			set;
		}

		#endregion


		#region Constructors

		public OpenDGNEmbeddedModelAction(IQueryGraphicalApplicationState applicationState, string filename)
			: base("OpenDGNEmbeddedModelAction", applicationState)
		{
			this.Filename = filename;
		}

		#endregion

		#region Implementation of abstract methods

		protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			IProjectApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IProjectApplicationModel>();

			DGNEmbeddedModelElement selectedDGNModel = applicationModel.GetActionFactory<StormSewerProductActionFactory>().GetSelectDGNEmbeddedModelAction(this.Filename).Execute();

			// Nothing happens on a cancelled dialog, on a file with no models, or on a model with
			// no stream name.
			if ((selectedDGNModel != null) && (!string.IsNullOrEmpty(selectedDGNModel.DGNModelName)))
			{
				bool readOnlySave = false;
				bool stopSafeDelete = true;

				// When the DGN can't be written, the user is warned and stopSafeDelete is cleared,
				// so the extracted files stay in the temporary directory.
				if (!FileLibrary.IsAuthorizedForWrite(this.Filename))
				{
					MessageBoxLibrary.ShowWarning(TextManager.Current["DGNFileReadOnlySaveNotSupported", new string[]{selectedDGNModel.Label}], applicationModel.Description.LabelShort);
						
					readOnlySave = false;
					stopSafeDelete = false;
				}

				IList<string> extractedFileList = applicationModel.GetActionFactory<StormSewerProductActionFactory>().GetExtractDGNModelAction(this.Filename, selectedDGNModel.DGNModelName).Execute();
					
				// Needs more than two extracted entries; entry 0 is joined to the temporary
				// directory, e.g. "Model.stsw" becomes "<temp>\Model.stsw".
				if ((extractedFileList != null) && (extractedFileList.Count > 2))
				{
					ProjectProperties props = ProjectProperties.Default;

					props.NominalProjectPath = Path.Combine(applicationModel.Description.LocalUserTemporaryDirectory, extractedFileList[0]);
						
					// This opens the project. 
					applicationModel.ProjectManager.OpenProject(props);
						
					// Files are deleted only when a current project exists after OpenProject;
					// delete failures are ignored file by file.
					if (stopSafeDelete && applicationModel.ProjectManager.CurrentProject != null)
					{
						// The project opened properly so we are safe to delete the files.
						for(int i = 0; i < extractedFileList.Count; i++)
						{
							if (System.IO.File.Exists(extractedFileList[i]))
							{
								try
								{
									System.IO.File.Delete(extractedFileList[i]);
								}
								catch 
								{
									// this is ok, we will just leave the file there if we cannot delete it.
								}
							}
						}
					}

					// Set if this file is embedded in a DGN
					if (!readOnlySave)
					{
						IDGNAwareProject newProject = queryApplicationState.QueryCurrentProject<IProject>() as IDGNAwareProject;

						if (newProject != null)
						{
							// These three values tell SaveDGNEmbeddedModelAction which file and
							// stream to write the project back into.
							newProject.IsEmbeddedModel = true;
							newProject.DGNFilename = this.Filename;
							newProject.DGNStreamName = selectedDGNModel.DGNModelName;

							// The DGN stays read-only while the project is open; saving sets it
							// read-write and then read-only again.
							FileLibrary.SetReadOnlySafely(this.Filename);
						}
					}
				}
			}			

			// The result is false on every path, including a successful open.
			return false;
		}
		#endregion
	}

	#endregion
}
