/*
 * Loads and saves the settings shared by meter-based load-build methods: whether meters become
 * customers, the billing meter layer, the customer ID and usage fields with their flow unit, and a
 * set of customer field mappings. Initialize reads one load's mappings from a
 * CustomerFieldMappings table and matches each stored customer field name against the fields the
 * active customer element type supports. SaveCustomerFieldMappings writes the mappings back by
 * replacing that load's rows, and a subclass's Save calls it.
 */
namespace Syrofen.LoadBuilder.Domain
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using Syrofen.LoadBuilder.Calculations;
    using Syrofen.LoadBuilder.Support;
    using Syrofen.ProjectWiseFacade;
    using Syrofen.Support.Units;
    using Syrofen.Support.Support;
    using Syrofen.Domain;
    using Syrofen.Framework.Manager;

    /// <summary>
    /// Base class for methods that are meter based
    /// </summary>
    public abstract class LoadBuildMeterMethodBase : LoadBuildMethodBase
    {
        public LoadBuildMeterMethodBase(int id, IElementListManager manager) : base(id, manager)
        {
        }

        #region Fields
        bool importMetersAsCustomers;
        String billingMeter;
        String customerIDField;
        CustomerFieldMappingManager customerFieldMappingManager;
        UnitConversionManager.UnitIndex m_UsageUnit;
        String m_strUsageField;
        #endregion

        #region Properties
        public bool ImportMetersAsCustomers
        {
            get { return importMetersAsCustomers; }
            set { importMetersAsCustomers = value; }
        }

        public String BillingMeterLayer
        {
            get { return billingMeter; }
            set { billingMeter = value; }
        }

        public String CustomerIDField
        {
            get { return customerIDField; }
            set { customerIDField = value; }
        }

        public String UsageField
        {
            get { return m_strUsageField; }
            set { m_strUsageField = value; }
        }

        public UnitConversionManager.UnitIndex UsageFieldFlowUnit
        {
            get { return m_UsageUnit; }
            set { m_UsageUnit = value; }
        }

        /// <summary>
        /// Created on first read, so callers never get null and can add mappings before any save;
        /// there is no setter.
        /// </summary>
        public CustomerFieldMappingManager CustomerFieldMappingManager
        {
            get
            {
                if (customerFieldMappingManager == null)
                {
                    customerFieldMappingManager = new CustomerFieldMappingManager();
                }
                return customerFieldMappingManager;
            }
        }
        #endregion

        public override void Initialize(DataSet ds, DataRow dr)
        {
            base.Initialize(ds, dr);

            // Manager must be a LoadBuilderManagerBase; any other manager type makes this cast
            // throw InvalidCastException.
            InputDataContext context = ((LoadBuilderManagerBase)Manager).Context;
            // No need to initialize unless there is an active domain.
            if (context == null || context.CustomerType == null)
                return;

            int loadID = (int)dr["LoadID"];
            // If the data set has no mappings table, or that table has no rows for this load, the
            // mapping manager is left unchanged.
            if (!ds.Tables.Contains("CustomerFieldMappings")) return;
            DataTable table = ds.Tables["CustomerFieldMappings"];

            DataView view = new DataView(table);
            // LoadID is an integer, so this builds a plain comparison such as "LoadID = 7".
            view.RowFilter = "LoadID = " + loadID;

            if (view.Count == 0) return;

            FieldCollection destinationFields;
            // The destination fields come from whichever manager matches the kind of customer
            // element type; a type that is neither a support nor a domain element type throws
            // ArgumentException.
            if (context.CustomerType is ISupportElementType)
            {
                destinationFields = context.ActiveDomainDataSet.SupportElementManager(context.CustomerType.Name).SupportedFields();
            }
            else if (context.CustomerType is IDomainElementType)
            {
                destinationFields = context.ActiveDomainDataSet.DomainElementManager(context.CustomerType.Name).SupportedFields();
            }
            else
            {
                throw new ArgumentException();
            }

            // Fields are indexed by name so each mapping resolves in one lookup; if two fields
            // share a name, the later one wins.
            Dictionary<String, IField> fields = new Dictionary<string, IField>(destinationFields.Count);
            foreach (IField field in destinationFields)
            {
                fields[field.Name] = field;
            }

            foreach (DataRowView rowView in view)
            {
                String externalName = rowView["ExternalFieldName"] as String;
                String customerName = rowView["CustomerFieldName"] as String;

                IField destinationField;
                // A stored name that matches no supported field is still added, mapped to
                // NullCustomerField.
                if (!fields.TryGetValue(customerName, out destinationField))
                {
                    destinationField = CustomerFieldMapping.NullCustomerField;
                }

                // FieldUnit is stored as an int and cast straight to the enum, the same form
                // SaveCustomerFieldMappings writes.
                UnitConversionManager.UnitIndex flowUnitIndex = (UnitConversionManager.UnitIndex)(int)rowView["FieldUnit"];
                CustomerFieldMappingManager.Add(new object[] { externalName, destinationField, flowUnitIndex });
            }            
        }

        protected void SaveCustomerFieldMappings(DataSet ds)
        {
            DataTable table = ds.Tables["CustomerFieldMappings"];

            DataView view = new DataView(table);
            view.RowFilter = "LoadID = " + ID;
            // Rows are deleted from the end, because a deleted row leaves a view that shows
            // current rows and the later indexes shift down; a forward walk would skip rows.
            for (int index = view.Count - 1; index >= 0; index--)
            {
                view[index].Delete();
            }

            // Each mapping becomes one new row under this load's ID, with the customer field
            // stored by name so that Initialize can look it up again.
            foreach (CustomerFieldMapping cust in CustomerFieldMappingManager.Elements())
            {
                DataRow dr = table.NewRow();
                dr["LoadID"] = ID;
                dr["ExternalFieldName"] = cust.ExternalFieldName;
                dr["CustomerFieldName"] = cust.CustomerField.Name;
                dr["FieldUnit"] = (int)cust.FieldUnitIndex;
                table.Rows.Add(dr);
            }
        }
    }
}
