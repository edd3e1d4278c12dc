/*
 * Storm sewer product variant of the generate-pond-dimension form model. It passes every
 * constructor argument unchanged to the base class. It overrides the base factory hook so the base
 * builds the product's own user control model from the values it already stores.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewer;
using Syrofen.StormSewer.Application.PondMaker;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Application.PondMaker
{
	//**************************************************************
	public class StormSewerProductPondMakerGeneratePondDimensionFormModel : PondMakerGeneratePondDimensionFormModel
	{
		public StormSewerProductPondMakerGeneratePondDimensionFormModel(int pondMakerId, IEngineWrapperForPondMaker engineWrapper, IPondMakerFactory pondMakerFactory,
			IPondMakerUserNotficationConsumer userNotificationConsumer, UndoManager pondMakerUndoManager, UndoManager pondMakerDomainUndoManager, IDomainApplicationModel aapplicationModel)
			: base(pondMakerId, engineWrapper, pondMakerFactory, userNotificationConsumer, pondMakerUndoManager, pondMakerDomainUndoManager, aapplicationModel)
		{
		}

		//**************************************************************
		protected override PondMakerGeneratePondDimensionUserControlModel NewPondMakerGeneratePondDimensionUserControlModel()
		{
			// The user notification consumer and the pond maker undo manager are not passed on
			// here; of the two undo managers, only the domain one reaches the user control model.
			return new StormSewerProductPondMakerGeneratePondDimensionUserControlModel(
				PondMakerID, EngineWrapperForPondMaker, PondMakerFactory,
				ApplicationModel, PondMakerDomainUndoManager);
		}
	}
}
