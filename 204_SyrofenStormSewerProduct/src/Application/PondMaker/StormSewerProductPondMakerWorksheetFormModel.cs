/*
 * Product variant of the pond maker worksheet form model. It creates the product's dimensions user
 * control model and passes itself in as that model's user notification consumer. On disposal it
 * closes calculator results before the base disposal runs.
 */
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.StormSewer;
using Syrofen.StormSewer.Application.PondMaker;

namespace Syrofen.StormSewerProduct.Application.PondMaker
{
	//**************************************************************
	public class StormSewerProductPondMakerWorksheetFormModel : PondMakerWorksheetFormModel
	{
		//**************************************************************
		public StormSewerProductPondMakerWorksheetFormModel(int initialPondMakerId, IPondMakerFactory pondMakerFactory, 
			IFeatureManager featureManager, IParentFormUIModel parentFormUIModel, IDomainApplicationModel aapplicationModel)
			: base(initialPondMakerId, pondMakerFactory, featureManager, parentFormUIModel, aapplicationModel)
		{
		}

		//**************************************************************
		public override void Dispose()
		{
			// Results are closed first and base.Dispose runs after, so the close still happens
			// while the base form model is not yet disposed.
			PondMakerCalculator.CloseResults(true);
			base.Dispose();
		}

		protected override PondMakerPondDimensionsUserControlModel NewPondMakerPondDimensionsUserControlModel()
		{
			// Passing this as the notification consumer sends the control's user messages back to
			// this form model. The current worksheet element id picks the pond maker to edit.
			return new StormSewerProductPondMakerPondDimensionsUserControlModel(
				CurrentPondMakerWorksheetElementId, PondMakerFactory, this,
				DomainApplicationModel, PondMakerUndoContainer);
		}

	}
}
