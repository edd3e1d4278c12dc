/*
 * Defines the columns for a grid of pump-control wizard rows and fills in each new row. The field
 * list and the name-to-field map are built once, on first use, and the constructor already
 * triggers that build. The labels and the defaults depend on the product passed in. WaterCAD and
 * WaterGEMS get a wet-well storage label and on/off operators of less-or-equal/greater-or-equal.
 * Every other product gets a tank label and the reverse operators.
 */
using System;
using System.Collections.Generic;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
    /// <summary>
    /// Lists one pump-control wizard row per element, with six fields: pump, storage, on and off
    /// RENDATIA, and on and off comparison operator.
    /// </summary>
    public class ControlWizardElementManager : ObjectListManagerBase
    {
        /// <summary>
        /// Fixed at construction; it selects both the storage label key and the default comparison
        /// operators.
        /// </summary>
        private HmiProductBeta m_product;

        /// <summary>
        /// The list and the map below hold the same field objects; the map gives lookup by field
        /// name.
        /// </summary>
        private FieldCollection m_fields;
        private IDictionary<string, IField> m_fieldMap;

        public ControlWizardElementManager(HmiProductBeta product)
        {
            m_product = product;

            InitializeFields();
        }

        #region IObjectListManager Members

        public override Type ElementType
        {
            get
            {
                return typeof(ControlWizardElement);
            }
        }

        /// <summary>
        /// InitializeFields does nothing after the first build, so every call returns the same
        /// collection instance.
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            InitializeFields();

            return Fields;
        }

        /// <summary>
        /// Returns null for an unknown name instead of throwing, so callers must check the result.
        /// </summary>
        public IField Field(string name)
        {
            InitializeFields();

            return FieldMap.ContainsKey(name) ? FieldMap[name] : null;
        }

        #endregion

        #region ObjectListManagerBase Members

        /// <summary>
        /// The arguments are ignored; every new row is an empty ControlWizardElement that
        /// SetDefaultValues then fills in.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            return new ControlWizardElement();
        }

        /// <summary>
        /// aiPosition indexes Elements(), so the row must already exist at that position. IDs and
        /// RENDATIA values are reset to zero.
        /// </summary>
        protected override void SetDefaultValues(int aiPosition)
        {
            ControlWizardElement cwe = (ControlWizardElement)Elements()[aiPosition];
            cwe.PumpID = 0;
            cwe.StorageID = 0;
            cwe.OnRENDATIA = 0.0;
            cwe.OffRENDATIA = 0.0;

            // Under WaterCAD, for example, a new row has OnOperator LessThanOrEqualTo and
            // OffOperator GreaterThanOrEqualTo; any other product gets the opposite pair.
            switch (Product)
            {
                case HmiProductBeta.WaterCAD:
                case HmiProductBeta.WaterGEMS:
                    cwe.OnOperator = ComparisonOperator.LessThanOrEqualTo;
                    cwe.OffOperator = ComparisonOperator.GreaterThanOrEqualTo;
                    break;
                default:
                    cwe.OnOperator = ComparisonOperator.GreaterThanOrEqualTo;
                    cwe.OffOperator = ComparisonOperator.LessThanOrEqualTo;
                    break;
            }
        }

        #endregion

        private void InitializeFields()
        {
            // Both members must be null for a build, so once the fields are built every later call
            // returns at once and no duplicate names reach the map.
            if (m_fields == null && m_fieldMap == null)
            {
                m_fields = new FieldCollection();
                m_fieldMap = new Dictionary<string, IField>();

                IAttributeDefinition ad = null;
                IField fieldNew = null;

                //Pump
                ad = new DisconnectedAttributeDefinition("PumpID",
                    typeof(int), string.Empty, Unit.None,
                    ChoiceValidaterFactory.Current.None(),
                    "ControlWizard_PumpIDLabel", string.Empty,
                    string.Empty, 0);
                // Binds the column to the element property named by the last argument, so that
                // string must match a ControlWizardElement property.
                fieldNew = new ObjectListAttributeModel(ad, this, "PumpID");
                Fields.Add(fieldNew);
                // Dictionary.Add throws on a duplicate key, so every field name added below must
                // be distinct.
                FieldMap.Add(fieldNew.Name, fieldNew);

                //Wet Well/Tank
                string withSpentSubstring = string.Empty;
                // Only the label resource key changes here; the field name stays StorageID for
                // every product.
                switch (Product)
                {
                    case HmiProductBeta.WaterCAD:
                    case HmiProductBeta.WaterGEMS:
                        withSpentSubstring = "ControlWizard_WetWell";
                        break;
                    default:
                        withSpentSubstring = "ControlWizard_Tank";
                        break;
                }

                ad = new DisconnectedAttributeDefinition("StorageID",
                    typeof(int), string.Empty, Unit.None,
                    ChoiceValidaterFactory.Current.None(),
                    withSpentSubstring, string.Empty,
                    string.Empty, 0);
                fieldNew = new ObjectListAttributeModel(ad, this, "StorageID");
                Fields.Add(fieldNew);
                FieldMap.Add(fieldNew.Name, fieldNew);


                //On RENDATIA
                ad = new DisconnectedAttributeDefinition("OnRENDATIA",
                    typeof(Double),
                    StandardNumericFormatters.Length.ToString().ToLowerInvariant(),
                    Unit.Feet,
                    ChoiceValidaterFactory.Current.None(),
                    "ControlWizard_OnRENDATIALabel", string.Empty,
                    string.Empty, 0.0);
                // The definition above, and the one for Off RENDATIA, use the lower-cased name of
                // the length formatter and feet as the unit, with 0.0 as the field default.
                fieldNew = new ObjectListAttributeModel(ad, this, "OnRENDATIA");
                Fields.Add(fieldNew);
                FieldMap.Add(fieldNew.Name, fieldNew);

                //Off RENDATIA
                ad = new DisconnectedAttributeDefinition("OffRENDATIA",
                    typeof(Double),
                    StandardNumericFormatters.Length.ToString().ToLowerInvariant(), Unit.Feet,
                    ChoiceValidaterFactory.Current.None(),
                    "ControlWizard_OffRENDATIALabel", string.Empty,
                    string.Empty, 0.0);
                fieldNew = new ObjectListAttributeModel(ad, this, "OffRENDATIA");
                Fields.Add(fieldNew);
                FieldMap.Add(fieldNew.Name, fieldNew);

                //On Operator				
                ad = new DisconnectedAttributeDefinition("OnOperator",
                    typeof(ComparisonOperator),
                    string.Empty, Unit.None,
                    ChoiceValidaterFactory.Current.None(),
                    "ControlWizard_OnOperatorLabel", string.Empty,
                    string.Empty, ComparisonOperator.LessThan);
                // The field-level default here is LessThan, while new rows get their operators
                // from SetDefaultValues instead.
                fieldNew = new ObjectListAttributeModel(ad, this, "OnOperator");
                Fields.Add(fieldNew);
                FieldMap.Add(fieldNew.Name, fieldNew);

                //Off Operator
                ad = new DisconnectedAttributeDefinition("OffOperator",
                    typeof(ComparisonOperator),
                    string.Empty, Unit.None,
                    ChoiceValidaterFactory.Current.None(),
                    "ControlWizard_OffOperatorLabel", string.Empty,
                    string.Empty, ComparisonOperator.LessThan);
                fieldNew = new ObjectListAttributeModel(ad, this, "OffOperator");
                Fields.Add(fieldNew);
                FieldMap.Add(fieldNew.Name, fieldNew);
            }
        }

        private HmiProductBeta Product
        {
            get
            {
                return m_product;
            }
        }

        private FieldCollection Fields
        {
            get
            {
                return m_fields;
            }
        }

        private IDictionary<string, IField> FieldMap
        {
            get
            {
                return m_fieldMap;
            }
        }
    }
}
