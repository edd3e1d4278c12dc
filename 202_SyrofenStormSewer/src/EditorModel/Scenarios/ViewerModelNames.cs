#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives


#endregion

namespace Syrofen.StormSewer.EditorModel.Scenarios
{
   /// <summary>
   /// Groups string constants that name calculation summary viewer models, each value being its
   /// field name followed by ViewerModel. Being const, the strings are compiled into every assembly
   /// that uses them, so changing a value means rebuilding those callers. The struct has no
   /// instance fields.
   /// </summary>
   public struct ViewerModelNames
   {
      public const string ActiveScenarioCalculationSummary    = "ActiveScenarioCalculationSummaryViewerModel";
      public const string GlobalStormEventCalculationSummary  = "GlobalStormEventCalculationSummaryViewerModel";
      public const string CalculationOptionsCalculationSummary = "CalculationOptionsCalculationSummaryViewerModel";
      public const string CatchmentCalculationSummary          = "CatchmentCalculationSummaryViewerModel";
      public const string GeneralCalculationSummary            = "GeneralCalculationSummaryViewerModel";
      public const string NodeCalculationSummary               = "NodeCalculationSummaryViewerModel";
      public const string GutterCalculationSummary             = "GutterCalculationSummaryViewerModel";
   }
}
