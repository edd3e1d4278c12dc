/*
 * Editor model for the customer-to-nearest-pipe load build method. On top of the inherited
 * customer-node settings, it adds a pipe layer, a node layer, their ID fields, a demand-to-pipe
 * assignment strategy and a flag for creating taps and laterals. The inherited setup calls
 * InitializeDefaultValues, which either derives layer defaults from the active dataset when no
 * method record is attached or copies the record's settings. The definitions here are then
 * appended after the inherited ones. Each ID field's choices are computed from its layer's text
 * fields when the editor asks, which also fills an empty ID with the first field.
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
	/// Editor model for the load build method record.
	/// </summary>
	public class CustomerNearestPipeModel : CustomInternalDataLoadBuilderModelBase
	{
		#region Constructors
		/// <summary>
		/// Builds a model with no method record, so Data is null and InitializeDefaultValues picks
		/// dataset defaults instead of copying stored settings.
		/// </summary>
		public CustomerNearestPipeModel(
			IDisconnectedElementManager amanager,
			NumericPresentationManager	anpm,
			InputDataContext			acontext)
			:
			this(null, amanager, anpm, acontext)
		{
		}

		/// <summary>
		/// Wraps an existing CustomerNearestPipe record; its settings are copied onto the
		/// properties when default values are initialized.
		/// </summary>
		public CustomerNearestPipeModel(
			CustomerNearestPipe			adata,
			IDisconnectedElementManager amanager,
			NumericPresentationManager	anpm,
			InputDataContext			acontext)
			:
			base(adata, "CustomerNearestNodeModel", amanager, anpm, acontext)
		{
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets the Load Builder method model handles.
		/// </summary>
		public override LoadBuilderMethods LoadBuilderMethodType
		{
			get { return LoadBuilderMethods.CustomerNearestPipe; }
		}

		/// <summary>
		/// Gets the ElementTypeID of the model.
		/// </summary>
		public override int ElementTypeID
		{
			get { return 14; }
		}
		
		string m_strPipesLayerField = string.Empty;
		public string PipesLayerField
		{
			get { return m_strPipesLayerField; }
			set { m_strPipesLayerField = value; }
		}
		
		string m_strPipesIDField = string.Empty;
		public string PipesIDField
		{
			get { return m_strPipesIDField; }
			set { m_strPipesIDField = value; }
		}
		
		/// <summary>
		/// Holds the strategy as its integer enum value, matching the int type of the choice
		/// field's attribute. A model without a record is switched to LargestDemandToLargestPipe by
		/// InitializeDefaultValues, overriding this initializer.
		/// </summary>
		int m_pipeAssignmentStrategy = (int)DemandAssignmentStrategy.YoungestDemandToYoungestPipe;
		public int PipeAssignmentStrategy
		{
			get { return m_pipeAssignmentStrategy; }
			set { m_pipeAssignmentStrategy = value; }
		}
		
		string m_strNodesLayerField = string.Empty;
		public string NodesLayerField
		{
			get { return m_strNodesLayerField; }
			set { m_strNodesLayerField = value; }
		}
		
		string m_strNodesIDField = string.Empty;
		public string NodesIDField
		{
			get { return m_strNodesIDField; }
			set { m_strNodesIDField = value; }
		}
		
		bool m_shouldCreateTapsAndLaterals;
		public bool ShouldCreateTapsAndLaterals
		{
			get { return m_shouldCreateTapsAndLaterals; }
			set { m_shouldCreateTapsAndLaterals = value; }
		}

		#endregion

		#region Initializing
		/// <summary>
		/// Initializes the field definitions.
		/// </summary>
		protected override void InitializeFieldDefinitionsImpl()
		{
			// This base call must come first. It loads the values and adds the customer-node
			// definitions, so the properties read below already hold their loaded values, and
			// these definitions follow the inherited ones in the list.
			base.InitializeFieldDefinitionsImpl();

			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, new ObjectAttributeModel(new DisconnectedAttributeDefinition(LoadBuilderFieldNames.PipesLabel, typeof(string), "label"), this, LoadBuilderFieldNames.PipesLabel)));
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, new ObjectAttributeModel(new DisconnectedAttributeDefinition(LoadBuilderFieldNames.PipesLayerField, typeof(string), "label", Unit.None, null, "pointLayer", String.Empty, String.Empty, PipesLayerField), this, LoadBuilderFieldNames.PipesLayerField)));			

			IField pipeAssignmentStrategyField = new ObjectAttributeModel(new DisconnectedAttributeDefinition(LoadBuilderFieldNames.PipeAssignmentStrategy, typeof(int), "customer", Unit.None, null, LoadBuilderFieldNames.PipeAssignmentStrategy, String.Empty, String.Empty, (int)DemandAssignmentStrategy.YoungestDemandToYoungestPipe), this, "PipeAssignmentStrategy");
			// The two casts after this Add reach the definition just added through the last index,
			// so nothing may be added between them. They make the choice list display each entry's
			// Key and store its Value.
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(pipeAssignmentStrategyField.Name, this, pipeAssignmentStrategyField, new ChoicesDelegate(PipeAssignmentStrategyList), true));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoiceValueMember   = "Value";			
			
			// Pipe ID choices come from PipesIDFieldList, which reads PipesLayerField when the
			// list is requested, not when this definition is built.
			IField pipesIDField = new ObjectAttributeModel(new DisconnectedAttributeDefinition(LoadBuilderFieldNames.PipesIDField, typeof(string), "layerFields", Unit.None, null, LoadBuilderFieldNames.PipesIDField, String.Empty, String.Empty, this.PipesIDField), this, LoadBuilderFieldNames.PipesIDField);
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(pipesIDField.Name, this, pipesIDField, new ChoicesDelegate(PipesIDFieldList), true));

			
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, new ObjectAttributeModel(new DisconnectedAttributeDefinition(LoadBuilderFieldNames.NodesLabel, typeof(string), "label"), this, LoadBuilderFieldNames.NodesLabel)));
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, new ObjectAttributeModel(new DisconnectedAttributeDefinition(LoadBuilderFieldNames.NodesLayerField, typeof(string), "label", Unit.None, null, "pointLayer", String.Empty, String.Empty, this.NodesLayerField), this, LoadBuilderFieldNames.NodesLayerField)));
			// Node ID choices are resolved the same way through NodesIDFieldList, against
			// NodesLayerField.
			IField nodesIDField = new ObjectAttributeModel(new DisconnectedAttributeDefinition(LoadBuilderFieldNames.NodesIDField, typeof(string), "layerFields", Unit.None, null, LoadBuilderFieldNames.NodesIDField, String.Empty, String.Empty, this.NodesIDField), this, LoadBuilderFieldNames.NodesIDField);
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(nodesIDField.Name, this, nodesIDField, new ChoicesDelegate(NodesIDFieldList), true));

			// Registered last, with false as the value passed into the attribute definition.
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, new ObjectAttributeModel(new DisconnectedAttributeDefinition(LoadBuilderFieldNames.ShouldCreateTapsAndLaterals, typeof(bool), "bool", Unit.None, null, LoadBuilderFieldNames.ShouldCreateTapsAndLaterals, String.Empty, String.Empty, false), this, LoadBuilderFieldNames.ShouldCreateTapsAndLaterals)));
		}

		/// <summary>
		/// Initializes the default values.
		/// </summary>		
		protected override void InitializeDefaultValues()
		{
			// Data is null only for a model built without a record; in that case every setting is
			// derived from the active dataset.
			if (Data == null)
			{	
				// The first polyline layer becomes the pipe layer. The ID field lookup runs only
				// when a non-empty layer name came back, so PipesIDField otherwise stays empty.
				this.PipesLayerField = LoadBuilderLibrary.FirstLayerByType(DomainElementShapeType.Polyline, Context.ActiveEnumDataset);
				if (this.PipesLayerField != String.Empty)
				{
					this.PipesIDField = LoadBuilderLibrary.FirstFieldForLayer(this.PipesLayerField, FieldDataType.Text, "ElementId", Context.ActiveEnumDataset);
				}
				
				// Nodes and customer nodes take the first point layer.
				this.NodesLayerField = LoadBuilderLibrary.FirstLayerByType(DomainElementShapeType.Point, Context.ActiveEnumDataset);
				if (this.NodesLayerField != String.Empty)
				{					
					this.NodesIDField = LoadBuilderLibrary.FirstFieldForLayer(this.NodesLayerField,  FieldDataType.Text, "ElementId", Context.ActiveEnumDataset);
				}
				
				this.CustomerNodeLayerField = LoadBuilderLibrary.FirstLayerByType(DomainElementShapeType.Point, Context.ActiveEnumDataset);
				if (this.CustomerNodeLayerField != String.Empty)
				{
					this.CustomerNodeIDField = LoadBuilderLibrary.FirstFieldForLayer(this.CustomerNodeLayerField,  FieldDataType.Text, "ElementId", Context.ActiveEnumDataset);
				}
	
				// New models start with LargestDemandToLargestPipe, unlike the
				// YoungestDemandToYoungestPipe value given to the backing field and the attribute
				// definition. Unassigned-only processing starts on, and tap and lateral creation
				// starts off.
				this.PipeAssignmentStrategy = (int)DemandAssignmentStrategy.LargestDemandToLargestPipe;
				this.ShouldCreateTapsAndLaterals = false; 
				this.ProcessUnassignedCustomerOnly = true;
			}
			else
			{
				// Copies each stored setting onto its property; the enum strategy is cast to the
				// integer form that the property holds.
				this.SetLabel(this.Data.Label);
				this.PipesLayerField = this.Data.PipesLayerField;
				this.PipesIDField = this.Data.PipesIDField;
				this.PipeAssignmentStrategy = (int)this.Data.PipeAssignmentStrategy;
				this.NodesLayerField = this.Data.NodesLayerField;
				this.NodesIDField = this.Data.NodesIDField;
				this.CustomerNodeLayerField = this.Data.CustomerNodeLayerField;
				this.CustomerNodeIDField = this.Data.CustomerNodeIDField;
				this.ProcessUnassignedCustomerOnly = this.Data.ProcessUnassignedCustomerOnly;				
				this.ShouldCreateTapsAndLaterals = this.Data.ShouldCreateTapsAndLaterals;
			}
		}

		/// <summary>
		/// Provides a list of Pipes Layer Fields.
		/// </summary>
		/// <param name="afd"></param>
		/// <param name="aintIndexOrPosition"></param>
		/// <returns></returns>
		IList PipesIDFieldList(IFieldDefinition afd, int aintIndexOrPosition)
		{
			// Returns null while the model is initializing, so the editor gets no pipe ID choices
			// until setup has finished.
			if (this.Initializing)
			{
				return null;
			}
				
			string layer = this.PipesLayerField;
				

			IList fields;
			// A missing or unknown layer yields only the localized "None" entry and leaves
			// PipesIDField unchanged.
			if (layer == String.Empty || !LoadBuilderLibrary.LayerExists(layer))
			{
				IList noField = new ArrayList(1);
				noField.Add(TextManager.Current["None"]);
				return noField;
			}

			
			fields = LoadBuilderLibrary.Fields(layer, new FieldDataType[]{FieldDataType.Text}, Context.ActiveEnumDataset);
			if (fields.Count == 0)
			{
				fields.Add(TextManager.Current["None"]);
			}
			else
			{
				// As a side effect, an empty ID setting is set to the first text field. For
				// example, fields [Id, Label] with PipesIDField empty set it to Id.
				if (this.PipesIDField == String.Empty || this.PipesIDField == null)
				{
					this.PipesIDField = (string)fields[0];
				}
			}
			return fields;
		}
		
		/// <summary>
		/// Provides a list of Nodes ID Fields.
		/// </summary>
		/// <param name="afd"></param>
		/// <param name="aintIndexOrPosition"></param>
		/// <returns></returns>
		IList NodesIDFieldList(IFieldDefinition afd, int aintIndexOrPosition)
		{
			// Same pattern as PipesIDFieldList, applied to the node layer and NodesIDField.
			if (this.Initializing)
			{
				return null;
			}
				
			string layer = this.NodesLayerField;

			IList fields;
			if (layer == String.Empty || !LoadBuilderLibrary.LayerExists(layer))
			{
				IList noField = new ArrayList(1);
				noField.Add(TextManager.Current["None"]);
				return noField;
			}
			
			fields = LoadBuilderLibrary.Fields(layer, new FieldDataType[]{FieldDataType.Text}, Context.ActiveEnumDataset); 
			if (fields.Count == 0)
			{
				fields.Add(TextManager.Current["None"]);
			}
			else
			{				
				// An empty NodesIDField is set to the layer's first text field; a non-empty one is
				// kept even if the layer lacks it.
				if (this.NodesIDField == String.Empty || this.NodesIDField == null)
				{
					this.NodesIDField = (string)fields[0];
				}
			}
			return fields;
		}
		
		#endregion		
		
		/// <summary>
		/// Provides a list of pipe assignment strategies.
		/// </summary>
		/// <param name="afd"></param>
		/// <param name="aintIdOrPosition"></param>
		/// <returns></returns>
		IList PipeAssignmentStrategyList(IFieldDefinition afd, int aintIdOrPosition)
		{
			// Offers these four DemandAssignmentStrategy members in this order; neither argument
			// is used.
			return ChoiceFieldDefinitionFactory.NewFactoryChoiceList<DemandAssignmentStrategy>(
				DemandAssignmentStrategy.LargestDemandToLargestPipe,
				DemandAssignmentStrategy.OldestDemandToOldestPipe,
				DemandAssignmentStrategy.YoungestDemandToYoungestPipe,
				DemandAssignmentStrategy.ClosestDemandToClosestPipe
				);			
		}
		
		#region Nested Type: CustomerLocationCalcMethodDomainAdapter
		/// <summary>
		/// Adapter for the load builder method COM edit class.
		/// </summary>
		CustomerNearestPipe Data
		{
			// Casts the attached method record. The result is null for a model built without one,
			// and a record of another type throws InvalidCastException.
			get { return (CustomerNearestPipe)this.LoadBuilderMethod; }
		}
		#endregion
	}
}
