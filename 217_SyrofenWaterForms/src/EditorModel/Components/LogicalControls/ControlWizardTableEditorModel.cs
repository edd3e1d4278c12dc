/*
 * Presents the control wizard's pump-switching rows as a flex grid with six fixed columns, each
 * bound to one of the manager's fields by name. The constructor stores the project and builds the
 * columns, and each column looks up its field definition among those that
 * InitializeFieldDefinitions adds. The two operator fields become pick-only choice definitions.
 * They draw on one list of six comparison entries, which is built on first request and then shared
 * by both fields and every row. Rows are numbered from one and can't be reordered or sorted; only
 * column widths can be resized.
 */
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Components.LogicalControls;

namespace Syrofen.Water.Forms.EditorModel.Components.LogicalControls
{
	/// <summary>
	/// The control wizard's table: one row per pump to switch, with the storage element whose
	/// hydraulic grade switches it, the on and off grades and their comparison operators
	/// (ControlWizardElementManager's six fields). Its callers are ControlWizardFormModel and
	/// ControlWizardForm.
	/// </summary>
	public class ControlWizardTableEditorModel : DisconnectedObjectEditorModelBase, IFlexGridTableEditorModel
	{
		/// <summary>
		/// Filled only through the ColumnDefinitions getter, which creates it on first use so that
		/// InitializeColumnDefinitions can add to it from the constructor.
		/// </summary>
		private IList m_columnDefinitions;
		private IApplicationModel m_applicationModel;
		private IFeatureManager m_featureManager;
		private IDomainProject m_project;
		/// <summary>
		/// Cached comparison choices: built once by OperatorChoices, then the same list serves
		/// OnOperator, OffOperator and every row.
		/// </summary>
		private IList m_listOperatorChoices;

		public ControlWizardTableEditorModel(ControlWizardElementManager amanager, NumericPresentationManager anpm,
			IApplicationModel aapplicationModel, IFeatureManager afeatureManager, IDomainProject aproject)
			: base("ControlWizardTableEditorModel", amanager, anpm)
		{
			m_applicationModel = aapplicationModel;
			m_featureManager = afeatureManager;
			m_project = aproject;
			InitializeColumnDefinitions();
		}

		#region IFlexGridTableEditorModel
		public IList ColumnDefinitions
		{
			get
			{
				// Capacity six matches the six columns that InitializeColumnDefinitions adds.
				if (m_columnDefinitions == null)
				{
					m_columnDefinitions = new ArrayList(6);
				}
				return m_columnDefinitions;
			}
		}

		/// <summary>
		/// Rows are labelled by their number.
		/// </summary>
		public string GetRowLabelAt(int aindex)
		{
			// Indexes are zero-based, so index 0 is labelled "1" and index 4 is labelled "5",
			// formatted in the current culture.
			return (aindex + 1).ToString(System.Globalization.CultureInfo.CurrentCulture);
		}

		public bool SupportsColumnLabelEditing { get { return false; } }
		public bool SupportsColumnReordering { get { return false; } }
		public bool SupportsColumnWidthResizing { get { return true; } }
		public bool SupportsRowHeightResizing { get { return false; } }
		public bool SupportsRowReordering { get { return false; } }
		public bool SupportsSorting { get { return false; } }
		/// <summary>
		/// Four characters leave room for the row numbers that GetRowLabelAt produces.
		/// </summary>
		public int RowHeaderColumnWidthInCharacters { get { return 4; } }
		#endregion

		/// <summary>
		/// The project whose pumps and storage elements the rows name.
		/// </summary>
		public IDomainProject Project
		{
			get { return m_project; }
		}

		protected override void InitializeFieldDefinitions()
		{
			// Each supported field of the manager gets exactly one definition, in the manager's
			// order.
			IList fields = SupportedFields();
			for (int i = 0; i < fields.Count; i++)
			{
				IField field = (IField)fields[i];
				if (field.Name == "OnOperator" || field.Name == "OffOperator")
				{
					// The operators are picked from the six comparisons a condition can make.
					ChoiceFieldDefinition choice = new ChoiceFieldDefinition(this, field, field.Name);
					// The grid shows each entry's key (the operator symbol) and stores its value,
					// so picking ">=" stores ComparisonOperator.GreaterThanOrEqualTo.
					choice.ChoiceDisplayMember = "Key";
					choice.ChoiceValueMember = "Value";
					choice.ChoicesDelegate = new ChoicesDelegate(OperatorChoices);
					choice.PickOnly = true;
					FieldDefinitions.Add(choice);
				}
				else
				{
					FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
				}
			}
		}

		/// <summary>
		/// The field definition and row id are ignored, so every row and both operator fields get
		/// the same list.
		/// </summary>
		private IList OperatorChoices(IFieldDefinition fd, int id)
		{
			if (m_listOperatorChoices == null)
			{
				m_listOperatorChoices = new ArrayList(6);
				// The order of these adds is the order in which the choices are listed.
				m_listOperatorChoices.Add(new DictionaryEntryEx("=", ComparisonOperator.EqualTo));
				m_listOperatorChoices.Add(new DictionaryEntryEx("<>", ComparisonOperator.NotEqualTo));
				m_listOperatorChoices.Add(new DictionaryEntryEx(">", ComparisonOperator.GreaterThan));
				m_listOperatorChoices.Add(new DictionaryEntryEx(">=", ComparisonOperator.GreaterThanOrEqualTo));
				m_listOperatorChoices.Add(new DictionaryEntryEx("<", ComparisonOperator.LessThan));
				m_listOperatorChoices.Add(new DictionaryEntryEx("<=", ComparisonOperator.LessThanOrEqualTo));
			}
			return m_listOperatorChoices;
		}

		private void InitializeColumnDefinitions()
		{
			// Clearing first means a repeated call rebuilds the columns instead of appending a
			// second set.
			ColumnDefinitions.Clear();
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PumpID"), 12));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StorageID"), 12));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("OnOperator"), 8));
			// The grade values are right-aligned; the operator columns beside them are narrower at
			// eight characters.
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("OnRENDATIA"), 12, ColumnDefinitionHorizontalAlignment.Right));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("OffOperator"), 8));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("OffRENDATIA"), 12, ColumnDefinitionHorizontalAlignment.Right));
		}
	}
}
