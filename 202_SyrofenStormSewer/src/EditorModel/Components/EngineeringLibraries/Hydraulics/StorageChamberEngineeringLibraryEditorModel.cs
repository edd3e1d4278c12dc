/*
 * Builds the editable field list for one storage chamber entry in an engineering library, then
 * decides which of those fields to show based on the entry's current values.
 * InitializeFieldDefinitions registers every field once, with its category and its display
 * formatter. FilteredFieldDefinitions later looks fields up by name to pick the visible set: a
 * common header, then the geometry fields for the selected chamber type, then length and spacing
 * fields. The two curve fields each carry an extra Edit command. That command opens a modal
 * collection editor and saves the library data once the dialog closes. Because of this, every name
 * used by the filter must have been registered during initialization.
 */
using System;
using System.Collections;
using System.ComponentModel;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.StormSewer.EditorModel.EngineeringLibrary;
using Syrofen.Support.Support;

using Syrofen.StormSewer.EditorModel;
using Syrofen.StormSewer.EditorModel.Collections.Components.EngineeringLibraries.Hydraulics;
namespace Syrofen.StormSewer.EditorModel.Components.EngineeringLibraries.Hydraulics {
	[TypeConverter(typeof(ElementEditorModelTypeConverter))]
	public class StorageChamberEngineeringLibraryEditorModel : StormSewerEngineeringLibraryEditorModelBase {
		// Constructors
		public StorageChamberEngineeringLibraryEditorModel(string astringName, int aintElementTypeId, IModelingElementManager amanager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel, int aintLibraryElementId) : 
				base(astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel, aintLibraryElementId) {
		}

		/// <summary>
		/// Same as the first constructor, but the extra flag is passed to the base class along with
		/// the other arguments.
		/// </summary>
		public StorageChamberEngineeringLibraryEditorModel(string astringName, int aintElementTypeId, IModelingElementManager amanager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel, int aintLibraryElementId, bool aboolAllowEdit) : 
				base(astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel, aintLibraryElementId, aboolAllowEdit) {
		}

		#region FieldDefinitions
		
