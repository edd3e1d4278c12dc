using System;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.RatingElements;

namespace Syrofen.FlowMaster.Adapting.RatingElements
{
	/// <summary>
	/// The setup rows of a rating table: which input each row steps through (one of the worksheet's
	/// inputs other than its unknown) and its minimum, maximum and increment, in that input's unit.
	/// </summary>
	public class RatingTableSetupElementEditorModel : ObjectListTableEditorModelBase
	{
		private RatingTableElementEditorModelBase m_ratingTableElementEditorModel;

		public RatingTableSetupElementEditorModel(RatingTableElementEditorModelBase ratingTableElementEditorModel)
			: base("RatingTableSetupElementEditorModel", ratingTableElementEditorModel.RatingTableSetupElementManager,
				ratingTableElementEditorModel.WorksheetElementEditorModel.NumericPresentationManager)
		{
			m_ratingTableElementEditorModel = ratingTableElementEditorModel;
			AllowNew = true;
			AllowRemove = true;
		}

		/// <summary>
		/// The ids of the inputs a row may step through: the worksheet's numbers other than its
		/// unknown.
		/// </summary>
		public ArrayList SteppableFieldIDs
		{
			get
			{
				ArrayList ids = new ArrayList();
				foreach (int id in m_ratingTableElementEditorModel.SelectableFieldIDs)
				{
					if (id != -1 && id != (int)m_ratingTableElementEditorModel.SolveFor && !ids.Contains(id) && WorksheetFieldDefinition(id) != null)
						ids.Add(id);
				}
				return ids;
			}
		}

		/// <summary>
		/// Throws when two rows step through the same input.
		/// </summary>
		public bool IsDuplicateRowsFound()
		{
			Hashtable fieldIDs = new Hashtable();
			foreach (RatingTableSetupElement setup in Elements)
			{
				if (fieldIDs.ContainsKey(setup.FieldID))
					throw new Exception(TextManager.Current["fmDuplicateRatingTableField"]);
				fieldIDs[setup.FieldID] = null;
			}
			return false;
		}

		/// <summary>
		/// The storage unit and formatter of the input the row at that position steps through.
		/// </summary>
		public NumericConversionHandler ConversionAt(int position)
		{
			if (position < 0 || position >= Count)
				return null;
			UnitizedDomainFieldDefinition fieldDefinition = WorksheetFieldDefinition((int)((RatingTableSetupElement)Elements[position]).FieldID);
			if (fieldDefinition == null)
				return null;
			return new NumericConversionHandler(fieldDefinition.StorageUnit, FlowMasterElementEditorModel.FormatterFor(
				NumericPresentationManager, fieldDefinition.GetAttribute().Name, fieldDefinition.StorageUnit.UnitIndex));
		}

		/// <summary>
		/// A new row steps through the first input no row steps through yet, from its current
		/// value.
		/// </summary>
		protected override object[] NewElementArguments()
		{
			ArrayList ids = SteppableFieldIDs;
			foreach (RatingTableSetupElement setup in Elements)
				ids.Remove((int)setup.FieldID);
			double fieldID = ids.Count > 0 ? (int)ids[0] : -1;
			// The manager takes FieldID, Increment, Maximum, Minimum.
			return new object[] { fieldID, 0.0, 0.0, 0.0 };
		}

		protected override IFieldDefinition NewFieldDefinition(IField field)
		{
			if (field.Name == "FieldID")
			{
				ChoiceFieldDefinition choice = new ChoiceFieldDefinition(this, field, field.Name);
				choice.ChoicesDelegate = new ChoicesDelegate(FieldChoices);
				choice.ChoiceDisplayMember = "Key";
				choice.ChoiceValueMember = "Value";
				choice.PickOnly = true;
				return choice;
			}
			return new RatingTableSetUpDynamicNumericFormatterFieldDefinition(this, field, field.Name);
		}

		private IList FieldChoices(IFieldDefinition fieldDefinition, int position)
		{
			ArrayList choices = new ArrayList();
			foreach (int id in SteppableFieldIDs)
			{
				choices.Add(new DictionaryEntryEx(TextManager.Current[EnumStringReference.Instance.GetReference((WorksheetSolveFor)id)], (double)id, DictionaryEntryExStringType.Key));
			}
			return choices;
		}

		/// <summary>
		/// The worksheet's number field behind an input id, or null.
		/// </summary>
		private UnitizedDomainFieldDefinition WorksheetFieldDefinition(int id)
		{
			FlowMasterElementEditorModel worksheet = m_ratingTableElementEditorModel.WorksheetElementEditorModel;
			int index = m_ratingTableElementEditorModel.SelectableFieldIDs.IndexOf(id);
			if (index < 0 || index >= worksheet.RatingElementFieldNames.Length)
				return null;
			return worksheet.NumberFieldDefinition(worksheet.RatingElementFieldNames[index]);
		}
	}
}
