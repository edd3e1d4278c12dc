/*
 * Builds the property-grid editor model for one inlet entry of an engineering library. The
 * constructor stores a read-only flag and the application model. InitializeFieldDefinitions then
 * registers every field definition the grid can show, and FilteredFieldDefinitionsImpl picks the
 * subset to list from the current InletType and CurbInletThroatType values. Scalar fields come
 * from the modeling-element manager for ElementID, Label and Notes, and from the same manager cast
 * to IEngineeringLibrary for the inlet fields, while curve and design tables are collection
 * definitions edited in modal dialogs through extra edit commands. Commit applies base changes,
 * commits an editable library and then raises an ItemsModified notification.
 */
using Syrofen.Framework.Application;
namespace Syrofen.StormSewer.EditorModel.EngineeringLibrary
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Windows.Forms;

	using Syrofen.Support.Support;
	using Syrofen.Domain;
	using Syrofen.Domain.LibraryObjects;
	using Syrofen.Framework.Support;
	using Syrofen.Framework.Manager;
	using Syrofen.Framework.Windows.Forms.Library;

	using Syrofen.Framework.Adapting;
	/// <summary>
	/// Summary for InletLibraryElementEditorModel 
	/// </summary>
	public class InletLibraryElementEditorModel : DomainElementEditorModelBase
	{
		/// <summary>
		/// Set once in the constructor and exposed through IsReadOnly, which decides AllowEdit and
		/// AllowNew.
		/// </summary>
		bool m_IsReadOnly;
		/// <summary>
		/// Supplies the owner window for the notes and collection dialogs; it is stored without a
		/// null check, so a null value only fails when one of those dialogs is opened.
		/// </summary>
		Syrofen.Framework.Application.IApplicationModel m_ApplicationModel;

		/// <summary>
		/// The manager, presentation, event, undo and project arguments go straight to the base,
		/// and the manager must also implement IEngineeringLibrary because the EngineeringLibrary
		/// property casts it to that interface.
		/// </summary>
		public InletLibraryElementEditorModel(IModelingElementManager amanager,
			NumericPresentationManager anpm,
			Syrofen.Framework.Support.DomainElementEventChannel achannel,
			Syrofen.Framework.Support.UndoManager aundomanager,
			Syrofen.Framework.Application.IDomainProject project,
			Syrofen.Framework.Application.IApplicationModel appModel,
			bool isReadOnly)
			: base("Inlet Library Reference", 3, amanager, anpm, achannel, aundomanager, project)
		{
			m_IsReadOnly = isReadOnly;
			m_ApplicationModel = appModel;
		}

		override public int Commit()
		{
			// The base commit runs before the library commit and the change notification below,
			// and its result is held until the end of the method.
			int retVal = base.Commit ();

			// If it is editable, then we need to commit the data to the data provider as well.
			if (this.EngineeringLibrary != null && this.EngineeringLibrary.IsEditable)
			{
				// Only an editable library is committed; a non-editable library gets no commit
				// call, though the ItemsModified notification below still goes out.
				this.EngineeringLibrary.Commit();
			}

			// So that the access data provider gets the changes before they are lost
			this.OnItemsChanged(new Syrofen.Framework.Adapting.ItemsChangedEventArgs(Syrofen.Framework.Adapting.ItemChangeType.ItemsModified, new ArrayList()));
			
			// The ItemsModified notification is raised with an empty change list whether or not the
			// library was committed, and the base return value is passed through unchanged.
			return retVal;
		}

		/// <summary>
		/// Flag indicating if an element allows editing of it's propeties.
		/// </summary>
		override public bool AllowEdit																				{	get {	if (IsReadOnly) return false; return true;	}	}

		/// <summary>
		/// Flag indicating if an element allows new elements to be added to it.
		/// </summary>
		override public bool AllowNew																				{	get {	return (!IsReadOnly);	}	}

		/// <summary>
		/// Flag indicating if an element allows elements to be removed from it.
		/// </summary>
		override public bool AllowRemove																			{	get {	if (IsReadOnly) return false; return false;	}	}

		/// <summary>
		/// Gets the element label text
		/// </summary>
		override public string Label																			{	get	{	return TextManager.Current[ this.Name.ToLower( System.Globalization.CultureInfo.InvariantCulture ) ];		}	}

		/// <summary>
		/// Flag for read-only status of library element.
		/// </summary>
		virtual public bool IsReadOnly																				{	get {	return m_IsReadOnly;  }}

		/// <summary>
		/// Opens the notes editor modally over the application's owner window; it is attached as
		/// the extra edit command of the Notes field, so it runs only when that command is invoked.
		/// </summary>
		private void EditNotes()
		{
			Syrofen.Framework.Dialogs.NotesFieldEditorFormModel model = new Syrofen.Framework.Dialogs.NotesFieldEditorFormModel(AppModel, this);
			Syrofen.Framework.Windows.Forms.Forms.NotesFieldEditorForm dialog = new Syrofen.Framework.Windows.Forms.Forms.NotesFieldEditorForm(model);
			FormLibrary.ShowDialog(dialog, this.AppModel.UserInterface.OwnerWindow,true);
		}

		/// <summary>
		/// Registers the full set of field definitions; FilteredFieldDefinitionsImpl and the edit
		/// handlers later look them up by name, so each name they use must be added here. Each
		/// read-only marking casts FieldDefinitions[Count - 1], which is the definition from the
		/// Add just before it, so nothing may be inserted between an Add and its marking.
		/// </summary>
		override protected void InitializeFieldDefinitions()
		{
			// Create temporarty edit field
			IEditField editField = null;

			// The reference guid and library source fields receive the GetReference delegate
			// rather than a fetched element, so the element is looked up whenever the field calls
			// it; both are read-only, with defaults 0 and an empty string.
			IField field = new Syrofen.Domain.LibraryObjects.EngineeringReferenceGuidField(new Syrofen.Domain.LibraryObjects.EngineeringReferenceDelegate(GetReference));
			// Add into grid
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnly = true;

			// Add the egnieering library source
			field = new Syrofen.Domain.LibraryObjects.EngineeringLibrarySourceField(new Syrofen.Domain.LibraryObjects.EngineeringReferenceDelegate(GetReference));
			// Add into grid
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ""));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnly = true;
							
			// ElementID, Label and Notes come from the modeling-element manager rather than the
			// library field set; the first two are locked read-only while Notes stays editable and
			// gains an edit command.
			editField = (IEditField)this.Manager.ModelingElementField("ElementID");
			editField.Category = "GeneralCategory";
			// Add into grid
			FieldDefinitions.Add(new DomainFieldDefinition(this, editField, editField.Name, 0));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnly = true;

			editField = (IEditField)this.Manager.ModelingElementField("Label");
			editField.Category = "GeneralCategory";
			FieldDefinitions.Add(new DomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnly = true;

			editField = (IEditField)this.Manager.ModelingElementField("Notes");
			editField.Category = "GeneralCategory";
			FieldDefinitions.Add(new DomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit"], new SimpleCommand(new CommandDelegate(this.EditNotes))));


			// From here on every field comes from the library's own field set, and the Category
			// string groups the rows, for example curb dimensions under CurbCategory and grate
			// dimensions under GrateCategory.
			editField = (IEditField)this.EngineeringLibrary.EngineeringLibraryField("InletType");
			editField.Category = "GeneralCategory";
			// InletType is the value FilteredFieldDefinitionsImpl reads to decide which of the
			// following fields are listed.
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(editField.Name, this, (Syrofen.Domain.IEnumeratedField)editField));

			editField = (IEditField)this.EngineeringLibrary.EngineeringLibraryField("Inlet_StructureLength");
			editField.Category = "GeneralCategory";
			// Length fields carry a numeric formatter taken from the presentation manager by the
			// name of a standard formatter; structure and slot dimensions use BasicLength, while
			// curb and grate dimensions use DiameterSize.
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.BasicLength ) ]));

			editField = (IEditField)this.EngineeringLibrary.EngineeringLibraryField("Inlet_StructureWidth");
			editField.Category = "GeneralCategory";
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.BasicLength ) ]));

			editField = (IEditField)this.EngineeringLibrary.EngineeringLibraryField("InletType_DefaultCurbOpeningLength");
			editField.Category = "CurbCategory";
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.DiameterSize ) ]));

			editField = (IEditField)this.EngineeringLibrary.EngineeringLibraryField("InletType_CurbOpeningHeight");
			editField.Category = "CurbCategory";
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.DiameterSize ) ]));

			editField = (IEditField)this.EngineeringLibrary.EngineeringLibraryField("InletType_LocalDepression");
			editField.Category = "CurbCategory";
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DiameterSize)]));

			editField = (IEditField)this.EngineeringLibrary.EngineeringLibraryField("InletType_DepressionWidth");
			editField.Category = "CurbCategory";
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DiameterSize)]));

			//#852
			editField = (IEditField)this.EngineeringLibrary.EngineeringLibraryField("InletType_ThroatAngle");
			editField.Category = "CurbCategory";
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)]));

			//#852
			editField = (IEditField)this.EngineeringLibrary.EngineeringLibraryField("CurbInletThroatType");
			editField.Category = "CurbCategory";
			// CurbInletThroatType decides whether InletType_ThroatAngle is listed: the filter adds
			// the angle only when this value is Inclined.
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(editField.Name, this, (Syrofen.Domain.IEnumeratedField)editField));


			editField = (IEditField)this.EngineeringLibrary.EngineeringLibraryField("InletType_GrateWidth");
			editField.Category = "GrateCategory";
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.DiameterSize ) ]));


			editField = (IEditField)this.EngineeringLibrary.EngineeringLibraryField("InletType_DefaultGrateLength");
			editField.Category = "GrateCategory";
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.DiameterSize ) ]));

			editField = (IEditField)this.EngineeringLibrary.EngineeringLibraryField("GrateType");
			editField.Category = "GrateCategory";
			// The delegate set right after this makes the GrateType choices come from
			// HandleGrateType rather than from the list the factory builds.
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(editField.Name, this, (Syrofen.Domain.IEnumeratedField)editField));
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(HandleGrateType);

			editField = (IEditField)this.EngineeringLibrary.EngineeringLibraryField("SlotType_DefaultSlotLength");
			editField.Category = "SlotCategory";
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.BasicLength ) ]));

			editField = (IEditField)this.EngineeringLibrary.EngineeringLibraryField("SlotType_SlotWidth");
			editField.Category = "SlotCategory";
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.BasicLength ) ]));

			// Add Curves
			FieldDefinitions.Add(NewInletInflowCaptureCurveCollection());
			// Each curve collection is followed by its count field, added with a default of 0 and
			// no category; none of the count fields is part of any list the filter returns.
			field = this.EngineeringLibrary.EngineeringLibraryField("InletInflowCaptureCurveCount");
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));
			FieldDefinitions.Add(NewDepthCapturedFlowCurveCollection());
			field = this.EngineeringLibrary.EngineeringLibraryField("DepthCapturedFlowCurveCount");
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));

			//Design Flow UK
			editField = (IEditField)this.EngineeringLibrary.EngineeringLibraryField("CatchBasinGratingType");
			// CatchBasinGratingType is added without a Category, and the filter lists it only for
			// the GratingUK inlet type.
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(editField.Name, this, (Syrofen.Domain.IEnumeratedField)editField));

			field = this.EngineeringLibrary.EngineeringLibraryField("DesignGratingTypesCount");
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));

			// DesignGratingTypes is added before DesignLengthCollection; both table definitions
			// are built by the helper methods below, which also attach their edit commands.
			FieldDefinitions.Add(NewInletDesignGratingTypesCollection());
			FieldDefinitions.Add(NewInletDesignLengthCollection());
			field = this.EngineeringLibrary.EngineeringLibraryField("DesignLengthCollectionCount");
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));
		}	

		/// <summary>
		/// Engineering library, aka manager, accessor for the editor model.
		/// </summary>
		public IModelingElementManager Library	{	get	{	return Manager;	}	}

		//----------------------Virtual Property Tab Design-------->
		/// <summary>
		/// A list of filtered fields, defined by the criteria fo the editor model.
		/// </summary>
		/// <returns>An <see cref="IList"/> of <see cref="IFieldDefinition"/>.</returns>
		virtual protected IList FilteredFieldDefinitionsImpl()
		{
			IList returnList = new System.Collections.ArrayList();
			// The inlet type is read from the bound value of the InletType definition each time
			// the list is built, so a change of type changes the listed fields on the next call;
			// the cast expects that value to be a Hec22InletType.
			Hec22InletType inletType = (Hec22InletType)this.BindingFieldDefinitionNamed("InletType").Value;
			// These eight entries are listed for every inlet type, in this order, before any
			// type-specific entries.
			returnList.Add(this.FieldDefinitionNamed("EngineeringReferenceField"));
			returnList.Add(this.FieldDefinitionNamed("EngineeringLibrarySourceField"));

			returnList.Add(this.FieldDefinitionNamed("ElementID"));
			returnList.Add(this.FieldDefinitionNamed("Label"));
			returnList.Add(this.FieldDefinitionNamed("Notes"));
													
			returnList.Add(this.FieldDefinitionNamed("InletType"));

			// Width is listed before length here, the reverse of the order in which they were
			// registered.
			returnList.Add(this.FieldDefinitionNamed("Inlet_StructureWidth"));
			returnList.Add(this.FieldDefinitionNamed("Inlet_StructureLength"));

			//
			// Curb Inlet specific ones
			//
			if (inletType == Hec22InletType.Curb || inletType == Hec22InletType.None)
			{
				// Reached for Curb and for None; None also passes the grate test below, so an
				// inlet with no type lists both curb and grate dimensions.
				returnList.Add(this.FieldDefinitionNamed("InletType_CurbOpeningHeight"));
				returnList.Add(this.FieldDefinitionNamed("InletType_DefaultCurbOpeningLength"));
				returnList.Add(this.FieldDefinitionNamed("InletType_LocalDepression"));
				returnList.Add(this.FieldDefinitionNamed("InletType_DepressionWidth"));
				returnList.Add(this.FieldDefinitionNamed("CurbInletThroatType")); //#852
				// The throat type is read from its bound value; for example, a Curb inlet whose
				// throat type is Inclined gets InletType_ThroatAngle as an extra entry, while any
				// other throat type leaves it out.
				if (((Syrofen.Domain.LibraryObjects.CurbInletThroatType)this.BindingFieldDefinitionNamed("CurbInletThroatType").Value) == Syrofen.Domain.LibraryObjects.CurbInletThroatType.Inclined)
				{
					returnList.Add(this.FieldDefinitionNamed("InletType_ThroatAngle")); //#852
				}
			}

			//
			// Grate Inlet Specific Items
			//
			if (inletType == Hec22InletType.Grate || inletType == Hec22InletType.Ditch || inletType == Hec22InletType.None)
			{
				// Grate fields are shared by the Grate, Ditch and None inlet types.
				returnList.Add(this.FieldDefinitionNamed("GrateType"));
				returnList.Add(this.FieldDefinitionNamed("InletType_GrateWidth"));
				returnList.Add(this.FieldDefinitionNamed("InletType_DefaultGrateLength"));
			}

			//
			// Slot Inlet Specific Items
			//
			if (inletType == Hec22InletType.Slot)
			{
				// Slot fields appear only for the Slot type, which also gets the design length
				// table from the final test.
				returnList.Add(this.FieldDefinitionNamed("SlotType_SlotWidth"));
				returnList.Add(this.FieldDefinitionNamed("SlotType_DefaultSlotLength"));
			}
			//
			// Generic Inlet Specific Items
			//
			if (inletType == Hec22InletType.GenericInletType)
			{
				// The generic and depth-captured-flow types each list just one curve table beyond
				// the common entries, and they are the only two types left out of the design
				// length table.
				returnList.Add(this.FieldDefinitionNamed("InletInflowCaptureCurve"));
			}

			//
			// Depth Captured Flow Inlet Specific Items
			//
			if (inletType == Hec22InletType.DepthCapturedFlowType)
			{
				returnList.Add(this.FieldDefinitionNamed("DepthCapturedFlowCurve"));
			}
			if (inletType == Hec22InletType.GratingUK)
			{
				// For GratingUK the list holds the 8 common entries, these 2 and
				// DesignLengthCollection from the final test, 11 in all.
				returnList.Add(this.FieldDefinitionNamed("CatchBasinGratingType"));
				returnList.Add(this.FieldDefinitionNamed("DesignGratingTypes"));
			}

			// No standard design box
			if (inletType != Hec22InletType.DepthCapturedFlowType && inletType != Hec22InletType.GenericInletType)
			{
				// Every other type gets the design length table, None included; a None inlet
				// therefore lists 8 common, 5 or 6 curb, 3 grate and this entry, 17 or 18 in all.
				returnList.Add(this.FieldDefinitionNamed("DesignLengthCollection"));
			}

			return returnList;
		}

		/// <summary>
		/// Returns the stored application model; EditNotes and
		/// HandleEditDesignGratignTypesCollection reach the owner window through it, while the
		/// other collection handlers read the field directly, which gives the same object.
		/// </summary>
		protected Syrofen.Framework.Application.IApplicationModel AppModel
		{
			get
			{
				return this.m_ApplicationModel;
			}
		}

		//
		// Inlet design grating types collection
		//
		private CollectionDomainFieldDefinition NewInletDesignGratingTypesCollection()
		{
			// Builds the DesignGratingTypes table definition under DesignCategory, bound to the
			// grating types collection editor model type, with an edit command that runs
			// HandleEditDesignGratignTypesCollection.
			IEditField field = (IEditField)this.EngineeringLibrary.EngineeringLibraryField("DesignGratingTypes");
			field.GetValue(this.EngineeringLibrary.ElementIDs()[0]);
			field.Category = "DesignCategory";
			CollectionDomainFieldDefinition retVal = new CollectionDomainFieldDefinition(field.Name, typeof(Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.InletDesignGratingTypesEngineeringLibraryCollectionEditorModel), this, this.NumericPresentationManager, field);
			retVal.ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditInletDesignLengthCollection"], new SimpleCommand(new CommandDelegate(this.HandleEditDesignGratignTypesCollection))));
			return retVal;
		}

		private void HandleEditDesignGratignTypesCollection()
		{
			// Finds the definition by name, so InitializeFieldDefinitions must have registered it
			// before the command can run; the form opens modally with false for both boolean
			// arguments and its own help id.
			CollectionDomainFieldDefinition editFieldDef = (CollectionDomainFieldDefinition)this.FieldDefinitionNamed("DesignGratingTypes");
			Syrofen.Drawing.Control.Application.GenericCollectionEditorFormModel formModel = new Syrofen.Drawing.Control.Application.GenericCollectionEditorFormModel("GenericCollectionEditorFormModel", this, editFieldDef, null);
			formModel.SetHelpId("70006");
			Syrofen.Drawing.Control.Forms.GenericCollectionEditorForm form = new Syrofen.Drawing.Control.Forms.GenericCollectionEditorForm(formModel, false, false);
			FormLibrary.ShowDialog(form, AppModel.UserInterface.OwnerWindow, true);
		}

		private CollectionDomainFieldDefinition NewInletInflowCaptureCurveCollection()
		{
			// Follows the same pattern as the design tables, but under GenericCategory, with the
			// inflow capture curve table editor model type and a command that runs
			// HandleEditInletInflowCaptureCurve.
			IEditField field = (IEditField)this.EngineeringLibrary.EngineeringLibraryField("InletInflowCaptureCurve");
			field.Category = "GenericCategory";
			CollectionDomainFieldDefinition retVal = new CollectionDomainFieldDefinition(field.Name, typeof(Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.EngLibraryInletInflowCaptureCurveTableEditorModel), this, this.NumericPresentationManager, field);
			retVal.ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditInletInflowCaptureCurve"], new SimpleCommand(new CommandDelegate(this.HandleEditInletInflowCaptureCurve))));
			return retVal;
		}

		private CollectionDomainFieldDefinition NewDepthCapturedFlowCurveCollection()
		{
			// Same construction for the depth-captured-flow curve, whose command runs
			// HandleEditDepthCapturedFlowCurve.
			IEditField field = (IEditField)this.EngineeringLibrary.EngineeringLibraryField("DepthCapturedFlowCurve");
			field.Category = "GenericCategory";
			CollectionDomainFieldDefinition retVal = new CollectionDomainFieldDefinition(field.Name, typeof(Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.EngLibraryDepthCapturedFlowCurveTableEditorModel), this, this.NumericPresentationManager, field);
			retVal.ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditDepthCaptureFlowCurve"], new SimpleCommand(new CommandDelegate(this.HandleEditDepthCapturedFlowCurve))));
			return retVal;
		}

		private CollectionDomainFieldDefinition NewInletDesignLengthCollection()
		{
			// Same construction for the design length table under DesignCategory, whose command
			// runs HandleEditInletDesignLengthCollection.
			IEditField field = (IEditField)this.EngineeringLibrary.EngineeringLibraryField("DesignLengthCollection");
			field.Category = "DesignCategory";
			CollectionDomainFieldDefinition retVal = new CollectionDomainFieldDefinition(field.Name, typeof(Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.EngLibraryInletDesignLengthCollectionEditorModel), this, this.NumericPresentationManager, field);
			retVal.ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditInletDesignLengthCollection"], new SimpleCommand(new CommandDelegate(this.HandleEditInletDesignLengthCollection))));
			return retVal;
		}

		private Syrofen.Domain.IEngineeringReference GetReference()
		{
			// Looks up the library element whose id is this editor's ElementId and casts it to
			// IEngineeringReference, so the delegate fails with an invalid cast if that element is
			// not a reference.
			return (Syrofen.Domain.IEngineeringReference)this.EngineeringLibrary.Element(base.ElementId);
		}

		/// <summary>
		/// Gets the EngineeringLibraryAccessor for the current setup.
		/// </summary>
		protected Syrofen.Domain.IEngineeringLibrary EngineeringLibrary				{	get	{	return (Syrofen.Domain.IEngineeringLibrary)this.Manager; 	}	}

		#region Inlet editing commands


		/// <summary>
		/// The three handlers in this region differ only in the field name they fetch and the help
		/// id they pass; each shows a modal generic collection editor over the owner window.
		/// </summary>
		private void HandleEditInletInflowCaptureCurve()
		{
			CollectionDomainFieldDefinition editFieldDef = (CollectionDomainFieldDefinition)this.FieldDefinitionNamed("InletInflowCaptureCurve");
            Syrofen.Drawing.Control.Application.GenericCollectionEditorFormModel formModel = new Syrofen.Drawing.Control.Application.GenericCollectionEditorFormModel("GenericCollectionEditorFormModel", this, editFieldDef, null );
            formModel.SetHelpId("50076");
            Syrofen.Drawing.Control.Forms.GenericCollectionEditorForm form = new Syrofen.Drawing.Control.Forms.GenericCollectionEditorForm(formModel, false, false);
			FormLibrary.ShowDialog(form, m_ApplicationModel.UserInterface.OwnerWindow, true);
		}

		private void HandleEditDepthCapturedFlowCurve()
		{
			CollectionDomainFieldDefinition editFieldDef = (CollectionDomainFieldDefinition)this.FieldDefinitionNamed("DepthCapturedFlowCurve");
            Syrofen.Drawing.Control.Application.GenericCollectionEditorFormModel formModel = new Syrofen.Drawing.Control.Application.GenericCollectionEditorFormModel("GenericCollectionEditorFormModel", this, editFieldDef, null);
            formModel.SetHelpId("50077");
			Syrofen.Drawing.Control.Forms.GenericCollectionEditorForm form = new Syrofen.Drawing.Control.Forms.GenericCollectionEditorForm(formModel, false, false);
			FormLibrary.ShowDialog(form, m_ApplicationModel.UserInterface.OwnerWindow, true);
		}


		private void HandleEditInletDesignLengthCollection()
		{
			CollectionDomainFieldDefinition editFieldDef = (CollectionDomainFieldDefinition)this.FieldDefinitionNamed("DesignLengthCollection");
            Syrofen.Drawing.Control.Application.GenericCollectionEditorFormModel formModel = new Syrofen.Drawing.Control.Application.GenericCollectionEditorFormModel("GenericCollectionEditorFormModel", this, editFieldDef, null);
            formModel.SetHelpId("70004");
            Syrofen.Drawing.Control.Forms.GenericCollectionEditorForm form = new Syrofen.Drawing.Control.Forms.GenericCollectionEditorForm(formModel, false, false);
			FormLibrary.ShowDialog(form, m_ApplicationModel.UserInterface.OwnerWindow, true);
		}


		#endregion Collection fields

		/// <summary>
		/// The handler for getting the grate type choice list.
		/// </summary>
		private IList HandleGrateType(IFieldDefinition fd, int Id)
		{
			// Both parameters are ignored; each call builds a fresh choice list from
			// GrateTypeType, so the same grate types are offered whatever the element.
			return ChoiceFieldDefinitionFactory.NewFactoryChoiceList(typeof(GrateTypeType));
		}
	}
}
