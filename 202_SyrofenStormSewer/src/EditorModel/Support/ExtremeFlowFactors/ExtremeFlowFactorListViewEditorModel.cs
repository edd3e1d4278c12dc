/*
 * List view of extreme flow factors that sorts by label in descending order and shows label, data
 * type and source type columns. A caller chooses the data type and source type for the next new
 * element through NewEffDataType and NewSourceDataType, and InitializeNewElement writes them into
 * the element after the base setup. Every row uses image index 0.
 */
namespace Syrofen.StormSewer.EditorModel.Support.ExtremeFlowFactors
{
	using System;

	using Syrofen.Domain;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.Manager;
	using Syrofen.Framework.Support;
	using Syrofen.Framework.Windows.Forms.XtraReports.Support;
	using Syrofen.StormSewer.Library;
	using Syrofen.Support.Support;
	using Syrofen.Support.Units;

	public class ExtremeFlowFactorListViewEditorModel : ExtremeFlowFactorEditorModelBase
	{
		public ExtremeFlowFactorListViewEditorModel(IModelingElementManager manager,
			NumericPresentationManager npm,
			SupportElementEventChannel channel,
			UndoManager undomanager,
			IApplicationModel aapplicationmodel,
			int id)
			: base("ExtremeFlowFactorListViewEditorModel", manager, npm, channel, undomanager, aapplicationmodel, id)
		{
			// Column 0 is the Label column set in InitializeColumnDefinitions.
			TableEditorSortContext sortContext = new TableEditorSortContext((ColumnDefinition)ColumnDefinitions[0], SortOrder.Descending);
			SortContext = new TableEditorSortContext[] { sortContext };
			ApplySortFilter();

			// The base constructor already looked up this id before the sort was applied; the
			// lookup is repeated afterwards.
			if (id > 0)
				Position = ElementIds.IndexOf(id);
		}

		EffDataTypeEnum m_effDataType;
		/// <summary>
		/// Read by InitializeNewElement, so it must be set before a new element is added.
		/// </summary>
		public EffDataTypeEnum NewEffDataType
		{
			get
			{
				return m_effDataType;
			}
			set
			{
				m_effDataType = value;
			}
		}

		EffSourceDataTypeEnum m_effSourceDataType;
		/// <summary>
		/// Same as NewEffDataType, for the source data type.
		/// </summary>
		public EffSourceDataTypeEnum NewSourceDataType
		{
			get
			{
				return m_effSourceDataType;
			}
			set
			{
				m_effSourceDataType = value;
			}
		}

		public override int GetIndexOfImageAt(int aposition)
		{
			return 0;
		}

		protected override void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Clear();
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 17));
			// Uses the suffixed enumerated definitions registered in the base class, which carry
			// the column labels.
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("EffDataType2"), 7));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SourceDataType2"), 15));
		}

		protected override void InitializeNewElement(int id)
		{
			// Base setup runs first; the chosen types are written afterwards so they override any
			// defaults it sets.
			base.InitializeNewElement(id);

			IEditField dataTypeField = EditableSupportElementField("EffDataType");
			IEditField sourceField = EditableSupportElementField("SourceDataType");
			
			// Enum values are stored as their integer values.
			dataTypeField.SetValue(id, (int)NewEffDataType);
			sourceField.SetValue(id, (int)NewSourceDataType);

		}

	}
}
