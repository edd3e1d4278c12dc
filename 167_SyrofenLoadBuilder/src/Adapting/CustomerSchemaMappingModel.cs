/*
 * Model for the meter-based customer import step. It keeps whether meters are imported as
 * customers, which billing-meter-layer field identifies a customer, and a mapping from that
 * layer's fields to fields of the customer element type. Field setup first rebuilds the mapping
 * from the attached meter method, then registers a choice field for the customer ID.
 * GetCustomerFields reads the customer fields available for mapping from the active domain
 * dataset, according to the context's customer type. GetCustomerFieldMappingTableModel combines
 * those fields with the mapping into a table model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.LoadBuilder.Adapting
{
	public class CustomerSchemaMappingModel : LoadBuildMethodModelBase
	{
		private bool importCustomers;
		private string customerIDField;
		/// <summary>
		/// Replaced by a new instance each time InitializeDefaultValues runs, so any earlier
		/// in-memory mappings are discarded.
		/// </summary>
		private CustomerFieldMappingManager customerFieldMappingManagerModel;

		#region Constructors		
		
		public CustomerSchemaMappingModel(
			IDisconnectedElementManager amanager, 
			NumericPresentationManager	anpm, 
			InputDataContext acontext)
			:
			this(null, amanager, anpm, acontext)
		{
		}
		
		public CustomerSchemaMappingModel(
			LoadBuildMeterMethodBase meterMethod,			
			IDisconnectedElementManager amanager, 
			NumericPresentationManager	anpm, 
			InputDataContext acontext)
			:
			base(meterMethod, "CustomerSchemaMappingModel", amanager, anpm, acontext)
		{			
			
		}
		#endregion Constructors
				
		#region Public Methods		
		/// <summary>
		/// Picks the element manager by the kind of Context.CustomerType, testing the support
		/// element interface first; any other kind throws ArgumentException. Only editable,
		/// non-geometry fields are kept. When the context has an associated node ID field type, the
		/// field with that name is also left out.
		/// </summary>
		public FieldCollection GetCustomerFields()
		{
			
			FieldCollection commonCustomerFields = null;
			if( Context.CustomerType is ISupportElementType ){
				commonCustomerFields = LoadBuilderLibrary.ActiveDomainDataSet.SupportElementManager(Context.CustomerType.Name).SupportedFields();
			} else if( Context.CustomerType is IDomainElementType ) {
				commonCustomerFields = LoadBuilderLibrary.ActiveDomainDataSet.DomainElementManager(Context.CustomerType.Name).SupportedFields();
			} else {
				throw new ArgumentException();
			}
			FieldCollection filteredCustomerFields = new FieldCollection(commonCustomerFields.Count);
			
			foreach( IField field in commonCustomerFields ){
				if( field is IEditField && field.FieldDataType != FieldDataType.Geometry ){
					if( null == this.Context.CustomerAssociatedNodeIDFieldType || 
                               field.Name != this.Context.CustomerAssociatedNodeIDFieldType.Name){
						filteredCustomerFields.Add(field);
					}			
				}	
			}
			return filteredCustomerFields;			
		}
		
		public CustomerFieldMappingTableModel GetCustomerFieldMappingTableModel()
		{
			// Each call builds a new table model from the current mapping and a fresh query of the
			// customer fields.
			return new CustomerFieldMappingTableModel(this.CustomerFieldMappingManagerModel, this.NumericPresentationManager, GetCustomerFields());
		}
		#endregion Public Methods
		
		#region Public Properties
		public bool ImportCustomers
		{
			get { return this.importCustomers; }
			set { 
		            this.importCustomers = value;
		        }
		}
		
		public override int ElementTypeID
		{
			get { return (int) LoadBuilderMethodType; }
		}

		/// <summary>
		/// Gets the Load Builder method model handles.
		/// </summary>
		public override LoadBuilderMethods LoadBuilderMethodType
		{
			get { return Data.LoadBuilderMethod; }
		}
		
		public string CustomerIDField{
			get { return customerIDField; }
			set { customerIDField = value; }
		}
		
		
		public CustomerFieldMappingManager CustomerFieldMappingManagerModel
		{
			get { return this.customerFieldMappingManagerModel; }
		}

		
		#endregion Public Properties
		
		#region Private Members
		protected override void InitializeDefaultValues(  )
		{
			// Created before the Data check, so even a model without a record has an empty, usable
			// mapping manager.
			this.customerFieldMappingManagerModel = new CustomerFieldMappingManager();
			if(this.Data == null)
			{	
				this.ImportCustomers = false;
				CustomerIDField = String.Empty;
			}else{
				ImportCustomers = this.Data.ImportMetersAsCustomers;
				CustomerIDField = this.Data.CustomerIDField;
				
				// The billing meter layer's text, integer and real fields are the external fields
				// that can be mapped.
				IList customerFieldListBasic = this.GetCustomerFieldListBasic();
				
				// With no stored mappings, every layer field gets an entry mapped to
				// CustomerFieldMapping.NullCustomerField with the default unit index.
				if( this.Data.CustomerFieldMappingManager.Count == 0 ){
					foreach( string externalFieldName in customerFieldListBasic )
					{
						CustomerFieldMappingManagerModel.Add(externalFieldName, CustomerFieldMapping.NullCustomerField, default(UnitConversionManager.UnitIndex));
					}
				} else {
					// Otherwise, a stored mapping is kept only if its external field still exists
					// on the layer. For example, layer fields Acct and Usage with stored mappings
					// for Acct and OldCol keep only Acct. Usage gets no entry, because only stored
					// mappings are added in this branch.
					Dictionary<string, bool> justInCase = new Dictionary<string, bool>(customerFieldListBasic.Count);
					foreach(string externalFieldName in customerFieldListBasic){
						justInCase[externalFieldName] = true;
					}
					
					foreach( CustomerFieldMapping customerFieldMapping in Data.CustomerFieldMappingManager.Elements() ){
						if( justInCase.ContainsKey(customerFieldMapping.ExternalFieldName) ){
							CustomerFieldMappingManagerModel.Add(customerFieldMapping.ExternalFieldName, customerFieldMapping.CustomerField, customerFieldMapping.FieldUnitIndex);
						}
					}
				}
			}
		}
		
		protected override void InitializeFieldDefinitionsImpl()
		{
			// Values are loaded before the definition is built, because the definition takes
			// CustomerIDField as it stands at this point. This override does not call the base
			// implementation.
			InitializeDefaultValues();
			
			IField customerIDField = new ObjectAttributeModel(new DisconnectedAttributeDefinition(LoadBuilderFieldNames.CustomerIDField, typeof(string), "layerFields", Unit.None, null, LoadBuilderFieldNames.CustomerIDField, String.Empty, String.Empty, this.CustomerIDField), this, LoadBuilderFieldNames.CustomerIDField);
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(customerIDField.Name, this, customerIDField, new ChoicesDelegate(CustomerIDFieldList), true));
		}
		#endregion
		
		#region Nested Type: NullCustomerCalcMethodDomain Adapter
		/// <summary>
		/// Adapter for the load builder method domain edit class.
		/// </summary>
		LoadBuildMeterMethodBase Data
		{
			get { return (LoadBuildMeterMethodBase) this.LoadBuilderMethod; }
		}
		#endregion
		
		#region Field Choices
		/// <summary>
		/// Provides a list of Customer ID Fields.
		/// </summary>
		/// <param name="afd"></param>
		/// <param name="aintIndexOrPosition"></param>
		/// <returns></returns>
		IList CustomerIDFieldList(IFieldDefinition afd, int aintIndexOrPosition)
		{
			IList fields;
			// While initializing, it returns a list holding only "None" rather than null, so the
			// choice field still has one entry.
			if(this.Initializing)
			{	
				fields = new ArrayList(1);
				fields.Add(TextManager.Current["None"]);	
				return fields;
			}

			fields = this.GetCustomerFieldListBasic();
			if (fields.Count == 0)
			{
				fields.Add(TextManager.Current["None"]);
			}
			else
			{
				if (this.CustomerIDField == String.Empty || this.CustomerIDField == null)
				{
					this.CustomerIDField = (string)fields[0];
				}
				
				// Replaces an ID that is no longer on the layer. For example, CustomerIDField
				// "Acct" with fields [Id, Usage] becomes "Id".
				if(!fields.Contains(this.CustomerIDField))
				{
					this.CustomerIDField = (string)fields[0];
				}
			}
			return fields;
		}

		/// <summary>
		/// Provides the text and numeric fields of the billing meter layer.
		/// </summary>
		/// <returns></returns>
		IList GetCustomerFieldListBasic()
		{
			// Reads Data.BillingMeterLayer, so it needs an attached meter method. It accepts text,
			// integer and real fields, a wider set than the text-only ID lists of the other
			// models.
			return LoadBuilderLibrary.Fields(Data.BillingMeterLayer, new FieldDataType[]{FieldDataType.Text, FieldDataType.Integer, FieldDataType.Real}, Context.ActiveEnumDataset);
		}
		#endregion
	}
}
