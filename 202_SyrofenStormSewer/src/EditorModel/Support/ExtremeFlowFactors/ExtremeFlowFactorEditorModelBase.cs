/*
 * Edits and reports extreme flow factor support elements, which hold either a table of values or a
 * set of equation coefficients. InitializeFieldDefinitions registers every field the editor, the
 * list view and the report look up by name, including two collection definitions over the same
 * table field. ImportFromLibrary adds an element, copies library data into it, commits it and
 * announces the new row. NewReportGenerator reads the element's data type and source type to
 * decide which sections and fields appear. IsBatchImport is shared state that lets a caller
 * importing many elements keep the current position from jumping to each new row.
 */
namespace Syrofen.StormSewer.EditorModel.Support.ExtremeFlowFactors
{
	using System;
	using System.Collections.Generic;
	using System.Collections;
	using System.Data;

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
	using Syrofen.StormSewer.Library;

	public abstract class ExtremeFlowFactorEditorModelBase : GraphicalSupportElementEditorModelBase, IReportEditorModelEx
	{
		public ExtremeFlowFactorEditorModelBase(
			string astringName,
			IModelingElementManager manager,
			NumericPresentationManager npm,
			SupportElementEventChannel channel,
			UndoManager undomanager,
			IApplicationModel aapplicationmodel,
			int id)
			: base(astringName,
			(int)SupportElementType.ExtremeFlowFactorElementManager,
			manager,
			npm,
			channel,
			undomanager,
			aapplicationmodel)
		{
			// Only a positive id moves the position to that element; zero or a negative id leaves
			// the position the base constructor set.
			if (id > 0)
                {
                Position = ElementIds.IndexOf(id);
            }
		}

        public void FullRefresh()
        {
            // A Sort change with an empty position list makes listeners refresh the whole view
            // rather than particular rows.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.Sort, new ArrayList()));
        }

		public override void ImportFromLibrary(IEngineeringReference aengineeringreference)
		{
			// The flag stays set while the element is created, synchronized and committed, and is
			// cleared before the position changes.
			IsSynchronizing = true;

			// AddNew returns the row position; the element id at that position is used to fetch
			// the domain element that receives the library data.
			int position = AddNew();
			int newElementId = ElementIdAt(position);
			ISupportElement supportElement = (ISupportElement)Manager.Element(newElementId);
			supportElement.SynchronizeFrom(aengineeringreference);

			// The current edit is ended after synchronizing, so the copied values are committed
			// before listeners hear of the new row, and a new edit is then begun.
			EndEdit();
			BeginEdit();

			// A one-item list holding the new row's position, so listeners treat only that row as
			// added.
			IList positions = new System.Collections.ArrayList(1);
			positions.Add(position);
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, positions));

			IsSynchronizing = false;

