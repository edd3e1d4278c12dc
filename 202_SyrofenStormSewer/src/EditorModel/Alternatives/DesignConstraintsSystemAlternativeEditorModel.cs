/*
 * Backs the design-constraints page of a storm sewer system alternative. It builds one field
 * definition per system-record field, makes some of them read-only based on companion boolean
 * fields, commits certain edits as soon as they are set, and assembles a report from the same
 * definitions. InitializeFieldDefinitions must have run before NewReportGenerator,
 * SortCollectionAndStore or the read-only delegates are used, because all of them look definitions
 * up by name through FieldDefinitionNamed. Two guard flags are shared across the instance: one
 * stops element-change handling from re-entering itself, and the other stops a commit triggered by
 * a value change from starting a second commit. The inlet spread, depth and efficiency fields
 * exist only when the data set has catch basin elements, and the report's inlet section depends on
 * that.
 */
using System.Collections;

using DevExpress.XtraReports.UI;

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.StormSewer.EditorModel.Collections.Alternatives;
using Syrofen.StormSewer.Support;

namespace Syrofen.StormSewer.EditorModel.Alternatives
{
	///<summary>
	///Editor model for DesignConstraintsSystemAlternativeEditorModel defined in the ISME_EditorModelFoundations_Domain.table table.
	///</summary>
	public class DesignConstraintsSystemAlternativeEditorModel : StormSewerSystemAlternativeRecordEditorModelBase
	{
		#region Fields
		/// <summary>
		/// Set while HandleElementsChanged is running, so that the material notification it sends
		/// cannot cause a nested pass through the same handler.
		/// </summary>
		private bool m_boolIsRefreshing;
		/// <summary>
		/// Set during the Commit call in each ValueSet handler; a ValueSet raised while a commit is
		/// under way is ignored instead of starting another commit.
		/// </summary>
		private bool m_boolIsCommitting;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the DesignConstraintsSystemAlternativeEditorModel class.
		/// </summary>
		/// <param name="astringName">The name of the Title_DesignConstraints element model.</param>
		/// <param name="amanagerModeling">The DomainModelingDataSetManager associated with the Title_DesignConstraints element model.</param>
		/// <param name="anpm">The NumericPresentationManager associated with the Title_DesignConstraints element model.</param>
		/// <param name="achannel">The DomainElementEventChannel used for element changed communication.</param>
		/// <param name="aundomanager">The UndoManager used for undo/redo functionality.</param>
		/// <param name="aalternative">The DesignConstraintsSystemAlternativeEditorModel element model.</param>
		/// <param name="aapplicationmodel">The ApplicationModel of this application.</param>
		/// <param name="aintPosition">The 1 based Position of the Title_DesignConstraints element model.</param>
		public DesignConstraintsSystemAlternativeEditorModel(string astringName,
		                                                     IModelingElementManager amanagerModeling,
		                                                     NumericPresentationManager anpm,
		                                                     DomainElementEventChannel achannel,
		                                                     UndoManager aundomanager,
		                                                     IAlternative aalternative,
		                                                     IApplicationModel aapplicationmodel,
		                                                     int aintPosition)
			: base(astringName, amanagerModeling, anpm, achannel, aundomanager, aalternative, aapplicationmodel, aintPosition)
		{
		}
		#endregion

		#region Methods

