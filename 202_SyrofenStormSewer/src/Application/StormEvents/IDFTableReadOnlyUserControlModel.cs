/*
 * Read-only variant of the IDF table control model. It wraps an IDF collection supplied by the
 * caller instead of loading one from the data set, and builds its table editor model with the
 * final flag set to true. FullRefresh optionally commits, then only records the new id, without
 * resetting or rebuilding the table model.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.StormSewer.EditorModel.Collections.StormEvents;
using Syrofen.StormSewer.EditorModel.StormEvents;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.Application.StormEvents
{
	public class IDFTableReadOnlyUserControlModel : IDFTableUserControlModel
	{
		private IIDFCollectionFieldListManager m_idfCollection;

		public IDFTableReadOnlyUserControlModel(IApplicationModel aapplicationModel,
			IIDFCollectionFieldListManager idfCollection, IMessageHandler messageHandler, 
			IDFStormEventsEditorFormModel formModel)
			:base(aapplicationModel, messageHandler, formModel)
		{
			m_idfCollection = idfCollection;
		}

		/// <summary>
		/// Skips the base Reset and ResetEditorModel, so the injected collection stays on display
		/// whatever id is passed.
		/// </summary>
		public override void FullRefresh(int id, bool allowCommit)
		{
			if (allowCommit)
			{
				IDFTableEditorModel.Commit();
			}
			
			Refresh(id);
		}

		/// <summary>
		/// Returns the same injected instance on every call, so every table editor model built here
		/// shares it.
		/// </summary>
		protected override ICollectionFieldListManager NewIDFCollectionFieldListManager()
		{
			return m_idfCollection;
		}

		protected override IDFTableEditorModel NewIDFTableEditorModel()
		{
			return new IDFTableEditorModel(NewIDFCollectionFieldListManager(), DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, true);
		}
	}
}