		/// <summary>
		/// The order of registration matters wherever a line changes the definition just added.
		/// Those lines reach it as the last item in FieldDefinitions, so nothing may be inserted
		/// between the Add and that adjustment.
		/// </summary>
		protected override void InitializeFieldDefinitions(){
			IEditField directField = null; 

			// 	Reference field
			FieldDefinitions.Add(NewGuidFieldDefinition());

			//	Root tree field
			FieldDefinitions.Add(NewSourceFieldDefinition());

			// 	Element ID
			directField = (IEditField)Manager.ModelingElementField("ElementID");
			directField.Category = "GeneralCategory";
			// The ID and the label are shown but locked: each one's last-added definition is
			// marked ReadOnly right after it is added.
			FieldDefinitions.Add(new DomainFieldDefinition(this, directField, directField.Name, 0));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

			// 	Label
			directField = (IEditField)Manager.ModelingElementField("Label");
			directField.Category = "GeneralCategory";
			FieldDefinitions.Add(new DomainFieldDefinition(this, directField, directField.Name, directField.DefaultValue));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

			//	Notes
			directField = (IEditField)Manager.ModelingElementField("Notes");
			directField.Category = "GeneralCategory";
			FieldDefinitions.Add(new DomainFieldDefinition(this, directField, directField.Name, directField.DefaultValue));

			//	Manufacturer
			directField = EngineeringLibraryEditFieldNamed("StorageChamber_Manufacturer");
			directField.Category = "GeneralCategory";
			FieldDefinitions.Add(new DomainFieldDefinition(this, directField, directField.Name, directField.DefaultValue));

			//	Website
			directField = EngineeringLibraryEditFieldNamed("StorageChamber_Website");
			directField.Category = "GeneralCategory";
			FieldDefinitions.Add(new DomainFieldDefinition(this, directField, directField.Name, directField.DefaultValue));
			
			// Type field
			directField = (IEditField)EngineeringLibrary.EngineeringLibraryField("StorageChamberType");
			directField.Category = "StorageChamberCategory";
			// The type field is built as a choice list from the enumerated library field. The
			// value it holds drives the switch in FilteredFieldDefinitions.
			FieldDefinitions.Add(Syrofen.Framework.Adapting.ChoiceFieldDefinitionFactory.New(directField.Name, this, (IEnumeratedField)directField));
			
			// Effective length
			AddUnitizedFieldDefinition("StorageChamber_EffectiveLength", "StorageChamberLengthCategory", StandardNumericFormatters.Length);

			// Storage multiplier
			AddUnitizedFieldDefinition("StorageChamber_StorageMultiplier", "StorageChamberVolumeCategory", StandardNumericFormatters.ValuelessNumber);

			// Default spacing
			AddUnitizedFieldDefinition("StorageChamber_DefaultSpacing", "StorageChamberCategory", StandardNumericFormatters.Length);

			// Thickness
			AddUnitizedFieldDefinition("PipeStorage_Thickness", "StorageChamberVolumeCategory", StandardNumericFormatters.Thickness);

			// Rise
			AddUnitizedFieldDefinition("PipeStorage_Rise", "StorageChamberVolumeCategory", StandardNumericFormatters.Length);

			// Span
			AddUnitizedFieldDefinition("PipeStorage_Span", "StorageChamberVolumeCategory", StandardNumericFormatters.Length);

			// Diameter
			AddUnitizedFieldDefinition("CircularPipeStorageType_Diameter", "StorageChamberVolumeCategory", StandardNumericFormatters.Length);
			
			// Area
			AddUnitizedFieldDefinition("ArchPipeStorageType_FullArea", "StorageChamberVolumeCategory", StandardNumericFormatters.CrossSectionArea);
			
			// Bottom Radius
			AddUnitizedFieldDefinition("ArchPipeStorageType_BottomRadius", "StorageChamberVolumeCategory", StandardNumericFormatters.LinearDistance);
			
			// Corner Radius
			AddUnitizedFieldDefinition("ArchPipeStorageType_CornerRadius", "StorageChamberVolumeCategory", StandardNumericFormatters.LinearDistance);
			
			// Bottom Distance
			AddUnitizedFieldDefinition("ArchPipeStorageType_BottomDistance", "StorageChamberVolumeCategory", StandardNumericFormatters.LinearDistance);
			
			// Top Radius
			AddUnitizedFieldDefinition("ArchPipeStorageType_TopRadius", "StorageChamberVolumeCategory", StandardNumericFormatters.LinearDistance);
	
			// Maximum width
			AddUnitizedFieldDefinition("VolumePerLengthStorageType_MaximumWidth", "StorageChamberVolumeCategory", StandardNumericFormatters.Length);

			// Variable Section Length
			AddFieldDefinition("StorageChamber_SectionLengthVaries", "StorageChamberLengthCategory");
		
			// Manufacturer
			AddFieldDefinition("StorageChamber_Manufacturer", "StorageChamberCategory");
			
			// Start length
			AddUnitizedFieldDefinition("StorageChamber_StartSectionLength", "StorageChamberLengthCategory", StandardNumericFormatters.Length);
			
			// End length
			AddUnitizedFieldDefinition("StorageChamber_EndSectionLength", "StorageChamberLengthCategory", StandardNumericFormatters.Length);

			// Level, width table
			directField = EngineeringLibraryEditFieldNamed("LevelWidthCurve");
			directField.Category = "StorageChamberVolumeCategory";
			// The curve is edited as a table of rows through DepthWidthLibraryTableEditorModel. An
			// extra Edit command is attached to the definition just added and opens
			// EditLevelWidthCurve.
			FieldDefinitions.Add(new CollectionDomainFieldDefinition(directField.Name, typeof(DepthWidthLibraryTableEditorModel), this, NumericPresentationManager, directField, directField.Name, null));
			((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ExtraEditCommands.Add(new CommandItem(
					TextManager.Current["edit"], new SimpleCommand(new CommandDelegate(EditLevelWidthCurve))
					));

			// Level, width curve count
			directField = EngineeringLibraryEditFieldNamed("LevelWidthCurveCount");
			// The count field gets no category and 0 as its default. It is never added to the
			// filtered list.
			FieldDefinitions.Add(new DomainFieldDefinition(this, directField, directField.Name, 0));
			
			// Volume per length curve
			directField = EngineeringLibraryEditFieldNamed("DepthVolumePerLengthCurve");
			directField.Category = "StorageChamberVolumeCategory";
			// This mirrors the level-width curve, using the depth/volume-per-length table model
			// and EditDepthVolumePerLengthCurve.
			FieldDefinitions.Add(new CollectionDomainFieldDefinition(directField.Name, typeof(DepthVolumePerLengthTableEditorModel), this, NumericPresentationManager, directField, directField.Name, null));
			((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(
				TextManager.Current["edit"], new SimpleCommand(new CommandDelegate(EditDepthVolumePerLengthCurve))
				));

			// Volume per length curve count
			directField = EngineeringLibraryEditFieldNamed("DepthVolumePerLengthCurveCount");
			FieldDefinitions.Add(new DomainFieldDefinition(this, directField, directField.Name, 0));
		}
		/// <summary>
		/// Looks up the registered collection definition by name and wraps it in a generic
		/// collection editor model and form. The form is shown modally over the application's owner
		/// window, and the library data is saved afterwards.
		/// </summary>
		private void EditDepthVolumePerLengthCurve() {
			CollectionDomainFieldDefinition collectionFieldDefinition = (CollectionDomainFieldDefinition)FieldDefinitionNamed("DepthVolumePerLengthCurve");
			
			Syrofen.Drawing.Control.Application.GenericCollectionEditorFormModel genericCollectionEditorFormModel = new Syrofen.Drawing.Control.Application.GenericCollectionEditorFormModel
				("GenericCollectionEditorFormModel", this, collectionFieldDefinition, null);
			genericCollectionEditorFormModel.SetHelpId("60051");
			
			Syrofen.Drawing.Control.Forms.GenericCollectionEditorForm newCollectionEditorForm =
				new Syrofen.Drawing.Control.Forms.GenericCollectionEditorForm(genericCollectionEditorFormModel, false, false);

			// ShowDialog blocks until the user closes the form, so the save that follows runs only
			// after editing has finished.
			Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(newCollectionEditorForm
				, this.ApplicationModel.UserInterface.OwnerWindow, true);


			// The save runs however the dialog was closed; no dialog result is checked first.
			SaveEngineeringLibraryData();
		}

		/// <summary>
		/// Works the same way as EditDepthVolumePerLengthCurve, but for the level-width curve and
		/// with its own help ID.
		/// </summary>
		private void EditLevelWidthCurve() {
			CollectionDomainFieldDefinition collectionFieldDefinition = (CollectionDomainFieldDefinition)FieldDefinitionNamed("LevelWidthCurve");

			Syrofen.Drawing.Control.Application.GenericCollectionEditorFormModel genericCollectionEditorFormModel = new Syrofen.Drawing.Control.Application.GenericCollectionEditorFormModel
				("GenericCollectionEditorFormModel", this, collectionFieldDefinition, null);
			genericCollectionEditorFormModel.SetHelpId("60050");

			Syrofen.Drawing.Control.Forms.GenericCollectionEditorForm newCollectionEditorForm =
				new Syrofen.Drawing.Control.Forms.GenericCollectionEditorForm(genericCollectionEditorFormModel, false, false);

			Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(newCollectionEditorForm
				, this.ApplicationModel.UserInterface.OwnerWindow, true);


			SaveEngineeringLibraryData();
		}

		#endregion
		
		#region FilteredFieldDefinitions

		/// <summary>
		/// Builds a new list on every call from the current values of the type field and the
		/// section-length-varies field. A change to either one alters what the next call returns.
		/// Example: with the type set to CircularPipeStorageType and section length not varying,
		/// the list holds the header fields, the type, the multiplier, thickness, diameter,
		/// effective length, the varies flag and the default spacing.
		/// </summary>
		public override IList FilteredFieldDefinitions() 
		{
			IList filteredFieldDefinitions = new ArrayList();

			filteredFieldDefinitions.Add(FieldDefinitionNamed("EngineeringReferenceField"));
			filteredFieldDefinitions.Add(FieldDefinitionNamed("EngineeringLibrarySourceField"));
			filteredFieldDefinitions.Add(FieldDefinitionNamed("Label"));
			filteredFieldDefinitions.Add(FieldDefinitionNamed("Notes"));
            filteredFieldDefinitions.Add(FieldDefinitionNamed("StorageChamber_Manufacturer"));
            filteredFieldDefinitions.Add(FieldDefinitionNamed("StorageChamber_Website"));

			IBindingFieldDefinition structureTypeField = BindingFieldDefinitionNamed("StorageChamberType");
			
			filteredFieldDefinitions.Add(structureTypeField);

			// The type's value is cast straight to the enum. A value not covered by these cases
			// adds no type-specific fields, and the list carries on with the length fields.
			switch ((StorageChamberTypeEnum)structureTypeField.Value) {
				case StorageChamberTypeEnum.BoxPipeStorageType:
					
					filteredFieldDefinitions.Add(FieldDefinitionNamed("StorageChamber_StorageMultiplier"));
					filteredFieldDefinitions.Add(FieldDefinitionNamed("PipeStorage_Thickness"));
					filteredFieldDefinitions.Add(FieldDefinitionNamed("PipeStorage_Rise"));
					filteredFieldDefinitions.Add(FieldDefinitionNamed("PipeStorage_Span"));
					break;
				case StorageChamberTypeEnum.LevelWidthStorageType:
					filteredFieldDefinitions.Add(FieldDefinitionNamed("StorageChamber_StorageMultiplier"));
					
					filteredFieldDefinitions.Add(FieldDefinitionNamed("PipeStorage_Thickness"));

                    filteredFieldDefinitions.Add(FieldDefinitionNamed("LevelWidthCurve"));
					
					break;
				case StorageChamberTypeEnum.CircularPipeStorageType:
					
					filteredFieldDefinitions.Add(FieldDefinitionNamed("StorageChamber_StorageMultiplier"));
					filteredFieldDefinitions.Add(FieldDefinitionNamed("PipeStorage_Thickness"));
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("CircularPipeStorageType_Diameter"));
					
					break;
				// Pipe arch uses rise and span plus the five arch dimensions, but not thickness.
				case StorageChamberTypeEnum.PipeArchStorageType:
					
					filteredFieldDefinitions.Add(FieldDefinitionNamed("StorageChamber_StorageMultiplier"));
					filteredFieldDefinitions.Add(FieldDefinitionNamed("PipeStorage_Rise"));
					filteredFieldDefinitions.Add(FieldDefinitionNamed("PipeStorage_Span"));
					
					filteredFieldDefinitions.Add(FieldDefinitionNamed("ArchPipeStorageType_FullArea"));
					filteredFieldDefinitions.Add(FieldDefinitionNamed("ArchPipeStorageType_BottomRadius"));
					filteredFieldDefinitions.Add(FieldDefinitionNamed("ArchPipeStorageType_CornerRadius"));
					filteredFieldDefinitions.Add(FieldDefinitionNamed("ArchPipeStorageType_BottomDistance"));
					filteredFieldDefinitions.Add(FieldDefinitionNamed("ArchPipeStorageType_TopRadius"));

					break;
				// Volume per length is the only listed type that omits the storage multiplier. It
				// shows the maximum width and its depth/volume-per-length curve instead.
				case StorageChamberTypeEnum.VolumePerLengthStorageType:
					
					filteredFieldDefinitions.Add(FieldDefinitionNamed("VolumePerLengthStorageType_MaximumWidth"));
					
					filteredFieldDefinitions.Add(FieldDefinitionNamed("DepthVolumePerLengthCurve"));
					
					break;
			}
			
			// Effective length and the varies flag appear for every type.
			filteredFieldDefinitions.Add(FieldDefinitionNamed("StorageChamber_EffectiveLength"));

			IBindingFieldDefinition sectionLengthVaries = BindingFieldDefinitionNamed("StorageChamber_SectionLengthVaries");
			filteredFieldDefinitions.Add(sectionLengthVaries);

				
			// The start and end section lengths are shown only while the varies flag is true.
			if (((bool)sectionLengthVaries.Value) == true)
			{
				filteredFieldDefinitions.Add(FieldDefinitionNamed("StorageChamber_StartSectionLength"));
				filteredFieldDefinitions.Add(FieldDefinitionNamed("StorageChamber_EndSectionLength"));
			}

			
			// Default spacing always comes last in the list.
			filteredFieldDefinitions.Add(FieldDefinitionNamed("StorageChamber_DefaultSpacing"));

			return filteredFieldDefinitions;
		}

		#endregion
		
		#region Support Methods for Field Definitions

		// Set format
		private void AddUnitizedFieldDefinition(string fieldName, string category, StandardNumericFormatters formatter) {
			UnitizedDomainFieldDefinition directFieldDefinition;
			IEditField directField;			
			
			directField = EngineeringLibraryEditFieldNamed(fieldName);
			directField.Category = category;
			// The formatter enum is mapped to a formatter name, and that name is used to pick the
			// matching formatter from the numeric presentation manager. The field's value is then
			// shown in that formatter's units.
			directFieldDefinition = new UnitizedDomainFieldDefinition(this, directField, directField.Name, directField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(formatter)]);
			FieldDefinitions.Add(directFieldDefinition);
		}

		private void AddFieldDefinition(string fieldName, string category) {
			DomainFieldDefinition directFieldDefinition;
			IEditField directField;			
			
			directField = EngineeringLibraryEditFieldNamed(fieldName);
			directField.Category = category;
			// This builds a plain, non-unitized definition that uses the library field's default
			// value.
			directFieldDefinition = new DomainFieldDefinition(this, directField, directField.Name, directField.DefaultValue);
			
			FieldDefinitions.Add(directFieldDefinition);
		}
			
		#endregion
		
	}
}
