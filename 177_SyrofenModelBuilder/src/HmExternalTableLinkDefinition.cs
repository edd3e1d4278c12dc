using System.Collections;

using Syrofen.Domain;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Support;
using Syrofen.ModelBuilder.Support;
using Syrofen.ModelBuilder.Domain;




namespace Syrofen.ModelBuilder
{


	#region HmExternalTableLinkDefinition

	/// <summary>
	/// Provides element type and field mappings between a model and a <see cref="IExternalTableLink"/>.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Objects of this type are usually part of the <see cref="ExternalTableLinks"/> collection
	/// of a <see cref="ExternalDatabaseLink"/> object.
	/// </para>
	/// </remarks>
	/// <seealso cref="IExternalTableLink"/>
	/// <seealso cref="TableDataType"/>
	/// <seealso cref="IHmExternalTableLinkTypeMap"/>
	/// <seealso cref="HmPipeTableLinkDefinition"/>
	/// <seealso cref="HmNodeTableLinkDefinition"/>
	/// <seealso cref="HmSupportElementTableLinkDefinition"/>
	public class HmExternalTableLinkDefinition: IStorageAtom, INamable, System.ICloneable
	{
		#region Class Data

		/// <summary>
		/// Element type id, where -1 means no mapping was set. After Read it holds the upgraded id,
		/// not the raw stored value.
		/// </summary>
		private int                     m_elementType;
		private TableDataType           m_tableDataType;

		private ICollectionField        m_collectionField;
		private FieldNameProperties		m_CollectionFieldNameProperties;

		/// <summary>
		/// Defaults to the auto field rather than none; Read and FixupFieldMappings also turn a
		/// none or missing order field back into the auto field.
		/// </summary>
		private string                  m_orderByField          = HmExternalDatabaseLibrary.AutoField;
		private bool					m_sortAscending = true; // SortASC or SortDESC -> Should we show connections in ascending order or descending order


		/// <summary>
		/// Every field name starts as the none field, so an unset mapping is skipped by CheckField
		/// and is not reported as missing.
		/// </summary>
		private string                  m_startField            = HmExternalDatabaseLibrary.NoneField;
		private string                  m_stopField             = HmExternalDatabaseLibrary.NoneField;
		private string                  m_XField                = HmExternalDatabaseLibrary.NoneField;
		private string                  m_YField                = HmExternalDatabaseLibrary.NoneField;
		private string                  m_defaultFeatureDefinition = HmExternalDatabaseLibrary.NoneField;
		private string                  m_missingNodeFeatureDefinition = HmExternalDatabaseLibrary.NoneField;
		/// <summary>
		/// Still read, written and cloned, but no public property exposes it, so it only
		/// round-trips through storage.
		/// </summary>
		private string                  m_suctionElementField   = HmExternalDatabaseLibrary.NoneField;
		private string                  m_downstreamEdgeField   = HmExternalDatabaseLibrary.NoneField;
		private string                  m_referencedNodeField = HmExternalDatabaseLibrary.NoneField;

		#endregion 

		#region Constructor

		/// <summary>Constructs an element type mapping.</summary>
		/// <param name="aelementType">The element type.</param>
		public HmExternalTableLinkDefinition(int aelementType)
		{
			m_elementType = aelementType;
		}

		/// <summary>Used internally for streaming.</summary>
		public HmExternalTableLinkDefinition()
		{
		}

		/// <summary>
		/// Returns true if the element type represents an "unassigned" type (user didn't set a mapping).
		/// </summary>
		/// <param name="aelementType">An element type.</param>
		public static bool IsNoneElementType(int aelementType)
		{
			// -1 is the only value treated as unassigned; any other value, including 0, counts as
			// a real element type.
			return aelementType == -1;
		}

		/// <summary>Returns true if the mapping represents an unassigned element type.</summary>
		public bool IsNoneTypeDefinition()
		{
			return IsNoneElementType(ElementType);
		}

