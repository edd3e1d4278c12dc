/*
 * Editor model for the LID controls library. It derives from DomainElementEditorModelBase and
 * treats its Manager as an IEngineeringLibrary for field lookups, element references and
 * committing. The read-only flag given at construction controls AllowEdit and AllowNew, while
 * AllowRemove is fixed to false. InitializeFieldDefinitions adds two read-only reference fields
 * that resolve the current element through GetReference, then the identification fields and then
 * the control type choice. It ends with numeric fields under LIDControlsCategory, each with its
 * own formatter. Commit first runs the base commit, then commits the library when it is editable,
 * and then raises an ItemsModified event.
 */
using System;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Dialogs;

namespace Syrofen.StormSewer.EditorModel.EngineeringLibrary {

	/// <summary>
	/// Unlike the other library editors, this model stores its own read-only flag and application
	/// model instead of relying on StormSewerEngineeringLibraryEditorModelBase.
	/// </summary>
	public class LIDControlsLibraryEditorModel : DomainElementEditorModelBase
	{
		/// <summary>
		/// This field is set only in the constructor and is read through the virtual IsReadOnly, so
		/// a subclass can override the effective value.
		/// </summary>
		private bool m_boolIsReadOnly;
		/// <summary>
		/// The application model supplies the owner window and the model for the notes dialog
		/// opened by EditNotes.
		/// </summary>
		private IApplicationModel m_applicationModel;

		#region Constructors
		/// <summary>
		/// The base receives a fixed name and element type id, and Label later uses the Name for
		/// its text lookup.
		/// </summary>
		public LIDControlsLibraryEditorModel(IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IDomainProject  project, IApplicationModel aapplicationModel, bool isReadOnly)
			: base("LIDControlsLibraryEditorModel", 21, amanager, anpm, achannel, aundomanager, project)
		{
			m_boolIsReadOnly = isReadOnly;
			m_applicationModel = aapplicationModel;
		}
		#endregion

		#region Public methods
		/// <summary>
		/// The value returned is the base commit result. The library is committed only when Manager
		/// is an IEngineeringLibrary that reports IsEditable, and the event that follows is raised
		/// in every case.
		/// </summary>
		public override int Commit()
		{
			int result = base.Commit ();

			if(EngineeringLibrary != null && EngineeringLibrary.IsEditable)
			{
				EngineeringLibrary.Commit();
			}

			// Raising ItemsModified with an empty list makes listeners refresh after the commit.
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new System.Collections.ArrayList()));

