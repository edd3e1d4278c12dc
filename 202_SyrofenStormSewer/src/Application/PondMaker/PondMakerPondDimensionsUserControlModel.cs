using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.EditorModel.PondMaker;
using Syrofen.StormSewer.Support.PondMaker;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Application.PondMaker
{
	/// <summary>
	/// Pond dimensions page; it builds the dimension generator model and works out the linked
	/// design pond.
	/// </summary>
	public class PondMakerPondDimensionsUserControlModel :
		PondMakerUserControlModelBase
	{
        #region fields
		private PondMakerPondDimensionsEditorModel m_PondMakerPondDimensionsEditorModel;
        private IPondMakerUserNotficationConsumer m_UserNotificationConsumer;
        private IPondMakerFactory m_PondMakerFactory;
		#endregion

		#region contructors
        public PondMakerPondDimensionsUserControlModel(int pondMakerId, IPondMakerFactory pondMakerFactory, 
            IPondMakerUserNotficationConsumer userNotificationConsumer, IApplicationModel aapplicationModel, 
            PondMakerUndoContainer undoContainer)
			: base("PondMakerPondDimensionsUserControlModel", pondMakerId, undoContainer, aapplicationModel)
		{
            m_PondMakerFactory = pondMakerFactory;
            m_UserNotificationConsumer = userNotificationConsumer;
		}
		#endregion

		#region overrides

		/// <summary>
		/// This function commits the changes of the edit fields
		/// </summary>
		public override void Commit()
		{
			PondMakerPondDimensionsEditorModel.Commit();
		}
		#endregion

		#region public methods

        /// <summary>
        /// This function returns an engine wrapper
        /// </summary>
        /// <returns>IEngineWrapperForPondMaker</returns>
        public IEngineWrapperForPondMaker NewEngineWrapperForPondMaker()
        {
            return PondMakerFactory.NewEngineWrapperForPondMaker(DomainProject);
        }

        /// <summary>
        /// This function returns the design pond id.
        /// </summary>
        /// <returns>the design pond id</returns>
        public int GetDesignPondId()
        {
            // A negative element id means no pond maker record yet, so the answer is 0.
            if (PondMakerPondDimensionsEditorModel.ElementId >= 0)
            {
                ISupportElementManager supportElementManager = DomainProject.DomainDataSet.SupportElementManager((int)SupportElementType.PondMaker);
                IField field = supportElementManager.SupportElementField("PondMaker_PondID");

                // Reads the pond id stored on the pond maker record.
                var pondID = field.GetValue(PondMakerPondDimensionsEditorModel.ElementId);
                // A stored id is only returned if that element still exists; deleted or unset
                // ponds give 0.
                if (pondID != null && DomainProject.DomainDataSet.Exists((int)pondID))
                {
                    return (int)pondID;
                }
            }
            // 0 stands for "no design pond" and is also what the undo manager lookup below
            // receives in that case.
            return 0;
        }

        /// <summary>
        /// This function returns the workshset divert form model
        /// </summary>
        /// <returns></returns>
        public virtual PondMakerGeneratePondDimensionFormModel NewPondMakerGeneratePondDimensionFormModel()
        {
            // The design pond id is worked out at the moment of creation, so it reflects the
            // stored link at that time.
            return new PondMakerGeneratePondDimensionFormModel(PondMakerPondDimensionsEditorModel.ElementId, NewEngineWrapperForPondMaker(), PondMakerFactory, UserNotificationConsumer, PondMakerUndoManager, GetDomainUndoManagerForPond(GetDesignPondId()), DomainApplicationModel);
 
        }
		#endregion
		#region public properties
		/// <summary>
		/// This property gets the Pond Ma Pond Dimensions editor model
		/// </summary>
		public PondMakerPondDimensionsEditorModel PondMakerPondDimensionsEditorModel
		{
			get
			{
				if (m_PondMakerPondDimensionsEditorModel == null)
				{
                    // The factory builds this editor model, so a factory can supply a different
                    // implementation.
                    m_PondMakerPondDimensionsEditorModel = PondMakerFactory.NewPondDimensionsEditorModel(PondMakerId, PondMakerUndoManager);
				}

				return m_PondMakerPondDimensionsEditorModel;
			}
		}

        /// <summary>
        /// This property returns the domain application model
        /// </summary>
        public IDomainApplicationModel AppModel
        {
            get
            {
                return DomainApplicationModel;
            }
        }

        /// <summary>
        /// This property returns the user notification consumer
        /// </summary>
        public IPondMakerUserNotficationConsumer UserNotificationConsumer
        {
            get
            {
                return m_UserNotificationConsumer;
            }
        }

        /// <summary>
        /// This property returns a pond maker factory
        /// </summary>
        public IPondMakerFactory PondMakerFactory
        {
            get
            {
                return m_PondMakerFactory;
            }
        }
		#endregion
	}
}
