/*
 * Manages a two-list dialog where signals move between a source list of candidates and a
 * destination list of signals already selected for one data source, with every project change tied
 * to undo. Derived classes supply LoadSignals, which fills SourceManager and may set Signals.
 * Begin loads the signals and then drops destination entries whose label is no longer in Signals,
 * deleting their project elements through an undoable action. Ok writes the final selection into
 * the project. Cancel also writes it, then undoes every action since construction and rebuilds
 * both lists from the project.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Forms.Domain.Signals;
using Syrofen.SCADA.Forms.EditorModel.Signals;
using Syrofen.SCADA.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.SCADA.Forms.Application.Signals
{
   /// <summary>
   /// Moves are made on the Source and Destination list models. They reach the project only through
   /// SCADAFormsLibrary.AddSelectedSignals in Ok or Cancel.
   /// </summary>
   public abstract class AddRemoveSignalFormModelBase : AddRemoveEditorFormModel
   {
      #region Constructors

      public AddRemoveSignalFormModelBase(IScadaSourceAdapter scadaSource, UndoManager undoManager, IMessageHandler messageHandler,
                                          UndoActionCountDelegate undoActionCountDelegate, SignalElementManager selectedSignals,
                                          int dataSourceID)
         : base(false, null)
      {
         MessageHandler = messageHandler;
         ScadaSource = scadaSource;
         UndoManager = undoManager;
         UndoActionCountDelegate = undoActionCountDelegate;
         // The undo count at construction is the baseline that Cancel rolls back to, so this model
         // must be created before any edits it may need to undo.
         StartingActionCount = UndoActionCountDelegate.Invoke();
         DataSourceID = dataSourceID;
         // The source list starts empty and is filled by LoadSignals. The destination is the
         // caller's manager, so moves change that shared object until Cancel replaces it.
         SourceManager = new SignalElementManager();
         DestinationManager = selectedSignals;
      }

      #endregion

      // ******************************************************************
      #region Overridable Methods

      protected abstract void LoadSignals();

      #endregion

      // ******************************************************************
      #region Base Object Event Handler Methods

      public override void Begin()
      {
         base.Begin();

         // LoadSignals must run first, because the pruning below compares the destination against
         // the Signals it leaves behind.
         LoadSignals();

         //remove signals that are already in destination but no longer in source
         if (Signals != null)
         {
            // The dictionary is used only as a set of source signal names. The ContainsKey check
            // skips duplicate names, because Add would throw on a repeated key.
            IDictionary<string, string> signalLabels = new Dictionary<string, string>(Signals.Count);

            foreach (ScadaSignal s in Signals)
            {
               if ( !signalLabels.ContainsKey(s.Name) )
               {
                  signalLabels.Add(s.Name, s.Name);
               }
            }

            bool missingSignalFound = false;

            HmIDCollection missingSignals = new HmIDCollection();

            // This collects the positions of destination elements whose SignalLabel has no match
            // in the source names. For example, with source {A, B} and destination [A, C, B],
            // position 1 is collected.
            for (int i = 0; i < Destination.Count; i++)
            {
               SignalElement se = DestinationManager.Elements()[i] as SignalElement;

               if ( !signalLabels.ContainsKey(se.SignalLabel) )
               {
                  missingSignals.Add(i);
                  missingSignalFound = true;
               }
            }

            if ( (0 < missingSignals.Count)
                && missingSignalFound )
            {
               HmIDCollection badSignals = new HmIDCollection(missingSignals.Count);

               for (int i = 0; i < missingSignals.Count; i++)
               {
                  SignalElement se = (SignalElement)DestinationManager.Elements()[missingSignals[i]];

                  // Only elements with a positive Id are deleted from the project. Others are only
                  // dropped from the list.
                  if (0 < se.Id)
                  {
                     badSignals.Add(se.Id);
                  }
               }

               // The destination list rows are removed by the positions collected above.
               Destination.RemoveRange(missingSignals.ToArray());

               ISupportElementManager badSignalSupportManager =
                  CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.ScadaSignal);

               UndoableDomainElementRemoveAction remSignalsAction = new UndoableDomainElementRemoveAction(257,
                                                                                                          badSignalSupportManager, DomainApplicationModel.SupportElementEventChannel,
                                                                                                          CurrentProject, badSignals);

               // The deletion runs through the same UndoManager that Cancel rolls back to
               // StartingActionCount.
               remSignalsAction.DoAction(UndoManager);

               if (MessageHandler != null)
               {
                  MessageHandler.ShowWarning(TextManager.Current["SignalValidation_InvalidSignalsRemoved"]);
               }
            }
         }
      }

      public override void Ok()
      {
         // Both lists are committed before the selection is written to the project, so the pending
         // moves are included.
         Source.Commit();
         Destination.Commit();

         SCADAFormsLibrary.AddSelectedSignals(CurrentProject, DataSourceID, UndoManager, SourceManager, DestinationManager, DomainApplicationModel.SupportElementEventChannel);

         base.Ok();
      }

      public override void Cancel()
      {
         Source.Commit();
         Destination.Commit();

         SCADAFormsLibrary.AddSelectedSignals(CurrentProject, DataSourceID, UndoManager, SourceManager, DestinationManager, DomainApplicationModel.SupportElementEventChannel);
         int currentEditActionCount = UndoActionCountDelegate.Invoke();
         // Only the actions done since construction are undone. For example, if the count was 3 at
         // the start and is 7 now, Undo(4) is called.
         UndoManager.Undo(currentEditActionCount - StartingActionCount);

         //must reset the destination manager, since if the window is canceled we still want to see the signals we started with.
         DestinationManager = SCADAFormsLibrary.LoadSelectedSignals(CurrentProject.DomainDataSet, DataSourceID);
         // A fresh source manager and a second LoadSignals call rebuild the candidates against the
         // reloaded destination, so the dialog shows the starting state again.
         SourceManager = new SignalElementManager();
         LoadSignals();
         base.Cancel();
      }

      public override void End()
      {
         base.End();
      }

      public override void Dispose()
      {
         base.Dispose();
      }

      #endregion

      // ******************************************************************
      #region Overrides of AddRemoveEditorFormModel

      public override void AddToDestination(int index)
      {
         AddRangeToDestination(new[]{index});
      }

      public override void AddRangeToDestination(int[] indices)
      {
         // The copy happens before the removal, so the indices still point at the right source
         // rows. Removing first would shift the rows.
         Destination.AddRange(Source, indices);
         Source.RemoveRange(indices);
      }

      public override void AddToSource(int index)
      {
         AddRangeToSource(new[]{index});
      }

      public override void AddRangeToSource(int[] indices)
      {
         // The order mirrors AddRangeToDestination. The copy from Destination happens before those
         // rows are removed.
         Source.AddRange(Destination, indices);
         Destination.RemoveRange(indices);
      }

      public SignalElement SourceSignalElementAt(int index)
      {
         // Because of the as cast, this returns null when the element at that index is not a
         // SignalElement.
         return SourceManager.Elements()[index] as SignalElement;
      }

      #endregion

      // ******************************************************************
      #region Protected Properties

      protected int DataSourceID { get; private set; }
      protected UndoManager UndoManager { get; private set; }
      protected UndoActionCountDelegate UndoActionCountDelegate { get; private set; }
      protected int StartingActionCount { get; private set; }

      protected IScadaSourceAdapter ScadaSource { get; private set; }
      protected IMessageHandler MessageHandler { get; private set; }

      protected SignalElementManager SourceManager { get; private set; }
      protected SignalElementManager DestinationManager { get; private set; }

      protected IDomainProject CurrentProject
      {
         get { return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject; }
      }

      /// <summary>
      /// If LoadSignals leaves this null, Begin skips the pruning of missing destination signals.
      /// </summary>
      protected ICollection<ScadaSignal> Signals { get; set; }

      #endregion

      // ******************************************************************
      #region Private Helper Methods

      protected override IAddRemoveListViewEditorModel NewSourceAddRemoveList()
      {
         return new AddRemoveSignalListViewEditorModel(SourceManager, CurrentNumericPresentationManager);
      }

      protected override IAddRemoveListViewEditorModel NewDestinationAddRemoveList()
      {
         return new AddRemoveSignalListViewEditorModel(DestinationManager, CurrentNumericPresentationManager);
      }

      #endregion
   }
}
