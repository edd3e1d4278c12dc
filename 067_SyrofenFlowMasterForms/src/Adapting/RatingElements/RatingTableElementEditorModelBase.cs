using System;
using System.Collections;
using System.Reflection;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.RatingElements;

namespace Syrofen.FlowMaster.Adapting.RatingElements
{
	/// <summary>
	/// A worksheet's rating table: its setup (the inputs to step through, each from a minimum to a
	/// maximum by an increment) and the rows calculated from it, one rating element each. A rating
	/// element takes the worksheet's own values, the stepped ones in their place, and works out
	/// the rest.
	/// </summary>
	public abstract class RatingTableElementEditorModelBase : ObjectListTableEditorModelBase, IProcessInProgress
	{
		private ArrayList m_selectableFieldIDs;
		private WorksheetSolveFor m_solveFor;
		private FlowMasterElementEditorModel m_worksheetElementEditorModel;
		private RatingTableSetupElementManager m_ratingTableSetupElementManager = new RatingTableSetupElementManager();
		private RatingTableSetupElementEditorModel m_ratingTableSetupElementEditorModel;
		private int m_progressValue;
		private string m_progressDescription = string.Empty;

		public event EventHandler ProcessStarted;
		public event EventHandler ProcessFinished;
		public event ExceptionEventHandler ProcessFailed;
		public event EventHandler ProcessUpdated;

		protected RatingTableElementEditorModelBase(ArrayList selectableFieldIDs, string name, int elementTypeID, WorksheetSolveFor solveFor,
			FlowMasterElementEditorModel worksheetElementEditorModel, ObjectListManagerBase ratingTableElementManager)
			: base(name, ratingTableElementManager, worksheetElementEditorModel.NumericPresentationManager)
		{
			m_selectableFieldIDs = selectableFieldIDs;
			m_solveFor = solveFor;
			m_worksheetElementEditorModel = worksheetElementEditorModel;
			m_ratingTableSetupElementEditorModel = new RatingTableSetupElementEditorModel(this);
			AllowEdit = false;
		}

		#region Properties

		public FlowMasterElementEditorModel WorksheetElementEditorModel
		{
			get { return m_worksheetElementEditorModel; }
		}

		public ArrayList SelectableFieldIDs
		{
			get { return m_selectableFieldIDs; }
		}

		public WorksheetSolveFor SolveFor
		{
			get { return m_solveFor; }
		}

		public RatingTableSetupElementManager RatingTableSetupElementManager
		{
			get { return m_ratingTableSetupElementManager; }
		}

		public RatingTableSetupElementEditorModel RatingTableSetupElementEditorModel
		{
			get { return m_ratingTableSetupElementEditorModel; }
		}

		public int ProgressValue
		{
			get { return m_progressValue; }
			set { m_progressValue = value; }
		}

		public string ProgressDescription
		{
			get { return m_progressDescription; }
			set { m_progressDescription = value; }
		}

		public bool AllowCancel
		{
			get { return false; }
		}

		public override string Label
		{
			get { return TextManager.Current["fmRatingTable"]; }
		}

		#endregion

		#region Methods

