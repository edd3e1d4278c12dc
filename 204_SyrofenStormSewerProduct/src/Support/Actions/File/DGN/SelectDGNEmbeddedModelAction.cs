/*
 * Lists the models embedded in a DGN file and lets the user choose one. GetEmbeddedModelsFromDGN
 * gives a dictionary of stream names and labels, and each pair becomes a DGNEmbeddedModelElement
 * in a new manager. The manager is shown in a modal selection form. The chosen element is returned
 * on OK, and null is returned on cancel or when the file has no models, in which case an
 * information box is shown first.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewerProduct.Application.Import.DGN;
using Syrofen.StormSewerProduct.Forms.Import.DGN;
using Syrofen.StormSewerProduct.Support.File.DGN;
using Syrofen.StormSewerProduct.Library;
using StructuredStorageLibrary = Syrofen.StormSewerProduct.Library.StructuredStorageLibrary;
using System.IO;

namespace Syrofen.StormSewerProduct.Support.Actions.File.DGN
{
	#region SelectDGNEmbeddedModelAction

	public class SelectDGNEmbeddedModelAction : ActionBase<DGNEmbeddedModelElement, IQueryGraphicalApplicationState>
	{
		#region Properties


		private string Filename
		{
			get;
			set;
		}


		#endregion

		#region Constructors

		public SelectDGNEmbeddedModelAction(IQueryGraphicalApplicationState applicationStation, string filename)
			: base("SelectDGNEmbeddedModelAction", applicationStation)
		{
			this.Filename = filename;
		}

		#endregion


		#region Implementation of abstract methods

		protected override DGNEmbeddedModelElement ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();

			// Key is the model's stream name inside STORAGE_NAME, and value is the label shown to
			// the user.
			IDictionary<string, string> availableModels = StructuredStorageLibrary.GetEmbeddedModelsFromDGN(this.Filename, StructuredStorageLibrary.STORAGE_NAME, applicationModel.Description.LocalUserTemporaryDirectory);

			if (availableModels.Count > 0)
			{
				DGNEmbeddedModelElementManager embeddedModels = new DGNEmbeddedModelElementManager();
				DGNEmbeddedModelElement currentModel;

				foreach(KeyValuePair<string, string> data in availableModels)
				{
					// The manager creates each element; it is filled in straight away from the
					// dictionary pair.
					currentModel = embeddedModels.Add(new object[0]) as DGNEmbeddedModelElement;

					currentModel.DGNModelName = data.Key;
					currentModel.Label = data.Value;
				}

				DGNEmbeddedModelFormModel formModel = new DGNEmbeddedModelFormModel(applicationModel, embeddedModels);
				DGNEmbeddedModelSelectionForm form = new DGNEmbeddedModelSelectionForm(formModel);

				using (form)
				{
					// The form's model holds the choice, so it is read only after the dialog ends
					// with OK.
					if (FormLibrary.ShowDialog(form, applicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
					{
						return formModel.SelectedModel;
					}
				}
			}
			else
			{
				// An empty DGN only shows this message, and the action returns null like a cancel.
				MessageBoxLibrary.ShowInfo(applicationModel.UserInterface.OwnerWindow as IWin32Window, TextManager.Current["DGNNoEmbeddedModelsAvailable"], applicationModel.Description.LabelShort);
			}
			
			return null;
		}
		#endregion
	}

	#endregion
}
