using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.FlowMaster.Adapting.RatingElements;
using Syrofen.FlowMaster.Adapting.Reporting;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Support;

namespace Syrofen.FlowMaster.Adapting
{
	/// <summary>
	/// Editor model of the worksheets of one type: one row a worksheet of the type's manager, one
	/// field definition a field of the worksheet. A worksheet form sits on one position; the
	/// worksheet tables show all rows. Solve runs the worksheet's own calculation and stores the
	/// results in its fields.
	/// </summary>
	public class FlowMasterElementEditorModel : SelectableDomainElementTableEditorModelBase, ITableEditorModel
	{
		#region Fields

		/// <summary>
		/// Integer fields that hold an enumeration: their values are offered as choices.
		/// </summary>
		private static readonly Hashtable s_enumeratedFields = NewEnumeratedFields();

		/// <summary>
		/// Fields shown a second time on the gradually varied flow page, under their own name.
		/// </summary>
		private static readonly string[,] s_gvfFields = {
			{ "GVFNormalDepth", "NormalDepth" }, { "GVFCriticalDepth", "CriticalDepth" },
			{ "GVFChannelSlope", "ChannelSlope" }, { "GVFCriticalSlope", "CriticalSlope" } };

		private FlowMasterProject m_project;
		private IApplicationModel m_applicationModel;
		private UndoManager m_undoManager;
		private bool m_isReportTable;
		private ArrayList m_columnDefinitions;
		private RatingTableElementEditorModelBase m_ratingTableElementEditorModel;
		private RatingCurveElementEditorModelBase m_ratingCurveEditorModel;
		private GVFProfileChartEditorModel m_gvfProfileChartEditorModel;
		private IEngineeringLibrarySelector m_engineeringLibrarySelector;
		private bool m_committing;

		#endregion

		#region Constructors

		public FlowMasterElementEditorModel(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel channel, UndoManager undoManager, FlowMasterProject project, IApplicationModel applicationModel)
			: this(name, elementTypeID, manager, npm, channel, undoManager, project, applicationModel, false)
		{
		}

