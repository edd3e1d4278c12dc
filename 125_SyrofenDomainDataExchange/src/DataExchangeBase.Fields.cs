using System;
using System.Collections;
using System.Xml;

using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange
{
	/// <summary>
	/// The map driver's vocabulary: which manager and which element IDs a manager tag names, and
	/// which field a field tag names.
	/// </summary>
	/// <remarks>
	/// Manager tags: domainelementmanager, supportelementmanager and alternativeelementmanager
	/// (type = the element, support element or alternative type name), scenariomanager (type =
	/// Scenario), calculationoptionsmanager
	/// (type = the numerical engine type name), selectionsetmanager, profilemanager and
	/// embeddedstickyobjectmanager. An elementidsmethod attribute names a public method of the data
	/// source, taking no arguments, that gives the source element IDs instead.
	/// Field group tags: alternativefields (type = the alternative type name), domainelementfields,
	/// supportelementfields, modelingelementfields (a field's modelingelementtype attribute names
	/// its modeling element type), systemrecordfields (type = the alternative type name, else the
	/// manager's) and resultfields (type = the result record type, enginetype = the engine).
	/// </remarks>
	public abstract partial class DataExchangeBase
	{
		/// <summary>
		/// The target ID given to a source ID, or 0 when it has none yet.
		/// </summary>
		public int GetAssignedIDForSourceID( int sourceID )
		{
			object assignedID = m_sourceIDToAssignedID[ sourceID ] ;
			return assignedID == null ? 0 : (int)assignedID ;
		}

		/// <summary>
		/// The fields listed under the enumeration member that a value selects, or under the "*"
		/// member when none matches; null when there are none.
		/// </summary>
		internal static IList GetEnumMemberFields( IDictionary fieldAttributes, object value )
		{
			IDictionary enumMembers = (IDictionary)fieldAttributes[ "enummembers" ] ;
			if( enumMembers == null )
				return null ;
			IDictionary memberAttributes = value == null ? null : (IDictionary)enumMembers[ value ] ;
			if( memberAttributes == null )
				memberAttributes = (IDictionary)enumMembers[ "*" ] ;
			return memberAttributes == null ? null : (IList)memberAttributes[ "fields" ] ;
		}

		protected static bool IsFieldEnumerated( IField field, IDictionary fieldAttributes )
		{
			return fieldAttributes.Contains( "enummembers" ) ;
		}

		protected static bool GetUseTargetValueInEnumMap( IDictionary fieldAttributes )
		{
			return fieldAttributes.Contains( "usetargetvalueinenummap" ) ;
		}

		/// <summary>
		/// The manager that a manager tag names in the data set, and the source IDs of its
		/// elements.
		/// </summary>
		protected void GetManagerAndElementIDs( string managerType, IDictionary managerAttributes, ref IModelingElementManager manager, ref HmIDCollection elementIDs )
		{
			string typeName = (string)managerAttributes[ "type" ] ;
			IDomainDataSetType dataSetType = m_domainDataSet.DomainDataSetType() ;

			switch( managerType )
			{
				case "domainelementmanager" :
				{
					int domainElementTypeID = dataSetType.DomainElementType( typeName ).Id ;
					manager = m_domainDataSet.DomainElementManager( domainElementTypeID ) ;
					elementIDs = m_importerDataSource.DomainElementIDs( (DomainElementType)domainElementTypeID ) ;
					break ;
				}
				case "supportelementmanager" :
					manager = m_domainDataSet.SupportElementManager( typeName ) ;
					elementIDs = m_importerDataSource.SupportElementIDs( managerAttributes ) ;
					break ;
				case "alternativeelementmanager" :
					manager = m_domainDataSet.AlternativeManager( typeName ) ;
					elementIDs = m_importerDataSource.AlternativeIDs( typeName ) ;
					break ;
				case "scenariomanager" :
					manager = m_domainDataSet.ScenarioManager ;
					elementIDs = m_importerDataSource.ModelingElementIDs( ModelingElementType.Scenario, 0 ) ;
					break ;
				case "calculationoptionsmanager" :
					manager = m_domainDataSet.ScenarioManager.CalculationOptionsManager( typeName ) ;
					elementIDs = m_importerDataSource.ModelingElementIDs( ModelingElementType.CalculationOptions, dataSetType.NumericalEngineType( typeName ).Id ) ;
					break ;
				case "selectionsetmanager" :
					manager = m_domainDataSet.SelectionSetManager ;
					elementIDs = m_importerDataSource.ModelingElementIDs( ModelingElementType.SelectionSet, 0 ) ;
					break ;
				case "profilemanager" :
					manager = m_domainDataSet.ProfileManager ;
					elementIDs = m_importerDataSource.ModelingElementIDs( ModelingElementType.Profile, 0 ) ;
					break ;
				case "embeddedstickyobjectmanager" :
					manager = m_domainDataSet.EmbeddedStickyObjectManager ;
					elementIDs = m_importerDataSource.ModelingElementIDs( ModelingElementType.EmbeddedStickyObject, 0 ) ;
					break ;
				default :
					throw new XmlException( "Missing expected TAG." ) ;
			}

			string elementIDsMethod = (string)managerAttributes[ "elementidsmethod" ] ;
			if( elementIDsMethod != null )
				elementIDs = GetCustomElementIDs( m_importerDataSource, elementIDsMethod ) ;
			if( elementIDs == null )
				elementIDs = new HmIDCollection() ;
		}

		/// <summary>
		/// The field of the data set that a field tag names, within its group (fieldType) and
		/// manager.
		/// </summary>
		protected IField GetField( IDomainDataSet domainDataSet, string managerType, IDictionary managerAttributes, string fieldType, IDictionary fieldTypeAttributes, IDictionary fieldAttributes )
		{
			string name = (string)fieldAttributes[ "name" ] ;
			string ownerType = (string)managerAttributes[ "type" ] ;
			string groupType = fieldTypeAttributes == null ? null : (string)fieldTypeAttributes[ "type" ] ;
			IFieldManager fieldManager = domainDataSet.FieldManager ;

			switch( fieldType )
			{
				case "alternativefields" :
					return fieldManager.AlternativeField( name, groupType, ownerType, 0 ) ;
				case "domainelementfields" :
					return fieldManager.DomainElementField( name, ownerType ) ;
				case "supportelementfields" :
					return fieldManager.SupportElementField( name, ownerType ) ;
				case "systemrecordfields" :
					return fieldManager.SystemRecordField( name, groupType != null ? groupType : ownerType ) ;
				case "resultfields" :
					return fieldManager.ResultField( name, (string)fieldTypeAttributes[ "enginetype" ], groupType ) ;
				case "modelingelementfields" :
				{
					string modelingElementType = (string)fieldAttributes[ "modelingelementtype" ] ;
					if( modelingElementType != null )
						return fieldManager.ModelingElementField( name, (ModelingElementType)Enum.Parse( typeof( ModelingElementType ), modelingElementType ), 0 ) ;
					ModelingElementType type ;
					int elementTypeID ;
					GetModelingElementTypeOf( domainDataSet, managerType, ownerType, out type, out elementTypeID ) ;
					return fieldManager.ModelingElementField( name, type, elementTypeID ) ;
				}
				default :
					throw new XmlException( "Missing expected TAG." ) ;
			}
		}

		/// <summary>
		/// Fills the field list with every settable field of a field group marked includeallfields,
		/// each with its enumeration members and collection sub-fields, as the data set's schema
		/// gives them. Enumerated member fields come in through their enumeration.
		/// </summary>
		protected void AddSupportedFields( XmlTextReader xmlReader, string fieldTag, IList fieldList, IDomainDataSet domainDataSet, string managerType, IDictionary managerAttributes, IDictionary fieldTypeAttributes )
		{
			string ownerType = (string)managerAttributes[ "type" ] ;
			string groupType = (string)fieldTypeAttributes[ "type" ] ;
			IDomainDataSetType dataSetType = domainDataSet.DomainDataSetType() ;
			IFieldManager fieldManager = domainDataSet.FieldManager ;
			FieldCollection fields ;

			switch( fieldTag )
			{
				case "alternativefields" :
					fields = fieldManager.AlternativeFields( dataSetType.AlternativeType( groupType ).Id, dataSetType.DomainElementType( ownerType ).Id, 0 ) ;
					break ;
				case "supportelementfields" :
					fields = fieldManager.SupportElementFields( dataSetType.SupportElementType( ownerType ).Id ) ;
					break ;
				case "systemrecordfields" :
					fields = fieldManager.SystemRecordFields( dataSetType.AlternativeType( groupType != null ? groupType : ownerType ).Id ) ;
					break ;
				case "modelingelementfields" :
				{
					ModelingElementType type ;
					int elementTypeID ;
					GetModelingElementTypeOf( domainDataSet, managerType, ownerType, out type, out elementTypeID ) ;
					fields = fieldManager.ModelingElementFields( type, elementTypeID ) ;
					break ;
				}
				default :
					throw new XmlException( "Missing expected TAG." ) ;
			}

			for( int i = 0; i < fields.Count; ++i )
			{
				IEditField field = fields[ i ] as IEditField ;
				IDomainField domainField = field as IDomainField ;
				if( field == null || ( domainField != null && ( domainField.FieldType.IsEnumeratedMemberField || domainField.FieldType.IsReadOnly ) ) )
					continue ;

				IDictionary attributes = new Hashtable() ;
				attributes[ "name" ] = field.Name ;
				switch( field.FieldDataType )
				{
					case FieldDataType.Collection :
						if( field is ICollectionField )
							AddSupportedCollectionFields( (ICollectionField)field, attributes ) ;
						break ;
					case FieldDataType.Enumerated :
						if( field is IEnumeratedField )
							AddSupportedEnumMemberFields( (IEnumeratedField)field, attributes ) ;
						break ;
				}
				fieldList.Add( new Pair( field, attributes ) ) ;
			}
		}

		/// <summary>
		/// The modeling element type and element type ID that a manager tag's elements have.
		/// </summary>
		internal static void GetModelingElementTypeOf( IDomainDataSet domainDataSet, string managerType, string ownerType, out ModelingElementType type, out int elementTypeID )
		{
			IDomainDataSetType dataSetType = domainDataSet.DomainDataSetType() ;
			switch( managerType )
			{
				case "domainelementmanager" :
					type = ModelingElementType.DomainElement ;
					elementTypeID = dataSetType.DomainElementType( ownerType ).Id ;
					break ;
				case "supportelementmanager" :
					type = ModelingElementType.SupportElement ;
					elementTypeID = dataSetType.SupportElementType( ownerType ).Id ;
					break ;
				case "alternativeelementmanager" :
					type = ModelingElementType.Alternative ;
					elementTypeID = dataSetType.AlternativeType( ownerType ).Id ;
					break ;
				case "scenariomanager" :
					type = ModelingElementType.Scenario ;
					elementTypeID = 0 ;
					break ;
				case "calculationoptionsmanager" :
					type = ModelingElementType.CalculationOptions ;
					elementTypeID = dataSetType.NumericalEngineType( ownerType ).Id ;
					break ;
				case "selectionsetmanager" :
					type = ModelingElementType.SelectionSet ;
					elementTypeID = 0 ;
					break ;
				case "profilemanager" :
					type = ModelingElementType.Profile ;
					elementTypeID = 0 ;
					break ;
				case "embeddedstickyobjectmanager" :
					type = ModelingElementType.EmbeddedStickyObject ;
					elementTypeID = 0 ;
					break ;
				default :
					throw new XmlException( "Missing expected TAG." ) ;
			}
		}
	}
}
