/*
 * Adapts the pond maker action to this product by overriding the factory method that creates the
 * worksheet form model; everything else comes from OpenPondMakerAction.
 */
using Syrofen.StormSewer.Support.Actions.Tools;
using Syrofen.Framework.Application;
using Syrofen.StormSewer;
using Syrofen.StormSewer.Application.PondMaker;
using Syrofen.Drawing.Control.Support;
using Syrofen.StormSewerProduct.Application.PondMaker;
using Syrofen.Mapping.Support;

namespace Syrofen.StormSewerProduct.Support.Actions.Tools
{
    public class OpenStormSewerProductPondMakerAction : OpenPondMakerAction
    {
        public OpenStormSewerProductPondMakerAction(IQueryGraphicalApplicationState queryApplicationState, int pondID,
            IPondMakerFactory pondMakerFactory, IParentFormUIModel parentFormUIModel)
            : base(queryApplicationState, pondID, pondMakerFactory, parentFormUIModel)
        {

        }
        /// <summary>
        /// Returns the product's worksheet form model and passes along the pond maker factory and
        /// parent UI model held by the base action.
        /// </summary>
        protected override PondMakerWorksheetFormModel NewPondMakerWorksheetFormModel(int pondMakerID, 
            IFeatureManager featureManager, IDomainApplicationModel applicationModel)
        {
            return new StormSewerProductPondMakerWorksheetFormModel(pondMakerID, PondMakerFactory,
                            featureManager, ParentFormUIModel, applicationModel);
        }
    }
}
