/*
 * Product-specific user control model for generating pond dimensions. Its only behaviour is
 * overriding the base factory hook, so that the editor model it gets is the storm sewer product
 * variant, built from the pond maker id, engine wrapper and factory given to its constructor.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewer;
using Syrofen.StormSewer.Application.PondMaker;
using Syrofen.StormSewer.EditorModel.PondMaker;
using Syrofen.StormSewerProduct.EditorModel.PondMaker;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Application.PondMaker
{
	//**************************************************************
	public class StormSewerProductPondMakerGeneratePondDimensionUserControlModel : PondMakerGeneratePondDimensionUserControlModel
	{
		//**************************************************************
		public StormSewerProductPondMakerGeneratePondDimensionUserControlModel(int pondMakerId, IEngineWrapperForPondMaker engineWrapper,
			IPondMakerFactory pondMakerFactory, IApplicationModel aapplicationModel, UndoManager pondUndoManager)
			: base(pondMakerId, engineWrapper, pondMakerFactory, aapplicationModel, pondUndoManager)
		{

		}

		//**************************************************************
		protected override PondMakerGeneratePondDimensionEditorModel NewPondMakerGeneratePondDimensionEditorModel()
		{
			// The support element manager comes from the project's data set for the pond maker
			// support element type. The base class's UndoManager is passed on, so edits made
			// through the editor model are recorded in that undo manager.
			return new StormSewerProductPondMakerGeneratePondDimensionEditorModel(PondMakerID, EngineWrapperForPondMaker, PondMakerFactory,
				DomainProject.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.PondMaker),
				DomainProject.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, UndoManager, DomainProject,
				ApplicationModel);
		}
	}
}
