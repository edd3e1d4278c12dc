/*
 * Runs a signal selection dialog for OPC sources. Signals move by name between SourceManager
 * (candidates) and DestinationManager (selected for one data source). The undo count taken at
 * construction lets Cancel roll back everything done since the dialog opened. Begin loads
 * candidates. Ok writes the selection to the project. Cancel writes it, undoes to the baseline and
 * reloads both lists. End closes the source adapter.
 */
using System;
using Syrofen.Framework.Support;
using Syrofen.SCADA.Forms.Domain.Signals;
using Syrofen.SCADA.Forms.EditorModel.Signals;
using Syrofen.SCADA.Forms.Library;
using Syrofen.Support.User;
using Syrofen.Framework.Application;

namespace Syrofen.SCADA.Forms.Application.Signals
{
   public abstract class OpcSignalSelectionFormModelBase : SyrofenFormModel
   {
      #region Constructors

      public OpcSignalSelectionFormModelBase(string name, IApplicationModel applicationModel, IScadaSourceAdapter scadaSource,
                                             UndoManager undoManager, UndoActionCountDelegate undoActionCountDelegate, SignalElementManager selectedSignals,
                                             int dataSourceID)
         : base(name, applicationModel)
      {
         ScadaSource = scadaSource;
         UndoManager = undoManager;
         UndoActionCountDelegate = undoActionCountDelegate;
         // This baseline must be read before any selection edits, since Cancel undoes the
         // difference from it.
         StartingActionCount = UndoActionCountDelegate.Invoke();
         DataSourceID = dataSourceID;
         SourceManager = new SignalElementManager();
         DestinationManager = selectedSignals;
      }

      #endregion

      // ******************************************************************
      #region Base Object Event Handler Methods

      public override void Begin()
      {
         base.Begin();

         LoadSignals();
      }

      public override void Ok()
      {
         // The selection is written to the project before the base Ok handling runs.
         SCADAFormsLibrary.AddSelectedSignals(CurrentProject, DataSourceID, UndoManager, SourceManager, DestinationManager, DomainApplicationModel.SupportElementEventChannel);
         base.Ok();
      }

      public override void Cancel()
      {
         SCADAFormsLibrary.AddSelectedSignals(CurrentProject, DataSourceID, UndoManager, SourceManager, DestinationManager, DomainApplicationModel.SupportElementEventChannel);

         int currentEditActionCount = UndoActionCountDelegate.Invoke();
         // The selection is written first, so the project changes it makes are counted and then
         // undone along with any earlier edits. For example, with a start count of 2 and a current
         // count of 5, three actions are undone.
         UndoManager.Undo(currentEditActionCount - StartingActionCount);

         //must reset the destination manager, since if the window is canceled we still want to see the signals we started with.
         DestinationManager = SCADAFormsLibrary.LoadSelectedSignals(CurrentProject.DomainDataSet, DataSourceID);
         SourceManager = new SignalElementManager();
         // LoadSignals reuses the cached Signals, so Cancel does not query the source again. It
         // only re-filters the candidates against the reloaded destination.
         LoadSignals();
         base.Cancel();
      }

      public override void End()
      {
         // The source adapter is closed when the dialog ends, before the base End runs.
         ScadaSource.Close();
         base.End();
      }

      public override void Dispose()
      {
         base.Dispose();
      }

      #endregion

      // ******************************************************************
      #region Methods

      public void AddToDestination(string signalName)
      {
         // GetIndexOf returns a negative value when the name is not in the source list, so unknown
         // names are ignored.
         int index = SourceManager.GetIndexOf(signalName);
         if (-1 < index)
         {
            // The duplicate check keeps a name from being added twice. The element is moved, added
            // to the destination and deleted from the source.
            if ( !DestinationManager.ContainsSignal(signalName) )
            {
               DestinationManager.Add(SourceManager.Elements()[index]);
               SourceManager.Delete(index);
            }
         }
      }

      public void AddToSource(string signalName)
      {
         int index = DestinationManager.GetIndexOf(signalName);
         if (-1 < index)
         {
            if ( !SourceManager.ContainsSignal(signalName) )
            {
               SourceManager.Add(DestinationManager.Elements()[index]);
               DestinationManager.Delete(index);
            }
         }
      }

      public bool IsSelected(string signalName)
      {
         return DestinationManager.ContainsSignal(signalName);
      }

      protected virtual void LoadSignals()
      {
         // Signals are read from the source once and cached for later reloads, such as the one in
         // Cancel.
         if (Signals == null)
         {
            Signals = ScadaSource.ReadSignalsPresentInSource();
         }

         foreach (SCADA.Domain.ScadaSignal sig in Signals)
         {
            // Only signals not already selected become candidates, so no name appears in both
            // lists.
            if (!DestinationManager.ContainsSignal(sig.Name))
            {
               SourceManager.Add(new SignalElement(ElementAddMode.NewElement, sig.Name));
            }
         }
      }

      #endregion

      // ******************************************************************
      #region Properties

      public override string HelpId
      {
         get { return "80018"; }
      }

      public IScadaSourceAdapter ScadaSource { get; private set; }

      protected int DataSourceID { get; private set; }
      protected UndoManager UndoManager { get; private set; }
      protected UndoActionCountDelegate UndoActionCountDelegate { get; private set; }
      protected int StartingActionCount { get; private set; }

      protected SignalElementManager SourceManager { get; private set; }
      protected SignalElementManager DestinationManager { get; private set; }

      protected Framework.Application.IDomainProject CurrentProject
      {
         get { return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject; }
      }

      private System.Collections.Generic.ICollection<SCADA.Domain.ScadaSignal> Signals { get; set; }

      #endregion
   }
}
