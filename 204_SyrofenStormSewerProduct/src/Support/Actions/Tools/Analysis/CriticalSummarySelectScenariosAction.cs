/*
 * Shows the critical storm scenario chooser and returns the checked scenario IDs reordered by the
 * critical scenario sort, or null when the dialog is not accepted. Summary options are loaded from
 * an XML settings file in the local user settings directory before the dialog opens, and they are
 * written back after OK, so a cancelled dialog writes nothing further. The same options element is
 * registered with the storage manager and handed to the chooser form model, which is how settings
 * read from disk reach the dialog.
 */
using System.IO;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Application.EditorModel.Tools.Analysis;
using Syrofen.StormSewerProduct.Application.Tools.Analysis;
using Syrofen.StormSewerProduct.Forms.Tools.Analysis;
using Syrofen.StormSewerProduct.Support.Tools.Analysis;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.Actions.Tools.Analysis
{
	public class CriticalSummarySelectScenariosAction : ActionBase<int[], IQueryGraphicalApplicationState>
	{
		public CriticalSummarySelectScenariosAction(IQueryGraphicalApplicationState queryApplicationState)
				: base("CriticalSummarySelectScenariosAction", queryApplicationState)
		{
		}

		protected override int[] ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			IDomainApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();

			applicationModel.LicensedFeatureSet.IgnoreFeatureTrackingMark();

			StormSewerProductProject project = queryApplicationState.QueryCurrentProject<StormSewerProductProject>();
			CriticalStormSummaryOptionsElement options = new CriticalStormSummaryOptionsElement(applicationModel.UserOptions);

			string pathname = Path.Combine(applicationModel.Description.LocalUserSettingsDirectory, "CriticalSummarySettings.xml");
			IStorageFile storageFile = new Syrofen.Support.Storage.XmlStorageFileBase("Critical Storm Summary", pathname);
			IStorageManager storageManager = new Syrofen.Support.Storage.StorageManagerBase(storageFile, 1);
			// Registration comes first so the Read and Write calls below have this options element
			// to act on.
			storageManager.Register(options);
			if (System.IO.File.Exists(pathname))
			{
				storageManager.Read();
			}
			else
			{
				// On first use, maximum RENDATIA is made the default and written at once, so later runs
				// find the file and read it instead.
				options.RENDATIAAnalysisType = RENDATIAAnalysisType.MaxRENDATIA;
				storageManager.Write(applicationModel.StorageWriteContext);
			}
			CriticalStormAnalysisScenarioChooserFormModel scenarioChooserFormModel = new CriticalStormAnalysisScenarioChooserFormModel(applicationModel, true, project.ScenarioChooserExpandStateManager,
				project.ScenarioChooserCheckStateManager, options);
			using (CriticalStormAnalysisScenarioChooserForm scenarioChooserForm = new CriticalStormAnalysisScenarioChooserForm(scenarioChooserFormModel))
			{
				int[] scenarioIDs = null;
				// On any result other than OK, scenarioIDs stays null and is returned that way, so
				// callers must handle null.
				if (FormLibrary.ShowDialog(scenarioChooserForm, applicationModel.UserInterface.OwnerWindow, false) == System.Windows.Forms.DialogResult.OK)
				{
					// The checked IDs only seed the element manager, and the array is replaced
					// below by IDs taken from the sorted critical scenario elements.
					scenarioIDs = scenarioChooserFormModel.ScenarioChooserTreeModel.GetCheckedScenarioIDs();
					storageManager.Write(applicationModel.StorageWriteContext);

					IDomainDataSet domainDataSet = queryApplicationState.QueryCurrentProject<IDomainProject>().DomainDataSet;
					CriticalScenarioElementManager criticalScenarioElementManager = new CriticalScenarioElementManager(domainDataSet, scenarioIDs);

					SortContextCollection sortContextCollection = new SortContextCollection();
					sortContextCollection.Add(criticalScenarioElementManager.SupportedFields()[1], SortOrder.Ascending);
					sortContextCollection.Add(criticalScenarioElementManager.SupportedFields()[2], SortOrder.Ascending);
					sortContextCollection.Add(criticalScenarioElementManager.SupportedFields()[3], SortOrder.Ascending);
					using (IHmIDDelayedCollection criticalScenarioIDs = criticalScenarioElementManager.SelectElementIDs(sortContextCollection, new Syrofen.Support.Support.FilterContextCollection()))
					{
						// The result is sized by the number of critical scenario elements selected
						// rather than by the number of checked IDs, and it follows the same
						// ascending three-field sort used when grouping scenarios for the graph.
						scenarioIDs = new int[criticalScenarioIDs.Count];
						for (int i = 0; i < criticalScenarioIDs.Count; i++)
						{
							scenarioIDs[i] = ((CriticalScenarioElement)criticalScenarioElementManager.Elements()[criticalScenarioIDs[i]]).ScenarioID;
						}
					}
				}
				return scenarioIDs;
			}
		}
	}
}
