using System;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Collections.Components.Curves.PumpDefinitions;
using Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions;

namespace Syrofen.Water.Forms.EditorModel.EngineeringLibraries
{
	/// <summary>
	/// Base editor model for one pump definition library entry (its caller is the pump definition
	/// library property grid of the engineering library explorer; its fields follow the pump
	/// definition editor model's): Guid, source, ID, label and notes, then the entry's pump
	/// definition fields that the library holds. Entries are edited only; the library explorer
	/// adds and removes them.
	/// </summary>
	public abstract class PumpDefinitionEngineeringLibraryEditorModel : DomainElementEditorModelBase
	{
		// The pump definition fields the property grid shows, in its order; a field the
		// library's definition does not hold is left out.
		static readonly string[] PumpDefinitionFieldNames = {
			"PumpDefinitionType", "ConstantPowerType_PumpPower", "ShutoffDischarge", "ShutoffHead",
			"DesignDischarge", "DesignHead", "MaxOperatingDischarge", "MaxOperatingHead",
			"CustomExtendedType_MaxExtendedDischarge", "CustomExtendedType_MaxExtendedHead", "PumpCurve",
			"PumpFlowDepthCurve", "PumpFlowVolumeCurve", "PumpEfficiencyType", "ConstantEfficiencyType_PumpEfficiency",
			"BestEfficiencyPointType_BEPEfficiency", "BestEfficiencyPointType_BEPFlow", "DischargeEfficiencyCurve",
			"IdahoPumpDefinition_MotorEfficiency", "IdahoPumpDefinition_IsVariableSpeedDrive", "SpeedEfficiencyCurve",
			"IdahoPumpDefinition_PumpAndMotorInertia", "IdahoPumpDefinition_FullSpeed",
			"IdahoPumpDefinition_ReverseSpinAllowed", "IdahoPumpDefinition_SpecificSpeed", "NPSHCurve" };

		public PumpDefinitionEngineeringLibraryEditorModel(IModelingElementManager manager, NumericPresentationManager npm,
			SupportElementEventChannel eventChannel, UndoManager undoManager, IDomainProject domainProject,
			IApplicationModel aapplicationModel, bool isPropertiesReadOnly, ITransientPumpDefinitionData iTransientPumpDefinitionData)
			: base("PumpDefinitionEngineeringLibraryEditorModel", 51, manager, npm, eventChannel, undoManager, domainProject)
		{
			m_applicationModel = aapplicationModel;
			m_isPropertiesReadOnly = isPropertiesReadOnly;
			m_transientPumpDefinitionData = iTransientPumpDefinitionData;
		}

		public override bool AllowNew { get { return false; } }
		public override bool AllowEdit { get { return !m_isPropertiesReadOnly; } }
		public override bool AllowRemove { get { return false; } }

		protected override void InitializeFieldDefinitions()
		{
			FieldDefinitions.Add(NewReadOnly(new EngineeringReferenceGuidField(GetEngineeringReference), 0));
			FieldDefinitions.Add(NewReadOnly(new EngineeringLibrarySourceField(GetEngineeringReference), ""));

			IField field = Manager.ModelingElementField("ElementID");
			field.Category = "domainStandardFieldsCategory";
			FieldDefinitions.Add(NewReadOnly(field, 0));
			foreach (string name in new string[] { "Label", "Notes" })
			{
				IEditField fieldEdit = (IEditField)Manager.ModelingElementField(name);
				fieldEdit.Category = "domainStandardFieldsCategory";
				FieldDefinitions.Add(new DomainFieldDefinition(this, fieldEdit, fieldEdit.Name, fieldEdit.DefaultValue));
			}

			foreach (string name in PumpDefinitionFieldNames)
			{
				IField libraryField = EngineeringLibraryEditorModelSupport.SupportedField(EngineeringLibrary, name);
				if (libraryField != null)
				{
					FieldDefinitions.Add(EngineeringLibraryEditorModelSupport.NewLibraryFieldDefinition(this, libraryField, NumericPresentationManager, CollectionTableType(name)));
				}
			}
		}

		static Type CollectionTableType(string name)
		{
			switch (name)
			{
				case "NPSHCurve": return typeof(NPSHCurveEngineeringLibraryTableEditorModel);
				case "DischargeEfficiencyCurve": return typeof(DischargeEfficiencyCurveEngineeringLibraryTableEditorModel);
				case "PumpFlowDepthCurve": return typeof(PumpFlowDepthCurveTableEditorModel);
				case "PumpFlowVolumeCurve": return typeof(PumpFlowVolumeCurveTableEditorModel);
				case "SpeedEfficiencyCurve": return typeof(SpeedEfficiencyCurveTableEditorModel);
				default: return typeof(MultiPointPumpCurveEngineeringLibraryTableEditorModel);
			}
		}

		IFieldDefinition NewReadOnly(IField field, object defaultValue)
		{
			DomainFieldDefinition definition = new DomainFieldDefinition(this, field, field.Name, defaultValue);
			definition.ReadOnly = true;
			return definition;
		}

		IEngineeringReference GetEngineeringReference()
		{
			return (IEngineeringReference)EngineeringLibrary.Element(ElementId);
		}

		IEngineeringLibrary EngineeringLibrary
		{
			get { return (IEngineeringLibrary)Manager; }
		}

		protected IApplicationModel ApplicationModel
		{
			get { return m_applicationModel; }
		}

		/// <summary>
		/// The pump definition data of the editor that opened the library, if any (null when
		/// the library explorer was opened on its own).
		/// </summary>
		protected ITransientPumpDefinitionData TransientPumpDefinitionData
		{
			get { return m_transientPumpDefinitionData; }
		}

		IApplicationModel m_applicationModel;
		ITransientPumpDefinitionData m_transientPumpDefinitionData;
		bool m_isPropertiesReadOnly;
	}
}
