/*
 * Prints the network diagram through a print-preview report form model onto the Graphics supplied
 * at construction. On execution, the action reads the graphical application model, checks the
 * licensed feature set, then has a new form model print with the stored fit-to-page choice.
 */
using System.Drawing;

using Syrofen.Support.User;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Drawing.Control.Application;


namespace Syrofen.Drawing.Control.Support.Actions.File
{
  public class PrintNetworkAction: ActionBase<bool, IQueryApplicationState>, IMessageHandler
  {
    //
    // Ctors
    //
    public PrintNetworkAction(IQueryApplicationState queryApplicationState, Graphics graphics, bool fitToPage)
      : base("PrintNetworkAction", queryApplicationState)
    {
      // The Graphics is only stored here, so it has to remain usable until the action executes.
      Graphics = graphics;
      FitToPage = fitToPage;
    }

		public void ShowWarning(string astringMessage)
		{
		}

    //
    // Protected interface
    //
    protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
    {
      GraphicalApplicationModel graphicalApplicationModel = queryApplicationState.QueryApplicationModel<GraphicalApplicationModel>();

      // When printing is not enabled, nothing is printed, yet the action still returns true.
      if(graphicalApplicationModel.LicensedFeatureSet.IsPrintingEnabled(this))
      {
        // The cast throws InvalidCastException if the editor form model factory is of another
        // type.
        NetworkScaledPrintPreviewReportFormModel formModel = ((GraphicalEditorFormModelFactory)graphicalApplicationModel.EditorFormModelFactory).NewNetworkPrintPreviewReportFormModel();
        formModel.FitToPage = FitToPage;
        formModel.PrintReport(Graphics);
      }

      return true;
    }

    //
    // Private interface
    //
    private Graphics Graphics { get; set; }
    private bool FitToPage { get; set; }
  }
}