		/// <summary>
		/// Removes invalid field mapping values (if associated fields aren't available).
		/// </summary>
		public void FixupFieldMappings(IDictionary existingFields, IStatusManager statusManager)
		{
			// Only these six names are checked. The suction element field and the feature
			// definition names are left as they are, even when they are absent from
			// existingFields.
			CheckField(ref m_downstreamEdgeField, existingFields, statusManager);
			CheckField(ref m_referencedNodeField, existingFields, statusManager);
			CheckField(ref m_XField, existingFields, statusManager);
			CheckField(ref m_YField, existingFields, statusManager);
			CheckField(ref m_startField, existingFields, statusManager);
			CheckField(ref m_stopField, existingFields, statusManager);

			// Unlike CheckField, this has no IsRealField guard and adds no warning. Any name not
			// in existingFields, including the none field, silently becomes the auto field.
			if (!existingFields.Contains(OrderByField))
				OrderByField = HmExternalDatabaseLibrary.AutoField;
		}

		/// <summary>Gets or sets the element type.</summary>
		/// <value>The element type.</value>
		public int ElementType 
		{ 
			get { return m_elementType; }
			set { m_elementType = value; }
		}

		/// <summary>Gets the name of the collection field.</summary>
		/// <value>The name of the collection field.</value>
		public string CollectionFieldname
		{
			get
			{
				// With no collection field properties set, the name is an empty string, not null.
				if (m_CollectionFieldNameProperties == null)
					return "";
				return m_CollectionFieldNameProperties.Name;
			}
		}

		/// <summary>
		/// Gets or sets the collection field properties.
		/// </summary>
		public FieldNameProperties CollectionFieldProperties
		{
			get { return m_CollectionFieldNameProperties; }
			set { m_CollectionFieldNameProperties = value; }
		}

		/// <summary>Gets or sets the collection field.</summary>
		/// <value>The collection field.</value>
		public ICollectionField CollectionField
		{
			get { return m_collectionField; }
			set
			{ 
				m_collectionField = value;
				// The setter also rebuilds the name properties from the new field. Assigning
				// CollectionFieldProperties afterwards can leave the two out of step.
				m_CollectionFieldNameProperties = HmModelBuilderDomainLibrary.NewFieldPropertiesObject(
					value, null);
			}
		}

		/// <summary>Gets or sets the field to order by.</summary>
		/// <value>The order by field.</value>
		public string OrderByField                                 
		{ 
			get { return m_orderByField; }
			set { m_orderByField = value; }
		}

		/// <summary>
		/// Gets or sets whether the records should be read in ascending order.
		/// </summary>
		public bool SortAscending
		{
			get { return m_sortAscending; }
			set { m_sortAscending = value; }
		}

		/// <summary>
		/// Gets or sets the table data type. Indicates whether the collection is directly based on a db table, or collected from a column.
		/// </summary>
		/// <value>The member of <see cref="TableDataType"/>.</value>
		public TableDataType TableDataType 
		{
			get { return m_tableDataType; }
			set { m_tableDataType = value; }
		}
		
		/// <summary>Gets or sets the start field; only used with pipes.</summary>
		/// <value>The start field.</value>
		public string StartField                                   
		{ 
			get { return m_startField; }
			set { m_startField = value; }
		}        
		
		/// <summary>Gets or sets the stop field; only used with pipes.</summary>
		/// <value>The stop field.</value>
		public string StopField                                    
		{ 
			get { return m_stopField; }
			set { m_stopField = value; }
		}

		/// <summary>Gets or sets the X field; only used with nodes.</summary>
		/// <value>The X field.</value>
		public string XField                                       
		{ 
			get { return m_XField; }
			set { m_XField = value; }
		}

		/// <summary>Gets or sets the Y field; only used with nodes.</summary>
		/// <value>The Y field.</value>
		public string YField                                       
		{ 
			get { return m_YField; }
			set { m_YField = value; }
		}

