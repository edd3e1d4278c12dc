/*
 * Builds the editor model behind the inlet support element form and its list view. It defines
 * every editable inlet field, picks which of them go into a report, and lays out the report
 * sections. The inlet's InletType value drives both ReportFieldDefinitions and NewReportGenerator,
 * so each inlet type gets its own block of fields. Identification fields, the design length
 * collection and library status are included whatever the type. InitializeFieldDefinitions
 * registers all fields regardless of type, and the throat angle is locked by a delegate tied to
 * the throat type choice. InletListViewEditorModel adds a label column sorted ascending, labelled
 * copies and a cached lookup of the current element's inlet type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.StormSewer.EditorModel.Collections;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;

namespace Syrofen.StormSewer.EditorModel
{	
	#region InletsFormEditorModel

	/// <summary>
	/// Form editor model for inlet support elements; it also serves as the base of
	/// InletListViewEditorModel, which reuses all of its field and report definitions.
	/// </summary>
	public class InletFormEditorModel : GraphicalSupportElementEditorModelBase, IReportEditorModelEx 
	{
        /// <summary>
        /// Backing store for IsBatchImport; it starts false and the shown code only stores and
        /// returns it.
        /// </summary>
        private bool m_boolIsBatchImport = false;
		/// <summary>
		/// Passes the model name and the InletElementManager support element type id to the base,
		/// so the base works against the inlet element manager.
		/// </summary>
		public InletFormEditorModel(IModelingElementManager amanager, NumericPresentationManager anpm, SupportElementEventChannel achannel, UndoManager aundomanager, Framework.Application.IApplicationModel aapplicationModel) 
			: base("InletFormEditorModel", (int)SupportElementType.InletElementManager, amanager, anpm, achannel, aundomanager, aapplicationModel)
		{
		}

	    /// <summary>
	    /// Rebuilds the element id list from the manager and drops the selection. The old list is
	    /// disposed first when it supports IDisposable, so its resources are released before the
	    /// reference is replaced.
	    /// </summary>
	    public void Reset()
	    {
			if (ElementIds is IDisposable)
			{
				((IDisposable)ElementIds).Dispose();
			}
	        // Ids are fetched anew from the manager, so elements added or removed since the last
	        // load are reflected.
	        ElementIds = Manager.ElementIDs();
	        // The selection was made against the previous id list, so it is cleared rather than
	        // carried over.
	        SelectedIds = null;
	    }

	    /// <summary>
	    /// Raises an ItemsReset change with an empty item list, which tells listeners to reload
	    /// everything instead of updating single items.
	    /// </summary>
	    public void FullRefresh()
	    {
	        OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
	    }

		/// <summary>
		/// Returns the flat, ordered list of field definitions used for reporting, chosen by the
		/// current inlet type. For Curb the list has 13 entries: 3 identification, 3 configuration,
		/// 6 curb fields and DesignLengthCollection. Combination has 16 because it gets both the
		/// curb and the grate blocks. GratingUK has 11: its 3 grating fields plus
		/// DesignLengthCollection and DesignGratingTypes. The blocks mirror the sections built by
		/// NewReportGenerator, except that DesignGratingTypes appears only here.
		/// </summary>
		public override IList ReportFieldDefinitions()
		{
			IList returnList = new ArrayList();
			// The type is read once through the binding field definition and cast, so the value
			// must convert to Hec22InletType. Every block below tests this one value.
			Hec22InletType type = (Hec22InletType)BindingFieldDefinitionNamed("InletType").Value;

			// Identification
			returnList.Add(FieldDefinitionNamed("ElementID"));
			returnList.Add(FieldDefinitionNamed("Label"));
			returnList.Add(FieldDefinitionNamed("Notes"));
			
			// Configuration
			returnList.Add(FieldDefinitionNamed("InletType"));
			returnList.Add(FieldDefinitionNamed("Inlet_StructureWidth"));
			returnList.Add(FieldDefinitionNamed("Inlet_StructureLength"));

			// Curb and Combination share the full curb opening block, including the throat type
			// and the throat angle.
			if(type == Hec22InletType.Curb  || type == Hec22InletType.Combination)
			{
                returnList.Add(FieldDefinitionNamed("InletType_CurbOpeningHeight"));
				returnList.Add(FieldDefinitionNamed("InletType_DefaultCurbOpeningLength"));
				returnList.Add(FieldDefinitionNamed("InletType_LocalDepression"));
				returnList.Add(FieldDefinitionNamed("InletType_DepressionWidth"));
				returnList.Add(FieldDefinitionNamed("CurbInletThroatType"));
				returnList.Add(FieldDefinitionNamed("InletType_ThroatAngle"));
			}

			// KerbUK reuses the curb opening length field between its two angle fields; it is the
			// same definition that the curb block uses.
			if(type == Hec22InletType.KerbUK)
			{
				returnList.Add(FieldDefinitionNamed("KerbUK_AngleAlpha"));
				returnList.Add(FieldDefinitionNamed("InletType_DefaultCurbOpeningLength"));
				returnList.Add(FieldDefinitionNamed("KerbUK_AngleBeta"));
			}

			// UK grating inlets list their own grating type and dimensions instead of the generic
			// grate fields.
			if(type == Hec22InletType.GratingUK)
			{
				returnList.Add(FieldDefinitionNamed("CatchBasinGratingType"));
				returnList.Add(FieldDefinitionNamed("GratingUKType_GratingWidth"));
				returnList.Add(FieldDefinitionNamed("GratingUKType_GratingLength"));
			}

			// Combination appears here as well as in the curb block, so a combination inlet
			// reports both its curb and its grate fields.
			if(type == Hec22InletType.Grate  || type == Hec22InletType.Ditch || type == Hec22InletType.Combination)
			{
				returnList.Add(FieldDefinitionNamed("GrateType"));
				returnList.Add(FieldDefinitionNamed("InletType_GrateWidth"));
				returnList.Add(FieldDefinitionNamed("InletType_DefaultGrateLength"));
			}

			if(type == Hec22InletType.Slot)
			{
				returnList.Add(FieldDefinitionNamed("SlotType_SlotWidth"));
				returnList.Add(FieldDefinitionNamed("SlotType_DefaultSlotLength"));
			}

			// Curve-based types contribute only their curve collection and no fixed dimensions.
			if(type == Hec22InletType.GenericInletType)
			{
				returnList.Add(FieldDefinitionNamed("InletInflowCaptureCurve"));
			}
            if (type == Hec22InletType.DepthCapturedFlowType)
            {
                returnList.Add(FieldDefinitionNamed("DepthCapturedFlowCurve"));
            }

			// The design length collection is added for every type, after any type-specific block.
			returnList.Add(FieldDefinitionNamed("DesignLengthCollection"));

			// GratingUK alone adds the design grating types collection, placed after the design
			// lengths.
			if(type == Hec22InletType.GratingUK)
			{
			    returnList.Add(FieldDefinitionNamed("DesignGratingTypes"));

			}

			return returnList;
		}

		/// <summary>
		/// Builds the printable report for one element as an ordered series of sections.
		/// Identification comes first, then the type-specific sections, then design lengths, then
		/// library status. The title is the localized ReportTitle text filled with the localized
		/// name of this support element type and the element label.
		/// </summary>
		public override IReportGenerator NewReportGenerator(int elementId)
		{			
			IReportGenerator reportGenerator = 
				new Framework.Windows.Forms.XtraReports.Support.XtraReportGenerator(Name, 
				                                                                     TextManager.Current["ReportTitle", 
				                                                                                         TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(ElementTypeID)],
				                                                                                         ElementLabel],
				                                                                     0,
				                                                                     elementId);

			// One variable is reused for each section in turn; each section is added to the
			// generator before the variable is reassigned.
			IReportSection reportSection = null;

			// Read the same way as in ReportFieldDefinitions, so both methods pick the same blocks
			// for a given inlet.
			Hec22InletType type = (Hec22InletType)BindingFieldDefinitionNamed("InletType").Value;

			#region Identification
			// The identification section always comes first and holds the three identification and
			// three configuration fields.
			reportSection = 
				new Framework.Windows.Forms.XtraReports.Support.XtraReportSection(Name, 
				                                                                   TextManager.Current["ElementDetailsSection"], 
				                                                                   reportGenerator);

			reportSection.FieldDefinitions.Add(FieldDefinitionNamed("ElementID"));
			reportSection.FieldDefinitions.Add(FieldDefinitionNamed("Label"));
			reportSection.FieldDefinitions.Add(FieldDefinitionNamed("Notes"));
			reportSection.FieldDefinitions.Add(FieldDefinitionNamed("InletType"));
			reportSection.FieldDefinitions.Add(FieldDefinitionNamed("Inlet_StructureWidth"));
			reportSection.FieldDefinitions.Add(FieldDefinitionNamed("Inlet_StructureLength"));

			reportGenerator.ReportSections.Add(reportSection);
			#endregion

			#region Curb Inlet
			if(type == Hec22InletType.Curb  || type == Hec22InletType.Combination)
			{

				// Each type-specific section takes its title from the Category of its first field,
				// so renaming a field's category renames the section.
				reportSection = 
					new Framework.Windows.Forms.XtraReports.Support.XtraReportSection(Name, 
					                                                                   FieldDefinitionNamed("InletType_CurbOpeningHeight").Category, 
					                                                                   reportGenerator);
				reportSection.FieldDefinitions.Add(FieldDefinitionNamed("InletType_CurbOpeningHeight"));
				reportSection.FieldDefinitions.Add(FieldDefinitionNamed("InletType_DefaultCurbOpeningLength"));
				reportSection.FieldDefinitions.Add(FieldDefinitionNamed("InletType_LocalDepression"));
				reportSection.FieldDefinitions.Add(FieldDefinitionNamed("InletType_DepressionWidth"));
			    reportSection.FieldDefinitions.Add(FieldDefinitionNamed("CurbInletThroatType"));
				reportSection.FieldDefinitions.Add(FieldDefinitionNamed("InletType_ThroatAngle"));

				reportGenerator.ReportSections.Add(reportSection);
			}
			#endregion
			#region UKKerb
			// KerbUK gets its own section even though it shares the curb opening length field with
			// the curb block.
			if(type == Hec22InletType.KerbUK)
			{

				reportSection = 
					new Framework.Windows.Forms.XtraReports.Support.XtraReportSection(Name, 
					                                                                   FieldDefinitionNamed("KerbUK_AngleAlpha").Category, 
					                                                                   reportGenerator);

				reportSection.FieldDefinitions.Add(FieldDefinitionNamed("KerbUK_AngleAlpha"));
				reportSection.FieldDefinitions.Add(FieldDefinitionNamed("InletType_DefaultCurbOpeningLength"));
				reportSection.FieldDefinitions.Add(FieldDefinitionNamed("KerbUK_AngleBeta"));

				reportGenerator.ReportSections.Add(reportSection);
			}
			#endregion
			#region UKGrating
			if(type == Hec22InletType.GratingUK)
			{
				reportSection = 
					new Framework.Windows.Forms.XtraReports.Support.XtraReportSection(Name, 
					                                                                   FieldDefinitionNamed("CatchBasinGratingType").Category, 
					                                                                   reportGenerator);
				
				reportSection.FieldDefinitions.Add(FieldDefinitionNamed("CatchBasinGratingType"));
				reportSection.FieldDefinitions.Add(FieldDefinitionNamed("GratingUKType_GratingWidth"));
				reportSection.FieldDefinitions.Add(FieldDefinitionNamed("GratingUKType_GratingLength"));
				
				reportGenerator.ReportSections.Add(reportSection);
			}
			#endregion

			#region Grate
			// Combination reaches this block too, so its report holds separate curb and grate
			// sections.
			if(type == Hec22InletType.Grate  || type == Hec22InletType.Ditch || type == Hec22InletType.Combination)
				{
					reportSection = 
						new Framework.Windows.Forms.XtraReports.Support.XtraReportSection(Name,    
					                                                                       FieldDefinitionNamed("GrateType").Category, 
					                                                                       reportGenerator);
					reportSection.FieldDefinitions.Add(FieldDefinitionNamed("GrateType"));
					reportSection.FieldDefinitions.Add(FieldDefinitionNamed("InletType_GrateWidth"));
					reportSection.FieldDefinitions.Add(FieldDefinitionNamed("InletType_DefaultGrateLength"));
		
					reportGenerator.ReportSections.Add(reportSection);
				}
			#endregion
			#region Slot
			if(type == Hec22InletType.Slot)
				{
					reportSection = 
						new Framework.Windows.Forms.XtraReports.Support.XtraReportSection(Name,    
					                                                                       FieldDefinitionNamed("SlotType_SlotWidth").Category, 
					                                                                       reportGenerator);
					reportSection.FieldDefinitions.Add(FieldDefinitionNamed("SlotType_SlotWidth"));
					reportSection.FieldDefinitions.Add(FieldDefinitionNamed("SlotType_DefaultSlotLength"));
		
					reportGenerator.ReportSections.Add(reportSection);
				}
			#endregion
			#region Generic
			// The curve is a collection field, so it is shown as a table section bound to that
			// collection definition. Column widths are counted in characters.
			if(type == Hec22InletType.GenericInletType)
				{
					reportSection = 
						new Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection(Name, 
					                                                                                 FieldDefinitionNamed("InletInflowCaptureCurve").Category, 
					                                                                                 reportGenerator,
					                                                                                 (ICollectionFieldDefinition)FieldDefinitionNamed("InletInflowCaptureCurve"));
                    ((ITableReportSection)reportSection).UseColumnWidthInCharacters = true;
		
				    reportGenerator.ReportSections.Add(reportSection);

				}
            #endregion
            #region Depth Captured Flow

            // Built the same way as the generic curve table, but bound to the depth versus
            // captured flow curve.
            if (type == Hec22InletType.DepthCapturedFlowType)
            {
                reportSection =
                    new Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection(Name,
                                                                                                 FieldDefinitionNamed("DepthCapturedFlowCurve").Category,
                                                                                                 reportGenerator,
                                                                                                 (ICollectionFieldDefinition) FieldDefinitionNamed("DepthCapturedFlowCurve"));
                ((ITableReportSection) reportSection).UseColumnWidthInCharacters = true;

                reportGenerator.ReportSections.Add(reportSection);
            }
            #endregion
            #region Default Design
            // The design length table is added for every inlet type, after the type-specific
            // sections.
            reportSection = 
				new Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection(Name, 
				                                                                             FieldDefinitionNamed("DesignLengthCollection").Category, 
				                                                                             reportGenerator,
				                                                                             (ICollectionFieldDefinition) FieldDefinitionNamed("DesignLengthCollection"));
            ((ITableReportSection) reportSection).UseColumnWidthInCharacters = true;

            reportGenerator.ReportSections.Add(reportSection);
		    #endregion

			#region Library Status
			// The library status table is bound to SynchronizationDetails rather than to a field
			// of this model, shows group headers, and is always the last section.
			Framework.Support.IReportSection librarySection = new Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection("LibraryStatusSection",
																												  TextManager.Current["LibraryStatusSection"], 
																												  reportGenerator,
																												  SynchronizationDetails);
			((ITableReportSection)librarySection).DisplayGroupHeader = true;
			((ITableReportSection)librarySection).UseColumnWidthInCharacters = true;
			reportGenerator.ReportSections.Add(librarySection);
			#endregion

			return reportGenerator;
		}

        /// <summary>
        /// Always returns an empty collection, so inlets add no per-element results section
        /// whatever ids are passed.
        /// </summary>
        public override ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
        {
            return new ReportSectionCollection();
        }

        /// <summary>
        /// Flag that callers can set or read; the shown code sets it nowhere.
        /// </summary>
        public bool IsBatchImport
		{
			get { return m_boolIsBatchImport; }
			set { m_boolIsBatchImport = value; }
		}

		/// <summary>
		/// Registers every inlet field definition regardless of inlet type, and the report methods
		/// later pick from these by name. Each name used by ReportFieldDefinitions and
		/// NewReportGenerator must be registered here, because those methods look fields up through
		/// FieldDefinitionNamed.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			IEditField field;
			// Identification
			IField elementIdField = ModelingElementField("ElementID");
			// ElementID comes from the plain modeling element field rather than an editable one,
			// and its definition gets 0 as the default value.
			FieldDefinitions.Add(new DomainFieldDefinition(this,
															elementIdField, 
															elementIdField.Name, 
															0)); 

			field = EditableModelingElementField("Label");
			FieldDefinitions.Add(new DomainFieldDefinition(this, 
															field, 
															field.Name, 
															field.DefaultValue));

			field = EditableModelingElementField("Notes");
			FieldDefinitions.Add(new DomainFieldDefinition(this, 
															field, 
															field.Name, 
															field.DefaultValue));

			//configuration
			field = EditableSupportElementField("InletType");
			// The inlet type is a choice field created from the enumerated field. Right after it
			// is added, it is the last entry in FieldDefinitions, and its choice list is then
			// taken from GetInletTypeChoices.
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name,
                                                                     this,
                                                                     (IEnumeratedField)field));
		    (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoicesDelegate = GetInletTypeChoices;

			field = EditableSupportElementField("Inlet_StructureLength");
			// Unitized definitions take their numeric formatter from the
			// NumericPresentationManager, keyed by the field type's NumericFormatterName. Units
			// and display precision therefore follow the field type, not this model.
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, 
																	field,  
																	field.Name, 
																	field.DefaultValue,
																	NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

			field = EditableSupportElementField("Inlet_StructureWidth");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, 
																	field, 
																	field.Name, 
																	field.DefaultValue,
																	NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

			field = EditableSupportElementField("InletType_CurbOpeningHeight");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, 
																	field, 
																	field.Name, 
																	field.DefaultValue,
																	NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

			field = EditableSupportElementField("InletType_DefaultCurbOpeningLength");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, 
																	field, 
																	field.Name, 
																	field.DefaultValue,
																	NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

			field = EditableSupportElementField("InletType_LocalDepression");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, 
																	field, 
																	field.Name, 
																	field.DefaultValue,
																	NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

			// Right after it is added, the throat angle definition gets HandleThroatAngleReadOnly
			// as its read-only delegate, so whether it is editable depends on the current throat
			// type of each element.
			field = EditableSupportElementField("InletType_ThroatAngle");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, 
																	field, 
																	field.Name, 
																	field.DefaultValue,
																	NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));
            (FieldDefinitions[FieldDefinitions.Count-1] as UnitizedDomainFieldDefinition).ReadOnlyDelegate = HandleThroatAngleReadOnly;

            field = EditableSupportElementField("InletType_DepressionWidth");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, 
																	field, 
																	field.Name, 
																	field.DefaultValue,
																	NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

			// The throat type choice keeps whatever choices the factory provides; no custom
			// choices delegate is set, unlike InletType.
			field = EditableSupportElementField("CurbInletThroatType");
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name,
                                                                     this,
                                                                     (IEnumeratedField)field));

			field = EditableSupportElementField("KerbUK_AngleAlpha");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, 
																	field, 
																	field.Name, 
																	field.DefaultValue,
																	NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

			field = EditableSupportElementField("KerbUK_AngleBeta");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, 
																	field, 
																	field.Name, 
																	field.DefaultValue,
																	NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

			// Choice field for the UK grating type, shown only when the inlet type is GratingUK.
			field = EditableSupportElementField("CatchBasinGratingType");
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name,
                                                                     this,
                                                                     (IEnumeratedField)field));

			field = EditableSupportElementField("GratingUKType_GratingWidth");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, 
																	field, 
																	field.Name, 
																	field.DefaultValue,
																	NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));
			
			field = EditableSupportElementField("GratingUKType_GratingLength");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, 
																	field, 
																	field.Name, 
																	field.DefaultValue,
																	NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

			field = EditableSupportElementField("GrateType");
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name,
                                                                     this,
                                                                     (IEnumeratedField)field));

			field = EditableSupportElementField("InletType_DefaultGrateLength");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, 
																	field, 
																	field.Name, 
																	field.DefaultValue,
																	NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

			field = EditableSupportElementField("InletType_GrateWidth");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, 
																	field, 
																	field.Name, 
																	field.DefaultValue,
																	NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

			field = EditableSupportElementField("SlotType_DefaultSlotLength");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, 
																	field, 
																	field.Name, 
																	field.DefaultValue,
																	NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

			field = EditableSupportElementField("SlotType_SlotWidth");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, 
																	field, 
																	field.Name, 
																	field.DefaultValue,
																	NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

			// The four collection fields are appended last; each is built by a helper that names
			// the editor model type used for its table.
			FieldDefinitions.Add(NewInletInflowCaptureCollection());
			FieldDefinitions.Add(NewDepthCapturedFlowCollection());

			FieldDefinitions.Add(NewInletDesignLengthCollection());
			FieldDefinitions.Add(NewInletDesignGratingTypesCollection());
		}

		/// <summary>
		/// Wraps the editable inflow capture curve field in a collection definition. The definition
		/// receives the table editor model type, not an instance, together with this model and the
		/// numeric presentation manager.
		/// </summary>
		private CollectionDomainFieldDefinition NewInletInflowCaptureCollection()
		{
			IEditField field;
			field = EditableSupportElementField("InletInflowCaptureCurve");
			CollectionDomainFieldDefinition returnFieldDefinition =
				new CollectionDomainFieldDefinition(field.Name,
																			typeof(InletInflowCaptureCurveTableEditorModel), 
																			this, 
																			NumericPresentationManager,
																			field);
			return returnFieldDefinition;
		}

        /// <summary>
        /// Same construction as the curve collections, used for the design lengths that every inlet
        /// reports.
        /// </summary>
        private CollectionDomainFieldDefinition NewInletDesignLengthCollection()
        {
            IEditField field;
            field = EditableSupportElementField("DesignLengthCollection");
            CollectionDomainFieldDefinition returnFieldDefinition =
                new CollectionDomainFieldDefinition(field.Name,
                                                    typeof(InletDesignLengthCollectionEditorModel),
                                                    this,
                                                    NumericPresentationManager,
                                                    field);
            return returnFieldDefinition;
        }

        /// <summary>
        /// Collection for the design grating types, reported only for GratingUK inlets.
        /// </summary>
        private CollectionDomainFieldDefinition NewInletDesignGratingTypesCollection()
        {
            IEditField field;
            field = EditableSupportElementField("DesignGratingTypes");
            CollectionDomainFieldDefinition returnFieldDefinition =
                new CollectionDomainFieldDefinition(field.Name,
                                                    typeof(InletDesignGratingTypesCollectionEditorModel),
                                                    this,
                                                    NumericPresentationManager,
                                                    field);
            return returnFieldDefinition;
        }

        /// <summary>
        /// Collection for the depth versus captured flow curve, reported only for the
        /// DepthCapturedFlowType inlet type.
        /// </summary>
        private CollectionDomainFieldDefinition NewDepthCapturedFlowCollection()
        {
            IEditField field;
            field = EditableSupportElementField("DepthCapturedFlowCurve");
            CollectionDomainFieldDefinition returnFieldDefinition =
                new CollectionDomainFieldDefinition(field.Name,
                                                    typeof(DepthCapturedFlowCurveTableEditorModel),
                                                    this,
                                                    NumericPresentationManager,
                                                    field);
            return returnFieldDefinition;
        }

		/// <summary>
		/// Supplies the InletType choices for one element. When the stored value is not an int, for
		/// example null, an empty list is returned. Otherwise the nine inlet types follow in a
		/// fixed order. If the current value lies below Combination or above GratingUK in integer
		/// terms, a "none" entry holding that value is placed first, so the stored value still
		/// matches an entry in the list.
		/// </summary>
		protected virtual IList GetInletTypeChoices(IFieldDefinition fd, int id)
		{
			IList retList = new ArrayList();
			if(((IDomainFieldDefinition)fd).GetValue(id) is int)
			{
				int currentValue = (int)((IDomainFieldDefinition)fd).GetValue(id);
				// This is a range test on the integer values of Combination and GratingUK, so it
				// relies on how the enum members are numbered.
				if(currentValue<(int)Hec22InletType.Combination || currentValue>(int)Hec22InletType.GratingUK)
					retList.Add(new DictionaryEntryEx(TextManager.Current["propertyGridNone"], currentValue));
				retList.Add(new DictionaryEntryEx(TextManager.Current["inlettype_combination"], (int)Hec22InletType.Combination));
				retList.Add(new DictionaryEntryEx(TextManager.Current["inlettype_curb"], (int)Hec22InletType.Curb));
                retList.Add(new DictionaryEntryEx(TextManager.Current["inlettype_depthcapturedflowtypetype"], (int)Hec22InletType.DepthCapturedFlowType));
                retList.Add(new DictionaryEntryEx(TextManager.Current["inlettype_ditch"], (int)Hec22InletType.Ditch));
				retList.Add(new DictionaryEntryEx(TextManager.Current["inlettype_genericinlettypetype"], (int)Hec22InletType.GenericInletType));
				retList.Add(new DictionaryEntryEx(TextManager.Current["inlettype_grate"], (int)Hec22InletType.Grate));
				retList.Add(new DictionaryEntryEx(TextManager.Current["inlettype_slot"], (int)Hec22InletType.Slot));
                retList.Add(new DictionaryEntryEx(TextManager.Current["inlettype_kerbuk"], (int)Hec22InletType.KerbUK));
				retList.Add(new DictionaryEntryEx(TextManager.Current["inlettype_gratinguk"], (int)Hec22InletType.GratingUK));
			}
			return retList;
		}

        /// <summary>
        /// Read-only delegate for the throat angle, called with a field definition and an element
        /// id; true locks the cell. It reads the value of the sibling CurbInletThroatType
        /// definition for that id rather than using the passed definition.
        /// </summary>
        private bool HandleThroatAngleReadOnly(IFieldDefinition fd,
                                                 int id)
        {
            IDomainFieldDefinition cellfd =
                (IDomainFieldDefinition)FieldDefinitionNamed("CurbInletThroatType");
            // Throat angle is editable only while the throat type is Inclined. For every other
            // throat type it is read-only. The cast assumes CurbInletThroatType always holds an
            // int for this id.
            return !(((int)cellfd.GetValue(id) == (int)Syrofen.Domain.LibraryObjects.CurbInletThroatType.Inclined));
        }
	}

	#endregion InletsFormEditorModel

	/// <summary>
	/// List view variant of the inlet editor. It shows a single label column, sorts on it ascending
	/// and starts on the element whose id is passed in.
	/// </summary>
	public class InletListViewEditorModel : InletFormEditorModel
	{
		/// <summary>
		/// Cached InletType field, fetched from the manager on first use by CurrentInletType.
		/// </summary>
		private IField m_inletTypeField = null;

		public InletListViewEditorModel(int id, IModelingElementManager elementManager, NumericPresentationManager npm,
			SupportElementEventChannel channel, UndoManager undoManager,IApplicationModel applicationModel)
			: base(elementManager, npm, channel, undoManager, applicationModel)
		{
			// Columns must exist before the sort context reads ColumnDefinitions[0], which is the
			// Label column.
			InitializeColumnDefinitions();
			TableEditorSortContext sc = new TableEditorSortContext(ColumnDefinitions[0] as ColumnDefinition, SortOrder.Ascending);
			SortContext = new TableEditorSortContext[] { sc };
			ApplySortFilter();

			// Set last, after the sort has been applied, from the id given to the constructor.
			Position = InitializePositionFromID(id);
		}

		/// <summary>
		/// Copies an element and gives the copy a label made from the localized CopyOf text and the
		/// original label. IsCopying is true during base.Copy, so NextElementLabel returns an empty
		/// string instead of generating a new untitled label. The original label is read before
		/// copying. The value returned by base.Copy is resolved to an element id through
		/// ElementIdAt, and that same value is sent in the ItemsAdded event and returned.
		/// </summary>
		public override int Copy(int aintOriginalId)
		{
			IsCopying = true;
			IEditField lblfield = EditableModelingElementField("Label");
			IDomainFieldDefinition lbltitlefd =
				(IDomainFieldDefinition)FieldDefinitionNamed("Label");
			string label = (string)lblfield.GetValue(aintOriginalId);
			int copyid = base.Copy(aintOriginalId);
			// The label is set both through the field definition and directly on the editable
			// field, so the model and the stored element carry the same text.
			lbltitlefd.SetValue(ElementIdAt(copyid), TextManager.Current["CopyOf", label]);
			lblfield.SetValue(ElementIdAt(copyid), TextManager.Current["CopyOf", label]);
			IsCopying = false;
			IList itemList = new ArrayList(1);
			itemList.Add(copyid);
			// The added event flags check, image, label and field changes together, so listeners
			// redraw every aspect of the new row.
			OnItemsChanged(new ListViewItemsChangedEventArgs(ItemChangeType.ItemsAdded, itemList, ListViewItemAttributeChangeType.CheckChanged | ListViewItemAttributeChangeType.ImageChanged | ListViewItemAttributeChangeType.LabelChanged | ListViewItemAttributeChangeType.FieldsChanged));
			return copyid;
		}

		/// <summary>
		/// Editing is allowed for every row without any condition.
		/// </summary>
		public override bool AllowEdit
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Returns the inlet type of the current element. When there is no current element
		/// (ElementId of 0 or less), it returns GenericInletType without touching the manager.
		/// </summary>
		public Hec22InletType CurrentInletType
		{
			get
			{
				if (ElementId > 0)
				{
					// The field is looked up once through the support element manager and reused
					// on later calls.
					if (m_inletTypeField == null)
						m_inletTypeField = ((ISupportElementManager)Manager).SupportElementField("InletType");
					return (Hec22InletType)m_inletTypeField.GetValue(ElementId);
				}
				return Hec22InletType.GenericInletType;
			}
		}

		/// <summary>
		/// New elements get a unique untitled label from the manager, except during Copy, where an
		/// empty label is returned and Copy sets the real label afterwards.
		/// </summary>
		protected override string NextElementLabel()
		{
			if(!IsCopying)
				return UntitledNameLibrary.NewElementLabel(TextManager.Current["NewInletLabel"], 
                                                            Manager);
            return string.Empty;
		}

		/// <summary>
		/// Starts with an empty id collection instead of loading ids from the manager.
		/// </summary>
		protected override void InitializeElementIds()
		{
			ElementIds = new HmIDCollection();
		}

		/// <summary>
		/// Clears any earlier columns first so repeated calls do not duplicate them, then adds the
		/// Label column that the constructor sorts by.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Clear();
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"),25));
		}
	}
}
