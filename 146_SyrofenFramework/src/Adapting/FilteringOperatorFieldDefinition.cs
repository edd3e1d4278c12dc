/*
 * Supplies the comparison operator column of a filter grid and reads and writes the operator
 * directly on each row's filter context. The operators offered in a row depend on the data type of
 * the column chosen in that row. The fixed Choices list is empty, and the per-row list comes from
 * GetChoicesAt.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.EditorModel;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	#region FilteringOperatorFieldDefinition
	public class FilteringOperatorFieldDefinition : FilteringFieldDefinitionBase, IChoiceFieldDefinition
	{
		#region IChoiceFieldDefinition implementation

		#region GetChoicesAt
		public override IList GetChoicesAt(int aiPosition)
		{
			ArrayList returnValue = new ArrayList();
			// A position outside the filter contexts yields an empty list. Every data type gets
			// equal and not-equal. A Text column, for example, gets eight entries: those two, the
			// four ordering operators, Contains and BeginsWith. Real gets six, and Boolean or
			// Enumerated only two.
			if (aiPosition > -1 && aiPosition < FilterContexts.Count)
			{
				returnValue.Add(new DictionaryEntry(ComparisonOperator.EqualTo, TextManager.Current["filteringEqualTo"]));
				returnValue.Add(new DictionaryEntry(ComparisonOperator.NotEqualTo, TextManager.Current["filteringNotEqualTo"]));

				FieldDataType fieldDataType = ((TableEditorFilterContext)FilterContexts[aiPosition]).ColumnDefinition.FieldDataType;
				switch (fieldDataType)
				{
					case FieldDataType.Integer:
					case FieldDataType.Real:
					case FieldDataType.Text:
					case FieldDataType.LongText:
						{
							returnValue.Add(new DictionaryEntry(ComparisonOperator.GreaterThan, TextManager.Current["filteringGreaterThan"]));
							returnValue.Add(new DictionaryEntry(ComparisonOperator.GreaterThanOrEqualTo, TextManager.Current["filteringGreaterThanOrEqualTo"]));
							returnValue.Add(new DictionaryEntry(ComparisonOperator.LessThan, TextManager.Current["filteringLessThan"]));
							returnValue.Add(new DictionaryEntry(ComparisonOperator.LessThanOrEqualTo, TextManager.Current["filteringLessThanOrEqualTo"]));
							break;
						}
				}

				switch (fieldDataType)
				{
					case FieldDataType.LongText:
					case FieldDataType.Text:
						{
							returnValue.Add(new DictionaryEntry(ComparisonOperator.Contains, TextManager.Current["filteringContains"]));
							returnValue.Add(new DictionaryEntry(ComparisonOperator.BeginsWith, TextManager.Current["filteringBeginsWith"]));
							break;
						}
				}
			}
			return returnValue;
		}

		public override string Name
		{
			get { return "FilterOperation"; }
		}

		/// <summary>
		/// Entries are built as operator key to localized text, so the display member is Value and
		/// the stored value is Key, the reverse of the column choice.
		/// </summary>
		public override string ChoiceDisplayMember
		{
			get { return "Value"; }
		}

		public override string ChoiceValueMember
		{
			get { return "Key"; }
		}

		public override IList Choices
		{
			get { return new ArrayList(); }
		}
		#endregion

		#region Value Handling
		public override object GetValueAt(int position)
		{
			return ((TableEditorFilterContext)FilterContexts[position]).ComparisonOperator;
		}

		/// <summary>
		/// The value must be a ComparisonOperator, the key of the chosen entry, or the cast throws.
		/// </summary>
		public override void SetValueAt(int position, object value)
		{
			((TableEditorFilterContext)FilterContexts[position]).ComparisonOperator = (ComparisonOperator)value;
		}
		#endregion
		#endregion

		#region constructors
		public FilteringOperatorFieldDefinition(IEditorModel model, IList filterContexts) :
			base(model, filterContexts)
		{
		}
		#endregion

		#region DefaultLabel
		protected override string DefaultLabel
		{
			get { return TextManager.Current["filteringComparisonOperator"]; }
		}
		#endregion
	}
	#endregion
}
