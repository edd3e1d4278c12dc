/*
 * Lists a pump definition's curve points as flow/head rows for an editable grid, each row pairing
 * two pump-definition support-element fields. The constructor first fills a name-to-field table
 * with domain fields looked up under PUMP_DEFINITION_ELEMENT_TYPE_ID, several wrapper fields and
 * two locally built fields. Load then adds one row per point, each named by a pair of field names:
 * three rows for the design-point and standard types, and four for the two extended types.
 * NewElement resolves each pair through the table, so InitializeFields must run before Load.
 * SupportedFields exposes two disconnected columns, Flow in Unit.CFS and Head in Unit.Feet.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions
{
    public class PumpDesignPointElementManager : ObjectListManagerBase
    {
        #region Constructors

        public PumpDesignPointElementManager(IDomainDataSet domainDataSet, ElementIdDelegate elementId, PumpDefinitionTypeEnum pumpDefinitionType)
        {
            m_domainDataSet = domainDataSet;

            m_delegateElementId = elementId;
            m_typePumpDefinition = pumpDefinitionType;

            InitializeFields();
            Load();
        }

        #endregion

        public override int Add()
        {
            // Refuses once the count has reached MaxCount, so no row is added beyond MaxCount
            // rows.
            if(base.Count >= MaxCount)
            {
                return INVALID_INDEX;
            }

            return base.Add();
        }
        /// <summary>
        /// Rows added by name pair stop once Count equals ValidCount, and null is returned.
        /// Example: a standard type gets 3 rows from Load, so a fourth Add returns null. An
        /// unrecognised type has ValidCount 0, so no row is ever added.
        /// </summary>
        public override object Add(object[] aarrayArgs)
        {
            if(base.Count == ValidCount)
            {
                return null;
            }

            return base.Add(aarrayArgs);
        }

        /// <summary>
        /// The column collection is built on first call and cached in m_collectionFields, so later
        /// calls return the same instance.
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            if (m_collectionFields == null)
            {
                m_collectionFields = new FieldCollection(1);

                FieldCollection.Add(new ObjectListAttributeModel(NewFlowAttributeDefinition(), this, FlowFieldName));
                FieldCollection.Add(new ObjectListAttributeModel(NewHeadAttributeDefinition(), this, HeadFieldName));
            }

            return m_collectionFields;
        }

        public override Type ElementType
        {
            get { return typeof(PumpDesignPointElement); }
        }

        protected override void SetDefaultValues(int aiPosition)
        {
        }
        /// <summary>
        /// The arguments must be exactly two field names, flow first and head second, as set by
        /// FIELD_INDEX; any other length gives null. A name missing from the table makes the
        /// Hashtable return null, which is then passed on as that field.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            if (aarrayArgs.Length != 2)
            {
                return null;
            }

            return new PumpDesignPointElement(
                (IUnitizedField)Fields[aarrayArgs.GetValue((int)FIELD_INDEX.FLOW)],
                (IUnitizedField)Fields[aarrayArgs.GetValue((int)FIELD_INDEX.HEAD)],
                ElementIdDelegate);
        }

        #region Private members

        private void InitializeFields()
        {
            // Each wrapper gets its underlying fields straight from the FieldManager rather than
            // from this table, so the order here only matters when two entries share a key, in
            // which case the later one wins.
            AddShutoffFlowField();

            AddField(new ShutoffHeadField(
                UnitizedField(ShutoffHeadFieldName),
                Field(PumpDefinitionTypeFieldName),
                UnitizedField(DesignHeadFieldName)));

            AddField(DesignDischargeFieldName);
            AddField(DesignHeadFieldName);

            AddField(new MaxOperatingDischargeField(
                UnitizedField(MaxOperatingDischargeFieldName),
                Field(PumpDefinitionTypeFieldName),
                UnitizedField(DesignDischargeFieldName)));

            AddField(new MaxOperatingHeadField(
                UnitizedField(MaxOperatingHeadFieldName),
                Field(PumpDefinitionTypeFieldName)));

            AddField(new CustomExtendedType_MaxExtendedDischargeField(
                UnitizedField(CustomExtendedType_MaxExtendedDischargeFieldName),
                Field(PumpDefinitionTypeFieldName),
                DomainDataSet.SupportElementManager(PUMP_DEFINITION_ELEMENT_TYPE_ID),
                this));

            AddCustomExtendedType_MaxExtendedHeadField();
        }

        /// <summary>
        /// A plain domain field is stored under the name it was looked up by.
        /// </summary>
        private void AddField(string fieldName)
        {
            Fields[fieldName] = DomainDataSet.FieldManager.SupportElementField(fieldName, PUMP_DEFINITION_ELEMENT_TYPE_ID);
        }

        /// <summary>
        /// A wrapper is stored under the name the wrapper itself reports, which must match the
        /// names Load passes.
        /// </summary>
        private void AddField(IUnitizedField field)
        {
            Fields[field.Name] = field;
        }

        private IUnitizedField UnitizedField(string fieldName)
        {
            // Throws InvalidCastException if the domain field does not implement IUnitizedField.
            IUnitizedField field = (IUnitizedField)
                DomainDataSet.FieldManager.SupportElementField(fieldName, PUMP_DEFINITION_ELEMENT_TYPE_ID);

            return field;
        }

        private IField Field(string fieldName)
        {
            return DomainDataSet.FieldManager.SupportElementField(fieldName, PUMP_DEFINITION_ELEMENT_TYPE_ID);
        }

        private void Load()
        {
            // Rows run from shutoff to design to max operating, then max extended for the extended
            // types. They go through the Add(object[]) override, so ValidCount caps them.
            switch (PumpDefinitionType)
            {
                case PumpDefinitionTypeEnum.DesignPointType:
                case PumpDefinitionTypeEnum.StandardType:
                    Add(new object[] { ShutoffFlowFieldName, ShutoffHeadFieldName });
                    Add(new object[] { DesignDischargeFieldName, DesignHeadFieldName });
                    Add(new object[] { MaxOperatingDischargeFieldName, MaxOperatingHeadFieldName });
                    break;

                case PumpDefinitionTypeEnum.StandardExtendedType:
                case PumpDefinitionTypeEnum.CustomExtendedType:
                    Add(new object[] { ShutoffFlowFieldName, ShutoffHeadFieldName });
                    Add(new object[] { DesignDischargeFieldName, DesignHeadFieldName });
                    Add(new object[] { MaxOperatingDischargeFieldName, MaxOperatingHeadFieldName });
                    Add(new object[] { CustomExtendedType_MaxExtendedDischargeFieldName, CustomExtendedType_MaxExtendedHeadFieldName });
                    break;
                default:
                    break;
            }
        }

        private void AddShutoffFlowField()
        {
            // Keyed explicitly as "ShutoffFlow" to match the pairs in Load, even though the field
            // names itself "ShutoffDischarge".
            Fields[ShutoffFlowFieldName] = new ShutoffFlowField();
        }

        private void AddCustomExtendedType_MaxExtendedHeadField()
        {
            Fields[CustomExtendedType_MaxExtendedHeadFieldName] = new CustomExtendedType_MaxExtendedHeadField();
        }

        private IAttributeDefinition NewFlowAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                FlowFieldName,
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow),
                Unit.CFS,
                ChoiceValidaterFactory.Current.None(),
                DISCHARGE_COLUMN_HEADER_KEY_STRING,
                string.Empty,
                null,
                0.0);
        }

        private IAttributeDefinition NewHeadAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                HeadFieldName,
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Pressure),
                Unit.Feet,
                ChoiceValidaterFactory.Current.None(),
                HEAD_COLUMN_HEADER_KEY_STRING,
                string.Empty,
                null,
                0.0);
        }

        private IDictionary Fields
        {
            get { return m_dictionaryFields; }
        }

        private IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }

        private PumpDefinitionTypeEnum PumpDefinitionType
        {
            get { return m_typePumpDefinition; }
        }

        /// <summary>
        /// The number of rows each pump definition type allows, which must equal the number of
        /// pairs Load adds for that type.
        /// </summary>
        private int ValidCount
        {
            get
            {
                switch (PumpDefinitionType)
                {
                    case PumpDefinitionTypeEnum.DesignPointType:
                    case PumpDefinitionTypeEnum.StandardType:
                        return 3;
                    case PumpDefinitionTypeEnum.StandardExtendedType:
                    case PumpDefinitionTypeEnum.CustomExtendedType:
                        return 4;
                    default:
                        return 0;
                }
            }
        }

        private ElementIdDelegate ElementIdDelegate
        {
            get { return m_delegateElementId; }
        }

        private FieldCollection FieldCollection
        {
            get { return m_collectionFields; }
        }

        /// <summary>
        /// Stays null until SupportedFields is first called.
        /// </summary>
        private FieldCollection m_collectionFields;

        /// <remarks>
        /// This is a hashtable containing the fields, with the keys as field names and the
        /// values as IUnitizedFields.
        /// </remarks>
        private IDictionary m_dictionaryFields = new Hashtable(8);

        private IDomainDataSet m_domainDataSet;

        private ElementIdDelegate m_delegateElementId;

        private PumpDefinitionTypeEnum m_typePumpDefinition;

        /// <summary>
        /// Positions of the flow and head field names within the arguments array given to
        /// NewElement.
        /// </summary>
        private enum FIELD_INDEX
        {
            FLOW = 0,
            HEAD = 1
        }

        #region Constants

        public const int INVALID_INDEX = -1;

        public const int MaxCount = 4;
        public const int ExtendedCount = 4;
        public const int MultiplePointCount = 3;
        public const int PowerCount = 2;

        private const string DISCHARGE_COLUMN_HEADER_KEY_STRING = "DischargeColumnHeader";
        private const string HEAD_COLUMN_HEADER_KEY_STRING = "HeadColumnHeader";

        private const int PUMP_DEFINITION_ELEMENT_TYPE_ID = 51;

        private const string FlowFieldName = "Flow";
        private const string HeadFieldName = "Head";
        private const string ShutoffFlowFieldName = "ShutoffFlow";
        private const string ShutoffHeadFieldName = "ShutoffHead";
        private const string PumpDefinitionTypeFieldName = "PumpDefinitionType";
        private const string DesignDischargeFieldName = "DesignDischarge";
        private const string DesignHeadFieldName = "DesignHead";
        private const string MaxOperatingDischargeFieldName = "MaxOperatingDischarge";
        private const string MaxOperatingHeadFieldName = "MaxOperatingHead";
        private const string CustomExtendedType_MaxExtendedDischargeFieldName = "CustomExtendedType_MaxExtendedDischarge";
        private const string CustomExtendedType_MaxExtendedHeadFieldName = "CustomExtendedType_MaxExtendedHead";

        #endregion

        #endregion
    }
}
