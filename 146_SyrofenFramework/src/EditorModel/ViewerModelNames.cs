/*
 * Holds the name strings of the calculation summary viewer models. The Node and Gutter entries
 * match the names those models pass to their base constructor, so these constants can identify
 * those two models.
 */
namespace Syrofen.Framework.EditorModel
{
	/// <summary>
	/// The struct holds only constants and is used only for its names, never as a value.
	/// </summary>
	public struct ViewerModelNames
	{
        #region Fields

        public const string ActiveScenarioCalculationSummary = "ActiveScenarioCalculationSummaryViewerModel";
        public const string GlobalStormEventCalculationSummary = "GlobalStormEventCalculationSummaryViewerModel";
        public const string CalculationOptionsCalculationSummary = "CalculationOptionsCalculationSummaryViewerModel";
        public const string CatchmentCalculationSummary = "CatchmentCalculationSummaryViewerModel";
        public const string GeneralCalculationSummary = "GeneralCalculationSummaryViewerModel";
        public const string NodeCalculationSummary = "NodeCalculationSummaryViewerModel";
        public const string GutterCalculationSummary = "GutterCalculationSummaryViewerModel";

        #endregion
	}
}