		/// <summary>
		/// Builds a report for this element from the current field values. For each of the four
		/// constraint kinds (velocity, cover, slope, percent full), the integer value of its
		/// constraints-type choice field picks the section. A value of 0 gives a section with the
		/// two limit fields, 1 gives a table section bound to the matching table argument, and any
		/// other value adds nothing for that kind. A table argument is only read when its type is
		/// 1. Sections are added to ReportSections in the order they are built here.
		/// </summary>
		public IReportGenerator NewReportGenerator(string title, ITableEditorModel velocityConstraintsTable,
		                                                ITableEditorModel coverConstraintsTable,
		                                                ITableEditorModel slopeConstraintsTable,
		                                                ITableEditorModel partFullConstraintsTable)
		{

			// The scenario id is read from the scenario manager at call time, so the generator is
			// tied to whichever scenario is active when the report is requested.
			IReportGenerator aReportGenerator = new XtraReportGenerator(Name, 
			                                                            title, 
			                                                            Manager.DomainDataSet.ScenarioManager.ActiveScenarioID,
			                                                            ElementId);


			IBindingFieldDefinition velocityBindingFieldDefintion = BindingFieldDefinitionNamed("SystemVelocityConstraintsType");

		    // The cast assumes the choice field's Value is a boxed int. For example, a value of 1
		    // takes the velocity-versus-rise table branch, and the min/max velocity fields are
		    // then left out of the report.
		    switch ((int) velocityBindingFieldDefintion.Value)
			{
				case 0:

					IReportSection velocitySectionPipeLimits = new XtraReportSection("DefaultVelocityConstraints",
																					 TextManager.Current["DefaultVelocityConstraints"],
																					 aReportGenerator);

					velocitySectionPipeLimits.FieldDefinitions.Add(FieldDefinitionNamed("Design_SystemMinVelocity"));
					velocitySectionPipeLimits.FieldDefinitions.Add(FieldDefinitionNamed("Design_SystemMaxVelocity"));

					aReportGenerator.ReportSections.Add(velocitySectionPipeLimits);
					break;
				case 1:

					// The table sections for all four kinds use identical settings: no page break,
					// a displayed group header, borders, column widths measured in characters, and
					// table wrapping.
					ITableReportSection velocitySectionCollection = new XtraReportCollectionSection("SystemVelocityVersusRiseTable",
																						   TextManager.Current["SystemVelocityVersusRiseTable"],
																						   aReportGenerator,
																						   velocityConstraintsTable);

					velocitySectionCollection.AddPageBreak = false;
					velocitySectionCollection.DisplayGroupHeader = true;
					velocitySectionCollection.UseBorders = true;
					velocitySectionCollection.UseColumnWidthInCharacters = true;
					velocitySectionCollection.UseGroupHeader = true;
					velocitySectionCollection.WrapTable = true;
					aReportGenerator.ReportSections.Add(velocitySectionCollection);
					break;
			}

			IBindingFieldDefinition coverBindingFieldDefintion = BindingFieldDefinitionNamed("SystemCoverConstraintsType");

			// Same 0/1 selection as for velocity, driven by the cover constraints type and using
			// the cover table argument.
			switch ((int) coverBindingFieldDefintion.Value)
			{
				case 0:

					IReportSection coverSectionPipeLimits = new XtraReportSection("DefaultCoverConstraints",
																					 TextManager.Current["DefaultCoverConstraints"],
																					 aReportGenerator);

					coverSectionPipeLimits.FieldDefinitions.Add(FieldDefinitionNamed("Design_SystemMinCover"));
					coverSectionPipeLimits.FieldDefinitions.Add(FieldDefinitionNamed("Design_SystemMaxCover"));

					aReportGenerator.ReportSections.Add(coverSectionPipeLimits);
					break;
				case 1:

					ITableReportSection coverSectionCollection = new XtraReportCollectionSection("SystemCoverVersusRiseTable",
																						   TextManager.Current["SystemCoverVersusRiseTable"],
																						   aReportGenerator,
																						   coverConstraintsTable);

					coverSectionCollection.AddPageBreak = false;
					coverSectionCollection.DisplayGroupHeader = true;
					coverSectionCollection.UseBorders = true;
					coverSectionCollection.UseColumnWidthInCharacters = true;
					coverSectionCollection.UseGroupHeader = true;
					coverSectionCollection.WrapTable = true;
					aReportGenerator.ReportSections.Add(coverSectionCollection);
					break;
			}

			IBindingFieldDefinition slopeBindingFieldDefintion = BindingFieldDefinitionNamed("SystemSlopeConstraintType");

		    // Same 0/1 selection, driven by the slope constraint type and using the slope table
		    // argument.
		    switch ((int) slopeBindingFieldDefintion.Value)
			{
				case 0:

					IReportSection slopeSectionPipeLimits = new XtraReportSection("DefaultSlopeConstraints",
																					 TextManager.Current["DefaultSlopeConstraints"],
																					 aReportGenerator);

					slopeSectionPipeLimits.FieldDefinitions.Add(FieldDefinitionNamed("Design_SystemMinSlope"));
					slopeSectionPipeLimits.FieldDefinitions.Add(FieldDefinitionNamed("Design_SystemMaxSlope"));

					aReportGenerator.ReportSections.Add(slopeSectionPipeLimits);
					break;
				case 1:

					ITableReportSection slopeSectionCollection = new XtraReportCollectionSection("SystemSlopeVersusRiseTable",
																						   TextManager.Current["SystemSlopeVersusRiseTable"],
																						   aReportGenerator,
																						   slopeConstraintsTable);

					slopeSectionCollection.AddPageBreak = false;
					slopeSectionCollection.DisplayGroupHeader = true;
					slopeSectionCollection.UseBorders = true;
					slopeSectionCollection.UseColumnWidthInCharacters = true;
					slopeSectionCollection.UseGroupHeader = true;
					slopeSectionCollection.WrapTable = true;
					aReportGenerator.ReportSections.Add(slopeSectionCollection);
					break;
			}

			IBindingFieldDefinition partFullBindingFieldDefintion = BindingFieldDefinitionNamed("SystemPercentFullConstraintType");

		    // Same 0/1 selection, driven by the percent-full constraint type and using the
		    // part-full table argument.
		    switch ((int) partFullBindingFieldDefintion.Value)
			{
				case 0:

					IReportSection partFullSectionPipeLimits = new XtraReportSection("DefaultPartFullDesign",
																					 TextManager.Current["DefaultPartFullDesign"],
																					 aReportGenerator);

					// Both percent-full fields are reported even though the editor makes the
					// percentage read-only when part-full design is off; the report does not look
					// at that flag.
					partFullSectionPipeLimits.FieldDefinitions.Add(FieldDefinitionNamed("Design_SystemIsPartFullDesign"));
					partFullSectionPipeLimits.FieldDefinitions.Add(FieldDefinitionNamed("Design_SystemPercentageFull"));

					aReportGenerator.ReportSections.Add(partFullSectionPipeLimits);
					break;
				case 1:

					ITableReportSection partFullSectionCollection = new XtraReportCollectionSection("SystemPercentFullVersusRiseTable",
																						   TextManager.Current["SystemPercentFullVersusRiseTable"],
																						   aReportGenerator,
                                                                                           partFullConstraintsTable);

					partFullSectionCollection.AddPageBreak = false;
					partFullSectionCollection.DisplayGroupHeader = true;
					partFullSectionCollection.UseBorders = true;
					partFullSectionCollection.UseColumnWidthInCharacters = true;
					partFullSectionCollection.UseGroupHeader = true;
					partFullSectionCollection.WrapTable = true;
					aReportGenerator.ReportSections.Add(partFullSectionCollection);
					break;
			}
			// The extended design and gravity node sections are added every time, whatever the
			// four constraint types are.
			IReportSection designExtendedSection = new XtraReportSection("ExtendedDesign",
																					 TextManager.Current["ExtendedDesign"],
																					 aReportGenerator);

			designExtendedSection.FieldDefinitions.Add(FieldDefinitionNamed("Design_SystemAllowMultipleBarrels"));
			designExtendedSection.FieldDefinitions.Add(FieldDefinitionNamed("Design_SystemMaxBarrels"));
			designExtendedSection.FieldDefinitions.Add(FieldDefinitionNamed("Design_SystemLimitSectionSize"));
			designExtendedSection.FieldDefinitions.Add(FieldDefinitionNamed("Design_SystemMaxRise"));

			aReportGenerator.ReportSections.Add(designExtendedSection);


			IReportSection gravityNodeSection = new XtraReportSection("GravityNodeSection",
																					 TextManager.Current["GravityNodeSection"],
																					 aReportGenerator);

			gravityNodeSection.FieldDefinitions.Add(FieldDefinitionNamed("SystemPipeMatching"));
			gravityNodeSection.FieldDefinitions.Add(FieldDefinitionNamed("Design_SystemMatchlineOffset"));
			gravityNodeSection.FieldDefinitions.Add(FieldDefinitionNamed("Design_SystemAllowDropStructure"));
			aReportGenerator.ReportSections.Add(gravityNodeSection);

			// The inlet section is always created but only added when its field definitions exist.
			// InitializeFieldDefinitions defines them only for data sets with catch basin
			// elements, so the null check below drops the section otherwise.
			IReportSection inletSection = new XtraReportSection(@"InletSection",
																					 TextManager.Current["InletSection"],
																					 aReportGenerator);

			if (FieldDefinitionNamed("Design_SystemMaximumSpreadInSag") != null)
			{
				inletSection.FieldDefinitions.Add(FieldDefinitionNamed("Design_SystemMaximumSpreadInSag"));
				inletSection.FieldDefinitions.Add(FieldDefinitionNamed("Design_SystemMaximumDepthInSag"));
				inletSection.FieldDefinitions.Add(FieldDefinitionNamed("Design_SystemMinimumEfficiencyOnGrade"));
				aReportGenerator.ReportSections.Add(inletSection);
			}

			return aReportGenerator;
		}

