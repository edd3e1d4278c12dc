/*
 * Presents the math functions held by a MathFunctionElementManager in a single-column list view.
 * Rows can be edited, but none can be added or removed. Column width is the only thing a user can
 * resize, and there are no check boxes, sorting, reordering or label editing.
 * InitializeFieldDefinitions registers four function fields in a fixed order.
 * InitializeColumnDefinitions then looks up the label field by name, so it only works once those
 * field definitions exist.
 */
using System.Collections;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Adapting
{
	public class MathFunctionListViewEditorModel : DisconnectedObjectEditorModelBase, IListViewEditorModel, ITableEditorModel, IEditorModel, ICommitModel, ILabeled
	{
		public MathFunctionListViewEditorModel(string astringName, IObjectListManager amanager) : base(astringName, amanager, null)
		{
			AllowNew = false;
			AllowEdit = true;
			AllowRemove = false;
			InitializeColumnDefinitions();
		}

		public bool GetCheckedAt(int aposition)
		{
			return false;
		}

		public int GetIndexOfImageAt(int aposition)
		{
			return 0;
		}

		public bool SetCheckedAt(int aposition, bool aboolchecked)
		{
			return false;
		}

		public bool SetRowLabelAt(int aposition, string alabel)
		{
			return false;
		}

		/// <summary>
		/// The row label is the FunctionLabel of the function element at that position.
		/// </summary>
		public string GetRowLabelAt(int aindex)
		{
			MathFunctionElement mathFunctionElement = ElementAt(aindex) as MathFunctionElement;
			return mathFunctionElement.FunctionLabel;
		}

		public bool SupportsCheckBoxes
		{
			get
			{
				return false;
			}
		}

		public bool SupportsRowLabelEditing
		{
			get
			{
				return false;
			}
		}

		public IList ColumnDefinitions
		{
			get
			{
				// The list is created on first access with room for one entry, because only the
				// label column is ever added.
				if (m_listColumnDefinitions == null) {
					m_listColumnDefinitions = new ArrayList(1);
				}
				return m_listColumnDefinitions;
			}
		}

		public bool SupportsColumnLabelEditing
		{
			get
			{
				return false;
			}
		}

		public bool SupportsColumnReordering
		{
			get
			{
				return false;
			}
		}

		public bool SupportsColumnWidthResizing
		{
			get
			{
				return true;
			}
		}

		public bool SupportsRowHeightResizing
		{
			get
			{
				return false;
			}
		}

		public bool SupportsRowReordering
		{
			get
			{
				return false;
			}
		}

		public bool SupportsSorting
		{
			get
			{
				return false;
			}
		}

		protected override void InitializeFieldDefinitions()
		{
			// Fields are read from the manager as a MathFunctionElementManager, so the manager
			// passed to the constructor must be of that type.
			MathFunctionElementManager mathFunctionElementManager = ElementManager as MathFunctionElementManager;
			IField field = mathFunctionElementManager.Field(MathExpressionFieldNames.MathFunctionFunctionLabelFieldName);
			// Definitions are appended in the order label, method name, description, parameter
			// count. Later lookups here go by name, not by index.
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
			field = mathFunctionElementManager.Field(MathExpressionFieldNames.MathFunctionMethodNameFieldName);
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
			field = mathFunctionElementManager.Field(MathExpressionFieldNames.MathFunctionDescriptionFieldName);
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
			field = mathFunctionElementManager.Field(MathExpressionFieldNames.MathFunctionParameterCountFieldName);
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
		}

		void InitializeColumnDefinitions()
		{
			// The only visible column shows the function label, with 12 as its given width.
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(MathExpressionFieldNames.MathFunctionFunctionLabelFieldName), 12));
		}

		/// <summary>
		/// Filled lazily by ColumnDefinitions and holds the single label column.
		/// </summary>
		IList m_listColumnDefinitions;
	}
}
