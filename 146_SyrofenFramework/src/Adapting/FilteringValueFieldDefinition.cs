/*
 * Adapts the value column of a filter editor, where each row position indexes a
 * TableEditorFilterContext in FilterContexts, and the getters and setters read and write that
 * context's Value and ValueUnit. GetChoicesAt builds the pick list for a row from its column's
 * DefaultChoices, turning associations into DictionaryEntry items. Real values are stored as
 * doubles together with the unit they were entered in. SetValueAt records the display unit at
 * entry time, and GetValueAt converts the stored double into the field's current display unit.
 * Values of other types pass through, with null replaced by the type's default on read.
 */
using System;
using System.Collections;

using Syrofen.Framework.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// Offers no fixed Choices; per-row choices come from the column being filtered.
	/// </summary>
	public class FilteringValueFieldDefinition : FilteringFieldDefinitionBase
	{
		public FilteringValueFieldDefinition(IEditorModel model, IList filterContexts) : base(model, filterContexts)
		{
		}
		public override string Name { get { return "FilteringValueFieldDefinition"; } }
		#region IChoiceFieldDefinition Members

		// return an empty list, we don't allow choices
		public override string ChoiceDisplayMember { get { return "Key"; } }
		/// <summary>
		/// Key and Value are the DictionaryEntry property names, so the entries GetChoicesAt
		/// returns bind their display text to Key and their data to Value.
		/// </summary>
		public override string ChoiceValueMember { get { return "Value"; } }
		/// <summary>
		/// Not pick-only, so a value typed outside the choice list is still accepted.
		/// </summary>
		public override bool PickOnly { get { return false; } }
		public override IList Choices { get { return new ArrayList(); } }

		/// <summary>
		/// Positions outside 0..Count-1, including -1, and columns whose field definition is not a
		/// choice definition yield an empty list.
		/// </summary>
		public override IList GetChoicesAt(int aiPosition)
		{
			IList loChoices = new ArrayList();
			if (aiPosition > -1 && aiPosition < FilterContexts.Count)
			{
				// Assumes every entry in FilterContexts is a TableEditorFilterContext; any other
				// type makes this cast throw.
				TableEditorFilterContext loTableEditorFilterContext = (TableEditorFilterContext) FilterContexts[aiPosition];
				ColumnDefinition loColumnDefinition = loTableEditorFilterContext.ColumnDefinition;
				
				FieldDataType loFieldDataType = loColumnDefinition.FieldDataType;

				IFieldDefinition loFieldDefinition = loColumnDefinition.FieldDefinition;
				if (loFieldDefinition is IChoiceFieldDefinition)
				{ 
					// test for domain field definitions.  They require poulated display and value members.
					if (loFieldDefinition is ChoiceDomainFieldDefinition)
					{
						// Domain choice definitions hand back the column's DefaultChoices list
						// itself rather than a newly built list.
						loChoices = loColumnDefinition.DefaultChoices;
					}
					else  // we need to check for choice associations and make them into DictionaryEntries since IChoiceFieldDefinition requires a Dictionary
					{
						// Entries that are neither associations nor dictionary entries are
						// skipped, so the result can be shorter than DefaultChoices.
						for (int i = 0; i < loColumnDefinition.DefaultChoices.Count; i++)
						{ 
							object loObject = loColumnDefinition.DefaultChoices[i];
							
							
							if (loObject is Syrofen.Framework.Support.ChoiceMapping.Association)
							{
								// The association's DisplayMember becomes the Key and its
								// ValueMember the Value, which matches ChoiceDisplayMember and
								// ChoiceValueMember.
								loChoices.Add(new DictionaryEntry(((Syrofen.Framework.Support.ChoiceMapping.Association)loColumnDefinition.DefaultChoices[i]).DisplayMember, ((Syrofen.Framework.Support.ChoiceMapping.Association)loColumnDefinition.DefaultChoices[i]).ValueMember));
							}
							else if (loObject is DictionaryEntryEx)
							{ 
								// this will handle an ordered list
								loChoices.Add(loObject);
							}
							else if (loObject is DictionaryEntry)
							{ 
								loChoices.Add(loObject);
							}
						}
					}
				}
			}
			return loChoices;
		}

		#endregion IChoiceFieldDefinition Members
		/// <summary>
		/// There is no range check here, so an out-of-range position throws from the list indexer.
		/// </summary>
		public override object GetValueAt(int position)
		{
			TableEditorFilterContext loFilterContext = (TableEditorFilterContext) FilterContexts[position];
			object loReturn;
			if (loFilterContext.ColumnDefinition.FieldDataType == FieldDataType.Real)
			{
				// Normalises the stored value to a double and writes it back into the context. A
				// non-string such as null is first replaced by the type's default rendered as
				// text, and that text is then parsed with 0.0 as the fallback.
				if (!(loFilterContext.Value is double))
				{
					if (!(loFilterContext.Value is string))
					{
						loFilterContext.Value = TypeLibrary.DefaultValueFor(loFilterContext.ColumnDefinition.FieldDataType).ToString();
					}
					loFilterContext.Value = StringLibrary.ParseDoubleAny((string)loFilterContext.Value, 0.0);
				}
				if (loFilterContext.ColumnDefinition.FieldDefinition is IUnitizedFieldDefinition)
				{
					// Converts from the unit saved with the value into the field's current display
					// unit, so a number entered before the display unit changed is shown in the
					// new unit.
					loReturn = ((IUnitizedFieldDefinition)loFilterContext.ColumnDefinition.FieldDefinition).DisplayUnit.ConvertFrom((double)loFilterContext.Value, loFilterContext.ValueUnit);
				}
				else
				{
					loReturn = loFilterContext.Value;
				}
			}
			else
			{
				// A null value is replaced by the type's default and persisted in the context, so
				// later reads see the same object.
				if (loFilterContext.Value == null) loFilterContext.Value = TypeLibrary.DefaultValueFor(loFilterContext.ColumnDefinition.FieldDataType);
				loReturn = loFilterContext.Value;
			}
			return loReturn;
		}
		public override void SetValueAt(int position, object value)
		{
			TableEditorFilterContext loFilterContext = (TableEditorFilterContext) FilterContexts[position];
			switch (loFilterContext.ColumnDefinition.FieldDataType)
			{
				case FieldDataType.Integer:
					// Strings are parsed in the current culture, and any parse failure stores 0.
					// For example, "1,234" fails because int.Parse with default styles rejects
					// group separators, so it becomes 0.
					if (value is int) loFilterContext.Value = (int)value;
					else if (value is string)
					{
						try
						{
							loFilterContext.Value = int.Parse((string)value, System.Globalization.CultureInfo.CurrentCulture);
						}
						catch
						{
							loFilterContext.Value = 0;
						}
					}
					else loFilterContext.Value = 0;
					break;
				case FieldDataType.Real:
					double ldblValue;
					if (value is double)
					{
						ldblValue = (double) value;
					}
					else
					{
						// Anything that is not a double is cast to string, so a value of another
						// type makes this cast throw.
						ldblValue = StringLibrary.ParseDoubleAny((string)value, 0.0);
					}
					loFilterContext.Value = ldblValue;
					if (loFilterContext.ColumnDefinition.FieldDefinition is IUnitizedFieldDefinition)
					{
						// Records the unit the number was entered in, so that GetValueAt can
						// convert it if the display unit changes later.
						loFilterContext.ValueUnit = ((IUnitizedFieldDefinition)loFilterContext.ColumnDefinition.FieldDefinition).DisplayUnit;
					}
					
					break;
				default:
					// Other data types are stored exactly as given, with no parsing or type check.
					loFilterContext.Value = value;
					break;
			}
		}
		protected override string DefaultLabel { get { return TextManager.Current["filteringValue"]; } }

	}
}