		/// <summary>
		/// Sorts the rows of a collection-type system field and writes the sorted rows back for
		/// this element; fields of any other data type are ignored. The sorting is delegated to the
		/// table editor model held as the collection field definition's Value, which returns a list
		/// manager. The field is only overwritten when that result is non-null and holds at least
		/// one row, so a null or empty result leaves the stored value unchanged.
		/// </summary>
		public void SortCollectionAndStore(string fieldName, SortOrder sortOrder)
		{
			// The field is looked up on the alternative's system record rather than through the
			// field definitions, because its stored value is what gets replaced.
			IField field = Alternative.SystemRecordField(fieldName);

			if (field.FieldDataType == FieldDataType.Collection)
			{
				// The rows currently stored for this element, handed to the table editor model as
				// the input to sort.
				ICollectionFieldListManager fieldListManager = (ICollectionFieldListManager) field.GetValue(ElementId);

				// The definition registered under the same name must be a
				// CollectionDomainFieldDefinition, otherwise this cast throws
				// InvalidCastException.
				CollectionDomainFieldDefinition fieldDefinition = (CollectionDomainFieldDefinition) FieldDefinitionNamed(fieldName);

				SelectableCollectionElementTableEditorModelBase tableEditorModel = (SelectableCollectionElementTableEditorModelBase) fieldDefinition.Value;

				ICollectionFieldListManager sortedFieldManager = tableEditorModel.CommitSortedCollection(fieldListManager, sortOrder);

				if (sortedFieldManager != null)
				{
					if (sortedFieldManager.Count > 0)
					{
						((IEditField) field).SetValue(ElementId, sortedFieldManager);
					}
				}
			}
		}
		#endregion

