/*
 * Declares storage for domain data set types, which form a tree: Add can take a parent type ID,
 * GetParentID reads it back, and Exists and DomainDataSetTypeIDs have overloads scoped to one
 * parent. Each type also carries a version, a schema version, a list of product names with an
 * active product filter, and the names of its main numerical engine type and main text resource
 * assembly.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
	public interface IDomainDataSetTypeDataBroker : ITypeDataBroker
	{
		bool Exists(int domainDataSetTypeID);
		/// <summary>
		/// Scopes the child name to one parent, so the same name is looked up separately under each
		/// parent.
		/// </summary>
		bool Exists(int parentDomainDataSetTypeID, string childDomainDataSetTypeName);
		int Add(string name);
		int Add(string name, int parentDataSetTypeID);

		HmIDCollection DomainDataSetTypeIDs();
		HmIDCollection DomainDataSetTypeIDs(int parentDomainDataSetTypeID);

        Version GetDataSetTypeVersion(int dataSetTypeId);

        /// <summary>
        /// Version and schema are kept apart: the version is a System.Version with no setter here,
        /// while the SchemaVersion has UpdateDataSetTypeSchema.
        /// </summary>
        SchemaVersion GetDataSetTypeSchema(int dataSetTypeId);
        void UpdateDataSetTypeSchema(int dataSetTypeId, SchemaVersion schemaVersion);

        int GetId(string name);
		int GetParentID(int domainDataSetTypeID);  // the id of this domain data set type's parent

        bool GetCanBeHidden(int domainDataSetTypeID);
        void SetCanBeHidden(int domainDataSetTypeID, bool canBeHidden);

        void AddProduct(int domainDataSetTypeID, string name);
        bool ProductExists(int domainDataSetTypeID, string productName);
        IList<string> Products (int domainDataSetTypeID);
        void DeleteProduct(int domainDataSetTypeID, string productName);

        /// <summary>
        /// The active product filter is a single product name string, held alongside the list that
        /// AddProduct and DeleteProduct maintain.
        /// </summary>
        string GetActiveProductFilter(int domainDataSetTypeID);
        void SetActiveProductFilter(int domainDataSetTypeID, string productName);

        string GetMainNumericalEngineTypeName(int domainDataSetTypeID);
        void SetMainNumericalEngineTypeName(int domainDataSetTypeID, string name);

        string GetMainTextResourceAssemblyName(int domainDataSetTypeID);
        void SetMainTextResourceAssemblyName(int domainDataSetTypeID, string assemblyName);
    }
}