			// In a batch import the position is left alone.
			if (!IsBatchImport)
			{
				// Setting -1 first makes the second assignment a real change even when the
				// position already equals the new row, so selection handling runs again.
				Position = -1;
				Position = position;
			}
		}

		/// <summary>
		/// Names of the base-load and population table collection definitions; the report looks
		/// them up by these names.
		/// </summary>
		public static readonly string EffBaseLoadTable = "EffBaseLoadTable";
		public static readonly string EffPopulationTable = "EffPopulationTable";
		bool m_boolIsBatchImport;
		/// <summary>
		/// Set by the caller while importing several elements; when true, ImportFromLibrary does
		/// not move the position.
		/// </summary>
		public bool IsBatchImport
		{
			get
			{
				return m_boolIsBatchImport;
			}
			set
			{
				m_boolIsBatchImport = value;
			}
		}

		protected override string NextElementLabel()
		{
			// The label is built from the localized element-type text together with the manager's
			// existing elements.
			return UntitledNameLibrary.NewElementLabel(TextManager.Current["ExtremeFlowFactorElementManager"], Manager);
		}

		/// <summary>
		/// The base definitions are added first and the rest are appended; lines that index
		/// FieldDefinitions[Count - 1] configure the definition just added, so each one must follow
		/// its Add.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		
	{
            base.InitializeFieldDefinitions();

			IEditField selectionField;

			// Unit fields are pick-only lists that show each entry's Key and store its Value; the
			// lists come from GetFlowUnitList and GetPopUnitList.
			selectionField = AttributeNamed("ExtremeFlowFactor_FlowUnitID");
			FieldDefinitions.Add(
				new ChoiceDomainFieldDefinition(this, selectionField, selectionField.Name, selectionField.DefaultValue));
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetFlowUnitList);
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;

			selectionField = AttributeNamed("ExtremeFlowFactor_PopUnitID");
			FieldDefinitions.Add(
				new ChoiceDomainFieldDefinition(this, selectionField, selectionField.Name, selectionField.DefaultValue));
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetPopUnitList);
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;

			// The cutoff uses the flow formatter, looked up by the lower-cased enum name, so Flow
			// gives the key "flow".
			selectionField = AttributeNamed("ExtremeFlowFactor_CutOffValue");
			FieldDefinitions.Add(
				new UnitizedDomainFieldDefinition(this, selectionField, selectionField.Name, selectionField.DefaultValue,
				NumericPresentationManager[StandardNumericFormatters.Flow.ToString().ToLowerInvariant()]));
			
			// The data type field gets two definitions: one under its own name from the factory,
			// and an enumerated one named with a "2" suffix (EffDataType2) that carries the column
			// label used by the list view.
			selectionField = AttributeNamed("EffDataType");

			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(selectionField.Name, this, (selectionField as IEnumeratedField)));

			FieldDefinitions.Add(new EnumeratedChoiceDomainFieldDefinition(this, selectionField, selectionField.Name + "2", selectionField.DefaultValue,
				typeof(EffDataTypeEnum), "effdatatype"));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).Label = TextManager.Current["EfDataTableColumnLabel"];

			// Both collection definitions wrap the same EffTableCurve attribute and differ in
			// editor model type and in name, EffBaseLoadTable or EffPopulationTable.
			FieldDefinitions.Add(NewEffBaseLoadCollectionFieldDefinition());
			FieldDefinitions.Add(NewEffPopulationCollectionFieldDefinition());
				

			// Each equation coefficient is formatted with the formatter named by its own field
			// type.
			selectionField = AttributeNamed("EffEquationType_EffC1");
			FieldDefinitions.Add(
			  new UnitizedDomainFieldDefinition(this, selectionField, selectionField.Name, selectionField.DefaultValue, 
				  NumericPresentationManager[(selectionField as IDomainField).FieldType.NumericFormatterName]));

			selectionField = AttributeNamed("EffEquationType_EffC2");
			FieldDefinitions.Add(
			  new UnitizedDomainFieldDefinition(this, selectionField, selectionField.Name, selectionField.DefaultValue, 
				  NumericPresentationManager[(selectionField as IDomainField).FieldType.NumericFormatterName]));

			selectionField = AttributeNamed("EffEquationType_EffC3");
			FieldDefinitions.Add(
			  new UnitizedDomainFieldDefinition(this, selectionField, selectionField.Name, selectionField.DefaultValue, 
				  NumericPresentationManager[(selectionField as IDomainField).FieldType.NumericFormatterName]));

			selectionField = AttributeNamed("EffEquationType_EffE1");
			FieldDefinitions.Add(
			  new UnitizedDomainFieldDefinition(this, selectionField, selectionField.Name, selectionField.DefaultValue,
				  NumericPresentationManager[(selectionField as IDomainField).FieldType.NumericFormatterName]));

			selectionField = AttributeNamed("EffEquationType_EffE2");
			FieldDefinitions.Add(
			  new UnitizedDomainFieldDefinition(this, selectionField, selectionField.Name, selectionField.DefaultValue,
				  NumericPresentationManager[(selectionField as IDomainField).FieldType.NumericFormatterName]));

			selectionField = AttributeNamed("EffEquationType_EffM1");
			FieldDefinitions.Add(
			  new UnitizedDomainFieldDefinition(this, selectionField, selectionField.Name, selectionField.DefaultValue,
				  NumericPresentationManager[(selectionField as IDomainField).FieldType.NumericFormatterName]));

			selectionField = AttributeNamed("EffEquationType_EffM2");
			FieldDefinitions.Add(
			  new UnitizedDomainFieldDefinition(this, selectionField, selectionField.Name, selectionField.DefaultValue,
				  NumericPresentationManager[(selectionField as IDomainField).FieldType.NumericFormatterName]));

			// Source data type follows the same two-definition pattern as the data type, with
			// SourceDataType2 as the labelled one.
			selectionField = AttributeNamed("SourceDataType");
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(selectionField.Name, this, (selectionField as IEnumeratedField)));
			FieldDefinitions.Add(new EnumeratedChoiceDomainFieldDefinition(this, selectionField, selectionField.Name + "2", selectionField.DefaultValue, 
				typeof(EffSourceDataTypeEnum), "sourcedatatype"));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).Label = TextManager.Current["EffSourceTypeColumnLabel"];

			// A third collection definition over EffTableCurve, named after the field itself, plus
			// the table curve count field with a default of 0.
			FieldDefinitions.Add(NewEffTableCurveCollection());
			IField field = ((ISupportElementManager)Manager).SupportElementField("EffTableCurveCount");
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));
		}

		private IList GetFlowUnitList(IFieldDefinition afd, int aintPosition)
		{
			// The position argument is ignored, so every row gets the same sorted list of flow
			// units.
			return UnitLibrary.DimensionListToDictionary(Dimension.Flow.AvailableUnitsSorted);
		}

		private IList GetPopUnitList(IFieldDefinition fd, int id)
		{
			// Same as the flow list, for population units.
			return UnitLibrary.DimensionListToDictionary(Dimension.Population.AvailableUnitsSorted);
		}

		private CollectionDomainFieldDefinition NewEffBaseLoadCollectionFieldDefinition()
		{
			// Builds the base-load table collection, edited by
			// EffBaseLoadTableCollectionTableEditorModel.
			IEditField field = AttributeNamed("EffTableCurve");
			CollectionDomainFieldDefinition newCollection = new CollectionDomainFieldDefinition(
				"EffBaseLoadTableCollectionTableEditorModel",
				typeof(EffBaseLoadTableCollectionTableEditorModel),
				this,
				NumericPresentationManager,
				field,
				EffBaseLoadTable);

			return newCollection;
		}

		private CollectionDomainFieldDefinition NewEffPopulationCollectionFieldDefinition()
		{
			// Builds the population table collection, edited by
			// EffPopulationTableCollectionTableEditorModel.
			IEditField field = AttributeNamed("EffTableCurve");
			CollectionDomainFieldDefinition newCollection = new CollectionDomainFieldDefinition(
				"EffPopulationTableCollectionTableEditorModel",
				typeof(EffPopulationTableCollectionTableEditorModel),
				this,
				NumericPresentationManager,
				field,
				EffPopulationTable);

			return newCollection;
		}

		private CollectionDomainFieldDefinition NewEffTableCurveCollection()
		{
			IEditField field = AttributeNamed("EffTableCurve");
			// No name argument is passed here, so this definition is named after the field.
			CollectionDomainFieldDefinition newCollection = new CollectionDomainFieldDefinition(
				field.Name,
				typeof(EffPopulationTableCollectionTableEditorModel),
				this,
				NumericPresentationManager,
				field);

			return newCollection;
		}

		/// <summary>
		/// Sections are added in order: element details, then a details section and fields chosen
		/// by data type, then library status last. A data type other than the two handled cases
		/// adds no details section.
		/// </summary>
		public override IReportGenerator NewReportGenerator(int elementId)
		{
			IReportGenerator generator = new XtraReportGenerator(Name, TextManager.Current["ReportTitle", TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(ElementTypeID)], ElementLabel], 0, elementId);

			IReportSection idSection = new XtraReportSection("ElementDetailsSection", TextManager.Current["ElementDetailsSection"], generator);
			idSection.FieldDefinitions.Add(FieldDefinitionNamed("Label"));
			idSection.FieldDefinitions.Add(FieldDefinitionNamed("Notes"));
			generator.ReportSections.Add(idSection);

			IReportSection detailsSection = new XtraReportSection(Name, TextManager.Current[Name], generator);

			// Data type and source type are listed in the details section whichever data type
			// applies.
			IDomainFieldDefinition effDataType = (IDomainFieldDefinition)FieldDefinitionNamed("EffDataType");
			detailsSection.FieldDefinitions.Add(effDataType);

			IDomainFieldDefinition effSourceDataType = (IDomainFieldDefinition)FieldDefinitionNamed("SourceDataType");
			detailsSection.FieldDefinitions.Add(effSourceDataType);

			switch ((EffDataTypeEnum)effDataType.GetValue(elementId))
			{
				case EffDataTypeEnum.EffTableType:
					// For table data the details section holds only the two type fields and comes
					// before the table section.
					generator.ReportSections.Add(detailsSection);

					EffSourceDataTypeEnum effSourceDataTypeEnum =
						(EffSourceDataTypeEnum)effSourceDataType.GetValue(elementId);

					// The source type picks which named collection the table section shows; any
					// other source type adds no table section.
					switch (effSourceDataTypeEnum)
					{
						case EffSourceDataTypeEnum.BaseLoad:

							ITableReportSection effReportSectionBaseLoad = new XtraReportCollectionSection("EffTableCurve",
								TextManager.Current["EffTableCurve_BaseLoad"],
								generator,
								(ICollectionFieldDefinition)FieldDefinitionNamed(EffBaseLoadTable));

							// The table section uses a group header and borders, sizes columns in
							// characters, does not wrap, and does not start a new page.
							effReportSectionBaseLoad.AddPageBreak = false;
							effReportSectionBaseLoad.DisplayGroupHeader = true;
							effReportSectionBaseLoad.UseBorders = true;
							effReportSectionBaseLoad.UseColumnWidthInCharacters = true;
							effReportSectionBaseLoad.UseGroupHeader = true;
							effReportSectionBaseLoad.WrapTable = false;
							generator.ReportSections.Add(effReportSectionBaseLoad);

							break;

						case EffSourceDataTypeEnum.ContributingPopulation:

							ITableReportSection effReportSectionPopLoad = new XtraReportCollectionSection("EffTableCurve",
								TextManager.Current["EffTableCurve_ContributingPopulation"],
								generator,
								(ICollectionFieldDefinition)FieldDefinitionNamed(EffPopulationTable));

							effReportSectionPopLoad.AddPageBreak = false;
							effReportSectionPopLoad.DisplayGroupHeader = true;
							effReportSectionPopLoad.UseBorders = true;
							effReportSectionPopLoad.UseColumnWidthInCharacters = true;
							effReportSectionPopLoad.UseGroupHeader = true;
							effReportSectionPopLoad.WrapTable = false;
							generator.ReportSections.Add(effReportSectionPopLoad);

							break;
					}
					break;

				case EffDataTypeEnum.EffEquationType:
					// The flow unit appears only for base-load source; a population source lists
					// the cutoff and coefficients without it.
					if ((EffSourceDataTypeEnum)effSourceDataType.GetValue(elementId) == EffSourceDataTypeEnum.BaseLoad)
					{
						detailsSection.FieldDefinitions.Add(FieldDefinitionNamed("ExtremeFlowFactor_FlowUnitID"));	
					}

					detailsSection.FieldDefinitions.Add(FieldDefinitionNamed("ExtremeFlowFactor_CutOffValue"));	
					detailsSection.FieldDefinitions.Add(FieldDefinitionNamed("EffEquationType_EffC1"));
					detailsSection.FieldDefinitions.Add(FieldDefinitionNamed("EffEquationType_EffC2"));
					detailsSection.FieldDefinitions.Add(FieldDefinitionNamed("EffEquationType_EffC3"));
					detailsSection.FieldDefinitions.Add(FieldDefinitionNamed("EffEquationType_EffE1"));
					detailsSection.FieldDefinitions.Add(FieldDefinitionNamed("EffEquationType_EffE2"));
					detailsSection.FieldDefinitions.Add(FieldDefinitionNamed("EffEquationType_EffM1"));
					detailsSection.FieldDefinitions.Add(FieldDefinitionNamed("EffEquationType_EffM2"));
					
					// For equation data the details section is added after all its fields are in
					// place.
					generator.ReportSections.Add(detailsSection);

					break;
			}

			// Library status is read from SynchronizationDetails and shown for every data type.
			XtraReportCollectionSection librarySection = new XtraReportCollectionSection("LibraryStatusSection", TextManager.Current["LibraryStatusSection"], generator, SynchronizationDetails);
			((ITableReportSection)librarySection).DisplayGroupHeader = true;
			((ITableReportSection)librarySection).UseColumnWidthInCharacters = true;
			generator.ReportSections.Add(librarySection);

			return generator;
		}

		public override ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
		{
			// Always throws, so callers must not ask this model for results sections.
			throw new InvalidOperationException("No need to use this method in this context.");
		}
	}
}
