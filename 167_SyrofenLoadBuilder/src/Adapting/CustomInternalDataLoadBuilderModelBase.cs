/*
 * Adds customer-node settings to a load builder method model: the layer that holds customer nodes,
 * the text field on that layer used as their ID, and a flag that limits processing to unassigned
 * customers. During field-definition setup, the derived class loads its default values first. The
 * model then registers a label, the layer, a choice field for the ID and the flag, each built from
 * the property's current value. The ID choice list is computed from the chosen layer's text fields
 * when the editor asks for it, and computing it also fills in an empty ID with the first field.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.LoadBuilder.Adapting
{
	/// <summary>
	/// Base class for models that are tied to data maintained within the custom load builder
	/// </summary>
	public abstract class CustomInternalDataLoadBuilderModelBase : LoadBuildMethodModelBase
	{
		#region Constructors
		public CustomInternalDataLoadBuilderModelBase(
			LoadBuildMethodBase amethod,
			string astringName,
			IDisconnectedElementManager amanager,
			NumericPresentationManager  anpm,
			InputDataContext			acontext)
			:
			base(amethod, astringName, amanager, anpm, acontext)
		{
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Cleans up the Load Builder method model.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Name of the layer that holds customer nodes. When it is empty or names no existing
		/// layer, the ID choice list offers only the localized "None" entry.
		/// </summary>
		string m_strCustomerNodeLayerField = string.Empty;
		public string CustomerNodeLayerField
		{
			get { return m_strCustomerNodeLayerField; }
			set { m_strCustomerNodeLayerField = value; }
		}
		
		/// <summary>
		/// Name of the text field on the customer node layer that serves as the node ID. If it is
		/// still null or empty when the choice list is built, it is set to that layer's first text
		/// field.
		/// </summary>
		string m_strCustomerNodeIDField = string.Empty;
		public string CustomerNodeIDField
		{
			get { return m_strCustomerNodeIDField; }
			set { m_strCustomerNodeIDField = value; }
		}
		
		bool   m_processUnassignedCustomerOnly;
		public bool ProcessUnassignedCustomerOnly
		{
			get { return m_processUnassignedCustomerOnly; }
			set { m_processUnassignedCustomerOnly = value; }
		}
		#endregion

		#region Initializing
		/// <summary>
		/// Initializes the load build field definitions.
		/// </summary>
		protected override void InitializeFieldDefinitionsImpl()
		{
			base.InitializeFieldDefinitions();

			// Derived classes load their defaults or stored settings here, before any definition
			// is built. This order matters because the definitions below take the property values
			// as they stand at this point; moving this call later would register empty values.
			InitializeDefaultValues();
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, new ObjectAttributeModel(new DisconnectedAttributeDefinition(LoadBuilderFieldNames.CustomerNodeLabel, typeof(string), "label"), this, LoadBuilderFieldNames.CustomerNodeLabel)));
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, new ObjectAttributeModel(new DisconnectedAttributeDefinition(LoadBuilderFieldNames.CustomerNodeLayerField, typeof(string), "label", Unit.None, null, "pointLayer", String.Empty, String.Empty, this.CustomerNodeLayerField), this, LoadBuilderFieldNames.CustomerNodeLayerField)));

			// Kept in a local because the choice definition needs both the field object and its
			// name; the allowed values come from CustomerNodeFieldList.
			IField customerNodeIdField = new ObjectAttributeModel(new DisconnectedAttributeDefinition(LoadBuilderFieldNames.CustomerNodeIDField, typeof(string), "layerFields", Unit.None, null, LoadBuilderFieldNames.CustomerNodeIDField, String.Empty, String.Empty, this.CustomerNodeIDField), this, LoadBuilderFieldNames.CustomerNodeIDField);
			
			
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(customerNodeIdField.Name, this, customerNodeIdField, new ChoicesDelegate(CustomerNodeFieldList), true));

            // Registered with false as the value passed into the attribute definition, regardless
            // of the current ProcessUnassignedCustomerOnly.
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, new ObjectAttributeModel(new DisconnectedAttributeDefinition(LoadBuilderFieldNames.ProcessUnassignedCustomerOnly, typeof(bool), "bool", Unit.None, null, LoadBuilderFieldNames.ProcessUnassignedCustomerOnly, String.Empty, String.Empty, false), this, LoadBuilderFieldNames.ProcessUnassignedCustomerOnly)));
		}
		
		/// <summary>
		/// Choice source for the customer node ID field. It returns null while the model is
		/// initializing, a one-item "None" list when no existing layer is chosen, and otherwise the
		/// layer's text fields. For example, for a layer with text fields Id and Name and an empty
		/// ID setting, it returns [Id, Name] and sets CustomerNodeIDField to Id.
		/// </summary>
		private IList CustomerNodeFieldList(IFieldDefinition afd, int aintIndexOrPosition)
		{
			if (this.Initializing)
			{
				return null;
			}
				
			string layer = this.CustomerNodeLayerField;

			IList fields;
			if (layer == String.Empty || !LoadBuilderLibrary.LayerExists(layer))
			{
				IList noField = new ArrayList(1);
				noField.Add(TextManager.Current["None"]);
				return noField;
			}
			
			fields = LoadBuilderLibrary.Fields(layer, new FieldDataType[]{FieldDataType.Text}, Context.ActiveEnumDataset); 
			// An existing layer without text fields still yields a list holding "None", so the
			// editor has one entry to show.
			if (fields.Count == 0)
			{
				fields.Add(TextManager.Current["None"]);
			}
			else
			{				
				if (this.CustomerNodeIDField == String.Empty || this.CustomerNodeIDField == null)
				{
					this.CustomerNodeIDField = (string)fields[0];
				}
			}
			return fields;
		}
		#endregion
	}
}
