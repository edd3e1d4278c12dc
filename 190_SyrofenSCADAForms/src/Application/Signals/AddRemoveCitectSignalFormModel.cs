/*
 * Fills the source list of an add/remove signal form with the signals read from the SCADA source.
 * Any signal whose name already appears in the destination list is left out, so the two lists do
 * not overlap by name.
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
    public class AddRemoveCitectSignalFormModel : AddRemoveSignalFormModelBase
    {
        public AddRemoveCitectSignalFormModel(IScadaSourceAdapter scadaSource, UndoManager undoManager, IMessageHandler messageHandler, UndoActionCountDelegate undoActionCountDelegate, SignalElementManager selectedSignals, int dataSourceID)
            : base(scadaSource, undoManager, messageHandler, undoActionCountDelegate, selectedSignals, dataSourceID)
        {

        }

        protected override void LoadSignals()
        {
            // Signals are read from the source only on the first load. Later calls reuse the same
            // collection.
            if (Signals == null)
            {
                Signals = ScadaSource.ReadSignalsPresentInSource();
            }

            foreach (ScadaSignal signal in Signals)
            {
                // Signals are matched by name only: a source signal named X is skipped when the
                // destination already holds a signal named X.
                if (!DestinationManager.ContainsSignal(signal.Name))
                {
                    // Each new source entry gets the fixed id 0 and the signal's name.
                    SourceManager.Add(new SignalElement(0, signal.Name));
                }
            }
        }

        public override string HelpId
        {
            // Fixed help identifier for this form.
            get
            {
                return "80013";
            }
        }
    }
}
