/*
 * Fills the source list of an add/remove signal form with the signals read from the SCADA source.
 * Any signal whose name already appears in the destination list is skipped, so a signal never
 * shows on both sides by name.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Forms.Domain.Signals;
using Syrofen.Support.User;

namespace Syrofen.SCADA.Forms.Application.Signals
{
    public class AddRemoveOpcSignalFormModel : AddRemoveSignalFormModelBase
    {
        public AddRemoveOpcSignalFormModel(IScadaSourceAdapter scadaSource, UndoManager undoManager, IMessageHandler messageHandler, UndoActionCountDelegate undoActionCountDelegate, SignalElementManager selectedSignals, int dataSourceID)
            : base(scadaSource, undoManager, messageHandler, undoActionCountDelegate, selectedSignals, dataSourceID)
        {

        }

        protected override void LoadSignals()
        {
            // The source is queried only when no signals are cached yet. Repeated loads reuse the
            // earlier result.
            if (Signals == null)
            {
                Signals = ScadaSource.ReadSignalsPresentInSource();
            }

            foreach (ScadaSignal signal in Signals)
            {
                // The comparison uses the signal name alone: if the destination holds X, a source
                // signal named X is not added.
                if (!DestinationManager.ContainsSignal(signal.Name))
                {
                    // New source entries carry the fixed id 0 together with the signal's name.
                    SourceManager.Add(new SignalElement(0, signal.Name));
                }
            }
        }

        public override string HelpId
        {
            // Constant help identifier for this form.
            get
            {
                return "80018";
            }
        }
    }
}
