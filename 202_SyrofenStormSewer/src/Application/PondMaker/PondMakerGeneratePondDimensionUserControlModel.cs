/*
 * Owns the editor model for pond-dimension generation and builds it lazily, passing it the pond
 * maker's support element manager, the numeric presentation manager, the support element event
 * channel and the project. The constructor gives this model its own fresh UndoManager. That
 * manager is the one handed to the editor model, so edits made in the dialog are recorded there
 * rather than in the domain undo manager it receives. UndoAll then rolls back every change
 * recorded in that local manager.
 */
using System.Linq;

using Syrofen.Framework.Application;
using Syrofen.StormSewer.EditorModel.PondMaker;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewer.Application.PondMaker
{
    public class PondMakerGeneratePondDimensionUserControlModel : SyrofenUserControlModel
    {

        public PondMakerGeneratePondDimensionUserControlModel(int pondMakerId, IEngineWrapperForPondMaker engineWrapper, 
            IPondMakerFactory pondMakerFactory, IApplicationModel aapplicationModel, UndoManager pondUndoManager)
            : base("PondMakerGeneratePondDimensionUserControlModel", aapplicationModel)
        {
            m_PondMakerId = pondMakerId;
            m_EngineWrapper = engineWrapper;
            m_PondUndoManager = pondUndoManager;
            m_pondMakerFactory = pondMakerFactory;
            // Private undo history for this dialog, kept separate from the pond undo manager
            // received as a parameter.
            m_UndoManager = new Syrofen.Framework.Support.UndoManager(100);
        }

        #region Properties
        public PondMakerGeneratePondDimensionEditorModel PondMakerGeneratePondDimensionEditorModel
        {
            get
            {
                // The editor model is created once, on first access, so every caller works with
                // the same instance.
                if (m_PondMakerGeneratePondDimensionEditorModel == null)
                {
                    m_PondMakerGeneratePondDimensionEditorModel = NewPondMakerGeneratePondDimensionEditorModel();
                }
                return m_PondMakerGeneratePondDimensionEditorModel;
            }
        }
        /// <summary>
        /// Undoes step by step until nothing is left to undo, which reverts every edit recorded in
        /// this model's own UndoManager and leaves the domain undo manager untouched.
        /// </summary>
        public void UndoAll()
        {
            while (m_UndoManager.CanUndo())
            {
                m_UndoManager.Undo();
            }
        }

        

        #endregion Properties

        #region Protected implementation
        protected virtual PondMakerGeneratePondDimensionEditorModel NewPondMakerGeneratePondDimensionEditorModel()
        {
            return new PondMakerGeneratePondDimensionEditorModel(PondMakerID, EngineWrapperForPondMaker,
                PondMakerFactory, DomainProject.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.PondMaker), 
                DomainProject.NumericPresentationManager,
                DomainApplicationModel.SupportElementEventChannel, UndoManager, DomainProject, ApplicationModel);
           
            
        }

        protected IPondMakerFactory PondMakerFactory
        {
            get
            {
                return m_pondMakerFactory;
            }
        }
        protected int PondMakerID
        {
            get
            {
                return m_PondMakerId;
            }
        }

        protected UndoManager UndoManager
        {
            get { return m_UndoManager; }
        }

        protected UndoManager DomainUndoManager
        {
            get { return m_PondUndoManager; }
        }

        protected IEngineWrapperForPondMaker EngineWrapperForPondMaker
        {
            get { return m_EngineWrapper; }
        }

        protected IDomainProject DomainProject
        {
            
            get 
            { 
                // This is an explicit cast, so it throws if AssociatedProject is not an
                // IDomainProject.
                return (IDomainProject)AssociatedProject;               
            }
        }
        #endregion Protected implementation

        

        private PondMakerGeneratePondDimensionEditorModel
            m_PondMakerGeneratePondDimensionEditorModel;
        private IEngineWrapperForPondMaker m_EngineWrapper;
        private IPondMakerFactory m_pondMakerFactory;//This is passed in from caller
        private int m_PondMakerId;
        private UndoManager m_UndoManager;
        private UndoManager m_PondUndoManager;


    }
}
