/*
 * Edits and reports extreme flow factor setups, each holding a collection of setup rows. The
 * constructor stores the parent form model, sets a ready flag and then builds the field
 * definitions itself, so the collection editor can receive that model. Building the definitions
 * also stores the extreme flow factor and unit sanitary load managers, and a non-null parent form
 * model, on the EffSetupCollectionTableEditorModel type. The report lists the element details
 * followed by the setup collection as a table.
 */
namespace Syrofen.StormSewer.EditorModel.Support.ExtremeFlowFactors
{
	using Syrofen.Domain;
	using Syrofen.Drawing.Control.EditorModel.Domain;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.Manager;
	using Syrofen.Framework.Support;
	using Syrofen.Framework.Windows.Forms.XtraReports.Support;
	using Syrofen.Framework.Windows.Forms.Reporting;
	using Syrofen.StormSewer.EditorModel.Collections.ExtremeFlowFactors;
	using Syrofen.Support.Support;
	using Syrofen.Support.Units;

	/// <summary>
	/// Abstract editor model for extreme flow factor setups. Field definitions are built once the
	/// constructor has stored the parent form UI model, which may be null for report-only use.
	/// </summary>
	public abstract class ExtremeFlowFactorSetupEditorModelBase : GraphicalSupportElementEditorModelBase, IReportEditorModelEx
	{
		public ExtremeFlowFactorSetupEditorModelBase(
			string astringName,
			IModelingElementManager manager,
			NumericPresentationManager npm,
			SupportElementEventChannel channel, 
			UndoManager undomanager,
			IApplicationModel aapplicationmodel,
			IParentFormUIModel parentFormUIModel)
			: base(astringName,
			(int)SupportElementType.ExtremeFlowSetupElementManager,
			manager,
			npm,
			channel,
			undomanager,
			aapplicationmodel)
		{
			// The model is stored before the flag is set, so InitializeFieldDefinitions sees it
			// when the flag lets it run.
			m_parentFormUIModel = parentFormUIModel;
			m_fieldDefinitionsReady = true;
			// Called explicitly once the parent form model is stored, because
			// InitializeFieldDefinitions returns early until then.
			InitializeFieldDefinitions();
		}

		public override IReportGenerator NewReportGenerator(int elementId)
		{
			// Unlike the extreme flow factor report, the details section here also lists
			// ElementID, and the collection table wraps.
			IReportGenerator generator = new XtraReportGenerator(Name, TextManager.Current["ReportTitle", TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(ElementTypeID)], ElementLabel], 0, elementId);

			IReportSection idSection = new XtraReportSection("ElementDetailsSection", TextManager.Current["ElementDetailsSection"], generator);
			idSection.FieldDefinitions.Add(FieldDefinitionNamed("ElementID"));
			idSection.FieldDefinitions.Add(FieldDefinitionNamed("Label"));
			idSection.FieldDefinitions.Add(FieldDefinitionNamed("Notes"));
			generator.ReportSections.Add(idSection);

			ICollectionFieldDefinition collectionDefinition = (ICollectionFieldDefinition)FieldDefinitionNamed("ExtremeFlowSetupCollection");
			ITableReportSection efsReportSection = new XtraReportCollectionSection(collectionDefinition.Name, collectionDefinition.Label, generator, collectionDefinition);
			efsReportSection.DisplayGroupHeader = true;
			efsReportSection.UseBorders = true;
			efsReportSection.UseColumnWidthInCharacters = true;
			efsReportSection.UseGroupHeader = true;
			efsReportSection.WrapTable = true;
			generator.ReportSections.Add(efsReportSection);

			return generator;
		}

		public override ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
		{
			// Returns an empty collection, so no results sections are added for setups.
			return new ReportSectionCollection();
		}

		public override bool AllowNew
		{
			get
			{
				return true;
			}
		}

		public override bool AllowEdit
		{
			get
			{
				return true;
			}
		}

		public override bool AllowRemove
		{
			get
			{
				return true;
			}
		}

		protected override string NextElementLabel()
		{
			return UntitledNameLibrary.NewElementLabel(TextManager.Current["ExtremeFlowFactorSetupElementManager"], Manager);
		}

		protected override void InitializeFieldDefinitions()
		{
			// Calls made before the constructor has stored the parent form model build nothing.
			if (!m_fieldDefinitionsReady)
			{
				return;
			}
			
			base.InitializeFieldDefinitions();
		
			IField field = ((ISupportElementManager)Manager).SupportElementField("ExtremeFlowSetupCollectionCount");
			// Collection count field, with a default of 0.
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));

			// These values are set on the type itself, so every EffSetupCollectionTableEditorModel
			// shares them and each new setup editor replaces them.
			EffSetupCollectionTableEditorModel.ExtremeFlowFactorManager = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.ExtremeFlowFactorElementManager);
			EffSetupCollectionTableEditorModel.UnitSanitaryLoadManager = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.UnitSanitaryLoadElementManager);

			// With a null model, as in report use, the previously stored shared value is left in
			// place.
			if (ParentFormUIModel != null)
				EffSetupCollectionTableEditorModel.ParentFormUIModel = ParentFormUIModel;
			
			// The collection field is wrapped together with the unit sanitary load manager before
			// the definition is built from it.
			field = new EffSetupCollectionField((IEditField)SupportElementField("ExtremeFlowSetupCollection"), EffSetupCollectionTableEditorModel.UnitSanitaryLoadManager);
			
			// The definition is named after the wrapped field and gets the field's default value
			// and event arguments built from the project's application model.
			FieldDefinitions.Add(new CollectionDomainFieldDefinition(
				field.Name,
				typeof(EffSetupCollectionTableEditorModel), 
				this,
				NumericPresentationManager,
				field,
				field.Name,
				((IEditField)field).DefaultValue,
				new CollectionEventArgs(Project.ProjectManager.ApplicationModel)));
		}

		protected override void InitializeNewElement(int id)
		{
			// Only the label is set, from the localized setup text, and the base implementation is
			// not called.
			IEditField field = EditableModelingElementField("Label");

			field.SetValue(id, UntitledNameLibrary.NewElementLabel(TextManager.Current["ExtremeFlowFactorSetup"], Manager));
		}

		Syrofen.Framework.Application.IParentFormUIModel m_parentFormUIModel;
		private bool m_fieldDefinitionsReady;
		/// <summary>
		/// Null when the model is built only for reports.
		/// </summary>
		protected IParentFormUIModel ParentFormUIModel
			 {
			 get {return m_parentFormUIModel; }
		 }
	}
}
