/*
 * Table editor model for hydrograph graphs that keeps the storm sewer graph table behaviour and
 * changes only the time column, which it wraps in a hydrograph time-unitized field.
 */
using Syrofen.Calculations.Zendadex.Domain;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;

namespace Syrofen.StormSewerProduct.EditorModel.Graphing
{
    public class HydrographTableEditorModel : StormSewerProductGraphTableEditorModel
    {
        public HydrographTableEditorModel(string astringName, NumericPresentationManager anpm, IGraphModel graphModel, IDomainDataSet domainDataSet)
            : base(astringName, anpm, graphModel, domainDataSet)
        {
        }

        protected override IResultTimeVariantField NewTimeField(IScenario scenario)
        {
            // The base time field for the scenario is wrapped rather than replaced, so the base
            // model still builds it first.
            return new HydrographTimeUnitizedField(DomainDataSet, base.NewTimeField(scenario));
        }
    }
}
