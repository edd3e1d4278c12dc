/*
 * Abstract base for a factory that creates the PondMaker collaborators: editor models,
 * calculators, engine wrappers, outlet-structure and graph models, and pond data copiers.
 * Subclasses implement every creation method. The base only keeps the application model and parent
 * form model passed at construction, and offers typed views of them to subclasses.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using EditorModel=Syrofen.StormSewer.EditorModel;
using Syrofen.StormSewer.EditorModel.PondMaker;

namespace Syrofen.StormSewer.Support.PondMaker
{
    public abstract class PondMakerFactoryBase : IPondMakerFactory
    {
        #region Public methods

        public abstract Syrofen.Support.Support.HmIDCollection FindPondOutletsAttachedToPondOutletEntrance(int pondOutletEntranceId, IDomainDataSet domainDataSet, IScenario scenario);
        public abstract IEngineWrapperForPondMaker NewEngineWrapperForPondMaker(IDomainProject project);
        public abstract Syrofen.StormSewer.EditorModel.PondMaker.PondMakerPondDimensionsEditorModel NewPondDimensionsEditorModel(int elementId, UndoManager undoManager);
        public abstract Syrofen.StormSewer.Application.Components.Hydraulics.CompositeOutletStructureUserControlModelBase NewCompositeOutletStructureUserControlModel(object ownerWindow, IPondMakerHandler pondmakerHandler);
        public abstract IGraphModel NewEstimatedStorageGraphModel(int id, int index);
        public abstract IPondMakerCalculator NewPondMakerCalculator(IDomainDataSet domainDataSet, int pondMakerWorksheetID, IEngineWrapperForPondMaker engineWrapper);
        public abstract IPondMakerToPondDataCopier NewPondMakerToPondDataCopier(IDomainDataSet domainDataSet);
        public abstract IPondMakerToPondDataCopier NewPondMakerToPondDataCopier(IDomainProject project, DomainElementEventChannel domainElementEventChannel);
        public abstract int GetVolumeTypeFor(PondMakerPondDimensionType pondDimensionType);

        /// <summary>
        /// Both arguments are stored as given, with no null check, and the protected properties
        /// below read them on every access.
        /// </summary>
        public PondMakerFactoryBase(IApplicationModel applicationModel, SyrofenParentFormModel parentFormModel)
        {
            ApplicationModel = applicationModel;
            ParentFormModel = parentFormModel;
        }

        protected IApplicationModel ApplicationModel { get; private set; }
        protected IDomainApplicationModel DomainApplicationModel
        {
            // Uses 'as', so this yields null when the application model does not implement
            // IDomainApplicationModel.
            get { return ApplicationModel as IDomainApplicationModel; }
        }
        protected SyrofenParentFormModel ParentFormModel { get; private set; }
        protected IDomainProject CurrentProject
        {
            // Unlike DomainApplicationModel, this casts directly, so it throws
            // InvalidCastException for an application model that is not an
            // IDomainApplicationModel. It yields null when the current project is not an
            // IDomainProject.
            get { return ((IDomainApplicationModel)ApplicationModel).ProjectManager.CurrentProject as IDomainProject; }
        }

        #endregion Public methods
    }
}
