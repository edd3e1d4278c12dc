namespace Syrofen.Domain.ModelingObjects
{
 #region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;

using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
 #endregion

 #region DomainDataSetTypeBase Class

 #region Class Declaration

    /// <summary>
    /// Implements the standard portion of the model type interface IModelType. Used to  
    /// store component element types and their fields and relations.  See 
    /// (class).
    /// </summary>
    public abstract class DomainDataSetTypeBase : ElementTypeBase, IDomainDataSetType, IDomainDataSetTypeRefactoring
    {
        #region Enum Declarations

        enum CopyDataBehavior
        {
            OnlyLocalRecords,
            LocalAndInheritedRecords,
            OnlyLocalRecordsInTarget
        }

        #endregion
        #region Member Variables

        private System.Collections.IDictionary fieldTypeCache = new Hashtable();

        #region Hashtables

        IDictionary modelingElementTypeCache;
        IDictionary supportElementTypeCache;
        IDictionary domainElementTypeCache;
        IDictionary alternativeTypeCache;
        IDictionary numericalEngineTypeCache;
        
        private IDataSource dataSource;

        #endregion
        #endregion

        #region Constructors

        /// <summary>
        /// </summary>
        /// 
        public DomainDataSetTypeBase(int id, IDataSource dataSource, IDomainDataSetTypeDataBroker dataBroker) : base(id, dataBroker)
        {
            this.dataSource = dataSource;
        }

        #endregion
        #region Methods

        #region MoveFieldTypesBetweenAlternativeTypes

        /// <summary>
        /// Moves the specified field types from the source alternative type to a new alternative type.  The source
        /// alternative type must support all the element types that the field types refer to, and the new alternative
        /// type must not be a parent or child of the source alternative type.  The field types will be removed
        /// from the source alternative type.
        /// </summary>
        /// <param name="fieldTypes">The field types that one wants to move</param>
        /// <param name="targetAlternativeType">The alternative type to move the selected field types to</param>
        public void MoveFieldTypesBetweenAlternativeTypes(FieldTypeCollection fieldTypes, IAlternativeType targetAlternativeType)
        {
            // An empty collection returns early, because a source alternative type can only be
            // found from the first field type.
            if (fieldTypes.Count == 0)
            {
                return;
            }
            
            // Zero marks that no source has been seen yet. This relies on real alternative type
            // IDs never being zero.
            int sourceAlternativeTypeID = 0;
            foreach(IFieldType fieldType in fieldTypes)
            {
                // Every field type must be an alternative field. Other kinds have no source
                // alternative type to move from.
                if (!(fieldType is IDomainElementFieldType))
                {
                    throw new ApplicationException(TextManager.Current["hdm.error.ExpectedFieldTypesFromSameAlternativeType"]);
                }

                // Member sub-fields cannot be moved on their own. They move with their parent
                // enumerated field through AddEnumeratedTypes.
                if (fieldType.IsEnumeratedMemberField || fieldType.IsCollectionMemberField)
                {
                    throw new NotSupportedException();
                }
            
                IDomainElementFieldType domainElementFieldType = (IDomainElementFieldType)fieldType;
                if (sourceAlternativeTypeID == 0)
                {
                    sourceAlternativeTypeID = domainElementFieldType.AlternativeType.Id;
                }

                // All field types must come from one alternative type, because data is copied from
                // a single source alternative type.
                if (sourceAlternativeTypeID != domainElementFieldType.AlternativeType.Id)
                {
                    throw new ApplicationException(TextManager.Current["hdm.error.ExpectedFieldTypesFromSameAlternativeType"]);
                }

                if (fieldType.FieldDataType() == FieldDataType.Collection)
                {
                    throw new NotSupportedException();
                }
            }
            
            // Moving to the same alternative type would delete the field types after re-adding
            // them, so it does nothing. This check runs only after every field has been validated.
            if (sourceAlternativeTypeID == targetAlternativeType.Id)
            {
                return;
            }

            MoveFieldTypesBetweenAlternativeTypesImpl(fieldTypes, sourceAlternativeTypeID, targetAlternativeType);
        }

        #endregion
        #region AddFieldType

        /// <summary>
        /// Adds a new <see cref="IFieldType"> to the dataset type.
        /// </summary>
        /// <param name="name">Name of the new element.</param>
        /// <param name="type">Data type.</param>
        /// <returns>A new <see cref="IFieldType"> if successful.All other cases are exception caught.</returns>
        /// 
        public IFieldType AddFieldType(string name, FieldDataType type)
        {
            int id = DataConnection.DomainDataSetFieldTypeDataBroker.Add(name, type);
            return FieldType(id);
        }
        #endregion
        #region DeleteFieldType
        /// <summary>
        /// The <see cref="IDomainDataSetType.DeleteFieldType"> method does not delete field types from the dataset type.
        /// This method throws a <see cref="NotSupportedException">.
        /// </summary>
        /// <param name="name">Parameter not used.</param>
        [System.Obsolete("Use DeleteFieldTypesWithoutWarning or DeleteFieldTypesWithWarning instead.", true)]
        public void DeleteFieldType(string name)
        {
            throw new NotSupportedException();
        }
        #endregion
        #region FieldTypeExists
        /// <summary>
        /// Determines whether or not a domain dataset field type exists.
        /// </summary>
        /// <param name="name">Name of the field for which we want to know if it exists.</param>
        /// <returns>False, if field of a certain name does not exist.</returns>
        /// 
        public bool FieldTypeExists(string name)
        {
            return DataConnection.DomainDataSetFieldTypeDataBroker.Exists(DataConnection.DomainDataSetFieldTypeDataBroker.GetId(name));
        }

        #endregion
        #region FieldType
        /// <summary>
        /// Gets a <see cref="IFieldType"> from the dataset after acquiring its ID.
        /// </summary>
        /// <param name="name">Name of the field for which we want to know if it exists.</param>
        /// <returns>A <see cref="IFieldType"> with a certain name or "null."</returns>
        /// 
        public IFieldType FieldType(string name)
        {
            int id = DataConnection.DomainDataSetFieldTypeDataBroker.GetId(name);
            return FieldType(id);
        }
        /// <summary>
        /// Gets a <see cref="IFieldType"> from the dataset and returns a specified field type.
        /// </summary>
        /// <param name="id">The ID of the field.</param>
        /// <returns>A <see cref="IFieldType"> with a certain ID or "null."</returns>
        /// 
        public IFieldType FieldType(int id)
        {
            // This cache is never cleared, not even by ReleaseCache. One helper instance is kept
            // for each field type ID for the lifetime of this object.
            IFieldType currentFieldType = (IFieldType)fieldTypeCache[id];

            if (currentFieldType == null)
            {
                currentFieldType = NewDomainDataSetFieldType(id);
                fieldTypeCache[id] = currentFieldType;
            }             
            return currentFieldType;
        }
        #endregion
        #region FieldTypes
        /// <summary>
        /// Gets all <see cref="IFieldType">'s, with new or old IDS'.
        /// </summary>
        /// <returns>&lt;<see cref='FieldTypeCollection'>> </returns>
        /// 
        public FieldTypeCollection FieldTypes()
        {
            HmIDCollection ids = DataConnection.DomainDataSetFieldTypeDataBroker.FieldTypeIDs();
            FieldTypeCollection retVal = new FieldTypeCollection(ids.Count);
            for(int i = 0; i < ids.Count; i++)
            retVal.Add(FieldType(ids[i]));
            return retVal;
        }
        #endregion
        #region AddAlternativeType
        /// <summary>
        /// Adds a new <see cref="IAlternativeType">.
        /// </summary>
        /// <param name="name">Name of the new alternative type. </param>
        /// <returns>An <see cref="IAlternativeType">.</returns>
        /// 
        public virtual IAlternativeType AddAlternativeType(string name)
        {
            int id = AlternativeTypeDataBroker.Add(name, Id);
            return NewAlternativeType(id);
        }
        #endregion

        #region AddStandardAlternativeType
        /// <summary>
        /// Adds a new <see cref="IAlternativeType">.
        /// </summary>
        /// <param name="name">Name of the new alternative type. </param>
        /// <returns>An <see cref="IAlternativeType">.</returns>
        /// 
        public IAlternativeType AddStandardAlternativeType(string standardAlternativeTypeName)
        {
            IAlternativeType retVal;

            switch (standardAlternativeTypeName)
            {
                case ("HmiDataSetGeometry"):
                    retVal = AddGeometryAlternativeType();
                    break;
                case ("HMIDataSetTopology"):
                    retVal = AddTopologyAlternativeType();
                    break;
                case ("HMIActiveTopology"):
                    retVal = AddActiveTopologyAlternativeType();
                    break;
                case ("HMIUserDefinedExtensions"):
                    retVal = AddUserDefinedExtensionsAlternativeType();
                    break;
                default:
                    throw new IndexOutOfRangeException(TextManager.Current["ex_invalidStandardAlternativeTypeName"]);
            }

            return retVal;
        }

        #endregion

        #region AlternativeTypeExists
        /// <summary>
        /// Determines whether an alternative type exists.
        /// </summary>
        /// <param name="alternativeTypeName">Name of the alternative type.</param>
        /// <returns>Whether or not the alternative type exists.</returns>
        /// 
        public bool AlternativeTypeExists(string alternativeTypeName)
        {
            return AlternativeTypeDataBroker.Exists(alternativeTypeName);
        }

        /// <summary>
        /// Returns true of the alternative type exists in the database.
        /// </summary>
        /// <param name="alternativeTypeID">The alternative type ID</param>
        /// <returns></returns>
        /// 
        public bool AlternativeTypeExists(int alternativeTypeID)
        {
            return AlternativeTypeDataBroker.Exists(alternativeTypeID);
        }
        #endregion
        #region ModelingElementType
        /// <summary>
        /// Gets a certain <see cref="ModelingElementType"> and sets interface. 
        /// </summary>
        /// <param name="type"><see cref="ModelingElementType">.</param>
        /// <returns> A <see cref="ModelingElementType"> and sets interface.</returns>
        /// 
        public IStandardModelingElementType ModelingElementType(ModelingElementType type)
        {
            return ModelingElementTypeImpl(type);
        }
        #endregion
        #region ElementType

        /// <summary>
        /// Gets a specified <see cref="IAlternativeType"> supported by the <see cref="IDomainDataSetType">.
        /// </summary>
        /// <param name="alternativeTypeID">ID of the specified alternative type.</param>
        /// <returns>An <see cref="IAlternativeType">.</returns>
        /// 
        public virtual IAlternativeType AlternativeType(int alternativeTypeID)
        {
            return AlternativeTypeImpl(alternativeTypeID);
        }

        /// <summary>
        /// Gets a specified <see cref="IAlternativeType"> supported by the <see cref="IDomainDataSetType">.
        /// </summary>
        /// <param name="name">Name of specified element.</param>
        /// <returns>An <see cref="IAlternativeType">.</returns>
        /// 
        public IAlternativeType AlternativeType(string alternativeTypeName)
        {
            return AlternativeTypeImpl(AlternativeTypeDataBroker.GetId(alternativeTypeName));
        }
        #endregion

        #region DeleteAlternativeType
        /// <summary>
        /// Deletes an alternative type from the HAMMER DataSetType Block. (EX:
        /// "HmiGeometry")
        /// </summary>
        /// <param name="alternativeTypeID"></param>
        /// 
        public virtual void DeleteAlternativeType(int alternativeTypeID)
        {
            AlternativeTypeDataBroker.Delete(alternativeTypeID);
        }

        #endregion

        #region AlternativeTypes
        /// <summary>
        /// Gets a <see cref="AlternativeType"> containing all <s see cref="IAlternativeType">.
        /// </summary>
        /// <returns>A <see cref="AlternativeType">.</returns>
        /// 
        public virtual AlternativeTypeCollection AlternativeTypes()
        {
            AlternativeTypeCollection retVal = new AlternativeTypeCollection();

            HmIDCollection IDs = AlternativeTypeDataBroker.AlternativeTypeIDs(Id);

            foreach(int id in IDs)
            {
                retVal.Add(NewAlternativeType(id));
            }

            return retVal;
        }

        #endregion

        #region AddDomainElementType
        /// <summary>
        /// Adds a new <see cref="IDomainElementType">.
        /// </summary>
        /// <param name="name">Name of the new element.</param>
        /// <param name="shapeType">The <see cref="DomainElementShapeType"> of the new element.</param>
        /// <returns> An <see cref="IDomainElementType">.</returns>
        /// 
        public virtual IDomainElementType AddDomainElementType(string name, DomainElementShapeType shapeType)
        {
            // Passing 0 as the parent ID makes this a top-level element type.
            return AddDomainElementType(name, shapeType, 0);
        }
        
        /// <summary>
        /// Adds a new <see cref="IDomainElementType">.
        /// </summary>
        /// <param name="name">Name of the new element.</param>
        /// <param name="shapeType">The <see cref="DomainElementShapeType"> of the new element.</param>
        /// <param name="standardAlternativeTypesToSupport">
        /// <see cref="StringCollection"/> containing names of the standard alternative types that are to be
        /// supported by the new element type.  If null, the new element type will support all standard 
        /// alternative types that exist in the dataset type for the element type based on the
        /// shape type of the element.  For example, if there is a node type and a pipe type added to a dataset
        /// type that has all standard alternative types, and a pump type is added, that pump type would be
        /// given geometry field types, topology field types, and active topology field types.  However, if 
        /// the dataset type does not have certain standard alternative types, the pump type would not have
        /// the associated field type (e.g. if the dataset type did not have topology, the pump type would not
        /// have topology fields).</param>
        /// <returns> An <see cref="IDomainElementType">.</returns>
        /// 
        public virtual IDomainElementType AddDomainElementType(string name, DomainElementShapeType shapeType, 
            StringCollection standardAlternativeTypesToSupport)
        {
            // Unlike the overload with a parent ID, this always adds standard fields, filtered by
            // the given names. It ignores whether the dataset type has a parent.
            IDomainElementType retVal = AddDomainElementTypeBasic(name, shapeType, 0);
            AddStandardDomainElementTypeFields(retVal, standardAlternativeTypesToSupport);
            return retVal;
        }

        /// <summary>
        /// See IDomainDataSetType interface.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="shapeType"></param>
        /// <param name="parentDomainElementTypeID"></param>
        /// <returns></returns>
        /// 
        public virtual IDomainElementType AddDomainElementType(string name, 
            DomainElementShapeType shapeType, int parentDomainElementTypeID)
        {
            IDomainElementType retVal = AddDomainElementTypeBasic(name, shapeType, parentDomainElementTypeID);

            // Standard fields are added only for a top-level element type in a dataset type that
            // has no parent. Derived element types are expected to get them by inheritance.
            if (DomainDataSetTypeDataBroker.GetParentID(DataConnection.ActiveDataSetTypeID) == 0 
                && parentDomainElementTypeID == 0)
            {
                AddStandardDomainElementTypeFields(retVal, null);
            }

            return retVal;
        }

        #endregion

        #region DomainElementType
        /// <summary>
        /// Gets a specified <see cref="IDomainElementType"> supported by the <see cref="IDomainDataSetType">.
        /// </summary>
        /// <param name="domainElementTypeID">ID of specified domain element.</param>
        /// <returns>An <see cref="IDomainElementType">.</returns>
        /// 
        public virtual IDomainElementType DomainElementType(int domainElementTypeID)
        {
            // A missing ID returns null and is not cached, so a later lookup after the type is
            // created will find it.
            if (DomainElementTypeCache[domainElementTypeID] == null)
            {
                if (!DomainElementTypeDataBroker.Exists(domainElementTypeID))
                {
                    return null;
                }

                // Only types that exist in the database are cached.
                DomainElementTypeCache[domainElementTypeID] = NewDomainElementType(domainElementTypeID);
            }

            return (IDomainElementType)DomainElementTypeCache[domainElementTypeID];
        }

        /// <summary>
        /// Gets a specified <see cref="IDomainElementType"> supported by the <see cref="IDomainDataSetType">.
        /// </summary>
        /// <param name="name">Name of specified domain element.</param>
        /// <returns>An <see cref="IDomainElementType">.</returns>
        /// 
        public IDomainElementType DomainElementType(string domainElementTypeName)
        {
            return this.DomainElementType(DataConnection.DomainElementTypeDataBroker.GetId(domainElementTypeName));
        }

        /// <summary>
        /// To check if Domain element type  exists. 
        /// </summary>
        /// <param name="domainElementTypeID"></param>
        /// <returns></returns>
        /// 
        public bool DomainElementTypeExists(int domainElementTypeID)
        {
            return DataConnection.DomainElementTypeDataBroker.Exists(domainElementTypeID);
        }

        /// <summary>
        /// To check if Domain element type  exists. 
        /// </summary>
        /// <param name="domainElementTypeName"></param>
        /// <returns></returns>
        /// 
        public bool DomainElementTypeExists(string domainElementTypeName)
        {
            return DataConnection.DomainElementTypeDataBroker.Exists(domainElementTypeName);
        }
        #endregion
        #region DeleteDomainElementType

        /// <summary>
        /// Deletes a Domain Element Type. 
        /// </summary>
        /// <param name="alternativeTypeID"></param>
        /// 
        public virtual void DeleteDomainElementType(int alternativeTypeID)
        {
            // The entry is removed from the cache after the database delete, so a lookup never
            // returns a helper for a deleted type. If Delete throws, the cache is left unchanged.
            DomainElementTypeDataBroker.Delete(alternativeTypeID);

            if (DomainElementTypeCache.Contains(alternativeTypeID))
            {
                DomainElementTypeCache.Remove(alternativeTypeID);
            }
        }
        #endregion

        #region DomainElementTypes
        /// <summary>
        /// Gets a <see cref="DomainElementTypeCollection"> containing all <see cref="IDomainElementType">'s.
        /// </summary>
        /// <returns> A <see cref="DomainElementTypeCollection">.</returns>
        /// 
        public DomainElementTypeCollection DomainElementTypes()
        {
            return DomainElementTypes(false);
        }

        /// <summary>
        /// See <see cref="IDomainDataSetType"/> interface.
        /// </summary>
        /// <param name="includeBaseTypes"></param>
        /// <returns></returns>
        /// 
        public virtual DomainElementTypeCollection DomainElementTypes(bool includeBaseTypes)
        {
            HmIDCollection ids = DomainElementTypeDataBroker.DomainElementTypeIDs(includeBaseTypes);
            DomainElementTypeCollection retVal = new DomainElementTypeCollection(ids.Count);
            for (int i = 0; i < ids.Count; i++)
                retVal.Add(NewDomainElementType(ids[i]));
            return retVal;
        }
        #endregion

        #region AddSupportElementType
        /// <summary>
        /// Adds a new <see cref="ISupportElementType">.
        /// </summary>
        /// <param name="name">Name of new element.</param>
        /// <returns>An <see cref="ISupportElementType">.</returns>
        /// 
        public virtual ISupportElementType AddSupportElementType(string name)
        {
            int id = SupportElementTypeDataBroker.Add(name);
            return NewSupportElementType(id);
        }
        #endregion
        #region SupportElementType
        /// <summary>
        /// Gets a specified <see cref="ISupportElementType"> supported by the <see cref="IDomainDataSetType">.
        /// </summary>
        /// <param name="supportElementTypeID">ID of specified support element type.</param>
        /// <returns>An <see cref="ISupportElementType">.</returns>
        /// 
        public virtual ISupportElementType SupportElementType(int supportElementTypeID)
        {
            if (SupportElementTypeCache[supportElementTypeID] == null)
            {
                if (!SupportElementTypeDataBroker.Exists(supportElementTypeID))
                {
                    // Unlike DomainElementType, an unknown support element type ID throws instead
                    // of returning null.
                    throw new ArgumentOutOfRangeException("supportElementTypeID", supportElementTypeID, TextManager.Current[
                        "ex_InvalidSupportElementTypeID", supportElementTypeID.ToString(
                        CultureInfo.InvariantCulture)]);
                }
                
                SupportElementTypeCache[supportElementTypeID] = NewSupportElementType(supportElementTypeID);
            }

            return (ISupportElementType)SupportElementTypeCache[supportElementTypeID];
        }

        /// <summary>
        /// Gets a specified <see cref="ISupportElementType"> supported by the <see cref="IDomainDataSetType">.
        /// </summary>
        /// <param name="supportElementTypeName">Name of specified support element type.</param>
        /// <returns>An <see cref="ISupportElementType">.</returns>
        /// 
        public ISupportElementType SupportElementType(string supportElementTypeName)
        {
            return this.SupportElementType(DataConnection.SupportElementTypeDataBroker.GetId(supportElementTypeName));
        }
        /// <summary>
        /// Checks if support element type exists. 
        /// </summary>
        /// <param name="supportElementTypeName"></param>
        /// <returns>True, if support element exists.</returns>
        /// 
        public bool SupportElementTypeExists(string supportElementTypeName)
        {
            return SupportElementTypeDataBroker.Exists(supportElementTypeName);
        }
        /// <summary>
        /// </summary>
        /// <param name="supportElementTypeID"></param>
        /// <returns>If support element type is in database and referenced by main or active dataset or <see cref="DataConnection">.</returns>
        /// 
        public bool SupportElementTypeExists(int supportElementTypeID)
        {
            return SupportElementTypeDataBroker.Exists(supportElementTypeID);
        }
        #endregion
        #region DeleteSupportElementType

        /// <summary>
        /// Deletes a Support Element Type. 
        /// </summary>
        /// <param name="supportElementTypeID"></param>
        /// 
        public virtual void DeleteSupportElementType(int supportElementTypeID)
        {
            SupportElementTypeDataBroker.Delete(supportElementTypeID);

            if (SupportElementTypeCache.Contains(supportElementTypeID))
            {
                SupportElementTypeCache.Remove(supportElementTypeID);
            }
        }

        #endregion
        #region SupportElementTypes

        /// <summary>
        /// Gets a <see cref="SupportElementTypeCollection"> containing all <see cref="ISupportElementType">'s.
        /// </summary>
        /// <returns> A <see cref="SupportElementTypeCollection">.</returns>
        /// 
        public virtual SupportElementTypeCollection SupportElementTypes()
        {
            SupportElementTypeCollection retVal = new SupportElementTypeCollection();
            HmIDCollection IDs = SupportElementTypeDataBroker.SupportElementTypeIDs();
            foreach (int id in IDs)
            {
                retVal.Add(NewSupportElementType(id));
            }
            return retVal;
        }
        #endregion
        #region AddNumericalEngineType
        /// <summary>
        /// Adds a new <see cref="INumericalEngineType">.
        /// </summary>
        /// <param name="name">Name of the new element.</param>
        /// <returns> An <see cref="INumericalEngineType">.</returns>
        /// 
        public INumericalEngineType AddNumericalEngineType(string name)
        {
            // Every new engine type gets the fields of the standard result record, if that record
            // type exists.
            int id = NumericalEngineTypeDataBroker.Add(name, Id);
            INumericalEngineType retVal = NewNumericalEngineType(id);
            AddStandardResultFieldTypes(retVal);
            return retVal;
        }
        #endregion
        #region GetMainNumericalEngineTypeName
        /// <summary>
        /// Returns the name of the main numerical engine type.  This is the engine type that is associated
        /// with calculation services when no alternative has been specified.
        /// </summary>
        /// <returns></returns>
        public string GetMainNumericalEngineTypeName()
        {
            return DomainDataSetTypeDataBroker.GetMainNumericalEngineTypeName(Id);
        }
        #endregion
        #region SetMainNumericalEngineTypeName
        /// <summary>
        /// Sets the main numerical engine type name -- the engine type is required by various calculation
        /// services.  If no main numerical engine type name is defined for a dataset type and a particular service
        /// is called, an exception will be thrown.  Setting the name to null will cause no numerical engine
        /// type to be the main numeric engine type.
        /// </summary>
        /// <param name="name"></param>
        /// 
        public void SetMainNumericalEngineTypeName(string name)
        {
            // Null is allowed and means no main engine type. Any other name must match an existing
            // engine type, or ArgumentException is thrown.
            if (name != null && !NumericalEngineTypeDataBroker.Exists(name))
            {
                throw new ArgumentException();
            }
            
            DomainDataSetTypeDataBroker.SetMainNumericalEngineTypeName(Id, name);
        }
        #endregion

        #region GetMainTextResourceAssemblyName
        public string GetMainTextResourceAssemblyName()
        {
            return DomainDataSetTypeDataBroker.GetMainTextResourceAssemblyName(Id);
        }
        #endregion

        #region SetMainTextResourceAssemblyName
        public void SetMainTextResourceAssemblyName(string assemblyName)
        {
            DomainDataSetTypeDataBroker.SetMainTextResourceAssemblyName(Id, assemblyName);
        }
        #endregion

        #region AddProduct
        public void AddProduct(string name)
        {
            DomainDataSetTypeDataBroker.AddProduct(Id, name);
        }
        #endregion

        #region ProductExists
        public bool ProductExists(string productName)
        {
            return DomainDataSetTypeDataBroker.ProductExists(Id, productName);
        }
        #endregion

        #region Products
        public IList<string> Products()
        {
            return DomainDataSetTypeDataBroker.Products(Id);
        }
        #endregion

        #region DeleteProduct
        public void DeleteProduct(string productName)
        {
            DomainDataSetTypeDataBroker.DeleteProduct(Id, productName);
        }
        #endregion

        #region ActiveProductFilter
        /// <summary>
        /// Gets or sets the active product filter of the dataset type.
        /// </summary>
        public string ActiveProductFilter
        {
            get { return DomainDataSetTypeDataBroker.GetActiveProductFilter(Id); }
            set { DomainDataSetTypeDataBroker.SetActiveProductFilter(Id, value); }
        }
        #endregion

        #region DeleteNumericEngineType
        /// <summary>
        /// Use this routine to delete a certain Elements. 
        /// </summary>
        /// <param name="name"> Name of the Element being deleted. </param>
        /// 
        public void DeleteNumericalEngineType(string name)
        {
            // The main engine name is cleared after the delete. SetMainNumericalEngineTypeName
            // checks existence for any non-null name, so only null is accepted once the type is
            // gone.
            NumericalEngineTypeDataBroker.Delete(NumericalEngineTypeDataBroker.GetId(name));
            
            if (GetMainNumericalEngineTypeName() == name)
            {
                SetMainNumericalEngineTypeName(null);
            }
        }
        #endregion
        #region NumericalEngineType
        /// <summary>
        /// Gets a <see cref="INumericalEngineType"> type by both name and ID from the dataset type.
        /// </summary>
        /// <param name="name">Specified name of certain <see cref="INumericalEngineType">.</param>
        /// <returns>A <see cref="INumericalEngineType">.</returns>
        /// 
        public INumericalEngineType NumericalEngineType(string name)
        {
            // In schema-edit mode a new instance is built on every call, so the stored one is
            // always replaced. In other modes the first instance is reused. Instances are keyed by
            // name, not by ID.
            if(DataConnection.ConnectionMode == ConnectionMode.SchemaEdit || NumericalEngineTypeCache[name] == null)
            {
                NumericalEngineTypeCache[name] = NewNumericalEngineType(NumericalEngineTypeDataBroker.GetId(name));
            }

            return (INumericalEngineType)NumericalEngineTypeCache[name];
        }

        /// <summary>
        /// Gets a specified <see cref="INumericalEngineType">.
        /// </summary>
        /// <param name="id">Specified id of certain NumericEngineType</param>
        /// <returns></returns>
        /// 
        public INumericalEngineType NumericalEngineType(int numericalEngineTypeID)
        {
            return NumericalEngineType(NumericalEngineTypeDataBroker.GetName(numericalEngineTypeID));
        }
        /// <summary>
        /// See IDomainDataSetType interface.
        /// </summary>
        /// <param name="numericalEngineTypeID"></param>
        /// <returns>True, if the numerical engine type exists.</returns>
        /// 
        public bool NumericalEngineTypeExists(int numericalEngineTypeID)
        {
            return NumericalEngineTypeExists(NumericalEngineTypeDataBroker.GetName(numericalEngineTypeID));
        }
        /// <summary>
        /// See IDomainDataSetType interface.
        /// </summary>
        /// <param name="name"> Specified name of certain Numeric Engine type.</param>
        /// <returns>True, if the numerical engine type exists.</returns>
        /// 
        public bool NumericalEngineTypeExists(string name)
        {
            return NumericalEngineTypeDataBroker.Exists(name);
        }
        #endregion
        #region NumericEngineTypes
        /// <summary>
        /// Use this routine to get a certain NumericEngineType. 
        /// </summary>
        /// <returns><see cref="INumericalEngineType"> Assigned ID to specified instance of NumericalEngineType</returns>
        /// 
        public NumericalEngineTypeCollection NumericalEngineTypes()
        {
            HmIDCollection IDs = NumericalEngineTypeDataBroker.NumericalEngineTypeIDs();
            NumericalEngineTypeCollection retVal = new NumericalEngineTypeCollection(IDs.Count);

            for(int i = 0; i < IDs.Count; i++)
            {
                retVal.Add(NewNumericalEngineType(IDs[i]));
            }
            return retVal;
        }
        #endregion
        #region AddResultRecordType
        /// <summary>
        /// Adds a new <see cref="IResultRecordType">.
        /// </summary>
        /// <param name="name">Name of new element.</param>
        /// <returns>An <see cref="IResultRecordType">.</returns>
        /// /// 
        public IResultRecordType AddResultRecordType(string name)
        {
            // Names must be unique. A duplicate throws before anything is written.
            if (ResultRecordTypeExists(name))
            {
                throw new ApplicationException(TextManager.Current["ex_InvalidResultRecordTypeName",name]);
            }

            int id = ResultRecordTypeDataBroker.Add(name);
            return NewResultRecordType(id);
        }
        /// <summary>
        /// Gets a specified <see cref="IResultRecordType"> of a specified name.
        /// </summary>
        /// <param name="resultRecordTypeName">Name of specified result record type.</param>
        /// <returns>An <see cref="IResultRecordType">.</returns>
        /// 
        public IResultRecordType ResultRecordType(string resultRecordTypeName)
        {
            return NewResultRecordType(DataConnection.ResultRecordTypeDataBroker.GetId(resultRecordTypeName));
        }
        /// <summary>
        /// Checks if a <see cref="IResultRecordType"> exists.
        /// </summary>
        /// <param name="resultRecordTypeName">Name of specified result record type.</param>
        /// <returns>True, if result record type exists.</returns>
        /// 
        public bool ResultRecordTypeExists(string resultRecordTypeName)
        {
            return DataConnection.ResultRecordTypeDataBroker. Exists(resultRecordTypeName);
        }
        /// <summary>
        /// Gets a <see cref="ResultRecordTypeCollection"> of all result record types.
        /// </summary>
        /// <returns>A <see cref="ResultRecordTypeCollection">.</returns>
        /// 
        public ResultRecordTypeCollection ResultRecordTypes()
        {
            HmIDCollection IDs = ResultRecordTypeDataBroker.ResultRecordTypeIDs();
            ResultRecordTypeCollection retVal = new ResultRecordTypeCollection(IDs.Count);
            for(int i = 0; i < IDs.Count; i++)
            {
                retVal.Add(NewResultRecordType(IDs[i]));
            }
            return retVal;
        }
        #endregion
        #region GetSchemaVersion
        /// <summary>
        /// Gets a specified dataset type schema version.
        /// </summary>
        /// <returns>A  <see cref="Version">.</returns>
        /// 
        public Version GetSchemaVersion()
        {
            return DomainDataSetTypeDataBroker.GetDataSetTypeVersion(Id);
        }
        #endregion
        #region GetSchema
        /// <summary>
        /// Gets a <see cref="SchemaVersion">.
        /// </summary>
        /// <returns>A <see cref="SchemaVersion">.</returns>
        /// 
        /// 
        public SchemaVersion GetSchema()
        {
            return DomainDataSetTypeDataBroker.GetDataSetTypeSchema(Id);
        }
        #endregion
        #region SetSchema
        /// <summary>
        /// Sets a specified <see cref="SchemaVersion">.
        /// </summary>
        /// <param name="sv"><see cref="SchemaVersion"></param>
        /// <returns>Specified dataset type with a new schema version.</returns>
        /// 
        public void SetSchema (SchemaVersion sv)
        {
            DomainDataSetTypeDataBroker.UpdateDataSetTypeSchema(Id, sv);
        }
        #endregion
        #region SetSchemaVersion
        /// <summary>
        /// Sets the version number of the current schema.  This is updates the database with the version number\
        /// of the current version and all the other schema details will remain the same.  The version number
        /// should match the format of <see cref="System.Version"/> that is Major.Minor.Build.Revision, so
        /// something like version='5.2.1.9'.
        /// </summary>
        /// <param name="version">The version to set with major, minor, build, and revision properties set.</param>
        /// 
        public void SetSchemaVersion(Version version)
        {
            SchemaVersion schemaVersion;

            // For the active dataset type, the schema held by the connection is updated, so that
            // its in-memory copy gets the new numbers. Other dataset types read the schema from
            // storage.
            if (DataConnection.ActiveDataSetTypeID == Id)
            {
                schemaVersion = DataConnection.CurrentSchemaVersion;
            }
            else
            {
                schemaVersion = DomainDataSetTypeDataBroker.GetDataSetTypeSchema(Id);
            }

            // Only the four version parts are replaced. All other schema details are written back
            // unchanged.
            schemaVersion.Major = version.Major;
            schemaVersion.Minor = version.Minor;
            schemaVersion.Build = version.Build;
            schemaVersion.Revision = version.Revision;
            DomainDataSetTypeDataBroker.UpdateDataSetTypeSchema(Id, schemaVersion);
        }
        #endregion
        #region DataSource
        /// <summary>
        /// Provides access to the dataset type's <see cref="IDataSource">.
        /// </summary>
        /// <returns>An <see cref="IDataSource">.</returns>
        /// 
        public IDataSource DataSource
        {
            get {return dataSource;}
        }
        #endregion
        #region NumericFormatters
        /// <summary>
        /// Gets the names of the <see cref="NumericFormatter">s used in the dataset type.
        /// </summary>
        /// <returns>An array of <see cref="NumericFormatter">'s</returns>
        /// 
        public StringCollection NumericFormatters()
        {
            HmIDCollection ids = DataConnection.NumericFormatterDataBroker.NumericFormatterIDs();
            StringCollection retVal = new StringCollection();

            for(int i = 0; i<ids.Count; i++)
                retVal.Add(DataConnection.NumericFormatterDataBroker.GetName(ids[i]));

            return retVal;
        }
        #endregion
        #region AddNumericFormatter
        /// <summary>
        /// Adds a <see cref="NumericFormatter"> to the dataset type.
        /// </summary>
        /// <param name="name">Name of new <see cref="NumericFormatter">.</param>
        /// <returns>An <see cref="NumericFormatter">.</returns>
        /// 
        public NumericFormatter AddNumericFormatter(string name)
        {
            int id = DataConnection.NumericFormatterDataBroker.Add(name);
            return NewNumericFormatter(id);
        }
        #endregion
        #region NumericFormatter
        /// <summary>
        /// Acquires a specified <see cref="NumericFormatter">.
        /// </summary>
        /// <param name="name">Name of certain <see cref="NumericFormatter">.</param>
        /// <returns>An <see cref="NumericFormatter">.</returns>
        /// 
        public NumericFormatter NumericFormatter(string name)
        {
            int id = DataConnection.NumericFormatterDataBroker.GetId(name);

            // An ID of 0 means no formatter has that name. AddGeometryAlternativeType relies on
            // the null result to decide whether to assign a formatter.
            if (id == 0) return null;

            return NewNumericFormatter(id);
        }
        #endregion

        #region AddStoredQuery
        public IStoredQuery AddStoredQuery(string name, StoredQueryType type, string queryText)
        {
            int id = DataConnection.StoredQueryDataBroker.Add(name, type, queryText);
            return NewStoredQuery(id);
        }
        #endregion

        #region StoredQuery
        public IStoredQuery StoredQuery(string name)
        {
            return NewStoredQuery(DataConnection.StoredQueryDataBroker.GetId(name));
        }
        #endregion

        #region StoredQueryExists
        public bool StoredQueryExists(string name)
        {
            return DataConnection.StoredQueryDataBroker.Exists(name);
        }
        #endregion

        #region StoredQueryNames
        public StringCollection StoredQueryNames()
        {
            return DataConnection.StoredQueryDataBroker.GetQueryNames();
        }
        #endregion

        #region DeleteStoredQuery
        public void DeleteStoredQuery(string name)
        {
            DataConnection.StoredQueryDataBroker.Delete(DataConnection.StoredQueryDataBroker.GetId(name));
        }
        #endregion
        #endregion

        #region Properties
        /// <summary>
        /// Gets the parent dataset type id.
        /// </summary>
        /// <returns>Zero if no parent type exists.</returns>
        /// 
        public int ParentDomainDataSetTypeID
        {
            get { return DomainDataSetTypeDataBroker.GetParentID(Id); }
        }

        /// <summary>
        /// Gets or sets whether these domain elements can be hidden or display. 
        /// </summary>
        /// <returns>False if they can be hidden or displayed</returns>
        /// 
        public bool CanBeHidden
        {
            set { DomainDataSetTypeDataBroker.SetCanBeHidden(Id, value); }
            get { return DomainDataSetTypeDataBroker.GetCanBeHidden(Id); }
        }
        #endregion
        #region SetId
        /// <summary>
        /// Changing the Id of a Domain Element Type is currently not supported.
        /// </summary>
        /// <param name="newId">New Id.</param>
        /// 
        public void SetId(int newId)
        {
            throw new NotSupportedException();
        }
        #endregion
        #region SetName
        /// <summary>
        /// Sets the name of <see cref="DomainElementTypeHelper">
        /// </summary>
        /// <param name="newName">new name.</param> 
        /// 
        public void SetName(string newName)
        {
            DomainDataSetTypeDataBroker.SetName(Id, newName);
        }
        #endregion

        #region Label
        public override string Label
        {
            get
            {
                // The label is read straight from the broker, but the setter goes through the base
                // class.
                return TypeDataBroker.GetLabel(Id);
            }
            set
            {
                base.Label= value;
            }
        }
        #endregion
        #region Schema
        /// <summary>
        /// Provides access to the dataset type schema version.
        /// </summary>
        /// <returns>A <see cref="SchemaVersion">.</returns>
        /// 
        public void WriteSchema(System.IO.BinaryWriter bw)
        {
            SchemaVersion sv = DomainDataSetTypeDataBroker.GetDataSetTypeSchema(Id);
            sv.WriteWithHumanReadableHeader(bw);
        }
        #endregion
        #region Integrity
        /// <summary>
        /// Checks the integrity of the dataset type schema.
        /// </summary>
        ///
        public void CheckDataIntegrity()
        {
            DomainDataSetTypeDataBroker.GetDataSetTypeSchema(Id).CheckDataIntegrity();
        }
        #endregion
        #region ReleaseCache
        /// <summary>
        /// Releases the cache for memory-heavy elements that are not kept in memory constantly.
        /// </summary>
        /// 
        public virtual void ReleaseCache()
        {
            // The backing fields are tested directly so that ReleaseCache does not create empty
            // tables through the lazy properties. The modelling element and field type caches are
            // not released.
            if (supportElementTypeCache != null)
            {
                SupportElementTypeCache.Clear();
            }
            if (domainElementTypeCache != null)
            {
                DomainElementTypeCache.Clear();
            }
            if (alternativeTypeCache != null)
            {
                AlternativeTypeCache.Clear();
            }
            if (numericalEngineTypeCache != null)
            {
                NumericalEngineTypeCache.Clear();
            }
        }
        #endregion

        #region Protected
        #region Methods
        

        #region DataConnection

        /// <summary>
        /// The data connection used by this dataset type.
        /// </summary>
        /// <returns><see cref="IDataConnection"/>.</returns>
        /// 
        protected virtual IDataConnection DataConnection
        {
            get { return DomainDataSetTypeDataBroker.Connection; }
        }

        #endregion

        #region DomainDataSetTypeDataBroker

        /// <summary>
        /// The data broker that this dataset uses for data broker level operations.
        /// </summary>
        /// <returns><see cref="IDataConnection"/>.</returns>
        /// 
        protected virtual IDomainDataSetTypeDataBroker DomainDataSetTypeDataBroker
        {
            get { return (IDomainDataSetTypeDataBroker)TypeDataBroker; }
        }

        #endregion

        #region AlternativeTypeDataBroker

        /// <summary>
        /// The alternative data broker for this dataset type.
        /// </summary>
        /// <returns><see cref="IAlternativeTypeDataBroker"/>.</returns>
        /// 
        protected virtual IAlternativeTypeDataBroker AlternativeTypeDataBroker
        {
            get { return DataConnection.AlternativeTypeDataBroker; }
        }

        #endregion

        #region NumericalEngineTypeDataBroker

        /// <summary>
        /// The numerical engine type data broker for this dataset type.
        /// </summary>
        /// <returns><see cref="INumericalEngineTypeDataBroker"/></returns>
        /// 
        protected virtual INumericalEngineTypeDataBroker NumericalEngineTypeDataBroker
        {
            get { return DataConnection.NumericalEngineTypeDataBroker; }
        }
        #endregion

        #region NumericalEngineFieldType Data Broker
        /// <summary>
        /// The <see cref="INumericalEngineFieldTypeDataBroker"/> for this dataset type.
        /// </summary>
        /// <returns></returns>
        /// 
        protected virtual INumericalEngineFieldTypeDataBroker NumericalEngineFieldTypeDataBroker
        {
            get { return DataConnection.NumericalEngineFieldTypeDataBroker; }
        }
        #endregion

        #region ResultRecordTypeDataBroker

        /// <summary>
        /// The result record type data broker for this dataset type.
        /// </summary>
        /// <returns><see cref="IResultRecordTypeDataBroker"/></returns>
        /// 
        protected virtual IResultRecordTypeDataBroker ResultRecordTypeDataBroker
        {
            get { return DataConnection.ResultRecordTypeDataBroker; }
        }

        #endregion

        #region DomainElementTypeDataBroker

        /// <summary>
        /// The domain element type data broker for this dataset type.
        /// </summary>
        /// <returns><see cref="IDomainElementTypeDataBroker"/></returns>
        /// 
        protected virtual IDomainElementTypeDataBroker DomainElementTypeDataBroker
        {
            get { return DataConnection.DomainElementTypeDataBroker; }
        }

        #endregion

        #region SupportElementTypeDataBroker

        /// <summary>
        /// The support element data broker for this dataset type.
        /// </summary>
        /// <returns><see cref="ISupportElementTypeDataBroker"/></returns>
        /// 
        protected virtual ISupportElementTypeDataBroker SupportElementTypeDataBroker
        {
            get { return DataConnection.SupportElementTypeDataBroker; }
        }

        #endregion
        #region ModelingElementFieldTypeDataBroker

        /// <summary>
        /// Gets the <see cref="IModelingElementFieldTypeDataBroker"> for this dataset type.
        /// </summary>
        /// <param name="type"></param>
        /// <returns>A <see cref="IModelingElementFieldTypeDataBroker">.</returns>
        /// 
        protected virtual IModelingElementFieldTypeDataBroker ModelingElementFieldTypeDataBroker(ModelingElementType type)
        {
            return DataConnection.ModelingElementFieldTypeDataBroker(type);
        }
        #endregion
        #region NewNumericFormatter
        /// <summary>
        /// Returns a new instance of <see cref="NumericFormatter"/> based upon the dataset type.
        /// </summary>
        /// <returns>A new <see cref="NumericFormatter"/>.</returns>
        /// 
        protected NumericFormatter NewNumericFormatter(int id)
        {
            // The formatter is built from its stored name only. Units, format and precision are
            // left at neutral defaults.
            return new NumericFormatter(id, DataConnection.NumericFormatterDataBroker.GetName(id),
                Unit.None, string.Empty, 0, Unit.None, Unit.None);
        }
        #endregion

        #region Abstract
        /// <summary> 
        /// These methods return instances of the element they name.
        /// Are protected so only the dataset type should instantiate an element.
        /// All other handles should be given.
        /// </summary>
        /// <returns> a new <see cref="IAlternativeType"> </returns> 
        /// 
        protected abstract IAlternativeType NewAlternativeType(int id);
        /// <summary> 
        /// These methods return instances of the element they name.
        /// Are protected so only the dataset type should instantiate an element.
        /// All other handles should be given.
        /// </summary>
        /// <returns> a new <see cref="IDomainElementType"> </returns> 
        /// 
        protected abstract IDomainElementType NewDomainElementType(int id);
        /// <summary> 
        /// These methods return instances of the element they name.
        /// Are protected so only the dataset type should instantiate an element.
        /// All other handles should be given.
        /// </summary>
        /// <returns> a new <see cref="ISupportElementType"> </returns> 
        /// 
        protected abstract ISupportElementType NewSupportElementType(int id);
        /// <summary> 
        /// These methods return instances of the element they name.
        /// Are protected so only the dataset type should instantiate an element.
        /// All other handles should be given.
        /// </summary>
        /// <returns> a new <see cref="INumericalEngineType"> </returns> 
        /// 
        protected abstract INumericalEngineType NewNumericalEngineType(int id);
        /// <summary> 
        /// These methods return instances of the element they name.
        /// Are protected so only the dataset type should instantiate an element.
        /// All other handles should be given.
        /// </summary>
        /// <returns> a new <see cref="IModelingElementType"> </returns> 
        /// 
        protected abstract IStandardModelingElementType NewModelingElementType(ModelingElementType type);
        /// <summary> 
        /// These methods return instances of the element they name.
        /// Are protected so only the dataset type should instantiate an element.
        /// All other handles should be given.
        /// </summary>
        /// <returns> a new <see cref="IResultRecordType"> </returns> 
        /// 
        protected abstract IResultRecordType NewResultRecordType(int id);

        /// <returns> a new <see cref="IStoredQuery"> </returns> 
        /// 
        protected abstract IStoredQuery NewStoredQuery(int id);

        /// <summary>
        /// These methods return instances of the element they name. Only one helper instance will ever be
        /// associated with a particular ID.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        /// <returns> a new <see cref="IFieldType"> </returns> 
        /// 
        protected abstract IFieldType NewDomainDataSetFieldType(int id);

        #endregion
        #endregion
        #endregion

        #region Private

        #region DomainDataSetType
        /// <summary>
        /// Adds the standard HAMMER domain element type fields to the provided newly created
        /// element type.
        /// </summary>
        /// <returns>An instance of <see cref="IDomainDataSetType">.</returns>
        /// <param name="element type">The element type to add the standard fields to.</param>
        /// <param name="standardAlternativeTypesToSupport">
        /// </param>
        /// 
        private void AddStandardDomainElementTypeFields(IDomainElementType elementType, 
            StringCollection standardAlternativeTypesToSupport)
        {
            #region Geometry Fields
            IFieldType geometryField = null;
            IFieldType geometryModifiedBooleanField = null;
            
            IFieldType referenceNodeIsFixedField = null;
            IFieldType referenceNodeDistanceFromEndPointField = null;
            IFieldType referenceNodeOffsetDistanceField = null;
            IFieldType referenceNodeIsLeftField = null;
            IFieldType referenceNodeIsRefStartPointField = null;

            IFieldType lateralStartElementEnforceConnectionAngleField = null;
            IFieldType lateralStopElementEnforceConnectionAngleField = null;
            
            IFieldType lateralStartElementConnectionAngleField = null;
            IFieldType lateralStartElementDistanceFromStartPointField = null;

            IFieldType lateralStopElementConnectionAngleField = null;
            IFieldType lateralStopElementDistanceFromStartPointField = null;

            IAlternativeType geometryAlternativeType = null;

            // A null filter means every standard alternative type that exists is applied.
            // Otherwise only the names listed are used, and they must match the case-sensitive
            // names exactly.
            if (standardAlternativeTypesToSupport == null || standardAlternativeTypesToSupport.IndexOf("HmiDataSetGeometry") > -1)
            {
                if (AlternativeTypeExists("HmiDataSetGeometry"))
                {
                    geometryAlternativeType = this.AlternativeType("HmiDataSetGeometry");

                    geometryField = geometryAlternativeType.FieldType("HMIGeometry");
                    geometryModifiedBooleanField = geometryAlternativeType.FieldType("HMIGeometryOpenNumberModified");

                    referenceNodeIsFixedField = geometryAlternativeType.FieldType("HMIGeometryReferenceNodeIsFixed");
                    referenceNodeDistanceFromEndPointField = geometryAlternativeType.FieldType("HMIGeometryReferenceNodeDistanceFromEndPoint");
                    referenceNodeOffsetDistanceField = geometryAlternativeType.FieldType("HMIGeometryReferenceNodeOffsetDistance");
                    referenceNodeIsLeftField = geometryAlternativeType.FieldType("HMIGeometryReferenceNodeIsLeft");
                    referenceNodeIsRefStartPointField = geometryAlternativeType.FieldType("HMIGeometryReferenceNodeIsRefStartPoint");

                    lateralStartElementConnectionAngleField = geometryAlternativeType.FieldType("HMIGeometryLateralStartElementConnectionAngle");
                    lateralStartElementDistanceFromStartPointField = geometryAlternativeType.FieldType("HMIGeometryLateralStartElementDistanceFromStartPoint");
                    lateralStartElementEnforceConnectionAngleField = geometryAlternativeType.FieldType("HMIGeometryLateralStartElementEnforceConnectionAngle");

                    lateralStopElementConnectionAngleField = geometryAlternativeType.FieldType("HMIGeometryLateralStopElementConnectionAngle");
                    lateralStopElementDistanceFromStartPointField = geometryAlternativeType.FieldType("HMIGeometryLateralStopElementDistanceFromStartPoint");
                    lateralStopElementEnforceConnectionAngleField = geometryAlternativeType.FieldType("HMIGeometryLateralStopElementEnforceConnectionAngle");
                    
                    // Only the geometry and modified-count fields are attached unconditionally.
                    // The shape-specific geometry fields are attached in the switch below.
                    elementType.AddFieldType(geometryField.Id);
                    elementType.AddFieldType(geometryModifiedBooleanField.Id);
                }
            }
            #endregion

            #region Topology Fields

            IFieldType topologyStartNodeIDField = null;
            IFieldType topologyStopNodeIDField = null;
            IFieldType topologyDownstreamLinkIDField = null;
            IFieldType topologyReferenceNodeLinkIDField = null;
            IFieldType topologyStartElementIDField = null;
            IFieldType topologyStopElementIDField = null;

            // Topology fields are only looked up here. Whether they are attached, or used as
            // pointer targets, depends on the shape type further down.
            if (standardAlternativeTypesToSupport == null || standardAlternativeTypesToSupport.IndexOf("HMIDataSetTopology") > -1)
            {
                if (AlternativeTypeExists("HMIDataSetTopology"))
                {
                    IAlternativeType topologyAlternativeType = this.AlternativeType("HMIDataSetTopology");
                    topologyStartNodeIDField = topologyAlternativeType.FieldType("HMITopologyStartNodeID");
                    topologyStopNodeIDField = topologyAlternativeType.FieldType("HMITopologyStopNodeID");
                    topologyStartElementIDField = topologyAlternativeType.FieldType("HMITopologyStartElementID");
                    topologyStopElementIDField = topologyAlternativeType.FieldType("HMITopologyStopElementID");
                    topologyDownstreamLinkIDField = topologyAlternativeType.FieldType("HMITopologyDownstreamLinkID");
                    topologyReferenceNodeLinkIDField = topologyAlternativeType.FieldType("HMITopologyReferenceNodeLinkID");
                }
            }

            #endregion

            #region Active Topology Field Type
            IFieldType activeTopologyField = null;
            if (standardAlternativeTypesToSupport == null || standardAlternativeTypesToSupport.IndexOf("HMIActiveTopology") > -1)
            {
                if (AlternativeTypeExists("HMIActiveTopology"))
                {
                    IAlternativeType activeAlternativeType = this.AlternativeType("HMIActiveTopology");
                    activeTopologyField = activeAlternativeType.FieldType("HMIActiveTopologyIsActive");
                    elementType.AddFieldType(activeTopologyField.Id);
                }
            }
            #endregion

            IFieldType geometryLengthField = null;
            // All shape-specific handling depends on geometry. Without the geometry alternative
            // type, no topology or length fields are added either, even if topology exists.
            if (geometryField != null)
            {
                switch (elementType.DomainElementShapeType())
                {
                    case DomainElementShapeType.Point:
                        if (topologyStartNodeIDField != null && topologyStopNodeIDField != null)
                        {
                            // The first point element type created becomes the referenced type for
                            // the start and stop node pointers. Later point types leave that
                            // reference alone.
                            if (topologyStartNodeIDField.GetReferenceElementType() == null)
                            {
                                topologyStartNodeIDField.SetReferenceElementType(elementType);
                            }
                            if (topologyStopNodeIDField.GetReferenceElementType() == null)
                            {
                                topologyStopNodeIDField.SetReferenceElementType(elementType);
                            }
                        }
                        break;
                    case DomainElementShapeType.Polyline:
                        // geometryAlternativeType is non-null here because geometryField was found
                        // through it.
                        geometryLengthField = geometryAlternativeType.FieldType("HMIGeometryScaledLength");
                        if (topologyStartNodeIDField != null && topologyStopNodeIDField != null)
                        {
                            elementType.AddFieldType(topologyStartNodeIDField.Id);
                            elementType.AddFieldType(topologyStopNodeIDField.Id);
                        }
                        // The first arc element type becomes the target for the downstream and
                        // reference-node link pointers.
                        if (topologyDownstreamLinkIDField != null && topologyDownstreamLinkIDField.GetReferenceElementType() == null)
                        {
                            topologyDownstreamLinkIDField.SetReferenceElementType(elementType);
                        }
                        if (topologyReferenceNodeLinkIDField != null && topologyReferenceNodeLinkIDField.GetReferenceElementType() == null)
                        {
                            topologyReferenceNodeLinkIDField.SetReferenceElementType(elementType);
                        }
                        break;
                    case DomainElementShapeType.Polygon: 
                        geometryLengthField = geometryAlternativeType.FieldType("HMIGeometryScaledArea");
                        break;
                    case DomainElementShapeType.DirectedNode:
                        if (topologyDownstreamLinkIDField != null)
                        {
                            elementType.AddFieldType(topologyDownstreamLinkIDField.Id);
                        }
                        break;
                    case DomainElementShapeType.ReferenceNode:
                        // Only three of the five reference-node fields are checked. All five are
                        // created together by AddGeometryAlternativeType.
                        if (referenceNodeIsFixedField != null && referenceNodeDistanceFromEndPointField != null && referenceNodeOffsetDistanceField != null)
                        {
                            elementType.AddFieldType(referenceNodeIsFixedField.Id);
                            elementType.AddFieldType(referenceNodeDistanceFromEndPointField.Id);
                            elementType.AddFieldType(referenceNodeOffsetDistanceField.Id);
                            elementType.AddFieldType(referenceNodeIsLeftField.Id);
                            elementType.AddFieldType(referenceNodeIsRefStartPointField.Id);
                        }
                        if (topologyReferenceNodeLinkIDField != null)
                        {
                            elementType.AddFieldType(topologyReferenceNodeLinkIDField.Id);
                        }
                        break;
                    case DomainElementShapeType.Lateral:
                        geometryLengthField = geometryAlternativeType.FieldType("HMIGeometryScaledLength");
                        if (topologyStartElementIDField != null && topologyStopElementIDField != null)
                        {
                            elementType.AddFieldType(topologyStartElementIDField.Id);
                            elementType.AddFieldType(topologyStopElementIDField.Id);
                        }
                        if (lateralStartElementConnectionAngleField != null && lateralStartElementDistanceFromStartPointField != null && lateralStartElementEnforceConnectionAngleField != null &&
                            lateralStopElementConnectionAngleField != null && lateralStopElementDistanceFromStartPointField != null && lateralStopElementEnforceConnectionAngleField != null)
                        {
                            elementType.AddFieldType(lateralStartElementConnectionAngleField.Id);
                            elementType.AddFieldType(lateralStartElementDistanceFromStartPointField.Id);
                            elementType.AddFieldType(lateralStartElementEnforceConnectionAngleField.Id);
                            elementType.AddFieldType(lateralStopElementConnectionAngleField.Id);
                            elementType.AddFieldType(lateralStopElementDistanceFromStartPointField.Id);
                            elementType.AddFieldType(lateralStopElementEnforceConnectionAngleField.Id);

                        }
                        break;
                }
                // Arcs and poly-points get the scaled length and loops get the scaled area. Other
                // shapes get neither.
                if (geometryLengthField != null)
                {
                    elementType.AddFieldType(geometryLengthField.Id);
                }
            }
        }
        #endregion
        #region NumericalEngineType

        /// <summary>
        /// Initializes the numerical engine type with hydraulic fields standard for many hydraulic
        /// engines.
        /// </summary>
        /// <param name="numericalEngineType"></param>
        /// 
        private void AddStandardResultFieldTypes(INumericalEngineType numericalEngineType)
        {
            // If the standard result record is missing, the engine type starts with no result
            // fields.
            if (ResultRecordTypeExists("HMIStandardResultRecord"))
            {
                IResultRecordType resultRecordType = ResultRecordType("HMIStandardResultRecord");
                FieldTypeCollection fieldTypes = resultRecordType.FieldTypes();

                for (int i = 0; i < fieldTypes.Count; i++)
                {
                    numericalEngineType.AddResultFieldType(fieldTypes[i].Id);
                }
            }
        }

        #endregion
        #region AddGeometryAlternativeType

        /// <summary>
        /// Adds a new <see cref="IAlternativeType">.
        /// </summary>
        /// <param name="name">Name of the new alternative type. </param>
        /// <returns>An <see cref="IAlternativeType">.</returns>
        /// 
        private IAlternativeType AddGeometryAlternativeType()
        {
            // Formatter existence is checked before any fields are created, because formatter
            // names are assigned only when the formatter exists.
            bool hasCoordinateFormatter = NumericFormatter("coordinate") != null;
            bool hasLengthFormatter = NumericFormatter("length") != null;
            bool hasAngleFormatter = NumericFormatter("angle") != null;

            IAlternativeType geometryAlternativeType = AddAlternativeType("HmiDataSetGeometry");

            ((IElementTypeUpdatable)geometryAlternativeType).SetId(1);
            // The label set here is a text resource key, not display text.
            geometryAlternativeType.Label = "domainGeometryAlternativeTypeLabel";
            
            if (geometryAlternativeType is IAlternativeTypeUI)
            {
                ((IAlternativeTypeUI)geometryAlternativeType).SetHideInUI(true);
            }

            IDomainElementFieldType tempField = geometryAlternativeType.AddFieldType("HMIGeometry", FieldDataType.LongBinary);
            tempField.StorageUnit(UnitConversionManager.UnitIndex.Meters);
            tempField.Category = "domainGeometryFieldsCategory";
            tempField.Label = "domainGeometryFieldLabel";
            tempField.Notes = "domainGeometryFieldNotes";

            if (hasCoordinateFormatter)
            {
                tempField.NumericFormatterName = "coordinate";
            }

            tempField = geometryAlternativeType.AddFieldType("HMIGeometryOpenNumberModified", FieldDataType.Integer);
            tempField.Category = "domainGeometryFieldsCategory";
            tempField.Label = "domainGeometryModifiedFieldLabel";
            tempField.SetIsReadOnly(true);
            
            IDomainElementFieldType lengthField = geometryAlternativeType.AddFieldType("HMIGeometryScaledLength", FieldDataType.Real); 
            lengthField.StorageUnit(UnitConversionManager.UnitIndex.Meters); 
            lengthField.Label = "domainScaledLengthFieldLabel"; 
            lengthField.Category = "domainGeometryFieldsCategory";
            lengthField.Notes = "domainScaledLengthFieldNotes";
            // The default of -1 marks a length or area that has not been computed yet. These
            // fields are read-only.
            lengthField.DefaultValue(-1.0);
            lengthField.SetIsReadOnly(true);

            if (hasLengthFormatter)
            {
                lengthField.NumericFormatterName = "length";
            }

            IDomainElementFieldType areaField = geometryAlternativeType.AddFieldType("HMIGeometryScaledArea", FieldDataType.Real); 
            areaField.StorageUnit(UnitConversionManager.UnitIndex.SquareMeters); 
            areaField.Label = "domainScaledAreaFieldLabel"; 
            areaField.Category = "domainGeometryFieldsCategory";
            areaField.Notes = "domainScaledAreaFieldNotes";
            areaField.DefaultValue(-1.0);
            areaField.SetIsReadOnly(true);

            ISystemRecordFieldType boundingBoxField = geometryAlternativeType.AddSystemRecordFieldType("HMIGeometryBoundingBox", FieldDataType.LongBinary);
            boundingBoxField.StorageUnit(UnitConversionManager.UnitIndex.Meters);
            boundingBoxField.Category = "domainGeometryFieldsCategory";
            boundingBoxField.Label = "domainGeometryFieldLabel";

            if (hasCoordinateFormatter)
            {
                boundingBoxField.NumericFormatterName = "coordinate";
            }


            IDomainElementFieldType referenceNodeField = geometryAlternativeType.AddFieldType("HMIGeometryReferenceNode", FieldDataType.LongBinary);   

            IDomainElementFieldType referenceNodeIsFixedField = geometryAlternativeType.AddFieldType("HMIGeometryReferenceNodeIsFixed", FieldDataType.Boolean); 
            referenceNodeIsFixedField.DefaultValue(true); 
            referenceNodeIsFixedField.Label = "domainReferenceNodeIsFixedFieldLabel"; 
            referenceNodeIsFixedField.Notes = "domainReferenceNodeIsFixedFieldNotes"; 
            referenceNodeIsFixedField.Category = "domainGeometryFieldsCategory";

            IDomainElementFieldType referenceNodeDistanceFromEndPointField = geometryAlternativeType.AddFieldType("HMIGeometryReferenceNodeDistanceFromEndPoint", FieldDataType.Real); 
            referenceNodeDistanceFromEndPointField.StorageUnit(UnitConversionManager.UnitIndex.Meters);
            referenceNodeDistanceFromEndPointField.DefaultValue(0.0);
            referenceNodeDistanceFromEndPointField.Label = "domainReferenceNodeDistanceFromEndPointFieldLabel";
            referenceNodeDistanceFromEndPointField.Notes = "domainReferenceNodeDistanceFromEndPointFieldNotes"; 
            referenceNodeDistanceFromEndPointField.Category = "domainGeometryFieldsCategory";

            if (hasLengthFormatter)
            {
                referenceNodeDistanceFromEndPointField.NumericFormatterName = "length";
            }

            IDomainElementFieldType referenceNodeIsLeftField = geometryAlternativeType.AddFieldType("HMIGeometryReferenceNodeIsLeft", FieldDataType.Boolean);
            referenceNodeIsLeftField.DefaultValue(true);
            referenceNodeIsLeftField.Label = "domainReferenceNodeIsLeftFieldLabel";
            referenceNodeIsLeftField.Notes = "domainReferenceNodeIsLeftFieldNotes";
            referenceNodeIsLeftField.Category = "domainGeometryFieldsCategory";
            
            IDomainElementFieldType referenceNodeOffsetDistanceField = geometryAlternativeType.AddFieldType("HMIGeometryReferenceNodeOffsetDistance", FieldDataType.Real);
            referenceNodeOffsetDistanceField.StorageUnit(UnitConversionManager.UnitIndex.Meters);
            referenceNodeOffsetDistanceField.DefaultValue(0.0);
            referenceNodeOffsetDistanceField.Label = "domainReferenceNodeOffsetDistanceFieldLabel";
            referenceNodeOffsetDistanceField.Notes = "domainReferenceNodeOffsetDistanceFieldNotes";
            referenceNodeOffsetDistanceField.Category = "domainGeometryFieldsCategory";

            if (hasLengthFormatter)
            {
                referenceNodeOffsetDistanceField.NumericFormatterName = "length";
            }
            
            IDomainElementFieldType referenceNodeIsRefStartPointField = geometryAlternativeType.AddFieldType("HMIGeometryReferenceNodeIsRefStartPoint", FieldDataType.Boolean); 
            referenceNodeIsRefStartPointField.DefaultValue(true); 
            referenceNodeIsRefStartPointField.Label = "domainReferenceNodeIsRefStartPointFieldLabel"; 
            referenceNodeIsRefStartPointField.Notes = "domainReferenceNodeIsRefStartPointFieldNotes"; 
            referenceNodeIsRefStartPointField.Category = "domainGeometryFieldsCategory";

            // These two are dataset-level fields, not fields of the alternative type, so they are
            // created through this object's AddFieldType.
            IFieldType spatialReferenceField = AddFieldType("HMIDataSetGeometrySpatialReference", FieldDataType.Text);
            spatialReferenceField.Label = "domainGeometrySpatialReferenceFieldLabel";
            spatialReferenceField.Category = "domainGeometryFieldsCategory";

            IFieldType spatialReferenceConversionFactorField = AddFieldType("HMIDataSetGeometrySpatialReferenceConversionFactor", FieldDataType.Real);
            spatialReferenceConversionFactorField.StorageUnit(UnitConversionManager.UnitIndex.None);
            spatialReferenceConversionFactorField.Label = "domainGeometrySpacialReferenceConversionFactorFieldLabel";
            spatialReferenceConversionFactorField.Category = "domainGeometryFieldsCategory";
            spatialReferenceConversionFactorField.DefaultValue(0.0);

            IDomainElementFieldType lateralField = geometryAlternativeType.AddFieldType("HMIGeometryLateral", FieldDataType.LongBinary);

            IDomainElementFieldType lateralStartElementEnforceConnectionAngleField = geometryAlternativeType.AddFieldType("HMIGeometryLateralStartElementEnforceConnectionAngle", FieldDataType.Boolean); 
            lateralStartElementEnforceConnectionAngleField.DefaultValue(true); 
            lateralStartElementEnforceConnectionAngleField.Label = "domainLateralEnforceStartConnectionAngleFieldLabel"; 
            lateralStartElementEnforceConnectionAngleField.Category = "domainGeometryFieldsCategory";
        
            IDomainElementFieldType lateralStartElementDistanceFromStartPointField = geometryAlternativeType.AddFieldType("HMIGeometryLateralStartElementDistanceFromStartPoint", FieldDataType.Real);
            lateralStartElementDistanceFromStartPointField.StorageUnit(UnitConversionManager.UnitIndex.Meters);
            lateralStartElementDistanceFromStartPointField.DefaultValue(0.0);
            lateralStartElementDistanceFromStartPointField.Label = "domainLateralStartDistanceFieldLabel";
            lateralStartElementDistanceFromStartPointField.Category = "domainGeometryFieldsCategory";

            if (hasLengthFormatter)
            {
                lateralStartElementDistanceFromStartPointField.NumericFormatterName = "length";
            }

            IDomainElementFieldType lateralStartElementConnectionAngleField = geometryAlternativeType.AddFieldType("HMIGeometryLateralStartElementConnectionAngle", FieldDataType.Real);
            lateralStartElementConnectionAngleField.StorageUnit(UnitConversionManager.UnitIndex.AngleDegrees);
            lateralStartElementConnectionAngleField.DefaultValue(0.0);
            lateralStartElementConnectionAngleField.Label = "domainLateralStartAngleFieldLabel";
            lateralStartElementConnectionAngleField.Category = "domainGeometryFieldsCategory";

            if (hasAngleFormatter)
            {
                lateralStartElementConnectionAngleField.NumericFormatterName = "angle";
            }

            IDomainElementFieldType lateralStopElementEnforceConnectionAngleField = geometryAlternativeType.AddFieldType("HMIGeometryLateralStopElementEnforceConnectionAngle", FieldDataType.Boolean); 
            lateralStopElementEnforceConnectionAngleField.DefaultValue(true); 
            lateralStopElementEnforceConnectionAngleField.Label = "domainLateralEnforceStopConnectionAngleFieldLabel"; 
            lateralStopElementEnforceConnectionAngleField.Category = "domainGeometryFieldsCategory";

            IDomainElementFieldType lateralStopElementDistanceFromStartPointField = geometryAlternativeType.AddFieldType("HMIGeometryLateralStopElementDistanceFromStartPoint", FieldDataType.Real);
            lateralStopElementDistanceFromStartPointField.StorageUnit(UnitConversionManager.UnitIndex.Meters);
            lateralStopElementDistanceFromStartPointField.DefaultValue(0.0);
            lateralStopElementDistanceFromStartPointField.Label = "domainLateralStopDistanceFieldLabel";
            lateralStopElementDistanceFromStartPointField.Category = "domainGeometryFieldsCategory";

            if (hasLengthFormatter)
            {
                lateralStopElementDistanceFromStartPointField.NumericFormatterName = "length";
            }

            IDomainElementFieldType lateralStopElementConnectionAngleField = geometryAlternativeType.AddFieldType("HMIGeometryLateralStopElementConnectionAngle", FieldDataType.Real);
            lateralStopElementConnectionAngleField.StorageUnit(UnitConversionManager.UnitIndex.AngleDegrees);
            lateralStopElementConnectionAngleField.DefaultValue(0.0);
            lateralStopElementConnectionAngleField.Label = "domainLateralStopAngleFieldLabel";
            lateralStopElementConnectionAngleField.Category = "domainGeometryFieldsCategory";

            if (hasAngleFormatter)
            {
                lateralStopElementConnectionAngleField.NumericFormatterName = "angle";
            }

            return geometryAlternativeType;
        }
        #endregion
        #region AddTopologyAlternativeType

        /// <summary>
        /// Adds a new <see cref="IAlternativeType">.
        /// </summary>
        /// <param name="name">Name of the new alternative type. </param>
        /// <returns>An <see cref="IAlternativeType">.</returns>
        /// 
        private IAlternativeType AddTopologyAlternativeType()
        {
            IAlternativeType topologyAlternativeType = AddAlternativeType("HMIDataSetTopology");

            ((IElementTypeUpdatable)topologyAlternativeType).SetId(2);
            topologyAlternativeType.Label = "domainTopologyAlternativeTypeLabel";

            if (topologyAlternativeType is IAlternativeTypeUI)
            {
                ((IAlternativeTypeUI)topologyAlternativeType).SetHideInUI(true);
            }

            IDomainElementFieldType tempField = topologyAlternativeType.AddFieldType("HMITopologyStartNodeID", FieldDataType.Referenced);
            tempField.Category = "domainTopologyFieldsCategory";
            tempField.Label = "domainTopologyStartNodeIDLabel";
            tempField.Notes = "domainTopologyStartNodeIDLabelNotes";

            tempField = topologyAlternativeType.AddFieldType("HMITopologyStopNodeID", FieldDataType.Referenced);
            tempField.Category = "domainTopologyFieldsCategory";
            tempField.Label = "domainTopologyStopNodeIDLabel";
            tempField.Notes = "domainTopologyStopNodeIDLabelNotes";

            tempField = topologyAlternativeType.AddFieldType("HMITopologyDownstreamLinkID", FieldDataType.Referenced);
            tempField.Category = "domainTopologyFieldsCategory";
            tempField.Label = "domainTopologyDownstreamLinkIDLabel";
            tempField.Notes = "domainTopologyDownstreamLinkIDLabelNotes";

            tempField = topologyAlternativeType.AddFieldType("HMITopologyReferenceNodeLinkID", FieldDataType.Referenced);
            tempField.Category = "domainTopologyFieldsCategory";
            tempField.Label = "domainTopologyReferenceNodeLinkIDLabel";
            tempField.Notes = "domainTopologyReferenceNodeLinkIDLabelNotes";

            tempField = topologyAlternativeType.AddFieldType("HMITopologyStartElementID", FieldDataType.Referenced);
            tempField.Category = "domainTopologyFieldsCategory";
            tempField.Label = "domainTopologyStartElementIDLabel";
            tempField.Notes = "domainTopologyStartElementIDLabelNotes";

            tempField = topologyAlternativeType.AddFieldType("HMITopologyStopElementID", FieldDataType.Referenced);
            tempField.Category = "domainTopologyFieldsCategory";
            tempField.Label = "domainTopologyStopElementIDLabel";
            tempField.Notes = "domainTopologyStopElementIDLabelNotes";

            return topologyAlternativeType;
        }

        #endregion
        #region AddActiveTopologyAlternativeType

        /// <summary>
        /// Adds a new <see cref="IAlternativeType">.
        /// </summary>
        /// <param name="name">Name of the new alternative type. </param>
        /// <returns>An <see cref="IAlternativeType">.</returns>
        /// 
        private IAlternativeType AddActiveTopologyAlternativeType()
        {
            IAlternativeType activeTopologyAlternativeType = AddAlternativeType("HMIActiveTopology");

            ((IElementTypeUpdatable)activeTopologyAlternativeType).SetId(3);
            activeTopologyAlternativeType.Label = "domainActiveTopologyAlternativeTypeLabel";

            IDomainElementFieldType tempField = activeTopologyAlternativeType.AddFieldType("HMIActiveTopologyIsActive", FieldDataType.Boolean);
            tempField.Category = "domainActiveTopologyFieldsCategory";
            tempField.Label = "domainActiveTopologyIsActive";
            tempField.Notes = "domainActiveTopologyIsActiveNotes";
            // Elements are inactive by default until the active flag is set.
            tempField.DefaultValue(false);

            return activeTopologyAlternativeType;
        }

        #endregion
        #region AddUserDefinedExtensionsAlternativeType

        /// <summary>
        /// Adds a new user-defined extensions <see cref="IAlternativeType">.
        /// </summary>
        /// <returns>An <see cref="IAlternativeType">.</returns>
        /// 
        private IAlternativeType AddUserDefinedExtensionsAlternativeType()
        {
            IAlternativeType userAlternativeType = AddAlternativeType("HMIUserDefinedExtensions");
            ((IElementTypeUpdatable)userAlternativeType).SetId(100);
            userAlternativeType.Label = "domainUserDefinedExtensionsAlternativeTypeLabel";

            return userAlternativeType;
        }
        #endregion
        #endregion
        #region ModelingElementType

        /// <summary>
        /// Gets a certain <see cref="ModelingElementType">.
        /// </summary>
        /// <param name="type"><see cref="ModelingElementType">.</param>
        /// <returns>A certain <see cref="ModelingElementType">.</returns>
        /// 
        private IStandardModelingElementType ModelingElementTypeImpl(ModelingElementType type)
        {
            // Modelling element type helpers are created once for each enum value and kept until
            // this object is gone.
            if (ModelingElementTypeCache[type] == null)
            {
                ModelingElementTypeCache[type] = NewModelingElementType(type);
            }
            return (IStandardModelingElementType)ModelingElementTypeCache[type];
        }
        #endregion
        #region Hashtables

        #region SupportElementTypeCache
        /// <summary>
        /// A lazy-load loader of the SupportElementTypeCache table.
        /// </summary>
        /// <returns>The created System.Collections.Hashtable.</returns>
        /// 
        private IDictionary SupportElementTypeCache
        {
            get
            {
                if (supportElementTypeCache == null)
                {
                    supportElementTypeCache = new Hashtable();
                }
                return supportElementTypeCache;
            }
        }
        #endregion
        #region DomainElementTypeCache
        /// <summary>
        /// A lazy-load loader of the DomainElementTypeCache table.
        /// </summary>
        /// <returns>The created System.Collections.Hashtable.</returns>
        /// 
        private IDictionary DomainElementTypeCache
        {
            get
            {
                if (domainElementTypeCache == null)
                {
                    domainElementTypeCache = new Hashtable();
                }
                return domainElementTypeCache;
            }
        }
        #endregion
        #region AlternativeTypeCache
        /// <summary>
        /// A lazy-load loader of the AlternativeTypeCache table.
        /// </summary>
        /// <returns>The created System.Collections.Hashtable.</returns>
        /// 
        private IDictionary AlternativeTypeCache
        {
            get
            {
                if (alternativeTypeCache == null)
                {
                    alternativeTypeCache = new Hashtable();
                }
                return alternativeTypeCache;
            }
        }
        #endregion
        #region ModelingElementTypeCache
        /// <summary>
        /// A lazy-load loader of the ModelingElementTypeCache table.
        /// </summary>
        /// <returns>The created System.Collections.Hashtable.</returns>
        /// 
        private IDictionary ModelingElementTypeCache
        {
            get
            {
                if (modelingElementTypeCache == null)
                {
                    modelingElementTypeCache = new Hashtable();
                }
                return modelingElementTypeCache;
            }
        }
        #endregion
        #region NumericalEngineTypeCache
        /// <summary>
        /// A lazy-load loader of the NumericalEngineTypeCache table.
        /// </summary>
        /// <returns>The created System.Collections.Hashtable.</returns>
        /// 
        private IDictionary NumericalEngineTypeCache
        {
            get
            {
                if (numericalEngineTypeCache == null)
                {
                    numericalEngineTypeCache = new Hashtable();
                }
                return numericalEngineTypeCache;
            }
        }
        #endregion
        #region AlternativeType
        /// <summary>
        /// </summary>
        /// <param name="alternativeTypeID"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        /// 
        private IAlternativeType AlternativeTypeImpl(int alternativeTypeID)
        {
            // The cache is keyed by ID only. No existence check is made, so an unknown ID is still
            // wrapped and cached.
            if(AlternativeTypeCache[alternativeTypeID] == null)
            {
                AlternativeTypeCache[alternativeTypeID] = NewAlternativeType(alternativeTypeID);
            }
            return (IAlternativeType)AlternativeTypeCache[alternativeTypeID];
        } 
        #endregion

        #endregion
        #region AddDomainElementType
        /// <summary>
        /// Adds a new <see cref="IDomainElementType">.
        /// </summary>
        /// <param name="name">Name of the new element.</param>
        /// <param name="shapeType">The <see cref="DomainElementShapeType"> of the new element.</param>
        /// <returns> An <see cref="IDomainElementType">.</returns>
        /// 
        private IDomainElementType AddDomainElementTypeBasic(string name, DomainElementShapeType shapeType, 
            int parentDomainElementTypeID)
        {
            int id = DomainElementTypeDataBroker.Add(name, shapeType, parentDomainElementTypeID);
            return NewDomainElementType(id);
        }
        #endregion
        #region MoveFieldTypesBetweenAlternativeTypes

        private void MoveFieldTypesBetweenAlternativeTypesImpl(FieldTypeCollection fieldTypes, int sourceAlternativeTypeID,
            IAlternativeType targetAlternativeType)
        {
            // The order matters. New field types must exist on the target before data can be
            // copied into them, and the old field types may be deleted only after the copy,
            // because the copy reads the source values through the old field names.
            FieldTypeCollection targetFieldTypes = AddFieldTypesToAlternativeType(fieldTypes, targetAlternativeType);
            CopyDataBetweenFieldTypes(sourceAlternativeTypeID, targetFieldTypes, targetAlternativeType.Id);
            DeleteFieldTypes(fieldTypes);
        }

        private void CopyDataBetweenFieldTypes(int sourceAlternativeTypeID, FieldTypeCollection targetFieldTypes,
            int targetAlternativeTypeID)
        {
            // This is fetched through the cached accessor, so the same helper instance is shared
            // with other callers.
            IAlternativeType targetAlternativeType = this.AlternativeType(targetAlternativeTypeID);
            DomainDataSetCollection dataSets = DataSource.DomainDataSetManager.DomainDataSets(Id);

            // The maps are rebuilt for each dataset. Alternative IDs, element IDs and scenarios
            // belong to a single dataset and must not leak into the next one.
            foreach (IDomainDataSet dataSet in dataSets)
            {
                // There is little gained in delaying the loading as necessary of alternatives for the target
                // have been alternative type or the elements there are referenced by.  Hence, they are 
                // all loaded up front.
                Dictionary<int, int> targetAlternativeIdToSourceAlternativeIdMap = new Dictionary<int, int>();
                Dictionary<int, ModelingElementCollection> targetAlternativesMap = new Dictionary<int, ModelingElementCollection>();
                Dictionary<int, HmIDCollection> domainElementTypeIDToHmIDsMap = new Dictionary<int, HmIDCollection>();
                foreach (IFieldType fieldType in targetFieldTypes)
                {
                    IDomainElementFieldType domainElementFieldType = (IDomainElementFieldType)fieldType;
                    // Member sub-fields added by AddEnumeratedTypes are part of targetFieldTypes.
                    // They are copied recursively when their parent enumeration's value selects
                    // them, and copying them here as well would write them twice.
                    if (fieldType.IsEnumeratedMemberField)
                    {
                        // These will be handled by copying data for the main value.
                        continue;
                    }

                    // The three maps are shared by all field types of one dataset. Target
                    // alternatives created for the first field type are reused for the rest, so
                    // every moved field lands in the same new alternatives.
                    CopyDataForMovedFieldType(dataSet, domainElementFieldType, sourceAlternativeTypeID, targetAlternativeTypeID,
                        targetAlternativeIdToSourceAlternativeIdMap, targetAlternativesMap, domainElementTypeIDToHmIDsMap);
                }
            }
        }
        private void CopyDataForMovedFieldType(IDomainDataSet dataSet, IDomainElementFieldType fieldType,
            int sourceAlternativeTypeID, int targetAlternativeTypeID,
            Dictionary<int, int> targetAlternativeIdToSourceAlternativeIdMap, 
            Dictionary<int, ModelingElementCollection> targetAlternativesMap,
            Dictionary<int, HmIDCollection> domainElementTypeIDToHmIDsMap)
        {
            #region Ensure the list of domain element type IDs is loaded up for each domain element type ID
            // Element IDs are loaded once per element type per dataset and shared across field
            // types. Element types already in the map are not queried again.
            HmIDCollection domainElementTypeIds = fieldType.SupportedDomainElementTypeIDs();
            foreach (int domainElementTypeID in domainElementTypeIds)
            {
                if (!domainElementTypeIDToHmIDsMap.ContainsKey(domainElementTypeID))
                {
                    domainElementTypeIDToHmIDsMap.Add(domainElementTypeID,
                        dataSet.DomainElementManager(domainElementTypeID).ElementIDs());
                }
            }
            #endregion

            Dictionary<int, Dictionary<int, FieldCollection>> sourceSubFieldsMap = null;
            Dictionary<int, Dictionary<int, FieldCollection>> targetSubFieldsMap = null;
            Dictionary<int, FieldTypeCollection> enumValueToFieldTypesMap = null;

            // For enumerated fields, the member lookup tables are prepared here. The
            // per-element-type field lists are filled lazily in ShouldCopyValuesToSubEnumFields.
            bool isEnumerated = fieldType.FieldDataType() == FieldDataType.Enumerated;
            if (isEnumerated)
            {
                sourceSubFieldsMap = new Dictionary<int, Dictionary<int, FieldCollection>>();
                targetSubFieldsMap = new Dictionary<int, Dictionary<int, FieldCollection>>();
                enumValueToFieldTypesMap = new Dictionary<int, FieldTypeCollection>();
                // All the fields need to be loaded up front because it is possible that an enumerated type
                // member field could be processed before a field in question -- this is undesirable because
                // the catch case where a sub enum type is initially missed is when a value is written to the target 
                // sub enum field and the primary enum at the same time.  
                IEnumeratedTypeMember[] enumMembers = fieldType.GetEnumeratedTypeMembers();
                    
                foreach (IEnumeratedTypeMember enumMember in enumMembers)
                {
                    FieldTypeCollection subFieldTypes = enumMember.FieldTypes();
                    // Members without sub-fields get no map entries. This is what makes
                    // ShouldCopyValuesToSubEnumFields return false for their values.
                    if (subFieldTypes.Count == 0)
                    {
                        continue;
                    }

                    enumValueToFieldTypesMap[enumMember.EnumerationValue] = subFieldTypes;
                    sourceSubFieldsMap[enumMember.EnumerationValue] = new Dictionary<int, FieldCollection>();
                    targetSubFieldsMap[enumMember.EnumerationValue] = new Dictionary<int, FieldCollection>();
                }
            }
            
            IAlternativeManager sourceAlternativeMgr = dataSet.AlternativeManager(sourceAlternativeTypeID);
            IAlternativeManager targetAlternativeMgr = dataSet.AlternativeManager(targetAlternativeTypeID);

            // Every alternative of the source type in the dataset is processed, whether or not a
            // scenario references it. GetTargetAlternatives decides where each one's data goes.
            foreach (IModelingElement element in sourceAlternativeMgr.Elements())
            {
                IAlternative sourceAlternative = (IAlternative)element;
                // A root alternative has ParentID 0. All of its records are its own values, with
                // nothing inherited.
                bool isSourceAlternativeRootAlternative = sourceAlternative.ParentID == 0;

                ModelingElementCollection targetAlternatives = GetTargetAlternatives(sourceAlternative,
                    targetAlternativeMgr, targetAlternativesMap, targetAlternativeIdToSourceAlternativeIdMap);
                
                // Each pair holds the copy behaviour first and the original index of the target
                // second, so the pairs can be sorted by depth and still be traced back.
                Pair[] depthToMapMethodPairs = new Pair[targetAlternatives.Count];
                int[] levels = new int[targetAlternatives.Count];
                for (int i = 0; i < targetAlternatives.Count; i++)
                {
                    IAlternative targetAlternative = (IAlternative)targetAlternatives[i];
                    levels[i] = ((ITreeElement2)targetAlternative).GetLevelInHierarchy();
                     // The copy behaviour for each target alternative comes from three cases. A
                     // root source alternative holds every record locally, so only local records
                     // are copied. A target with no parent, or whose parent was not produced from
                     // any source alternative, cannot inherit the copied values, so both local and
                     // inherited records must be written into it. A target whose parent was
                     // produced from this source alternative's own parent already inherits the
                     // right values for non-local records, so only local records are copied.
                     CopyDataBehavior mapCopyMethod = 
                        isSourceAlternativeRootAlternative ?
                        CopyDataBehavior.OnlyLocalRecords :
                        (targetAlternative.ParentID == 0 || !targetAlternativeIdToSourceAlternativeIdMap.ContainsKey(targetAlternative.ParentID) ?
                        CopyDataBehavior.LocalAndInheritedRecords :
                        (targetAlternativeIdToSourceAlternativeIdMap[targetAlternative.ParentID] == sourceAlternative.ParentID ? 
                        CopyDataBehavior.OnlyLocalRecords : CopyDataBehavior.LocalAndInheritedRecords));
                    depthToMapMethodPairs[i] = new Pair(mapCopyMethod, i);
                }

                // Sorting the elements by depth within the hierarchy allows any inherited data minipulations
                // to be detected as the parents will have been examined prior to the examination of any
                // descendants.
                Array.Sort(levels, depthToMapMethodPairs);
                // This starts at 1 because the shallowest target has no earlier entry that could
                // be its parent. Each later target is checked against every shallower one, moving
                // back toward the root.
                for (int i = 1; i < levels.Length; i++)
                {
                    int currentIndex = (int)depthToMapMethodPairs[i].Second;
                    ITreeElement2 currentTreeElement = (ITreeElement2)targetAlternatives[currentIndex];

                    for (int j = i - 1; j >= 0; j--)
                    {
                        int decrementalElementIndex = (int)depthToMapMethodPairs[j].Second;
                        ITreeElement decrementalElement = (ITreeElement)targetAlternatives[decrementalElementIndex];
                        int relationLevel;
                        // A relation level of 1 means the earlier target is the direct parent. In
                        // that case the child is itself a copy target for the same source
                        // alternative, so it should receive a value only where its own IsLocal
                        // flag is set. Otherwise it keeps inheriting the value its parent has just
                        // received.
                        if (currentTreeElement.IsDescendantOf(decrementalElement, out relationLevel) &&
                            relationLevel == 1)
                        {
                            depthToMapMethodPairs[i].First = CopyDataBehavior.OnlyLocalRecordsInTarget;
                            break;
                        }
                    }
                }

                // This rebuilds the behaviour array in the original order of targetAlternatives,
                // so the element loop below can index it with the same i as the collection.
                CopyDataBehavior[] targetAlternativeToCopyDataBehavior = new CopyDataBehavior[targetAlternatives.Count];
                foreach (Pair pair in depthToMapMethodPairs)
                {
                    targetAlternativeToCopyDataBehavior[(int)pair.Second] = (CopyDataBehavior)pair.First;
                }

                foreach (int domainElementTypeID in domainElementTypeIds)
                {
                    IField sourceIsLocalField = dataSet.FieldManager.AlternativeField("IsLocal", sourceAlternativeTypeID, domainElementTypeID,
                        sourceAlternative.Id);
                    // The source field is bound to the source alternative here. The target fields
                    // use 0 and are re-pointed to each target alternative before use.
                    IField parentField = dataSet.FieldManager.AlternativeField(fieldType.Name,
                        sourceAlternativeTypeID, domainElementTypeID, sourceAlternative.Id);
                    IField targetIsLocalField = dataSet.FieldManager.AlternativeField("IsLocal", targetAlternativeTypeID,
                        domainElementTypeID, 0);
                    IEditField targetParentField = (IEditField)dataSet.FieldManager.AlternativeField(fieldType.Name,
                        targetAlternativeTypeID, domainElementTypeID, 0);
                    
                    // This lookup cannot miss, because the IDs for every supported element type
                    // were loaded at the start of this method.
                    HmIDCollection elementIDs = domainElementTypeIDToHmIDsMap[domainElementTypeID];
                    foreach (int id in elementIDs)
                    {

                        // Every record in a root alternative is treated as local, so its IsLocal
                        // field is never read. For a child alternative, a false value means the
                        // element inherits its value from an ancestor.
                        bool isLocal = isSourceAlternativeRootAlternative || (bool)sourceIsLocalField.GetValue(id);
                        bool valueSet = false;  // Is this the first set just to set the value to non-null, or the first
                        // time the value for the element is retrieved?  Setting the value to empty ensures that
                        // the row gets inserted into the target alternative table.
                        object value = null;

                        for (int i = 0; i < targetAlternatives.Count; i++)
                        {
                            // For a non-local record, a target that only accepts local records
                            // gets no write. Writing there would freeze an inherited value as a
                            // local override in that target.
                            if (!isLocal && targetAlternativeToCopyDataBehavior[i] == CopyDataBehavior.OnlyLocalRecords)
                            {
                                // Careful the data is not immediately overwritten outside the scope of this elements
                                // attribute influence.
                                continue;
                            }

                            IAlternative targetAlternative = (IAlternative)targetAlternatives[i];
                            // The IsLocal field of the target is repointed to each target
                            // alternative in turn. The same field object is shared across all
                            // targets and elements for this element type.
                            if (targetAlternativeToCopyDataBehavior[i] == CopyDataBehavior.OnlyLocalRecordsInTarget)
                            {
                                ((IAlternativeField)targetIsLocalField).ActiveAlternativeID = targetAlternative.Id;
                                if (!(bool)targetIsLocalField.GetValue(id))
                                {
                                    continue;
                                }
                            }

                            // The source value is read at most once per element, and only when
                            // some target will actually receive it. Elements skipped by every
                            // target never touch the source field.
                            if (!valueSet)
                            {
                                value = parentField.GetValue(id);
                                valueSet = true;
                            }

                            ((IAlternativeField)targetParentField).ActiveAlternativeID = targetAlternative.Id;
                            targetParentField.SetValue(id, value);

                            // Only integer values of an enumerated field can select a member. A
                            // null or non-int value leaves the member sub-fields uncopied.
                            if (isEnumerated && value is int)
                            {
                                int enumValue = (int)value;
                                if (ShouldCopyValuesToSubEnumFields(enumValue, dataSet, domainElementTypeID,
                                    sourceAlternativeTypeID, targetAlternativeTypeID,
                                    enumValueToFieldTypesMap, sourceSubFieldsMap, targetSubFieldsMap))
                                {
                                    // The sub-field collections are read from the maps only after
                                    // ShouldCopyValuesToSubEnumFields returns true. That call is
                                    // what creates the per-element-type entries these lookups
                                    // depend on.
                                    CopyDataForSubEnumFields(sourceSubFieldsMap[enumValue][domainElementTypeID],
                                        targetSubFieldsMap[enumValue][domainElementTypeID],
                                        id, domainElementTypeID, sourceAlternative, targetAlternative,
                                        enumValueToFieldTypesMap, sourceSubFieldsMap, targetSubFieldsMap);
                                }
                            }
                        }
                    }
                }
            }
        }

        private bool ShouldCopyValuesToSubEnumFields(int enumValue, IDomainDataSet dataSet, int domainElementTypeID,
            int sourceAlternativeTypeID, int targetAlternativeTypeID,
            Dictionary<int, FieldTypeCollection> enumValueToFieldTypesMap, 
            Dictionary<int, Dictionary<int, FieldCollection>> enumValueToSourceFieldsMap,
            Dictionary<int, Dictionary<int, FieldCollection>> enumValueToTargetFieldsMap)
        {
            // An enumeration value with no member sub-fields has no entry in the map, so false is
            // returned and nothing more is copied for that value.
            if (enumValueToFieldTypesMap.ContainsKey(enumValue))
            {
                Dictionary<int, FieldCollection> sourceSubFieldsMap = enumValueToSourceFieldsMap[enumValue];
                Dictionary<int, FieldCollection> targetSubFieldsMap = enumValueToTargetFieldsMap[enumValue];

                // The source and target field lists for an element type are built once per
                // enumeration value and then reused for every later element. The two maps are
                // always filled together, so checking the source map alone is enough.
                if (!sourceSubFieldsMap.ContainsKey(domainElementTypeID))
                {
                    FieldCollection sourceSubFields = new FieldCollection();
                    FieldCollection targetSubFields = new FieldCollection();
                    FieldTypeCollection enumSubFieldTypes = enumValueToFieldTypesMap[enumValue];
                    
                    foreach(IFieldType fieldType in enumSubFieldTypes)
                    {
                        
                        // Fields are created with alternative ID 0. CopyDataForSubEnumFields sets
                        // the active alternative before every read and write, so the ID given here
                        // does not limit which alternative is used.
                        sourceSubFields.Add(dataSet.FieldManager.AlternativeField(fieldType.Name, sourceAlternativeTypeID, domainElementTypeID, 0));
                        targetSubFields.Add(dataSet.FieldManager.AlternativeField(fieldType.Name, targetAlternativeTypeID, domainElementTypeID, 0));
                    }

                    sourceSubFieldsMap[domainElementTypeID] = sourceSubFields;
                    targetSubFieldsMap[domainElementTypeID] = targetSubFields;
                }

                return true;
            }

            return false;
        }
        
        private void CopyDataForSubEnumFields(FieldCollection sourceFields, FieldCollection targetFields, 
            int domainElementID, int domainElementTypeID, 
            IAlternative sourceAlternative, IAlternative targetAlternative,
            Dictionary<int, FieldTypeCollection> enumValueToFieldTypesMap, 
            Dictionary<int, Dictionary<int, FieldCollection>> enumValueToSourceFieldsMap,
            Dictionary<int, Dictionary<int, FieldCollection>> enumValueToTargetFieldsMap)
        {
            // Source and target lists are matched by index. ShouldCopyValuesToSubEnumFields builds
            // both lists from the same field-type collection in the same order, which keeps them
            // aligned.
            for (int i = 0; i < sourceFields.Count; i++)
            {
                IAlternativeField sourceField = (IAlternativeField)sourceFields[i];
                IAlternativeField targetField = (IAlternativeField)targetFields[i];
                
                sourceField.ActiveAlternativeID = sourceAlternative.Id;
                object value = sourceField.GetValue(domainElementID);

                targetField.ActiveAlternativeID = targetAlternative.Id;
                ((IEditField)targetField).SetValue(domainElementID, value);

                // A sub-field that is itself an enumeration recurses into its own members. The
                // recursion stops when a value has no sub-field types or is not an int.
                if (sourceField.FieldDataType == FieldDataType.Enumerated && value is int)
                {
                    int enumValue = (int)value;
                    if (ShouldCopyValuesToSubEnumFields(enumValue,
                        sourceAlternative.Manager.DomainDataSet, domainElementTypeID,
                        sourceAlternative.AlternativeTypeID, targetAlternative.AlternativeTypeID,
                        enumValueToFieldTypesMap, enumValueToSourceFieldsMap, enumValueToTargetFieldsMap))
                    {
                        CopyDataForSubEnumFields(enumValueToSourceFieldsMap[enumValue][domainElementTypeID],
                            enumValueToTargetFieldsMap[enumValue][domainElementTypeID], 
                            domainElementID, domainElementTypeID, 
                            sourceAlternative, targetAlternative,
                            enumValueToFieldTypesMap, enumValueToSourceFieldsMap, enumValueToTargetFieldsMap);
                    }
                }
            }
        }
        
        private ModelingElementCollection GetTargetAlternatives(IAlternative sourceAlternative, IAlternativeManager targetAlternativeMgr,
            Dictionary<int, ModelingElementCollection> targetAlternativesMap, 
            Dictionary<int, int> targetAlternativeIdToSourceAlternativeIdMap)
        {
            // Results are memoised per source alternative for the current dataset. A parent is
            // resolved only once even when several children recurse into it, and later field types
            // in the same dataset reuse the same targets instead of creating duplicates.
            if (targetAlternativesMap.ContainsKey(sourceAlternative.Id))
            {
                return targetAlternativesMap[sourceAlternative.Id];
            }

            HmIDCollection referenceScenarioIDs = sourceAlternative.ReferencedScenarios();
            ModelingElementCollection retVal = new ModelingElementCollection(referenceScenarioIDs.Count);
                
            // When no scenario references the source alternative, target alternatives are created
            // rather than looked up. A root source gets one new root target. A child source gets
            // one new child under each target produced for its parent.
            if (referenceScenarioIDs.Count == 0)
            {
                // Copy over the changes for datasets not yet referenced from a scenario -- we can only create a new
                // alternative based upon the parent.  We cannot proceed to reference scenarios if there are none
                // and neither copy the changes for the base alternative, nor those of the parent.  There will be 
                // datasets that never reference the parent if it is introduced after the base dataset is introduced --
                // thus the copy up one level of hierarchy needed down the road.
                if (sourceAlternative.ParentID == 0)
                {
                    IModelingElement newAlternative = targetAlternativeMgr.Element(targetAlternativeMgr.Add());
                    newAlternative.Label = sourceAlternative.Label;
                    retVal.Add(newAlternative);
                }
                else
                {
                    // This recursion walks up the source hierarchy until it reaches an alternative
                    // with referencing scenarios or the root. It ends because the root branch does
                    // not recurse.
                    ModelingElementCollection parentAlternatives = GetTargetAlternatives((IAlternative)sourceAlternative.Manager.Element(
                        sourceAlternative.ParentID), targetAlternativeMgr, targetAlternativesMap, 
                        targetAlternativeIdToSourceAlternativeIdMap);

                    foreach (IModelingElement element in parentAlternatives)
                    {
                        IAlternative parentAlternative = (IAlternative)element;
                        IModelingElement newAlternative = targetAlternativeMgr.Element(targetAlternativeMgr.Add(parentAlternative.Id));
                        newAlternative.Label = sourceAlternative.Label;
                        retVal.Add(newAlternative);
                    }
                }
            }
            else
            {
                bool sourceAlternativeIsReferencedByAnyDomainElements = false;

                // A child alternative counts as referenced only if at least one element of a
                // supported type has IsLocal set in it. A root alternative always counts as
                // referenced.
                bool isSourceANonRootAlternative = sourceAlternative.ParentID != 0;
                if (isSourceANonRootAlternative)
                {
                    sourceAlternativeIsReferencedByAnyDomainElements = false;
                    IDomainDataSet dataSet = sourceAlternative.Manager.DomainDataSet;
                    foreach (int domainElementTypeID in sourceAlternative.AlternativeType().SupportedDomainElementTypeIDs())
                    {
                        IField sourceIsLocalField = dataSet.FieldManager.AlternativeField("IsLocal", sourceAlternative.AlternativeTypeID, domainElementTypeID,
                            sourceAlternative.Id);
                        FilterContextCollection isLocalFilterContext = new FilterContextCollection();
                        isLocalFilterContext.Add(sourceIsLocalField, ComparisonOperator.EqualTo, true);

                        // The delayed ID collection is disposed by the using block. Only its count
                        // is needed, so the search stops at the first element type that has any
                        // local element.
                        using (IHmIDDelayedCollection IDs = dataSet.DomainElementManager(domainElementTypeID).SelectElementIDs(
                            new SortContextCollection(), isLocalFilterContext))
                        {
                            if (IDs.Count > 0)
                            {
                                sourceAlternativeIsReferencedByAnyDomainElements = true;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    sourceAlternativeIsReferencedByAnyDomainElements = true;
                }
                
                IAlternativeType targetAlternativeType = targetAlternativeMgr.AlternativeType();
                IScenarioManager sourceScenarioManager = sourceAlternative.Manager.DomainDataSet.ScenarioManager;
                foreach (int referenceScenarioID in referenceScenarioIDs)
                {
                    IScenario scenario = (IScenario)sourceScenarioManager.Element(referenceScenarioID);
                    // This is the target alternative the scenario currently uses for the target
                    // alternative type, before any re-pointing done in this loop.
                    int targetAlternativeIdForScenario = scenario.AlternativeID(targetAlternativeMgr.AlternativeType().Id);
                    IAlternative existingTargetAlternative = (IAlternative)targetAlternativeMgr.Element(targetAlternativeIdForScenario);

                    // The scenario's current target alternative is already mapped to a different
                    // source alternative. Writing into it again would mix values from two sources,
                    // so a child copy of it is made for this source instead.
                    if (targetAlternativeIdToSourceAlternativeIdMap.ContainsKey(targetAlternativeIdForScenario) &&
                        targetAlternativeIdToSourceAlternativeIdMap[targetAlternativeIdForScenario] != sourceAlternative.Id)
                    {
                        // Need a duplicate otherwise values will be copied to the same alternative through
                        // transient relation.
                        if (sourceAlternativeIsReferencedByAnyDomainElements ||
                            targetAlternativeIdToSourceAlternativeIdMap[targetAlternativeIdForScenario] != sourceAlternative.ParentID)
                        {
                            // This scenario is moved now, into a copy of the existing alternative - once all copying
                            // has been done it is believed that the existing alternative will not be referenced
                            // by any scenarios.
                            IModelingElement newAlternative = targetAlternativeMgr.Element(targetAlternativeMgr.Add(targetAlternativeIdForScenario));
                            newAlternative.Label = sourceAlternative.Label;
                            retVal.Add(newAlternative);

                            // The parent may have already been copied to the target alternative.  Thus, one should not have
                            // mapped twice.
                            targetAlternativeIdToSourceAlternativeIdMap.Add(newAlternative.Id, sourceAlternative.Id);

                            // The scenario must own a local reference for the target alternative
                            // type before it can be re-pointed to the new copy. Otherwise the
                            // assignment could not be kept separate from an inherited scenario
                            // setting.
                            if (!scenario.IsAlternativeLocal(targetAlternativeType.Id))
                            {
                                scenario.MakeAlternativeLocal(targetAlternativeType.Id);
                            }
                            scenario.AlternativeID(targetAlternativeType.Id, newAlternative.Id);
                        }
                    }
                    else if (!targetAlternativeIdToSourceAlternativeIdMap.ContainsKey(targetAlternativeIdForScenario))
                    {
                        // This case is the same as when there are no scenarios -- it is possible that 
                        // the source alternative is new, and thus not referenced by any domain elements, or 
                        // that the alternative was referenced but the parent currently is a dataset that 
                        // has not been referenced by the parent.
                        if (sourceAlternativeIsReferencedByAnyDomainElements ||
                            existingTargetAlternative.ParentID == 0 ||
                            !targetAlternativeIdToSourceAlternativeIdMap.ContainsKey(existingTargetAlternative.ParentID) ||
                            targetAlternativeIdToSourceAlternativeIdMap[existingTargetAlternative.ParentID] != sourceAlternative.ParentID)
                        {
                            retVal.Add(existingTargetAlternative);
                            targetAlternativeIdToSourceAlternativeIdMap.Add(existingTargetAlternative.Id, sourceAlternative.Id);
                        }
                    }
                }
            }

            // An empty collection is also stored, so a source alternative that yields no targets
            // is not reprocessed.
            targetAlternativesMap[sourceAlternative.Id] = retVal;
            return retVal;
        }

        private void DeleteFieldTypes(FieldTypeCollection fieldTypes)
        {
            foreach (IFieldType fieldType in fieldTypes)
            {
                IDomainElementFieldType domainFieldType = (IDomainElementFieldType)fieldType;
                // Each field type is deleted through its own alternative type. This runs only
                // after all data has been copied, because the copy reads through these fields.
                domainFieldType.AlternativeType.DeleteFieldType(domainFieldType.Id);
            }
        }

        private FieldTypeCollection AddFieldTypesToAlternativeType(FieldTypeCollection fieldTypes, IAlternativeType targetAlternativeType)
        {   
            FieldTypeCollection newFieldTypes = new FieldTypeCollection(fieldTypes.Count);

            foreach (IFieldType oldFieldType in fieldTypes)
            {
                // The new field type keeps the old name and data type, so the same name can be
                // used to address both source and target fields during the copy.
                IFieldType newFieldType = targetAlternativeType.AddFieldType(oldFieldType.Name, oldFieldType.FieldDataType());
                newFieldTypes.Add(newFieldType);
                // Member sub-field types are added to newFieldTypes inside this call, after their
                // parent. The data copy therefore sees each parent before its members.
                SetUpNewFieldType(newFieldTypes, oldFieldType, newFieldType);
                IDomainElementFieldType domainElementFieldType = (IDomainElementFieldType)oldFieldType;
                
                HmIDCollection elementTypeIDsFromOldField = domainElementFieldType.SupportedDomainElementTypeIDs();
                foreach (int domainElementTypeID in elementTypeIDsFromOldField)
                {
                    // The new field is attached to every element type that supported the old one,
                    // so the same element types can still hold its values after the move.
                    this.DomainElementType(domainElementTypeID).AddFieldType(newFieldType.Id);
                }
            }
            return newFieldTypes;
        }

        /// <summary>
        /// Copies all the associated values to the new field from the old field, including the basic field
        /// type attributes such as data type, reference element type, invisible boolean value, etc.  This
        /// also copies any sub-enumerated type field types for primary enumerated types.
        /// </summary>
        private void SetUpNewFieldType(FieldTypeCollection newFieldTypes, IFieldType oldFieldType, IFieldType newFieldType)
        {
            // The shared attributes are copied for every data type. Units, range, reference type
            // and enumeration members are copied only for the data types that have them.
            newFieldType.DefaultValue(oldFieldType.DefaultValue());
            newFieldType.OrderIndex = oldFieldType.OrderIndex;
            newFieldType.Label = oldFieldType.Label;
            newFieldType.Notes = oldFieldType.Notes;
            // The index field is not settable because it is a unique identifier automatically generated by the
            // the enterprise system.

            FieldDataType dataType = oldFieldType.FieldDataType();
            switch (dataType)
            {
                case FieldDataType.Real:
                    newFieldType.StorageUnit(oldFieldType.StorageUnit());
                    newFieldType.NumericFormatterName = oldFieldType.NumericFormatterName;
                    double minimum;
                    double maximum;
                    oldFieldType.GetNumericalRange(out minimum, out maximum);
                    newFieldType.SetNumericalRange(minimum, maximum);
                    break;
                case FieldDataType.Referenced:
                    newFieldType.SetReferenceElementType(oldFieldType.GetReferenceElementType());
                    break;
                case FieldDataType.Enumerated:
                    AddEnumeratedTypes(newFieldTypes, newFieldType, oldFieldType.GetEnumeratedTypeMembers());
                    break;
            }
        }

        private void AddEnumeratedTypes(FieldTypeCollection newFieldTypes, IFieldType fieldType, IEnumeratedTypeMember[] enumeratedTypeMembers)
        {
            string[] names = new string[enumeratedTypeMembers.Length];
            int[] values = new int[enumeratedTypeMembers.Length];
            for (int i = 0; i < enumeratedTypeMembers.Length; i++)
            {
                IEnumeratedTypeMember enumeratedTypeMember = enumeratedTypeMembers[i];
                names[i] = enumeratedTypeMember.Name;
                values[i] = enumeratedTypeMember.EnumerationValue;
            }

            // The members are created in the same order as the old ones, so
            // newEnumeratedMembers[i] corresponds to enumeratedTypeMembers[i].
            IEnumeratedTypeMember[] newEnumeratedMembers = fieldType.SetEnumeratedTypeMembers(names, values);
            for (int i = 0; i < enumeratedTypeMembers.Length; i++)
            {
                IEnumeratedTypeMember enumeratedTypeMember = enumeratedTypeMembers[i];
                FieldTypeCollection subFieldTypes = enumeratedTypeMember.FieldTypes();
                if (subFieldTypes.Count == 0)
                {
                    continue;
                }

                IEnumeratedTypeMember newEnumeratedTypeMember = newEnumeratedMembers[i];
                foreach (IFieldType subFieldType in subFieldTypes)
                {
                    IFieldType newSubFieldType = newEnumeratedTypeMember.AddFieldType(subFieldType.Name, subFieldType.FieldDataType());
                    newFieldTypes.Add(newSubFieldType);
                    // This recursion copies nested enumerations inside member sub-fields as well.
                    SetUpNewFieldType(newFieldTypes, subFieldType, newSubFieldType);
                }
            }
        }
        #endregion
    }
 #endregion
 #endregion
}