		/// <summary>
		/// Gets or sets the name of the default feature definition used on pipe creation.
		/// </summary>
		/// <value>The name of the default feature definition.</value>
		public string DefaultFeatureDefinition
		{ 
			get { return m_defaultFeatureDefinition; }
			set { m_defaultFeatureDefinition = value; }
		}
		
		/// <summary>
		/// Gets or sets the name of the default feature definition used on node creation.
		/// </summary>
		/// <value>The name of the default feature definition.</value>
		public string MissingNodeFeatureDefinition
		{ 
			get { return m_missingNodeFeatureDefinition; }
			set { m_missingNodeFeatureDefinition = value; }
		}

		/// <summary>
		/// Gets or sets the downstream edge field. Used with pipe collection records based on a column.
		/// </summary>
		public string DownstreamEdgeField
		{
			get { return m_downstreamEdgeField; }
			set { m_downstreamEdgeField = value; }
		}

		/// <summary>
		/// Gets or sets the referenced node field. Used with support element collection records based on a column.
		/// </summary>
		public string ReferencedNodeField
		{
			get { return m_referencedNodeField; }
			set { m_referencedNodeField = value; }
		}

		private void CheckField(ref string fieldName, IDictionary existingFields, IStatusManager statusManager)
		{
			// Names that are not real fields, such as the none placeholder, are never replaced,
			// even when they are absent from existingFields.
			if (!existingFields.Contains(fieldName) && HmExternalDatabaseLibrary.IsRealField(fieldName))
			{
				// A null statusManager is allowed; the field is still reset, but no warning is
				// reported.
				if (statusManager != null)
				{
					statusManager.AddWarningMessage(-1,
						TextManager.Current["mb.MissingFieldLink", fieldName]);
				}
				fieldName = HmExternalDatabaseLibrary.NoneField;
			}
		}

		#endregion

		#region Streaming

		#region IStorageAtom Functions

		public void Write(IStorageWriteStream astream)
		{
			IStorageXmlWriteStream stream = (IStorageXmlWriteStream) astream;
		
			stream.WriteStartElement("ExternalTableLinkDefinition");
			// Attribute names and order here must match Read. The downstream edge field is stored
			// as "DownstreamLinkField".
			stream.WriteAttribute("ElementType", m_elementType);
			stream.WriteAttribute("StartField", m_startField);
			stream.WriteAttribute("StopField", m_stopField);
			stream.WriteAttribute("XField", m_XField);
			stream.WriteAttribute("YField", m_YField);
			stream.WriteAttribute("SuctionElementField", m_suctionElementField);
			stream.WriteAttribute("DownstreamLinkField", m_downstreamEdgeField);
			stream.WriteAttribute("ReferencedNodeField", m_referencedNodeField);
			stream.WriteAttribute("TableDataType", (int) m_tableDataType);
			stream.WriteAttribute("OrderByField", m_orderByField);
			stream.WriteAttribute("ShouldOrderAscending", m_sortAscending);
			// The field properties are written only for collection-field tables. Read expects them
			// at the same point, after the sort flag and before the feature definition attributes.
			if (m_tableDataType == TableDataType.CollectionField)
				HmModelBuilderDomainLibrary.WriteFieldProperty(stream, m_CollectionFieldNameProperties);

			stream.WriteAttribute("DefaultFeatureDefinition", DefaultFeatureDefinition);
			stream.WriteAttribute("MissingNodeFeatureDefinition", MissingNodeFeatureDefinition);
			stream.WriteEndElement();
		}

