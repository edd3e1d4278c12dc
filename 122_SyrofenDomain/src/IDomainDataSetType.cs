/*
 * Declares the schema of a domain data set type, extending IElementType. It registers, looks up,
 * lists and deletes the alternative, domain element, support element, numerical engine and result
 * record types, plus the numeric formatters, stored queries and products. Most kinds follow the
 * same pattern of Add, lookup by ID or name, Exists and Delete, though not every kind has all
 * four. It also holds a schema version, a main numerical engine type name, a main text resource
 * assembly name and an active product filter.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Collections.Specialized;

namespace Syrofen.Domain {
	public interface IDomainDataSetType : IElementType {
		IFieldType AddFieldType(string name, FieldDataType type);
		void DeleteFieldType(string name);
		bool FieldTypeExists(string name);
		IFieldType FieldType(string name);
		FieldTypeCollection FieldTypes();

		/// <summary>
		/// Returns the standard type entry for one ModelingElementType value.
		/// </summary>
		IStandardModelingElementType ModelingElementType(ModelingElementType type);

		IAlternativeType AddAlternativeType(string name);
		/// <summary>
		/// Adds an alternative type by a standard type name, alongside AddAlternativeType for a new
		/// name.
		/// </summary>
		IAlternativeType AddStandardAlternativeType(string standardAlternativeTypeName);
		bool AlternativeTypeExists(string alternativeTypeName);
		bool AlternativeTypeExists(int alternativeTypeID);
		IAlternativeType AlternativeType(int alternativeTypeID);
		IAlternativeType AlternativeType(string alternativeTypeName);
		void DeleteAlternativeType(int alternativeTypeID);
		AlternativeTypeCollection AlternativeTypes();

		IDomainElementType AddDomainElementType(string name, DomainElementShapeType shapeType);
		
		/// <summary>
		/// Overload that also takes the names of the standard alternative types the new element
		/// type is to support.
		/// </summary>
		IDomainElementType AddDomainElementType(string name, DomainElementShapeType shapeType, StringCollection standardAlternativeTypesToSupport);
		
		/// <summary>
		/// Overload that places the new type under a parent domain element type ID.
		/// </summary>
		IDomainElementType AddDomainElementType(string name, DomainElementShapeType shapeType, int parentDomainElementTypeID);
		
		IDomainElementType DomainElementType(int domainElementTypeID);
		
		IDomainElementType DomainElementType(string domainElementTypeName);
		
		bool DomainElementTypeExists(int domainElementTypeID);
		
		bool DomainElementTypeExists(string domainElementTypeName);
		
		void DeleteDomainElementType(int domainElementTypeID);
		
		DomainElementTypeCollection DomainElementTypes();
		
		DomainElementTypeCollection DomainElementTypes(bool includeBaseTypes);

		ISupportElementType AddSupportElementType(string name);
		ISupportElementType SupportElementType(int supportElementTypeID);
		ISupportElementType SupportElementType(string supportElementTypeName);
		bool SupportElementTypeExists(string supportElementTypeName);
		bool SupportElementTypeExists(int supportElementTypeID);
		void DeleteSupportElementType(int supportElementTypeID);
		SupportElementTypeCollection SupportElementTypes();

		INumericalEngineType AddNumericalEngineType(string name);
		INumericalEngineType NumericalEngineType(string name);
		INumericalEngineType NumericalEngineType(int numericalEngineTypeID);
		bool NumericalEngineTypeExists(string name);
		bool NumericalEngineTypeExists(int numericalEngineTypeID);
		/// <summary>
		/// Engine types are deleted by name, while alternative, domain element and support element
		/// types are deleted by integer ID.
		/// </summary>
		void DeleteNumericalEngineType(string name);
		NumericalEngineTypeCollection NumericalEngineTypes();
		/// <summary>
		/// The main engine type is stored as a name and paired with SetMainNumericalEngineTypeName.
		/// </summary>
		string GetMainNumericalEngineTypeName();
		void SetMainNumericalEngineTypeName(string name);

		IResultRecordType AddResultRecordType(string name);
		IResultRecordType ResultRecordType(string resultRecordTypeName);
		bool ResultRecordTypeExists(string resultRecordTypeName);
		ResultRecordTypeCollection ResultRecordTypes();

		NumericFormatter AddNumericFormatter(string name);
		NumericFormatter NumericFormatter(string name);
		StringCollection NumericFormatters();

		IStoredQuery AddStoredQuery(string name, StoredQueryType type, string queryText);
		void DeleteStoredQuery(string name);
		IStoredQuery StoredQuery(string name);
		bool StoredQueryExists(string name);
		StringCollection StoredQueryNames();

		/// <summary>
		/// System.Version supports comparison operators, so schema versions can be compared
		/// directly.
		/// </summary>
		System.Version GetSchemaVersion();

		void SetSchemaVersion(System.Version version);

		IDataSource DataSource { get; }
		/// <summary>
		/// Parent type ID; IDataSource.AddSubDomainDataSetType takes such an ID when it adds a
		/// sub-type.
		/// </summary>
		int ParentDomainDataSetTypeID { get; }

		bool CanBeHidden { get; set; }

		void AddProduct(string name);

		/// <summary>
		/// Returns true if a product exists with the same name
		/// </summary>		
		bool ProductExists(string productName);

		/// <summary>
		/// Product names come back as an IList of strings, while formatters and stored queries use
		/// StringCollection.
		/// </summary>
		System.Collections.Generic.IList<string> Products();
		void DeleteProduct(string productName);

		string ActiveProductFilter { get; set; }

		string GetMainTextResourceAssemblyName();

		void SetMainTextResourceAssemblyName(string assemblyName);
	}
}
