/*
 * Supplies the column choice for each row of a filter grid, listing the table's selectable columns
 * by label. Each column is identified by its column definition's hash code. The choice list is
 * built once, on first read, together with a table from hash code back to column definition.
 * SetValueAt uses that table to write the chosen column into the row's filter context.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.EditorModel;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	#region FilteringColumnFieldDefinition
	public class FilteringColumnFieldDefinition : FilteringFieldDefinitionBase, IChoiceFieldDefinition
	{
		#region Constructor
		public FilteringColumnFieldDefinition(IEditorModel model, IList columnDefinitions, IList filterContexts)
			: base(model, filterContexts)
		{
			this.columnDefinitions = columnDefinitions;
		}
		#endregion

		#region IChoiceFieldDefinition implementation

		#region Name
		public override string Name
		{
			get { return "FilterColumn"; }
		}

		public override string ChoiceDisplayMember
		{
			get { return "Key"; }
		}

		public override string ChoiceValueMember
		{
			get { return "Value"; }
		}

		/// <summary>
		/// Returns the available choices this field definition.
		/// </summary>
		public override IList Choices
		{
			get
			{
				// Built lazily and cached, so later column changes are not reflected. SetValueAt
				// reads the hashtable filled here, so Choices must be read before any value is
				// set.
				if (choices == null)
				{
					choices = new ArrayList(columnDefinitions.Count);
					columnDefNames = new Hashtable(columnDefinitions.Count);
					for (int i = 0; i < columnDefinitions.Count; i++)
					{
						ColumnDefinition vColumnDef = (ColumnDefinition)columnDefinitions[i];
						if (((FilteringTableEditorModel)this.EditorModel).IsSelectableField(vColumnDef.FieldDefinition))
						{
							int columnDefHashCode = vColumnDef.GetHashCode();
							choices.Add(new DictionaryEntry(vColumnDef.FieldDefinition.Label, columnDefHashCode));
							columnDefNames.Add(columnDefHashCode, vColumnDef);
						}
					}

					// Columns already used by existing filter contexts are appended when they are
					// selectable but not yet listed. The hash check keeps each column to a single
					// entry.
					for (int i = 0; i < FilterContexts.Count; i++)
					{
						TableEditorFilterContext vFilterContext = (TableEditorFilterContext)FilterContexts[i];
						ColumnDefinition vColumnDef = vFilterContext.ColumnDefinition;
						if (((FilteringTableEditorModel)this.EditorModel).IsSelectableField(vColumnDef.FieldDefinition))
						{
							int columnDefHashCode = vColumnDef.GetHashCode();
							if (!columnDefNames.Contains(columnDefHashCode))
							{
								choices.Add(new DictionaryEntry(vColumnDef.FieldDefinition.Label, columnDefHashCode));
								columnDefNames.Add(columnDefHashCode, vColumnDef);
							}
						}
					}
				}
				return choices;
			}
		}
		#endregion

		#region Value Handling
		public override object GetValueAt(int position)
		{
			// Returns the hash code of the row's column, which matches the value member of the
			// choice entries built above.
			return ((TableEditorFilterContext)FilterContexts[position]).ColumnDefinition.GetHashCode();
		}

		public override void SetValueAt(int position, object value)
		{
			ColumnDefinition selectedColumnDef = (ColumnDefinition)columnDefNames[value];
			TableEditorFilterContext filterContext = (TableEditorFilterContext)FilterContexts[position];
			filterContext.ColumnDefinition = selectedColumnDef;
			// For real-valued columns, the filter's value unit is reset to the column's display
			// unit. The cast requires such columns to use a unitized field definition.
			if (selectedColumnDef.FieldDataType == FieldDataType.Real)
			{
				filterContext.ValueUnit = ((IUnitizedFieldDefinition)selectedColumnDef.FieldDefinition).DisplayUnit;
			}
		}
		#endregion
		#endregion

		#region DefaultLabel

		protected override string DefaultLabel
		{
			get { return TextManager.Current["customsortColumn"]; }
		}
		#endregion

		private IList choices = null;
		private IList columnDefinitions = null;
		private IDictionary columnDefNames;
	}
	#endregion
}