		#region Field Definition Helpers
		/// <summary>
		/// Registers the field definitions for the alternative's system record; with no
		/// alternative, nothing is registered. Numeric values get a UnitizedDomainFieldDefinition,
		/// other plain values a DomainFieldDefinition, enumerated fields a choice definition from
		/// ChoiceFieldDefinitionFactory, and the four versus-rise tables a
		/// CollectionDomainFieldDefinition tied to their table editor model type.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			if (Alternative == null)
			{
				return;
			}

			IField field = null;

			// Velocity Constraints Section

			field = Alternative.SystemRecordField("Design_SystemMinVelocity");
			// The formatter is looked up by the field type's NumericFormatterName. The min/max
			// velocity, cover and slope pairs get no ValueSet handler, so, unlike the sizing and
			// restriction fields, they do not commit when set.
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
																	field,
																	field.Name,
																	((IEditField) field).DefaultValue,
																	NumericPresentationManager[((IDomainField) field).FieldType.NumericFormatterName]));

			field = Alternative.SystemRecordField("Design_SystemMaxVelocity");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
																	field,
																	field.Name,
																	((IEditField) field).DefaultValue,
																	NumericPresentationManager[((IDomainField) field).FieldType.NumericFormatterName]));

			// Cover Constraints Section

			field = Alternative.SystemRecordField("Design_SystemMinCover");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
																	field,
																	field.Name,
																	((IEditField) field).DefaultValue,
																	NumericPresentationManager[((IDomainField) field).FieldType.NumericFormatterName]));

			field = Alternative.SystemRecordField("Design_SystemMaxCover");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
																	field,
																	field.Name,
																	((IEditField) field).DefaultValue,
																	NumericPresentationManager[((IDomainField) field).FieldType.NumericFormatterName]));

			// Pipe Slopes Section

			field = Alternative.SystemRecordField("Design_SystemMinSlope");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
																	field,
																	field.Name,
																	((IEditField) field).DefaultValue,
																	NumericPresentationManager[((IDomainField) field).FieldType.NumericFormatterName]));

			field = Alternative.SystemRecordField("Design_SystemMaxSlope");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
																	field,
																	field.Name,
																	((IEditField) field).DefaultValue,
																	NumericPresentationManager[((IDomainField) field).FieldType.NumericFormatterName]));

			// Pipe Sizing Section
			field = Alternative.SystemRecordField("Design_SystemIsPartFullDesign");
			// Right after Add, FieldDefinitions[Count - 1] is the definition just added, so any
			// delegate or handler must be attached before the next Add; moving these lines would
			// wire up the wrong field. Setting this flag commits at once, as do the percentage,
			// barrel, section-size and rise fields below.
			FieldDefinitions.Add(new DomainFieldDefinition(this,
																	field,
																	field.Name,
																	((IEditField) field).DefaultValue));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += DesignConstraint_ValueSet;

			// Read-only while Design_SystemIsPartFullDesign is false, through
			// HandlePercentageFullReadOnly. The same delegate also governs the percent-full choice
			// and the percent-full table further down.
			field = Alternative.SystemRecordField("Design_SystemPercentageFull");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition( this,
																	field,
																	field.Name,
																	((IEditField) field).DefaultValue,
																	NumericPresentationManager[((IDomainField) field).FieldType.NumericFormatterName]));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandlePercentageFullReadOnly;
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += DesignConstraint_ValueSet;

			// Pipe Restrictions Section

			field = Alternative.SystemRecordField("Design_SystemAllowMultipleBarrels");
			FieldDefinitions.Add(new DomainFieldDefinition(this,
																	field,
																	field.Name,
																	((IEditField) field).DefaultValue));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += DesignConstraint_ValueSet;

			// Read-only unless Design_SystemAllowMultipleBarrels is true for the element.
			field = Alternative.SystemRecordField("Design_SystemMaxBarrels");
			FieldDefinitions.Add(new DomainFieldDefinition(this,
																	field,
																	field.Name,
																	((IEditField) field).DefaultValue));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandleMaxBarrelsReadOnly;
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += DesignConstraint_ValueSet;


			field = Alternative.SystemRecordField("Design_SystemLimitSectionSize");
			FieldDefinitions.Add(new DomainFieldDefinition(this,
																	field,
																	field.Name,
																	((IEditField) field).DefaultValue));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += DesignConstraint_ValueSet;

			// Read-only unless Design_SystemLimitSectionSize is true for the element.
			field = Alternative.SystemRecordField("Design_SystemMaxRise");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition( this,
																	field,
																	field.Name,
																	((IEditField) field).DefaultValue,
																	NumericPresentationManager[((IDomainField) field).FieldType.NumericFormatterName]));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandleMaxRiseReadOnly;
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += DesignConstraint_ValueSet;

			// Velocity Constraints Section

			field = Alternative.SystemRecordField("SystemVelocityConstraintsType");
			// The constraints-type choice fields registered in this block supply the values
			// NewReportGenerator switches on.
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name,this, (IEnumeratedField) field));



			// Cover Constraints Section

			field = Alternative.SystemRecordField("SystemCoverConstraintsType");
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name,this, (IEnumeratedField) field));

			// Design_SystemUseVariableCover and SystemMeasureCoverType have no read-only rule or
			// commit handler, and no report section lists them.
			field = Alternative.SystemRecordField("Design_SystemUseVariableCover");
			FieldDefinitions.Add(new DomainFieldDefinition(this,
																field,
																field.Name,
																((IEditField) field).DefaultValue));

			field = Alternative.SystemRecordField("SystemMeasureCoverType");
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name,this, (IEnumeratedField) field));

			// Pipe Slopes Section

			field = Alternative.SystemRecordField("SystemSlopeConstraintType");
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name,this, (IEnumeratedField) field));

			// Sizing Constraints Section

			field = Alternative.SystemRecordField("SystemPercentFullConstraintType");
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name,this, (IEnumeratedField) field));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandlePercentageFullReadOnly;

			// SortCollectionAndStore casts each collection definition's Value to
			// SelectableCollectionElementTableEditorModelBase, so sorting these tables depends on
			// the editor model types given here deriving from it.
			field = Alternative.SystemRecordField("SystemPercentFullVersusRiseTable");

			FieldDefinitions.Add(new CollectionDomainFieldDefinition(field.Name,
																	 typeof(SystemPercentFullVersusRiseTableEditorModel),
																	 this,
																	 NumericPresentationManager,
																	 field,
																	 field.Name,
																	 ((IEditField) field).DefaultValue));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandlePercentageFullReadOnly;

			field = Alternative.SystemRecordField("SystemSlopeVersusRiseTable");

			FieldDefinitions.Add(new CollectionDomainFieldDefinition(field.Name,
																	typeof(SystemSlopeVersusRiseTableEditorModel),
																	this, NumericPresentationManager,
																	field,
																	field.Name,
																	((IEditField) field).DefaultValue));

			field = Alternative.SystemRecordField("SystemCoverVersusRiseTable");

			FieldDefinitions.Add(new CollectionDomainFieldDefinition(field.Name,
																	 typeof(SystemCoverVersusRiseTableEditorModel),
																	 this,
																	 NumericPresentationManager,
																	 field,
																	 field.Name,
																	 ((IEditField) field).DefaultValue));

			field = Alternative.SystemRecordField("SystemVelocityVersusRiseTable");

			FieldDefinitions.Add(new CollectionDomainFieldDefinition(field.Name,
					                                                 typeof(SystemVelocityVersusRiseTableEditorModel),
																	 this,
																	 NumericPresentationManager,
																	 field,
																	 field.Name,
																	 ((IEditField) field).DefaultValue));

			// Toggling tractive-stress design commits and then raises ItemsModified for this
			// model's Position, unlike the other committing fields, which only commit.
			field = Alternative.SystemRecordField("Design_SystemIncludeTractiveStressDesign");
			FieldDefinitions.Add(new DomainFieldDefinition(this,
																	field,
																	field.Name,
																	((IEditField) field).DefaultValue));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += IncludeTractiveStress_ValueSet;

			// Read-only while the include flag above is false; editing it also commits and raises
			// ItemsModified, through TracetiveStress_ValueSet.
			field = Alternative.SystemRecordField("Design_SystemTractiveStressDesignMinimum");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
																	field,
																	field.Name,
																	((IEditField) field).DefaultValue,
																	NumericPresentationManager[((IDomainField) field).FieldType.NumericFormatterName]));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = TractiveStressReadOnly;
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += TracetiveStress_ValueSet;

			// A display-only row backed by a NullField rather than a system-record field; its
			// caption comes from TextManager, and the definition is given the application model.
			FieldDefinitions.Add(new ActiveTerrainModelLabelFieldDefinition(ApplicationModel, this, new NullField(@"ActiveTerrainModelLabel", TextManager.Current["TerrainModelUsedInDesign"]), "ActiveTerrainModelLabel", null));

			field = Alternative.SystemRecordField("Design_SystemMatchlineOffset");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
																	field,
																	field.Name,
																	((IEditField) field).DefaultValue,
																	NumericPresentationManager[((IDomainField) field).FieldType.NumericFormatterName]));

			field = Alternative.SystemRecordField("Design_SystemAllowDropStructure");
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((IEditField) field).DefaultValue));

			field = Alternative.SystemRecordField("SystemPipeMatching");
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name,this, (IEnumeratedField) field));

			// These drop-structure depth settings are not in the report, whose gravity node
			// section lists only pipe matching, matchline offset and allow-drop-structure.
			field = Alternative.SystemRecordField("Design_SystemUseDropStructureToMinimizeCover");
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));

			field = Alternative.SystemRecordField("Design_SystemMinimumDropDepth");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
																	field,
																	field.Name,
																	((IEditField)field).DefaultValue,
																	NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

			// The inlet fields are registered only when the data set type includes the catch basin
			// element type; NewReportGenerator checks for Design_SystemMaximumSpreadInSag to
			// decide whether to report them.
			if( Manager.DomainDataSet.DomainDataSetType().DomainElementTypeExists((int)DomainElementType.CatchBasinElementManager) )
			{
				field = Alternative.SystemRecordField("Design_SystemMaximumSpreadInSag");
				FieldDefinitions.Add(new UnitizedDomainFieldDefinition( this,
																		field,
																		field.Name,
																		((IEditField) field).DefaultValue,
																		NumericPresentationManager[((IDomainField) field).FieldType.NumericFormatterName]));

				field = Alternative.SystemRecordField("Design_SystemMaximumDepthInSag");
				FieldDefinitions.Add(new UnitizedDomainFieldDefinition( this,
																		field,
																		field.Name,
																		((IEditField) field).DefaultValue,
																		NumericPresentationManager[((IDomainField) field).FieldType.NumericFormatterName]));

				field = Alternative.SystemRecordField("Design_SystemMinimumEfficiencyOnGrade");
				FieldDefinitions.Add(new UnitizedDomainFieldDefinition( this,
																		field,
																		field.Name,
																		((IEditField) field).DefaultValue,
																		NumericPresentationManager[((IDomainField) field).FieldType.NumericFormatterName]));
			}
		}

		/// <summary>
		/// Read-only delegate that returns true (read-only) when part-full design is off for
		/// element id, and false when it is on. The flag value is unboxed to bool, so it must hold
		/// a bool. For example, part-full off gives true, which locks the percentage, the
		/// percent-full choice and its table.
		/// </summary>
		private bool HandlePercentageFullReadOnly(IFieldDefinition fd, int id)
		{
			IDomainFieldDefinition designIsPartFullDefinition = (IDomainFieldDefinition) FieldDefinitionNamed("Design_SystemIsPartFullDesign");
			if ((bool)designIsPartFullDefinition.GetValue(id)) return false; else return true;
		}

		/// <summary>
		/// Same pattern for the maximum barrel count: it is editable only while multiple barrels
		/// are allowed for the element.
		/// </summary>
		private bool HandleMaxBarrelsReadOnly(IFieldDefinition fd, int id)
		{
			IDomainFieldDefinition allowMultipleBarrelsDefinition = (IDomainFieldDefinition) FieldDefinitionNamed("Design_SystemAllowMultipleBarrels");
			if ((bool)allowMultipleBarrelsDefinition.GetValue(id)) return false; else return true;
		}

		/// <summary>
		/// Same pattern for the maximum rise: it is editable only while section size limiting is on
		/// for the element.
		/// </summary>
		private bool HandleMaxRiseReadOnly(IFieldDefinition fd, int id)
		{
			IDomainFieldDefinition limitSectionSizeDefinition = (IDomainFieldDefinition) FieldDefinitionNamed("Design_SystemLimitSectionSize");
			if ((bool)limitSectionSizeDefinition.GetValue(id)) return false; else return true;
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Runs the base handling and then reports every Material element as modified, passing a
		/// new, empty HmIDCollection, all under the refreshing guard. If that notification leads
		/// back here, the nested call sees the flag set and does nothing. The finally block clears
		/// the flag even if the base handler or the notification throws.
		/// </summary>
		protected override void HandleElementsChanged(object asender, DomainElementsChangedEventArgs e)
		{
			if (!m_boolIsRefreshing)
			{
				m_boolIsRefreshing = true;
				try
				{
					base.HandleElementsChanged(asender, e);
					DomainElementEventChannel.NotifyElementsModified((int)DomainElementType.Material, Manager.DomainDataSet.DomainElementManager((int)DomainElementType.Material).ElementIDs(), new HmIDCollection(), Project);
				}
				finally
				{
					m_boolIsRefreshing = false;
				}
			}
		}

		/// <summary>
		/// Commits the editor model whenever one of the wired design-constraint values is set. The
		/// committing flag turns a ValueSet raised from inside Commit into a no-op, and finally
		/// resets the flag so that a commit that throws does not block later ones.
		/// </summary>
		private void DesignConstraint_ValueSet(object sender, System.EventArgs e)
		{
			if (!m_boolIsCommitting)
			{
				m_boolIsCommitting = true;
				try
				{
					Commit();
				}
				finally
				{
					m_boolIsCommitting = false;
				}
			}
		}

		/// <summary>
		/// Commits, then raises ItemsModified for this model's Position so listeners refresh that
		/// row. Both steps run inside the guard, so a ValueSet fired during either one is ignored.
		/// </summary>
		private void IncludeTractiveStress_ValueSet(object sender, System.EventArgs e)
		{
			if (!m_boolIsCommitting)
			{
				m_boolIsCommitting = true;
				try
				{
					Commit();
					OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList(new[] { Position })));
				}
				finally
				{
					m_boolIsCommitting = false;
				}
			}
		}

		/// <summary>
		/// Performs the same commit and ItemsModified notification as
		/// IncludeTractiveStress_ValueSet, for edits to the tractive stress minimum.
		/// </summary>
		private void TracetiveStress_ValueSet(object sender, System.EventArgs e)
		{
			if (!m_boolIsCommitting)
			{
				m_boolIsCommitting = true;
				try
				{
					Commit();
					OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList(new[] { Position })));
				}
				finally
				{
					m_boolIsCommitting = false;
				}
			}
		}

		/// <summary>
		/// Returns the negation of the include-tractive-stress flag for element id, so the minimum
		/// is read-only (true) exactly when tractive-stress design is off.
		/// </summary>
		private bool TractiveStressReadOnly(IFieldDefinition aifd, int id)
		{
			IDomainFieldDefinition tsfd = FieldDefinitionNamed("Design_SystemIncludeTractiveStressDesign") as IDomainFieldDefinition;

			return !((bool) tsfd.GetValue(id));
		}
		#endregion
	}
}