		public void CancelProcess(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Fills the table from the setup rows: a row for each combination of the stepped values.
		/// The other inputs keep the worksheet's values (fieldValues, in the order of fieldIDs).
		/// False when there is nothing to step through; a range that can't be stepped throws with
		/// its message.
		/// </summary>
		public bool CalculateRatingTable(ArrayList fieldIDs, WorksheetSolveFor solveFor, SelectedFrictionMethod frictionMethod, ArrayList fieldValues)
		{
			IList setups = m_ratingTableSetupElementManager.Elements();
			if (setups.Count == 0)
				return false;

			string[] names = m_worksheetElementEditorModel.RatingElementFieldNames;
			ArrayList steppedNames = new ArrayList();
			ArrayList steppedValues = new ArrayList();
			foreach (RatingTableSetupElement setup in setups)
			{
				int index = fieldIDs.IndexOf((int)setup.FieldID);
				if (index < 0)
					throw new Exception(TextManager.Current["fmSelectAFieldToVary"]);
				if (setup.Minimum > setup.Maximum)
					throw new Exception(TextManager.Current["fmMinimumMustBeLessThanMaximum"]);
				if (setup.Increment <= 0)
					throw new Exception(TextManager.Current["fmIncrementMustBeGreaterThanZero"]);
				steppedNames.Add(names[index]);
				steppedValues.Add(Steps(setup.Minimum, setup.Maximum, setup.Increment));
			}

			OnProcess(ProcessStarted, 0);
			CancelEdit();
			Elements.Clear();
			int rowCount = 1;
			foreach (ArrayList values in steppedValues)
				rowCount *= values.Count;
			ObjectListManagerBase manager = (ObjectListManagerBase)ElementManager;
			for (int row = 0; row < rowCount; row++)
			{
				object ratingElement = manager.Add(new object[0]);
				InitializeRatingElement(ratingElement, solveFor, frictionMethod, names, fieldValues);
				PrepareRatingElement(ratingElement);
				int rest = row;
				for (int i = steppedValues.Count - 1; i >= 0; i--)
				{
					ArrayList values = (ArrayList)steppedValues[i];
					SetRatingElementValue(ratingElement, (string)steppedNames[i], values[rest % values.Count]);
					rest /= values.Count;
				}
				OnProcess(ProcessUpdated, (row + 1) * 100 / rowCount);
			}
			Position = Count > 0 ? 0 : NO_POSITION;
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
			OnProcess(ProcessFinished, 100);
			return true;
		}

		/// <summary>
		/// Gives a rating element what the worksheet's values don't hold (an irregular section's
		/// geometry); nothing by default.
		/// </summary>
		protected virtual void PrepareRatingElement(object ratingElement)
		{
		}

		/// <summary>
		/// A rating element solving for the worksheet's unknown, with the worksheet's values.
		/// </summary>
		public static void InitializeRatingElement(object ratingElement, WorksheetSolveFor solveFor, SelectedFrictionMethod frictionMethod, string[] names, IList fieldValues)
		{
			if (ratingElement is IRatingElement)
				((IRatingElement)ratingElement).CurrentSolveFor = solveFor;
			SetRatingElementValue(ratingElement, "WorksheetSolveFor", solveFor);
			SetRatingElementValue(ratingElement, "SelectedFrictionMethod", frictionMethod);
			for (int i = 0; i < names.Length && i < fieldValues.Count; i++)
			{
				SetRatingElementValue(ratingElement, names[i], fieldValues[i]);
			}
		}

		/// <summary>
		/// Sets the rating element's property of that name (a depth under either of its names);
		/// a name the element lacks is passed over.
		/// </summary>
		public static void SetRatingElementValue(object ratingElement, string name, object value)
		{
			PropertyInfo property = ratingElement.GetType().GetProperty(name);
			if (property == null && (name == "Depth" || name == "ActualDepth"))
				property = ratingElement.GetType().GetProperty("NormalDepth");
			else if (property == null && name == "NormalDepth")
				property = ratingElement.GetType().GetProperty("Depth");
			if (property == null || !property.CanWrite || value == null)
				return;
			Type type = property.PropertyType;
			if (type.IsEnum)
				property.SetValue(ratingElement, Enum.ToObject(type, Convert.ToInt32(value)), null);
			else if (type.IsPrimitive || type == typeof(decimal))
				property.SetValue(ratingElement, Convert.ChangeType(value, type), null);
			else if (type.IsInstanceOfType(value))
				property.SetValue(ratingElement, value, null);
		}

		/// <summary>
		/// Minimum, minimum + increment, ... up to the maximum (within a millionth of the
		/// increment).
		/// </summary>
		public static ArrayList Steps(double minimum, double maximum, double increment)
		{
			ArrayList values = new ArrayList();
			int count = (int)Math.Floor((maximum - minimum) / increment + 1e-6);
			for (int i = 0; i <= count; i++)
			{
				values.Add(minimum + i * increment);
			}
			return values;
		}

		private void OnProcess(EventHandler handler, int progress)
		{
			m_progressValue = progress;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		#endregion
	}
}