		public void Read(IStorageReadStream astream, int aiVersion)
		{
			IStorageXmlReadStream stream = (IStorageXmlReadStream) astream;
			// Moves the reader onto this element before any attributes are read; without it the
			// attributes would be read from the previous node.
			stream.NextContentNode();
			
			m_elementType = astream.ReadIntAttribute("ElementType");
			m_startField = astream.ReadStringAttribute("StartField");
			m_stopField = astream.ReadStringAttribute("StopField");
			m_XField = astream.ReadStringAttribute("XField");
			m_YField = astream.ReadStringAttribute("YField");

			// this field was removed in favor of using what was in the field map
			// since suction elements are really just pipes w/ no topology set
			m_suctionElementField = astream.ReadStringAttribute("SuctionElementField");

			m_downstreamEdgeField = astream.ReadStringAttribute("DownstreamLinkField");

			// The referenced node field is read only from version 5 on; older data keeps the none
			// default.
			if (aiVersion >= 5)
				m_referencedNodeField = astream.ReadStringAttribute("ReferencedNodeField");

			// Data older than version 1 has no table data type, order field, sort flag or field
			// properties, so those fields keep their initial values.
			if (aiVersion >= 1)
			{
				// A missing TableDataType attribute is read as 0.
				m_tableDataType = (TableDataType) stream.ReadIntAttribute("TableDataType", 0);

				m_orderByField = stream.ReadStringAttribute("OrderByField", HmExternalDatabaseLibrary.AutoField);
				if (HmExternalDatabaseLibrary.IsNoneField(m_orderByField))
					m_orderByField = HmExternalDatabaseLibrary.AutoField;

				// The sort direction is read only from version 4 on; older data sorts ascending.
				if (aiVersion >= 4)
					m_sortAscending = stream.ReadBooleanAttribute("ShouldOrderAscending", true);

				if (m_tableDataType == TableDataType.CollectionField)
					m_CollectionFieldNameProperties = HmModelBuilderDomainLibrary.ReadFieldProperty(stream, aiVersion);
			}

			m_defaultFeatureDefinition = astream.ReadStringAttribute("DefaultFeatureDefinition");
			m_missingNodeFeatureDefinition = astream.ReadStringAttribute("MissingNodeFeatureDefinition");

			// update the hydraulic type
			if (TableDataType == TableDataType.SupportElement)
			{
				// Stored ids are converted to current element type ids. Support element tables use
				// their own conversion, so TableDataType must already be read before this step.
				int upgradedEPS3ID = DomainElementTypeLibrary.UpdateSupportElementTypeID(m_elementType);
				m_elementType = upgradedEPS3ID;
			}
			else
				m_elementType = DomainElementTypeLibrary.UpdateElementTypeID(m_elementType);
		}

		/// <summary>Gets the name.</summary>
		/// <value>The name.</value>
		public string Name
		{
			get { return "ExternalTableLinkDefinition"; }
		}
		#endregion

		#endregion

		#region ICloneable Members

		/// <summary>
		/// Makes a copy of the table link definition.
		/// </summary>
		public object Clone()
		{
			// This is a shallow copy. The collection field and its name properties are shared with
			// the original, not duplicated.
			HmExternalTableLinkDefinition retVal = new HmExternalTableLinkDefinition(m_elementType);

			retVal.m_tableDataType		= m_tableDataType;
			retVal.m_collectionField	= m_collectionField;
			retVal.m_CollectionFieldNameProperties	= m_CollectionFieldNameProperties;

			retVal.m_orderByField		= m_orderByField;
			retVal.m_sortAscending		= m_sortAscending;

			retVal.m_startField			= this.m_startField;
			retVal.m_stopField			= this.m_stopField;
			retVal.m_XField				= this.m_XField;
			retVal.m_YField				= this.m_YField;

			retVal.m_suctionElementField = this.m_suctionElementField;
			retVal.m_downstreamEdgeField = this.m_downstreamEdgeField;
			retVal.m_referencedNodeField = this.m_referencedNodeField;

			retVal.m_defaultFeatureDefinition = this.m_defaultFeatureDefinition;
			retVal.m_missingNodeFeatureDefinition = this.m_missingNodeFeatureDefinition;

			return retVal;
		}
		#endregion
	}

	#endregion
}
