/*
 * Backs the estimated storage step for one pond maker record. Its editor model is created on first
 * use from the factory, the project's pond maker support elements and the shared undo manager, and
 * Commit is passed on to that model.
 */
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.EditorModel;
using Syrofen.StormSewer.EditorModel.PondMaker;
using Syrofen.StormSewer.Support.PondMaker;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Application.PondMaker
{
	public class PondMakerEstimatedStorageUserControlModel :
		PondMakerUserControlModelBase
	{
		#region fields
		/// <summary>
		/// Stays null until the property below is first read and is then reused.
		/// </summary>
		private PondMakerEstimatedStorageEditorModel m_PondMakerEstimatedStorageEditorModel;
        private IPondMakerFactory m_PondMakerFactory;
		#endregion

		#region contructors
        public PondMakerEstimatedStorageUserControlModel(IPondMakerFactory pondMakerFactory, int pondMakerId, PondMakerUndoContainer pondMakerContainer, IApplicationModel aapplicationModel)
			: base("PondMakerEstimatedStorageUserControlModel", pondMakerId, pondMakerContainer, aapplicationModel)
		{
            m_PondMakerFactory = pondMakerFactory;
		}
		#endregion

		#region overrides

		/// <summary>
		/// This function commits the changes of the edit fields
		/// </summary>
		public override void Commit()
		{
			// Reading the property creates the editor model if needed, so Commit always has a
			// target.
			PondMakerEstimatedStorageEditorModel.Commit();
		}
		#endregion

		#region public properties
		/// <summary>
		/// This property gets the Pond Maker Estimated Storage editor model
		/// </summary>
		public PondMakerEstimatedStorageEditorModel PondMakerEstimatedStorageEditorModel
		{
			get
			{
				if (m_PondMakerEstimatedStorageEditorModel == null)
				{
                    // The factory field is read directly here, since this class has no
                    // PondMakerFactory property.
                    m_PondMakerEstimatedStorageEditorModel = new PondMakerEstimatedStorageEditorModel(m_PondMakerFactory, PondMakerId, DomainProject.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.PondMaker), DomainProject.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, PondMakerUndoManager, DomainProject, ApplicationModel);
				}

				return m_PondMakerEstimatedStorageEditorModel;
			}
		}
        #endregion
    }
}
