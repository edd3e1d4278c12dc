/*
 * Sets up an editing model for storm event group records in an engineering library, describing
 * every editable field along with its formatter, choice list or collection editor. The constructor
 * stores the read-only flag and the application model, then builds the field definitions, which
 * read values through the modeling element manager cast to IEngineeringLibrary. Commit pushes base
 * changes, then commits the library if it is editable, then raises an items-modified event. Edit
 * commands open modal collection or notes dialogs; some of them commit afterwards. A change to the
 * storm event group type commits at once, and a flag stops nested commits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Grid.Forms;

using Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary;

using Syrofen.Drawing.Control.Application;

using Syrofen.Support.Units;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Framework.Dialogs;


namespace Syrofen.StormSewer.EditorModel.EngineeringLibrary
{
	/// <summary>
	/// Editor model for storm event group objects in the engineering library.
	/// </summary>
	public class StormEventGroupLibraryEditorModel : DomainElementEditorModelBase
	{
		/// <summary>
		/// Creates a new instance of a StormEventGroupLibraryEditorModel.
		/// </summary>
		public StormEventGroupLibraryEditorModel(IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, 
			UndoManager aundomanager, IDomainProject project, IApplicationModel aapplicationModel, bool isReadOnly) : base("StormEventGroupLibraryEditorModel", 105, amanager, anpm,
			achannel, aundomanager, project)
		{
			// Both fields must be set before InitializeFieldDefinitions runs. That method returns
			// without adding any definitions when m_applicationModel is null, and it passes the
			// application model into the depth storm event collection's default value.
			m_boolIsReadOnly = isReadOnly;
			m_applicationModel = aapplicationModel;

			InitializeFieldDefinitions();
		}

		/// <summary>
		/// Send local changes back to the modeling element manager.
		/// </summary>
		public override int Commit()
		{
			// The base count is returned unchanged. The library commit and the change notification
			// below do not add to it.
			int count = base.Commit();

			// The library is committed only when it exists and reports itself editable. Otherwise
			// only the base commit takes effect.
			if (this.EngineeringLibrary != null && this.EngineeringLibrary.IsEditable)
			{
				this.EngineeringLibrary.Commit();
			}

			// An empty list with ItemsModified tells listeners that something changed without
			// naming particular items.
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));

			return count; 
		}


		/// <summary>
		/// Indicates whether the user is allowed to change any of the fields on this editor model.
		/// </summary>
		public override bool AllowEdit
		{
			get
			{
				// The result is simply the inverse of IsReadOnly. AllowNew uses the same rule.
				if (IsReadOnly)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
		}


		/// <summary>
		/// Indicates whether the user is allowed to create new instances using this editor model, via
		/// the <see cref="CreateElement"/> method.
		/// </summary>
		public override bool AllowNew
		{
			get
			{
				return !IsReadOnly;
			}
		}


		/// <summary>
		/// Indicates whether the user is allowed to remove instances using this editor model, via
		/// the <see cref="RemoveElement"/> method.
		/// </summary>
		public override bool AllowRemove
		{
			get
			{
				return IsReadOnly && false;
			}
		}


		/// <summary>
		/// Gets the preferred label, which is shown in such places as column headers,
		/// dialog boxes, context menus and plan view labels.
		/// </summary>
		public override string Label
		{
			get
			{
				// The text key is the model's Name lowercased with the invariant culture, so the
				// lookup does not vary with the user's locale. For example, a Name of
				// "StormEventGroupLibraryEditorModel" gives the key
				// "stormeventgrouplibraryeditormodel".
				return TextManager.Current[Name.ToLower(CultureInfo.InvariantCulture)];
			}
		}

		/// <summary>
		/// Determines whether the instances being edited through this editor model can be altered.
		/// </summary>
		public virtual bool IsReadOnly
		{
			get
			{
				// This is fixed for the model's lifetime by the constructor argument; nothing in
				// this class changes it.
				return m_boolIsReadOnly;
			}
		}

		/// <summary>
		/// Initializes <see cref="DomainElementEditorModelBase.FieldDefinitions"/>
		/// to contain <see cref="IFieldDefinition"/> objects that describe the editable fields.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			// Without an application model, no field definitions are added at all, so
			// FieldDefinitions stays empty.
			if (m_applicationModel == null)
			{
				return;
			}
			
			// The variable f is reused for each library field in turn. Each definition is
			// configured right after it is added through FieldDefinitions[Count - 1], which relies
			// on Add appending at the end.
			IField f = null;

			// The reference and source fields get GetReference as a delegate, so they look up the
			// current element each time they read rather than holding one instance. Both are
			// marked read-only.
			IField field = new EngineeringReferenceGuidField(new EngineeringReferenceDelegate(GetReference));
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

			IField field2 = new EngineeringLibrarySourceField(new EngineeringReferenceDelegate(GetReference));
			FieldDefinitions.Add(new DomainFieldDefinition(this, field2, field2.Name, ""));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

			// ElementID comes from the modeling element manager rather than the library and is
			// shown read-only under the general category.
			f = Manager.ModelingElementField("ElementID");
			f.Category = "GeneralCategory";

			FieldDefinitions.Add(new DomainFieldDefinition(this, f, f.Name, 0));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

			// Label is also forced read-only, even though it has an editable default value.
			f = Manager.ModelingElementField("Label");
			f.Category = "GeneralCategory";

			FieldDefinitions.Add(new DomainFieldDefinition(this, f, f.Name, (f as IEditField).DefaultValue));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

			// Notes stays editable and gains an extra "edit" command that opens the notes dialog
			// through EditNotes.
			f = Manager.ModelingElementField("Notes");
			f.Category = "GeneralCategory";
			FieldDefinitions.Add(new DomainFieldDefinition(this, f, f.Name, (f as IEditField).DefaultValue));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit"], new SimpleCommand(new CommandDelegate(EditNotes))));

			// Changing the group type raises ValueSet, which commits straight away through
			// StormEventGroupType_ValueSet. The Hydro35, table equation, collection, rain file and
			// UK groups below all sit side by side in the same list.
			f = EngineeringLibrary.EngineeringLibraryField("StormEventGroupType");
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(f.Name, this, (IEnumeratedField)f));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(StormEventGroupType_ValueSet);

			// Hydro35Type
			f = EngineeringLibrary.EngineeringLibraryField("Hydro35Type_TwoYearFiveMinuteDepth");
			// All six Hydro35 depth fields share the InMm numeric formatter.
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, (f as IEditField).DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.InMm)]));

			f = EngineeringLibrary.EngineeringLibraryField("Hydro35Type_TwoYearFifteenMinuteDepth");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, (f as IEditField).DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.InMm)]));

			f = EngineeringLibrary.EngineeringLibraryField("Hydro35Type_TwoYearSixtyMinuteDepth");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, (f as IEditField).DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.InMm)]));

			f = EngineeringLibrary.EngineeringLibraryField("Hydro35Type_OneHundredYearFiveMinuteDepth");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, (f as IEditField).DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.InMm)]));

			f = EngineeringLibrary.EngineeringLibraryField("Hydro35Type_OneHundredYearFifteenMinuteDepth");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, (f as IEditField).DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.InMm)]));

			f = EngineeringLibrary.EngineeringLibraryField("Hydro35Type_OneHundredYearSixtyMinuteDepth");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, (f as IEditField).DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.InMm)]));

			// TableEquationType
			f = EngineeringLibrary.EngineeringLibraryField("TableEquationType_CoeffA");
			// The four table equation coefficient and exponent fields use the Scalar formatter.
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, (f as IEditField).DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Scalar)]));

			f = EngineeringLibrary.EngineeringLibraryField("TableEquationType_CoeffB");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, (f as IEditField).DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Scalar)]));

			f = EngineeringLibrary.EngineeringLibraryField("TableEquationType_ExponM");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, (f as IEditField).DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Scalar)]));

			f = EngineeringLibrary.EngineeringLibraryField("TableEquationType_ExponN");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, (f as IEditField).DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Scalar)]));

			f = EngineeringLibrary.EngineeringLibraryField("TableEquationType_DurationUnit");
			// The duration unit is a pick-only choice. Its list comes from HandleDurationUnitList,
			// whose entries carry the unit label as Key (shown to the user) and the unit index as
			// Value (stored).
			FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, f, f.Name, (f as IEditField).DefaultValue));

			(FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceDisplayMember = "Key";
			(FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceValueMember = "Value";
			(FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoicesDelegate = new ChoicesDelegate(HandleDurationUnitList);
			(FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).PickOnly = true;

			//IDFCurveEquationCollection
			f = EngineeringLibrary.EngineeringLibraryField("StormEventsCollection");
			// This definition and the next four are all built on the same StormEventsCollection
			// field. They differ in definition name, in the editor model type, and in the edit
			// command attached.
			FieldDefinitions.Add(new CollectionDomainFieldDefinition("IDFCurveEquation", typeof(IDFCurveEquationCollectionTableEditorModel), this, NumericPresentationManager, f, "IDFCurveEquation", (f as IEditField).DefaultValue));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditIDFCurveEquation"], new SimpleCommand(new CommandDelegate(EditIDFCurveEquation))));

			//IDFPolplynomialLogCollection
			FieldDefinitions.Add(new CollectionDomainFieldDefinition("IDFPolynomialLog", typeof(IDFPolynomialLogCollectionTableEditorModel), this, NumericPresentationManager, f, "IDFPolynomialLog", (f as IEditField).DefaultValue));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditIDFPolynomialLog"], new SimpleCommand(new CommandDelegate(EditIDFPolynomialLog))));

			//IDFUserDefinedCollection
			FieldDefinitions.Add(new CollectionDomainFieldDefinition("IDFUserDefinedCollection", typeof(IDFUserDefinedCollectionTableEditorModel), this, NumericPresentationManager, f, "IDFUserDefinedCollection", (f as IEditField).DefaultValue));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditIDFUserDefinedCollection"], new SimpleCommand(new CommandDelegate(EditIDFUserDefinedCollection))));

			// RainFileStormEventsCollection
			FieldDefinitions.Add(new CollectionDomainFieldDefinition("RainFileStormEventsCollection", typeof(RainFileStormEventsCollection), this, NumericPresentationManager, f, "RainFileStormEventsCollection", null));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditRainFileStormEventsCollection"], new SimpleCommand(new CommandDelegate(EditRainFileStormEventsCollection))));

			// StormEventsCollection.
			FieldDefinitions.Add(new CollectionDomainFieldDefinition(f.Name, typeof(DepthStormEventCollectionTableEditorModel), this, NumericPresentationManager, f, f.Name, new CollectionEventArgs(m_applicationModel)));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit"], new SimpleCommand(new CommandDelegate(EditDepthStormEventCollection))));

			// The event count is added with a default of 0 and no formatter or read-only setting.
			f = EngineeringLibrary.EngineeringLibraryField("StormEventsCollectionCount");
			FieldDefinitions.Add(new DomainFieldDefinition(this, f, f.Name, 0));

			f = EngineeringLibrary.EngineeringLibraryField("RainDataFileType");
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(f.Name, this, (IEnumeratedField)f));

			f = EngineeringLibrary.EngineeringLibraryField("RainDataFileType_RainFile");
			FieldDefinitions.Add(new DomainFieldDefinition(this, f, f.Name, (f as IEditField).DefaultValue));

			f = EngineeringLibrary.EngineeringLibraryField("RainUnits");
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(f.Name, this, (IEnumeratedField)f));

			// UKStandard
			f = EngineeringLibrary.EngineeringLibraryField("UKStandardType_R");
			// The UK standard and flood estimation fields pass
			// UnitConversionManager.UnitIndex.PercentPercent where the other unitized definitions
			// pass the field's DefaultValue. They pair it with the OutPercent, InMm or Scalar
			// formatter.
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, UnitConversionManager.UnitIndex.PercentPercent, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.OutPercent)]));

			f = EngineeringLibrary.EngineeringLibraryField("UKStandardType_M560");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, UnitConversionManager.UnitIndex.PercentPercent, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.InMm)]));

			f = EngineeringLibrary.EngineeringLibraryField("UKStandardLocation");
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(f.Name, this, (IEnumeratedField)f));

			f = EngineeringLibrary.EngineeringLibraryField("FloodEstimationHandbookUKType_C");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, UnitConversionManager.UnitIndex.PercentPercent, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Scalar)]));

			f = EngineeringLibrary.EngineeringLibraryField("FloodEstimationHandbookUKType_d1");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, UnitConversionManager.UnitIndex.PercentPercent, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Scalar)]));

			f = EngineeringLibrary.EngineeringLibraryField("FloodEstimationHandbookUKType_d2");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, UnitConversionManager.UnitIndex.PercentPercent, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Scalar)]));

			f = EngineeringLibrary.EngineeringLibraryField("FloodEstimationHandbookUKType_d3");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, UnitConversionManager.UnitIndex.PercentPercent, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Scalar)]));

			f = EngineeringLibrary.EngineeringLibraryField("FloodEstimationHandbookUKType_e");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, UnitConversionManager.UnitIndex.PercentPercent, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Scalar)]));

			f = EngineeringLibrary.EngineeringLibraryField("FloodEstimationHandbookUKType_f");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, f, f.Name, UnitConversionManager.UnitIndex.PercentPercent, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Scalar)]));
		}


		/// <summary>
		/// Gets the generic engineering library.
		/// </summary>
		protected IEngineeringLibrary EngineeringLibrary
		{
			get
			{
				// This is a direct cast, so a manager that does not implement IEngineeringLibrary
				// throws InvalidCastException on first access.
				return (IEngineeringLibrary)Manager;
			}
		}

		
		private void EditNotes()
		{
			// The notes dialog is modal over the application's owner window. Unlike some
			// collection editors here, no Commit follows it.
			NotesFieldEditorFormModel fieldEditorFormModel = new NotesFieldEditorFormModel(m_applicationModel, this);
			NotesFieldEditorForm fieldEditorForm = new NotesFieldEditorForm(fieldEditorFormModel);
			FormLibrary.ShowDialog(fieldEditorForm, m_applicationModel.UserInterface.OwnerWindow, true);
		}

		private IList GetUnitListFor(Syrofen.Support.Units.Dimension dimension)
		{
			// Units come from the dimension already sorted, so the choice list keeps that order.
			IList availableUnits = dimension.AvailableUnitsSorted;

			IList unitEntries = new ArrayList(availableUnits.Count);

			for (int i = 0; i < availableUnits.Count; ++i)
			{
				// Each entry pairs the unit's Label with its unit index cast to int. The Key and
				// Value members set on the duration unit choice refer to these two parts.
				unitEntries.Add(new DictionaryEntryEx(((Unit)availableUnits[i]).Label, (int)UnitConversionManager.Current.UnitIndexFor((Unit)availableUnits[i])));   
			} 

			return unitEntries;
		}


		private IEngineeringReference GetReference()
		{
			// The lookup uses the element ID currently being edited, and the result is cast to
			// IEngineeringReference, so that element must implement it.
			return (IEngineeringReference)EngineeringLibrary.Element(ElementId);
		}


		private IList HandleDurationUnitList(IFieldDefinition fd, int id)
		{
			// Time is the dimension for the table equation duration unit. The id argument is not
			// used, so every row gets the same list.
			return GetUnitListFor(Dimension.Time);
		}

		private IList HandleIntensityUnitList(IFieldDefinition fd, int id)
		{
			return GetUnitListFor(Dimension.RainfallIntensity);
		}

		private void EditIDFCurveEquation()
		{
			// The definition is found by the name given when it was added ("IDFCurveEquation").
			// Renaming one without the other breaks the cast or the lookup.
			CollectionDomainFieldDefinition fd = (CollectionDomainFieldDefinition)(this.FieldDefinitionNamed("IDFCurveEquation"));

			GenericCollectionEditorFormModel nodesEditorModel = new GenericCollectionEditorFormModel("GenericCollectionEditorFormModel", this, fd, null);
			// Each collection editor sets its own help ID. The two false flags passed to the form
			// are the same for all five editors.
			nodesEditorModel.SetHelpId("60062");
			GenericCollectionEditorForm nodesEditorForm = new GenericCollectionEditorForm(nodesEditorModel, false, false);
			// No Commit follows this dialog or the polynomial log one. Changes made there wait for
			// the next commit.
			FormLibrary.ShowDialog(nodesEditorForm, m_applicationModel.UserInterface.OwnerWindow, true);
		}

		private void EditIDFPolynomialLog()
		{
			CollectionDomainFieldDefinition fd = (CollectionDomainFieldDefinition)(this.FieldDefinitionNamed("IDFPolynomialLog"));

			GenericCollectionEditorFormModel nodesEditorModel = new GenericCollectionEditorFormModel("GenericCollectionEditorFormModel", this, fd, null);
			nodesEditorModel.SetHelpId("60063");
			GenericCollectionEditorForm nodesEditorForm = new GenericCollectionEditorForm(nodesEditorModel, false, false);
			FormLibrary.ShowDialog(nodesEditorForm, m_applicationModel.UserInterface.OwnerWindow, true);
		}

		private void EditIDFUserDefinedCollection()
		{
			// This reads the user-defined collection definition by the same name it was registered
			// under in InitializeFieldDefinitions.
			CollectionDomainFieldDefinition fd = (CollectionDomainFieldDefinition)(this.FieldDefinitionNamed("IDFUserDefinedCollection"));

			GenericCollectionEditorFormModel nodesEditorModel = new GenericCollectionEditorFormModel("GenericCollectionEditorFormModel", this, fd, null);
			nodesEditorModel.SetHelpId("45002");
			GenericCollectionEditorForm nodesEditorForm = new GenericCollectionEditorForm(nodesEditorModel, false, false);
			FormLibrary.ShowDialog(nodesEditorForm, m_applicationModel.UserInterface.OwnerWindow, true);
			// Committing right after the modal dialog closes pushes the collection edits into the
			// library at once, whatever the user did in the dialog.
			Commit();
		}

		private void EditRainFileStormEventsCollection()
		{
			// This definition was registered with the RainFileStormEventsCollection type itself
			// rather than a table editor model, and with a null default.
			CollectionDomainFieldDefinition fd = (CollectionDomainFieldDefinition)(this.FieldDefinitionNamed("RainFileStormEventsCollection"));

			GenericCollectionEditorFormModel nodesEditorModel = new GenericCollectionEditorFormModel("RainFileStormEventsCollection", this, fd, null);
			nodesEditorModel.SetHelpId("45002");
			GenericCollectionEditorForm nodesEditorForm = new GenericCollectionEditorForm(nodesEditorModel, false, false);
			FormLibrary.ShowDialog(nodesEditorForm, m_applicationModel.UserInterface.OwnerWindow, true);
			// As with the user-defined collection, the rain file edits are committed as soon as
			// the dialog closes.
			Commit();
		}

		private void EditDepthStormEventCollection()
		{
			// This looks the definition up by "StormEventsCollection", which must match the Name
			// of the library field it was registered under.
			CollectionDomainFieldDefinition fd = (CollectionDomainFieldDefinition)(this.FieldDefinitionNamed("StormEventsCollection"));

			GenericCollectionEditorFormModel nodesEditorModel = new GenericCollectionEditorFormModel("StormEventsCollection", this, fd, null);
			nodesEditorModel.SetHelpId("60064");
			GenericCollectionEditorForm nodesEditorForm = new GenericCollectionEditorForm(nodesEditorModel, false, false);
			FormLibrary.ShowDialog(nodesEditorForm, m_applicationModel.UserInterface.OwnerWindow, true);
			// The depth storm event edits are committed after the dialog too.
			Commit();
		}



		private void StormEventGroupType_ValueSet(object sender, EventArgs e)
		{
			// This guard stops a nested Commit if committing raises ValueSet again during the
			// call. The finally block clears the flag even when Commit throws, so later type
			// changes still commit.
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
		/// This is set once in the constructor and backs IsReadOnly.
		/// </summary>
		private bool m_boolIsReadOnly;
		/// <summary>
		/// This supplies the dialog owner window and the collection default arguments. It is also
		/// the switch that decides whether any field definitions are built.
		/// </summary>
		private Syrofen.Framework.Application.IApplicationModel m_applicationModel;
		/// <summary>
		/// This is true only while StormEventGroupType_ValueSet is inside its Commit call.
		/// </summary>
		private bool m_boolIsCommitting;
	}
}
