using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Domain.Application;
using Syrofen.SCADA.Forms.Domain.Signals;
using Syrofen.SCADA.Forms.EditorModel.Signals;
using Syrofen.SCADA.Forms.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Application;

namespace Syrofen.SCADA.Forms.Application.Signals
{
	/// <summary>
	/// Add and remove form for signals taken from a database source.
	/// </summary>
	public class AddRemoveDatabaseSignalFormModel : AddRemoveSignalFormModelBase
	{
      /// <summary>
      /// The table name is read from the localized text of the current text manager when the
      /// instance is created.
      /// </summary>
      private readonly string ADVANCEDQUERY = TextManager.Current["hs.AdvancedQueryTableName"];


		/// <summary>
		/// Creates an instance of a AddRemoveSignalFormModel.
		/// </summary>
		public AddRemoveDatabaseSignalFormModel(
			IScadaSourceAdapter scadaSource,
			UndoManager undoManager,
         IMessageHandler messageHandler,
			UndoActionCountDelegate undoActionCountDelegate,
			SignalElementManager selectedSignals,
			int dataSourceID)
			: base(scadaSource, undoManager, messageHandler, undoActionCountDelegate, selectedSignals, dataSourceID)
		{
		}

      /// <summary>
      /// Called when the form is displayed. Opens the connection to the
      /// Attached database and retrieves signals available from the
      /// <see cref="ScadaSignal"/> table in the database.
      /// </summary>
      public override void Begin()
      {
         // The source is opened before base.Begin so signals can be read while the form loads.
         ScadaSource.Open();         
         base.Begin();
      }

      /// <summary>
      /// Called when the form is closed. Closes the attached connection.
      /// </summary>
      public override void End()
      {
         // The connection is closed before the base cleanup runs.
         ScadaSource.Close();
         base.End();
      }


		/// <summary>
		/// Loads DataReader with signals from DataSource that are not already in the project or selected for later addition.
		/// </summary>
		protected override void LoadSignals()
		{
			// Signals read from the source are cached, so later calls reuse the list without going
			// back to the database.
			if (this.Signals == null)
			{
				bool x = ScadaSource.IsQuestionableAvailable;
				bool y = ScadaSource.IsDateTimeStampAvailable;

				//get all the data from the historical db
				Signals = ScadaSource.ReadSignalsPresentInSource();				
			}
			//Remove Ids that already exist in the project. Only add in unique ids
			foreach (ScadaSignal signal in Signals)
			{
				// Signals already in the destination are skipped by name, so duplicates are never
				// offered.
				if (!this.DestinationManager.ContainsSignal(signal.Name))
				{
					// Source entries are created with ID 0 and only the signal name.
					this.SourceManager.Add(new SignalElement(0, signal.Name));
				}
			}
		}
      #region HelpId

      /// <summary>
      /// Returns the HelpId associatied with this editor model.
      /// </summary>
      public override string HelpId
      {
          get 
          {
              return "80013";
          }
      }
      #endregion //HelpId
	}
}
