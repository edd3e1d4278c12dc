/*
 * Maps one external table onto a domain element type. It holds the key fields, field links, an
 * optional where clause and the table-link kind. It answers whether external fields are mapped,
 * resolves the element manager for a data set, and persists itself through Read with a format
 * version and Write. CanInitializeMappingsFrom and InitializeMappingsFrom pair a test with copying
 * mappings from another link.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.ModelBuilder.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.ModelBuilder
{
	public interface IExternalTableLink : ICloneable
	{
		/// <summary>
		/// Returns a bool and receives a status manager and the table link's name along with the
		/// field links to fix.
		/// </summary>
		bool FixUpFieldLinks(ArrayList afieldlinks, IDomainDataSet domainDataSet, IStatusManager statusManger, string tableLinkName);
		void FixUpFieldLinkAttributes(IDomainDataSet domainDataSet, string defaultInternalKeyFieldName);
		
		bool IsNoneElementType();
		bool IsLinkTableType();
		bool IsNodeTableType();
		bool IsTableType();

		bool CanInitializeMappingsFrom(IExternalTableLink atablelink);
		void InitializeMappingsFrom(IExternalTableLink atablelink);
		HmExternalFieldLink GetFieldLink(string externalFieldname);
		IModelingElementManager GetElementManager(IDomainDataSet domainDataSet);
		object GetElementTypeEnumerationValue();

		/// <summary>
		/// Mapping queries take external field names; GetMappedFields takes an array of source
		/// field names.
		/// </summary>
		bool IsFieldMappedToFieldLink(string fieldname);
		bool IsFieldMapped(string fieldname);
		string[] GetMappedFields(string[] sourceFieldNames);

		DomainElementType DomainElementTypeID { get; set; }
		int ElementType { get; set; }
		TableDataType TableDataType { get; set; }
		ManagerType ManagerType { get; }

		bool HasSubtype { get; }
		bool IsSelected { get; set; }
		bool IsValid { get; }

		HmEnumExternalTableLinkTypes TableLinkType { get; set; }
		string TableLinkTypeLabel { get; }

		HmExternalTableLinkDefinition ElementTypeDefinition { get; set; }

		// The Display Name is internal and is not persisted.
		string Name { get; }
		// The Table Link Key is used to reference this object from outside the Database classes
		string TableLinkKey { get; }

		string Label { get; }
		string Description { get; }

		/// <summary>
		/// KeyField and GeometryKeyField are string names, while InternalKeyField is a domain
		/// IField.
		/// </summary>
		string KeyField { get; set; }
		IField InternalKeyField { get; set; }
		string GeometryKeyField { get; set; }
		
		ArrayList ExternalFieldLinks { get; set; }

		/// <summary>
		/// UseWhereClause is a separate switch from the WhereClause text itself.
		/// </summary>
		bool UseWhereClause { get; set; }
		string WhereClause { get; set; }
		
		string[] FieldNames { get; }

		void Read(IStorageReadStream astream, int aiVersion);
		void Write(IStorageWriteStream astream);
	}
}
