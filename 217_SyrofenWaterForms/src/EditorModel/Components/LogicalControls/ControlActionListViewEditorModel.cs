namespace Syrofen.Water.Forms.EditorModel.Components.LogicalControls
{
	#region References
	using System.Collections;
	using System.Globalization;

	using Syrofen.Domain;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.Manager;
	using Syrofen.Framework.Support;
	using Syrofen.Support.Support;
	using Syrofen.Mapping.Support;
	using Syrofen.Water.Forms.Support.Components.LogicalControls;
	#endregion

	public class ControlActionListViewEditorModel : ControlActionEditorModel, IListViewEditorModel
	{
		#region Private members
		IList m_listColumnDefinitions;
		#endregion

		#region Constructor
		public ControlActionListViewEditorModel(string name,
												IModelingElementManager amanager,
												NumericPresentationManager anpm,
												DomainElementEventChannel eventChannel,
												DomainElementEventChannel eventChannelDomain,
												UndoManager aundoManager,
												IDomainProject aproject,
												IFeatureManager afeatureManager,
												IApplicationModel aapplicationModel,
												IProjectEventChannel eventChannelProject)
			: base(name, amanager, anpm, eventChannel, eventChannelDomain, aundoManager, aproject, afeatureManager, aapplicationModel, eventChannelProject)
		{
			// This override fills m_listColumnDefinitions, so ColumnDefinitions holds the three
			// columns as soon as construction finishes.
			InitializeColumnDefinitions();
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Not supported
		/// </summary>
		/// <param name="aposition"></param>
		/// <returns></returns>
		public bool GetCheckedAt(int aposition)
		{
			return false;
		}

		/// <summary>
		/// Returns the position of the image drawn in the label column
		/// </summary>
		/// <param name="aposition"></param>
		/// <returns></returns>
		public int GetIndexOfImageAt(int aposition)
		{
			// Every row uses image 0.
			return 0;
		}

		/// <summary>
		/// Sets the label at a position
		/// </summary>
		/// <param name="aposition"></param>
		/// <param name="alabel"></param>
		/// <returns>true if the label was set successfully</returns>
		public bool SetRowLabelAt(int aposition, string alabel)
		{
			// Always reports failure, which matches SupportsRowLabelEditing returning false.
			return false;
		}

		/// <summary>
		/// Not supported
		/// </summary>
		/// <param name="aposition"></param>
		/// <param name="aboolchecked"></param>
		/// <returns></returns>
		public bool SetCheckedAt(int aposition, bool aboolchecked)
		{
			return false;
		}

		/// <summary>
		/// Returns the label at a position
		/// </summary>
		/// <param name="aindex"></param>
		/// <returns></returns>
		public string GetRowLabelAt(int aindex)
		{
			IField labelField = ModelingElementField("Label");
			int id = ElementIdAt(aindex);
			// Copies the description into the summary field on every label read, so the summary
			// column is refreshed whenever the grid asks for a row's label.
			ControlSummary.SetValue(id, (string)ControlDescription.GetValue(id));
			return ((string)labelField.GetValue(id));
		}
		#endregion

		#region Public properties
		/// <summary>
		/// Returns zero when no project is open or there are no elements.
		/// </summary>
		public override int Count
		{
			get
			{
				// Checked before IsOpen so a missing project reports no rows instead of failing.
				if (Project == null)
				{
					return 0;
				}
				if (!Project.IsOpen)
				{
					return 0;
				}
				// A project can be open before element ids are loaded, so the grid still sees zero
				// rows until they are.
				if (ElementIds == null)
				{
					return 0;
				}
				return base.Count;
			}
		}

		/// <summary>
		/// The label column is not editable
		/// </summary>
		public bool SupportsRowLabelEditing
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Row reordering not supported
		/// </summary>
		public bool SupportsRowReordering
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Column reordering not supported
		/// </summary>
		public bool SupportsColumnReordering
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Specifies the list of column definitions
		/// </summary>
		public override IList ColumnDefinitions
		{
			get
			{
				return m_listColumnDefinitions;
			}
		}

		/// <summary>
		/// This indicates that column width resizing is supported
		/// </summary>
		public bool SupportsColumnWidthResizing
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Not supported
		/// </summary>
		public bool SupportsColumnLabelEditing
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Row resizing is not supported.
		/// </summary>
		public bool SupportsRowHeightResizing
		{
			get
			{
				return false;// true if row resizing is supported
			}
		}

		/// <summary>
		/// CheckBoxes are not supported
		/// </summary>
		public bool SupportsCheckBoxes
		{
			get
			{
				return false;
			}
		}
		#endregion

		#region Protected methods

		protected override void InitializeNewElement(int id)
		{
			// The base setup runs first, then the action type is stored, and only then is the
			// default label written.
			base.InitializeNewElement(id);
			IEditField ca_field = ((ISupportElementManager)Manager).SupportElementField("ControlActionType") as IEditField;
			ca_field.SetValue(id, NewControlAction);

			IEditField label = Manager.ModelingElementField("Label") as IEditField;
			// Element id 12 becomes "12" inside the SimpleActionLabel or CompositeActionLabel
			// text. Invariant culture keeps the digits the same in every locale. Any other type
			// keeps whatever label it already has.
			switch (NewControlAction)
			{
				case ControlActionTypeEnum.SimpleActionType:
					label.SetValue(id, TextManager.Current["SimpleActionLabel", id.ToString(CultureInfo.InvariantCulture)]);
					break;
				case ControlActionTypeEnum.CompositeActionType:
					label.SetValue(id, TextManager.Current["CompositeActionLabel", id.ToString(CultureInfo.InvariantCulture)]);
					break;
			}
		}

		protected override void InitializeCopiedElement(int id)
		{
			IEditField label = Manager.ModelingElementField("Label") as IEditField;
			// The label is chosen from NewControlAction, not from the copied element's stored
			// type.
			switch (NewControlAction)
			{
				case ControlActionTypeEnum.SimpleActionType:
					label.SetValue(id, TextManager.Current["SimpleActionLabel", id.ToString(CultureInfo.InvariantCulture)]);
					break;
				case ControlActionTypeEnum.CompositeActionType:
					label.SetValue(id, TextManager.Current["CompositeActionLabel", id.ToString(CultureInfo.InvariantCulture)]);
					break;
			}
		}

		/// <summary>
		/// Returns nothing because labels are set by type and id in InitializeNewElement and
		/// InitializeCopiedElement.
		/// </summary>
		protected override string NextElementLabel()
		{
			return "";
		}
		#endregion

		#region Private methods
		protected override void InitializeColumnDefinitions()
		{
			// Must run before the Add calls, because ColumnDefinitions returns this field and
			// would be null without it.
			m_listColumnDefinitions = new ArrayList(3);
			// The label column uses the logical-controls id column type; the other two columns are
			// plain. Widths are 8, 8 and 63.
			ColumnDefinitions.Add(new LogicalControlsIdColumnDefinition(FieldDefinitionNamed("Label"), 8));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ControlActionType2"), 8));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ControlActionSummaryField"), 63));
		}
		#endregion
	}
}
