/*
 * Product variant of the pond dimensions user control model. It overrides one factory method so
 * that opening the generate-dimension form yields the storm sewer product form model, wired to the
 * pond maker being edited and to the undo manager of the design pond.
 */
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.StormSewer;
using Syrofen.StormSewer.Application.PondMaker;
using Syrofen.StormSewer.EditorModel.PondMaker;
using Syrofen.StormSewer.Support.PondMaker;

namespace Syrofen.StormSewerProduct.Application.PondMaker
{
	//**************************************************************
	public class StormSewerProductPondMakerPondDimensionsUserControlModel : PondMakerPondDimensionsUserControlModel
	{
		//**************************************************************
		public StormSewerProductPondMakerPondDimensionsUserControlModel(int pondMakerId, IPondMakerFactory pondMakerFactory,
			IPondMakerUserNotficationConsumer userNotificationConsumer,
			IApplicationModel aapplicationModel, PondMakerUndoContainer undoContainer)
			: base(pondMakerId, pondMakerFactory, userNotificationConsumer, aapplicationModel, undoContainer)
		{

		}

		//**************************************************************
		public override PondMakerGeneratePondDimensionFormModel NewPondMakerGeneratePondDimensionFormModel()
		{
			// The element id is read from the dimensions editor model, so the form targets the
			// pond maker currently shown there. A new engine wrapper is made on each call, and the
			// domain undo manager is looked up by the design pond id.
			return new StormSewerProductPondMakerGeneratePondDimensionFormModel(PondMakerPondDimensionsEditorModel.ElementId,
				NewEngineWrapperForPondMaker(), PondMakerFactory, UserNotificationConsumer, PondMakerUndoManager,
				GetDomainUndoManagerForPond(GetDesignPondId()), DomainApplicationModel);
		}
	}
}
