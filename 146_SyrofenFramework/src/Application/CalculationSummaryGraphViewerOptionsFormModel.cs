/*
 * Form model that only fixes its name and returns help id "9067".
 */
namespace Syrofen.Framework.Application
{
    public class CalculationSummaryGraphViewerOptionsFormModel : SyrofenFormModel
    {
        #region constructors

        public CalculationSummaryGraphViewerOptionsFormModel(IApplicationModel amodel)
            : base("CalculationSummaryGraphViewerOptionsFormModel", amodel)
        { }

        #endregion

        #region Properties

        public override string HelpId { get { return "9067"; } }

        #endregion
    }
}
