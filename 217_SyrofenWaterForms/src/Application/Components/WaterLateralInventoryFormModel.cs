/*
 * Lateral inventory form model that swaps in WaterLateralInventoryCalculator and
 * WaterLateralInventoryTableEditorModel through the base factory hooks, so the base class builds
 * its table from these types.
 */
using Syrofen.Domain;
using Syrofen.Water.Forms.EditorModel.Components;
using Syrofen.Water.Forms.Support.Components;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

namespace Syrofen.Water.Forms.Application.Components
{
    public class WaterLateralInventoryFormModel : LateralInventoryFormModel
    {
        public WaterLateralInventoryFormModel(IApplicationModel applicationModel)
            : base(applicationModel) { }

        protected override PipeInventoryTableEditorModel NewPipeInventoryTableEditorModelCore(PipeInventoryCalculator pipeCalculator, IDomainDataSet domainDataSet)
        {
            // Formats with the CurrentNumericPresentationManager from the base rather than reading
            // the current project directly.
            return new WaterLateralInventoryTableEditorModel(pipeCalculator, domainDataSet, CurrentNumericPresentationManager);
        }

        protected override PipeInventoryCalculator NewPipeInventoryCalculator(IDomainDataSet domainDataSet)
        {
            return new WaterLateralInventoryCalculator(domainDataSet);
        }
    }
}
