/*
 * Builds the editor model behind the pump definition editor, exposing one row per pump definition
 * element as a list of field definitions. The constructor first creates four design point managers
 * and table models, one per pump definition type, and only then builds the field definitions,
 * because the initialized flag blocks that work until the tables exist. Several definitions carry
 * delegates that read sibling fields at edit time to decide read-only state or choice lists. Curve
 * collection fields are paired with hidden count fields. Transient-only fields appear only when
 * transient data was supplied.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Collections.Components.Curves.PumpDefinitions;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions;
using Syrofen.Water.Forms.Forms.Components.Curves.PumpDefinitions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Water.Forms.Application.Components.Curves.PumpDefinitions;


namespace Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions
{
	/// <summary>
	/// Each position in this model is one pump definition element; field definitions read and write
	/// that element's support element fields.
	/// </summary>
	public class PumpDefinitionEditorModel 
		: GraphicalSupportElementEditorModelBase
	{
		# region Class Data

		/// <summary>
		/// May be null; every transient field definition and the specific speed choice list depend
		/// on it being set.
		/// </summary>
		private ITransientPumpDefinitionData m_iTransientPumpDefinitionData;

		/// <summary>
		/// Stays false until all four table models are built, so an earlier call to
		/// InitializeFieldDefinitions adds nothing.
		/// </summary>
		protected bool m_boolInitialized = false;

		/// <summary>
		/// Each table model wraps the manager of the same type declared below and is disposed in
		/// Dispose.
		/// </summary>
		private PumpDesignPointTableEditorModel m_tableModelDesignPoint;
		private PumpDesignPointTableEditorModel m_tableModelStandard;
		private PumpDesignPointTableEditorModel m_tableModelStandardExtended;
		private PumpDesignPointTableEditorModel m_tableModelCustomExtended;


		/// <summary>
		/// Each manager is created with a delegate back to GetElementId, so it always works on the
		/// element this model currently points at.
		/// </summary>
		private PumpDesignPointElementManager m_managerDesignPoint;
		private PumpDesignPointElementManager m_managerStandard;
		private PumpDesignPointElementManager m_managerStandardExtended;
		private PumpDesignPointElementManager m_managerCustomExtended;

		/// <summary>
		/// Filled on first request by HandleSpecificSpeed and reused afterwards.
		/// </summary>
		private IList m_specificSpeedChoiceList;
		# endregion 


		# region Constructors

		/// <summary>
		/// The element type id passed to the base ties this model to the pump definition support
		/// element manager.
		/// </summary>
		public PumpDefinitionEditorModel(
			IModelingElementManager amanager, 
			NumericPresentationManager anpm, 
			SupportElementEventChannel achannel,
			UndoManager aundomanager,
			Syrofen.Framework.Application.IApplicationModel aapplicationModel,
			ITransientPumpDefinitionData iTransientPumpDefinitionData)
			: base("PumpDefinitionEditorModel", (int)SupportElementType.IdahoPumpDefinitionElementManager, amanager, anpm, achannel, aundomanager, aapplicationModel)
		{
			m_iTransientPumpDefinitionData = iTransientPumpDefinitionData;

			// The tables must exist before the flag is set and the field definitions are built,
			// which is why these four calls come first.
			InitializeTableModel(PumpDefinitionTypeEnum.DesignPointType);
			InitializeTableModel(PumpDefinitionTypeEnum.StandardType);
			InitializeTableModel(PumpDefinitionTypeEnum.StandardExtendedType);
			InitializeTableModel(PumpDefinitionTypeEnum.CustomExtendedType);

			m_boolInitialized = true;
			// This is the call that actually builds the definitions, since the guard now passes.
			InitializeFieldDefinitions();
		}
		# endregion 


		# region IssuerIntegrationInfo Member
		/// <summary>
		/// required for validators that use Issuer validators
		/// issuer validator provides interface to elements deriving from IElementEditorModel
		/// </summary>
		public Syrofen.Support.Support.IEditField FieldNamed(string fieldName)
		{
			// Looks the name up among the support element's editable fields, not among the field
			// definitions.
			return EditableSupportElementField(fieldName);
		}
		#endregion


		# region CollectionElementEditorModelBase Members

		/// <summary>
		/// Disposes the four table models before the base; the managers behind them are not
		/// disposed here.
		/// </summary>
		public override void Dispose()
		{
			this.DesignPointTableModel.Dispose();
			this.StandardTableModel.Dispose();
			this.StandardExtendedTableModel.Dispose();
			this.CustomExtendedTableModel.Dispose();

			base.Dispose();
		}
		# endregion

		public PumpDefinitionGraphModel NewPumpDefinitionGraphModel(bool supportsEfficiency)
		{
            // Each call returns a new graph model bound to the same manager and presentation
            // manager.
            return new PumpDefinitionGraphModel((ISupportElementManager)Manager, this.NumericPresentationManager, supportsEfficiency);
		}

		# region CollectionElementEditorModelBase Overrides

		public PumpDesignPointTableEditorModel DesignPointTableModel
		{
			get
			{
				return m_tableModelDesignPoint;
			}
		}

		public PumpDesignPointTableEditorModel StandardTableModel
		{
			get
			{
				return m_tableModelStandard;
			}
		}

		public PumpDesignPointTableEditorModel StandardExtendedTableModel
		{
			get 
			{
				return m_tableModelStandardExtended;
			}
		}

		public PumpDesignPointTableEditorModel CustomExtendedTableModel
		{
			get
			{
				return m_tableModelCustomExtended;
			}
		}

		/// <summary>
		/// Moving to a new position first tries to sort the pump curve of the row being left.
		/// </summary>
		public override int Position 
		{ 
			get
			{
				return base.Position;
			}

			set
			{								
				// Position still holds the old value here, so the row being left is sorted before
				// base.Position changes.
				Sort(Position);
				base.Position = value;				
			}
		}


		# endregion 

		/// <summary>
		/// Order matters: several steps fetch the definition just added through
		/// FieldDefinitions[Count - 1], and the curve factories insert their count fields ahead of
		/// the curve definitions.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			if(!m_boolInitialized)
			{
				return;
			}

			IEditField editField = null;
			IField field = null;

			// ElementID is read-only here and defaults to 0.
			field = ModelingElementField("ElementID");
			FieldDefinitions.Add(new Syrofen.Framework.Adapting.DomainFieldDefinition(this, field, field.Name, 0));

			editField = EditableModelingElementField("Label");
			FieldDefinitions.Add(new Syrofen.Framework.Adapting.DomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));

			editField = EditableModelingElementField("Notes");
			FieldDefinitions.Add(new Syrofen.Framework.Adapting.DomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));

			editField = EditableSupportElementField("ConstantPowerType_PumpPower");
			FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.PowerFormatter)]));

			
			editField = EditableSupportElementField("PumpDefinitionType");
			// The pump definition type is a choice field; Sort reads its value to decide whether a
			// row's curve needs sorting.
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(editField.Name, this, editField as IEnumeratedField));

			// ShutoffFlowField is built directly rather than fetched from the element, and it
			// borrows ShutoffHead's category so both appear together.
			editField = new ShutoffFlowField();
			editField.Category = EditableSupportElementField("ShutoffHead").Category;

			FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)]));


			editField = EditableSupportElementField("ShutoffHead");
			FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Pressure)]));
			
			editField = EditableSupportElementField("DesignDischarge");
			FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)]));

			editField = EditableSupportElementField("DesignHead");
			FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Pressure)]));

			editField = EditableSupportElementField("MaxOperatingDischarge");
			FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)]));

			editField = EditableSupportElementField("MaxOperatingHead");
			FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Pressure)]));

			
			editField = EditableSupportElementField("CustomExtendedType_MaxExtendedDischarge");
			FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)]));

			// This field is also built directly; its category is copied from the maximum extended
			// discharge field after the definition is added, and both refer to the same field
			// object.
			editField = new CustomExtendedType_MaxExtendedHeadField();
			FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Pressure)]));
			editField.Category = EditableSupportElementField("CustomExtendedType_MaxExtendedDischarge").Category;

			
			// NewPumpCurve adds PumpCurveCount first, so the count definition ends up just before
			// PumpCurve.
			FieldDefinitions.Add(NewPumpCurve());

			// Flow-depth and flow-volume curves are offered only for these six product values; any
			// other product gets neither.
			switch((HmiProductBeta)ApplicationModel.Description.HmiProduct)
			{
				case HmiProductBeta.WaterCAD:
				case HmiProductBeta.WaterCADUH:
				case HmiProductBeta.WaterGEMS:
				case HmiProductBeta.WaterGEMSUH:
				case HmiProductBeta.Hammer:
				case HmiProductBeta.StormTACenter:
					// Either factory can return null when the data set lacks that field type, and
					// that result is still added.
					FieldDefinitions.Add(NewPumpFlowDepthCurve());
					FieldDefinitions.Add(NewPumpFlowVolumeCurve());
					break;
			}			


			editField = EditableSupportElementField("PumpEfficiencyType");
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(editField.Name, this, editField as IEnumeratedField));

			editField = EditableSupportElementField("ConstantEfficiencyType_PumpEfficiency");
			FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Efficiency)]));

			editField = EditableSupportElementField("BestEfficiencyPointType_BEPFlow");
			FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)]));

			editField = EditableSupportElementField("BestEfficiencyPointType_BEPEfficiency");
			FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Efficiency)]));


			editField = EditableSupportElementField("IdahoPumpDefinition_HasUserDefinedBestEfficiencyMaxFlow");
			FieldDefinitions.Add(new Syrofen.Framework.Adapting.DomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));

			editField = EditableSupportElementField("IdahoPumpDefinition_UserDefinedBestEfficiencyMaxFlow");
			// Attaches the read-only rule to the definition just added, which must be the
			// user-defined maximum flow one.
			FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandleUserDefinedMaxFlowReadOnly;

            // Adds DischargeEfficiencyCurveCount ahead of the curve itself when it is not already
            // present.
            FieldDefinitions.Add(NewDischargeEfficiencyCurve());
            // Adds nothing when the data set has no NPSHCurve field type.
            AddNPSHCurveFieldDefinition();


            editField = EditableSupportElementField("IdahoPumpDefinition_MotorEfficiency");
            FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Efficiency)]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = MotorEfficiencyReadOnlyDelegate;

			editField = EditableSupportElementField("IdahoPumpDefinition_IsVariableSpeedDrive");
			FieldDefinitions.Add(new Syrofen.Framework.Adapting.DomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));

			// SpeedEfficiencyCurveCount is inserted before this curve, as with the other curves.
			FieldDefinitions.Add(NewSpeedEfficiencyCurve());

			// These four fields come from AttributeNamed and take their formatter from the field's
			// own type rather than a standard formatter.
			if(SupportsTransientSettings)
			{
				editField = AttributeNamed("IdahoPumpDefinition_PumpAndMotorInertia");
				IFieldDefinition fd = new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[(editField as IDomainField).FieldType.NumericFormatterName]);
				// Adds an extra command that opens the inertia calculator dialog from this field.
				fd.ExtraEditCommands.Add(new CommandItem("PumpAndMotorInertia", new SimpleCommand(HandlePumpAndMotorInertiaExtraEditCommand)));
				this.FieldDefinitions.Add(fd);

				editField = AttributeNamed("IdahoPumpDefinition_FullSpeed");
				FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[(editField as IDomainField).FieldType.NumericFormatterName]));

				editField = AttributeNamed("IdahoPumpDefinition_SpecificSpeed");
				// Choices come from HandleSpecificSpeed; entries are shown by Key, stored by
				// Value, and typing free values is not allowed.
				FieldDefinitions.Add(new Syrofen.Framework.Adapting.ChoiceDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));
				((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
				((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
				((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
				((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = HandleSpecificSpeed;

				editField = AttributeNamed("IdahoPumpDefinition_ReverseSpinAllowed");
				FieldDefinitions.Add(new Syrofen.Framework.Adapting.DomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));

			}
		}

		/// <summary>
		/// True only when the constructor received non-null transient data.
		/// </summary>
		private bool SupportsTransientSettings
		{
			get
			{
				return m_iTransientPumpDefinitionData != null;
			}
		}

		/// <summary>
		/// Returns null when the pump definition element type has no PumpFlowDepthCurve field type.
		/// </summary>
		private IFieldDefinition NewPumpFlowDepthCurve()
		{
			// The lookup goes through the manager's data set type, so the check depends on the
			// data set schema, not on any element.
			ISupportElementType set = Manager.DomainDataSet.DomainDataSetType().SupportElementType((int)SupportElementType.IdahoPumpDefinitionElementManager);

			if(set.FieldTypeExists("PumpFlowDepthCurve"))
			{
				IField field = SupportElementField("PumpFlowDepthCurve");
				return new Syrofen.Framework.Adapting.CollectionDomainFieldDefinition(field.Name, typeof(PumpFlowDepthCurveTableEditorModel), this, NumericPresentationManager, field, field.Name, (field as IEditField).DefaultValue);
			}
			return null;
		}

		/// <summary>
		/// Returns null when the element type has no PumpFlowVolumeCurve field type.
		/// </summary>
		private IFieldDefinition NewPumpFlowVolumeCurve()
		{
			ISupportElementType set = Manager.DomainDataSet.DomainDataSetType().SupportElementType((int)SupportElementType.IdahoPumpDefinitionElementManager);

			if(set.FieldTypeExists("PumpFlowVolumeCurve"))
			{
				IField field = SupportElementField("PumpFlowVolumeCurve");
				return new Syrofen.Framework.Adapting.CollectionDomainFieldDefinition(field.Name, typeof(PumpFlowVolumeCurveTableEditorModel), this, NumericPresentationManager, field, field.Name, (field as IEditField).DefaultValue);
			}
			return null;
		}

        /// <summary>
        /// Read-only whenever the has-user-defined flag is false, so the maximum flow can only be
        /// typed once that box is checked.
        /// </summary>
        private bool HandleUserDefinedMaxFlowReadOnly(IFieldDefinition afd, int id)
        {
            IBindingFieldDefinition bforse = BindingFieldDefinitionNamed("IdahoPumpDefinition_HasUserDefinedBestEfficiencyMaxFlow");
            // The cast assumes the flag's value is a boolean; a null value here would throw.
            return (bool)bforse.Value == false;
        }

		/// <summary>
		/// The count definition is added directly to FieldDefinitions, while the curve definition
		/// is returned for the caller to add.
		/// </summary>
		private CollectionDomainFieldDefinition NewDischargeEfficiencyCurve()
		{
			IEditField field = EditableSupportElementField("DischargeEfficiencyCurve");
			CollectionDomainFieldDefinition retVal = new Syrofen.Framework.Adapting.CollectionDomainFieldDefinition(field.Name, typeof(DischargeEfficiencyCurveTableEditorModel), this, NumericPresentationManager, field, field.Name);

			// Keeps the count field from being added twice if this factory runs more than once.
			if(FieldDefinitionNamed("DischargeEfficiencyCurveCount") == null)
			{
				IField countField = SupportElementField("DischargeEfficiencyCurveCount");
				FieldDefinitions.Add(new Syrofen.Framework.Adapting.DomainFieldDefinition(this, countField, countField.Name, 0));
			}
			return retVal;
		}

		/// <summary>
		/// Unlike the curve factories, this adds all four NPSH definitions itself, in the order
		/// flag, safety factor, curve, count.
		/// </summary>
		private void AddNPSHCurveFieldDefinition()
		{
			// Reads the schema through Project's data set, whereas the flow-depth and flow-volume
			// checks use Manager's.
			ISupportElementType set = Project.DomainDataSet.DomainDataSetType().SupportElementType((int)SupportElementType.IdahoPumpDefinitionElementManager);

			if(set.FieldTypeExists("NPSHCurve"))
			{
				IEditField field = EditableSupportElementField("IdahoPumpDefinition_UseNPSHCurve");
				FieldDefinitions.Add(new Syrofen.Framework.Adapting.DomainFieldDefinition(this, field, field.Name, field.DefaultValue));

				field = EditableSupportElementField("IdahoPumpDefinition_NPSHCurveSafetyFactor");
				FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, field, field.Name, field.DefaultValue, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

				field = EditableSupportElementField("NPSHCurve");
				FieldDefinitions.Add(new Syrofen.Framework.Adapting.CollectionDomainFieldDefinition(field.Name, typeof(NPSHCurveTableEditorModel), this, NumericPresentationManager, field, field.Name));

				IField countField = SupportElementField("NPSHCurveCount");
				FieldDefinitions.Add(new Syrofen.Framework.Adapting.DomainFieldDefinition(this, countField, countField.Name, 0));
			}

		}

		/// <summary>
		/// Returns the multi-point curve table definition; PumpCurveCount is added only if missing.
		/// </summary>
		private CollectionDomainFieldDefinition NewPumpCurve()
		{
			IEditField field = EditableSupportElementField("PumpCurve");
			CollectionDomainFieldDefinition retVal = new Syrofen.Framework.Adapting.CollectionDomainFieldDefinition(field.Name, typeof(MultiPointPumpCurveTableEditorModel), this, NumericPresentationManager, field, field.Name);
			
			if(FieldDefinitionNamed("PumpCurveCount") == null)
			{
				IField countField = SupportElementField("PumpCurveCount");
				FieldDefinitions.Add(new Syrofen.Framework.Adapting.DomainFieldDefinition(this, countField, countField.Name, 0));
			}
			return retVal;
		}

		/// <summary>
		/// Same pattern as the other curves: the count goes in first, once, and the curve is
		/// returned.
		/// </summary>
		private CollectionDomainFieldDefinition NewSpeedEfficiencyCurve()
		{
			IEditField field = EditableSupportElementField("SpeedEfficiencyCurve");

			CollectionDomainFieldDefinition cdfd = new Syrofen.Framework.Adapting.CollectionDomainFieldDefinition(field.Name, typeof(SpeedEfficiencyCurveTableEditorModel), this, NumericPresentationManager, field, field.Name);
			if(FieldDefinitionNamed("SpeedEfficiencyCurveCount") == null)
			{
				IField countField = SupportElementField("SpeedEfficiencyCurveCount");
				FieldDefinitions.Add(new Syrofen.Framework.Adapting.DomainFieldDefinition(this, countField, countField.Name, 0));
			}

			return cdfd;
		}

		/// <summary>
		/// MultiplePointType and any other value fall to default and get no table model.
		/// </summary>
		private void InitializeTableModel(PumpDefinitionTypeEnum pumpDefinitionType)
		{
			switch(pumpDefinitionType)
			{
				case PumpDefinitionTypeEnum.DesignPointType:
					m_managerDesignPoint = new PumpDesignPointElementManager(Manager.DomainDataSet, new ElementIdDelegate(this.GetElementId), pumpDefinitionType);
					m_tableModelDesignPoint = new PumpDesignPointTableEditorModel(m_managerDesignPoint, this.NumericPresentationManager, pumpDefinitionType);
					break;
				case PumpDefinitionTypeEnum.StandardType:
					m_managerStandard = new PumpDesignPointElementManager(Manager.DomainDataSet, new ElementIdDelegate(this.GetElementId), pumpDefinitionType);
					m_tableModelStandard = new PumpDesignPointTableEditorModel(m_managerStandard, this.NumericPresentationManager, pumpDefinitionType);
					break;
				case PumpDefinitionTypeEnum.StandardExtendedType:
					m_managerStandardExtended = new PumpDesignPointElementManager(Manager.DomainDataSet, new ElementIdDelegate(this.GetElementId), pumpDefinitionType);
					m_tableModelStandardExtended = new PumpDesignPointTableEditorModel(m_managerStandardExtended, this.NumericPresentationManager, pumpDefinitionType);
					break;
				case PumpDefinitionTypeEnum.CustomExtendedType:
					m_managerCustomExtended = new PumpDesignPointElementManager(Manager.DomainDataSet, new ElementIdDelegate(this.GetElementId), pumpDefinitionType);
					m_tableModelCustomExtended = new PumpDesignPointTableEditorModel(m_managerCustomExtended, this.NumericPresentationManager, pumpDefinitionType);
					break;
				default:
					break;
			}
		}
		
		/// <summary>
		/// Wrapped in a delegate so managers read the element id at call time, following position
		/// changes.
		/// </summary>
		private int GetElementId()
		{
			return ElementId;
		}

		/// <summary>
		/// Returns true only when the row's curve was re-sorted and written back.
		/// </summary>
		public bool Sort(int position)
		{
			// Out-of-range positions are rejected; for example, with Count 3, positions -1 and 3
			// both return false.
			if(position < 0)
			{
				return false;
			}

			if(position >= this.Count)
			{
				return false;
			}

			IPositioningFieldDefinition pfdPumpDefinitionType = this.FieldDefinitionNamed("PumpDefinitionType") as IPositioningFieldDefinition;
			// Only multiple point pump definitions have a pump curve to sort; every other type
			// returns false.
			if(pfdPumpDefinitionType != null && (PumpDefinitionTypeEnum)pfdPumpDefinitionType.GetValueAt(position) == PumpDefinitionTypeEnum.MultiplePointType)
			{
				CollectionDomainFieldDefinition cdfdPumpCurve = this.FieldDefinitionNamed("PumpCurve") as CollectionDomainFieldDefinition;
				SelectableCollectionElementTableEditorModelBase sectemb = cdfdPumpCurve.Value as SelectableCollectionElementTableEditorModelBase;
				IEditField ef = EditableSupportElementField("PumpCurve");
				// The table model commits a sorted copy of that row's stored curve list and
				// returns null when there is nothing to store.
				ICollectionFieldListManager cfm = sectemb.CommitSortedCollection((ef.GetValue(ElementIdAt(position)) as ICollectionFieldListManager));
				// With a non-null result, the sorted list replaces the element's PumpCurve value.
				if(cfm != null)
				{
					ef.SetValue(ElementIdAt(position), cfm);
					return true;
				}
			}
			return false;			
		}

		/// <summary>
		/// Opens the inertia calculator and, on OK, writes the computed inertia into the current
		/// element.
		/// </summary>
		private void HandlePumpAndMotorInertiaExtraEditCommand()
		{
			PumpAndMotorInertiaCalculatorFormModel formModel = new PumpAndMotorInertiaCalculatorFormModel(this.ApplicationModel, Project, new PumpAndMotorInertiaCalculatorElement());
			PumpAndMotorInertiaCalculatorForm form = new PumpAndMotorInertiaCalculatorForm(formModel);

			// Pending edits are committed before the modal dialog opens, so the value written
			// afterwards is not overwritten by stale edits.
			Commit();

			DialogResult dr = FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, false);
			try
			{
				// Cancelling leaves the inertia field unchanged.
				if(dr == DialogResult.OK)
				{
					double inertia = formModel.CalculatePumpAndMotorInertia();
					IEditField ef = AttributeNamed("IdahoPumpDefinition_PumpAndMotorInertia");
					((IUnitizedField)ef).WorkingUnitIndex = UnitConversionManager.UnitIndex.NewtonSquareMeters;
					// The calculated value is multiplied by this fixed factor after the working
					// unit has been set and before it is stored.
					inertia = inertia * 23.752969121140143;
					ef.SetValue(GetElementId(), inertia);
				}
			}
			finally
			{
				// The form is disposed even if the calculation or the write throws.
				form.Dispose();
			}
			// Raised whether or not OK was pressed, so the current row is refreshed either way.
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList(new int[]{Position})));
		}

		/// <summary>
		/// Only reachable from the specific speed field, which exists only when transient data is
		/// present.
		/// </summary>
		private IList HandleSpecificSpeed(IFieldDefinition fd, int id)
		{
			// The list is fetched once and reused for every row and every later request.
			if(m_specificSpeedChoiceList == null)
			{
				m_specificSpeedChoiceList = m_iTransientPumpDefinitionData.GetCurveChoiceList(Project);
			}
			return m_specificSpeedChoiceList;
		}

		/// <summary>
		/// Despite taking a field definition, it ignores it and reads the variable speed drive flag
		/// for the same row.
		/// </summary>
		private bool MotorEfficiencyReadOnlyDelegate(IFieldDefinition aifd, int aintIdOrPosition)
		{
			IDomainFieldDefinition dfd = this.FieldDefinitionNamed("IdahoPumpDefinition_IsVariableSpeedDrive") as IDomainFieldDefinition;
			// Returns true, meaning read-only, when the row's variable speed drive flag is set.
			return 	(bool)dfd.GetValue(aintIdOrPosition);
		}
	}
}
