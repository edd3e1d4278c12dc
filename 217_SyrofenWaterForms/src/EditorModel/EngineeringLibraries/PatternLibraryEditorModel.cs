/*
 * Builds the property-grid field list for one pattern entry of an engineering library, where the
 * manager is the library itself. InitializeFieldDefinitions first adds read-only Guid and source
 * fields that reach the entry through GetEngineeringReference. It then adds a read-only ElementID
 * and editable Label and Notes, all three in the standard fields category. Last come the listed
 * pattern fields that the library holds, each built by EngineeringLibraryEditorModelSupport with a
 * collection table type chosen by name. Editing depends on the flag passed to the constructor,
 * while adding and removing are always refused.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Collections.Components.Patterns;

namespace Syrofen.Water.Forms.EditorModel.EngineeringLibraries
{
	/// <summary>
	/// Base editor model for one pattern library entry (its caller is the pattern library
	/// property grid of the engineering library explorer; its fields follow the pattern editor
	/// model's): Guid, source, ID, label and notes, then the entry's pattern fields that the
	/// library holds. Entries are edited only; the library explorer adds and removes them.
	/// </summary>
	public abstract class PatternLibraryEditorModel : DomainElementEditorModelBase
	{
		// The pattern fields the property grid shows, in the pattern editor model's order; a
		// field the library's definition does not hold is left out.
		static readonly string[] PatternFieldNames = {
			"PatternCategory", "PatternType", "IdahoPattern_PatternStartTime",
			"IdahoPattern_PatternStartingMultiplier", "IdahoPattern_PatternStartingGateOpening",
			"IdahoPattern_PatternStartingRelativeClosure", "PatternCurve", "TransientValveCurve",
			"TransientPumpCurve", "TransientTurbineCurve", "ValveRelativeClosureCurve",
			"IdahoPattern_SundayMultiplier", "IdahoPattern_MondayMultiplier", "IdahoPattern_TuesdayMultiplier",
			"IdahoPattern_WednesdayMultiplier", "IdahoPattern_ThursdayMultiplier", "IdahoPattern_FridayMultiplier",
			"IdahoPattern_SaturdayMultiplier", "IdahoPattern_JanuaryMultiplier", "IdahoPattern_FeburaryMultiplier",
			"IdahoPattern_MarchMultiplier", "IdahoPattern_AprilMultiplier", "IdahoPattern_MayMultiplier",
			"IdahoPattern_JuneMultiplier", "IdahoPattern_JulyMultiplier", "IdahoPattern_AugustMultiplier",
			"IdahoPattern_SeptemberMultiplier", "IdahoPattern_OctoberMultiplier", "IdahoPattern_NovemberMultiplier",
			"IdahoPattern_DecemberMultiplier" };

		public PatternLibraryEditorModel(IModelingElementManager manager, NumericPresentationManager npm,
			SupportElementEventChannel eventChannel, UndoManager undoManager, IDomainProject domainProject,
			IApplicationModel aapplicationModel, bool isPropertiesReadOnly)
			: base("PatternLibraryEditorModel", 50, manager, npm, eventChannel, undoManager, domainProject)
		{
			m_applicationModel = aapplicationModel;
			// The read-only flag is fixed at construction, and AllowEdit reads it on each query.
			m_isPropertiesReadOnly = isPropertiesReadOnly;
		}

		public override bool AllowNew { get { return false; } }
		/// <summary>
		/// For example, a model built with isPropertiesReadOnly true answers AllowEdit false, so
		/// Label, Notes and the pattern fields can't be changed.
		/// </summary>
		public override bool AllowEdit { get { return !m_isPropertiesReadOnly; } }
		public override bool AllowRemove { get { return false; } }

		protected override void InitializeFieldDefinitions()
		{
			// These fields are given the GetEngineeringReference method itself, which finds the
			// entry from the current ElementId.
			FieldDefinitions.Add(NewReadOnly(new EngineeringReferenceGuidField(GetEngineeringReference), 0));
			FieldDefinitions.Add(NewReadOnly(new EngineeringLibrarySourceField(GetEngineeringReference), ""));

			IField field = Manager.ModelingElementField("ElementID");
			// Placing the field in the standard fields category groups it with Label and Notes in
			// the grid.
			field.Category = "domainStandardFieldsCategory";
			FieldDefinitions.Add(NewReadOnly(field, 0));
			foreach (string name in new string[] { "Label", "Notes" })
			{
				IEditField fieldEdit = (IEditField)Manager.ModelingElementField(name);
				fieldEdit.Category = "domainStandardFieldsCategory";
				// Label and Notes stay editable, each with its own field's default value.
				FieldDefinitions.Add(new DomainFieldDefinition(this, fieldEdit, fieldEdit.Name, fieldEdit.DefaultValue));
			}

			foreach (string name in PatternFieldNames)
			{
				// SupportedField returns null for a name the library's definition lacks, so that
				// name is skipped instead of making the library's own lookup throw.
				IField libraryField = EngineeringLibraryEditorModelSupport.SupportedField(EngineeringLibrary, name);
				if (libraryField != null)
				{
					// The table type is only used when the field is a collection; real and other
					// fields ignore it.
					FieldDefinitions.Add(EngineeringLibraryEditorModelSupport.NewLibraryFieldDefinition(this, libraryField, NumericPresentationManager, CollectionTableType(name)));
				}
			}
		}

		static Type CollectionTableType(string name)
		{
			switch (name)
			{
				case "TransientValveCurve": return typeof(PatternOperationalValveCollectionTableEditorModel);
				case "TransientPumpCurve": return typeof(PatternOperationalPumpCollectionTableEditorModel);
				case "TransientTurbineCurve": return typeof(PatternOperationalTurbineCollectionTableEditorModel);
				case "ValveRelativeClosureCurve": return typeof(PatternValveRelativeClosureCollectionTableEditorModel);
				// The default covers PatternCurve and every non-curve name. For example,
				// "PatternCategory" maps to this type but isn't a collection, so the type goes
				// unused.
				default: return typeof(PatternCurveEngineeringLibraryTableEditorModel);
			}
		}

		IFieldDefinition NewReadOnly(IField field, object defaultValue)
		{
			DomainFieldDefinition definition = new DomainFieldDefinition(this, field, field.Name, defaultValue);
			// Setting ReadOnly after construction overrides whatever the definition would
			// otherwise allow.
			definition.ReadOnly = true;
			return definition;
		}

		IEngineeringReference GetEngineeringReference()
		{
			// Looks up the entry with the current ElementId in the library and casts it to an
			// engineering reference.
			return (IEngineeringReference)EngineeringLibrary.Element(ElementId);
		}

		IEngineeringLibrary EngineeringLibrary
		{
			// The manager passed to the constructor must implement IEngineeringLibrary for this
			// cast to succeed.
			get { return (IEngineeringLibrary)Manager; }
		}

		protected IApplicationModel ApplicationModel
		{
			// The application model is not used here; it is kept for derived classes.
			get { return m_applicationModel; }
		}

		IApplicationModel m_applicationModel;
		bool m_isPropertiesReadOnly;
	}
}
