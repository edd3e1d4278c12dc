/*
 * Fills the candidate list of the signal selection dialog by browsing an OPC DA server's item IDs.
 * This replaces the generic read from the source adapter. Each browsed ID that is not already
 * selected becomes a new SignalElement in SourceManager.
 */
using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Forms.Domain.Signals;
using Syrofen.SCADA.Forms.EditorModel.Signals;
using OPCDA.NET;
using Syrofen.Framework.Support;
using Syrofen.Support.User;

namespace Syrofen.SCADA.Forms.Application.Signals
{
   public class OpcDASignalSelectionFormModel : OpcSignalSelectionFormModelBase
   {
      #region Constructors

      public OpcDASignalSelectionFormModel(
         Syrofen.Framework.Application.IApplicationModel applicationModel,
         IScadaSourceAdapter scadaSource, UndoManager undoManager, UndoActionCountDelegate undoActionCountDelegate,
         SignalElementManager selectedSignals, int dataSourceID)
      : base("SelectOpcDASignals", applicationModel, scadaSource, undoManager, undoActionCountDelegate, selectedSignals, dataSourceID)
      {}

      #endregion

      // ******************************************************************
      #region Properties

      public OpcServer OpcServer
      {
         // The as cast yields null when ScadaSource is not an IScadaOPCSource, and dereferencing
         // it then throws, so this form requires an OPC DA source.
         get { return (ScadaSource as IScadaOPCSource).OpcServer; }
      }

      #endregion

      // ******************************************************************
      #region Base Overrides

      /// <summary>
      /// This method loads the source list with all the signals
      /// browsed from the OPC server that are not yet selected.
      /// </summary>
      protected override void LoadSignals()
      {
         string[] signalNames;
         // The flat browse returns all item IDs in one list, regardless of the server's hierarchy.
         OpcServer.BrowseOPCItemIDs(OPCDA.OPCBROWSETYPE.OPC_FLAT, null, null, default(OPCDA.OPCACCESSRIGHTS), out signalNames);

         foreach (string sig in signalNames)
         {
            // Skipping names already in the destination keeps a signal from appearing in both
            // lists.
            if (!DestinationManager.ContainsSignal(sig))
            {
               SourceManager.Add(new SignalElement(ElementAddMode.NewElement, sig));
            }
         }
      }

      #endregion
   }
}
