/*
 * Provides the OPC HDA variant of the signal selection form. It exposes the HDA server and keeps
 * the base LoadSignals, so its candidates come from the adapter's ReadSignalsPresentInSource.
 */
using Syrofen.SCADA.Forms.Domain.Signals;
using OPCHDA.NET;
using Syrofen.Framework.Support;
using Syrofen.Support.User;

namespace Syrofen.SCADA.Forms.Application.Signals
{
   public class OpcHDASignalSelectionFormModel : OpcSignalSelectionFormModelBase
   {
      #region Constructors

      public OpcHDASignalSelectionFormModel(Syrofen.Framework.Application.IApplicationModel applicationModel, IScadaSourceAdapter scadaSource,
                                            UndoManager undoManager, UndoActionCountDelegate undoActionCountDelegate,
                                            SignalElementManager selectedSignals, int dataSourceID)
      : base("SelectOpcHDASignals", applicationModel, scadaSource, undoManager, undoActionCountDelegate, selectedSignals, dataSourceID)
      { }

      #endregion

      // ******************************************************************
      #region Properties

      public OpcHDAServer OpcServer
      {
         // A source that is not an IScadaOPCSource-style HDA adapter makes the as cast null, and
         // reading OpcServer then throws.
         get { return (ScadaSource as IScadaHOPCSource).OpcServer; }
      }

      #endregion
   }
}
