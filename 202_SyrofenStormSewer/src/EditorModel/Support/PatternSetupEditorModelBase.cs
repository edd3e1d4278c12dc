/*
 * Defines the editor model base for pattern setup elements, which hold a label, notes and a
 * collection of setup rows edited through PatternSetupCollectionTableEditorModel. The constructor
 * stores the parent form UI model and only then builds the collection field definition. That step
 * configures the table model type with the UI model and with the pattern and unit sanitary load
 * managers taken from the domain data set. New, edit and remove are all allowed.
 * NewReportGenerator prints the label, the notes and the setup collection table.
 */
using System.Reflection;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;

using Syrofen.Support.Support;
using Syrofen.StormSewer.EditorModel.Collections;
using Syrofen.Drawing.Control.EditorModel.Domain;


namespace Syrofen.StormSewer.EditorModel.Support
{
	public abstract class PatternSetupEditorModelBase : GraphicalSupportElementEditorModelBase
	{		
		/// <summary>
		/// Passed as the type ID to SupportElementManager to get the manager that the table model
		/// receives as PatternManager.
		/// </summary>
		private const int PatternElementTypeID = 50;

		private IParentFormUIModel m_parentFormUIModel;

		/// <summary>
		/// Passes the given name and the pattern setup element manager type to the base, then keeps
		/// the parent form UI model for the collection table.
		/// </summary>
		public PatternSetupEditorModelBase(string astringName
											, IModelingElementManager manager
											, Syrofen.Framework.Manager.NumericPresentationManager npm
											, SupportElementEventChannel          channel
											, UndoManager undomanager
											, IApplicationModel aapplicationmodel
											, IParentFormUIModel parentFormUIModel)
													: base(astringName
														, (int)SupportElementType.PatternSetupElementManager
														, manager
														, npm
														, channel
														, undomanager
														, aapplicationmodel)
		{
			// Must be assigned before InitializeFieldDefinitionsImpl, which reads it through
			// ParentFormUIModel.
			m_parentFormUIModel = parentFormUIModel;
			// The collection definition is added here, after the base constructor has run, rather
			// than in InitializeFieldDefinitions.
			InitializeFieldDefinitionsImpl();
		}

		#region Methods

		/// <summary>
		/// Pattern setups produce no results report sections; null is returned.
		/// </summary>
		public override ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
		{
			return null;
		}

		public override IReportGenerator NewReportGenerator(int elementId)
		{
			IReportGenerator generator = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportGenerator(
				this.Name, 
				TextManager.Current["ReportTitle", 
										TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(this.ElementTypeID)]
										, this.ElementLabel ], 
				(int)Syrofen.Framework.Support.Report.ReportType.Input, 
				elementId);

			Syrofen.Framework.Support.IReportSection elementDetailsSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportSection(
				"ElementDetailsSection", 
				TextManager.Current["ElementDetailsSection"], 
				generator);

			// Label and Notes must already be defined; the collection table below is fetched by
			// name and cast to CollectionDomainFieldDefinition, which is what
			// NewPatternSetupCollection creates.
			elementDetailsSection.FieldDefinitions.Add(this.FieldDefinitionNamed("Label"));
			elementDetailsSection.FieldDefinitions.Add(this.FieldDefinitionNamed("Notes"));

			generator.ReportSections.Add(elementDetailsSection);

			ITableReportSection roadwayStructureTable = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection(
				"PatternSetupCollection"
				, TextManager.Current["PatternSetupCollection"]
				, generator
				, (CollectionDomainFieldDefinition)this.FieldDefinitionNamed("PatternSetupCollection"));

			// Same table layout flags as the other support reports: no page break, group header,
			// borders, character widths, no wrapping.
			roadwayStructureTable.AddPageBreak = false;
			roadwayStructureTable.DisplayGroupHeader = true;
			roadwayStructureTable.UseBorders = true;
			roadwayStructureTable.UseColumnWidthInCharacters = true;
			roadwayStructureTable.UseGroupHeader = true;
			roadwayStructureTable.WrapTable = false;

			generator.ReportSections.Add(roadwayStructureTable);

			return generator;
		}

		#endregion

		#region Properties
		/// <summary>
		/// New, edit and remove are allowed unconditionally.
		/// </summary>
		public override bool AllowNew
		{
			get { return true; }
		}

		public override bool AllowEdit
		{
			get { return true; }
		}

		public override bool AllowRemove
		{
			get { return true; }
		}

		private IParentFormUIModel ParentFormUIModel
		{
			get { return m_parentFormUIModel; }
		}

		#endregion

			
		#region Overrides
		protected override string NextElementLabel()
		{
			// The localized PatternSetupElementManager text is looked up with this class's
			// assembly, and the untitled-name helper turns it into a label using the element
			// manager.
			return UntitledNameLibrary.NewElementLabel(TextManager.Current["PatternSetupElementManager"
											, Assembly.GetAssembly(typeof(PatternSetupEditorModelBase))]
											, this.Manager);
		}

		protected override void InitializeFieldDefinitions()
		{
			base.InitializeFieldDefinitions();
			// The read-only count definition is added only while a test unit is running; otherwise
			// this method adds nothing beyond the base definitions.
			if(TestUnitPermission.IsTestUnitRunning() == true)
			{
				IField field = ((ISupportElementManager)this.Manager).SupportElementField("PatternSetupCollectionCount");
				this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));
				((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;				
			}
		}

		#endregion Overrides

		#region Private Methods
		private void InitializeFieldDefinitionsImpl()
		{	
			// PatternSetupCollection field. PatternSetup is a multi-valued property field.
			this.FieldDefinitions.Add(this.NewPatternSetupCollection());
		}

		#region Create new field def for Collection
		private CollectionDomainFieldDefinition NewPatternSetupCollection()
		{
			// These are set on the table model type itself, not on an instance, so they must be
			// assigned before the collection definition that names the type. Every table model
			// created later sees the most recent values.
			PatternSetupCollectionTableEditorModel.PatternManager = this.Manager.DomainDataSet.SupportElementManager(PatternElementTypeID);
			PatternSetupCollectionTableEditorModel.ParentFormUIModel = this.ParentFormUIModel;
			PatternSetupCollectionTableEditorModel.UnitSanitaryLoadManager = this.Manager.DomainDataSet.SupportElementManager((int)SupportElementType.UnitSanitaryLoadElementManager);
			IEditField collectionfield = AttributeNamed("PatternSetupCollection");

			// Unlike the pattern curve definition, the last argument is not a default value but a
			// CollectionEventArgs carrying the application model to the collection table.
			CollectionDomainFieldDefinition ret = new CollectionDomainFieldDefinition(
				collectionfield.Name,  
				typeof(PatternSetupCollectionTableEditorModel), 
				this, 
				this.NumericPresentationManager,  
				collectionfield, 
				collectionfield.Name,
				new CollectionEventArgs(this.Project.ProjectManager.ApplicationModel));
			return ret;
		}
		#endregion  //Create new field def for Collection
		#endregion  //Private Methods
	}
}
