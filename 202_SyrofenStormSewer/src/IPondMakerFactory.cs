/*
 * Creates the pieces the pond maker needs. These are an engine wrapper per project, a calculator
 * bound to one worksheet id and an engine wrapper, and data copiers built from a data set or from
 * a project with its element event channel. It also creates editor, user control and graph models,
 * maps a pond dimension type to a volume type number, and finds the pond outlets attached to an
 * outlet entrance in a scenario.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Application.Components.Hydraulics;
using Syrofen.StormSewer.EditorModel.PondMaker;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer
{
    public interface IPondMakerFactory
    {
        IEngineWrapperForPondMaker NewEngineWrapperForPondMaker(IDomainProject project);
        PondMakerPondDimensionsEditorModel NewPondDimensionsEditorModel(int elementId, UndoManager undoManager);
        CompositeOutletStructureUserControlModelBase NewCompositeOutletStructureUserControlModel(object ownerWindow, IPondMakerHandler pondmakerHandler);
        IGraphModel NewEstimatedStorageGraphModel(int id, int index);
        IPondMakerCalculator NewPondMakerCalculator(IDomainDataSet domainDataSet, int pondMakerWorksheetID, IEngineWrapperForPondMaker engineWrapper);
        IPondMakerToPondDataCopier NewPondMakerToPondDataCopier(IDomainDataSet domainDataSet);
        IPondMakerToPondDataCopier NewPondMakerToPondDataCopier(IDomainProject project, DomainElementEventChannel domainElementEventChannel);
        int GetVolumeTypeFor(PondMakerPondDimensionType pondDimensionType);
        HmIDCollection FindPondOutletsAttachedToPondOutletEntrance(int pondOutletEntranceId, IDomainDataSet domainDataSet, IScenario scenario);
    }
}
