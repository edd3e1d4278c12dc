/*
 * Provides a property-grid and report editor model for one pump definition in an engineering
 * library, built on the pump definition editor model and holding a single element id.
 * FilteredFieldDefinitions decides which fields the grid shows. It reads the current values of the
 * definition-type, efficiency-type and variable-speed-drive fields and adds only the fields those
 * choices use, so the list must be rebuilt after any of those values change.
 * ReportFieldDefinitions hands the same list to reports, and ReportTypeKey keys the report by the
 * model's Name. ElementLabel reads the Label field of the current element through the manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions;
using Syrofen.Domain;
using HE = Syrofen.Domain.ModelingObjects.Water;

namespace Syrofen.Water.Forms.EditorModel.EngineeringLibraries
{
    /// <summary>
    /// Property grids describe this model through the ElementEditorModelTypeConverter named in this
    /// attribute.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(Syrofen.Framework.Windows.Forms.Components.ElementEditorModelTypeConverter))]
    public class PumpDefinitionEngineeringLibraryPropertyGridEditorModel :
        PumpDefinitionEngineeringLibraryEditorModel,
        IPropertyGridEditorModel,
        IReportEditorModel
    {
        #region Constructors

        /// <summary>
        /// Takes the id of the single pump definition to edit; isPropertiesReadOnly and the
        /// transient pump data go straight to the base model.
        /// </summary>
        public PumpDefinitionEngineeringLibraryPropertyGridEditorModel(
            IModelingElementManager manager,
            NumericPresentationManager npm, SupportElementEventChannel eventChannel,
            UndoManager undoManager, IDomainProject domainProject,
            IApplicationModel aapplicationModel, int id,
            bool isPropertiesReadOnly, ITransientPumpDefinitionData iTransientPumpDefinitionData)
            :
                base(manager, npm, eventChannel, undoManager, domainProject, aapplicationModel,
                     isPropertiesReadOnly, iTransientPumpDefinitionData)
        {
            // The id is added to the collection created by InitializeElementIds, and 0 is its
            // index there, so Position points at this element.
            ElementIds.Add(id);
            Position = 0;
        }

        #endregion


        #region Public Members

        /// <summary>
        /// Builds the visible field list in a fixed order. It starts with the first two
        /// definitions, Label, Notes, and the definition type with its dependent fields. Then come
        /// the efficiency type with its dependent fields, motor efficiency, and the variable-speed
        /// flag with its curve. It ends with the inertia, full speed, reverse-spin, specific-speed
        /// and NPSH fields. For example, a BestEfficiencyPointType efficiency adds BEP efficiency
        /// and BEP flow right after PumpEfficiencyType.
        /// </summary>
        public IList FilteredFieldDefinitions()
        {
            IList filteredFieldDefinitions = new ArrayList(FieldDefinitions.Count);

            // The first two entries are taken by position, so the base model must keep them at the
            // front of FieldDefinitions.
            filteredFieldDefinitions.Add(FieldDefinitions[0]);
            filteredFieldDefinitions.Add(FieldDefinitions[1]);
            filteredFieldDefinitions.Add(FieldDefinitionNamed("Label"));
            filteredFieldDefinitions.Add(FieldDefinitionNamed("Notes"));

            // the pump power / definition types are dependent on this
            IBindingFieldDefinition pumpDefinitionTypeDef = BindingFieldDefinitionNamed("PumpDefinitionType");
            filteredFieldDefinitions.Add(pumpDefinitionTypeDef);

            // Value is cast directly to the enum, and definition types not listed here add no
            // extra fields. StandardExtendedType, for example, adds the six shutoff, design and
            // max operating fields and then the two extended ones.
            switch ((PumpDefinitionTypeEnum)pumpDefinitionTypeDef.Value)
            {
                case PumpDefinitionTypeEnum.ConstantPowerType:
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("ConstantPowerType_PumpPower"));
                    break;

                case PumpDefinitionTypeEnum.StandardType:
                case PumpDefinitionTypeEnum.CustomStandard:
                case PumpDefinitionTypeEnum.StandardExtendedType:
                case PumpDefinitionTypeEnum.CustomExtendedType:
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("ShutoffDischarge"));
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("ShutoffHead"));
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("DesignDischarge"));
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("DesignHead"));
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("MaxOperatingDischarge"));
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("MaxOperatingHead"));

                    // Of the four standard-curve types, only the two extended ones also show the
                    // maximum extended discharge and head.
                    if (((PumpDefinitionTypeEnum)pumpDefinitionTypeDef.Value == PumpDefinitionTypeEnum.StandardExtendedType) ||
                        ((PumpDefinitionTypeEnum)pumpDefinitionTypeDef.Value == PumpDefinitionTypeEnum.CustomExtendedType))
                    {
                        filteredFieldDefinitions.Add(FieldDefinitionNamed("CustomExtendedType_MaxExtendedDischarge"));
                        filteredFieldDefinitions.Add(FieldDefinitionNamed("CustomExtendedType_MaxExtendedHead"));
                    }
                    break;

                case PumpDefinitionTypeEnum.MultiplePointType:
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("PumpCurve"));
                    break;

                case PumpDefinitionTypeEnum.DepthFlow:
                case PumpDefinitionTypeEnum.MultipleFlowDepth:
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("PumpFlowDepthCurve"));
                    break;

                case PumpDefinitionTypeEnum.VolumeFlow:
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("PumpFlowVolumeCurve"));
                    break;
            }

            // NOTE: the following fields are dependent upon other options.......
            IBindingFieldDefinition pumpEfficiencyTypeDef = BindingFieldDefinitionNamed("PumpEfficiencyType");

            // The efficiency type field is always shown; any efficiency value not listed below
            // adds nothing after it.
            filteredFieldDefinitions.Add(pumpEfficiencyTypeDef);
            switch ((PumpEfficiencyTypeEnum)pumpEfficiencyTypeDef.Value)
            {
                case PumpEfficiencyTypeEnum.ConstantEfficiencyType:
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("ConstantEfficiencyType_PumpEfficiency"));
                    break;
                case PumpEfficiencyTypeEnum.BestEfficiencyPointType:
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("BestEfficiencyPointType_BEPEfficiency"));
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("BestEfficiencyPointType_BEPFlow"));
                    break;
                case PumpEfficiencyTypeEnum.MultipleEfficiencyPointsType:
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("DischargeEfficiencyCurve"));
                    break;
            }

            filteredFieldDefinitions.Add(FieldDefinitionNamed("IdahoPumpDefinition_MotorEfficiency"));

            filteredFieldDefinitions.Add(FieldDefinitionNamed("IdahoPumpDefinition_IsVariableSpeedDrive"));

            // The binding definition of the same field is fetched to read its current value, which
            // must be a bool because the cast throws otherwise.
            IBindingFieldDefinition isVariableSpeedDriveDef = BindingFieldDefinitionNamed("IdahoPumpDefinition_IsVariableSpeedDrive");

            // The speed efficiency curve is listed only while the drive is marked as variable
            // speed.
            if ((bool)isVariableSpeedDriveDef.Value)
            {
                // speed efficiency field - data collection
                filteredFieldDefinitions.Add(FieldDefinitionNamed("SpeedEfficiencyCurve"));
            }

            // Inertia
            filteredFieldDefinitions.Add(FieldDefinitionNamed("IdahoPumpDefinition_PumpAndMotorInertia"));
            filteredFieldDefinitions.Add(FieldDefinitionNamed("IdahoPumpDefinition_FullSpeed"));
            filteredFieldDefinitions.Add(FieldDefinitionNamed("IdahoPumpDefinition_ReverseSpinAllowed"));
            filteredFieldDefinitions.Add(FieldDefinitionNamed("IdahoPumpDefinition_SpecificSpeed"));

            // Add NPSHCurve
            filteredFieldDefinitions.Add(FieldDefinitionNamed("NPSHCurve"));

            return filteredFieldDefinitions;
        }
        /// <summary>
        /// Reports show exactly the fields the grid currently shows, including every type-dependent
        /// choice.
        /// </summary>
        public IList ReportFieldDefinitions()
        {
            return FilteredFieldDefinitions();
        }
        #endregion

        #region IReportEditorModel implementation
        /// <summary>
        /// Reports are keyed by the model's Name.
        /// </summary>
        public string ReportTypeKey
        {
            get { return Name; }
        }

        #endregion

        #region Element Members

        /// <summary>
        /// Reads the Label of the current element from the manager's field by ElementId, not
        /// through the field definitions.
        /// </summary>
        public string ElementLabel
        {
            get
            {
                IField labelField = Manager.ModelingElementField("Label");
                return (string)labelField.GetValue(ElementId);
            }
        }
        #endregion

        /// <summary>
        /// Replaces the id collection with a new one constructed with 1, matching the single id
        /// this model edits; the constructor adds that id afterwards.
        /// </summary>
        protected override void InitializeElementIds()
        {
            ElementIds = new HmIDCollection(1);
        }
    }
}