			return result;
		}
		#endregion //Public methods

		#region Public properties
		
		/// <summary>
		/// AllowEdit works out to the same value as AllowNew, !IsReadOnly.
		/// </summary>
		public override bool AllowEdit
		{
			get
			{
				if(IsReadOnly)
				{
					return false;
				}
				return true;
			}
		}

		public override bool AllowNew
		{
			get
			{
				return !IsReadOnly;
			}
		}

		public override bool AllowRemove
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Lowercasing with the invariant culture keeps the text key the same whatever the current
		/// culture is; for example, under a Turkish culture "I" would otherwise lowercase to a
		/// dotless i.
		/// </summary>
		public override string Label
		{
			get
			{
				return TextManager.Current[Name.ToLower(CultureInfo.InvariantCulture)];
			}
		}

		/// <summary>
		/// true means the object edited is read-only.
		/// </summary>
		public virtual bool IsReadOnly
		{
			get 
			{
				return this.m_boolIsReadOnly;
			}
		}

		#endregion // Public properties

		#region Protected methods
		/// <summary>
		/// Every definition is added in order, and each ReadOnly or ExtraEditCommands adjustment
		/// acts on the last entry of FieldDefinitions. For that reason each adjustment must
		/// directly follow its Add.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			IField fld = null;

			// Hook in helpers for ElementId and Library Source
			IField referenceFld = new EngineeringReferenceGuidField(new EngineeringReferenceDelegate(GetReference));
			FieldDefinitions.Add(new DomainFieldDefinition(this, referenceFld, referenceFld.Name, 0));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

			IField referenceLibraryFld = new EngineeringLibrarySourceField(new EngineeringReferenceDelegate(GetReference));
			FieldDefinitions.Add(new DomainFieldDefinition(this, referenceLibraryFld, referenceLibraryFld.Name, String.Empty));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnly = true;

			// ElementID and Label are locked read-only. Notes stays editable and also gets an edit
			// command that opens the notes dialog.
			fld = Manager.ModelingElementField("ElementID");
			fld.Category = "GeneralCategory";
			FieldDefinitions.Add(new DomainFieldDefinition(this, (fld as IEditField), fld.Name, 0));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnly = true;

			fld = Manager.ModelingElementField("Label");
			fld.Category = "GeneralCategory";
			FieldDefinitions.Add(new DomainFieldDefinition(this, (fld as IEditField), fld.Name, (fld as IEditField).DefaultValue));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnly = true;

			fld = Manager.ModelingElementField("Notes");
			fld.Category = "GeneralCategory";
			FieldDefinitions.Add(new DomainFieldDefinition(this, (fld as IEditField), fld.Name, (fld as IEditField).DefaultValue));
			((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit"], new SimpleCommand(new CommandDelegate(EditNotes))));

			// The control type comes from the engineering library and becomes a choice field. Here
			// EngineeringLibrary must be non-null, whereas Commit checks for null.
			fld = (EngineeringLibrary.EngineeringLibraryField("LIDControlType") as IEditField);
			fld.Category = "LIDControlsCategory";
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(fld.Name,this,fld as IEnumeratedField));

			// Each call adds one unitized numeric field, and the order of these calls is the order
			// of the definitions. The formatter argument decides how each value is displayed, for
			// example Depth or FractionLabel.
			InitializeFieldDefinition("LIDControl_SurfaceStorageDepth", "LIDControlsCategory", StandardNumericFormatters.Depth);
			InitializeFieldDefinition("LIDControl_VegetativeCoverFraction", "LIDControlsCategory", StandardNumericFormatters.FractionLabel);
			InitializeFieldDefinition("LIDControl_SurfaceManningsN", "LIDControlsCategory", StandardNumericFormatters.Roughness_Mannings);
			InitializeFieldDefinition("LIDControl_SurfaceSlope", "LIDControlsCategory", StandardNumericFormatters.Slope);
			InitializeFieldDefinition("LIDControl_SwaleSideSlope", "LIDControlsCategory", StandardNumericFormatters.Slope2);

			InitializeFieldDefinition("LIDControl_SoilThickness", "LIDControlsCategory", StandardNumericFormatters.Depth);
			InitializeFieldDefinition("LIDControl_SoilPorosity", "LIDControlsCategory", StandardNumericFormatters.FractionLabel);
			InitializeFieldDefinition("LIDControl_FieldCapacity", "LIDControlsCategory", StandardNumericFormatters.FractionLabel);
			InitializeFieldDefinition("LIDControl_WiltingPoint", "LIDControlsCategory", StandardNumericFormatters.FractionLabel);
			InitializeFieldDefinition("LIDControl_SoilConductivity", "LIDControlsCategory", StandardNumericFormatters.VelocityPreferenceFormatter);
			InitializeFieldDefinition("LIDControl_SoilConductivitySlope", "LIDControlsCategory", StandardNumericFormatters.FractionLabel);
			InitializeFieldDefinition("LIDControl_SuctionHead", "LIDControlsCategory", StandardNumericFormatters.Depth);

			InitializeFieldDefinition("LIDControl_StorageHeight", "LIDControlsCategory", StandardNumericFormatters.Depth);
			InitializeFieldDefinition("LIDControl_StorageVoidRatio", "LIDControlsCategory", StandardNumericFormatters.FractionLabel);
			InitializeFieldDefinition("LIDControl_StorageConductivity", "LIDControlsCategory", StandardNumericFormatters.VelocityPreferenceFormatter);
			InitializeFieldDefinition("LIDControl_StorageCloggingFactor", "LIDControlsCategory", StandardNumericFormatters.UnitPreferenceFormatter);

			InitializeFieldDefinition("LIDControl_UnderdrainCoefficient", "LIDControlsCategory", StandardNumericFormatters.UnderdrainCoefficientFormatter);
			InitializeFieldDefinition("LIDControl_UnderdrainExponent", "LIDControlsCategory", StandardNumericFormatters.UnitPreferenceFormatter);
			InitializeFieldDefinition("LIDControl_UnderdrainHeights", "LIDControlsCategory", StandardNumericFormatters.Depth);
			InitializeFieldDefinition("LIDControl_UnderdrainDelay", "LIDControlsCategory", StandardNumericFormatters.Time);

			InitializeFieldDefinition("LIDControl_PavementThickness", "LIDControlsCategory", StandardNumericFormatters.Depth);
			InitializeFieldDefinition("LIDControl_PavementVoidRatio", "LIDControlsCategory", StandardNumericFormatters.FractionLabel);
			InitializeFieldDefinition("LIDControl_ImperviousSurfaceFraction", "LIDControlsCategory", StandardNumericFormatters.FractionLabel);
			InitializeFieldDefinition("LIDControl_PavementPermeability", "LIDControlsCategory", StandardNumericFormatters.VelocityPreferenceFormatter);
			InitializeFieldDefinition("LIDControl_PavementCloggingFactor", "LIDControlsCategory", StandardNumericFormatters.UnitPreferenceFormatter);

			InitializeFieldDefinition("LIDControl_DrainageMatThickness", "LIDControlsCategory", StandardNumericFormatters.Depth);
			InitializeFieldDefinition("LIDControl_DrainageMatVoidFraction", "LIDControlsCategory", StandardNumericFormatters.FractionLabel);
			InitializeFieldDefinition("LIDControl_DrainageMatMannings", "LIDControlsCategory", StandardNumericFormatters.UnitPreferenceFormatter);
		}

		/// <summary>
		/// The helper fetches the library field, assigns the category, and wraps the field with its
		/// DefaultValue and the formatter registered under the given formatter's name.
		/// </summary>
		private void InitializeFieldDefinition(string fieldName, string category, StandardNumericFormatters formatter)
		{
			IEditField fld = (EngineeringLibrary.EngineeringLibraryField(fieldName) as IEditField);
			fld.Category = category;
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fld, fld.Name, fld.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(formatter)]));
		}

		/// <summary>
		/// The as-cast returns null when Manager is not an IEngineeringLibrary. Commit guards
		/// against that case, while InitializeFieldDefinition and GetReference dereference the
		/// value directly.
		/// </summary>
		protected IEngineeringLibrary EngineeringLibrary
		{
			get
			{
				return Manager as IEngineeringLibrary;
			}
		}

		/// <summary>
		/// The lookup uses the ElementId current at call time, and the cast throws if that element
		/// is not an IEngineeringReference.
		/// </summary>
		private IEngineeringReference GetReference()
		{
			return (IEngineeringReference) EngineeringLibrary.Element(ElementId);
		}

		/// <summary>
		/// The notes dialog's result is ignored here, and unlike the hydrograph editor no save step
		/// follows it.
		/// </summary>
		private void EditNotes()
		{
			NotesFieldEditorFormModel model = new NotesFieldEditorFormModel(m_applicationModel,this);
			NotesFieldEditorForm form = new NotesFieldEditorForm(model);
			FormLibrary.ShowDialog(form, m_applicationModel.UserInterface.OwnerWindow, true);
		}
		#endregion //Protected methods
	}
}
