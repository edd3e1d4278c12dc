namespace Syrofen.Water.Forms.EditorModel.Components.LogicalControls
{
	using System.Collections;
	using System.Globalization;

	using Syrofen.Domain;
	using Syrofen.Domain.ModelingObjects.Water;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.Manager;
	using Syrofen.Framework.Support;
	using Syrofen.Support.Support;
	using Syrofen.Mapping.Support;
	using Syrofen.Water.Forms.Support.Components.LogicalControls;


	/// <summary>
	/// The list of conditions of the logical controls editor's conditions tab (label, type and
	/// summary columns), on the lines of ControlActionListViewEditorModel.
	/// </summary>
	public class ControlConditionListViewEditorModel : ControlConditionEditorModel, IListViewEditorModel
	{
		private IList m_listColumnDefinitions;

		public ControlConditionListViewEditorModel(IModelingElementManager amanager,
			NumericPresentationManager anpm,
			DomainElementEventChannel eventChannel,
			DomainElementEventChannel eventChannelDomain,
			UndoManager aundoManager,
			IDomainProject aproject,
			IFeatureManager afeatureManager,
			IApplicationModel aapplicationModel,
			IProjectEventChannel eventChannelProject)
			: base(amanager, anpm, eventChannel, eventChannelDomain, aundoManager, aproject, afeatureManager, aapplicationModel, eventChannelProject)
		{
			InitializeColumnDefinitions();
		}

		#region IListViewEditorModel
		/// <summary>
		/// Check boxes are not supported.
		/// </summary>
		public bool GetCheckedAt(int aposition)
		{
			return false;
		}

		/// <summary>
		/// Every row draws image 0 in its label column.
		/// </summary>
		public int GetIndexOfImageAt(int aposition)
		{
			return 0;
		}

		/// <summary>
		/// Labels are not edited in the list.
		/// </summary>
		public bool SetRowLabelAt(int aposition, string alabel)
		{
			return false;
		}

		public bool SetCheckedAt(int aposition, bool aboolchecked)
		{
			return false;
		}

		/// <summary>
		/// The row's label; reading it also copies the row's description into its summary, so the
		/// summary column follows the description.
		/// </summary>
		public string GetRowLabelAt(int aindex)
		{
			int id = ElementIdAt(aindex);
			ControlSummary.SetValue(id, (string)ControlDescription.GetValue(id));
			return (string)ModelingElementField("Label").GetValue(id);
		}

		/// <summary>
		/// No rows while no project is open or before the ids are loaded.
		/// </summary>
		public override int Count
		{
			get
			{
				if (Project == null || !Project.IsOpen || ElementIds == null)
				{
					return 0;
				}
				return base.Count;
			}
		}

		public bool SupportsRowLabelEditing { get { return false; } }
		public bool SupportsRowReordering { get { return false; } }
		public bool SupportsColumnReordering { get { return false; } }
		public bool SupportsColumnWidthResizing { get { return true; } }
		public bool SupportsColumnLabelEditing { get { return false; } }
		public bool SupportsRowHeightResizing { get { return false; } }
		public bool SupportsCheckBoxes { get { return false; } }

		public override IList ColumnDefinitions
		{
			get { return m_listColumnDefinitions; }
		}
		#endregion

		protected override void InitializeColumnDefinitions()
		{
			m_listColumnDefinitions = new ArrayList(3);
			ColumnDefinitions.Add(new LogicalControlsIdColumnDefinition(FieldDefinitionNamed("Label"), 8));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ConditionType2"), 8));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ControlConditionSummaryField"), 63));
		}
	}
}