		/// <summary>
		/// A report table (the worksheet tables of the Report menu) lists the worksheets of the type
		/// and is not edited.
		/// </summary>
		public FlowMasterElementEditorModel(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel channel, UndoManager undoManager, FlowMasterProject project, IApplicationModel applicationModel, bool isReportTable)
			: base(name, elementTypeID, manager, npm, channel, undoManager, project)
		{
			m_project = project;
			m_applicationModel = applicationModel;
			m_undoManager = undoManager;
			m_isReportTable = isReportTable;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The worksheet at the current position.
		/// </summary>
		public WorksheetElement CurrentElement
		{
			get { return (WorksheetElement)Manager.Element(ElementId); }
		}

		public WorksheetElementManager ElementManager
		{
			get { return (WorksheetElementManager)Manager; }
		}

		public FlowMasterProject FlowMasterProject
		{
			get { return m_project; }
		}

		public IProjectApplicationModel ApplicationModel
		{
			get { return (IProjectApplicationModel)m_applicationModel; }
		}

		public DomainElementEventChannel EventChannel
		{
			get { return DomainElementEventChannel; }
		}

		public new UndoManager UndoManager
		{
			get { return m_undoManager; }
		}

		public RatingTableElementEditorModelBase RatingTableElementEditorModel
		{
			get { return m_ratingTableElementEditorModel; }
			set { m_ratingTableElementEditorModel = value; }
		}

		public RatingCurveElementEditorModelBase RatingCurveEditorModel
		{
			get { return m_ratingCurveEditorModel; }
			set { m_ratingCurveEditorModel = value; }
		}

		/// <summary>
		/// The table of the water surface profile stations, filled by PopulateTable.
		/// </summary>
		public GVFProfileChartEditorModel GVFProfileChartEditorModel
		{
			get
			{
				if (m_gvfProfileChartEditorModel == null)
					m_gvfProfileChartEditorModel = new GVFProfileChartEditorModel(this);
				return m_gvfProfileChartEditorModel;
			}
		}

		/// <summary>
		/// Picks roughness values from the engineering library (the "..." of the roughness field).
		/// </summary>
		public IEngineeringLibrarySelector EngineeringLibrarySelector
		{
			get { return m_engineeringLibrarySelector; }
			set { m_engineeringLibrarySelector = value; }
		}

		public override bool AllowEdit { get { return !m_isReportTable; } }
		public override bool AllowNew { get { return !m_isReportTable; } }
		public override bool AllowRemove { get { return !m_isReportTable; } }

		#endregion

		#region Public methods

		/// <summary>
		/// The field definition of that name, as the worksheet forms and drawings use it: bound to
		/// a control, read for its value and (a number) its display unit, listened to for a set.
		/// </summary>
		public new dynamic FieldDefinitionNamed(string aname)
		{
			return base.FieldDefinitionNamed(aname);
		}

		/// <summary>
		/// A new editor model over the same worksheets, on the same position.
		/// </summary>
		public virtual FlowMasterElementEditorModel NewElementEditorModel()
		{
			FlowMasterElementEditorModel model = (FlowMasterElementEditorModel)GetType().GetConstructor(new Type[] {
				typeof(string), typeof(int), typeof(IModelingElementManager), typeof(NumericPresentationManager),
				typeof(DomainElementEventChannel), typeof(UndoManager), typeof(FlowMasterProject), typeof(IApplicationModel) }).Invoke(new object[] {
				Name, ElementTypeID, Manager, NumericPresentationManager, EventChannel, m_undoManager, m_project, m_applicationModel });
			model.Position = Position;
			model.EngineeringLibrarySelector = EngineeringLibrarySelector;
			return model;
		}

		/// <summary>
		/// Stores the values being edited, solves the worksheet and tells the other views of the
		/// worksheet type to redraw. The worksheet's own checks throw with their message.
		/// </summary>
		public virtual void Solve()
		{
			Commit();
			CurrentElement.Solve();
			CancelEdit();
			BeginEdit();
			EventChannel.NotifyElementsRefresh(ElementTypeID, Project);
		}

		/// <summary>
		/// The ids (WorksheetSolveFor values) of the inputs a rating table or curve may vary, in
		/// the order of the values the worksheet form hands to the setup forms; -1 for a value
		/// that can't be varied.
		/// </summary>
		public ArrayList GetRatingElementSelectableFieldIDs()
		{
			ArrayList ids = new ArrayList();
			foreach (string name in RatingElementFieldNames)
			{
				if ((name == "Depth" || name == "ActualDepth") && Array.IndexOf(SolveForChoices, WorksheetSolveFor.NormalDepth) >= 0)
					ids.Add((int)WorksheetSolveFor.NormalDepth);
				else
					ids.Add(RatingFieldID(name));
			}
			return ids;
		}

		/// <summary>
		/// The number field of that name (a depth under either of its names), or null.
		/// </summary>
		public UnitizedDomainFieldDefinition NumberFieldDefinition(string name)
		{
			IFieldDefinition fieldDefinition = FieldDefinitionNamed(name);
			if (fieldDefinition == null && (name == "Depth" || name == "ActualDepth"))
				fieldDefinition = FieldDefinitionNamed("NormalDepth");
			else if (fieldDefinition == null && name == "NormalDepth")
				fieldDefinition = FieldDefinitionNamed("Depth");
			return fieldDefinition as UnitizedDomainFieldDefinition;
		}

		/// <summary>
		/// The rating element's properties behind GetRatingElementSelectableFieldIDs, in the same
		/// order.
		/// </summary>
		public virtual string[] RatingElementFieldNames
		{
			get { return new string[0]; }
		}

		/// <summary>
		/// The WorksheetSolveFor value that names a rating element property, or -1.
		/// </summary>
		public static int RatingFieldID(string propertyName)
		{
			if (propertyName == "VNotchWeirCoefficient")
				return (int)WorksheetSolveFor.VNotchWeirRoughness;
			if (Enum.IsDefined(typeof(WorksheetSolveFor), propertyName))
				return (int)Enum.Parse(typeof(WorksheetSolveFor), propertyName);
			return -1;
		}

		public IReportEditorModelEx GetRatingTableReportEditorModel(RatingTableElementEditorModelBase ratingTableElementEditorModel)
		{
			return new FlowMasterRatingTableReportEditorModel(this, ratingTableElementEditorModel);
		}

		public FlowMasterCrossSectionReportEditorModel GetCrossSectionReportEditorModel(System.Drawing.Image crossSectionImage)
		{
			return new FlowMasterCrossSectionReportEditorModel(this, crossSectionImage, "fmCrossSection");
		}

		public FlowMasterCrossSectionReportEditorModel GetGVFProfileReportEditorModel(System.Drawing.Image profileImage)
		{
			return new FlowMasterCrossSectionReportEditorModel(this, profileImage, "fmProfile");
		}

		public IReportEditorModelEx GetGVFProfileChartReportEditorModel(GVFProfileChartEditorModel chartEditorModel)
		{
			return new FlowMasterTableReportEditorModel(this, chartEditorModel, "fmGVFProfilePoints");
		}

		#endregion

		#region ITableEditorModel

		public bool SupportsSorting { get { return false; } }
		public bool SupportsColumnReordering { get { return false; } }
		public bool SupportsRowReordering { get { return false; } }
		public bool SupportsRowHeightResizing { get { return false; } }
		public bool SupportsColumnLabelEditing { get { return false; } }
		public bool SupportsColumnWidthResizing { get { return true; } }

		public IList ColumnDefinitions
		{
			get
			{
				if (m_columnDefinitions == null)
				{
					m_columnDefinitions = new ArrayList();
					foreach (IFieldDefinition fieldDefinition in FieldDefinitions)
					{
						m_columnDefinitions.Add(new ColumnDefinition(fieldDefinition, 12));
					}
				}
				return m_columnDefinitions;
			}
		}

		public string GetRowLabelAt(int aindex)
		{
			return Manager.Element(ElementIdAt(aindex)).Label;
		}

		#endregion

		#region Field definitions

		protected override void InitializeFieldDefinitions()
		{
			Hashtable fieldsByName = new Hashtable();
			foreach (IField field in Manager.SupportedFields())
			{
				if (fieldsByName.ContainsKey(field.Name) || field.Name == "RatingCurveSetup" || field.Name == "RatingTableSetup")
					continue;
				fieldsByName[field.Name] = field;
				IFieldDefinition fieldDefinition = NewFieldDefinition(field, field.Name);
				if (fieldDefinition != null)
					FieldDefinitions.Add(fieldDefinition);
			}
			if (!fieldsByName.ContainsKey("Label"))
				FieldDefinitions.Add(FieldDefinitionFactory.NewLabelFieldDefinition(this, Manager));
			if (!fieldsByName.ContainsKey("Notes"))
			{
				IField notes = Manager.ModelingElementField("Notes");
				FieldDefinitions.Add(new DomainFieldDefinition(this, notes, notes.Name, string.Empty));
			}
			for (int i = 0; i < s_gvfFields.GetLength(0); i++)
			{
				IField field = (IField)fieldsByName[s_gvfFields[i, 1]];
				if (field != null)
					FieldDefinitions.Add(NewFieldDefinition(field, s_gvfFields[i, 0]));
			}
			IFieldDefinition roughness = FieldDefinitionNamed("RoughnessCoefficient");
			if (roughness != null)
				roughness.ExtraEditCommands.Add(new CommandItem(TextManager.Current["ellipsis"], new SimpleCommand(new CommandDelegate(SelectRoughnessFromLibrary))));
		}

		/// <summary>
		/// A choice for an enumerated field, a unitized definition for a number, a plain one for
		/// text, labelled with the field's text; the worksheet's unknown is offered among the
		/// type's own SolveForChoices.
		/// </summary>
		protected virtual IFieldDefinition NewFieldDefinition(IField field, string name)
		{
			FieldDefinitionBase fieldDefinition = (FieldDefinitionBase)NewUnlabeledFieldDefinition(field, name);
			string key = field.Name == "WorksheetSolveFor" ? "fmSolveFor" : field.Name == "SelectedFrictionMethod" ? "fmFrictionMethod"
				: RatingFieldID(field.Name) >= 0 ? EnumStringReference.Instance.GetReference((WorksheetSolveFor)RatingFieldID(field.Name)) : string.Empty;
			if (key.Length == 0)
				key = "fm" + field.Name;
			if (key.Length > 0 && fieldDefinition != null && TextManager.Current[key] != key)
				fieldDefinition.Label = TextManager.Current[key];
			return fieldDefinition;
		}

		private IFieldDefinition NewUnlabeledFieldDefinition(IField field, string name)
		{
			if (field.FieldDataType == FieldDataType.Collection)
				return new CollectionDomainFieldDefinition(name, typeof(WorksheetCollectionTableEditorModel), this, NumericPresentationManager, field, name);
			object defaultValue = field is IEditField ? ((IEditField)field).DefaultValue : null;
			if (s_enumeratedFields.ContainsKey(field.Name))
			{
				ChoiceDomainFieldDefinition choice = new ChoiceDomainFieldDefinition(this, field, name, defaultValue);
				choice.ChoicesDelegate = new ChoicesDelegate(EnumeratedChoices);
				choice.ChoiceDisplayMember = "Key";
				choice.ChoiceValueMember = "Value";
				choice.PickOnly = true;
				return choice;
			}
			if (field.FieldDataType == FieldDataType.Real && field is IDomainField)
			{
				return new UnitizedDomainFieldDefinition(this, (IDomainField)field, name, defaultValue, FormatterFor(field));
			}
			return new DomainFieldDefinition(this, field, name, defaultValue);
		}

		/// <summary>
		/// The values a worksheet type may solve for; the first is its default.
		/// </summary>
		protected virtual WorksheetSolveFor[] SolveForChoices
		{
			get { return new WorksheetSolveFor[] { WorksheetSolveFor.Discharge }; }
		}

		/// <summary>
		/// The friction methods a worksheet type offers.
		/// </summary>
		protected virtual SelectedFrictionMethod[] FrictionMethodChoices
		{
			get
			{
				return new SelectedFrictionMethod[] { SelectedFrictionMethod.Mannings, SelectedFrictionMethod.Kutters, SelectedFrictionMethod.HazenWilliams,
					SelectedFrictionMethod.DarcyWeisbachColebrookWhite, SelectedFrictionMethod.DarcyWeisbachSwameeJain };
			}
		}

		private IList EnumeratedChoices(IFieldDefinition fieldDefinition, int position)
		{
			string fieldName = ((DomainFieldDefinition)fieldDefinition).GetAttribute().Name;
			IList values;
			if (fieldName == "WorksheetSolveFor")
				values = SolveForChoices;
			else if (fieldName == "SelectedFrictionMethod")
				values = FrictionMethodChoices;
			else
				values = Enum.GetValues((Type)s_enumeratedFields[fieldName]);

			ArrayList choices = new ArrayList(values.Count);
			foreach (object value in values)
			{
				string key = EnumStringReference.Instance.GetReference(fieldName, Convert.ToInt32(value));
				choices.Add(new DictionaryEntryEx(key.Length > 0 ? TextManager.Current[key] : value.ToString(), Convert.ToInt32(value), DictionaryEntryExStringType.Key));
			}
			return choices;
		}

		private NumericFormatter FormatterFor(IField field)
		{
			return FormatterFor(NumericPresentationManager, field.Name, ((IDomainField)field).FieldType.StorageUnit());
		}

		/// <summary>
		/// The formatter a number is shown with, from what its name says it is, else from its
		/// storage unit; also used for the columns of the rating tables.
		/// </summary>
		public static NumericFormatter FormatterFor(NumericPresentationManager npm, string name, UnitConversionManager.UnitIndex storageUnit)
		{
			StandardNumericFormatters formatter = StandardNumericFormatters.None;
			if (name == "RoughnessCoefficient")
				formatter = StandardNumericFormatters.Roughness_Mannings;
			else if (name == "Clogging" || name == "Efficiency" || name == "PercentFull")
				formatter = StandardNumericFormatters.Percent;
			else if (name.EndsWith("WeirCoefficient"))
				formatter = StandardNumericFormatters.WeirCoefficient;
			else if (name == "DischargeCoefficient")
				formatter = StandardNumericFormatters.Coefficient;
			else if (name == "NumberOfSteps")
				formatter = StandardNumericFormatters.Number;
			else
			{
				switch (storageUnit)
				{
					case UnitConversionManager.UnitIndex.Feet:
						formatter = name.IndexOf("Elevation") >= 0 ? StandardNumericFormatters.Elevation : StandardNumericFormatters.Length;
						break;
					case UnitConversionManager.UnitIndex.CubicFeetPerSecond:
						formatter = StandardNumericFormatters.Flow;
						break;
					case UnitConversionManager.UnitIndex.FootPerFoot:
						formatter = StandardNumericFormatters.Slope;
						break;
					case UnitConversionManager.UnitIndex.FootHorizontalPerFootVertical:
						formatter = StandardNumericFormatters.SideSlope;
						break;
					case UnitConversionManager.UnitIndex.VelocityFeetPerSecond:
						formatter = StandardNumericFormatters.Velocity;
						break;
					case UnitConversionManager.UnitIndex.SquareFeet:
						formatter = StandardNumericFormatters.Area;
						break;
					case UnitConversionManager.UnitIndex.SquareFeetPerSecond:
						formatter = StandardNumericFormatters.KinematicViscosity;
						break;
					case UnitConversionManager.UnitIndex.AngleDegrees:
						formatter = StandardNumericFormatters.Angle;
						break;
					case UnitConversionManager.UnitIndex.PoundsPerSquareInch:
						formatter = StandardNumericFormatters.Pressure;
						break;
					case UnitConversionManager.UnitIndex.PoundsPerCubicFoot:
						formatter = StandardNumericFormatters.SpecificWeight;
						break;
				}
			}
			return Formatter(npm, formatter);
		}

		/// <summary>
		/// The project's formatter of that name; a standard one is added to the project's formats
		/// where it has none yet.
		/// </summary>
		public static NumericFormatter Formatter(NumericPresentationManager npm, StandardNumericFormatters standardFormatter)
		{
			string formatterName = NumericFormatterLibrary.GetNumericFormatterName(standardFormatter);
			NumericFormatter formatter = npm[formatterName];
			if (formatter == null)
			{
				formatter = (NumericFormatter)typeof(StandardFormatters).GetMethod(standardFormatter.ToString(), Type.EmptyTypes).Invoke(null, null);
				npm.AddFormatter(formatter);
			}
			return formatter;
		}

		private static Hashtable NewEnumeratedFields()
		{
			Hashtable fields = new Hashtable();
			fields["WorksheetSolveFor"] = typeof(WorksheetSolveFor);
			fields["SelectedFrictionMethod"] = typeof(SelectedFrictionMethod);
			fields["SelectedGVFBackwater"] = typeof(GVFBackwater);
			fields["SelectedGVFMethod"] = typeof(GVFMethod);
			fields["SelectedOpenChannelWeightedRoughnessMethod"] = typeof(SelectedWeightedRoughnessMethod);
			fields["SelectedClosedChannelWeightedRoughnessMethod"] = typeof(SelectedWeightedRoughnessMethod);
			fields["GrateType"] = typeof(Syrofen.Hydraulics.InletElements.GrateType);
			fields["CurbThroatType"] = typeof(Syrofen.Hydraulics.InletElements.CurbThroatType);
			fields["GrateFlowOption"] = typeof(Syrofen.Hydraulics.InletElements.GrateFlowOption);
			fields["CombinationCalculationOption"] = typeof(Syrofen.Hydraulics.InletElements.CombinationCalculationOption);
			fields["CrestSurfaceType"] = typeof(Syrofen.Hydraulics.UniformFlowSections.CrestSurfaceType);
			return fields;
		}

		private void SelectRoughnessFromLibrary()
		{
			if (EngineeringLibrarySelector == null)
				return;
			EngineeringLibrarySelector.SelectFromLibrary((DomainFieldDefinition)FieldDefinitionNamed("RoughnessCoefficient"), CurrentElement.SelectedFrictionMethod,
				m_applicationModel, ((DomainApplicationModel)m_applicationModel).SupportElementEventChannel);
		}

		#endregion

		#region Events

		/// <summary>
		/// A value entered on a worksheet is stored at once, so the worksheet's views hear of the
		/// change and the form solves again.
		/// </summary>
		protected override void HandleValueSet(FieldDefinitionBase afielddefinitionbase)
		{
			base.HandleValueSet(afielddefinitionbase);
			if (m_committing || m_isReportTable)
				return;
			m_committing = true;
			try
			{
				Commit();
			}
			finally
			{
				m_committing = false;
			}
		}

		/// <summary>
		/// A refresh (a solve) names the current position, so views of the same worksheet redraw.
		/// </summary>
		protected override void HandleElementsChanged(object asender, DomainElementsChangedEventArgs e)
		{
			if (e.ElementChangeType == ElementChangeType.Refresh && e.Project == Project && e.ElementTypeID == ElementTypeID)
			{
				ArrayList indices = new ArrayList();
				indices.Add(Position);
				OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, indices));
				return;
			}
			base.HandleElementsChanged(asender, e);
		}

		#endregion
	}
}
