/*
 * An editor model for one storm event entry in a rainfall engineering library.
 * InitializeFieldDefinitions builds the full list of field definitions. FilteredFieldDefinitions
 * picks the subset that fits the current StormEventDataType choice, and reports reuse that subset.
 * The depth and intensity collections both get the three time fields from GetTimeFields and an
 * Edit command that opens a modal storm event form. The IDF curve collection opens its own modal
 * form instead. SaveEngineeringLibraryData runs after each of these dialogs closes, and new and
 * remove are both turned off.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.StormSewer.Application.Components.EngineeringLibraries.Rainfall;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.Rainfall;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.StormSewer.Forms.EngineeringLibrary.Rainfall;

namespace Syrofen.StormSewer.EditorModel.EngineeringLibrary.Rainfall
{
	#region StormEventEngineeringLibraryElementEditorModel

	///<summary>
	///Summary description for StormEventEngineeringLibraryElementEditorModel.
	///</summary>
	[TypeConverter(typeof(ElementEditorModelTypeConverter))]
	public class StormEventEngineeringLibraryElementEditorModel : StormSewerEngineeringLibraryEditorModelBase
	{
		#region constructors
    
		public StormEventEngineeringLibraryElementEditorModel(string astringName, int aintElementTypeId, IModelingElementManager amanager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel, int aintLibraryElementId) : base(astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel, aintLibraryElementId) { }
		public StormEventEngineeringLibraryElementEditorModel(string astringName, int aintElementTypeId, IModelingElementManager amanager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel, int aintLibraryElementId, bool aboolAllowEdit) : base(astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel, aintLibraryElementId, aboolAllowEdit) { }

		#endregion

		#region conditional fields

		///<summary>
		///Define which fields are considered to be part of an engineering library for the given settings
		///</summary>
		public override IList FilteredFieldDefinitions()
		{
			// The capacity is only an upper bound, since at most part of the full definition list
			// is used. The order of the Add calls sets the order in which fields appear.
			IList fieldDefinitions = new ArrayList(this.FieldDefinitions.Count);

			fieldDefinitions.Add(FieldDefinitionNamed("EngineeringReferenceField"));
			fieldDefinitions.Add(FieldDefinitionNamed("EngineeringLibrarySourceField"));

			// The data type choice is itself always part of the list, and its current value
			// decides which fields follow it.
			IBindingFieldDefinition binding = BindingFieldDefinitionNamed("StormEventDataType");
			fieldDefinitions.Add(binding);
        
			// The unboxing cast expects the binding to hold a StormEventDataType value and throws
			// if it holds anything else.
			StormEventDataType type = (StormEventDataType) binding.Value;

			// Depth events add the time range, the depth type and the depth table, giving eight
			// fields in all with the three common ones.
			if (type == StormEventDataType.DepthStormEvent)
			{
				fieldDefinitions.Add(FieldDefinitionNamed("StormEvent_StartTime"));
				fieldDefinitions.Add(FieldDefinitionNamed("StormEvent_Increment"));
				fieldDefinitions.Add(FieldDefinitionNamed("StormEvent_EndTime"));
            
				fieldDefinitions.Add(FieldDefinitionNamed("StormEventDepthType"));
				fieldDefinitions.Add(FieldDefinitionNamed("StormEventDepths"));
			}
			else if (type == StormEventDataType.IntensityStormEvent)
			{
				// Intensity events share the same time range as depth events but have no depth
				// type, giving seven fields in all.
				fieldDefinitions.Add(FieldDefinitionNamed("StormEvent_StartTime"));
				fieldDefinitions.Add(FieldDefinitionNamed("StormEvent_Increment"));
				fieldDefinitions.Add(FieldDefinitionNamed("StormEvent_EndTime"));

				fieldDefinitions.Add(FieldDefinitionNamed("StormEventIntensities"));
			}
			else if (type == StormEventDataType.IDFStormEvent)
			{
				// IDF events use only the curve table, with no time range. Any data type value not
				// matched here leaves just the three common fields.
				fieldDefinitions.Add(FieldDefinitionNamed("IDFCurve"));
			}
        
			return fieldDefinitions; 
		}

		/// <summary>
		/// Reports show exactly the fields the editor shows for the current data type.
		/// </summary>
		public override IList ReportFieldDefinitions()
		{
			return FilteredFieldDefinitions();
		}

		public override string ReportTypeKey
		{
			get
			{
				// For example, a model named "StormEvent" gives the key "StormEventReport".
				return Name + "Report";
			}
		}

		#endregion

		#region read interface

		/// <summary>
		/// Looks the field up directly in the engineering library, not among this model's field
		/// definitions.
		/// </summary>
		public IField EngineeringLibraryAttributeNamed(string astringFieldName)
		{
			return this.EngineeringLibrary.EngineeringLibraryField(astringFieldName);
		}

		#endregion
		
		#region Engineering Library Element Editor Interface
		
		/// <summary>
		/// Fixed at false, so entries can't be added or removed through this editor.
		/// </summary>
		public override bool AllowNew
		{
			get{ return false; }
		}

		public override bool AllowRemove
		{
			get{ return false; }
		}

		public override string ElementLabel
		{
			get
			{
				// The label is read from the modeling element field, using the ElementId held by
				// the base class, and cast to string.
				IField labelField = EngineeringLibrary.ModelingElementField("Label");
				return (string)labelField.GetValue(base.ElementId); 
			}
		}

		#endregion
		    
		#region Internal Implementation

		/// <summary>
		/// Does the same lookup as EngineeringLibraryAttributeNamed, but is exposed only to
		/// subclasses.
		/// </summary>
		protected IField ReadonlyEngineeringLibraryFieldName(string astringName)
		{
			return this.EngineeringLibrary.EngineeringLibraryField(astringName);
		}

		/// <summary>
		/// Initialize field definitions for the subclass
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			IEditField attribute = null;

			// The Guid and source definitions go first, ahead of all library fields.
			FieldDefinitions.Add(NewGuidFieldDefinition());
			FieldDefinitions.Add(NewSourceFieldDefinition());

			attribute = EngineeringLibraryEditFieldNamed("Notes");
			FieldDefinitions.Add(new DomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue));
        
			attribute = EngineeringLibraryEditFieldNamed("StormEventDataType");
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(attribute.Name, this, (IEnumeratedField)attribute));
        
			attribute = EngineeringLibraryEditFieldNamed("StormEvent_StartTime");
			// Each time field is marked read-only right after it is added. This depends on Add
			// placing the new definition at the end of the list.
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ELAPSED_TIME)]));
			((FieldDefinitionBase) (FieldDefinitions[FieldDefinitions.Count - 1])).ReadOnly = true;
        
			attribute = EngineeringLibraryEditFieldNamed("StormEvent_Increment");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ELAPSED_TIME)]));        
			((FieldDefinitionBase)(FieldDefinitions[FieldDefinitions.Count - 1])).ReadOnly = true;
        
			attribute = EngineeringLibraryEditFieldNamed("StormEvent_EndTime");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ELAPSED_TIME)]));
			((FieldDefinitionBase)(FieldDefinitions[FieldDefinitions.Count - 1])).ReadOnly = true;
        
			attribute = EngineeringLibraryEditFieldNamed("StormEventDepthType");
			// The depth type is a choice field built from the enumerated library field, like the
			// data type.
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(attribute.Name, this, (IEnumeratedField)attribute));
        
			attribute = EngineeringLibraryEditFieldNamed("StormEventDepths");
			FieldDefinitions.Add(NewStormEventDepthList(attribute));
        
			attribute = EngineeringLibraryEditFieldNamed("StormEventDepthsCount");
			// The count fields start at 0 instead of the attribute's default value.
			FieldDefinitions.Add(new DomainFieldDefinition(this, attribute, attribute.Name, 0));
        
			attribute = EngineeringLibraryEditFieldNamed("StormEventIntensities");
			FieldDefinitions.Add(NewStormEventIntensities(attribute));
        
			attribute = EngineeringLibraryEditFieldNamed("StormEventIntensitiesCount");
			FieldDefinitions.Add(new DomainFieldDefinition(this, attribute, attribute.Name, 0));
        
			// For IDF Intensity Table
			attribute = EngineeringLibraryEditFieldNamed("IDFCurve");
			// Unlike the depth and intensity tables, the IDF curve table gets no time field
			// dictionary.
			FieldDefinitions.Add(NewStormEventIDFCurve(attribute));
        
			attribute = EngineeringLibraryEditFieldNamed("IDFCurveCount");
			FieldDefinitions.Add(new DomainFieldDefinition(this, attribute, attribute.Name, 0));
        
			attribute = EngineeringLibraryEditFieldNamed("StormEvent_ReturnEvent");
			// The return event value uses the dimensionless formatter, while the three time fields
			// use elapsed time.
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DIMENSIONLESS)]));
		}

		private CollectionDomainFieldDefinition NewStormEventDepthList(IEditField attribute)
		{
			// The depth table is given its table editor model type and the shared time fields. Its
			// Edit command routes to EditDepthList.
			CollectionDomainFieldDefinition fdCollection = new DepthStormEventLibraryCollectionFieldDefinition(attribute.Name, typeof(StormEventLibraryDepthsCollectionTableEditorModel), this, this.NumericPresentationManager, attribute, attribute.Name, GetTimeFields());
			fdCollection.ExtraEditCommands.Add(new CommandItem(TextManager.Current["Edit"], new SimpleCommand(new CommandDelegate(EditDepthList))));
			return fdCollection;
		}

		/// <summary>
		/// Mirrors NewStormEventDepthList for intensities, but is public, and its Edit command
		/// routes to EditIntensities.
		/// </summary>
		public CollectionDomainFieldDefinition NewStormEventIntensities(IEditField attribute)
		{
			CollectionDomainFieldDefinition fdBase = new IntensityStormEventLibraryCollectionFieldDefinition(attribute.Name, typeof(StormEventLibraryIntensitiesCollectionTableEditorModel), this, this.NumericPresentationManager, attribute, attribute.Name, GetTimeFields());
			fdBase.ExtraEditCommands.Add(new CommandItem(TextManager.Current["Edit"], new SimpleCommand(new CommandDelegate(EditIntensities))));
			return fdBase;
		}

		private CollectionDomainFieldDefinition NewStormEventIDFCurve(IEditField attribute)
		{
			// A plain collection definition backed by the rational method intensity curve table.
			// It uses its own "EditIDFCurve" text for the command.
			CollectionDomainFieldDefinition fdBase = new CollectionDomainFieldDefinition(attribute.Name, typeof(RationalMethodLibraryIntensityCurveTableEditorModel), this, this.NumericPresentationManager, attribute);
			fdBase.ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditIDFCurve"], new SimpleCommand(new CommandDelegate(HandleEditIDFCurve))));
			return fdBase;
		}

		private void HandleEditIDFCurve()
		{
			// The current position is saved before the modal dialog opens and restored afterwards,
			// so the editor comes back on the same record even if the dialog moved it.
			int position = Position;

			// The cast holds because InitializeFieldDefinitions creates "IDFCurve" through
			// NewStormEventIDFCurve.
			CollectionDomainFieldDefinition emodel = (CollectionDomainFieldDefinition)this.FieldDefinitionNamed("IDFCurve");

			RationalMethodIDFCurveEditorFormModel rmformmodel = new RationalMethodIDFCurveEditorFormModel(this, emodel);
			RationalMethodIDFCurveEditorForm rmform = new RationalMethodIDFCurveEditorForm(rmformmodel);
			FormLibrary.ShowDialog(rmform, this.ApplicationModel.UserInterface.OwnerWindow, true);

			Position = position;

			// Saving happens only after the dialog closes and the position has been restored.
			SaveEngineeringLibraryData();
		}

		private IDictionary GetTimeFields()
		{
			// Each key matches the name of the library field it holds. The collection definitions
			// use these three entries together.
			IDictionary timeFields = new Hashtable(3);

			timeFields.Add("StormEvent_StartTime", EngineeringLibraryEditFieldNamed("StormEvent_StartTime"));
			timeFields.Add("StormEvent_Increment", EngineeringLibraryEditFieldNamed("StormEvent_Increment"));
			timeFields.Add("StormEvent_EndTime", EngineeringLibraryEditFieldNamed("StormEvent_EndTime"));

			return timeFields;
		}

		private void EditDepthList()
		{
			// The depth and intensity editors share one form model type, and the data type passed
			// in selects which table it edits.
			StormEventLibraryElementEditorFormModel formModel = new StormEventLibraryElementEditorFormModel(this, StormEventDataType.DepthStormEvent);
			ShowStormEventEditor(formModel);
		}

		private void EditIntensities()
		{
			StormEventLibraryElementEditorFormModel formModel = new StormEventLibraryElementEditorFormModel(this, StormEventDataType.IntensityStormEvent);
			ShowStormEventEditor(formModel);
		}

		private void ShowStormEventEditor(SyrofenFormModel aformmodel)
		{
			// The form is built from the form model passed in, so this one method serves both the
			// depth and the intensity edits.
			Syrofen.StormSewer.Forms.EngineeringLibrary.Rainfall.StormEventLibraryElementEditorForm form = new StormEventLibraryElementEditorForm(aformmodel);
			// The call is modal and returns only when the user closes the form. That is why the
			// save that follows sees the form's edits.
			FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, true);
			
			/*Save engineering library data as a foundation */
			SaveEngineeringLibraryData();
		}

		#endregion
    }

	#endregion
}
